// A stand-in for the Unity engine: objects, game objects, components and cloning.
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        string objectName = "";
        internal bool destroyed;

        public virtual string name { get { return objectName; } set { objectName = value; } }

        static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }

        /// <summary>
        /// A destroyed object equals null, as in the engine.
        /// </summary>
        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            if (an || bn) return an && bn;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return !IsNull(o); }
        public override bool Equals(object o) { return ReferenceEquals(this, o) || (o == null && destroyed); }
        public override int GetHashCode() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }
        /// <summary>
        /// Gives the bare name in this stub, while Unity's ToString adds the type in parentheses,
        /// such as "Door (UnityEngine.GameObject)".
        /// </summary>
        public override string ToString() { return name; }

        public static void Destroy(Object obj) { Destroy(obj, 0f); }

        /// <summary>
        /// Takes effect at the end of the frame, or after t seconds of game time.
        /// </summary>
        public static void Destroy(Object obj, float t)
        {
            if (!IsNull(obj)) Host.destroyQueue.Add(new Host.PendingDestroy { target = obj, time = t });
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go != null) go.transform.root.gameObject.keep = true;
        }

        public static Object FindObjectOfType(System.Type type)
        {
            // Only components are searched here and in FindObjectsOfType. Asking for GameObject
            // therefore gives null or an empty array in this stub, while Unity's finders also
            // return game objects.
            foreach (GameObject go in Host.Live())
                foreach (Component c in go.components)
                    if (type.IsInstanceOfType(c) && !c.destroyed) return c;
            return null;
        }

        public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }

        /// <summary>
        /// Host side: every live component of a type in the running scene, in creation order.
        /// </summary>
        public static T[] FindObjectsOfType<T>() where T : Object
        {
            var found = new List<T>();
            foreach (GameObject go in Host.Live())
                foreach (Component c in go.components)
                    if (c is T t && !c.destroyed) found.Add(t);
            return found.ToArray();
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            T clone = Clone(original, null);
            Transform t = CloneRoot(clone);
            t.position = position;
            t.rotation = rotation;
            Host.AwakeTree(t.gameObject);
            return clone;
        }

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            T clone = Clone(original, parent);
            Host.AwakeTree(CloneRoot(clone).gameObject);
            return clone;
        }

        static Transform CloneRoot(Object clone) { return (clone as GameObject)?.transform ?? ((Component)clone).transform; }

        /// <summary>
        /// Copies the whole hierarchy with each component's fields; references into the original
        /// point at the clone.
        /// </summary>
        static T Clone<T>(T original, Transform parent) where T : Object
        {
            GameObject source = original as GameObject ?? ((Component)(Object)original).gameObject;
            var map = new Dictionary<Object, Object>();
            var pairs = new List<KeyValuePair<Component, Component>>();
            GameObject copy = CopyObject(source, parent, map, pairs);
            foreach (var pair in pairs) CopyFields(pair.Key, pair.Value, map);
            return original is GameObject ? (T)(Object)copy : (T)map[original];
        }

        static GameObject CopyObject(GameObject source, Transform parent, Dictionary<Object, Object> map, List<KeyValuePair<Component, Component>> pairs)
        {
            var go = new GameObject(map.Count == 0 ? source.name + "(Clone)" : source.name, source.transform is RectTransform ? new[] { typeof(RectTransform) } : new System.Type[0], true);
            go.tag = source.tag;
            go.activeSelf = source.activeSelf;
            map[source] = go;
            map[source.transform] = go.transform;
            go.transform.SetParent(parent, false);
            go.transform.localPosition = source.transform.localPosition;
            go.transform.localRotation = source.transform.localRotation;
            go.transform.localScale = source.transform.localScale;
            pairs.Add(new KeyValuePair<Component, Component>(source.transform, go.transform));
            foreach (Component c in source.components)
            {
                if (c is Transform) continue;
                Component copy = go.AddComponentInternal(c.GetType(), false);
                map[c] = copy;
                pairs.Add(new KeyValuePair<Component, Component>(c, copy));
            }
            for (int i = 0; i < source.transform.childCount; i++)
                CopyObject(source.transform.GetChild(i).gameObject, go.transform, map, pairs);
            return go;
        }

        static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            // RectTransform is a Transform, so it is skipped too and a clone's anchoredPosition
            // stays zero here. Unity's Instantiate copies every RectTransform property.
            if (from is Transform) return;
            for (System.Type t = from.GetType(); t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                bool engineType = t.Assembly == typeof(Object).Assembly;
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    // Private script fields marked [SerializeField] are skipped in this stub,
                    // though Unity copies them. A plain serializable class held in a field also
                    // stays shared with the original here, while Unity gives the clone its own
                    // copy.
                    if (f.IsInitOnly || (f.Attributes & FieldAttributes.NotSerialized) != 0 || (!f.IsPublic && !engineType)) continue;
                    f.SetValue(to, Remap(f.GetValue(from), map));
                }
            }
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o) return o != null && map.TryGetValue(o, out Object m) ? m : value;
            if (value is System.Array array)
            {
                var copy = System.Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++) copy.SetValue(Remap(array.GetValue(i), map), i);
                return copy;
            }
            if (value is IList list && value.GetType().IsGenericType)
            {
                var copy = (IList)System.Activator.CreateInstance(value.GetType());
                foreach (object item in list) copy.Add(Remap(item, map));
                return copy;
            }
            return value;
        }

        /// <summary>
        /// Gives a new component or asset empty lists and arrays in its public fields, as the
        /// serializer does.
        /// </summary>
        internal static void FillEmptyCollections(object target)
        {
            foreach (FieldInfo f in target.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
            {
                if (f.IsInitOnly || f.GetValue(target) != null) continue;
                if (f.FieldType.IsArray) f.SetValue(target, System.Array.CreateInstance(f.FieldType.GetElementType(), 0));
                else if (f.FieldType.IsGenericType && f.FieldType.GetGenericTypeDefinition() == typeof(List<>))
                    f.SetValue(target, System.Activator.CreateInstance(f.FieldType));
            }
        }
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject
        {
            // Unity's CreateInstance also calls Awake and OnEnable on the new asset, but this stub
            // only constructs it and fills its collections.
            T asset = System.Activator.CreateInstance<T>();
            FillEmptyCollections(asset);
            return asset;
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool keep;
        internal bool prefab;
        bool active = true;
        string objectTag = "Untagged";

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, new System.Type[0], false) { }
        public GameObject(string name, params System.Type[] componentTypes) : this(name, componentTypes, false) { }

        internal GameObject(string name, System.Type[] componentTypes, bool clone)
        {
            this.name = name;
            bool rect = System.Array.IndexOf(componentTypes, typeof(RectTransform)) >= 0;
            AddComponentInternal(rect ? typeof(RectTransform) : typeof(Transform), false);
            Host.objects.Add(this);
            foreach (System.Type type in componentTypes)
                if (type != typeof(RectTransform) && type != typeof(Transform)) AddComponentInternal(type, !clone);
        }

        public Transform transform { get { return (Transform)components[0]; } }
        public GameObject gameObject { get { return this; } }
        /// <summary>
        /// Any string is accepted in this stub, while Unity throws when the tag is not defined in
        /// the project.
        /// </summary>
        public string tag { get { return objectTag; } set { objectTag = value; } }

        public bool activeSelf { get { return active; } internal set { active = value; } }

        public bool activeInHierarchy
        {
            get { return active && (transform.parent is null || transform.parent.gameObject.activeInHierarchy); }
        }

        internal bool InScene { get { return !destroyed && !transform.root.gameObject.prefab; } }

        public void SetActive(bool value)
        {
            if (active == value) return;
            active = value;
            if (value && activeInHierarchy) Host.AwakeTree(this);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponentInternal(typeof(T), true); }

        internal Component AddComponentInternal(System.Type type, bool awake)
        {
            var c = (Component)System.Activator.CreateInstance(type);
            c.gameObject = this;
            FillEmptyCollections(c);
            components.Add(c);
            if (c is MonoBehaviour mb) Host.behaviours.Add(mb);
            if (awake && activeInHierarchy && InScene) Host.AwakeComponent(c);
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
                if (c is T t && !c.destroyed) return t;
            return default(T);
        }

        public T GetComponentInChildren<T>()
        {
            T found = GetComponent<T>();
            if (found != null) return found;
            for (int i = 0; i < transform.childCount; i++)
            {
                GameObject child = transform.GetChild(i).gameObject;
                if (!child.activeInHierarchy) continue;
                found = child.GetComponentInChildren<T>();
                if (found != null) return found;
            }
            return default(T);
        }

        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; !(t is null); t = t.parent)
            {
                T found = t.gameObject.GetComponent<T>();
                if (found != null) return found;
            }
            return default(T);
        }

        /// <summary>
        /// Finds an active object by name; null if none.
        /// </summary>
        public static GameObject Find(string name)
        {
            foreach (GameObject go in Host.Live())
                if (go.name == name) return go;
            return null;
        }

        public static GameObject FindWithTag(string tag) { return FindGameObjectWithTag(tag); }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            // A tag that is not defined gives null here, unlike Unity, which throws.
            foreach (GameObject go in Host.Live())
                if (go.tag == tag) return go;
            return null;
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            var found = new List<GameObject>();
            foreach (GameObject go in Host.Live())
                if (go.tag == tag) found.Add(go);
            return found.ToArray();
        }
    }

    public class Component : Object
    {
        internal bool awoken;

        public GameObject gameObject { get; internal set; }
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
        public Transform transform { get { return gameObject.transform; } }
        public string tag { get { return gameObject.tag; } }

        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
        public T GetComponentInChildren<T>() { return gameObject.GetComponentInChildren<T>(); }
        public T GetComponentInParent<T>() { return gameObject.GetComponentInParent<T>(); }

        /// <summary>
        /// Engine components that act when their object wakes (a particle system plays).
        /// </summary>
        internal virtual void EngineAwake() { }

        /// <summary>
        /// Engine components that change with time (sounds, particles), once a frame.
        /// </summary>
        internal virtual void EngineTick(float scaledDelta, float realDelta) { }
    }

    public class Behaviour : Component
    {
        bool isEnabled = true;

        /// <summary>
        /// The flag is only stored in this stub, while Unity also calls OnEnable or OnDisable on a
        /// MonoBehaviour when it changes.
        /// </summary>
        public bool enabled { get { return isEnabled; } set { isEnabled = value; } }
    }

    public class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var co = new Coroutine { owner = this, routine = routine };
            // This stub runs the routine without checking whether the object is active. Unity logs
            // an error and starts nothing on an inactive game object.
            if (Host.Advance(co)) Host.coroutines.Add(co);
            return co;
        }
    }
}
