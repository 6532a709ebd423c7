// Stand-in for HedgehogTeam.EasyTouch: turns the fingers that the host or a test puts down, moves and lifts into one gesture per frame.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

namespace HedgehogTeam.EasyTouch
{
    /// <summary>
    /// Fed with TouchDown / TouchMove / TouchUp. At the start of each frame every finger yields its
    /// gesture: On_TouchStart the frame it goes down, On_TouchDown each held frame after, On_TouchUp
    /// the frame it lifts. A touch that began over UI gives On_OverUIElement while held and
    /// On_UIElementTouchUp when lifted. A finger put down and lifted between two frames still gets
    /// its start frame, then its lift frame. With several fingers, <see cref="current"/> is the
    /// gesture of the highest finger index (the last one raised), as the real library reports the
    /// last gesture of the frame.
    /// </summary>
    public class EasyTouch
    {
        public enum EvtType
        {
            None,
            On_TouchStart,
            On_TouchDown,
            On_TouchUp,
            On_OverUIElement,
            On_UIElementTouchUp
        }

        private class Finger
        {
            public Vector2 position;
            public Vector2 lastPosition;
            public bool started;
            public bool lifted;
            public bool overUI;
        }

        public static readonly EasyTouch instance = new EasyTouch();

        /// <summary>When false, no gesture is reported (the fingers are still tracked).</summary>
        public bool enable = true;

        /// <summary>This frame's gesture; type None when no finger is down or input is disabled.</summary>
        public static Gesture current { get; private set; } = new Gesture();

        private static readonly SortedDictionary<int, Finger> fingers = new SortedDictionary<int, Finger>();
        private static readonly List<RaycastResult> uiHits = new List<RaycastResult>();

        static EasyTouch()
        {
            Engine.FrameStarted += OnFrameStarted;
            Engine.Resetting += OnResetting;
        }

        /// <summary>Puts a finger down at a screen position (a finger already down just moves).</summary>
        public static void TouchDown(Vector2 screenPos, int finger = 0)
        {
            Finger f;
            if (fingers.TryGetValue(finger, out f))
            {
                f.position = screenPos;
                return;
            }

            fingers[finger] = new Finger { position = screenPos, lastPosition = screenPos };
        }

        public static void TouchMove(Vector2 screenPos, int finger = 0)
        {
            Finger f;
            if (fingers.TryGetValue(finger, out f))
            {
                f.position = screenPos;
            }
        }

        public static void TouchUp(int finger = 0)
        {
            Finger f;
            if (fingers.TryGetValue(finger, out f))
            {
                f.lifted = true;
            }
        }

        private static void OnFrameStarted()
        {
            Gesture frameGesture = null;

            foreach (KeyValuePair<int, Finger> pair in new List<KeyValuePair<int, Finger>>(fingers))
            {
                Finger f = pair.Value;
                Gesture gesture = new Gesture();
                gesture.fingerIndex = pair.Key;
                gesture.position = f.position;
                gesture.pickedUIElement = PickUIElement(f.position);
                gesture.pickedObject = PickObject(f.position);

                if (!f.started)
                {
                    f.started = true;
                    f.overUI = gesture.pickedUIElement != null;
                    gesture.type = f.overUI ? EvtType.On_OverUIElement : EvtType.On_TouchStart;
                }
                else
                {
                    gesture.deltaPosition = f.position - f.lastPosition;
                    if (f.lifted)
                    {
                        gesture.type = f.overUI ? EvtType.On_UIElementTouchUp : EvtType.On_TouchUp;
                        fingers.Remove(pair.Key);
                    }
                    else
                    {
                        gesture.type = f.overUI ? EvtType.On_OverUIElement : EvtType.On_TouchDown;
                    }
                }

                f.lastPosition = f.position;
                frameGesture = gesture;
            }

            current = (frameGesture != null && instance.enable) ? frameGesture : new Gesture();
        }

        private static GameObject PickUIElement(Vector2 screenPos)
        {
            EventSystem eventSystem = EventSystem.current;
            if (eventSystem == null)
            {
                return null;
            }

            PointerEventData data = new PointerEventData(eventSystem);
            data.position = screenPos;
            uiHits.Clear();
            eventSystem.RaycastAll(data, uiHits);
            return uiHits.Count > 0 ? uiHits[0].gameObject : null;
        }

        private static GameObject PickObject(Vector2 screenPos)
        {
            Camera camera = Camera.main;
            if (camera == null)
            {
                return null;
            }

            Vector3 world = camera.ScreenToWorldPoint(screenPos);
            Collider2D hit = Physics2D.OverlapPoint(new Vector2(world.x, world.y));
            return hit != null ? hit.gameObject : null;
        }

        private static void OnResetting()
        {
            fingers.Clear();
            current = new Gesture();
            instance.enable = true;
        }
    }
}
