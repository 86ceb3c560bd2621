// Stand-in for UnityEngine.GameObject (Unity engine): components, activation and the lifecycle it triggers.
using System;
using System.Collections.Generic;
using StandIn;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        private bool active;

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name) : this(name, true, typeof(Transform))
        {
        }

        internal GameObject(string name, bool active, Type transformType)
        {
            this.name = name;
            this.active = active;
            Transform t = (Transform)Activator.CreateInstance(transformType, true);
            t.go = this;
            components.Add(t);
            Engine.Objects.Add(this);
        }

        public Transform transform => (Transform)components[0];

        public string tag { get; set; } = "Untagged";

        public bool activeSelf => active;

        public bool activeInHierarchy
        {
            get
            {
                Transform p = transform.parentT;
                return active && !destroyed && (p == null || p.go.activeInHierarchy);
            }
        }

        public void SetActive(bool value)
        {
            if (active == value)
            {
                return;
            }
            bool was = activeInHierarchy;
            active = value;
            ActivationChanged(was);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type componentType)
        {
            if (typeof(Transform).IsAssignableFrom(componentType))
            {
                return ReplaceTransform(componentType);
            }
            foreach (RequireComponent need in componentType.GetCustomAttributes(typeof(RequireComponent), true))
            {
                Type t = need.m_Type0;
                if (t != null && !t.IsAbstract && typeof(Component).IsAssignableFrom(t) && GetComponent(t) == null)
                {
                    AddComponent(t);
                }
            }
            Component c = (Component)Activator.CreateInstance(componentType, true);
            Attach(c);
            if (c is MonoBehaviour mb && activeInHierarchy)
            {
                mb.Activated();
            }
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
            {
                if (c is T found && !c.destroyed)
                {
                    return found;
                }
            }
            return default(T);
        }

        internal Component GetComponent(Type type)
        {
            foreach (Component c in components)
            {
                if (type.IsInstanceOfType(c) && !c.destroyed)
                {
                    return c;
                }
            }
            return null;
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            List<T> found = new List<T>();
            Collect(found, includeInactive);
            return found.ToArray();
        }

        public static GameObject FindWithTag(string tag)
        {
            foreach (GameObject go in Engine.Objects)
            {
                if (go.tag == tag && go.activeInHierarchy)
                {
                    return go;
                }
            }
            return null;
        }

        private void Collect<T>(List<T> found, bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy)
            {
                return;
            }
            foreach (Component c in components)
            {
                if (c is T t && !c.destroyed)
                {
                    found.Add(t);
                }
            }
            foreach (Transform child in transform.children)
            {
                child.go.Collect(found, includeInactive);
            }
        }

        internal void Attach(Component c)
        {
            c.go = this;
            components.Add(c);
            if (c is MonoBehaviour mb)
            {
                Engine.Behaviours.Add(mb);
            }
        }

        private Transform ReplaceTransform(Type type)
        {
            Transform old = transform;
            if (type.IsInstanceOfType(old) || !type.IsSubclassOf(old.GetType()))
            {
                return old;
            }
            Transform t = (Transform)Activator.CreateInstance(type, true);
            t.go = this;
            t.CopyLocal(old);
            t.parentT = old.parentT;
            t.children.AddRange(old.children);
            foreach (Transform child in t.children)
            {
                child.parentT = t;
            }
            if (t.parentT != null)
            {
                List<Transform> siblings = t.parentT.children;
                siblings[siblings.FindIndex(s => ReferenceEquals(s, old))] = t;
            }
            components[0] = t;
            old.destroyed = true;
            return t;
        }

        internal void ActivationChanged(bool was)
        {
            bool now = activeInHierarchy;
            if (now && !was)
            {
                Activated();
            }
            else if (was && !now)
            {
                Deactivated();
            }
        }

        internal void Activated()
        {
            foreach (Component c in components.ToArray())
            {
                if (!activeInHierarchy)
                {
                    return;
                }
                if (c is MonoBehaviour mb && !mb.destroyed)
                {
                    mb.Activated();
                }
            }
            foreach (Transform child in transform.children.ToArray())
            {
                if (child.go.active && activeInHierarchy)
                {
                    child.go.Activated();
                }
            }
        }

        internal void Deactivated()
        {
            foreach (Component c in components.ToArray())
            {
                if (c is MonoBehaviour mb)
                {
                    mb.Deactivated();
                }
            }
            foreach (Transform child in transform.children.ToArray())
            {
                if (child.go.active)
                {
                    child.go.Deactivated();
                }
            }
        }
    }
}
