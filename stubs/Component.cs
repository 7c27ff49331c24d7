// Stand-in for UnityEngine.Component, Behaviour and MonoBehaviour: the component side of objects, coroutines and Invoke.
using System.Collections;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject _gameObject;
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

        internal virtual bool IsEnabled
        {
            get { return true; }
        }

        public T GetComponent<T>()
        {
            return _gameObject.GetComponent<T>();
        }

        public T GetComponentInChildren<T>()
        {
            return _gameObject.GetComponentInChildren<T>();
        }

        public T[] GetComponentsInChildren<T>()
        {
            return _gameObject.GetComponentsInChildren<T>();
        }

        /// <summary>
        /// Plain string comparison; Unity's CompareTag rejects a tag that is not defined in the
        /// project.
        /// </summary>
        public bool CompareTag(string aTag)
        {
            return _gameObject.tag == aTag;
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
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator aRoutine)
        {
            return StandIn.StartRoutine(this, aRoutine);
        }

        public void StopCoroutine(Coroutine aRoutine)
        {
            StandIn.StopRoutine(aRoutine);
        }

        public void Invoke(string aMethod, float aDelay)
        {
            StandIn.Schedule(aDelay, this, () =>
            {
                StandIn.Call(this, StandIn.FindMessage(GetType(), aMethod), null);
            });
        }

        public static void print(object aMessage)
        {
            Debug.Log(aMessage);
        }
    }
}
