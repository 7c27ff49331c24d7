// Stand-in for UnityEngine.Component, Behaviour and MonoBehaviour: the component side of objects, coroutines and Invoke.
using System;
using System.Collections;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject _gameObject;
        internal readonly int _serial = StandIn.NextSerial();
        internal bool _awoken;
        internal bool _enabledCalled;
        internal bool _started;

        public GameObject gameObject
        {
            get { return _gameObject; }
        }

        public Transform transform
        {
            get { return _gameObject.transform; }
        }

        public string tag
        {
            get { return _gameObject.tag; }
            set { _gameObject.tag = value; }
        }

        internal virtual bool IsEnabled
        {
            get { return true; }
        }

        public T GetComponent<T>()
        {
            return _gameObject.GetComponent<T>();
        }

        public Component GetComponent(Type aType)
        {
            return _gameObject.GetComponent(aType);
        }

        public T[] GetComponents<T>()
        {
            return _gameObject.GetComponents<T>();
        }

        public T GetComponentInChildren<T>()
        {
            return _gameObject.GetComponentInChildren<T>();
        }

        public T GetComponentInChildren<T>(bool aIncludeInactive)
        {
            return _gameObject.GetComponentInChildren<T>(aIncludeInactive);
        }

        public T[] GetComponentsInChildren<T>()
        {
            return _gameObject.GetComponentsInChildren<T>();
        }

        public T[] GetComponentsInChildren<T>(bool aIncludeInactive)
        {
            return _gameObject.GetComponentsInChildren<T>(aIncludeInactive);
        }

        public T GetComponentInParent<T>()
        {
            return _gameObject.GetComponentInParent<T>();
        }

        public bool CompareTag(string aTag)
        {
            return _gameObject.tag == aTag;
        }

        public void SendMessage(string aMethod)
        {
            _gameObject.SendMessage(aMethod);
        }

        public void SendMessage(string aMethod, object aValue)
        {
            _gameObject.SendMessage(aMethod, aValue);
        }
    }

    public class Behaviour : Component
    {
        [SerializeField] internal bool _enabled = true;

        public bool enabled
        {
            get { return _enabled; }
            set
            {
                if (_enabled == value)
                {
                    return;
                }
                _enabled = value;
                StandIn.EnabledChanged(this);
            }
        }

        internal override bool IsEnabled
        {
            get { return _enabled; }
        }

        public bool isActiveAndEnabled
        {
            get { return _enabled && _gameObject.activeInHierarchy; }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator aRoutine)
        {
            return StandIn.StartRoutine(this, aRoutine);
        }

        public Coroutine StartCoroutine(string aMethod)
        {
            return StartCoroutine((IEnumerator)StandIn.FindMessage(GetType(), aMethod).Invoke(this, null));
        }

        public void StopCoroutine(Coroutine aRoutine)
        {
            StandIn.StopRoutine(aRoutine);
        }

        public void StopCoroutine(IEnumerator aRoutine)
        {
            StandIn.StopRoutine(this, aRoutine);
        }

        public void StopAllCoroutines()
        {
            StandIn.StopRoutines(this);
        }

        public void Invoke(string aMethod, float aDelay)
        {
            StandIn.Schedule(aDelay, this, () =>
            {
                StandIn.Call(this, StandIn.FindMessage(GetType(), aMethod), null);
            });
        }

        public void CancelInvoke()
        {
            StandIn.CancelSchedules(this);
        }

        public static void print(object aMessage)
        {
            Debug.Log(aMessage);
        }
    }
}
