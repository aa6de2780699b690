// Stand-in's own driver (no engine counterpart): the engine player's frame loop and object registry.
// The start program and tests call Step once per frame; the other stand-in files use the hooks below.
//
// Frame order in Step: time advances; operations tick; Start for behaviours not started yet;
// FixedUpdate for each fixed step due; Update; coroutines resumed (null, WaitForSeconds,
// finished AsyncOperation); the engine components' own update (Animator states and their events);
// LateUpdate; OnGUI (one immediate-mode GUI pass, see GUI); WaitForEndOfFrame coroutines; pending
// Destroy calls.
// Awake and OnEnable are sent when a behaviour is added to an active object or its object becomes
// active (inside a BeginDeferredAwake/EndDeferredAwake scope they wait for the scope's end).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class EngineLoop
    {
        private struct PendingDestroy
        {
            public Object Target;
            public float Time;
        }

        private static readonly List<GameObject> s_GameObjects = new List<GameObject>();
        private static readonly List<ScriptableObject> s_ScriptableObjects = new List<ScriptableObject>();
        private static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
        private static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
        private static readonly List<AsyncOperation> s_Operations = new List<AsyncOperation>();
        private static readonly List<Behaviour> s_EngineBehaviours = new List<Behaviour>();
        private static readonly List<PendingDestroy> s_PendingDestroys = new List<PendingDestroy>();
        private static readonly List<MonoBehaviour> s_DeferredAwake = new List<MonoBehaviour>();
        private static int s_DeferDepth;
        private static int s_PhaseSerial;
        /// <summary>Components whose required components are being added; a requirement that leads back to one of them is met by it (as the engine does for two components that require each other).</summary>
        private static readonly HashSet<(GameObject, Type)> s_AddingRequired = new HashSet<(GameObject, Type)>();

        /// <summary>The longest frame the scaled clock advances by (as the engine's maximumDeltaTime).</summary>
        public const float MaximumDeltaTime = 1f / 3f;

        /// <summary>Set by Quit (and Application.Quit): the start program ends its loop.</summary>
        public static bool QuitRequested { get; private set; }

        /// <summary>The scene tag given to game objects made from now on (set by the scene stand-in).</summary>
        public static object ActiveSceneTag { get; set; }

        /// <summary>The scene tag DontDestroyOnLoad gives to a root.</summary>
        public static readonly object DontDestroyOnLoadSceneTag = "DontDestroyOnLoad";

        /// <summary>Raised by Reset after the engine state is cleared, for other stand-in files to clear theirs.</summary>
        public static event Action Resetting;

        // ================= the frame =================

        /// <summary>Runs one frame of deltaTime real seconds.</summary>
        public static void Step(float deltaTime)
        {
            if (deltaTime < 0f) deltaTime = 0f;
            Time.s_FrameCount++;
            Time.s_UnscaledDeltaTime = deltaTime;
            Time.s_UnscaledTime += deltaTime;
            Time.s_DeltaTime = Math.Min(deltaTime, MaximumDeltaTime) * Time.s_TimeScale;
            Time.s_Time += Time.s_DeltaTime;

            TickOperations();
            RunStarts();

            // fixed steps
            while (Time.s_FixedTime + Time.s_FixedDeltaTime <= Time.s_Time + 1E-06f)
            {
                Time.s_FixedTime += Time.s_FixedDeltaTime;
                Time.s_InFixedStep = true;
                try
                {
                    foreach (MonoBehaviour mb in s_Behaviours.ToArray())
                        if (Updatable(mb)) SendLifecycle(mb, "FixedUpdate");
                }
                finally
                {
                    Time.s_InFixedStep = false;
                }
            }

            foreach (MonoBehaviour mb in s_Behaviours.ToArray())
                if (Updatable(mb)) SendLifecycle(mb, "Update");

            ResumeCoroutines(false);
            RunEngineUpdates();

            foreach (MonoBehaviour mb in s_Behaviours.ToArray())
                if (Updatable(mb)) SendLifecycle(mb, "LateUpdate");

            GUI.BeginPass();
            // Each enabled script gets OnGUI once a frame here. Unity calls OnGUI at least twice a
            // frame, for layout and for repaint, and once more for each input event, so code that
            // counts OnGUI calls sees fewer of them here.
            foreach (MonoBehaviour mb in s_Behaviours.ToArray())
                if (Updatable(mb)) SendLifecycle(mb, "OnGUI");
            GUI.EndPass();

            ResumeCoroutines(true);
            // Destroy calls take effect here, after LateUpdate, OnGUI and the end-of-frame
            // coroutines. Unity carries them out once the frame's Update loop is over and before
            // rendering, so there an object destroyed in Update is already gone by LateUpdate and
            // OnGUI; here it is still present until this point.
            RunPendingDestroys();
            Compact();
        }

        private static bool Updatable(MonoBehaviour mb)
            => mb.m_Started && mb.m_Enabled && !mb.m_Destroyed && mb.m_GameObject != null && mb.m_GameObject.IsLive;

        private static void SendLifecycle(MonoBehaviour mb, string message)
        {
            MethodInfo m = EngineMessages.Find(mb.GetType(), message);
            if (m != null) EngineMessages.Call(mb, m, null, false);
        }

        private static void RunStarts()
        {
            foreach (MonoBehaviour mb in s_Behaviours.ToArray())
            {
                if (mb.m_Started || !mb.m_Awoken || !mb.m_Enabled || mb.m_Destroyed || !mb.m_GameObject.IsLive) continue;
                mb.m_Started = true;
                SendLifecycle(mb, "Start");
            }
        }

        private static void TickOperations()
        {
            foreach (AsyncOperation op in s_Operations.ToArray())
            {
                if (op.isDone) continue;
                try
                {
                    op.Tick();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
            s_Operations.RemoveAll(o => o.isDone);
        }

        private static void RunEngineUpdates()
        {
            foreach (Behaviour b in s_EngineBehaviours.ToArray())
            {
                if (b.m_Destroyed || !b.m_Enabled || b.m_GameObject == null || !b.m_GameObject.IsLive) continue;
                try
                {
                    b.OnEngineUpdate();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
        }

        private static void RunPendingDestroys()
        {
            if (s_PendingDestroys.Count == 0) return;
            float now = Time.s_Time;
            List<PendingDestroy> due = new List<PendingDestroy>();
            s_PendingDestroys.RemoveAll(p =>
            {
                if (p.Time > now) return false;
                due.Add(p);
                return true;
            });
            foreach (PendingDestroy p in due) DestroyNow(p.Target);
        }

        private static void Compact()
        {
            s_GameObjects.RemoveAll(g => g.m_Destroyed);
            s_Behaviours.RemoveAll(b => b.m_Destroyed);
            s_EngineBehaviours.RemoveAll(b => b.m_Destroyed);
            s_Coroutines.RemoveAll(c => c.m_Done);
            s_ScriptableObjects.RemoveAll(s => s.m_Destroyed);
        }

        // ================= application messages =================

        /// <summary>Sends OnApplicationQuit to the behaviours of active objects and sets QuitRequested.</summary>
        public static void Quit()
        {
            if (QuitRequested) return;
            // Only OnApplicationQuit is sent and no object is destroyed. In Unity, quitting goes
            // on to unload the scene, so every script also gets OnDisable and then OnDestroy.
            foreach (MonoBehaviour mb in LiveBehaviours()) EngineMessages.Send(mb, "OnApplicationQuit");
            QuitRequested = true;
        }

        /// <summary>Sends OnApplicationPause(paused) to the behaviours of active objects.</summary>
        public static void SendApplicationPause(bool paused)
        {
            foreach (MonoBehaviour mb in LiveBehaviours()) EngineMessages.Send(mb, "OnApplicationPause", paused);
        }

        /// <summary>Sends OnApplicationFocus(focused) to the behaviours of active objects.</summary>
        public static void SendApplicationFocus(bool focused)
        {
            foreach (MonoBehaviour mb in LiveBehaviours()) EngineMessages.Send(mb, "OnApplicationFocus", focused);
        }

        /// <summary>Calls the named message (with value when the method takes one) on every script of the
        /// active objects, as the engine does for its own messages (OnLevelWasLoaded, OnGUI, network events...);
        /// enabledOnly skips disabled scripts (as for OnGUI and the render messages).</summary>
        public static void SendToAll(string methodName, object value = null, bool enabledOnly = false)
        {
            foreach (MonoBehaviour mb in LiveBehaviours())
                if (!mb.m_Destroyed && mb.m_GameObject.IsLive && (!enabledOnly || mb.m_Enabled)) EngineMessages.Send(mb, methodName, value);
        }

        /// <summary>Calls the named message on the scripts of one active object; true if one had it.</summary>
        public static bool SendTo(GameObject go, string methodName, object value = null) => SendMessageTo(go, methodName, value);

        private static List<MonoBehaviour> LiveBehaviours()
        {
            List<MonoBehaviour> list = new List<MonoBehaviour>();
            foreach (MonoBehaviour mb in s_Behaviours)
                if (!mb.m_Destroyed && mb.m_GameObject != null && mb.m_GameObject.IsLive) list.Add(mb);
            return list;
        }

        // ================= whole-state hooks =================

        /// <summary>Destroys every object at once (with OnDisable/OnDestroy) and clears all engine state: for tests.</summary>
        public static void Reset()
        {
            foreach (GameObject go in GetRootObjects(true)) DestroyNow(go);
            foreach (GameObject go in s_GameObjects.ToArray()) if (!go.m_Destroyed) DestroyNow(go);
            foreach (ScriptableObject so in s_ScriptableObjects.ToArray()) DestroyNow(so);
            s_GameObjects.Clear();
            s_ScriptableObjects.Clear();
            s_Behaviours.Clear();
            s_Coroutines.Clear();
            s_Operations.Clear();
            s_EngineBehaviours.Clear();
            s_PendingDestroys.Clear();
            s_DeferredAwake.Clear();
            s_DeferDepth = 0;
            s_PhaseSerial = 0;
            QuitRequested = false;
            ActiveSceneTag = null;
            Time.ResetClock();
            Resetting?.Invoke();
        }

        /// <summary>The root game objects of the running scene(s), active or not, in creation order
        /// (prefab/asset trees excluded; DontDestroyOnLoad roots included).</summary>
        public static List<GameObject> RootObjects => GetRootObjects(false);

        private static List<GameObject> GetRootObjects(bool includeAssets)
        {
            List<GameObject> roots = new List<GameObject>();
            foreach (GameObject go in s_GameObjects)
                if (!go.m_Destroyed && go.m_Transform.m_Parent == null && (includeAssets || !go.m_IsAsset)) roots.Add(go);
            return roots;
        }

        /// <summary>Destroys at once every root of the scene that is not DontDestroyOnLoad (a single-mode scene load).</summary>
        public static void DestroySceneObjects()
        {
            foreach (GameObject go in GetRootObjects(false))
                if (!go.m_DontDestroyOnLoad) DestroyNow(go);
        }

        /// <summary>Destroys at once the roots of the scene whose scene tag is sceneTag (a scene unload).</summary>
        public static void DestroySceneObjects(object sceneTag)
        {
            foreach (GameObject go in GetRootObjects(false))
                if (!go.m_DontDestroyOnLoad && Equals(go.m_SceneTag, sceneTag)) DestroyNow(go);
        }

        public static object GetSceneTag(GameObject go) => go.m_SceneTag;

        public static void SetSceneTag(GameObject go, object sceneTag) { go.m_SceneTag = sceneTag; }

        public static bool IsDontDestroyOnLoad(GameObject go) => go.m_Transform.root.m_GameObject.m_DontDestroyOnLoad;

        /// <summary>Makes root (and everything parented under it) an asset such as a prefab: out of the
        /// scene, no messages, not found by Find; Instantiate of it makes scene objects. Call it before
        /// adding components.</summary>
        public static void MarkAsAsset(GameObject root) { root.m_IsAsset = true; }

        public static bool IsAsset(GameObject go) => go.m_Transform.root.m_GameObject.m_IsAsset;

        /// <summary>From here to the matching EndDeferredAwake, Awake/OnEnable wait (a scene or a clone is
        /// being built and its fields set); at the end they are sent in creation order.</summary>
        public static void BeginDeferredAwake() { s_DeferDepth++; }

        public static void EndDeferredAwake()
        {
            if (s_DeferDepth == 0) return;
            if (--s_DeferDepth > 0) return;
            while (s_DeferredAwake.Count > 0)
            {
                MonoBehaviour[] batch = s_DeferredAwake.ToArray();
                s_DeferredAwake.Clear();
                foreach (MonoBehaviour mb in batch)
                    if (!mb.m_Destroyed && mb.m_GameObject.IsLive) Activate(mb);
            }
        }

        // ================= registry =================

        internal static void RegisterGameObject(GameObject go) => s_GameObjects.Add(go);

        internal static void RegisterScriptableObject(ScriptableObject so) => s_ScriptableObjects.Add(so);

        internal static void RegisterOperation(AsyncOperation op) => s_Operations.Add(op);

        /// <summary>An engine component (not a script) whose OnEngineUpdate runs each frame (see Behaviour).</summary>
        internal static void RegisterEngineBehaviour(Behaviour b) => s_EngineBehaviours.Add(b);

        /// <summary>Game objects of the scene (not destroyed, not assets), active or not, in creation order.</summary>
        internal static IEnumerable<GameObject> SceneGameObjects()
        {
            for (int i = 0; i < s_GameObjects.Count; i++)
            {
                GameObject go = s_GameObjects[i];
                if (!go.m_Destroyed && go.IsInScene) yield return go;
            }
        }

        /// <summary>Loaded objects of a type, as FindObjectsOfType sees them.</summary>
        internal static IEnumerable<Object> EnumerateLoadedObjects(Type type, bool includeInactive)
        {
            if (type == null) yield break;
            bool wantsGameObjects = type.IsAssignableFrom(typeof(GameObject));
            bool wantsComponents = typeof(Component).IsAssignableFrom(type) || type.IsAssignableFrom(typeof(Component));
            if (wantsGameObjects || wantsComponents)
            {
                foreach (GameObject go in new List<GameObject>(SceneGameObjects()))
                {
                    if (!includeInactive && !go.activeInHierarchy) continue;
                    if (wantsGameObjects) yield return go;
                    if (wantsComponents)
                        foreach (Component c in go.m_Components.ToArray())
                            if (!c.m_Destroyed && type.IsInstanceOfType(c)) yield return c;
                }
            }
            if (typeof(ScriptableObject).IsAssignableFrom(type) || type.IsAssignableFrom(typeof(ScriptableObject)))
            {
                foreach (ScriptableObject so in s_ScriptableObjects.ToArray())
                    if (!so.m_Destroyed && type.IsInstanceOfType(so)) yield return so;
            }
        }

        // ================= components and activation =================

        internal static Component AddComponent(GameObject go, Type type) => AddComponent(go, type, true);

        internal static Component AddComponent(GameObject go, Type type, bool addRequired)
        {
            if (go.m_Destroyed) throw new NullReferenceException("The object of type 'GameObject' has been destroyed but you are still trying to access it.");
            if (type == null || !typeof(Component).IsAssignableFrom(type) || type.IsAbstract || type.IsInterface)
            {
                Debug.LogError("AddComponent: '" + type + "' is not a component type that can be added.");
                return null;
            }
            if (type == typeof(Transform)) return go.m_Transform;

            if (addRequired && s_AddingRequired.Add((go, type)))
            {
                try
                {
                    foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
                    {
                        foreach (Type need in new[] { req.m_Type0, req.m_Type1, req.m_Type2 })
                        {
                            if (need == null || need.IsAbstract || go.GetComponent(need) != null || s_AddingRequired.Contains((go, need))) continue;
                            AddComponent(go, need, true);
                        }
                    }
                }
                finally
                {
                    s_AddingRequired.Remove((go, type));
                }
            }

            Component c;
            Component.s_AttachTarget = go;
            try
            {
                c = (Component)Activator.CreateInstance(type, true);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
                return null;
            }
            catch (MissingMethodException e)
            {
                Debug.LogException(e);
                return null;
            }
            finally
            {
                Component.s_AttachTarget = null;
            }
            c.m_GameObject = go;
            go.m_Components.Add(c);
            c.OnComponentAdded();
            if (c is MonoBehaviour mb)
            {
                s_Behaviours.Add(mb);
                if (go.IsLive) Activate(mb);
            }
            return c;
        }

        /// <summary>Awake (once) then OnEnable (when enabled) for a behaviour whose object is live.</summary>
        private static void Activate(MonoBehaviour mb)
        {
            if (s_DeferDepth > 0)
            {
                s_DeferredAwake.Add(mb);
                return;
            }
            if (!mb.m_Awoken)
            {
                mb.m_Awoken = true;
                EngineMessages.Send(mb, "Awake");
            }
            if (mb.m_Enabled && !mb.m_EnableSent && !mb.m_Destroyed && mb.m_GameObject.IsLive)
            {
                mb.m_EnableSent = true;
                EngineMessages.Send(mb, "OnEnable");
            }
        }

        private static void Deactivate(MonoBehaviour mb)
        {
            if (mb.m_EnableSent)
            {
                mb.m_EnableSent = false;
                EngineMessages.Send(mb, "OnDisable");
            }
        }

        /// <summary>Called when an object's activity or parent changed: sends Awake/OnEnable to what became
        /// live, OnDisable to what stopped being live (and stops its coroutines).</summary>
        internal static void OnLiveStateMaybeChanged(GameObject go, bool wasLive)
        {
            bool nowLive = go.IsLive;
            if (wasLive == nowLive) return;
            List<GameObject> tree = new List<GameObject>();
            CollectActiveTree(go.m_Transform, tree);
            foreach (GameObject g in tree)
            {
                foreach (Component c in g.m_Components.ToArray())
                {
                    if (!nowLive && c is Behaviour eb && !(c is MonoBehaviour) && !eb.m_Destroyed && eb.m_Enabled)
                        eb.OnEngineDisable();
                    if (!(c is MonoBehaviour mb) || mb.m_Destroyed) continue;
                    if (nowLive)
                    {
                        if (g.IsLive) Activate(mb);
                    }
                    else
                    {
                        Deactivate(mb);
                        foreach (Coroutine co in mb.m_Coroutines.ToArray()) StopCoroutine(co);
                    }
                }
            }
        }

        // the object and the descendants whose own activeSelf is on (below an inactive child nothing changes)
        private static void CollectActiveTree(Transform t, List<GameObject> into)
        {
            into.Add(t.m_GameObject);
            foreach (Transform c in t.m_Children.ToArray())
                if (c.m_GameObject.m_ActiveSelf) CollectActiveTree(c, into);
        }

        private static void CollectTree(Transform t, List<GameObject> into)
        {
            into.Add(t.m_GameObject);
            foreach (Transform c in t.m_Children.ToArray()) CollectTree(c, into);
        }

        internal static void OnBehaviourEnabledChanged(Behaviour b)
        {
            if (!(b is MonoBehaviour) && !b.m_Enabled && !b.m_Destroyed && b.m_GameObject != null && b.m_GameObject.IsLive)
                b.OnEngineDisable();
            if (!(b is MonoBehaviour mb) || mb.m_Destroyed || mb.m_GameObject == null || !mb.m_GameObject.IsLive) return;
            if (mb.m_Enabled) Activate(mb);
            else Deactivate(mb);
        }

        // ================= destruction =================

        internal static void ScheduleDestroy(Object obj, float delay)
        {
            if (ReferenceEquals(obj, null) || obj.m_Destroyed) return;
            s_PendingDestroys.Add(new PendingDestroy { Target = obj, Time = Time.time + Math.Max(0f, delay) });
        }

        internal static void DestroyNow(Object obj)
        {
            if (ReferenceEquals(obj, null) || obj.m_Destroyed) return;
            switch (obj)
            {
                case GameObject go:
                    DestroyGameObject(go);
                    break;
                case Transform t:
                    Debug.LogError("Can't destroy Transform component of '" + t.name + "'. If you want to destroy the game object, please call 'Destroy' on the game object instead.");
                    break;
                case Component c:
                    DestroyComponent(c, true);
                    break;
                case ScriptableObject so:
                    EngineMessages.Send(so, "OnDisable");
                    EngineMessages.Send(so, "OnDestroy");
                    so.m_Destroyed = true;
                    break;
                default:
                    obj.m_Destroyed = true;
                    break;
            }
        }

        private static void DestroyGameObject(GameObject go)
        {
            List<GameObject> tree = new List<GameObject>();
            CollectTree(go.m_Transform, tree);
            bool inScene = go.IsInScene;
            foreach (GameObject g in tree)
                if (!g.m_Destroyed)
                    foreach (Component c in g.m_Components.ToArray())
                        if (c is MonoBehaviour mb && !mb.m_Destroyed) Deactivate(mb);
            foreach (GameObject g in tree)
            {
                if (g.m_Destroyed) continue;
                foreach (Component c in g.m_Components.ToArray())
                    if (!c.m_Destroyed) DestroyComponent(c, inScene);
                g.m_Destroyed = true;
            }
            Transform t = go.m_Transform;
            if (t.m_Parent != null)
            {
                t.m_Parent.m_Children.Remove(t);
                t.m_Parent = null;
            }
        }

        private static void DestroyComponent(Component c, bool sendMessages)
        {
            if (c is MonoBehaviour mb)
            {
                if (sendMessages) Deactivate(mb);
                if (sendMessages && mb.m_Awoken && mb.m_GameObject.IsInScene) EngineMessages.Send(mb, "OnDestroy");
                foreach (Coroutine co in mb.m_Coroutines.ToArray()) StopCoroutine(co);
            }
            try
            {
                c.OnComponentDestroyed();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
            if (!(c is Transform)) c.m_GameObject.m_Components.Remove(c);
            c.m_Destroyed = true;
        }

        internal static void MarkDontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject;
            if (go == null && target is Component c) go = c.m_GameObject;
            if (go == null) return;
            GameObject root = go.m_Transform.root.m_GameObject;
            root.m_DontDestroyOnLoad = true;
            root.m_SceneTag = DontDestroyOnLoadSceneTag;
        }

        // ================= coroutines =================

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (owner.m_Destroyed || owner.m_GameObject == null || !owner.m_GameObject.IsLive)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine co = new Coroutine(owner, routine, methodName);
            owner.m_Coroutines.Add(co);
            s_Coroutines.Add(co);
            Advance(co);
            return co;
        }

        internal static IEnumerator CallCoroutineMethod(MonoBehaviour owner, string methodName, object value)
        {
            MethodInfo m = EngineMessages.FindFor(owner.GetType(), methodName, value, out bool pass);
            if (m == null || !typeof(IEnumerator).IsAssignableFrom(m.ReturnType))
            {
                Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
                return null;
            }
            object[] args = pass ? new[] { value } : null;
            try
            {
                return (IEnumerator)m.Invoke(owner, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
                return null;
            }
        }

        internal static void StopCoroutine(Coroutine co)
        {
            if (co.m_Done) return;
            co.m_Done = true;
            co.m_Owner.m_Coroutines.Remove(co);
            // those waiting on it go on next frame
            foreach (Coroutine waiter in co.m_Waiters)
            {
                if (waiter.m_Done) continue;
                waiter.m_Wait = Coroutine.WaitKind.NextFrame;
                waiter.m_WaitFrame = Time.s_FrameCount;
            }
            co.m_Waiters.Clear();
        }

        private static void Finish(Coroutine co)
        {
            if (co.m_Done) return;
            co.m_Done = true;
            co.m_Owner.m_Coroutines.Remove(co);
            Coroutine[] waiters = co.m_Waiters.ToArray();
            co.m_Waiters.Clear();
            foreach (Coroutine waiter in waiters)
                if (!waiter.m_Done && waiter.m_Wait == Coroutine.WaitKind.Coroutine && waiter.m_WaitCoroutine == co) Advance(waiter);
        }

        /// <summary>Runs the coroutine up to its next yield and records what it waits on.</summary>
        private static void Advance(Coroutine co)
        {
            if (co.m_Running) return;
            co.m_Running = true;
            try
            {
                while (!co.m_Done)
                {
                    co.m_Wait = Coroutine.WaitKind.None;
                    IEnumerator top = co.m_Stack.Peek();
                    bool moved;
                    try
                    {
                        moved = top.MoveNext();
                    }
                    catch (Exception e)
                    {
                        Debug.LogException(e);
                        Finish(co);
                        return;
                    }
                    if (co.m_Done) return;
                    if (!moved)
                    {
                        co.m_Stack.Pop();
                        if (co.m_Stack.Count == 0)
                        {
                            Finish(co);
                            return;
                        }
                        continue;
                    }
                    object current = top.Current;
                    co.m_WaitFrame = Time.s_FrameCount;
                    co.m_WaitSerial = s_PhaseSerial;
                    switch (current)
                    {
                        case null:
                            co.m_Wait = Coroutine.WaitKind.NextFrame;
                            return;
                        case WaitForSeconds w:
                            co.m_Wait = Coroutine.WaitKind.Seconds;
                            co.m_ResumeTime = Time.time + w.m_Seconds;
                            return;
                        case WaitForEndOfFrame _:
                            co.m_Wait = Coroutine.WaitKind.EndOfFrame;
                            return;
                        case Coroutine other:
                            if (other.m_Done) continue;
                            co.m_Wait = Coroutine.WaitKind.Coroutine;
                            co.m_WaitCoroutine = other;
                            other.m_Waiters.Add(co);
                            return;
                        case AsyncOperation op:
                            co.m_Wait = Coroutine.WaitKind.Operation;
                            co.m_WaitOperation = op;
                            return;
                        case IEnumerator nested:
                            co.m_Stack.Push(nested);
                            continue;
                        default:
                            co.m_Wait = Coroutine.WaitKind.NextFrame;
                            return;
                    }
                }
            }
            finally
            {
                co.m_Running = false;
            }
        }

        private static void ResumeCoroutines(bool endOfFrame)
        {
            s_PhaseSerial++;
            int serial = s_PhaseSerial;
            int frame = Time.s_FrameCount;
            foreach (Coroutine co in s_Coroutines.ToArray())
            {
                if (co.m_Done || co.m_Running) continue;
                bool resume;
                switch (co.m_Wait)
                {
                    case Coroutine.WaitKind.NextFrame:
                        resume = !endOfFrame && co.m_WaitFrame < frame;
                        break;
                    case Coroutine.WaitKind.Seconds:
                        resume = !endOfFrame && co.m_WaitFrame < frame && Time.s_Time >= co.m_ResumeTime;
                        break;
                    case Coroutine.WaitKind.Operation:
                        resume = !endOfFrame && co.m_WaitFrame < frame && co.m_WaitOperation.isDone;
                        break;
                    case Coroutine.WaitKind.EndOfFrame:
                        resume = endOfFrame && co.m_WaitSerial < serial;
                        break;
                    default:
                        resume = false;
                        break;
                }
                if (resume) Advance(co);
            }
        }

        // ================= messages =================

        /// <summary>Calls the named method on every script of a live object; true if one had it.</summary>
        internal static bool SendMessageTo(GameObject go, string methodName, object value)
        {
            if (go.m_Destroyed || !go.IsLive) return false;
            bool received = false;
            foreach (Component c in go.m_Components.ToArray())
            {
                if (!(c is MonoBehaviour mb) || mb.m_Destroyed) continue;
                MethodInfo m = EngineMessages.FindFor(mb.GetType(), methodName, value, out bool pass);
                if (m == null) continue;
                received = true;
                EngineMessages.Call(mb, m, value, pass);
            }
            return received;
        }

        internal static void SendScriptableObjectCreated(ScriptableObject so)
        {
            EngineMessages.Send(so, "Awake");
            EngineMessages.Send(so, "OnEnable");
        }
    }
}
