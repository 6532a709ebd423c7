// Stand-in for HedgehogTeam.EasyTouch.Gesture: the touch gesture of one frame, as EasyTouch reports it.
using UnityEngine;

namespace HedgehogTeam.EasyTouch
{
    public class Gesture
    {
        public EasyTouch.EvtType type = EasyTouch.EvtType.None;
        public int fingerIndex;
        /// <summary>Screen position of the finger this frame.</summary>
        public Vector2 position;
        /// <summary>Screen movement since the previous frame.</summary>
        public Vector2 deltaPosition;
        /// <summary>The object whose 2D collider lies under the finger, or null.</summary>
        public GameObject pickedObject;
        /// <summary>The topmost UI element under the finger, or null.</summary>
        public GameObject pickedUIElement;
    }
}
