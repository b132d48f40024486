// Stand-in for UnityEngine.GameObject (Unity is not available here): name, tag, layer, activation,
// components. A GameObject always has a Transform (components[0]); AddComponent<RectTransform>() swaps
// it for a RectTransform in place (same parent, children and local values), as UI objects need.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        [NonSerialized] internal readonly List<Component> components = new List<Component>();
        [NonSerialized] internal bool active = true;
        /// <summary>
        /// Tag is a plain field that accepts any string; Unity throws when a tag not defined in the
        /// project's tag list is assigned.
        /// </summary>
        public string tag = "Untagged";
        /// <summary>
        /// Any int is accepted; Unity logs an error and keeps the old layer for values outside 0 to
        /// 31.
        /// </summary>
        public int layer;

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            Attach(new Transform());
            EngineLoop.roots.Add(this);
            foreach (var t in components) AddComponent(t);
        }

        internal GameObject(string name, Transform t)
        {
            this.name = name;
            Attach(t);
        }

        public Transform transform => (Transform)components[0];
        public GameObject gameObject => this;
        public bool activeSelf => active;

        public bool activeInHierarchy
        {
            get
            {
                for (var t = transform; t != null; t = t.parent)
                    if (!t.gameObject.active) return false;
                return true;
            }
        }

        public void SetActive(bool value)
        {
            if (active == value) return;
            bool was = activeInHierarchy;
            active = value;
            EngineLoop.ActiveChanged(this, was);
        }

        internal void Attach(Component c)
        {
            c.go = this;
            components.Add(c);
            if (c is MonoBehaviour b) EngineLoop.Register(b);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        internal Component AddComponent(Type type)
        {
            if (type == typeof(RectTransform) || type == typeof(Transform))
                return type == typeof(RectTransform) && !(transform is RectTransform) ? transform.BecomeRect() : transform;
            foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (GetComponent(r.m_Type0) == null) AddComponent(r.m_Type0);
            var c = (Component)Activator.CreateInstance(type, true);
            Attach(c);
            EngineLoop.Added(c);
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (var c in components) if (c is T t) return t;
            return default;
        }

        public T[] GetComponents<T>() => components.OfType<T>().ToArray();

        internal Component GetComponent(Type type) => components.FirstOrDefault(type.IsInstanceOfType);

        internal T GetComponentInChildren<T>(bool includeInactive) where T : class =>
            transform.Search(go => includeInactive || go.activeInHierarchy, go => go.GetComponent<T>());

        internal T[] GetComponentsInChildren<T>()
        {
            var list = new List<T>();
            transform.Search<object>(go => go.activeInHierarchy, go =>
            {
                list.AddRange(go.components.OfType<T>());
                return null;
            });
            return list.ToArray();
        }

        // Unity semantics: an active object of that name, roots first then depth-first.
        public static GameObject Find(string name)
        {
            var roots = EngineLoop.roots.Where(r => r.active && !r.destroyed).ToList();
            return roots.FirstOrDefault(r => r.name == name)
                ?? roots.Select(r => r.transform.Search(g => g.active, g => g.name == name ? g : null)).FirstOrDefault(g => g != null);
        }

        // Calls the method on every live MonoBehaviour that has it (none need have it).
        internal void SendMessage(string methodName, object value)
        {
            // A missing receiver is skipped silently; Unity's SendMessage by default logs an error
            // when no component has the method.
            foreach (var c in components.ToArray())
            {
                if (!(c is MonoBehaviour b) || b.destroyed) continue;
                var m = Messages.Find(c.GetType(), methodName, value);
                if (m == null) continue;
                Messages.Call(b, m, m.GetParameters().Length == 0 ? null : new[] { value });
            }
        }
    }
}
