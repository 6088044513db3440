// Stand-in for UnityEngine.Animator and RuntimeAnimatorController: timed states with animation events, Play, triggers and bools.
using System;
using System.Collections.Generic;
using System.Text;

namespace UnityEngine
{
    /// <summary>
    /// Controller data, read by Resources.Load from a JSON file (one per path). Shape:
    /// <code>
    /// {
    ///   "states": [
    ///     { "name": "Idle", "length": 1, "loop": true },
    ///     { "name": "ShowCanvas", "length": 0.3, "next": "Idle" },
    ///     { "name": "HideCanvas", "length": 0.3,
    ///       "events": [ { "time": 0.3, "functionName": "OnFinishHideCanvas" } ] },
    ///     { "name": "Skill1", "length": 0.8, "next": "Idle",
    ///       "events": [ { "time": 0.3, "functionName": "MakeDamage" },
    ///                   { "time": 0.8, "functionName": "FinishCastingSkill" } ] }
    ///   ],
    ///   "transitions": [
    ///     { "trigger": "Skill1", "state": "Skill1" },
    ///     { "boolName": "HardWeapon", "value": true, "state": "AttackHard" }
    ///   ]
    /// }
    /// </code>
    /// The first state is the default one. length is in seconds. A looping state wraps and fires its events again;
    /// a non-looping state that ends goes to next, or stays on its last frame when next is empty.
    /// An event may carry "stringParameter", "intParameter" or "floatParameter"; the first one set is passed.
    /// A trigger transition goes from any state and consumes the trigger; a bool transition fires when the bool changes to value.
    /// </summary>
    public class RuntimeAnimatorController : Object
    {
        public List<State> states = new List<State>();
        public List<Transition> transitions = new List<Transition>();

        [NonSerialized]
        private Dictionary<int, State> stateByHash;

        [Serializable]
        public class State
        {
            public string name;
            public float length;
            public bool loop;
            public string next;
            public List<Event> events = new List<Event>();

            [NonSerialized]
            internal List<Event> sortedEvents;
        }

        [Serializable]
        public class Event
        {
            public float time;
            public string functionName;
            public string stringParameter;
            public int intParameter;
            public float floatParameter;

            internal object Parameter
            {
                get
                {
                    if (!string.IsNullOrEmpty(stringParameter))
                    {
                        return stringParameter;
                    }
                    if (intParameter != 0)
                    {
                        return intParameter;
                    }
                    if (floatParameter != 0f)
                    {
                        return floatParameter;
                    }
                    return null;
                }
            }
        }

        [Serializable]
        public class Transition
        {
            public string trigger;
            public string boolName;
            public bool value;
            public string state;

            [NonSerialized]
            internal int triggerHash;
            [NonSerialized]
            internal int boolHash;
        }

        internal State DefaultState
        {
            get
            {
                Prepare();
                return states != null && states.Count > 0 ? states[0] : null;
            }
        }

        internal IEnumerable<Transition> Transitions
        {
            get
            {
                Prepare();
                return transitions ?? (IEnumerable<Transition>)Array.Empty<Transition>();
            }
        }

        internal State FindState(int hash)
        {
            Prepare();
            return stateByHash.TryGetValue(hash, out var state) ? state : null;
        }

        internal State FindState(string name)
        {
            return string.IsNullOrEmpty(name) ? null : FindState(Animator.StringToHash(name));
        }

        // Builds the lookups once, after the loader has filled the fields.
        private void Prepare()
        {
            if (stateByHash != null)
            {
                return;
            }
            stateByHash = new Dictionary<int, State>();
            foreach (var state in states ?? new List<State>())
            {
                var sorted = new List<Event>(state.events ?? new List<Event>());
                sorted.Sort((a, b) => a.time.CompareTo(b.time));
                state.sortedEvents = sorted;
                stateByHash.TryAdd(Animator.StringToHash(state.name ?? string.Empty), state);
            }
            foreach (var transition in transitions ?? new List<Transition>())
            {
                transition.triggerHash = string.IsNullOrEmpty(transition.trigger) ? 0 : Animator.StringToHash(transition.trigger);
                transition.boolHash = string.IsNullOrEmpty(transition.boolName) ? 0 : Animator.StringToHash(transition.boolName);
            }
        }
    }

    public class Animator : Behaviour
    {
        private static readonly List<Animator> animators = new List<Animator>();

        private RuntimeAnimatorController controller;

        [NonSerialized]
        private RuntimeAnimatorController.State state;
        [NonSerialized]
        private float stateTime;
        // True until the first advance in a newly entered state, so events at time 0 fire.
        [NonSerialized]
        private bool stateFresh;
        [NonSerialized]
        private int stateVersion;
        [NonSerialized]
        private HashSet<int> triggers;
        [NonSerialized]
        private Dictionary<int, bool> bools;

        static Animator()
        {
            EngineLoop.Updated += AdvanceAll;
            EngineLoop.Resetting += animators.Clear;
        }

