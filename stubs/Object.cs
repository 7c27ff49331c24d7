// Stand-in for UnityEngine.Object: names, Unity's null rule, Destroy, Instantiate and the object lookups.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        [SerializeField] private string _name = "";
        internal bool _destroyed;
        private static int _nextId;
        private readonly int _id = ++_nextId;

        public string name
        {
            get
            {
                Component component = this as Component;
                return component != null && !ReferenceEquals(component._gameObject, null) ? component._gameObject.name : _name;
            }
            set
            {
                Component component = this as Component;
                if (component != null && !ReferenceEquals(component._gameObject, null))
                {
                    component._gameObject.name = value;
                }
                _name = value;
            }
        }

        public static implicit operator bool(Object aObject)
        {
            return !ReferenceEquals(aObject, null) && !aObject._destroyed;
        }

        public static bool operator ==(Object aLeft, Object aRight)
        {
            bool leftNull = !aLeft;
            bool rightNull = !aRight;
            if (leftNull || rightNull)
            {
                return leftNull && rightNull;
            }
            return ReferenceEquals(aLeft, aRight);
        }

        public static bool operator !=(Object aLeft, Object aRight)
        {
            return !(aLeft == aRight);
        }

        public override bool Equals(object aOther)
        {
            if (aOther is Object)
            {
                return this == (Object)aOther;
            }
            return aOther == null && !this;
        }

        public override int GetHashCode()
        {
            return _id;
        }

        public override string ToString()
        {
            // Prints the stored name, so a component whose name was never set shows an empty name,
            // while Unity shows its game object's name.
            return _name + " (" + GetType().FullName + ")";
        }

        public static void Destroy(Object aObject)
        {
            Destroy(aObject, 0f);
        }

        public static void Destroy(Object aObject, float aDelay)
        {
            if (!aObject)
            {
                return;
            }
            if (aDelay > 0f)
            {
                StandIn.Schedule(aDelay, () => StandIn.QueueDestroy(aObject));
            }
            else
            {
                StandIn.QueueDestroy(aObject);
            }
        }

        public static void DontDestroyOnLoad(Object aObject)
        {
            GameObject go = aObject as GameObject;
            if (go == null && aObject is Component)
            {
                go = ((Component)aObject).gameObject;
            }
            if (go != null)
            {
                // Marks the root even when given a child, while Unity only accepts root objects
                // and warns for any other.
                go.transform.root.gameObject._dontDestroy = true;
            }
        }

        public static Object Instantiate(Object aOriginal)
        {
            return StandIn.Clone(aOriginal, null, false, Vector3.zero, Quaternion.identity);
        }

        public static Object Instantiate(Object aOriginal, Transform aParent)
        {
            return StandIn.Clone(aOriginal, aParent, false, Vector3.zero, Quaternion.identity);
        }

        public static Object Instantiate(Object aOriginal, Vector3 aPosition, Quaternion aRotation)
        {
            return StandIn.Clone(aOriginal, null, true, aPosition, aRotation);
        }

        public static Object Instantiate(Object aOriginal, Vector3 aPosition, Quaternion aRotation, Transform aParent)
        {
            return StandIn.Clone(aOriginal, aParent, true, aPosition, aRotation);
        }

        public static T Instantiate<T>(T aOriginal) where T : Object
        {
            return (T)Instantiate((Object)aOriginal);
        }

        public static T Instantiate<T>(T aOriginal, Transform aParent) where T : Object
        {
            return (T)Instantiate((Object)aOriginal, aParent);
        }

        public static T Instantiate<T>(T aOriginal, Vector3 aPosition, Quaternion aRotation) where T : Object
        {
            return (T)Instantiate((Object)aOriginal, aPosition, aRotation);
        }

        public static T Instantiate<T>(T aOriginal, Vector3 aPosition, Quaternion aRotation, Transform aParent) where T : Object
        {
            return (T)Instantiate((Object)aOriginal, aPosition, aRotation, aParent);
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            return (T)FindObjectOfType(typeof(T));
        }

        public static Object FindObjectOfType(Type aType)
        {
            foreach (Object found in StandIn.FindAll(aType))
            {
                return found;
            }
            return null;
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            List<T> list = new List<T>();
            foreach (Object found in StandIn.FindAll(typeof(T)))
            {
                list.Add((T)found);
            }
            return list.ToArray();
        }
    }
}
