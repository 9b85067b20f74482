// Stand-in for Unity's player loop: the scene's roots, the messages in Unity's order (Awake and
// OnEnable of a loading scene before any Start, Start before the first Update), Invoke, coroutines,
// deferred Destroy, Instantiate's deep clone and scene loading. Internal: only the host drives it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    internal static class Player
    {
        private sealed class Invocation
        {
            public MonoBehaviour target;
            public string method;
            public double due;
            public float repeat;
        }

        private static readonly List<GameObject> roots = new List<GameObject>();
        private static readonly List<Invocation> invocations = new List<Invocation>();
        private static readonly List<Coroutine> coroutines = new List<Coroutine>();
        private static readonly List<Object> destroyQueue = new List<Object>();
        private static readonly List<KeyValuePair<double, Object>> delayedDestroys = new List<KeyValuePair<double, Object>>();
        private static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();

        private static int loading;
        private static string pendingScene;

        internal static int frame;
        internal static double time;
        internal static double unscaledTime;
        internal static float frameTime = 1f / 30f;

        /// <summary>The host's builder of a named scene; SceneManager.LoadScene hands it the name.</summary>
        internal static Action<string> sceneBuilder;
        internal static string activeScene = "";
        internal static bool quitRequested;
        internal static readonly List<string> exceptions = new List<string>();

        /// <summary>
        /// Starts the player afresh, as a new launch of the app: everything that exists is
        /// destroyed with OnDisable and OnDestroy, as Unity does when an app quits (so handlers on
        /// static events are removed), time starts at 0 and PlayerPrefs are read from the data path.
        /// </summary>
        internal static void Reset(string dataPath)
        {
            // Only the player's own state is reset: static fields of the game's classes and of
            // other stubs, such as the Random generator, keep their values, unlike a real
            // relaunch.
            foreach (GameObject root in roots.ToArray()) DestroyNow(root, true);
            roots.Clear();
            invocations.Clear();
            coroutines.Clear();
            destroyQueue.Clear();
            delayedDestroys.Clear();
            exceptions.Clear();
            pendingScene = null;
            quitRequested = false;
            frame = 0;
            time = 0;
            unscaledTime = 0;
            Time.timeScale = 1f;
            Application.targetFrameRate = -1;
            Input.Clear();
            Directory.CreateDirectory(dataPath);
            Application.dataPath = Path.GetFullPath(dataPath);
            PlayerPrefs.Load();
        }

        internal static void LoadScene(string name)
        {
            foreach (GameObject root in roots.ToArray())
            {
                if (!root.dontDestroyOnLoad) DestroyNow(root, true);
            }
            activeScene = name;
            BeginLoad();
            try
            {
                sceneBuilder(name);
            }
            finally
            {
                EndLoad();
            }
        }

        /// <summary>While a scene or a clone is built, new objects wait for their Awake.</summary>
        internal static void BeginLoad()
        {
            loading++;
        }

        internal static void EndLoad()
        {
            if (--loading > 0) return;
            foreach (GameObject root in roots.ToArray())
            {
                if (!root.destroyed && root.activeInHierarchy) Activate(root);
            }
        }

        internal static void RequestScene(string name)
        {
            pendingScene = name;
        }

        /// <summary>One frame: Start of new behaviours, due Invokes, Update, animation events, coroutines, Destroy.</summary>
        internal static void Frame()
        {
            if (pendingScene != null)
            {
                string name = pendingScene;
                pendingScene = null;
                LoadScene(name);
            }
            frame++;
            // Frame time is fixed, not measured: 1/targetFrameRate, or 1/30 when none is set. At
            // 60 with timeScale 0.5, time grows by 1/120 and unscaledTime by 1/60 each frame.
            frameTime = 1f / (Application.targetFrameRate > 0 ? Application.targetFrameRate : 30);
            time += frameTime * Time.timeScale;
            unscaledTime += frameTime;

            // One walk of the scene a frame: the scripts, and the animators that send a clip's end event.
            List<Behaviour> active = new List<Behaviour>(FindActive<Behaviour>());
            List<MonoBehaviour> behaviours = active.OfType<MonoBehaviour>().ToList();
            foreach (MonoBehaviour b in behaviours)
            {
                if (!b.started && b.enabledFlag && !b.destroyed && b.owner.activeInHierarchy)
                {
                    b.started = true;
                    object result = Call(b, "Start");
                    if (result is IEnumerator) StartCoroutine(b, (IEnumerator)result);
                }
            }
            RunInvocations();
            foreach (MonoBehaviour b in behaviours)
            {
                if (b.started && b.enabledFlag && !b.destroyed && b.owner.activeInHierarchy) Call(b, "Update");
            }
            foreach (Animator a in active.OfType<Animator>())
            {
                // The default clip plays once: nothing here resets clipTime and SetTrigger doesn't
                // switch the clip, so each animator sends its end event at most once, unlike
                // Unity's state machine. A 1-second clip at 30 frames a second ends after about 30
                // frames.
                if (a.clipEndEvent == "" || !a.enabledFlag || a.destroyed || !a.owner.activeInHierarchy || a.clipTime >= a.clipLength) continue;
                a.clipTime += Time.deltaTime;
                if (a.clipTime < a.clipLength) continue;
                foreach (Component c in a.owner.components.ToArray())
                {
                    // Call passes no arguments, so only a receiver without parameters is found;
                    // Unity can also hand the event's one parameter to the receiver.
                    if (c is MonoBehaviour && !c.destroyed) Call((MonoBehaviour)c, a.clipEndEvent);
                }
            }
            RunCoroutines();
            RunDestroys();
            Input.Clear();
        }

        /// <summary>Sends a message to every behaviour of the active objects (pause, focus, quit).</summary>
        internal static void Broadcast(string message, params object[] args)
        {
            foreach (MonoBehaviour b in new List<MonoBehaviour>(FindActive<MonoBehaviour>())) Call(b, message, args);
        }

        internal static void AddRoot(GameObject go)
        {
            roots.Add(go);
        }

        internal static void RemoveRoot(GameObject go)
        {
            roots.Remove(go);
        }

        internal static IEnumerable<GameObject> Roots()
        {
            return roots.ToArray();
        }

        // ---- messages ----

        private static MethodInfo FindMethod(Type type, string name, int parameterCount)
        {
            string key = type.FullName + ":" + name + ":" + parameterCount;
            MethodInfo found;
            if (methods.TryGetValue(key, out found)) return found;
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && found == null; t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name == name && !m.ContainsGenericParameters && m.GetParameters().Length == parameterCount)
                    {
                        found = m;
                        break;
                    }
                }
            }
            methods[key] = found;
            return found;
        }

        /// <summary>Calls a method by name, private ones too; an exception is logged and the caller goes on.</summary>
        internal static object Call(MonoBehaviour target, string name, params object[] args)
        {
            MethodInfo method = FindMethod(target.GetType(), name, args.Length);
            if (method == null) return null;
            try
            {
                return method.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                LogException(e.InnerException ?? e);
                return null;
            }
        }

        internal static void LogException(Exception e)
        {
            string text = e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace;
            exceptions.Add(text);
            Console.WriteLine("Exception: " + text);
        }

        internal static void ComponentAdded(Component component)
        {
            if (loading == 0 && component.owner.activeInHierarchy) Awaken(component);
        }

        private static void Awaken(Component component)
        {
            MonoBehaviour b = component as MonoBehaviour;
            if (!component.awoken)
            {
                component.awoken = true;
                if (b != null) Call(b, "Awake");
            }
            if (b != null && b.enabledFlag && !b.onEnableSent && !b.destroyed && b.owner.activeInHierarchy)
            {
                b.onEnableSent = true;
                Call(b, "OnEnable");
            }
        }

        /// <summary>Awake and OnEnable for the components of an object that became active, then its children.</summary>
        private static void Activate(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
            {
                if (!c.destroyed && go.activeInHierarchy) Awaken(c);
            }
            foreach (Transform child in go.transform.children.ToArray())
            {
                if (child.gameObject.active) Activate(child.gameObject);
            }
        }

        private static void Deactivate(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
            {
                MonoBehaviour b = c as MonoBehaviour;
                if (b != null && b.onEnableSent)
                {
                    b.onEnableSent = false;
                    Call(b, "OnDisable");
                }
            }
            coroutines.RemoveAll(co => co.owner.owner == go);
            foreach (Transform child in go.transform.children.ToArray())
            {
                if (child.gameObject.active) Deactivate(child.gameObject);
            }
        }

        internal static void ActiveChanged(GameObject go, bool wasActive)
        {
            if (loading > 0) return;
            bool isActive = go.activeInHierarchy;
            if (isActive && !wasActive) Activate(go);
            if (!isActive && wasActive) Deactivate(go);
        }

        internal static void EnabledChanged(Behaviour behaviour)
        {
            MonoBehaviour b = behaviour as MonoBehaviour;
            if (b == null || loading > 0 || !b.owner.activeInHierarchy || !b.awoken) return;
            if (b.enabledFlag && !b.onEnableSent)
            {
                b.onEnableSent = true;
                Call(b, "OnEnable");
            }
            else if (!b.enabledFlag && b.onEnableSent)
            {
                b.onEnableSent = false;
                Call(b, "OnDisable");
            }
        }

        // ---- queries ----

        /// <summary>Components of type T on the active objects of the scene, in hierarchy order.</summary>
        internal static IEnumerable<T> FindActive<T>()
        {
            foreach (GameObject root in roots.ToArray())
            {
                foreach (T found in Components<T>(root, false)) yield return found;
            }
        }

        internal static IEnumerable<T> Components<T>(GameObject go, bool includeInactive)
        {
            if (go.destroyed || (!includeInactive && !go.activeInHierarchy)) yield break;
            foreach (Component c in go.components.ToArray())
            {
                if (c is T && !c.destroyed) yield return (T)(object)c;
            }
            foreach (Transform child in go.transform.children.ToArray())
            {
                foreach (T found in Components<T>(child.gameObject, includeInactive)) yield return found;
            }
        }

        // ---- Invoke ----

        internal static void Invoke(MonoBehaviour target, string method, float delay, float repeat)
        {
            invocations.Add(new Invocation { target = target, method = method, due = time + delay, repeat = repeat });
        }

        internal static void CancelInvoke(MonoBehaviour target, string method)
        {
            invocations.RemoveAll(i => i.target == (object)target && i.method == method);
        }

        private static void RunInvocations()
        {
            foreach (Invocation i in invocations.ToArray())
            {
                if (!invocations.Contains(i)) continue;
                if (i.target.destroyed)
                {
                    invocations.Remove(i);
                    continue;
                }
                if (i.due > time + 1e-6) continue;
                if (i.repeat > 0f) i.due += i.repeat;
                else invocations.Remove(i);
                Call(i.target, i.method);
            }
        }

        // ---- coroutines ----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null) return null;
            if (!owner.owner.activeInHierarchy)
            {
                Debug.Log("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine co = new Coroutine { owner = owner, startedInFrame = frame };
            co.stack.Push(routine);
            coroutines.Add(co);
            Step(co);
            return co;
        }

        /// <summary>Runs the coroutine to its next yield and records what it waits for.</summary>
        private static void Step(Coroutine co)
        {
            while (co.stack.Count > 0)
            {
                IEnumerator top = co.stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    LogException(e);
                    Finish(co);
                    return;
                }
                if (!more)
                {
                    co.stack.Pop();
                    continue;
                }
                object current = top.Current;
                if (current is IEnumerator)
                {
                    co.stack.Push((IEnumerator)current);
                    continue;
                }
                co.waitFor = current;
                WaitForSeconds wait = current as WaitForSeconds;
                // A WaitForSeconds resumes once scaled time reaches resumeAt; any other value that
                // is not an IEnumerator, a WWW or a Coroutine resumes on the next frame, so a
                // yielded WaitForEndOfFrame resumes a frame later here rather than at the end of
                // the current frame as in Unity.
                co.resumeAt = wait != null ? time + wait.seconds : 0;
                return;
            }
            Finish(co);
        }

        private static void Finish(Coroutine co)
        {
            co.done = true;
            coroutines.Remove(co);
        }

        private static bool Ready(Coroutine co)
        {
            if (co.waitFor is WaitForSeconds) return co.resumeAt <= time + 1e-6;
            if (co.waitFor is WWW) return ((WWW)co.waitFor).Complete();
            if (co.waitFor is Coroutine) return ((Coroutine)co.waitFor).done;
            return true;
        }

        private static void RunCoroutines()
        {
            foreach (Coroutine co in coroutines.ToArray())
            {
                if (co.done || !coroutines.Contains(co)) continue;
                if (co.owner.destroyed || !co.owner.owner.activeInHierarchy)
                {
                    Finish(co);
                    continue;
                }
                if (co.startedInFrame == frame) continue;
                if (Ready(co)) Step(co);
            }
        }

        // ---- Destroy ----

        internal static void Destroy(Object obj, float delay)
        {
            if (ReferenceEquals(obj, null)) return;
            if (delay > 0f) delayedDestroys.Add(new KeyValuePair<double, Object>(time + delay, obj));
            else destroyQueue.Add(obj);
        }

        private static void RunDestroys()
        {
            foreach (KeyValuePair<double, Object> d in delayedDestroys.ToArray())
            {
                if (d.Key > time + 1e-6) continue;
                delayedDestroys.Remove(d);
                destroyQueue.Add(d.Value);
            }
            while (destroyQueue.Count > 0)
            {
                Object obj = destroyQueue[0];
                destroyQueue.RemoveAt(0);
                if (obj.destroyed) continue;
                GameObject go = obj as GameObject;
                if (go != null) DestroyNow(go, true);
                else DestroyComponent((Component)obj, true);
            }
        }

        private static void DestroyNow(GameObject go, bool messages)
        {
            if (messages && go.activeInHierarchy) Deactivate(go);
            DestroyTree(go, messages);
            Transform t = go.transform;
            if (t.parentTransform != null) t.parentTransform.children.Remove(t);
            else roots.Remove(go);
        }

        private static void DestroyTree(GameObject go, bool messages)
        {
            foreach (Transform child in go.transform.children.ToArray()) DestroyTree(child.gameObject, messages);
            foreach (Component c in go.components.ToArray()) DestroyComponent(c, messages);
            go.destroyed = true;
        }

        private static void DestroyComponent(Component c, bool messages)
        {
            MonoBehaviour b = c as MonoBehaviour;
            if (b != null && messages)
            {
                if (b.onEnableSent)
                {
                    b.onEnableSent = false;
                    Call(b, "OnDisable");
                }
                if (b.awoken) Call(b, "OnDestroy");
            }
            c.destroyed = true;
            if (b != null)
            {
                invocations.RemoveAll(i => i.target == (object)b);
                coroutines.RemoveAll(co => co.owner == (object)b);
            }
            if (!(c is Transform)) c.owner.components.Remove(c);
        }

        // ---- Instantiate ----

        internal static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            GameObject source = original as GameObject ?? (original as Component).gameObject;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject clone = CloneTree(source, map);
            clone.name = source.name + "(Clone)";
            BeginLoad();
            try
            {
                foreach (KeyValuePair<Object, Object> pair in map)
                {
                    if (pair.Key is Component) CopyFields((Component)pair.Key, (Component)pair.Value, map);
                }
                roots.Add(clone);
                if (parent != null) clone.transform.SetParent(parent);
            }
            finally
            {
                loading--;
            }
            // A clone made while a scene is being built gets its Awake and OnEnable only at
            // EndLoad, where Unity sends them inside Instantiate.
            if (loading == 0 && clone.activeInHierarchy) Activate(clone);
            return (T)map[original];
        }

        private static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map)
        {
            GameObject clone = new GameObject(source.name, true);
            clone.active = source.active;
            map[source] = clone;
            foreach (Component c in source.components)
            {
                if (c.destroyed) continue;
                Component copy = (Component)Activator.CreateInstance(c.GetType());
                clone.Attach(copy);
                if (c is Behaviour) ((Behaviour)copy).enabledFlag = ((Behaviour)c).enabledFlag;
                map[c] = copy;
            }
            foreach (Transform child in source.transform.children)
            {
                if (child.destroyed) continue;
                GameObject childClone = CloneTree(child.gameObject, map);
                childClone.transform.parentTransform = clone.transform;
                clone.transform.children.Add(childClone.transform);
            }
            return clone;
        }

        /// <summary>
        /// Copies what Unity serializes: every field of an engine component, the public and
        /// [SerializeField] fields of a script. References inside the cloned tree point at the clones.
        /// </summary>
        private static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            bool engine = from.GetType().Namespace != null && from.GetType().Namespace.StartsWith("UnityEngine");
            for (Type t = from.GetType(); t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsNotSerialized || f.IsInitOnly) continue;
                    if (!engine && !(f.IsPublic || f.IsDefined(typeof(SerializeField), true))) continue;
                    if (!Serializable(f.FieldType)) continue;
                    f.SetValue(to, CopyValue(f.GetValue(from), map, 0));
                }
            }
        }

        private static bool Serializable(Type type)
        {
            if (type.IsArray) return Serializable(type.GetElementType());
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)) return Serializable(type.GetGenericArguments()[0]);
            if (type.IsPrimitive || type.IsEnum || type == typeof(string) || typeof(Object).IsAssignableFrom(type)) return true;
            if (typeof(Delegate).IsAssignableFrom(type)) return false;
            // Past primitives, strings, enums and engine objects, only types of the engine's own
            // assembly pass, so a [Serializable] class or struct of the game is not copied and the
            // clone keeps its initial value, unlike Unity.
            return type.Assembly == typeof(Object).Assembly && (type.IsSerializable || type.IsValueType || type == typeof(RectOffset));
        }

        private static object CopyValue(object value, Dictionary<Object, Object> map, int depth)
        {
            if (value == null) return null;
            Object unityObject = value as Object;
            if (!ReferenceEquals(unityObject, null))
            {
                Object mapped;
                return map.TryGetValue(unityObject, out mapped) ? mapped : value;
            }
            Type type = value.GetType();
            // Objects nested more than seven levels down are shared by reference with the original
            // instead of copied; Unity's serializer has its own limit of 10 levels.
            if (type.IsValueType || value is string || depth > 7) return value;
            Array array = value as Array;
            if (array != null)
            {
                Array copy = Array.CreateInstance(type.GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++) copy.SetValue(CopyValue(array.GetValue(i), map, depth + 1), i);
                return copy;
            }
            IList list = value as IList;
            if (list != null)
            {
                IList copy = (IList)Activator.CreateInstance(type);
                foreach (object item in list) copy.Add(CopyValue(item, map, depth + 1));
                return copy;
            }
            object clone = Activator.CreateInstance(type);
            foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
            {
                // Every field of a nested object is copied, private ones without [SerializeField]
                // too, where Unity copies only the fields it would serialize.
                if (!f.IsNotSerialized && !f.IsInitOnly) f.SetValue(clone, CopyValue(f.GetValue(value), map, depth + 1));
            }
            return clone;
        }
    }
}
