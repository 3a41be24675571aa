// Stand-in for the Unity engine: the player loop. Runs the lifecycle messages by reflection, coroutines,
// Invoke, deferred Destroy, scene loading, and the deep copy behind Instantiate.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    /// <summary>The stand-in's player loop; the host drives it frame by frame.</summary>
    public static class Engine
    {
        private const BindingFlags InstanceMembers = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        private static readonly List<GameObject> gameObjects = new List<GameObject>();
        private static readonly List<Coroutine> coroutines = new List<Coroutine>();
        private static readonly List<InvokeEntry> invokes = new List<InvokeEntry>();
        private static readonly List<KeyValuePair<float, Object>> pendingDestroys = new List<KeyValuePair<float, Object>>();
        private static readonly Dictionary<string, MethodInfo> methodCache = new Dictionary<string, MethodInfo>();
        private static List<Component> deferred;
        private static int deferDepth;
        private static bool buildingAsset;
        private static Scene buildingScene;

        /// <summary>Frame step of the player loop's clock, in seconds.</summary>
        public static float FrameStep = 1f / 30f;

        /// <summary>True once Application.Quit was called; the host ends its loop.</summary>
        public static bool QuitRequested { get; internal set; }

        /// <summary>Raised at the start of each frame, before the scripts run; the host feeds input here.</summary>
        public static event Action OnFrameStart;

        /// <summary>Empties the world: every object, scene, coroutine and clock goes back to the start.</summary>
        public static void Reset()
        {
            foreach (GameObject go in gameObjects.ToArray())
            {
                if (!go.destroyed && go.transform.parent == null) DestroyNow(go);
            }
            gameObjects.Clear();
            Application.ResetSettings();
            coroutines.Clear();
            invokes.Clear();
            pendingDestroys.Clear();
            deferred = null;
            deferDepth = 0;
            buildingAsset = false;
            QuitRequested = false;
            OnFrameStart = null;
            Time.ResetClock();
            SceneManager.ResetScenes();
            Resources.ResetRegistered();
            Input.ResetInput();
            PlayerPrefs.Reload();
        }

        // --- object registry -------------------------------------------------------------

        internal static void RegisterGameObject(GameObject go)
        {
            if (buildingAsset)
            {
                go.isAsset = true;
                return;
            }
            gameObjects.Add(go);
            AssignCurrentScene(go);
        }

        internal static void AssignCurrentScene(GameObject go)
        {
            go.sceneRef = buildingScene.IsValid() ? buildingScene : SceneManager.GetActiveScene();
        }

        internal static IEnumerable<GameObject> LiveGameObjects()
        {
            return gameObjects.Where(g => !g.destroyed).ToArray();
        }

        internal static IEnumerable<Object> FindObjects(Type type, bool includeInactive)
        {
            foreach (GameObject go in LiveGameObjects())
            {
                if (!includeInactive && !go.activeInHierarchy) continue;
                if (type.IsInstanceOfType(go)) yield return go;
                foreach (Component c in go.components.ToArray())
                {
                    if (c.destroyed || !type.IsInstanceOfType(c)) continue;
                    if (!includeInactive && c is Behaviour b && !b.enabled && !(c is MonoBehaviour)) continue;
                    yield return c;
                }
            }
        }

        internal static object CreateInstance(Type type)
        {
            ConstructorInfo ctor = type.GetConstructor(InstanceMembers, null, Type.EmptyTypes, null);
            return ctor != null ? ctor.Invoke(null) : RuntimeHelpers.GetUninitializedObject(type);
        }

        /// <summary>Builds objects whose Awake waits until the build is complete, as a loading scene does.</summary>
        public static void Build(Action build)
        {
            BeginDeferred();
            try
            {
                build();
            }
            finally
            {
                EndDeferred();
            }
        }

        /// <summary>Builds an asset (a prefab): its objects are in no scene and never run until instantiated.</summary>
        public static T BuildAsset<T>(Func<T> build)
        {
            bool was = buildingAsset;
            buildingAsset = true;
            try
            {
                return build();
            }
            finally
            {
                buildingAsset = was;
            }
        }

        internal static void BuildScene(Scene scene, Action build)
        {
            Scene was = buildingScene;
            buildingScene = scene;
            try
            {
                Build(build);
            }
            finally
            {
                buildingScene = was;
            }
        }

        private static void BeginDeferred()
        {
            if (deferDepth++ == 0) deferred = new List<Component>();
        }

        private static void EndDeferred()
        {
            if (--deferDepth > 0) return;
            List<Component> list = deferred;
            deferred = null;
            foreach (Component c in list)
            {
                if (!c.destroyed) ActivateComponent(c);
            }
        }

        // --- lifecycle ---------------------------------------------------------------------

        internal static void OnComponentAdded(Component c)
        {
            if (c.gameObject.isAsset) return;
            if (deferred != null)
            {
                deferred.Add(c);
                return;
            }
            ActivateComponent(c);
        }

        private static void ActivateComponent(Component c)
        {
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb == null || mb.destroyed || !mb.gameObject.activeInHierarchy) return;
            if (!mb.awoken)
            {
                mb.awoken = true;
                CallMessage(mb, "Awake");
                if (mb.destroyed || !mb.gameObject.activeInHierarchy) return;
            }
            if (mb.enabled && !mb.onEnableCalled)
            {
                mb.onEnableCalled = true;
                CallMessage(mb, "OnEnable");
            }
        }

        private static void DeactivateComponent(MonoBehaviour mb)
        {
            if (!mb.onEnableCalled) return;
            mb.onEnableCalled = false;
            StopCoroutines(mb, c => true);
            CallMessage(mb, "OnDisable");
        }

        internal static void OnBehaviourEnabledChanged(Behaviour b)
        {
            MonoBehaviour mb = b as MonoBehaviour;
            if (mb == null || mb.gameObject == null || mb.gameObject.isAsset) return;
            if (deferred != null && deferred.Contains(mb)) return;
            if (b.enabled) ActivateComponent(mb);
            else if (mb.onEnableCalled)
            {
                mb.onEnableCalled = false;
                CallMessage(mb, "OnDisable");
            }
        }

        internal static void OnHierarchyActiveChanged(GameObject go, bool nowActive)
        {
            if (go.isAsset) return;
            List<MonoBehaviour> list = new List<MonoBehaviour>();
            CollectBehaviours(go.transform, list);
            foreach (MonoBehaviour mb in list)
            {
                if (mb.destroyed) continue;
                if (deferred != null && deferred.Contains(mb)) continue;
                if (nowActive) ActivateComponent(mb);
                else DeactivateComponent(mb);
            }
        }

        private static void CollectBehaviours(Transform t, List<MonoBehaviour> list)
        {
            foreach (Component c in t.gameObject.components)
            {
                if (c is MonoBehaviour mb) list.Add(mb);
            }
            foreach (Transform child in t.children.ToArray())
            {
                if (child.gameObject.activeSelf) CollectBehaviours(child, list);
            }
        }

        internal static void AwakeScriptableObject(ScriptableObject so)
        {
            if (so.awoken) return;
            so.awoken = true;
            CallMessage(so, "Awake");
            CallMessage(so, "OnEnable");
        }

        private static MethodInfo FindMethod(Type type, string name, int argCount)
        {
            string key = type.FullName + "::" + name + "/" + argCount;
            MethodInfo found;
            if (methodCache.TryGetValue(key, out found)) return found;
            for (Type t = type; t != null && found == null; t = t.BaseType)
            {
                found = t.GetMethods(InstanceMembers | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == argCount && !m.IsGenericMethodDefinition);
            }
            methodCache[key] = found;
            return found;
        }

        /// <summary>Calls an engine message on an object by reflection, as the engine does.</summary>
        public static object CallMessage(object target, string message, params object[] args)
        {
            MethodInfo m = FindMethod(target.GetType(), message, args.Length);
            if (m == null) return null;
            object result;
            try
            {
                result = m.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
                return null;
            }
            // Here any message whose method returns an IEnumerator starts as a coroutine. Unity
            // runs Start and some event messages this way, but it refuses Awake and Update as
            // coroutines.
            if (result is IEnumerator routine && target is MonoBehaviour mb && mb.isActiveAndEnabled)
            {
                StartCoroutine(mb, routine, message);
            }
            return result;
        }

        internal static object InvokeMethodByName(object target, string name, object value)
        {
            MethodInfo m = FindMethod(target.GetType(), name, value == null ? 0 : 1) ?? FindMethod(target.GetType(), name, 1);
            if (m == null)
            {
                Debug.LogError("Method " + name + " not found on " + target);
                return null;
            }
            try
            {
                return m.Invoke(target, m.GetParameters().Length == 0 ? null : new[] { value });
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
                return null;
            }
        }

        internal static bool SendMessageTo(Component c, string name, object value)
        {
            MethodInfo m = FindMethod(c.GetType(), name, 1);
            if (m == null || value == null) m = FindMethod(c.GetType(), name, 0) ?? m;
            if (m == null) return false;
            CallMessage(c, name, m.GetParameters().Length == 0 ? new object[0] : new[] { value });
            return true;
        }

        /// <summary>Sends an application message (OnApplicationFocus, OnApplicationPause, OnApplicationQuit) to every live script.</summary>
        public static void SendApplicationMessage(string message, params object[] args)
        {
            foreach (MonoBehaviour mb in AllBehaviours())
            {
                if (mb.isActiveAndEnabled) CallMessage(mb, message, args);
            }
        }

        private static List<MonoBehaviour> AllBehaviours()
        {
            List<MonoBehaviour> list = new List<MonoBehaviour>();
            foreach (GameObject go in gameObjects.ToArray())
            {
                if (go.destroyed) continue;
                foreach (Component c in go.components)
                {
                    if (c is MonoBehaviour mb && !mb.destroyed) list.Add(mb);
                }
            }
            return list;
        }

        // --- the frame -------------------------------------------------------------------

        /// <summary>Runs one frame of the player loop.</summary>
        public static void Frame()
        {
            OnFrameStart?.Invoke();
            Input.BeginFrame();
            SceneManager.ProcessPendingOperations();

            foreach (MonoBehaviour mb in AllBehaviours())
            {
                if (!mb.started && mb.awoken && mb.isActiveAndEnabled)
                {
                    mb.started = true;
                    CallMessage(mb, "Start");
                }
            }
            // No FixedUpdate pass runs in this loop, whereas Unity calls FixedUpdate on its fixed
            // timestep.
            foreach (MonoBehaviour mb in AllBehaviours())
            {
                if (mb.started && mb.isActiveAndEnabled) CallMessage(mb, "Update");
            }
            RunInvokes();
            StepCoroutines(false);
            foreach (MonoBehaviour mb in AllBehaviours())
            {
                if (mb.started && mb.isActiveAndEnabled) CallMessage(mb, "LateUpdate");
            }
            StepCoroutines(true);
            RunDestroys();
            gameObjects.RemoveAll(g => g.destroyed);
            Input.EndFrame();
            Time.Advance(FrameStep);
        }

        /// <summary>Runs frames until the given seconds of game time have passed or the application quits.</summary>
        public static void RunFor(float seconds)
        {
            float end = Time.unscaledTime + seconds;
            while (Time.unscaledTime < end - 0.0001f && !QuitRequested) Frame();
        }

        /// <summary>Runs frames until the condition holds, at most the given seconds; returns whether it held.</summary>
        public static bool RunUntil(Func<bool> condition, float maxSeconds)
        {
            float end = Time.unscaledTime + maxSeconds;
            while (!condition())
            {
                if (Time.unscaledTime >= end || QuitRequested) return false;
                Frame();
            }
            return true;
        }

        // --- coroutines ------------------------------------------------------------------

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            Coroutine c = new Coroutine(owner, routine, methodName);
            coroutines.Add(c);
            Step(c);
            return c;
        }

        internal static void StopCoroutines(MonoBehaviour owner, Func<Coroutine, bool> match)
        {
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (c.Owner == owner && match(c)) c.Finish();
            }
            coroutines.RemoveAll(c => c.Done);
        }

        private static void StepCoroutines(bool endOfFrame)
        {
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (c.Done) continue;
                // Here a coroutine ends once its owner is merely disabled. Unity keeps a disabled
                // script's coroutines running and stops them only when its GameObject goes
                // inactive or the script is destroyed.
                if (c.Owner == null || !c.Owner.isActiveAndEnabled)
                {
                    c.Finish();
                    continue;
                }
                if (c.WaitsForEndOfFrame != endOfFrame) continue;
                if (c.Started == Time.frameCount && !endOfFrame) continue;
                if (IsWaiting(c.Current)) continue;
                Step(c);
            }
            coroutines.RemoveAll(c => c.Done);
        }

        private static bool IsWaiting(object current)
        {
            if (current == null) return false;
            if (current is WaitForSeconds w) return Time.time < w.until;
            if (current is WaitForSecondsRealtime wr) return wr.keepWaiting;
            if (current is CustomYieldInstruction cy) return cy.keepWaiting;
            if (current is AsyncOperation op) return !op.isDone;
            if (current is Coroutine co) return !co.Done;
            if (current is IEnumerator nested) return false;
            return false;
        }

        private static void Step(Coroutine c)
        {
            c.Started = Time.frameCount;
            while (true)
            {
                if (c.Stack.Count == 0)
                {
                    c.Finish();
                    return;
                }
                IEnumerator top = c.Stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    c.Finish();
                    return;
                }
                // A coroutine may stop itself while it runs (StopCoroutine on its own handle).
                if (c.Done) return;
                if (!moved)
                {
                    c.Stack.Pop();
                    c.Current = null;
                    if (c.Stack.Count == 0)
                    {
                        c.Finish();
                        return;
                    }
                    continue;
                }
                object y = top.Current;
                if (y is IEnumerator nested && !(y is CustomYieldInstruction))
                {
                    c.Stack.Push(nested);
                    continue;
                }
                if (y is WaitForSeconds w) w.until = Time.time + w.seconds;
                c.Current = y;
                c.WaitsForEndOfFrame = y is WaitForEndOfFrame;
                return;
            }
        }

        // --- Invoke ----------------------------------------------------------------------

        private class InvokeEntry
        {
            public MonoBehaviour Owner;
            public string Method;
            public float Time;
            public float Repeat;
        }

        internal static void AddInvoke(MonoBehaviour owner, string method, float delay, float repeat)
        {
            invokes.Add(new InvokeEntry { Owner = owner, Method = method, Time = UnityEngine.Time.time + delay, Repeat = repeat });
        }

        internal static void CancelInvoke(MonoBehaviour owner, string method)
        {
            invokes.RemoveAll(i => i.Owner == (object)owner && (method == null || i.Method == method));
        }

        private static void RunInvokes()
        {
            foreach (InvokeEntry e in invokes.ToArray())
            {
                if (e.Owner == null)
                {
                    invokes.Remove(e);
                    continue;
                }
                if (UnityEngine.Time.time < e.Time || !invokes.Contains(e)) continue;
                if (e.Repeat > 0f) e.Time += e.Repeat;
                else invokes.Remove(e);
                if (e.Owner.isActiveAndEnabled || e.Repeat <= 0f) InvokeMethodByName(e.Owner, e.Method, null);
            }
        }

        // --- Destroy ---------------------------------------------------------------------

        internal static void ScheduleDestroy(Object obj, float delay)
        {
            pendingDestroys.Add(new KeyValuePair<float, Object>(Time.time + delay, obj));
        }

        private static void RunDestroys()
        {
            foreach (KeyValuePair<float, Object> p in pendingDestroys.ToArray())
            {
                if (p.Key > Time.time + 0.0001f) continue;
                pendingDestroys.Remove(p);
                DestroyNow(p.Value);
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (ReferenceEquals(obj, null) || obj.destroyed) return;
            if (obj is GameObject go)
            {
                DestroyGameObject(go);
            }
            else if (obj is Component c)
            {
                // This stub destroys the whole GameObject when asked to destroy a Transform. Unity
                // refuses to destroy a Transform and logs an error instead.
                if (c is Transform)
                {
                    DestroyGameObject(c.gameObject);
                    return;
                }
                if (c is MonoBehaviour mb)
                {
                    DeactivateComponent(mb);
                    if (mb.awoken) CallMessage(mb, "OnDestroy");
                }
                c.destroyed = true;
                c.gameObject.RemoveComponent(c);
                invokes.RemoveAll(i => i.Owner == (object)c);
            }
            else
            {
                if (obj is ScriptableObject so && so.awoken)
                {
                    CallMessage(so, "OnDisable");
                    CallMessage(so, "OnDestroy");
                }
                obj.destroyed = true;
            }
        }

        private static void DestroyGameObject(GameObject go)
        {
            if (go.destroyed) return;
            if (go.activeInHierarchy) OnHierarchyActiveChanged(go, false);
            // As the engine does, every OnDestroy of the tree runs before any of its objects is gone.
            DestroyTree(go, true);
            DestroyTree(go, false);
            Transform t = go.transform;
            if (t.parentTransform != null) t.parentTransform.children.Remove(t);
        }

        private static void DestroyTree(GameObject go, bool messages)
        {
            foreach (Transform child in go.transform.children.ToArray()) DestroyTree(child.gameObject, messages);
            foreach (Component c in go.components.ToArray())
            {
                if (messages)
                {
                    if (c is MonoBehaviour mb && mb.awoken) CallMessage(mb, "OnDestroy");
                    continue;
                }
                invokes.RemoveAll(i => i.Owner == (object)c);
                foreach (Coroutine co in coroutines) if (co.Owner == (object)c) co.Finish();
                c.destroyed = true;
            }
            if (!messages) go.destroyed = true;
        }

        // --- scenes ----------------------------------------------------------------------

        internal static void MoveToDontDestroyOnLoad(GameObject root)
        {
            if (root.isAsset) return;
            root.sceneRef = SceneManager.DontDestroyOnLoadScene;
        }

        internal static void DestroyScene(Scene scene)
        {
            foreach (GameObject go in LiveGameObjects())
            {
                if (go.transform.parent == null && go.scene == scene) DestroyNow(go);
            }
        }

        internal static GameObject[] RootsOf(Scene scene)
        {
            return LiveGameObjects().Where(g => g.transform.parent == null && g.scene == scene).ToArray();
        }

        // --- Instantiate -----------------------------------------------------------------

        internal static Object Clone(Object original, Transform parent, bool worldPositionStays, Vector3? position, Quaternion? rotation)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject sourceGo = original as GameObject ?? (original as Component)?.gameObject;
            if (sourceGo == null)
            {
                Object copy = (Object)CreateInstance(original.GetType());
                CopyFields(original, copy, new Dictionary<object, object>(), 0);
                copy.name = original.name + "(Clone)";
                if (copy is ScriptableObject so) AwakeScriptableObject(so);
                return copy;
            }
            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject clone = null;
            Build(() =>
            {
                clone = CloneTree(sourceGo, map);
                foreach (KeyValuePair<object, object> pair in map.ToArray())
                {
                    if (pair.Key is Component src && !(src is Transform)) CopyFields(src, pair.Value, map, 0);
                }
                clone.name = sourceGo.name + "(Clone)";
                Transform t = clone.transform;
                if (parent != null) t.SetParent(parent, worldPositionStays);
                if (position.HasValue) t.position = position.Value;
                if (rotation.HasValue) t.rotation = rotation.Value;
            });
            return original is GameObject ? (Object)clone : (Object)map[original];
        }

        private static GameObject CloneTree(GameObject source, Dictionary<object, object> map)
        {
            GameObject go = new GameObject(source.transform.GetType(), source.name);
            go.SetActiveSilently(source.activeSelf);
            go.tag = source.tag;
            go.layer = source.layer;
            map[source] = go;
            Transform st = source.transform;
            Transform t = go.transform;
            map[st] = t;
            CopyFields(st, t, map, 0);
            foreach (Component c in source.components)
            {
                if (c is Transform || c.destroyed) continue;
                Component copy = go.AddComponentInternal(c.GetType(), false);
                map[c] = copy;
                if (c is Behaviour b) ((Behaviour)copy).SetEnabledSilently(b.enabled);
                OnComponentAdded(copy);
            }
            foreach (Transform child in st.children)
            {
                GameObject childCopy = CloneTree(child.gameObject, map);
                childCopy.transform.parentTransform = t;
                t.children.Add(childCopy.transform);
            }
            return go;
        }

        private static bool IsEngineType(Type t)
        {
            string ns = t.Namespace ?? "";
            return ns.StartsWith("UnityEngine") || ns.StartsWith("DG.Tweening") || ns == "SVGImporter" || ns == "TMPro";
        }

        private static IEnumerable<FieldInfo> CopiedFields(Type type)
        {
            for (Type t = type; t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
            {
                bool engine = IsEngineType(t);
                foreach (FieldInfo f in t.GetFields(InstanceMembers | BindingFlags.DeclaredOnly))
                {
                    if (f.IsNotSerialized || f.IsInitOnly || f.IsLiteral) continue;
                    if (typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
                    if (!engine && !f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
                    if (!engine && !IsSerializableType(f.FieldType)) continue;
                    yield return f;
                }
            }
        }

        private static bool IsSerializableType(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            if (t.IsArray) return IsSerializableType(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return IsSerializableType(t.GetGenericArguments()[0]);
            if (t.IsInterface || t.IsAbstract && !typeof(Object).IsAssignableFrom(t)) return false;
            return t.IsSerializable || IsEngineType(t);
        }

        private static void CopyFields(object source, object target, Dictionary<object, object> map, int depth)
        {
            foreach (FieldInfo f in CopiedFields(source.GetType()))
            {
                f.SetValue(target, CopyValue(f.GetValue(source), map, depth));
            }
        }

        private static object CopyValue(object value, Dictionary<object, object> map, int depth)
        {
            if (value == null) return null;
            Type t = value.GetType();
            if (value is Object o)
            {
                object mapped;
                return map.TryGetValue(o, out mapped) ? mapped : o;
            }
            if (t.IsPrimitive || t.IsEnum || value is string || depth > 10) return value;
            if (value is Array array)
            {
                Array copy = Array.CreateInstance(t.GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++) copy.SetValue(CopyValue(array.GetValue(i), map, depth + 1), i);
                return copy;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList list = (IList)Activator.CreateInstance(t);
                foreach (object item in (IList)value) list.Add(CopyValue(item, map, depth + 1));
                return list;
            }
            if (t.IsValueType)
            {
                // A struct of the game's (e.g. a list of attach points) is copied with its references led to the copy's
                // objects, as Unity does; the engine's own math structs hold no references.
                if (t.Namespace == "UnityEngine") return value;
                object copy = System.Runtime.CompilerServices.RuntimeHelpers.GetObjectValue(value);
                CopyFields(value, copy, map, depth + 1);
                return copy;
            }
            if (t.IsSerializable && !(value is Delegate))
            {
                object copy = CreateInstance(t);
                CopyFields(value, copy, map, depth + 1);
                return copy;
            }
            return value;
        }
    }

    /// <summary>A running coroutine.</summary>
    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour Owner;
        internal readonly IEnumerator Routine;
        internal readonly string MethodName;
        internal readonly Stack<IEnumerator> Stack = new Stack<IEnumerator>();
        internal object Current;
        internal bool WaitsForEndOfFrame;
        internal bool Done;
        internal int Started = -1;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            Owner = owner;
            Routine = routine;
            MethodName = methodName;
            Stack.Push(routine);
        }

        internal void Finish()
        {
            Done = true;
            Stack.Clear();
        }
    }

    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        internal float until;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }

        public object Current
        {
            get { return null; }
        }

        public bool MoveNext()
        {
            return keepWaiting;
        }

        public virtual void Reset()
        {
        }
    }

    public sealed class WaitForSecondsRealtime : CustomYieldInstruction
    {
        private readonly float until;

        public WaitForSecondsRealtime(float time)
        {
            until = Time.realtimeSinceStartup + time;
        }

        public override bool keepWaiting
        {
            get { return Time.realtimeSinceStartup < until; }
        }
    }

    /// <summary>An operation that completes over frames (scene loading, web requests).</summary>
    public class AsyncOperation : YieldInstruction
    {
        private bool done;

        /// <summary>
        /// In this stub, a handler added after the operation completes is never called. Unity calls
        /// such a handler at once if the operation is already done.
        /// </summary>
        public event Action<AsyncOperation> completed;

        public bool isDone
        {
            get { return done; }
        }

        public bool allowSceneActivation { get; set; } = true;

        internal void Complete()
        {
            if (done) return;
            done = true;
            completed?.Invoke(this);
        }
    }
}
