// Stand-in for UnityEngine.Input (mouse, touches, keys) and the host's feed of device events through StandIn.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TouchPhase
    {
        Began,
        Moved,
        Stationary,
        Ended,
        Canceled
    }

    public enum KeyCode
    {
        None,
        Space,
        Escape,
        LeftArrow,
        RightArrow,
        UpArrow,
        DownArrow,
        Alpha1,
        Alpha2,
        Alpha3,
        Alpha4,
        Alpha5,
        Alpha6,
        Alpha7,
        Alpha8,
        Alpha9
    }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public TouchPhase phase { get; set; }
    }

    public static class Input
    {
        private static readonly List<Action> _pending = new List<Action>();
        private static readonly List<Touch> _touches = new List<Touch>();
        private static readonly HashSet<KeyCode> _keysHeld = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> _keysDown = new HashSet<KeyCode>();
        private static Vector3 _mousePosition;
        private static bool _mouseHeld;
        private static bool _mouseDown;
        private static bool _mouseUp;

        public static Vector3 mousePosition
        {
            get { return _mousePosition; }
        }

        public static int touchCount
        {
            get { return _touches.Count; }
        }

        public static Touch[] touches
        {
            get { return _touches.ToArray(); }
        }

        public static Touch GetTouch(int aIndex)
        {
            return _touches[aIndex];
        }

        /// <summary>
        /// Only the left button (0) is fed here, so buttons 1 and 2 always read false, unlike
        /// Unity, which also reports the right and middle buttons.
        /// </summary>
        public static bool GetMouseButtonDown(int aButton)
        {
            return aButton == 0 && _mouseDown;
        }

        public static bool GetMouseButtonUp(int aButton)
        {
            return aButton == 0 && _mouseUp;
        }

        public static bool GetMouseButton(int aButton)
        {
            return aButton == 0 && _mouseHeld;
        }

        public static bool GetKeyDown(KeyCode aKey)
        {
            return _keysDown.Contains(aKey);
        }

        public static bool GetKey(KeyCode aKey)
        {
            return _keysHeld.Contains(aKey);
        }

        /// <summary>
        /// Steps straight between -1, 0 and 1 from the arrow keys, and other names such as Vertical
        /// give 0; Unity's Horizontal is smoothed and also reads A/D and joysticks, and an
        /// undefined axis name throws there.
        /// </summary>
        public static float GetAxis(string aAxis)
        {
            if (aAxis != "Horizontal")
            {
                return 0f;
            }
            return (GetKey(KeyCode.RightArrow) ? 1f : 0f) - (GetKey(KeyCode.LeftArrow) ? 1f : 0f);
        }

        /// <summary>
        /// Only Jump, from Space; Unity reads buttons from the project's input settings and throws
        /// for a name that is not set up.
        /// </summary>
        public static bool GetButton(string aButton)
        {
            return aButton == "Jump" && GetKey(KeyCode.Space);
        }

        internal static void Queue(Action aEvent)
        {
            _pending.Add(aEvent);
        }

        /// <summary>Called first in every frame: last frame's edges end, then the queued events apply.</summary>
        internal static void BeginFrame()
        {
            _mouseDown = false;
            _mouseUp = false;
            _keysDown.Clear();
            _touches.RemoveAll(t => t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled);
            for (int i = 0; i < _touches.Count; i++)
            {
                Touch touch = _touches[i];
                touch.phase = TouchPhase.Stationary;
                touch.deltaPosition = Vector2.zero;
                _touches[i] = touch;
            }
            foreach (Action pending in _pending.ToArray())
            {
                pending();
            }
            _pending.Clear();
        }

        internal static void SetMouse(Vector2 aScreen, bool aHeld, bool aChanged)
        {
            _mousePosition = aScreen;
            if (aChanged)
            {
                _mouseDown |= aHeld;
                _mouseUp |= !aHeld;
                _mouseHeld = aHeld;
            }
        }

        internal static void SetKey(KeyCode aKey, bool aHeld)
        {
            if (aHeld)
            {
                _keysHeld.Add(aKey);
                _keysDown.Add(aKey);
            }
            else
            {
                _keysHeld.Remove(aKey);
            }
        }

        internal static void SetTouch(int aFingerId, Vector2 aScreen, TouchPhase aPhase)
        {
            int index = _touches.FindIndex(t => t.fingerId == aFingerId);
            Touch touch = index >= 0 ? _touches[index] : new Touch { fingerId = aFingerId, position = aScreen };
            touch.deltaPosition = aScreen - touch.position;
            touch.position = aScreen;
            touch.phase = aPhase;
            if (index >= 0)
            {
                _touches[index] = touch;
            }
            else
            {
                _touches.Add(touch);
            }
        }

        internal static void ResetState()
        {
            _pending.Clear();
            _touches.Clear();
            _keysHeld.Clear();
            _keysDown.Clear();
            _mousePosition = Vector3.zero;
            _mouseHeld = _mouseDown = _mouseUp = false;
        }
    }

    // The host's device feed: each event is queued and takes effect at the start of the next frame.
    public static partial class StandIn
    {
        public static void Press(Vector2 aScreen)
        {
            Input.Queue(() => Input.SetMouse(aScreen, true, true));
        }

        public static void Release(Vector2 aScreen)
        {
            Input.Queue(() => Input.SetMouse(aScreen, false, true));
        }

        public static void MoveMouse(Vector2 aScreen)
        {
            Input.Queue(() => Input.SetMouse(aScreen, false, false));
        }

        public static void Touch(int aFingerId, Vector2 aScreen, TouchPhase aPhase)
        {
            Input.Queue(() => Input.SetTouch(aFingerId, aScreen, aPhase));
        }

        public static void KeyDown(KeyCode aKey)
        {
            Input.Queue(() => Input.SetKey(aKey, true));
        }

        public static void KeyUp(KeyCode aKey)
        {
            Input.Queue(() => Input.SetKey(aKey, false));
        }
    }
}
