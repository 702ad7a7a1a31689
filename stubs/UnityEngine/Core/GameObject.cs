// Stand-in for the Unity engine: GameObject, its component list and its active state.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> _components = new List<Component>();
        internal bool _activeSelf = true;
        internal bool _dontDestroyOnLoad;
        private string _tag = "Untagged";

        public GameObject(string name) : this(name, new Type[0])
        {
        }

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            Engine.RegisterGameObject(this);
            Transform t = new Transform();
            t._gameObject = this;
            _components.Add(t);
            foreach (Type type in components)
            {
                AddComponent(type);
            }
        }

        public Transform transform
        {
            get { return (Transform)_components[0]; }
        }

        public string tag
        {
            get { return _tag; }
            // Any tag string is accepted here; Unity throws when the tag is not defined in its tag
            // list.
            set { _tag = value ?? "Untagged"; }
        }

        public bool CompareTag(string tag)
        {
            return _tag == tag;
        }

        public bool activeSelf
        {
            get { return _activeSelf; }
        }

        public bool activeInHierarchy
        {
            get
            {
                if (!_activeSelf || _destroyed)
                {
                    return false;
                }
                Transform parent = transform._parent;
                return parent == null || parent.gameObject.activeInHierarchy;
            }
        }

        public void SetActive(bool value)
        {
            if (_activeSelf == value || _destroyed)
            {
                return;
            }
            bool wasActive = activeInHierarchy;
            _activeSelf = value;
            Engine.OnHierarchyActiveChanged(this, wasActive);
        }

        /// <summary>
        /// A tag that is not defined simply finds nothing and gives null here; Unity throws for
        /// such a tag.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag)
        {
            foreach (GameObject go in Engine.GameObjects)
            {
                if (go.IsAlive && go._tag == tag && go.activeInHierarchy)
                {
                    return go;
                }
            }
            return null;
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type componentType)
        {
            if (componentType == null || !typeof(Component).IsAssignableFrom(componentType) || componentType.IsAbstract)
            {
                Debug.LogError("AddComponent: " + componentType + " is not a concrete component type.");
                return null;
            }
            if (componentType == typeof(Transform))
            {
                return transform;
            }
            if (componentType == typeof(RectTransform))
            {
                return RectTransform.Replace(this);
            }
            foreach (RequireComponent require in componentType.GetCustomAttributes(typeof(RequireComponent), true))
            {
                if (GetComponent(require._requiredComponent) == null)
                {
                    AddComponent(require._requiredComponent);
                }
            }
            return AddComponentRaw(componentType);
        }

        internal Component AddComponentRaw(Type componentType)
        {
            Component component = (Component)Activator.CreateInstance(componentType, true);
            component._gameObject = this;
            _components.Add(component);
            Engine.OnComponentAdded(component);
            return component;
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in _components)
            {
                if (type.IsInstanceOfType(c) && c.IsAlive)
                {
                    return c;
                }
            }
            return null;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in _components)
            {
                if (c is T found && c.IsAlive)
                {
                    return found;
                }
            }
            return default;
        }

        public T GetComponentInChildren<T>()
        {
            return GetComponentInChildren<T>(false);
        }

        public T GetComponentInChildren<T>(bool includeInactive)
        {
            T[] all = GetComponentsInChildren<T>(includeInactive);
            return all.Length > 0 ? all[0] : default;
        }

        /// <summary>
        /// The object itself is always searched; a child (and its subtree) is skipped when it is
        /// deactivated itself, unless includeInactive is set.
        /// </summary>
        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            List<T> result = new List<T>();
            CollectOwn(result);
            foreach (Transform child in transform._children)
            {
                CollectInChildren(child.gameObject, includeInactive, result);
            }
            return result.ToArray();
        }

        private static void CollectInChildren<T>(GameObject go, bool includeInactive, List<T> result)
        {
            if (!includeInactive && !go._activeSelf)
            {
                return;
            }
            go.CollectOwn(result);
            foreach (Transform child in go.transform._children)
            {
                CollectInChildren(child.gameObject, includeInactive, result);
            }
        }

        private void CollectOwn<T>(List<T> result)
        {
            foreach (Component c in _components)
            {
                if (c is T found && c.IsAlive)
                {
                    result.Add(found);
                }
            }
        }

        public T GetComponentInParent<T>(bool includeInactive)
        {
            for (Transform t = transform; t != null; t = t._parent)
            {
                if (t != transform && !includeInactive && !t.gameObject.activeInHierarchy)
                {
                    continue;
                }
                T found = t.gameObject.GetComponent<T>();
                if (found != null)
                {
                    return found;
                }
            }
            return default;
        }
    }
}
