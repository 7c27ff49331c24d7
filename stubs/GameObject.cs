// Stand-in for UnityEngine.GameObject: components, activity, tags and messages.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> _components = new List<Component>();
        internal bool _activeSelf = true;
        internal bool _dontDestroy;
        private Transform _transform;

        public string tag = "Untagged";
        public int layer;

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string aName)
        {
            name = aName;
            _transform = new Transform();
            Attach(_transform);
            StandIn.Register(this);
        }

        internal GameObject(string aName, bool aUnregistered)
        {
            name = aName;
            _transform = new Transform();
            Attach(_transform);
        }

        internal void Attach(Component aComponent)
        {
            aComponent._gameObject = this;
            _components.Add(aComponent);
        }

        public Transform transform
        {
            get { return _transform; }
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        /// <summary>
        /// Creates the component directly; Unity also adds any components named by RequireComponent
        /// and refuses a second copy of a DisallowMultipleComponent type.
        /// </summary>
        public Component AddComponent(Type aType)
        {
            Component component = (Component)Activator.CreateInstance(aType, true);
            Attach(component);
            StandIn.Added(component);
            return component;
        }

        public T GetComponent<T>()
        {
            return (T)(object)GetComponent(typeof(T));
        }

        public Component GetComponent(Type aType)
        {
            foreach (Component component in _components)
            {
                if (!component._destroyed && aType.IsInstanceOfType(component))
                {
                    return component;
                }
            }
            return null;
        }

        public T[] GetComponents<T>()
        {
            List<T> list = new List<T>();
            foreach (Component component in _components)
            {
                if (!component._destroyed && component is T)
                {
                    list.Add((T)(object)component);
                }
            }
            return list.ToArray();
        }

        public T GetComponentInChildren<T>()
        {
            return GetComponentInChildren<T>(false);
        }

        public T GetComponentInChildren<T>(bool aIncludeInactive)
        {
            T[] all = GetComponentsInChildren<T>(aIncludeInactive);
            return all.Length > 0 ? all[0] : default(T);
        }

        public T[] GetComponentsInChildren<T>()
        {
            return GetComponentsInChildren<T>(false);
        }

        public T[] GetComponentsInChildren<T>(bool aIncludeInactive)
        {
            List<T> list = new List<T>();
            Collect(this, aIncludeInactive, list);
            return list.ToArray();
        }

        private static void Collect<T>(GameObject aObject, bool aIncludeInactive, List<T> aList)
        {
            if (!aIncludeInactive && !aObject.activeInHierarchy)
            {
                return;
            }
            aList.AddRange(aObject.GetComponents<T>());
            foreach (Transform child in aObject.transform._children.ToArray())
            {
                Collect(child.gameObject, aIncludeInactive, aList);
            }
        }

        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t != null; t = t.parent)
            {
                if (t.gameObject.activeInHierarchy)
                {
                    T found = t.gameObject.GetComponent<T>();
                    if (found != null)
                    {
                        return found;
                    }
                }
            }
            return default(T);
        }

        public bool activeSelf
        {
            get { return _activeSelf; }
        }

        public bool activeInHierarchy
        {
            get
            {
                Transform parent = transform.parent;
                return _activeSelf && !_destroyed && (parent == null || parent.gameObject.activeInHierarchy);
            }
        }

        public bool active
        {
            get { return activeInHierarchy; }
            set { SetActive(value); }
        }

        public void SetActive(bool aValue)
        {
            if (_activeSelf == aValue)
            {
                return;
            }
            _activeSelf = aValue;
            if (aValue)
            {
                StandIn.Wake(this);
            }
            else
            {
                StandIn.Sleep(this);
            }
        }

        public void SendMessage(string aMethod)
        {
            SendMessage(aMethod, null);
        }

        /// <summary>
        /// When no component has the method nothing happens here; Unity's default RequireReceiver
        /// option logs an error in that case.
        /// </summary>
        public void SendMessage(string aMethod, object aValue)
        {
            foreach (Component component in _components.ToArray())
            {
                MethodInfo method = StandIn.FindMessage(component.GetType(), aMethod);
                if (method != null && !component._destroyed)
                {
                    object[] args = method.GetParameters().Length == 1 ? new object[] { aValue } : null;
                    StandIn.Call(component, method, args);
                }
            }
        }

        /// <summary>
        /// An unknown tag gives an empty array here; Unity throws for a tag that is not defined in
        /// the project.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string aTag)
        {
            List<GameObject> list = new List<GameObject>();
            foreach (GameObject go in StandIn.Objects())
            {
                if (go.tag == aTag && go.activeInHierarchy)
                {
                    list.Add(go);
                }
            }
            return list.ToArray();
        }

        /// <summary>
        /// Matches the name exactly; Unity's Find also accepts a path with '/' separators and
        /// searches by hierarchy.
        /// </summary>
        public static GameObject Find(string aName)
        {
            foreach (GameObject go in StandIn.Objects())
            {
                if (go.name == aName && go.activeInHierarchy)
                {
                    return go;
                }
            }
            return null;
        }
    }
}
