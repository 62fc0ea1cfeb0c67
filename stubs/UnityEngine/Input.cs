// Stand-in for the Unity engine: input that the host sets each frame, and the EventSystem's pointer answers.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode { A, D }
    public enum TouchPhase { Began, Moved, Stationary, Ended }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public TouchPhase phase { get; set; }
        public float pressure { get; set; }
    }

    public static class Input
    {
        public static Vector3 mousePosition;
        static bool held, wasHeld;
        static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
        static readonly List<Touch> touches = new List<Touch>();

        /// <summary>Host side: the left button's state for the coming frame; edges come from the frame before.</summary>
        public static void SetMouse(Vector3 position, bool pressed)
        {
            mousePosition = position;
            held = pressed;
        }
        public static void SetKey(KeyCode key, bool pressed)
        {
            if (pressed) keys.Add(key); else keys.Remove(key);
        }
        public static void SetTouches(params Touch[] current)
        {
            touches.Clear();
            touches.AddRange(current);
        }

        /// <summary>
        /// Only the left button (0) is tracked here, so any other button reads false, unlike Unity,
        /// which also reports the right and middle buttons.
        /// </summary>
        public static bool GetMouseButton(int button) => button == 0 && held;
        public static bool GetMouseButtonDown(int button) => button == 0 && held && !wasHeld;
        public static bool GetMouseButtonUp(int button) => button == 0 && !held && wasHeld;
        public static bool GetKey(KeyCode key) => keys.Contains(key);
        public static int touchCount => touches.Count;
        public static Touch GetTouch(int index) => touches[index];

        internal static void EndFrame() => wasHeld = held;
        internal static void Reset()
        {
            held = wasHeld = false;
            mousePosition = Vector3.zero;
            keys.Clear();
            touches.Clear();
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : MonoBehaviour
    {
        public static EventSystem current;
        /// <summary>Set by the host while it clicks UI: the pointer is then over a UI object.</summary>
        public static bool pointerOverUI;

        void OnEnable() { current = this; }
        public bool IsPointerOverGameObject() => pointerOverUI;
        /// <summary>
        /// The pointer id is ignored and the host's flag is returned, unlike Unity, which checks
        /// the given pointer.
        /// </summary>
        public bool IsPointerOverGameObject(int pointerId) => pointerOverUI;
    }

    public class PointerEventData
    {
        public GameObject pointerPress;
        public PointerEventData(EventSystem eventSystem) { }
    }

    public interface IPointerClickHandler
    {
        void OnPointerClick(PointerEventData eventData);
    }
}
