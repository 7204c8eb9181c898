// Stand-in for the Unity engine (not Unity's code): UnityEngine.Object, GameObject, Component and
// MonoBehaviour, with only the members the game calls. See the README.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        public string name;

        static bool IsNull(Object o)
        {
            return ReferenceEquals(o, null) || o.destroyed;
        }

        public static bool operator ==(Object a, Object b)
        {
            if (IsNull(a) || IsNull(b)) return IsNull(a) && IsNull(b);
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public static implicit operator bool(Object o)
        {
            return !IsNull(o);
        }

        public override bool Equals(object other)
        {
            return other is Object o ? this == o : other == null && IsNull(this);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override string ToString()
        {
            // Gives the bare name; Unity adds the type in brackets, as in "Cube
            // (UnityEngine.GameObject)".
            return name;
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return Instantiate(original, null);
        }

        /// <summary>
        /// Copies the whole GameObject tree of original; the copy is live and wakes at once.
        /// </summary>
        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            // The copy keeps the original's name; Unity's Instantiate appends (Clone) to the name
            // of the copied root.
            GameObject root = original is GameObject g ? g : ((Component)(Object)original).gameObject;
            var map = Copier.CopyTrees(new List<GameObject> { root });
            GameObject copy = (GameObject)map[root];
            copy.transform.SetParent(parent);
            Engine.Wake(copy);
            return (T)map[original];
        }

        /// <summary>
        /// Destroys at once and sends no OnDestroy to a single removed component; Unity defers
        /// Destroy to the end of the current frame and sends OnDestroy to a destroyed behaviour.
        /// </summary>
        public static void Destroy(Object obj)
        {
            if (obj is GameObject go)
            {
                go.DestroyTree();
                go.transform.SetParent(null);
                Engine.roots.Remove(go);
            }
            else if (obj is Component c && !(c is Transform))
            {
                c.destroyed = true;
                c.gameObject.components.Remove(c);
            }
            else if (!ReferenceEquals(obj, null))
            {
                obj.destroyed = true;
            }
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target is GameObject g ? g : ((Component)target).gameObject;
            // Keeps the root of the object's tree; Unity accepts only root objects and warns about
            // others.
            Engine.kept.Add(go.transform.root.gameObject);
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            foreach (var root in Engine.roots.ToList())
            {
                foreach (var go in root.Tree())
                {
                    if (!go.activeInHierarchy) continue;
                    foreach (var c in go.components)
                    {
                        if (c is T t && !c.destroyed) return t;
                    }
                }
            }
            return null;
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool live;
        bool active = true;

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name)
        {
            this.name = name;
            live = Engine.building == 0;
            // Every object gets a RectTransform here; Unity gives a new GameObject a plain
            // Transform.
            var t = new RectTransform();
            t.gameObject = this;
            components.Add(t);
            if (live) Engine.roots.Add(this);
        }

        public Transform transform
        {
            get { return (Transform)components[0]; }
        }

        public bool activeSelf
        {
            get { return active; }
        }

        public bool activeInHierarchy
        {
            get { return active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            if (active == value) return;
            bool was = activeInHierarchy;
            active = value;
            if (!live) return;
            if (!was && activeInHierarchy) Engine.Wake(this);
            // No OnDisable is sent; Unity sends OnDisable to each enabled behaviour under an
            // object that goes inactive.
            if (was && !activeInHierarchy)
            {
                foreach (var go in Tree()) Engine.StopCoroutines(go);
            }
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = this;
            components.Add(c);
            if (live && activeInHierarchy) Engine.WakeComponent(c);
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (var c in components)
            {
                if (c is T t && !c.destroyed) return t;
            }
            return default(T);
        }

        public T GetComponentInChildren<T>()
        {
            foreach (var go in Tree())
            {
                if (!go.activeInHierarchy && go != this) continue;
                T t = go.GetComponent<T>();
                if (t != null) return t;
            }
            return default(T);
        }

        /// <summary>
        /// This object and all its descendants, depth first.
        /// </summary>
        internal IEnumerable<GameObject> Tree()
        {
            yield return this;
            foreach (var child in transform.children.ToList())
            {
                foreach (var go in child.gameObject.Tree()) yield return go;
            }
        }

        internal void DestroyTree()
        {
            foreach (var go in Tree().ToList())
            {
                go.destroyed = true;
                foreach (var c in go.components)
                {
                    // OnDestroy comes without OnDisable first; Unity sends OnDisable before
                    // OnDestroy to behaviours that were active.
                    if (c is MonoBehaviour mb && mb.awoken && !mb.destroyed) Engine.Send(mb, "OnDestroy");
                    c.destroyed = true;
                }
                Engine.StopCoroutines(go);
            }
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;

        public Transform transform
        {
            get { return gameObject.transform; }
        }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        public T GetComponentInChildren<T>()
        {
            return gameObject.GetComponentInChildren<T>();
        }
    }

    public class Behaviour : Component
    {
    }

    public class Coroutine
    {
        internal MonoBehaviour owner;
        internal Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal float wakeTime;
        internal int frame;
        internal bool endOfFrame;
        internal bool done;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken;
        internal bool started;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var co = new Coroutine { owner = this };
            co.stack.Push(routine);
            Engine.coroutines.Add(co);
            // On an inactive object the coroutine just ends at this first step; Unity refuses to
            // start it and logs an error.
            Engine.Step(co);
            return co;
        }
    }

    [AttributeUsage(AttributeTargets.Method)]
    public class ContextMenu : Attribute
    {
        public ContextMenu(string itemName)
        {
        }
    }

    /// <summary>
    /// Copies GameObject trees as Instantiate does: components are new instances with their fields
    /// copied, references inside the copied trees point at the copies.
    /// </summary>
    static class Copier
    {
        static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();

        internal static Dictionary<Object, Object> CopyTrees(List<GameObject> roots)
        {
            var map = new Dictionary<Object, Object>();
            foreach (var root in roots)
            {
                foreach (var go in root.Tree())
                {
                    Engine.building++;
                    var copy = new GameObject(go.name);
                    Engine.building--;
                    if (!go.activeSelf) copy.SetActive(false);
                    copy.live = true;
                    map[go] = copy;
                    map[go.transform] = copy.transform;
                    foreach (var c in go.components.Skip(1))
                    {
                        var cc = (Component)Activator.CreateInstance(c.GetType(), true);
                        cc.gameObject = copy;
                        copy.components.Add(cc);
                        map[c] = cc;
                    }
                }
            }
            foreach (var pair in map.ToList())
            {
                if (pair.Key is Transform t)
                {
                    var ct = (Transform)pair.Value;
                    ct.localPosition = t.localPosition;
                    ct.localScale = t.localScale;
                    ct.localEulerAngles = t.localEulerAngles;
                    ((RectTransform)ct).sizeDelta = ((RectTransform)t).sizeDelta;
                    if (t.parent != null && map.ContainsKey(t.parent)) ct.SetParent((Transform)map[t.parent]);
                }
                else if (pair.Key is Component)
                {
                    CopyFields(pair.Key, pair.Value, map);
                }
            }
            return map;
        }

        static FieldInfo[] Fields(Type type)
        {
            if (!fieldCache.TryGetValue(type, out var fields))
            {
                var list = new List<FieldInfo>();
                for (var t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(object); t = t.BaseType)
                {
                    list.AddRange(t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly));
                }
                fields = fieldCache[type] = list.ToArray();
            }
            return fields;
        }

        static void CopyFields(object from, object to, Dictionary<Object, Object> map)
        {
            // Every instance field is copied, private or not, and other reference types such as
            // dictionaries end up shared; Unity's Instantiate copies only serialized fields, so
            // the rest of the copy starts from its field initializers.
            foreach (var f in Fields(from.GetType()))
            {
                f.SetValue(to, CopyValue(f.GetValue(from), map));
            }
        }

        static object CopyValue(object v, Dictionary<Object, Object> map)
        {
            if (v == null || v is string || v.GetType().IsValueType) return v;
            if (v is Object o) return map.TryGetValue(o, out var mapped) ? mapped : o;
            if (v is Delegate d)
            {
                Delegate result = null;
                foreach (var part in d.GetInvocationList())
                {
                    var target = part.Target is Object t && map.ContainsKey(t) ? map[t] : part.Target;
                    var bound = target == part.Target ? part : Delegate.CreateDelegate(part.GetType(), target, part.Method);
                    result = Delegate.Combine(result, bound);
                }
                return result;
            }
            if (v is Array a)
            {
                var copy = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) copy.SetValue(CopyValue(a.GetValue(i), map), i);
                return copy;
            }
            var type = v.GetType();
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                var list = (IList)Activator.CreateInstance(type);
                foreach (var item in (IList)v) list.Add(CopyValue(item, map));
                return list;
            }
            if (type.IsSerializable && type.Assembly == typeof(Copier).Assembly)
            {
                var copy = Activator.CreateInstance(type, true);
                for (var t = type; t != null && t != typeof(object); t = t.BaseType)
                {
                    foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        f.SetValue(copy, CopyValue(f.GetValue(v), map));
                    }
                }
                return copy;
            }
            return v;
        }
    }
}
