// Stand-in for Unity's uGUI controls (UnityEngine.UI) and UnityEvent: they keep the state the code sets and reads back.
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        private readonly List<UnityAction> _listeners = new List<UnityAction>();

        public void AddListener(UnityAction aCall)
        {
            _listeners.Add(aCall);
        }

        public void Invoke()
        {
            foreach (UnityAction call in _listeners.ToArray())
            {
                call();
            }
        }
    }
}

namespace UnityEngine.UI
{
    public abstract class Graphic : MonoBehaviour
    {
        [field: SerializeField] public Color color { get; set; } = Color.white;
    }

    public class Text : Graphic
    {
        [field: SerializeField] public string text { get; set; } = "";
    }

    public class Image : Graphic
    {
        [field: SerializeField] public Sprite sprite { get; set; }
        /// <summary>
        /// Not clamped here, unlike Unity's Image, which keeps fillAmount between 0 and 1.
        /// </summary>
        [field: SerializeField] public float fillAmount { get; set; } = 1f;
    }

    public class Slider : MonoBehaviour
    {
        /// <summary>
        /// Stores any value as given, unlike Unity's Slider, which clamps it to its min and max.
        /// </summary>
        [field: SerializeField] public float value { get; set; }
    }

    public class Toggle : MonoBehaviour
    {
        [SerializeField] private bool _isOn;

        [field: SerializeField] public ToggleGroup group { get; set; }

        // A grouped toggle turned on turns the group's others off.
        public bool isOn
        {
            get { return _isOn; }
            set
            {
                // Raises no onValueChanged event, unlike Unity's Toggle, which notifies listeners
                // on a change.
                _isOn = value;
                if (value && group != null)
                {
                    group.NotifyToggleOn(this);
                }
            }
        }
    }

    public class ToggleGroup : MonoBehaviour
    {
        public void NotifyToggleOn(Toggle aToggle)
        {
            foreach (GameObject go in StandIn.Objects())
            {
                Toggle toggle = go.GetComponent<Toggle>();
                if (toggle != null && toggle != aToggle && toggle.group == this)
                {
                    toggle.isOn = false;
                }
            }
        }
    }

    public class Button : MonoBehaviour
    {
        public class ButtonClickedEvent : UnityEvent
        {
        }

        [field: SerializeField] public bool interactable { get; set; } = true;

        // Listeners added at run time are not copied by Instantiate, as in Unity.
        public ButtonClickedEvent onClick { get; } = new ButtonClickedEvent();
    }

    public class ScrollRect : MonoBehaviour
    {
        [field: SerializeField] public RectTransform content { get; set; }
    }

    public class GridLayoutGroup : MonoBehaviour
    {
        [field: SerializeField] public Vector2 spacing { get; set; }
    }
}
