// Stand-in for UnityEngine.EventSystems event data (BaseEventData, PointerEventData, RaycastResult).
using UnityEngine;

namespace UnityEngine.EventSystems
{
    public class BaseEventData
    {
        /// <summary>
        /// The event system passed in is dropped in this stub, unlike Unity, which keeps it for the
        /// event's selection and input module.
        /// </summary>
        public BaseEventData(EventSystem eventSystem)
        {
        }
    }

    public class PointerEventData : BaseEventData
    {
        public enum InputButton
        {
            Left = 0,
            Right = 1,
            Middle = 2
        }

        public PointerEventData(EventSystem eventSystem) : base(eventSystem)
        {
        }

        public int pointerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 delta { get; set; }
        public Vector2 pressPosition { get; set; }
        public InputButton button { get; set; }
    }

    // One UI element under a screen point, as EventSystem.RaycastAll reports it.
    public struct RaycastResult
    {
        public GameObject gameObject { get; set; }
        public float distance;
        public int index;
        public Vector2 screenPosition;
    }
}
