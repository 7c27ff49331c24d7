// Stand-in for Unity's Animator, Animation and ParticleSystem: parameters are kept, nothing moves; the host can attach animation events.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        [Serializable]
        private class AnimationEvent
        {
            public string _key;
            public string _method;
            public float _delay;
        }

        [SerializeField] private List<AnimationEvent> _events = new List<AnimationEvent>();
        private readonly Dictionary<string, object> _parameters = new Dictionary<string, object>();

        [field: SerializeField] public float speed { get; set; } = 1f;

        /// <summary>
        /// For the host: when the bool or trigger aParameterOrState is set (the bool to true), that state is
        /// played, or, for the key "", when the animator becomes active, the GameObject gets
        /// SendMessage(aMethod) aDelay seconds later.
        /// </summary>
        public void AddEvent(string aParameterOrState, string aMethod, float aDelay)
        {
            _events.Add(new AnimationEvent { _key = aParameterOrState, _method = aMethod, _delay = aDelay });
        }

        public void SetBool(string aName, bool aValue)
        {
            bool was = GetBool(aName);
            _parameters[aName] = aValue;
            if (aValue && !was)
            {
                Fire(aName);
            }
        }

        public bool GetBool(string aName)
        {
            object value;
            // An unknown name gives false silently here; Unity's Animator also logs a warning that
            // the parameter does not exist.
            return _parameters.TryGetValue(aName, out value) && value is bool && (bool)value;
        }

        public void SetInteger(string aName, int aValue)
        {
            // The value is only stored. In Unity an integer change can drive a state transition;
            // here nothing moves and no event fires.
            _parameters[aName] = aValue;
        }

        public int GetInteger(string aName)
        {
            object value;
            return _parameters.TryGetValue(aName, out value) && value is int ? (int)value : 0;
        }

        public void SetTrigger(string aName)
        {
            // The trigger is never stored and only its events fire; Unity keeps a trigger set
            // until a transition consumes it.
            Fire(aName);
        }

        public void Play(string aState)
        {
            // Plays nothing; unlike Unity's Play, it only fires the events keyed on the state
            // name.
            Fire(aState);
        }

        private void OnEnable()
        {
            Fire("");
        }

        private void Fire(string aKey)
        {
            foreach (AnimationEvent animationEvent in _events)
            {
                if (animationEvent._key == aKey)
                {
                    string method = animationEvent._method;
                    StandIn.Schedule(animationEvent._delay, this, () => gameObject.SendMessage(method));
                }
            }
        }
    }

    public class Animation : Behaviour
    {
        public bool Play(string aAnimation)
        {
            // Always reports success and plays nothing; Unity's Animation.Play returns false when
            // the named clip cannot be played.
            return true;
        }
    }

    public class ParticleSystem : Component
    {
        [field: SerializeField] public float duration { get; set; } = 1f;
        private float _startTime;

        private void Awake()
        {
            _startTime = Time.time;
        }

        public bool IsAlive()
        {
            // Alive for duration seconds after Awake whatever happens in between. Unity's IsAlive
            // stays true while the system emits or still has particles, so a looping system stays
            // alive.
            return Time.time < _startTime + duration;
        }
    }
}
