/*
 * Stand-in for the Unity engine: its player loop, and the small driver the host uses. The host
 * registers scene and prefab builders, loads the first scene, advances frames, sets mouse and key
 * input and reads the log. A frame runs Start for new behaviours, FixedUpdate and the physics step
 * every 0.02 s of game time, Update, due Invoke calls, coroutines and LateUpdate, then the
 * destroys and the scene load of that frame. Scripts are reached by method name, as Unity does,
 * and an exception in a script is logged while the loop goes on.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Threading;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public static class Engine
    {
        public const float FrameTime = 1f / 60f;
        internal static readonly List<GameObject> roots = new List<GameObject>();
        static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<(MonoBehaviour owner, string method, double at)> invokes = new List<(MonoBehaviour, string, double)>();
        static readonly List<(Object target, double at)> destroys = new List<(Object, double)>();
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
        static double now, fixedNow;
        static string pendingScene;
        static bool building;

        /// <summary>Gives the builder of a scene name, or null where the host builds no such scene.</summary>
        public static Func<string, Action> SceneBuilder;
        public static readonly List<string> Log = new List<string>();
        public static event Action<string> Logged;
        public static bool QuitRequested { get; internal set; }
        public static string ActiveScene { get; private set; } = "";
        public static List<GameObject> Roots => roots.ToList();

        public static void Reset()
        {
            roots.Clear();
            prefabs.Clear();
            coroutines.Clear();
            invokes.Clear();
            destroys.Clear();
            lock (Log) Log.Clear();
            now = fixedNow = 0;
            Time.time = 0;
            Time.frameCount = 0;
            pendingScene = null;
            ActiveScene = "";
            building = QuitRequested = false;
            Input.Reset();
            PlayerPrefs.Reset();
            Physics2D.Reset();
            Resources.Reset();
            WWW.Reset();
            EventSystem.current = new EventSystem();
            CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        }

        /// <summary>Builds a prefab asset: never live itself, it is what Resources.Load and Instantiate copy.</summary>
        public static GameObject RegisterPrefab(string path, Action<GameObject> build)
        {
            bool wasBuilding = building;
            building = true;
            var prefab = new GameObject(path.Substring(path.LastIndexOf('/') + 1)) { isAsset = true };
            roots.Remove(prefab);
            try { build(prefab); }
            finally { building = wasBuilding; }
            prefabs[path] = prefab;
            return prefab;
        }

        internal static GameObject Prefab(string path) => prefabs.TryGetValue(path, out GameObject prefab) ? prefab : null;

        public static void LoadFirstScene(string name) => LoadSceneNow(name);

        public static void Advance(float seconds)
        {
            for (int i = Mathf.RoundToInt(seconds / FrameTime); i > 0 && !QuitRequested; i--) Step();
        }

        public static void Step()
        {
            Time.frameCount++;
            now += FrameTime;
            Time.time = (float)now;
            foreach (MonoBehaviour mb in Behaviours())
            {
                if (mb.awoken && !mb.started && mb.isActiveAndEnabled)
                {
                    mb.started = true;
                    // Start is called and its return value dropped, so a Start written as an
                    // IEnumerator only builds its iterator and none of its body runs, where Unity
                    // would run it as a coroutine.
                    Send(mb, "Start");
                }
            }
            while (fixedNow + Time.fixedDeltaTime <= now + 1e-6)
            {
                fixedNow += Time.fixedDeltaTime;
                Time.deltaTime = Time.fixedDeltaTime;
                Broadcast("FixedUpdate", true);
                Physics2D.Simulate(Time.fixedDeltaTime);
            }
            Time.deltaTime = FrameTime;
            Broadcast("Update", true);
            foreach (var call in invokes.Where(i => i.at <= now + 1e-6).OrderBy(i => i.at).ToList())
            {
                invokes.Remove(call);
                if (call.owner) Send(call.owner, call.method);
            }
            RunCoroutines();
            Broadcast("LateUpdate", true);
            Input.EndFrame();
            foreach (var destroy in destroys.Where(d => d.at <= now + 1e-6).ToList())
            {
                destroys.Remove(destroy);
                DestroyNow(destroy.target);
            }
            if (pendingScene != null)
            {
                string scene = pendingScene;
                pendingScene = null;
                LoadSceneNow(scene);
            }
            // A download under way ends before the next frame (at most in the client's timeout), so
            // a reply comes one frame after its request, as from a server close by, on every run.
            while (WWW.Pending) Thread.Sleep(1);
        }

        /// <summary>The application goes to the background (true) or comes back (false).</summary>
        public static void Pause(bool paused) => Broadcast("OnApplicationPause", false, paused);

        public static void SetMouse(bool pressed, Vector3? position = null)
        {
            if (position.HasValue) Input.mousePosition = position.Value;
            if (pressed) Input.mouseDown = true;
            else Input.mouseUp = true;
            Input.mouseHeld = pressed;
        }

        public static void SetKey(KeyCode key, bool pressed)
        {
            if (pressed)
            {
                Input.keysDown.Add(key);
                Input.keysHeld.Add(key);
            }
            else
            {
                Input.keysUp.Add(key);
                Input.keysHeld.Remove(key);
            }
        }

        internal static void Write(string line)
        {
            lock (Log) Log.Add(line);
            Logged?.Invoke(line);
        }

        static Action Builder(string name)
        {
            Action build = SceneBuilder?.Invoke(name);
            if (build == null) Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings");
            return build;
        }

        internal static void LoadScene(string name)
        {
            if (Builder(name) != null) pendingScene = name;
        }

        static void LoadSceneNow(string name)
        {
            Action build = Builder(name);
            if (build == null) return;
            foreach (GameObject root in roots.Where(r => !r.keep).ToList()) DestroyNow(root);
            ActiveScene = name;
            var kept = roots.ToList();
            building = true;
            try { build(); }
            finally { building = false; }
            foreach (GameObject root in roots.Except(kept).ToList()) Awaken(root);
        }

        /// <summary>Every object in play: active, not an asset, parents before their children.</summary>
        public static IEnumerable<GameObject> LiveObjects() => roots.ToList().SelectMany(Live);

        static IEnumerable<GameObject> Live(GameObject go)
        {
            if (!go.activeInHierarchy) return Enumerable.Empty<GameObject>();
            return new[] { go }.Concat(go.transform.Cast<Transform>().SelectMany(child => Live(child.gameObject)));
        }

        static List<MonoBehaviour> Behaviours() => LiveObjects().SelectMany(go => go.components.OfType<MonoBehaviour>()).ToList();

        static void Broadcast(string message, bool startedOnly, params object[] args)
        {
            foreach (MonoBehaviour mb in Behaviours())
            {
                if ((mb.started || !startedOnly && mb.awoken) && mb.isActiveAndEnabled) Send(mb, message, args);
            }
        }

        internal static void Awake(MonoBehaviour mb)
        {
            if (building || mb.awoken) return;
            mb.awoken = true;
            Send(mb, "Awake");
        }

        /// <summary>Runs Awake on the components of a hierarchy that has become live.</summary>
        internal static void Awaken(GameObject go)
        {
            if (building || !go.activeInHierarchy) return;
            foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToList()) Awake(mb);
            foreach (Transform child in go.transform) Awaken(child.gameObject);
        }

        internal static MethodInfo FindMethod(Type type, string name, int argumentCount)
        {
            if (methods.TryGetValue((type, name, argumentCount), out MethodInfo found)) return found;
            for (Type t = type; t != null && found == null; t = t.BaseType)
            {
                found = t.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == argumentCount);
            }
            return methods[(type, name, argumentCount)] = found;
        }

        /// <summary>Calls a method by name, as Unity sends its messages; an exception in it is logged.</summary>
        internal static object Send(object target, string name, params object[] args)
        {
            MethodInfo method = FindMethod(target.GetType(), name, args.Length);
            if (method == null) return null;
            try { return method.Invoke(target, args); }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
                return null;
            }
        }

        internal static void Invoke(MonoBehaviour owner, string methodName, float time) => invokes.Add((owner, methodName, now + time));

        internal static void CancelInvoke(MonoBehaviour owner, string methodName) =>
            invokes.RemoveAll(i => ReferenceEquals(i.owner, owner) && i.method == methodName);

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null)
            {
                Debug.LogError("Coroutine couldn't be started!");
                return null;
            }
            // Unity refuses to start a coroutine on an inactive object and logs an error; here it
            // is started and its first step runs, and the next coroutine pass then drops it.
            var coroutine = new Coroutine { owner = owner, routine = routine };
            coroutines.Add(coroutine);
            Resume(coroutine);
            return coroutine;
        }

        static void Resume(Coroutine coroutine)
        {
            try
            {
                if (coroutine.routine.MoveNext())
                {
                    coroutine.waitingFor = coroutine.routine.Current;
                    coroutine.frame = Time.frameCount;
                    if (coroutine.waitingFor is WaitForSeconds wait) coroutine.resumeAt = now + wait.seconds;
                    return;
                }
            }
            catch (Exception e) { Debug.LogException(e); }
            coroutine.done = true;
            coroutines.Remove(coroutine);
        }

        static void RunCoroutines()
        {
            foreach (Coroutine coroutine in coroutines.ToList())
            {
                if (!coroutine.owner || !coroutine.owner.gameObject.activeInHierarchy)
                {
                    coroutine.done = true;
                    coroutines.Remove(coroutine);
                    continue;
                }
                // A yielded IEnumerator is not run as a nested coroutine as in Unity: like null or
                // any other value not matched here, it only waits for the next frame's pass.
                bool ready = coroutine.waitingFor switch
                {
                    WaitForSeconds _ => now >= coroutine.resumeAt - 1e-6,
                    WWW www => www.isDone,
                    Coroutine inner => inner.done,
                    _ => coroutine.frame < Time.frameCount
                };
                if (ready) Resume(coroutine);
            }
        }

        internal static void Destroy(Object target, float delay)
        {
            if (target) destroys.Add((target, now + delay));
        }

        static void DestroyNow(Object target)
        {
            if (!target) return;
            if (target is GameObject go)
            {
                foreach (Transform child in go.transform) DestroyNow(child.gameObject);
                foreach (Component component in go.components) DestroyComponent(component);
                go.destroyed = true;
                go.transform.Detach();
            }
            else if (target is Component component)
            {
                // Unity refuses to destroy a Transform; here it is removed from its object's
                // component list like any other component.
                DestroyComponent(component);
                component.gameObject.components.Remove(component);
            }
        }

        static void DestroyComponent(Component component)
        {
            if (component is MonoBehaviour mb && mb.awoken) Send(mb, "OnDestroy");
            component.destroyed = true;
        }

        /// <summary>Copies a hierarchy with its components; references inside it point at the copies.</summary>
        internal static Object Instantiate(Object original)
        {
            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<Object, Object>();
            bool wasBuilding = building;
            building = true;
            GameObject copy = CloneTree(source, null, map);
            foreach (var pair in map.ToList())
            {
                if (pair.Key is Component from) CopyFields(from, pair.Value, map);
            }
            building = wasBuilding;
            copy.name = source.name + "(Clone)";
            Awaken(copy);
            return map[original];
        }

        static GameObject CloneTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            var go = new GameObject(source.name) { tag = source.tag, active = source.active };
            if (parent != null) go.transform.SetParent(parent, false);
            map[source] = go;
            map[source.transform] = go.transform;
            foreach (Component component in source.components.Skip(1))
            {
                var copy = (Component)Activator.CreateInstance(component.GetType(), true);
                copy.gameObject = go;
                go.components.Add(copy);
                map[component] = copy;
            }
            foreach (Transform child in source.transform) CloneTree(child.gameObject, go.transform, map);
            return go;
        }

        static IEnumerable<FieldInfo> SerializedFields(Type type)
        {
            for (Type t = type; t != null && t != typeof(Component) && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo field in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    // Unity also leaves out fields of types it cannot serialize, such as
                    // dictionaries or interfaces; these are still copied here, by the rules in
                    // CopyValue.
                    if ((field.IsPublic || field.IsDefined(typeof(SerializeField))) && !field.IsInitOnly && !field.IsNotSerialized &&
                        !typeof(Delegate).IsAssignableFrom(field.FieldType)) yield return field;
                }
            }
        }

        static void CopyFields(object from, object to, Dictionary<Object, Object> map)
        {
            foreach (FieldInfo field in SerializedFields(from.GetType())) field.SetValue(to, CopyValue(field.GetValue(from), map));
        }

        static object CopyValue(object value, Dictionary<Object, Object> map)
        {
            switch (value)
            {
                case Object o:
                    return map.TryGetValue(o, out Object mapped) ? mapped : o;
                case Array array:
                    var copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                    for (int i = 0; i < array.Length; i++) copy.SetValue(CopyValue(array.GetValue(i), map), i);
                    return copy;
                case IList list when value.GetType().IsGenericType:
                    var listCopy = (IList)Activator.CreateInstance(value.GetType());
                    foreach (object item in list) listCopy.Add(CopyValue(item, map));
                    return listCopy;
                default:
                    // Any other reference-type value, such as an instance of a serializable class,
                    // ends up shared by the original and the copy, where Unity's serializer gives
                    // the copy its own value.
                    return value;
            }
        }

        /// <summary>As Unity's serializer does, empty serialized arrays, lists, strings and classes are made, not left null.</summary>
        internal static void InitSerializedFields(object target)
        {
            foreach (FieldInfo field in SerializedFields(target.GetType()))
            {
                if (field.GetValue(target) != null) continue;
                Type type = field.FieldType;
                if (type.IsArray) field.SetValue(target, Array.CreateInstance(type.GetElementType(), 0));
                else if (type == typeof(string)) field.SetValue(target, "");
                else if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)) field.SetValue(target, Activator.CreateInstance(type));
                else if (type.IsClass && type.IsSerializable && !typeof(Object).IsAssignableFrom(type) && type.GetConstructor(Type.EmptyTypes) != null)
                {
                    object value = Activator.CreateInstance(type);
                    InitSerializedFields(value);
                    field.SetValue(target, value);
                }
            }
        }
    }
}
