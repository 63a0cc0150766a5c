// Stand-in for the Unity engine's player loop: a plain replacement written from what the game's scripts
// call, so the game's logic can run without the engine. EngineLoop is the stand-in's own host API (not the
// engine's): the host resets the world, registers scene builders and steps frames with it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class EngineLoop
    {
        public const float FrameTime = 1f / 30f;

        /// <summary>Raised at the end of Reset so other stand-ins can clear their own static state.</summary>
        public static event Action OnReset;

        /// <summary>Destroys every object and puts the engine back to its starting state.</summary>
        public static void Reset(int seed = 0)
        {
            EngineState.Reset();
            SceneManager.ResetState();
            Physics.ResetState();
            Camera.ResetState();
            Input.ResetState();
            Screen.ResetState();
            Application.ResetState();
            QualitySettings.ResetState();
            Time.timeScale = 1f;
            Random.Reseed(seed);
            OnReset?.Invoke();
        }

        /// <summary>The builder creates the scene's objects when SceneManager.LoadScene loads it.</summary>
        public static void RegisterScene(string name, Action builder) => SceneManager.Register(name, builder);

        /// <summary>Runs one frame: scene loads, Start, Update, timers and coroutines, triggers, destruction.</summary>
        public static void Frame()
        {
            EngineState.inFrame = true;
            try
            {
                SceneManager.ProcessPendingLoads();
                EngineState.RunStarts();
                // No FixedUpdate message is sent anywhere in this frame. Unity calls FixedUpdate
                // on its own fixed timestep, ahead of Update.
                EngineState.RunMessage("Update");
                Animator.AdvanceAll(Time.deltaTime);
                EngineState.RunTimers();
                CoroutineRunner.StepAll();
                // Trigger messages are handled here, after Update, timers and coroutines have run.
                // In Unity they come from the physics step, which runs before Update in the same
                // frame.
                Physics.ProcessTriggers();
                EngineState.RunMessage("LateUpdate");
                EngineState.FlushDestroyQueue();
            }
            finally
            {
                EngineState.inFrame = false;
            }
            EngineState.time += Time.deltaTime;
            EngineState.frameCount++;
        }

        public static void Frames(int count)
        {
            for (int i = 0; i < count; i++)
            {
                Frame();
            }
        }

        /// <summary>Runs as many frames as cover the seconds.</summary>
        public static void RunSeconds(float seconds)
        {
            Frames((int)Math.Ceiling(seconds / FrameTime - 1e-4));
        }

        /// <summary>OnApplicationFocus(hasFocus), then OnApplicationPause(!hasFocus), on every enabled behaviour.</summary>
        public static void SendApplicationFocus(bool hasFocus)
        {
            EngineState.Broadcast("OnApplicationFocus", hasFocus, typeof(bool));
            EngineState.Broadcast("OnApplicationPause", !hasFocus, typeof(bool));
        }

        /// <summary>Runs the action in a later frame, once Time.time has reached now + seconds.</summary>
        public static void After(float seconds, Action action) => EngineState.AddTimer(seconds, null, null, action);

        public static void NextFrame(Action action) => After(0f, action);

        /// <summary>Holds back Awake/OnEnable of new objects until the matching EndBuild.</summary>
        public static void BeginBuild()
        {
            EngineState.buildDepth++;
        }

        public static void EndBuild()
        {
            if (EngineState.buildDepth == 0)
            {
                return;
            }
            EngineState.buildDepth--;
            if (EngineState.buildDepth == 0)
            {
                EngineState.SyncAll();
            }
        }
    }

    /// <summary>The stand-in's world: every object, timer and queue, and the sending of messages.</summary>
    internal static class EngineState
    {
        private const double TimeTolerance = 1e-6;
        private const int MaxStartPasses = 100;

        internal static readonly List<GameObject> gameObjects = new List<GameObject>();
        internal static readonly List<Component> components = new List<Component>();
        internal static readonly List<ScriptableObject> assets = new List<ScriptableObject>();
        internal static int buildDepth;
        internal static int frameCount;
        internal static double time;
        internal static bool inFrame;

        private static readonly List<Timer> timers = new List<Timer>();
        private static readonly List<Object> destroyQueue = new List<Object>();
        private static readonly Dictionary<(Type, string, Type), MethodInfo> methods =
            new Dictionary<(Type, string, Type), MethodInfo>();
        private static long timerSequence;

        private sealed class Timer
        {
            public double due;
            public int earliestFrame;
            public long sequence;
            public MonoBehaviour owner;
            public string method;
            public Action action;
        }

        internal static void Reset()
        {
            buildDepth = 0;
            for (int pass = 0; pass < 10; pass++)
            {
                GameObject[] alive = gameObjects.FindAll(go => !go.isDestroyed && go.transform.parent == null).ToArray();
                if (alive.Length == 0)
                {
                    break;
                }
                foreach (GameObject go in alive)
                {
                    DestroyNow(go);
                }
            }
            foreach (ScriptableObject asset in assets)
            {
                asset.isDestroyed = true;
            }
            foreach (GameObject go in gameObjects)
            {
                go.isDestroyed = true;
            }
            foreach (Component component in components)
            {
                component.isDestroyed = true;
            }
            gameObjects.Clear();
            components.Clear();
            assets.Clear();
            timers.Clear();
            destroyQueue.Clear();
            CoroutineRunner.StopAll();
            frameCount = 0;
            time = 0.0;
            inFrame = false;
        }

        // ---- messages ----

        /// <summary>The named method on the most-derived type, private ones too, walking base classes.</summary>
        internal static MethodInfo FindMethod(Type type, string name, Type argType)
        {
            var key = (type, name, argType);
            if (methods.TryGetValue(key, out MethodInfo cached))
            {
                return cached;
            }
            const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic |
                                       BindingFlags.DeclaredOnly;
            MethodInfo withArg = null;
            MethodInfo withoutArg = null;
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
            {
                foreach (MethodInfo method in t.GetMethods(Flags))
                {
                    if (method.Name != name || method.IsAbstract || method.ContainsGenericParameters)
                    {
                        continue;
                    }
                    ParameterInfo[] parameters = method.GetParameters();
                    if (argType != null && withArg == null && parameters.Length == 1 &&
                        parameters[0].ParameterType.IsAssignableFrom(argType))
                    {
                        withArg = method;
                    }
                    else if (parameters.Length == 0 && withoutArg == null)
                    {
                        withoutArg = method;
                    }
                }
                if (withArg != null || (argType == null && withoutArg != null))
                {
                    break;
                }
            }
            MethodInfo found = withArg ?? withoutArg;
            methods[key] = found;
            return found;
        }

        /// <summary>Sends a message to one behaviour; returns whether it had the method.</summary>
        internal static bool Send(Component target, string name, object arg = null, Type argType = null)
        {
            if (!(target is MonoBehaviour behaviour))
            {
                return false;
            }
            MethodInfo method = FindMethod(target.GetType(), name, argType);
            if (method == null)
            {
                return false;
            }
            object[] args = method.GetParameters().Length == 1 ? new[] { arg } : null;
            object result = Call(target, method, args);
            // Here any message whose method returns an IEnumerator is started as a coroutine,
            // including Awake, Update and LateUpdate. Unity does this only for certain messages
            // such as Start.
            if (result is IEnumerator routine && !behaviour.isDestroyed)
            {
                behaviour.StartCoroutine(routine);
            }
            return true;
        }

        /// <summary>Calls a method, printing any exception instead of letting it stop the loop.</summary>
        internal static object Call(object target, MethodInfo method, object[] args)
        {
            try
            {
                return method.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
            return null;
        }

        internal static void SendMessage(GameObject go, string methodName)
        {
            if (!go.activeInHierarchy)
            {
                return;
            }
            bool received = false;
            foreach (Component component in go.components.ToArray())
            {
                if (!component.isDestroyed && Send(component, methodName))
                {
                    received = true;
                }
            }
            if (!received)
            {
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
            }
        }

        /// <summary>Sends a message to every enabled behaviour on an active object, in creation order.</summary>
        internal static void Broadcast(string name, object arg, Type argType)
        {
            foreach (Component component in components.ToArray())
            {
                if (!component.isDestroyed && component.enabledState)
                {
                    Send(component, name, arg, argType);
                }
            }
        }

        // ---- lifecycle ----

        /// <summary>Brings a component's Awake/OnEnable/OnDisable in line with its object and flag.</summary>
        internal static void Sync(Component component)
        {
            if (buildDepth > 0 || component.isDestroyed || component.isDestroying || component.owner == null ||
                component.owner.isDestroying || component.owner.isDestroyed)
            {
                return;
            }
            GameObject go = component.owner;
            bool active = go.activeInHierarchy;
            if (active && !component.awoken)
            {
                component.awoken = true;
                Send(component, "Awake");
                if (component.isDestroyed)
                {
                    return;
                }
                active = go.activeInHierarchy;
            }
            bool on = active && component.awoken && component.IsEnabledFlag;
            if (on && !component.enabledState)
            {
                component.enabledState = true;
                Send(component, "OnEnable");
            }
            else if (!on && component.enabledState)
            {
                component.enabledState = false;
                Send(component, "OnDisable");
            }
            if (!active && component is MonoBehaviour behaviour)
            {
                CoroutineRunner.Stop(behaviour, r => true);
            }
        }

        internal static void SyncTree(GameObject root)
        {
            if (buildDepth > 0)
            {
                return;
            }
            var objects = new List<GameObject>();
            CollectTree(root, objects);
            foreach (GameObject go in objects)
            {
                foreach (Component component in go.components.ToArray())
                {
                    Sync(component);
                }
            }
        }

        internal static void SyncAll()
        {
            foreach (Component component in components.ToArray())
            {
                Sync(component);
            }
        }

        /// <summary>Awake/OnEnable for new components, unless a build is holding them back.</summary>
        internal static void Activate(List<Component> created)
        {
            foreach (Component component in created)
            {
                Sync(component);
            }
        }

        internal static void RunStarts()
        {
            for (int pass = 0; pass < MaxStartPasses; pass++)
            {
                List<Component> pending = components.FindAll(c => !c.isDestroyed && c.enabledState && !c.started);
                pending.RemoveAll(IsDestroyQueued);
                if (pending.Count == 0)
                {
                    return;
                }
                foreach (Component component in pending)
                {
                    if (component.started || component.isDestroyed || !component.enabledState)
                    {
                        continue;
                    }
                    component.started = true;
                    Send(component, "Start");
                }
            }
        }

        // Whether Destroy was called on the component or on its object or a parent (no Start then).
        private static bool IsDestroyQueued(Component component)
        {
            if (component.destroyQueued)
            {
                return true;
            }
            for (Transform t = component.transform; t != null; t = t.parent)
            {
                if (t.gameObject.destroyQueued)
                {
                    return true;
                }
            }
            return false;
        }

        internal static void RunMessage(string name)
        {
            foreach (Component component in components.ToArray())
            {
                if (component.started && component.enabledState && !component.isDestroyed)
                {
                    Send(component, name);
                }
            }
        }

        // ---- timers (Invoke, After, delayed Destroy) ----

        internal static void AddTimer(float seconds, MonoBehaviour owner, string method, Action action)
        {
            timers.Add(new Timer
            {
                due = time + Math.Max(0f, seconds),
                earliestFrame = NextFrameIndex,
                sequence = ++timerSequence,
                owner = owner,
                method = method,
                action = action
            });
        }

        internal static void CancelTimers(MonoBehaviour owner, string method)
        {
            timers.RemoveAll(t => ReferenceEquals(t.owner, owner) && (method == null || t.method == method));
        }

        /// <summary>Runs the timers that are due and were not set during this frame, earliest first.</summary>
        internal static void RunTimers()
        {
            List<Timer> due = timers.FindAll(t => frameCount >= t.earliestFrame && t.due <= time + TimeTolerance);
            if (due.Count == 0)
            {
                return;
            }
            timers.RemoveAll(due.Contains);
            due.Sort((a, b) => a.due != b.due ? a.due.CompareTo(b.due) : a.sequence.CompareTo(b.sequence));
            foreach (Timer timer in due)
            {
                if (timer.action != null)
                {
                    try
                    {
                        timer.action();
                    }
                    catch (Exception e)
                    {
                        Debug.LogException(e);
                    }
                }
                else if (timer.owner)
                {
                    MethodInfo method = FindMethod(timer.owner.GetType(), timer.method, null);
                    if (method != null)
                    {
                        Call(timer.owner, method, null);
                    }
                }
            }
        }

        /// <summary>The index of the next frame to begin: this one's successor while a frame runs.</summary>
        internal static int NextFrameIndex => inFrame ? frameCount + 1 : frameCount;

        // ---- destruction ----

        internal static void ScheduleDestroy(Object obj, float delay)
        {
            if (delay > 0f)
            {
                AddTimer(delay, null, null, () => ScheduleDestroy(obj, 0f));
            }
            else if (!obj.destroyQueued)
            {
                obj.destroyQueued = true;
                destroyQueue.Add(obj);
            }
        }

        internal static void FlushDestroyQueue()
        {
            for (int pass = 0; pass < 10 && destroyQueue.Count > 0; pass++)
            {
                Object[] queued = destroyQueue.ToArray();
                destroyQueue.Clear();
                foreach (Object obj in queued)
                {
                    if (Object.IsAlive(obj))
                    {
                        DestroyNow(obj);
                    }
                }
            }
            gameObjects.RemoveAll(go => go.isDestroyed);
            components.RemoveAll(c => c.isDestroyed);
            assets.RemoveAll(a => a.isDestroyed);
        }

        /// <summary>Destroys at once: OnDisable, then OnDestroy, then the object reads as null.</summary>
        internal static void DestroyNow(Object obj)
        {
            if (obj.isDestroying || obj.isDestroyed)
            {
                return;
            }
            if (obj is GameObject go)
            {
                DestroyGameObject(go);
            }
            else if (obj is Transform)
            {
                Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
            }
            else if (obj is Component component)
            {
                component.isDestroying = true;
                if (component.enabledState)
                {
                    component.enabledState = false;
                    Send(component, "OnDisable");
                }
                if (component.awoken)
                {
                    Send(component, "OnDestroy");
                }
                MarkDestroyed(component);
                component.owner.components.Remove(component);
            }
            else
            {
                // A ScriptableObject or other asset is only flagged as destroyed here and gets no
                // OnDisable or OnDestroy call. Unity sends both messages to a ScriptableObject
                // when it is destroyed.
                obj.isDestroyed = true;
            }
        }

        private static void DestroyGameObject(GameObject root)
        {
            var objects = new List<GameObject>();
            CollectTree(root, objects);
            objects.RemoveAll(go => go.isDestroying || go.isDestroyed);
            foreach (GameObject go in objects)
            {
                go.isDestroying = true;
                foreach (Component component in go.components)
                {
                    component.isDestroying = true;
                }
            }
            foreach (GameObject go in objects)
            {
                foreach (Component component in go.components.ToArray())
                {
                    if (component.enabledState)
                    {
                        component.enabledState = false;
                        Send(component, "OnDisable");
                    }
                }
            }
            foreach (GameObject go in objects)
            {
                foreach (Component component in go.components.ToArray())
                {
                    if (component.awoken)
                    {
                        Send(component, "OnDestroy");
                    }
                    MarkDestroyed(component);
                }
                go.isDestroyed = true;
            }
            root.transform.Unlink();
        }

        private static void MarkDestroyed(Component component)
        {
            component.isDestroyed = true;
            if (component is MonoBehaviour behaviour)
            {
                CancelTimers(behaviour, null);
                CoroutineRunner.Stop(behaviour, r => true);
            }
        }

        private static void CollectTree(GameObject go, List<GameObject> into)
        {
            into.Add(go);
            Transform transform = go.transform;
            for (int i = 0; i < transform.childCount; i++)
            {
                CollectTree(transform.GetChild(i).gameObject, into);
            }
        }
    }

    /// <summary>One running coroutine: a stack of routines, the innermost one on top.</summary>
    internal sealed class CoroutineRunner
    {
        private static readonly List<CoroutineRunner> running = new List<CoroutineRunner>();

        internal readonly MonoBehaviour owner;
        private readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        private bool done;
        private int resumeFrame;
        private CoroutineRunner waitingFor;

        private CoroutineRunner(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            stack.Push(routine);
        }

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null)
            {
                Debug.LogError("Coroutine couldn't be started because the routine is null!");
                return null;
            }
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name +
                               "' is inactive!");
                return null;
            }
            var runner = new CoroutineRunner(owner, routine);
            running.Add(runner);
            runner.Advance();
            return new Coroutine(runner);
        }

        internal static void Stop(MonoBehaviour owner, Predicate<CoroutineRunner> match)
        {
            foreach (CoroutineRunner runner in running)
            {
                if (ReferenceEquals(runner.owner, owner) && match(runner))
                {
                    runner.done = true;
                }
            }
        }

        internal static void StopAll()
        {
            foreach (CoroutineRunner runner in running)
            {
                runner.done = true;
            }
            running.Clear();
        }

        internal static void StepAll()
        {
            foreach (CoroutineRunner runner in running.ToArray())
            {
                if (runner.done)
                {
                    continue;
                }
                if (!runner.owner || !runner.owner.gameObject.activeInHierarchy)
                {
                    runner.done = true;
                    continue;
                }
                if (EngineState.frameCount >= runner.resumeFrame &&
                    (runner.waitingFor == null || runner.waitingFor.done))
                {
                    runner.Advance();
                }
            }
            running.RemoveAll(r => r.done);
        }

        // Runs the routine until its next yield, then notes when it may go on.
        private void Advance()
        {
            while (!done)
            {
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
                    if (stack.Count == 0)
                    {
                        done = true;
                        return;
                    }
                    continue;
                }
                object current = top.Current;
                if (current is IEnumerator nested)
                {
                    stack.Push(nested);
                    continue;
                }
                // A yielded value that is neither an IEnumerator nor a Coroutine only waits until
                // the next frame here, whatever its type. In Unity, a yield instruction such as
                // WaitForSeconds sets its own wait.
                resumeFrame = EngineState.NextFrameIndex;
                waitingFor = null;
                if (current is Coroutine other)
                {
                    waitingFor = other.runner;
                }
                return;
            }
        }
    }
}
