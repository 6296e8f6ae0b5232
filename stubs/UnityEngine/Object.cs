// Stand-in for the Unity engine: objects, game objects, components and behaviours.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>Base of engine objects; a destroyed one compares equal to null, as in Unity.</summary>
    public class Object
    {
        [NonSerialized] internal bool _destroyed;
        string _name = "";

        public virtual string name { get => _name; set => _name = value; }

        static bool Dead(Object o) => ReferenceEquals(o, null) || o._destroyed;
        public static bool operator ==(Object a, Object b) => Dead(a) || Dead(b) ? Dead(a) && Dead(b) : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !Dead(o);
        public override bool Equals(object other) => other is Object o ? this == o : other == null && Dead(this);
        public override int GetHashCode() => base.GetHashCode();

        public static T Instantiate<T>(T original) where T : Object => Instantiate(original, null);

        /// <summary>Copies the whole tree of original's game object with its components' state; references
        /// into the copied tree point at the copies, and events get no listeners.</summary>
        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            // Only a GameObject or a Component can be copied here, since any other Object fails
            // this cast, whereas Unity's Instantiate also copies other kinds of Object.
            GameObject source = original as GameObject ?? ((Component)(Object)original).gameObject;
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            Transform copy = Clone(source.transform, map);
            foreach (KeyValuePair<Object, Object> pair in map)
            {
                if (pair.Key is Component)
                {
                    for (Type t = pair.Key.GetType(); t != typeof(Component); t = t.BaseType)
                    {
                        foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        {
                            // Every instance field a component declares is copied unless it is
                            // marked NonSerialized, including private fields without
                            // SerializeField and auto-property backing fields; Unity copies only
                            // public and SerializeField fields, so private state reaches the copy
                            // here but not in Unity.
                            if (!f.IsDefined(typeof(NonSerializedAttribute)))
                            {
                                f.SetValue(pair.Value, Remap(f.GetValue(pair.Key), map, f.GetValue(pair.Value)));
                            }
                        }
                    }
                }
            }
            copy.name = source.name + "(Clone)";
            copy.SetParent(parent, false);
            return (T)map[original];
        }

        static Transform Clone(Transform t, Dictionary<Object, Object> map)
        {
            GameObject g = t.gameObject, n = new GameObject(g.name, t is RectTransform);
            n.layer = g.layer;
            n._active = g._active;
            map[g] = n;
            foreach (Component c in g._components)
            {
                map[c] = c is Transform ? n.transform : n.Attach((Component)Activator.CreateInstance(c.GetType(), true));
            }
            foreach (Transform child in t._children)
            {
                Clone(child, map).Link(n.transform);
            }
            return n.transform;
        }

        /// <summary>A copied field's value: objects map to their copies, lists are rebuilt, and what is
        /// not plain data (events, delegates, dictionaries) stays as the new component made it.</summary>
        static object Remap(object v, Dictionary<Object, Object> map, object fresh)
        {
            if (v is Object o)
            {
                return map.TryGetValue(o, out Object c) ? c : o;
            }
            if (v == null || v is string || v.GetType().IsValueType)
            {
                return v;
            }
            if (v is IList l && (v is Array || v.GetType().IsGenericType))
            {
                IList r = (IList)(v is Array a ? a.Clone() : Activator.CreateInstance(v.GetType(), l));
                for (int i = 0; i < r.Count; i++)
                {
                    r[i] = Remap(r[i], map, null);
                }
                return r;
            }
            return fresh;
        }

        /// <summary>Destroys at once: a game object leaves the scene with its children.</summary>
        public static void Destroy(Object obj)
        {
            if (obj == null)
            {
                return;
            }
            // Unity waits until the end of the frame to destroy, but here the whole tree is
            // flagged and its scripts get OnDisable and OnDestroy before Destroy returns, so the
            // object compares equal to null at once.
            if (obj is GameObject g)
            {
                g.transform.Link(null);
                Transform._roots.Remove(g.transform);
                Kill(g.transform);
            }
            else if (obj is Component c)
            {
                // A component, even a Transform, leaves its game object before Destroy returns;
                // Unity removes a component only at the end of the frame and refuses to destroy a
                // Transform.
                c.gameObject._components.Remove(c);
                (c as MonoBehaviour)?.Die();
                c._destroyed = true;
            }
            else
            {
                obj._destroyed = true;
            }
        }

        static void Kill(Transform t)
        {
            foreach (Component c in t.gameObject._components.ToArray())
            {
                (c as MonoBehaviour)?.Die();
                c._destroyed = true;
            }
            t.gameObject._destroyed = true;
            foreach (Transform child in t._children.ToArray())
            {
                Kill(child);
            }
        }

        /// <summary>Keeps the object's game object through SceneManager.LoadScene.</summary>
        public static void DontDestroyOnLoad(Object target)
        {
            ((target as Component)?.gameObject ?? (GameObject)target)._keep = true;
        }
    }

    /// <summary>A node of the scene: a Transform first, then its other components.</summary>
    public sealed class GameObject : Object
    {
        internal readonly List<Component> _components = new List<Component>();
        internal bool _active = true, _keep, _template;
        public int layer;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name) : this(name, false) { }

        internal GameObject(string name, bool rect)
        {
            this.name = name;
            Attach(rect ? new RectTransform() : new Transform());
            Transform._roots.Add(transform);
        }

        public Transform transform => (Transform)_components[0];
        public GameObject gameObject => this;
        public bool activeSelf => _active;
        /// <summary>False for a Resources template, which is not in the scene.</summary>
        public bool activeInHierarchy => _active && !_destroyed && (transform._parent == null ? !_template : transform._parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (_active != value)
            {
                _active = value;
                transform.Sync();
            }
        }

        internal Component Attach(Component c)
        {
            c._gameObject = this;
            _components.Add(c);
            return c;
        }

        public Component AddComponent(Type type)
        {
            Component c = Attach((Component)Activator.CreateInstance(type, true));
            (c as MonoBehaviour)?.Sync();
            return c;
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public T GetComponent<T>() => _components.OfType<T>().FirstOrDefault();
        public T[] GetComponents<T>() => _components.OfType<T>().ToArray();
        public T GetComponentInChildren<T>(bool includeInactive = false) => GetComponentsInChildren<T>(includeInactive).FirstOrDefault();

        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => (includeInactive || activeInHierarchy ? transform.Tree(includeInactive)
            : new GameObject[0]).SelectMany(g => g._components.OfType<T>()).ToArray();
    }

    public class Component : Object
    {
        [NonSerialized] internal GameObject _gameObject;

        public GameObject gameObject => _gameObject;
        public Transform transform => _gameObject.transform;
        public override string name { get => _gameObject.name; set => _gameObject.name = value; }
        public T GetComponent<T>() => _gameObject.GetComponent<T>();
        public T[] GetComponents<T>() => _gameObject.GetComponents<T>();
        public T GetComponentInChildren<T>(bool includeInactive = false) => _gameObject.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => _gameObject.GetComponentsInChildren<T>(includeInactive);
    }

    public class Behaviour : Component
    {
        bool _enabled = true;

        public bool enabled
        {
            get => _enabled;
            set
            {
                _enabled = value;
                (this as MonoBehaviour)?.Sync();
            }
        }

        public bool isActiveAndEnabled => _enabled && gameObject.activeInHierarchy;
    }

    /// <summary>A script: Awake, OnEnable, Start, Update, OnDisable and OnDestroy are found by name,
    /// public or not, and called as Unity calls them; what they throw is logged.</summary>
    public class MonoBehaviour : Behaviour
    {
        static readonly Dictionary<(Type, string), MethodInfo> _methods = new Dictionary<(Type, string), MethodInfo>();
        [NonSerialized] bool _awoken, _live;
        [NonSerialized] internal bool _started;

        internal bool IsLive => _live && !_destroyed;

        /// <summary>Runs Awake once the object is active in the scene, then OnEnable / OnDisable as
        /// active-and-enabled changes.</summary>
        internal void Sync()
        {
            if (_destroyed)
            {
                return;
            }
            if (!_awoken && gameObject.activeInHierarchy)
            {
                _awoken = true;
                Send("Awake");
            }
            bool live = enabled && gameObject.activeInHierarchy;
            if (live != _live)
            {
                _live = live;
                Send(live ? "OnEnable" : "OnDisable");
            }
        }

        internal void Die()
        {
            if (_live)
            {
                _live = false;
                Send("OnDisable");
            }
            if (_awoken)
            {
                Send("OnDestroy");
            }
        }

        /// <summary>Calls the method of that name (no parameter, or one filled from the event);
        /// false when there is none.</summary>
        internal bool Send(string method, AnimationEvent e = null)
        {
            if (!_methods.TryGetValue((GetType(), method), out MethodInfo m))
            {
                for (Type t = GetType(); m == null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(x => x.Name == method && x.GetParameters().Length < 2);
                }
                _methods[(GetType(), method)] = m;
            }
            if (m == null)
            {
                return false;
            }
            ParameterInfo[] ps = m.GetParameters();
            try
            {
                m.Invoke(this, BindingFlags.DoNotWrapExceptions, null, ps.Length == 0 ? null : new[] { e?.Argument(ps[0].ParameterType) }, null);
            }
            catch (Exception ex)
            {
                Debug.LogException(ex);
            }
            return true;
        }
    }

    /// <summary>
    /// Nothing in this stub reads this attribute, because Instantiate copies private fields whether
    /// they carry it or not.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }
}
