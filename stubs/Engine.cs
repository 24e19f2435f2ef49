// Stand-in for the Unity player loop: the scene, lifecycle calls, Unity's serializer as used by
// Instantiate, deferred Destroy, coroutines, SendMessage, scenes and Resources. The host (the
// start in example/, or a test) registers scene and prefab builders and runs frames through it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal static int buildingAsset;
        internal static readonly List<GameObject> roots = new List<GameObject>();
        private static readonly List<Component> sceneComponents = new List<Component>();
        private static readonly List<Coroutine> coroutines = new List<Coroutine>();
        private static readonly List<Object> pendingDestroy = new List<Object>();
        private static readonly List<GameObject> pendingActivation = new List<GameObject>();
        private static readonly Dictionary<string, Action> sceneBuilders = new Dictionary<string, Action>();
        private static readonly Dictionary<string, Func<Object>> resourceBuilders = new Dictionary<string, Func<Object>>();
        private static readonly Dictionary<string, Object> loadedResources = new Dictionary<string, Object>();
        private static readonly Dictionary<string, MethodInfo> methodCache = new Dictionary<string, MethodInfo>();
        private static int deferAwake;
        private static string pendingScene;
        private static bool inEndOfFrame;
        internal static string activeScene = string.Empty;

        /// <summary>Errors and exceptions logged since the last Reset.</summary>
        public static readonly List<string> Errors = new List<string>();

        /// <summary>Set by Application.Quit: the host stops.</summary>
        public static bool QuitRequested;

        /// <summary>The root objects of the scene, in creation order.</summary>
        public static IList<GameObject> Roots { get { return roots.AsReadOnly(); } }

        public static void RegisterScene(string name, Action builder) { sceneBuilders[name] = builder; }

        /// <summary>A Resources.Load path built by the host; a GameObject built so is a prefab asset.</summary>
        public static void RegisterResource(string path, Func<Object> builder) { resourceBuilders[path] = builder; }

        /// <summary>Builds an asset (a prefab that a serialized field points at): never awake, never in the scene.</summary>
        public static T BuildAsset<T>(Func<T> builder)
        {
            buildingAsset++;
            try
            {
                return builder();
            }
            finally
            {
                buildingAsset--;
            }
        }

        /// <summary>Forgets the whole world: scene, assets, registrations, time, input and saved prefs cache.</summary>
        public static void Reset()
        {
            foreach (GameObject root in roots) MarkDestroyed(root, false);
            roots.Clear();
            sceneComponents.Clear();
            coroutines.Clear();
            pendingDestroy.Clear();
            pendingActivation.Clear();
            sceneBuilders.Clear();
            resourceBuilders.Clear();
            loadedResources.Clear();
            deferAwake = 0;
            buildingAsset = 0;
            pendingScene = null;
            activeScene = string.Empty;
            Errors.Clear();
            QuitRequested = false;
            Time.Reset();
            Input.Reset();
            PlayerPrefs.Reload();
        }

        // ---------- frames ----------

        public static void Step()
        {
            if (pendingScene != null) LoadPendingScene();
            Time.NextFrame();

            Time.inFixedUpdate = true;
            while (Time.TakeFixedStep()) CallAll("FixedUpdate");
            Time.inFixedUpdate = false;

            foreach (Component c in sceneComponents.ToArray())
            {
                Behaviour b = c as Behaviour;
                if (b != null && !b.started && Runnable(b))
                {
                    b.started = true;
                    Call(b, "Start");
                }
            }
            foreach (Component c in sceneComponents.ToArray())
            {
                Behaviour b = c as Behaviour;
                if (b != null && b.started && Runnable(b)) Call(b, "Update");
            }
            ResumeCoroutines();
            CallAll("LateUpdate");
            GUI.labels.Clear();
            // Unity calls OnGUI at least twice per frame, once for a layout event and once for a
            // repaint event, plus once more for each input event. This stub calls it once per
            // frame, after LateUpdate, on behaviours that have started and can run.
            CallAll("OnGUI");
            inEndOfFrame = true;
            ResumeCoroutines();
            inEndOfFrame = false;
            Input.EndFrame();
            while (pendingDestroy.Count > 0)
            {
                Object o = pendingDestroy[0];
                pendingDestroy.RemoveAt(0);
                DestroyNow(o);
            }
            if (pendingScene != null) LoadPendingScene();
        }

        private static bool Runnable(Behaviour b)
        {
            return !b.destroyed && b.awoken && b.enabled && b.gameObject.activeInHierarchy;
        }

        private static void CallAll(string method)
        {
            foreach (Component c in sceneComponents.ToArray())
            {
                Behaviour b = c as Behaviour;
                if (b != null && b.started && Runnable(b)) Call(b, method);
            }
        }

        private static MethodInfo FindMethod(Type type, string name)
        {
            string key = type.FullName + ":" + name;
            MethodInfo found;
            if (methodCache.TryGetValue(key, out found)) return found;
            for (Type t = type; t != null && t != typeof(Component); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name == name && m.GetParameters().Length <= 1) { found = m; break; }
                }
                if (found != null) break;
            }
            methodCache[key] = found;
            return found;
        }

        private static void Call(Behaviour b, string method)
        {
            MethodInfo m = FindMethod(b.GetType(), method);
            if (m == null || m.GetParameters().Length != 0) return;
            object result = Invoke(m, b, null);
            IEnumerator routine = result as IEnumerator;
            if (routine != null && b is MonoBehaviour) StartCoroutine((MonoBehaviour)b, routine);
        }

        internal static object Invoke(MethodBase m, object target, object[] args)
        {
            try
            {
                return m.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
                return null;
            }
        }

        // ---------- objects ----------

        internal static void Register(Component c)
        {
            if (!c.owner.isAsset) sceneComponents.Add(c);
        }

        internal static Component AddComponent(GameObject go, Type type)
        {
            foreach (RequireComponent required in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                foreach (Type t in required.types)
                {
                    if (go.GetComponent(t) == null && !t.IsAbstract) AddComponent(go, t);
                }
            }
            Component c = (Component)Activator.CreateInstance(type, true);
            c.owner = go;
            FillSerializedDefaults(c);
            go.components.Add(c);
            Register(c);
            if (!go.isAsset)
            {
                if (deferAwake > 0) pendingActivation.Add(go);
                else if (go.activeInHierarchy) Activate(go);
            }
            return c;
        }

        internal static void ObjectCreated(GameObject go)
        {
            if (!go.isAsset && deferAwake > 0) pendingActivation.Add(go);
        }

        internal static IEnumerable<Object> FindAll(Type type)
        {
            foreach (Component c in sceneComponents.ToArray())
            {
                if (!c.destroyed && type.IsInstanceOfType(c) && c.gameObject.activeInHierarchy) yield return c;
            }
        }

        internal static GameObject FindGameObject(string name)
        {
            string[] parts = name.Split(new[] { '/' }, 2);
            foreach (GameObject root in roots.ToArray())
            {
                GameObject found = parts.Length == 2 ? FindPath(root, parts) : FindDeep(root, name);
                if (found != null) return found;
            }
            return null;
        }

        private static GameObject FindPath(GameObject root, string[] parts)
        {
            // A path with a leading slash, such as "/Root/Child", splits into an empty first part
            // here, so it matches only a root whose name is empty. Unity's GameObject.Find reads a
            // leading slash as "start at a root object".
            if (root.destroyed || root.name != parts[0]) return null;
            Transform t = root.transform.Find(parts[1]);
            return t != null && t.gameObject.activeInHierarchy ? t.gameObject : null;
        }

        private static GameObject FindDeep(GameObject go, string name)
        {
            if (go.destroyed || !go.activeSelf) return null;
            if (go.name == name) return go;
            foreach (Transform child in go.transform.children)
            {
                GameObject found = FindDeep(child.gameObject, name);
                if (found != null) return found;
            }
            return null;
        }

        // ---------- lifecycle ----------

        internal static void HierarchyActivityChanged(GameObject go, bool wasActive)
        {
            if (go.isAsset || deferAwake > 0) return;
            bool now = go.activeInHierarchy;
            if (!wasActive && now) Activate(go);
            else if (wasActive && !now) Deactivate(go);
        }

        internal static void Activate(GameObject go)
        {
            if (go.destroyed || !go.activeInHierarchy) return;
            foreach (Component c in go.components.ToArray())
            {
                Behaviour b = c as Behaviour;
                if (b == null || b.destroyed) continue;
                if (!b.awoken)
                {
                    b.awoken = true;
                    Call(b, "Awake");
                }
                if (b.enabled && !b.onEnableCalled && !b.destroyed && go.activeInHierarchy)
                {
                    b.onEnableCalled = true;
                    Call(b, "OnEnable");
                }
            }
            foreach (Transform child in go.transform.children.ToArray()) Activate(child.gameObject);
        }

        private static void Deactivate(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
            {
                Behaviour b = c as Behaviour;
                if (b != null && b.onEnableCalled)
                {
                    b.onEnableCalled = false;
                    Call(b, "OnDisable");
                }
            }
            foreach (Transform child in go.transform.children.ToArray()) Deactivate(child.gameObject);
        }

        internal static void EnabledChanged(Behaviour b)
        {
            if (b.owner == null || b.owner.isAsset || !b.awoken || !b.owner.activeInHierarchy) return;
            if (b.enabled && !b.onEnableCalled)
            {
                b.onEnableCalled = true;
                Call(b, "OnEnable");
            }
            else if (!b.enabled && b.onEnableCalled)
            {
                b.onEnableCalled = false;
                Call(b, "OnDisable");
            }
        }

        private static void FlushActivation()
        {
            if (deferAwake > 0) return;
            while (pendingActivation.Count > 0)
            {
                GameObject go = pendingActivation[0];
                pendingActivation.RemoveAt(0);
                Activate(go);
            }
        }

        // ---------- destroy ----------

        internal static void Destroy(Object obj)
        {
            if (obj == null || pendingDestroy.Contains(obj)) return;
            pendingDestroy.Add(obj);
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj == null) return;
            GameObject go = obj as GameObject;
            if (go != null)
            {
                if (go.activeInHierarchy && !go.isAsset) Deactivate(go);
                MarkDestroyed(go);
                Transform parent = go.transform.parentTransform;
                if (parent != null) parent.children.Remove(go.transform);
                else roots.Remove(go);
                return;
            }
            Component c = obj as Component;
            // In Unity, destroying a Transform component leaves it in place and logs an error
            // telling you to destroy the GameObject instead. Here a Transform, like any
            // non-component Object, is only flagged destroyed: no error is logged and it stays in
            // the component list.
            if (c == null || c is Transform)
            {
                obj.destroyed = true;
                return;
            }
            Behaviour b = c as Behaviour;
            if (b != null && b.onEnableCalled)
            {
                b.onEnableCalled = false;
                Call(b, "OnDisable");
            }
            if (b != null && b.awoken) Call(b, "OnDestroy");
            c.destroyed = true;
            c.gameObject.components.Remove(c);
            sceneComponents.Remove(c);
        }

        private static void MarkDestroyed(GameObject go, bool callOnDestroy = true)
        {
            foreach (Component c in go.components.ToArray())
            {
                Behaviour b = c as Behaviour;
                if (callOnDestroy && b != null && b.awoken && !b.destroyed) Call(b, "OnDestroy");
                c.destroyed = true;
                sceneComponents.Remove(c);
            }
            go.destroyed = true;
            foreach (Transform child in go.transform.children.ToArray()) MarkDestroyed(child.gameObject, callOnDestroy);
        }

        // ---------- Unity's serializer ----------

        private static IEnumerable<FieldInfo> SerializedFields(Type type)
        {
            for (Type t = type; t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || f.IsNotSerialized) continue;
                    if (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
                    if (IsSerializable(f.FieldType)) yield return f;
                }
            }
        }

        private static bool IsSerializable(Type type)
        {
            if (type.IsArray) return type.GetArrayRank() == 1 && IsSerializableElement(type.GetElementType());
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)) return IsSerializableElement(type.GetGenericArguments()[0]);
            return IsSerializableElement(type);
        }

        private static bool IsSerializableElement(Type type)
        {
            if (type.IsPrimitive || type.IsEnum || type == typeof(string) || typeof(Object).IsAssignableFrom(type)) return true;
            if (type.IsInterface || type.IsAbstract || typeof(Delegate).IsAssignableFrom(type) || type.IsGenericTypeDefinition) return false;
            if (type.IsValueType) return type.Namespace == "UnityEngine" || type.IsSerializable;
            return type.IsSerializable && !type.IsArray && !(type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>));
        }

        private static bool IsPlainSerializableClass(Type type)
        {
            return type.IsClass && type != typeof(string) && !typeof(Object).IsAssignableFrom(type) && IsSerializableElement(type);
        }

        /// <summary>Null strings, lists, arrays and serializable classes become empty, as Unity's serializer leaves them.</summary>
        internal static void FillSerializedDefaults(object target, int depth = 0)
        {
            // Plain serializable classes nested inside one another are filled only while the depth
            // is at most 6. Unity's serializer goes further and stops with a warning at a depth
            // limit of 10.
            if (depth > 6) return;
            foreach (FieldInfo f in SerializedFields(target.GetType()))
            {
                if (f.GetValue(target) != null) continue;
                Type type = f.FieldType;
                if (type == typeof(string)) f.SetValue(target, string.Empty);
                else if (type.IsArray) f.SetValue(target, Array.CreateInstance(type.GetElementType(), 0));
                else if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(target, Activator.CreateInstance(type));
                else if (IsPlainSerializableClass(type))
                {
                    object value = Activator.CreateInstance(type, true);
                    FillSerializedDefaults(value, depth + 1);
                    f.SetValue(target, value);
                }
            }
        }

        private static void CopySerializedFields(object from, object to, Dictionary<Object, Object> map)
        {
            foreach (FieldInfo f in SerializedFields(from.GetType()))
            {
                f.SetValue(to, CopyValue(f.GetValue(from), map));
            }
        }

        private static object CopyValue(object value, Dictionary<Object, Object> map)
        {
            if (value == null) return null;
            Object obj = value as Object;
            if (obj != null)
            {
                Object copy;
                return map.TryGetValue(obj, out copy) ? copy : obj;
            }
            Type type = value.GetType();
            if (type.IsArray)
            {
                Array source = (Array)value;
                Array result = Array.CreateInstance(type.GetElementType(), source.Length);
                for (int i = 0; i < source.Length; i++) result.SetValue(CopyValue(source.GetValue(i), map), i);
                return result;
            }
            if (value is IList && type.IsGenericType)
            {
                IList result = (IList)Activator.CreateInstance(type);
                foreach (object item in (IList)value) result.Add(CopyValue(item, map));
                return result;
            }
            if (IsPlainSerializableClass(type))
            {
                object result = Activator.CreateInstance(type, true);
                CopySerializedFields(value, result, map);
                return result;
            }
            return value;
        }

        // ---------- Instantiate ----------

        internal static Object Instantiate(Object original, Transform parent, bool worldPositionStays, Vector3? position, Quaternion? rotation)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            deferAwake++;
            GameObject copy = CreateCopy(source, map);
            foreach (KeyValuePair<Object, Object> pair in map)
            {
                if (pair.Key is Component) CopySerializedFields(pair.Key, pair.Value, map);
            }
            copy.name = source.name + "(Clone)";
            if (parent != null) copy.transform.SetParent(parent, worldPositionStays);
            if (position.HasValue) copy.transform.position = position.Value;
            if (rotation.HasValue) copy.transform.rotation = rotation.Value;
            deferAwake--;
            FlushActivation();
            return map[original];
        }

        private static GameObject CreateCopy(GameObject source, Dictionary<Object, Object> map)
        {
            bool rect = source.transform is RectTransform;
            GameObject copy = rect ? new GameObject(source.name, typeof(RectTransform)) : new GameObject(source.name);
            copy.active = source.active;
            map[source] = copy;
            map[source.transform] = copy.transform;
            foreach (Component c in source.components)
            {
                if (c is Transform || c.destroyed) continue;
                Component cc = (Component)Activator.CreateInstance(c.GetType(), true);
                cc.owner = copy;
                FillSerializedDefaults(cc);
                copy.components.Add(cc);
                Register(cc);
                map[c] = cc;
            }
            foreach (Transform child in source.transform.children)
            {
                if (child.gameObject.destroyed) continue;
                GameObject childCopy = CreateCopy(child.gameObject, map);
                childCopy.transform.SetParent(copy.transform, false);
            }
            return copy;
        }

        // ---------- coroutines ----------

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null) return null;
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine co = new Coroutine();
            co.owner = owner;
            co.routine = routine;
            co.stack.Push(routine);
            coroutines.Add(co);
            Advance(co);
            return co;
        }

        private static void Advance(Coroutine co)
        {
            while (!co.done)
            {
                IEnumerator top = co.stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    Finish(co);
                    return;
                }
                if (co.done) return;
                if (!more)
                {
                    co.stack.Pop();
                    if (co.stack.Count == 0) Finish(co);
                    continue;
                }
                object current = top.Current;
                IEnumerator nested = current as IEnumerator;
                if (nested != null)
                {
                    co.stack.Push(nested);
                    continue;
                }
                co.waitingFor = current;
                co.yieldFrame = inEndOfFrame ? Time.frameCount + 1 : Time.frameCount;
                WaitForSeconds wait = current as WaitForSeconds;
                co.resumeTime = Time.preciseTime + (wait != null ? wait.seconds : 0);
                return;
            }
        }

        private static void Finish(Coroutine co)
        {
            co.done = true;
            coroutines.Remove(co);
        }

        private static void ResumeCoroutines()
        {
            foreach (Coroutine co in coroutines.ToArray())
            {
                if (co.done) continue;
                if (co.owner.destroyed || !co.owner.gameObject.activeInHierarchy)
                {
                    Finish(co);
                    continue;
                }
                object wait = co.waitingFor;
                bool ready;
                // Unity resumes a WaitForFixedUpdate after a FixedUpdate step. Here only
                // WaitForEndOfFrame, Coroutine and WaitForSeconds get their own checks. Any other
                // yielded value, WaitForFixedUpdate included, counts as a plain null yield: it
                // resumes in the first frame after the yield, in the pass after Update.
                if (wait is WaitForEndOfFrame) ready = inEndOfFrame && Time.frameCount >= co.yieldFrame;
                else if (inEndOfFrame) ready = false;
                else if (wait is Coroutine) ready = ((Coroutine)wait).done;
                else if (wait is WaitForSeconds) ready = Time.frameCount > co.yieldFrame && Time.preciseTime >= co.resumeTime - 1e-6;
                else ready = Time.frameCount > co.yieldFrame;
                if (ready) Advance(co);
            }
        }

        internal static void StopCoroutine(Coroutine co)
        {
            if (co != null) Finish(co);
        }

        internal static void StopCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            foreach (Coroutine co in coroutines.ToArray())
            {
                if (co.owner == owner && co.routine == routine) Finish(co);
            }
        }

        internal static void StopAllCoroutines(MonoBehaviour owner)
        {
            foreach (Coroutine co in coroutines.ToArray())
            {
                if (ReferenceEquals(co.owner, owner)) Finish(co);
            }
        }

        // ---------- messages ----------

        internal static void SendMessage(GameObject go, string methodName, object value)
        {
            if (go == null || !go.activeInHierarchy) return;
            foreach (Component c in go.components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb == null || mb.destroyed) continue;
                MethodInfo m = FindMethod(mb.GetType(), methodName);
                if (m == null) continue;
                ParameterInfo[] parameters = m.GetParameters();
                object[] args = null;
                if (parameters.Length == 1)
                {
                    Type type = parameters[0].ParameterType;
                    object arg = value;
                    if (arg is IConvertible && type != arg.GetType() && (type.IsPrimitive || type.IsEnum)) arg = type.IsEnum ? Enum.ToObject(type, arg) : Convert.ChangeType(arg, type);
                    args = new[] { arg };
                }
                Invoke(m, mb, args);
            }
        }

        // ---------- scenes and resources ----------

        internal static void LoadScene(string name)
        {
            if (!sceneBuilders.ContainsKey(name)) throw new ArgumentException("Scene '" + name + "' is not registered.");
            pendingScene = name;
        }

        private static void LoadPendingScene()
        {
            string name = pendingScene;
            pendingScene = null;
            foreach (GameObject root in roots.ToArray())
            {
                if (!root.keptOnLoad) DestroyNow(root);
            }
            foreach (Coroutine co in coroutines.ToArray())
            {
                if (co.owner.destroyed) Finish(co);
            }
            activeScene = name;
            deferAwake++;
            sceneBuilders[name]();
            deferAwake--;
            FlushActivation();
        }

        internal static string ResourcesFolder { get { return Path.Combine(AppContext.BaseDirectory, "Resources"); } }

        internal static Object LoadResource(string path, Type type)
        {
            string key = type.Name + ":" + path;
            Object loaded;
            if (loadedResources.TryGetValue(key, out loaded)) return loaded;
            loaded = BuildResource(path, type);
            if (loaded != null) loadedResources[key] = loaded;
            return loaded;
        }

        private static Object BuildResource(string path, Type type)
        {
            string name = Path.GetFileName(path);
            Func<Object> builder;
            if (resourceBuilders.TryGetValue(path, out builder))
            {
                Object built = BuildAsset(builder);
                built.name = name;
                return type.IsInstanceOfType(built) ? built : null;
            }
            string file = FindFile(path);
            if (file == null) return null;
            // The asset type comes from the folder and the requested type, not from the file. A
            // file outside Sounds/ loads as a TextAsset whenever the requested type accepts one.
            // Otherwise any found file, under Sounds/ or not, gives a blank AudioClip if the type
            // accepts that. In Unity the asset type depends on how the file was imported.
            if (type.IsAssignableFrom(typeof(TextAsset)) && !path.StartsWith("Sounds/")) return new TextAsset(File.ReadAllText(file)) { name = name };
            if (type.IsAssignableFrom(typeof(AudioClip))) return new AudioClip(name);
            return null;
        }

        private static string FindFile(string path)
        {
            string directory = Path.Combine(ResourcesFolder, Path.GetDirectoryName(path) ?? string.Empty);
            if (!Directory.Exists(directory)) return null;
            string[] files = Directory.GetFiles(directory, Path.GetFileName(path) + ".*");
            return files.Length > 0 ? files[0] : null;
        }

        internal static T[] LoadAll<T>(string path) where T : Object
        {
            List<T> result = new List<T>();
            string directory = Path.Combine(ResourcesFolder, path);
            if (!Directory.Exists(directory)) return result.ToArray();
            List<string> files = new List<string>(Directory.GetFiles(directory));
            files.Sort(StringComparer.Ordinal);
            foreach (string file in files)
            {
                T item = LoadResource(Path.Combine(path, Path.GetFileNameWithoutExtension(file)).Replace('\\', '/'), typeof(T)) as T;
                if (item != null) result.Add(item);
            }
            return result.ToArray();
        }
    }

    public class TextAsset : Object
    {
        private readonly string content;
        public TextAsset(string text) { content = text; }
        public string text { get { return content; } }
        /// <summary>
        /// Here bytes re-encodes the decoded text as UTF-8. Unity's TextAsset.bytes gives the raw
        /// file contents, so binary files, a byte-order mark or non-UTF-8 text come out differently
        /// in this stub.
        /// </summary>
        public byte[] bytes { get { return System.Text.Encoding.UTF8.GetBytes(content); } }
        public override string ToString() { return content; }
    }

    public static class Resources
    {
        public static Object Load(string path) { return Engine.LoadResource(path, typeof(Object)); }
        public static T Load<T>(string path) where T : Object { return (T)Engine.LoadResource(path, typeof(T)); }
        public static Object Load(string path, Type systemTypeInstance) { return Engine.LoadResource(path, systemTypeInstance); }
        public static T[] LoadAll<T>(string path) where T : Object { return Engine.LoadAll<T>(path.TrimEnd('/')); }
    }
}

namespace UnityEngine.SceneManagement
{
    /// <summary>
    /// Only the name is carried here. Unity's Scene also has buildIndex, path, isLoaded,
    /// GetRootGameObjects and more.
    /// </summary>
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        public static void LoadScene(string sceneName) { Engine.LoadScene(sceneName); }
        /// <summary>
        /// Unity loads the scene in the background and reports its progress through the returned
        /// operation. Here the load is queued exactly as LoadScene queues it, and the returned
        /// object reports nothing.
        /// </summary>
        public static AsyncOperation LoadSceneAsync(string sceneName) { Engine.LoadScene(sceneName); return new AsyncOperation(); }
        public static Scene GetActiveScene() { return new Scene { name = Engine.activeScene }; }
    }
}

namespace UnityEngine
{
    /// <summary>
    /// Unity's AsyncOperation has isDone, progress, priority, allowSceneActivation and a completed
    /// event. This one has no members. A coroutine that yields it resumes on the next frame, like
    /// any other unrecognised yield value, whether or not the scene has loaded.
    /// </summary>
    public class AsyncOperation : YieldInstruction
    {
    }
}
