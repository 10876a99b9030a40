// Stand-in for the Unity player loop. The calls only a host makes (run a frame, hold keys,
// register a resource or a scene, clear everything for a test) sit here; the rest of the
// stand-in calls in for lifecycle messages, cloning, coroutines, physics and destroys.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class Host
    {
        public const float Step = 1f / 60f;

        static List<GameObject> mObjects = new List<GameObject>();
        static List<Component> mComponents = new List<Component>();
        static List<Coroutine> mRoutines = new List<Coroutine>();
        static List<Object> mDoomed = new List<Object>();
        internal static List<string> mPendingScenes = new List<string>();
        static Dictionary<string, Object> mResources = new Dictionary<string, Object>();
        static Dictionary<string, GameObject> mScenes = new Dictionary<string, GameObject>();
        static HashSet<(Collider, Collider)> mContacts = new HashSet<(Collider, Collider)>();
        static HashSet<KeyCode> mHeld = new HashSet<KeyCode>();
        internal static HashSet<KeyCode> mKeys = new HashSet<KeyCode>(), mLastKeys = new HashSet<KeyCode>();
        static Dictionary<(Type, string), MethodInfo> mMessages = new Dictionary<(Type, string), MethodInfo>();
        static GameObject mTemplates;

        static bool mQuitAsked;

        public static bool IsQuitting { get; private set; }

        #region Host calls

        /// <summary>
        /// Forgets every object, resource, scene, key and log handler, and sets the time to 0.
        /// </summary>
        public static void Clear()
        {
            mObjects = new List<GameObject>();
            mComponents = new List<Component>();
            mRoutines = new List<Coroutine>();
            mDoomed = new List<Object>();
            mPendingScenes = new List<string>();
            mResources = new Dictionary<string, Object>();
            mScenes = new Dictionary<string, GameObject>();
            mContacts = new HashSet<(Collider, Collider)>();
            mHeld = new HashSet<KeyCode>();
            mKeys = new HashSet<KeyCode>();
            mLastKeys = new HashSet<KeyCode>();
            mTemplates = null;
            IsQuitting = mQuitAsked = false;
            Time.frameCount = 0;
            Time.time = Time.deltaTime = 0;
            Application.ClearLogHandlers();
        }

        /// <summary>
        /// The keys held down in the frames that follow; no keys releases them all.
        /// </summary>
        public static void Hold(params KeyCode[] keys) { mHeld = new HashSet<KeyCode>(keys); }

        /// <summary>
        /// A prefab or scene root is kept under one inactive object, so nothing on it runs.
        /// </summary>
        public static void RegisterResource(string path, Object asset)
        {
            Park(asset as GameObject);
            mResources[path] = asset;
        }

        public static void RegisterScene(string name, GameObject root)
        {
            Park(root);
            mScenes[name] = root;
        }

        /// <summary>
        /// The active objects without a parent, oldest first.
        /// </summary>
        public static List<GameObject> Roots()
        {
            return mObjects.FindAll(go => go.transform.parent == null && go.activeInHierarchy);
        }

        /// <summary>
        /// Starts, FixedUpdate, physics, Update, coroutines and audio, then destroys, scene loads and
        /// an asked quit.
        /// </summary>
        public static void Frame()
        {
            Time.frameCount++;
            Time.deltaTime = Step;
            // Time moves on by the fixed Step every frame, so time is frameCount/60 seconds,
            // unlike Unity, which measures the real time that has passed.
            Time.time = Time.frameCount * Step;
            mLastKeys = mKeys;
            mKeys = new HashSet<KeyCode>(mHeld);

            foreach (Component c in mComponents.ToArray())
                if (c is Behaviour && c.mAwoken && !c.mStarted && Live(c))
                {
                    c.mStarted = true;
                    Send(c, "Start", null);
                }
            // Here FixedUpdate runs exactly once per frame, unlike Unity, where it runs once for
            // each fixed step that fits into the elapsed time, which can be none or several.
            Call("FixedUpdate");
            Physics();
            Call("Update");

            foreach (Coroutine co in mRoutines.ToArray())
            {
                if (co.mOwner.mDestroyed || !co.mOwner.gameObject.activeInHierarchy)
                    co.mDone = true;
                else if (!co.mDone && co.mFrame < Time.frameCount && Time.time >= co.mResumeAt)
                    Advance(co);
            }
            mRoutines.RemoveAll(co => co.mDone);

            foreach (Component c in mComponents.ToArray())
                if (c is AudioSource source && source.isPlaying && Live(c))
                    source.Advance(Step);

            while (mDoomed.Count > 0)
            {
                Object[] doomed = mDoomed.ToArray();
                mDoomed.Clear();
                foreach (Object o in doomed)
                    Kill(o);
            }
            string[] scenes = mPendingScenes.ToArray();
            mPendingScenes.Clear();
            foreach (string scene in scenes)
            {
                if (mScenes.ContainsKey(scene))
                    Clone(mScenes[scene], null, null, scene);
                else
                    Debug.LogError("Scene '" + scene + "' couldn't be loaded because it has not been added to the build settings.");
            }
            if (mQuitAsked && !IsQuitting)
            {
                foreach (Component c in mComponents.ToArray())
                    if (c is MonoBehaviour && Live(c))
                        Send(c, "OnApplicationQuit", null);
                IsQuitting = true;
            }
        }

        #endregion

        #region Objects and messages

        internal static List<GameObject> Objects() { return mObjects; }

        internal static void Register(GameObject go) { mObjects.Add(go); }

        internal static Object Resource(string path)
        {
            Object asset;
            return mResources.TryGetValue(path, out asset) ? asset : null;
        }

        static void Park(GameObject go)
        {
            if (go == null)
                return;
            if (mTemplates == null)
            {
                mTemplates = new GameObject("Templates");
                mTemplates.SetActive(false);
            }
            go.transform.parent = mTemplates.transform;
        }

        internal static void Attach(GameObject go, Component c)
        {
            c.gameObject = go;
            go.mComponents.Add(c);
            mComponents.Add(c);
        }

        static bool Live(Component c)
        {
            return !c.mDestroyed && c.gameObject.activeInHierarchy && (!(c is Behaviour b) || b.enabled);
        }

        static void Call(string message)
        {
            foreach (Component c in mComponents.ToArray())
                if (c.mStarted && Live(c))
                    Send(c, message, null);
        }

        internal static void Wake(Component c)
        {
            c.mAwoken = true;
            Send(c, "Awake", null);
        }

        /// <summary>
        /// Awake for every component of an active object, children included, that has not had it.
        /// </summary>
        internal static void AwakeTree(GameObject go)
        {
            if (!go.activeInHierarchy)
                return;
            foreach (Component c in go.mComponents.ToArray())
                if (!c.mAwoken && !c.mDestroyed && go.activeInHierarchy)
                    Wake(c);
            foreach (Transform child in go.transform.mChildren.ToArray())
                AwakeTree(child.gameObject);
        }

        /// <summary>
        /// Calls a message method found by name at any visibility, base classes included; an
        /// exception is logged as an error and the caller goes on. False when there is no method.
        /// </summary>
        internal static bool Send(Component c, string message, object value)
        {
            MethodInfo method;
            if (!mMessages.TryGetValue((c.GetType(), message), out method))
            {
                for (Type t = c.GetType(); method == null && t != typeof(Component); t = t.BaseType)
                    foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (m.Name == message && m.GetParameters().Length <= 1)
                        {
                            method = m;
                            break;
                        }
                mMessages[(c.GetType(), message)] = method;
            }
            if (method == null)
                return false;
            try
            {
                method.Invoke(c, (method.GetParameters().Length == 0) ? null : new object[] { value });
            }
            catch (Exception e)
            {
                LogException((e is TargetInvocationException) ? e.InnerException : e);
            }
            return true;
        }

        /// <summary>
        /// An exception in a message or coroutine is logged as an error, as Unity does.
        /// </summary>
        static void LogException(Exception e)
        {
            // One error line gives the exception's type, message and method, unlike Unity's
            // Debug.LogException entry, which carries a stack trace.
            Debug.LogError(e.GetType().Name + ": " + e.Message + " (at " + e.TargetSite + ")");
        }

        static void SendAll(GameObject go, string message, object value)
        {
            foreach (Component c in go.mComponents.ToArray())
                if (c is MonoBehaviour && Live(c))
                    Send(c, message, value);
        }

        internal static void Quit() { mQuitAsked = true; }

        #endregion

        #region Coroutines

        internal static void Resume(Coroutine co)
        {
            mRoutines.Add(co);
            Advance(co);
        }

        static void Advance(Coroutine co)
        {
            co.mFrame = Time.frameCount;
            bool more = false;
            try
            {
                more = co.mRoutine.MoveNext();
            }
            catch (Exception e)
            {
                LogException(e);
            }
            if (!more)
                co.mDone = true;
            // Only a WaitForSeconds delays the next step. Any other yielded value resumes on the
            // next frame, a nested coroutine included, whereas Unity waits for a yielded coroutine
            // to finish.
            WaitForSeconds wait = co.mRoutine.Current as WaitForSeconds;
            co.mResumeAt = (wait != null) ? Time.time + wait.mSeconds : 0;
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (Coroutine co in mRoutines)
                if (ReferenceEquals(co.mOwner, owner))
                    co.mDone = true;
        }

        #endregion

        #region Physics

        /// <summary>
        /// Rigidbodies move by velocity; colliders that begin to overlap both get OnTriggerEnter
        /// when either is a trigger, else OnCollisionEnter.
        /// </summary>
        static void Physics()
        {
            // Unlike Unity physics, a Rigidbody here moves only by its velocity, with no gravity,
            // drag or forces. Only SphereColliders are tested for contact, and the enter messages
            // go out even when neither object has a Rigidbody.
            List<SphereCollider> colliders = new List<SphereCollider>();
            foreach (Component c in mComponents.ToArray())
            {
                if (c is Rigidbody body && Live(c))
                    body.transform.position = body.transform.position + body.velocity * Step;
                if (c is SphereCollider sphere && Live(c))
                    colliders.Add(sphere);
            }

            HashSet<(Collider, Collider)> contacts = new HashSet<(Collider, Collider)>();
            List<(Collider, Collider)> entered = new List<(Collider, Collider)>();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    SphereCollider a = colliders[i], b = colliders[j];
                    if (a.gameObject == b.gameObject || (a.transform.position - b.transform.position).magnitude >= a.radius + b.radius)
                        continue;
                    contacts.Add((a, b));
                    if (!mContacts.Contains((a, b)))
                        entered.Add((a, b));
                }
            mContacts = contacts;

            foreach ((Collider a, Collider b) in entered)
            {
                if (a.isTrigger || b.isTrigger)
                {
                    SendAll(a.gameObject, "OnTriggerEnter", b);
                    SendAll(b.gameObject, "OnTriggerEnter", a);
                }
                else
                {
                    // Only the other collider is set on this Collision. Unity also fills in
                    // contact points, impulse and relative velocity.
                    SendAll(a.gameObject, "OnCollisionEnter", new Collision { collider = b });
                    SendAll(b.gameObject, "OnCollisionEnter", new Collision { collider = a });
                }
            }
        }

        #endregion

        #region Destroy and Instantiate

        internal static void Destroy(Object obj)
        {
            if (!ReferenceEquals(obj, null))
                mDoomed.Add(obj);
        }

        static void Kill(Object o)
        {
            if (o.mDestroyed)
                return;
            GameObject go = o as GameObject;
            Component component = o as Component;
            if (go != null)
            {
                foreach (Transform child in go.transform.mChildren.ToArray())
                    Kill(child.gameObject);
                foreach (Component c in go.mComponents.ToArray())
                    Kill(c);
                if (go.transform.mParent != null)
                    go.transform.mParent.mChildren.Remove(go.transform);
                mObjects.Remove(go);
            }
            else if (component != null)
            {
                if (component.mAwoken)
                    Send(component, "OnDestroy", null);
                component.gameObject.mComponents.Remove(component);
                mComponents.Remove(component);
            }
            o.mDestroyed = true;
        }

        /// <summary>
        /// Clones the hierarchy and each component as Unity serializes it, then runs Awake.
        /// Instantiating a component returns the clone's matching component.
        /// </summary>
        internal static Object Clone(Object original, Vector3? position, Quaternion? rotation, string name)
        {
            GameObject source = (original is Component) ? ((Component)original).gameObject : original as GameObject;
            if (source == null)
                throw new ArgumentException("The Object you want to instantiate is null.");

            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject root = CloneTree(source, null, map);
            foreach (KeyValuePair<object, object> pair in map)
                if (pair.Key is Component)
                    CopyFields(pair.Key, pair.Value, map);

            root.name = name ?? source.name + "(Clone)";
            if (position.HasValue)
                root.transform.localPosition = position.Value;
            if (rotation.HasValue)
                root.transform.rotation = rotation.Value;
            AwakeTree(root);
            return (original is Component) ? (Object)map[original] : root;
        }

        static GameObject CloneTree(GameObject source, Transform parent, Dictionary<object, object> map)
        {
            GameObject go = new GameObject(source.name);
            go.tag = source.tag;
            go.mActive = source.mActive;
            if (source.transform is RectTransform)
                go.SetTransform(new RectTransform());
            if (parent != null)
            {
                go.transform.mParent = parent;
                parent.mChildren.Add(go.transform);
            }
            map[source] = go;
            map[source.transform] = go.transform;
            foreach (Component c in source.mComponents)
            {
                if (c is Transform)
                    continue;
                Component clone = (Component)Activator.CreateInstance(c.GetType());
                Attach(go, clone);
                map[c] = clone;
            }
            foreach (Transform child in source.transform.mChildren)
                CloneTree(child.gameObject, go.transform, map);
            return go;
        }

        /// <summary>
        /// Public and [SerializeField] fields of serializable types; lists, arrays and
        /// [Serializable] classes are copied, references into the clone point at the clone.
        /// </summary>
        static void CopyFields(object source, object target, Dictionary<object, object> map)
        {
            for (Type t = source.GetType(); t != typeof(Component) && t != typeof(object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if ((f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsInitOnly && Serializable(f.FieldType))
                        f.SetValue(target, CopyValue(f.GetValue(source), map));
        }

        static bool Serializable(Type t)
        {
            if (t.IsArray)
                return Serializable(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
                return Serializable(t.GetGenericArguments()[0]);
            return t.IsValueType || t == typeof(string) || typeof(Object).IsAssignableFrom(t) || t.IsDefined(typeof(SerializableAttribute), false);
        }

        static object CopyValue(object value, Dictionary<object, object> map)
        {
            object mapped;
            if (value == null || value is string || value.GetType().IsValueType)
                return value;
            if (value is Object)
                return map.TryGetValue(value, out mapped) ? mapped : value;
            if (value is Array array)
            {
                Array copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++)
                    copy.SetValue(CopyValue(array.GetValue(i), map), i);
                return copy;
            }
            if (value is IList list)
            {
                IList copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list)
                    copy.Add(CopyValue(item, map));
                return copy;
            }
            object instance = Activator.CreateInstance(value.GetType(), true);
            CopyFields(value, instance, map);
            return instance;
        }

        #endregion
    }
}
