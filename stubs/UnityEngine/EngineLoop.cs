// Stand-in for the Unity player loop: the frames, the MonoBehaviour messages, scenes and prefabs, driven by the host and the tests.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    /// <summary>Stand-in only: the frame loop that the host and the tests drive.</summary>
    public static class EngineLoop
    {
        /// <summary>
        /// Each frame lasts this fixed 1/60 s times Time.timeScale, whatever the real clock does,
        /// while Unity measures deltaTime from real time, capped by Time.maximumDeltaTime. So
        /// Run(1f) is exactly 60 Steps. At timeScale 1, fixedTimeAhead grows by about 0.0167 s a
        /// frame against the 0.02 s FixedStep: frame 1 runs no fixed step and frames 2 to 6 run one
        /// each, giving 5 steps in 6 frames.
        /// </summary>
        public const float FrameTime = 1f / 60f;
        public const float FixedStep = 0.02f;

        /// <summary>After each fixed step's FixedUpdate messages (physics subscribes).</summary>
        internal static event Action<float> FixedStepped;
        /// <summary>Each frame after Update, coroutines and invokes (Animator, DOTween, UniRx subscribe).</summary>
        internal static event Action<float> Updated;
        /// <summary>When Reset clears the engine (subsystems clear their own state).</summary>
        internal static event Action Resetting;

        /// <summary>Live GameObjects (not prefab assets) in creation order.</summary>
        internal static readonly List<GameObject> liveObjects = new List<GameObject>();
        /// <summary>MonoBehaviours on live GameObjects, in the order added.</summary>
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<PendingInvoke> invokes = new List<PendingInvoke>();
        internal static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        /// <summary>True while a prefab builds: new GameObjects are assets.</summary>
        internal static bool assetMode;
        /// <summary>True while a scene builds: no messages until the build is done.</summary>
        internal static bool deferMessages;
        internal static double time;
        internal static int fixedStepCount;
        internal static string activeScene = "";

        private static readonly List<MonoBehaviour> pendingStarts = new List<MonoBehaviour>();
        private static readonly List<Object> pendingDestroys = new List<Object>();
        private static readonly HashSet<KeyCode> pressedKeys = new HashSet<KeyCode>();
        private static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        private static readonly Dictionary<string, Func<GameObject>> prefabBuilders = new Dictionary<string, Func<GameObject>>();
        private static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
        private static readonly Dictionary<(Type, string, bool), MethodInfo> methods = new Dictionary<(Type, string, bool), MethodInfo>();
        private static double fixedTimeAhead;
        private static bool inFrame;
        private static string pendingScene;

        #region Frames

        public static void Step()
        {
            inFrame = true;
            try
            {
                Time.frameCount++;
                Time.frameDeltaTime = FrameTime * Time.timeScale;
                time += Time.frameDeltaTime;
                keysDown.Clear();
                keysDown.UnionWith(pressedKeys);
                pressedKeys.Clear();

                RunPendingStarts();
                fixedTimeAhead += Time.frameDeltaTime;
                while (fixedTimeAhead >= FixedStep - 1e-6)
                {
                    fixedTimeAhead -= FixedStep;
                    RunFixedStep();
                }
                foreach (MonoBehaviour behaviour in behaviours.ToArray())
                {
                    if (behaviour.enabledState && behaviour.started)
                    {
                        SendMessage(behaviour, "Update");
                    }
                }
                RunCoroutines();
                RunInvokes();
                Updated?.Invoke(Time.frameDeltaTime);
            }
            finally
            {
                inFrame = false;
            }
            EndFrame();
        }

        public static void Run(float seconds)
        {
            int frames = (int)Math.Ceiling(seconds / FrameTime - 1e-4);
            for (int i = 0; i < frames; i++)
            {
                Step();
            }
        }

        private static void RunPendingStarts()
        {
            while (pendingStarts.Count > 0)
            {
                MonoBehaviour[] starting = pendingStarts.ToArray();
                pendingStarts.Clear();
                foreach (MonoBehaviour behaviour in starting)
                {
                    if (behaviour.enabledState && !behaviour.started && !behaviour.destroyed)
                    {
                        behaviour.started = true;
                        if (SendMessage(behaviour, "Start") is IEnumerator routine)
                        {
                            behaviour.StartCoroutine(routine);
                        }
                    }
                }
            }
        }

        private static void RunFixedStep()
        {
            fixedStepCount++;
            Time.inFixedStep = true;
            try
            {
                foreach (MonoBehaviour behaviour in behaviours.ToArray())
                {
                    if (behaviour.enabledState && behaviour.started)
                    {
                        SendMessage(behaviour, "FixedUpdate");
                    }
                }
                FixedStepped?.Invoke(FixedStep);
                foreach (Coroutine coroutine in coroutines.ToArray())
                {
                    if (coroutine.ReadyForFixedStep)
                    {
                        coroutine.Advance();
                    }
                }
            }
            finally
            {
                Time.inFixedStep = false;
            }
        }

        private static void RunCoroutines()
        {
            foreach (Coroutine coroutine in coroutines.ToArray())
            {
                if (coroutine.ReadyForFrame())
                {
                    coroutine.Advance();
                }
            }
            coroutines.RemoveAll(coroutine => coroutine.done);
        }

        private static void RunInvokes()
        {
            foreach (PendingInvoke invoke in invokes.ToArray())
            {
                if (invoke.cancelled || time < invoke.due - 1e-5)
                {
                    continue;
                }
                if (invoke.repeatRate > 0)
                {
                    invoke.due += invoke.repeatRate;
                }
                else
                {
                    invoke.cancelled = true;
                }
                if (invoke.owner.destroyed)
                {
                    invoke.cancelled = true;
                    continue;
                }
                MethodInfo method = FindMethod(invoke.owner.GetType(), invoke.methodName, false);
                if (method == null)
                {
                    Debug.LogError($"Trying to Invoke method: {invoke.owner.GetType().Name}.{invoke.methodName} couldn't be called.");
                    continue;
                }
                Call(method, invoke.owner, null);
            }
            invokes.RemoveAll(invoke => invoke.cancelled);
        }

        private static void EndFrame()
        {
            while (pendingDestroys.Count > 0)
            {
                Object[] destroying = pendingDestroys.ToArray();
                pendingDestroys.Clear();
                foreach (Object obj in destroying)
                {
                    DestroyNow(obj);
                }
            }
            keysDown.Clear();
            if (pendingScene != null)
            {
                string scene = pendingScene;
                pendingScene = null;
                LoadSceneNow(scene);
            }
        }

        /// <summary>Destroys everything (DontDestroyOnLoad objects too) and clears the engine's state; registered scenes and prefab builders stay.</summary>
        public static void Reset()
        {
            assetMode = false;
            deferMessages = false;
            pendingDestroys.Clear();
            foreach (GameObject go in liveObjects.ToArray())
            {
                if (go.transform.parent == null)
                {
                    DestroyNow(go);
                }
            }
            liveObjects.Clear();
            behaviours.Clear();
            pendingStarts.Clear();
            coroutines.Clear();
            invokes.Clear();
            keysDown.Clear();
            pressedKeys.Clear();
            prefabs.Clear();
            pendingScene = null;
            activeScene = "";
            time = 0;
            fixedTimeAhead = 0;
            fixedStepCount = 0;
            Time.frameCount = 0;
            Time.timeScale = 1f;
            Time.frameDeltaTime = FrameTime;
            SceneManager.ClearHandlers();
            Resources.ClearCache();
            PlayerPrefs.ClearCache();
            Application.ResetStandIn();
            Resetting?.Invoke();
        }

        public static void PressKey(KeyCode key)
        {
            pressedKeys.Add(key);
        }

        public static void SendApplicationFocus(bool focus)
        {
            SendToActive("OnApplicationFocus", focus);
        }

        public static void SendApplicationPause(bool pause)
        {
            SendToActive("OnApplicationPause", pause);
        }

        internal static void SendApplicationQuit()
        {
            foreach (MonoBehaviour behaviour in behaviours.ToArray())
            {
                SendMessage(behaviour, "OnApplicationQuit");
            }
        }

        private static void SendToActive(string methodName, bool value)
        {
            foreach (MonoBehaviour behaviour in behaviours.ToArray())
            {
                if (behaviour.enabledState)
                {
                    SendMessage(behaviour, methodName, value);
                }
            }
        }

        #endregion

        #region Scenes and prefabs

        public static void RegisterScene(string name, Action build)
        {
            scenes[name] = build;
        }

        public static void RegisterPrefab(string path, Func<GameObject> build)
        {
            prefabBuilders[path] = build;
        }

        internal static void LoadScene(string name)
        {
            if (!scenes.ContainsKey(name))
            {
                Debug.LogError($"Scene '{name}' couldn't be loaded because it has not been registered.");
                return;
            }
            // Inside a Step the load waits until EndFrame, after that frame's destroys have run.
            // Called between Steps, the old scene is unloaded and the new one built at once.
            // Unity's SceneManager.LoadScene never completes within the call; it completes in a
            // later frame.
            if (inFrame)
            {
                pendingScene = name;
            }
            else
            {
                LoadSceneNow(name);
            }
        }

        // Unloads the old scene, builds the new one with messages held back, then wakes it and raises sceneLoaded.
        private static void LoadSceneNow(string name)
        {
            foreach (GameObject go in liveObjects.ToArray())
            {
                if (!go.destroyed && go.transform.parent == null && !go.keepOnLoad)
                {
                    DestroyNow(go);
                }
            }
            activeScene = name;
            bool wasDeferring = deferMessages;
            deferMessages = true;
            try
            {
                scenes[name]();
            }
            finally
            {
                deferMessages = wasDeferring;
            }
            foreach (GameObject go in liveObjects.ToArray())
            {
                RefreshObject(go);
            }
            SceneManager.RaiseSceneLoaded(new Scene(name));
        }

        /// <summary>The prefab asset for path, built on first use; null if no prefab is registered there.</summary>
        internal static GameObject GetPrefab(string path)
        {
            if (prefabs.TryGetValue(path, out GameObject prefab))
            {
                return prefab;
            }
            if (!prefabBuilders.TryGetValue(path, out Func<GameObject> build))
            {
                return null;
            }
            bool wasAssetMode = assetMode;
            assetMode = true;
            try
            {
                prefab = build();
            }
            finally
            {
                assetMode = wasAssetMode;
            }
            prefabs[path] = prefab;
            return prefab;
        }

        #endregion

        #region Lifecycle

        /// <summary>Sends Awake, OnEnable or OnDisable as the behaviour's enabled flag and its object's activity now ask.</summary>
        internal static void Refresh(MonoBehaviour behaviour)
        {
            GameObject go = behaviour.owner;
            if (behaviour.destroyed || !go.isLive || deferMessages)
            {
                return;
            }
            if (!behaviour.awoken && go.activeInHierarchy)
            {
                behaviour.awoken = true;
                SendMessage(behaviour, "Awake");
            }
            bool active = !behaviour.destroyed && go.activeInHierarchy;
            if (!active)
            {
                behaviour.StopAllCoroutines();
            }
            if (active && behaviour.enabledValue && !behaviour.enabledState)
            {
                behaviour.enabledState = true;
                if (!behaviour.started)
                {
                    pendingStarts.Add(behaviour);
                }
                SendMessage(behaviour, "OnEnable");
            }
            else if (!(active && behaviour.enabledValue) && behaviour.enabledState)
            {
                behaviour.enabledState = false;
                SendMessage(behaviour, "OnDisable");
            }
        }

        /// <summary>Refreshes every behaviour of go and of its children, parents first.</summary>
        internal static void RefreshHierarchy(GameObject go)
        {
            if (!go.isLive || deferMessages)
            {
                return;
            }
            RefreshObject(go);
            foreach (Transform child in go.transform.children.ToArray())
            {
                RefreshHierarchy(child.gameObject);
            }
        }

        private static void RefreshObject(GameObject go)
        {
            foreach (Component component in go.components.ToArray())
            {
                if (component is MonoBehaviour behaviour)
                {
                    Refresh(behaviour);
                }
            }
        }

        internal static void QueueDestroy(Object obj)
        {
            if (!pendingDestroys.Contains(obj))
            {
                pendingDestroys.Add(obj);
            }
        }

        /// <summary>OnDisable then OnDestroy for the object (a whole hierarchy for a GameObject); afterwards it is fake-null.</summary>
        internal static void DestroyNow(Object obj)
        {
            if (obj.destroyed)
            {
                return;
            }
            if (obj is Transform)
            {
                Debug.LogError("Destroying the transform component is not allowed; destroy the GameObject instead.");
                return;
            }
            List<Component> dying = new List<Component>();
            List<GameObject> dyingObjects = new List<GameObject>();
            if (obj is GameObject go)
            {
                CollectHierarchy(go, dyingObjects, dying);
            }
            else if (obj is Component component)
            {
                dying.Add(component);
            }
            foreach (Component component in dying)
            {
                if (component is MonoBehaviour behaviour && behaviour.enabledState)
                {
                    behaviour.enabledState = false;
                    SendMessage(behaviour, "OnDisable");
                }
            }
            foreach (Component component in dying)
            {
                if (component is MonoBehaviour behaviour && behaviour.awoken)
                {
                    SendMessage(behaviour, "OnDestroy");
                }
            }
            foreach (Component component in dying)
            {
                if (component is MonoBehaviour behaviour)
                {
                    behaviour.StopAllCoroutines();
                    CancelInvokes(behaviour, null);
                    behaviours.Remove(behaviour);
                }
                component.destroyed = true;
                if (!(component is Transform))
                {
                    component.owner.components.Remove(component);
                }
            }
            foreach (GameObject dead in dyingObjects)
            {
                dead.destroyed = true;
                liveObjects.Remove(dead);
            }
            if (obj is GameObject root)
            {
                root.transform.Attach(null);
            }
            obj.destroyed = true;
        }

        private static void CollectHierarchy(GameObject go, List<GameObject> objects, List<Component> components)
        {
            objects.Add(go);
            components.AddRange(go.components);
            foreach (Transform child in go.transform.children)
            {
                CollectHierarchy(child.gameObject, objects, components);
            }
        }

        #endregion

        #region Invoke

        internal sealed class PendingInvoke
        {
            internal readonly MonoBehaviour owner;
            internal readonly string methodName;
            internal readonly float repeatRate;
            internal double due;
            internal bool cancelled;

            internal PendingInvoke(MonoBehaviour owner, string methodName, float delay, float repeatRate)
            {
                this.owner = owner;
                this.methodName = methodName;
                this.repeatRate = repeatRate;
                due = time + delay;
            }
        }

        internal static void CancelInvokes(MonoBehaviour owner, string methodName)
        {
            foreach (PendingInvoke invoke in invokes)
            {
                if (invoke.owner == owner && (methodName == null || invoke.methodName == methodName))
                {
                    invoke.cancelled = true;
                }
            }
        }

        #endregion

        #region Messages

        /// <summary>Calls the named method (no parameter, or one receiving arg) on every MonoBehaviour of go, even disabled ones, as Unity does for triggers and animation events.</summary>
        internal static void SendMessage(GameObject go, string methodName, object arg)
        {
            foreach (Component component in go.components.ToArray())
            {
                if (component is MonoBehaviour behaviour && !behaviour.destroyed)
                {
                    SendMessage(behaviour, methodName, arg);
                }
            }
        }

        private static object SendMessage(MonoBehaviour behaviour, string methodName)
        {
            MethodInfo method = FindMethod(behaviour.GetType(), methodName, false);
            return method == null ? null : Call(method, behaviour, null);
        }

        private static void SendMessage(MonoBehaviour behaviour, string methodName, object arg)
        {
            MethodInfo method = FindMethod(behaviour.GetType(), methodName, true, arg);
            if (method != null)
            {
                Call(method, behaviour, method.GetParameters().Length == 1 ? new[] { arg } : null);
            }
        }

        /// <summary>
        /// The instance method named name on type or its bases (the most derived declaration; Invoke dispatches virtually),
        /// with no parameter, or, when withArg, one parameter that takes arg. Cached per type.
        /// </summary>
        private static MethodInfo FindMethod(Type type, string name, bool withArg, object arg = null)
        {
            Type argType = arg?.GetType();
            (Type, string, bool) key = (type, withArg ? name + "(" + argType + ")" : name, withArg);
            if (methods.TryGetValue(key, out MethodInfo cached))
            {
                return cached;
            }
            MethodInfo found = null;
            for (Type t = type; t != null && found == null; t = t.BaseType)
            {
                foreach (MethodInfo method in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (method.Name != name || method.IsGenericMethodDefinition)
                    {
                        continue;
                    }
                    ParameterInfo[] parameters = method.GetParameters();
                    if (withArg && parameters.Length == 1
                        && (argType == null ? !parameters[0].ParameterType.IsValueType : parameters[0].ParameterType.IsAssignableFrom(argType)))
                    {
                        found = method;
                        break;
                    }
                    if (parameters.Length == 0)
                    {
                        found = method;
                    }
                }
            }
            methods[key] = found;
            return found;
        }

        /// <summary>Calls the method; an exception is printed with its stack, as Unity does, and the frame goes on.</summary>
        private static object Call(MethodInfo method, object target, object[] args)
        {
            try
            {
                return method.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
                return null;
            }
        }

        #endregion
    }
}
