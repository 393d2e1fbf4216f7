// Stand-in for the Unity engine (UnityEngine): GameObject, its components and its active state.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal Transform tr;
        internal bool active = true;
        // Set on a prefab root (Engine.MakePrefab) and on a clone while Instantiate builds it.
        internal bool isPrefab;
        // Set while Destroy runs its OnDisable/OnDestroy calls.
        internal bool dying;

        public int layer;
        /// <summary>
        /// Any string is accepted as a tag here. Unity throws when a tag that is not defined in its
        /// tag manager is set.
        /// </summary>
        public string tag = "Untagged";

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, null) { }

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            bool rect = components != null && Array.IndexOf(components, typeof(RectTransform)) >= 0;
            tr = rect ? new RectTransform() : new Transform();
            Attach(tr);
            Engine.roots.Add(tr);
            foreach (Type type in (components ?? Type.EmptyTypes).Where(t => !typeof(Transform).IsAssignableFrom(t)))
            {
                AddComponent(type);
            }
        }

        public Transform transform => tr;
        public GameObject gameObject => this;
        public bool activeSelf => active;

        public bool activeInHierarchy
        {
            get
            {
                for (Transform t = tr; !ReferenceEquals(t, null); t = t.parentT)
                {
                    if (!t.go.active)
                    {
                        return false;
                    }
                }
                return true;
            }
        }

        internal bool InScene
        {
            get
            {
                for (Transform t = tr; !ReferenceEquals(t, null); t = t.parentT)
                {
                    if (t.go.isPrefab || t.go.dying || t.go.destroyed)
                    {
                        return false;
                    }
                }
                return true;
            }
        }

        // Live objects are the ones that get lifecycle calls: active in hierarchy and in the scene.
        internal bool Live => activeInHierarchy && InScene;

        public void SetActive(bool value)
        {
            if (active != value)
            {
                active = value;
                Engine.SyncTree(this);
            }
        }

        public bool CompareTag(string tag) => this.tag == tag;

        internal void Attach(Component c)
        {
            c.go = this;
            components.Add(c);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            if (typeof(Transform).IsAssignableFrom(type))
            {
                if (type.IsInstanceOfType(tr))
                {
                    return tr;
                }
                throw new InvalidOperationException("Use new GameObject(name, typeof(RectTransform)) for a RectTransform.");
            }
            var c = (Component)Activator.CreateInstance(type, true);
            Attach(c);
            if (c is MonoBehaviour mb)
            {
                Engine.SyncMono(mb);
            }
            return c;
        }

        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));

        public Component GetComponent(Type type) => components.Find(c => type.IsInstanceOfType(c));

        public T[] GetComponents<T>() => components.OfType<T>().ToArray();
        public T GetComponentInChildren<T>(bool includeInactive = false) => (T)(object)FindInChildren(typeof(T), includeInactive);

        private Component FindInChildren(Type type, bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy)
            {
                return null;
            }
            Component c = GetComponent(type);
            if (c != null)
            {
                return c;
            }
            foreach (Transform child in tr.children)
            {
                c = child.go.FindInChildren(type, includeInactive);
                if (c != null)
                {
                    return c;
                }
            }
            return null;
        }

        public T GetComponentInParent<T>(bool includeInactive = false)
        {
            for (Transform t = tr; !ReferenceEquals(t, null); t = t.parentT)
            {
                if (includeInactive || t.go.activeInHierarchy)
                {
                    Component c = t.go.GetComponent(typeof(T));
                    if (c != null)
                    {
                        return (T)(object)c;
                    }
                }
            }
            return default(T);
        }

        // Calls the method on every MonoBehaviour of this object; no error when none has it.
        public void SendMessage(string methodName, object value = null)
        {
            // Unlike Unity, this method takes no SendMessageOptions parameter. Unity's default
            // option logs an error when nothing receives the message.
            foreach (Component c in components.ToArray())
            {
                if (c is MonoBehaviour mb && !mb.destroyed)
                {
                    Engine.Call(mb, methodName, value);
                }
            }
        }
    }
}
