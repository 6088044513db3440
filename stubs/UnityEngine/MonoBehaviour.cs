// Stand-in for UnityEngine.MonoBehaviour: lifecycle state, coroutines and Invoke by method name.
using System.Collections;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        /// <summary>Awake has run.</summary>
        internal bool awoken;
        /// <summary>OnEnable has run and OnDisable not since: the behaviour is enabled on an active object.</summary>
        internal bool enabledState;
        /// <summary>Start has run.</summary>
        internal bool started;

        /// <summary>Runs the routine up to its first yield now, then each frame as its yields allow.</summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null)
            {
                Debug.LogError("StartCoroutine: routine is null");
                return null;
            }
            if (!owner.isLive || !owner.activeInHierarchy)
            {
                Debug.LogError($"Coroutine couldn't be started because the game object '{name}' is inactive!");
                return null;
            }
            Coroutine coroutine = new Coroutine(this, routine);
            EngineLoop.coroutines.Add(coroutine);
            coroutine.Advance();
            return coroutine;
        }

        public void StopCoroutine(IEnumerator routine)
        {
            foreach (Coroutine coroutine in EngineLoop.coroutines)
            {
                if (coroutine.owner == this && coroutine.routine == routine)
                {
                    coroutine.done = true;
                }
            }
        }

        public void StopAllCoroutines()
        {
            foreach (Coroutine coroutine in EngineLoop.coroutines)
            {
                if (coroutine.owner == this)
                {
                    coroutine.done = true;
                }
            }
        }

        public void Invoke(string methodName, float time)
        {
            EngineLoop.invokes.Add(new EngineLoop.PendingInvoke(this, methodName, time, -1f));
        }

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            EngineLoop.invokes.Add(new EngineLoop.PendingInvoke(this, methodName, time, repeatRate));
        }

        public void CancelInvoke()
        {
            EngineLoop.CancelInvokes(this, null);
        }

        public void CancelInvoke(string methodName)
        {
            EngineLoop.CancelInvokes(this, methodName);
        }
    }
}