        public Animator()
        {
            animators.Add(this);
        }

        /// <summary>Setting a controller starts its default state.</summary>
        public RuntimeAnimatorController runtimeAnimatorController
        {
            get { return controller; }
            set
            {
                controller = value;
                state = null;
                if (controller != null)
                {
                    Enter(controller.DefaultState);
                }
            }
        }

        /// <summary>FNV-1a of the UTF-8 name; state and parameter names hash alike.</summary>
        public static int StringToHash(string name)
        {
            uint hash = 2166136261;
            foreach (byte b in Encoding.UTF8.GetBytes(name ?? string.Empty))
            {
                hash ^= b;
                hash *= 16777619;
            }
            return unchecked((int)hash);
        }

        public void Play(string stateName)
        {
            Play(StringToHash(stateName));
        }

        public void Play(int stateNameHash)
        {
            var target = controller != null ? controller.FindState(stateNameHash) : null;
            if (target != null)
            {
                Enter(target);
            }
        }

        public void SetTrigger(string name)
        {
            SetTrigger(StringToHash(name));
        }

        public void SetTrigger(int id)
        {
            Triggers.Add(id);
            ConsumeTriggers();
        }

        public void ResetTrigger(string name)
        {
            ResetTrigger(StringToHash(name));
        }

        public void ResetTrigger(int id)
        {
            Triggers.Remove(id);
        }

        public void SetBool(string name, bool value)
        {
            SetBool(StringToHash(name), value);
        }

        public void SetBool(int id, bool value)
        {
            bools ??= new Dictionary<int, bool>();
            bools.TryGetValue(id, out bool old);
            bools[id] = value;
            if (old == value || controller == null)
            {
                return;
            }
            foreach (var transition in controller.Transitions)
            {
                if (transition.boolHash == id && transition.value == value)
                {
                    Enter(controller.FindState(transition.state));
                    return;
                }
            }
        }

        private HashSet<int> Triggers => triggers ??= new HashSet<int>();

        private bool IsRunning => this != null && enabled && gameObject != null && gameObject.isLive && gameObject.activeInHierarchy;

        private void Enter(RuntimeAnimatorController.State target)
        {
            if (target == null)
            {
                return;
            }
            state = target;
            stateTime = 0f;
            stateFresh = true;
            stateVersion++;
        }

        // The first transition whose trigger is set takes it and moves to its state.
        private void ConsumeTriggers()
        {
            if (controller == null || triggers == null || triggers.Count == 0)
            {
                return;
            }
            foreach (var transition in controller.Transitions)
            {
                if (transition.triggerHash != 0 && triggers.Remove(transition.triggerHash))
                {
                    Enter(controller.FindState(transition.state));
                    return;
                }
            }
        }

        private static void AdvanceAll(float deltaTime)
        {
            animators.RemoveAll(a => a == null);
            foreach (var animator in animators.ToArray())
            {
                if (animator.IsRunning)
                {
                    animator.Advance(deltaTime);
                }
            }
        }

        private void Advance(float deltaTime)
        {
            if (controller == null)
            {
                return;
            }
            if (state == null)
            {
                Enter(controller.DefaultState);
            }
            ConsumeTriggers();
            if (state == null)
            {
                return;
            }

            var current = state;
            int version = stateVersion;
            float from = stateTime;
            float to = from + deltaTime;
            bool includeFrom = stateFresh;
            stateFresh = false;

            if (current.loop && current.length > 0f)
            {
                while (to >= current.length)
                {
                    stateTime = current.length;
                    if (!FireEvents(current, from, current.length, includeFrom, version))
                    {
                        return;
                    }
                    to -= current.length;
                    from = 0f;
                    includeFrom = true;
                }
                stateTime = to;
                FireEvents(current, from, to, includeFrom, version);
                return;
            }

            if (to < current.length)
            {
                stateTime = to;
                FireEvents(current, from, to, includeFrom, version);
                return;
            }

            // The clip ends: its last events, then the next state (or stay on the last frame).
            stateTime = current.length;
            if (!FireEvents(current, from, current.length, includeFrom, version))
            {
                return;
            }
            if (!string.IsNullOrEmpty(current.next))
            {
                Enter(controller.FindState(current.next));
            }
        }

        // Sends the events in (from, to] ([from, to] when includeFrom); false once the state changed or the animator stopped.
        private bool FireEvents(RuntimeAnimatorController.State current, float from, float to, bool includeFrom, int version)
        {
            foreach (var animationEvent in current.sortedEvents)
            {
                bool after = includeFrom ? animationEvent.time >= from : animationEvent.time > from;
                if (!after || animationEvent.time > to || string.IsNullOrEmpty(animationEvent.functionName))
                {
                    continue;
                }
                EngineLoop.SendMessage(gameObject, animationEvent.functionName, animationEvent.Parameter);
                if (stateVersion != version || !IsRunning)
                {
                    return false;
                }
            }
            return true;
        }
    }
}
