// Stand-in for Unity's coroutines: Coroutine and the yield instructions (WaitForSeconds, WaitForFixedUpdate, WaitUntil).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    /// <summary>
    /// Unity's CustomYieldInstruction implements IEnumerator (MoveNext answers keepWaiting, Current
    /// is null). This one is a plain class, so it can't be stepped by hand or passed where an
    /// IEnumerator is wanted; Coroutine.Advance reads keepWaiting directly instead.
    /// </summary>
    public abstract class CustomYieldInstruction
    {
        public abstract bool keepWaiting { get; }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public sealed class WaitForFixedUpdate : YieldInstruction
    {
    }

    public sealed class WaitUntil : CustomYieldInstruction
    {
        private readonly Func<bool> predicate;

        public WaitUntil(Func<bool> predicate)
        {
            this.predicate = predicate;
        }

        public override bool keepWaiting => !predicate();
    }

    /// <summary>A running routine: a stack of enumerators (nested ones on top) and what it waits for.</summary>
    public sealed class Coroutine : YieldInstruction
    {
        private enum Wait { Frame, Seconds, FixedStep, Custom, Other }

        internal readonly MonoBehaviour owner;
        internal readonly IEnumerator routine;
        internal bool done;
        private readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        private Wait wait;
        private double resumeAt;
        private CustomYieldInstruction custom;
        private Coroutine other;
        private int yieldFrame;
        private int yieldFixedStep;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            this.routine = routine;
            stack.Push(routine);
        }

        /// <summary>True when the coroutine waits for the next fixed step and may go on in this one.</summary>
        internal bool ReadyForFixedStep => !done && wait == Wait.FixedStep && yieldFixedStep < EngineLoop.fixedStepCount;

        /// <summary>True when, in the frame's coroutine pass, the coroutine may go on.</summary>
        internal bool ReadyForFrame()
        {
            if (done || yieldFrame >= Time.frameCount)
            {
                return false;
            }
            switch (wait)
            {
                case Wait.Frame:
                    return true;
                case Wait.Seconds:
                    return EngineLoop.time >= resumeAt - 1e-5;
                case Wait.Custom:
                    try
                    {
                        return !custom.keepWaiting;
                    }
                    catch (Exception e)
                    {
                        Debug.LogException(e);
                        done = true;
                        return false;
                    }
                case Wait.Other:
                    return other.done;
                default:
                    return false;
            }
        }

        /// <summary>Runs the routine until its next yield that waits.</summary>
        internal void Advance()
        {
            while (!done)
            {
                if (owner.destroyed)
                {
                    done = true;
                    return;
                }
                IEnumerator top = stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    done = true;
                    return;
                }
                if (done)
                {
                    return;
                }
                if (!moved)
                {
                    stack.Pop();
                    done = stack.Count == 0;
                    continue;
                }
                yieldFrame = Time.frameCount;
                yieldFixedStep = EngineLoop.fixedStepCount;
                switch (top.Current)
                {
                    case null:
                        wait = Wait.Frame;
                        return;
                    case WaitForSeconds seconds:
                        wait = Wait.Seconds;
                        resumeAt = EngineLoop.time + seconds.seconds;
                        return;
                    case WaitForFixedUpdate _:
                        wait = Wait.FixedStep;
                        return;
                    case CustomYieldInstruction instruction:
                        if (instruction.keepWaiting)
                        {
                            wait = Wait.Custom;
                            custom = instruction;
                            return;
                        }
                        break;
                    case Coroutine coroutine:
                        if (!coroutine.done)
                        {
                            wait = Wait.Other;
                            other = coroutine;
                            return;
                        }
                        break;
                    case IEnumerator nested:
                        stack.Push(nested);
                        break;
                    default:
                        wait = Wait.Frame;
                        return;
                }
            }
        }
    }
}
