// Stand-in for UnityEngine.EventSystems.EventSystem: the current system, the selection, and a UI
// raycast over every screen-space Graphic (nothing is drawn).
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace UnityEngine.EventSystems
{
    public class EventSystem : UIBehaviour
    {
        // Enabled systems in the order they were enabled; the last one is current.
        static readonly List<EventSystem> systems = new List<EventSystem>();

        static EventSystem()
        {
            Engine.Resetting += () => systems.Clear();
        }

        public static EventSystem current
        {
            get { return systems.Count > 0 ? systems[systems.Count - 1] : null; }
        }

        public GameObject currentSelectedGameObject { get; private set; }

        protected override void OnEnable()
        {
            base.OnEnable();
            systems.Add(this);
        }

        protected override void OnDisable()
        {
            systems.Remove(this);
            base.OnDisable();
        }

        public void SetSelectedGameObject(GameObject selected)
        {
            currentSelectedGameObject = selected;
        }

        // Every active, enabled raycast-target Graphic under the pointer that no CanvasGroup hides,
        // topmost first: a higher root Canvas sortingOrder first, then later in hierarchy order.
        public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults)
        {
            raycastResults.Clear();
            Graphic[] graphics = FindObjectsOfType<Graphic>();
            var hits = new List<Hit>();
            for (int i = 0; i < graphics.Length; i++)
            {
                Graphic graphic = graphics[i];
                // A world-space TextMeshPro is not on a canvas, so the UI never hits it.
                if (!graphic.isActiveAndEnabled || !graphic.raycastTarget || graphic is TMPro.TextMeshPro)
                {
                    continue;
                }
                if (!RectTransformUtility.RectangleContainsScreenPoint(graphic.rectTransform, eventData.position, null))
                {
                    continue;
                }
                Hit hit = OrderOf(graphic, i);
                if (hit != null)
                {
                    hits.Add(hit);
                }
            }
            hits.Sort((a, b) => Compare(b, a));
            for (int i = 0; i < hits.Count; i++)
            {
                raycastResults.Add(new RaycastResult
                {
                    gameObject = hits[i].graphic.gameObject,
                    distance = 0f,
                    index = i,
                    screenPosition = eventData.position
                });
            }
        }

        class Hit
        {
            public Graphic graphic;
            public int sortingOrder;
            public List<int> path;
            public int foundIndex;
        }

        // Null when a CanvasGroup above blocks raycasts; else the graphic's draw order.
        static Hit OrderOf(Graphic graphic, int foundIndex)
        {
            var hit = new Hit { graphic = graphic, path = new List<int>(), foundIndex = foundIndex };
            for (Transform t = graphic.transform; t != null; t = t.parent)
            {
                CanvasGroup group = t.GetComponent<CanvasGroup>();
                if (group != null && group.enabled && !group.blocksRaycasts)
                {
                    return null;
                }
                Canvas canvas = t.GetComponent<Canvas>();
                if (canvas != null)
                {
                    hit.sortingOrder = canvas.sortingOrder;
                }
                hit.path.Insert(0, t.GetSiblingIndex());
            }
            return hit;
        }

        // Positive when a is drawn over b.
        static int Compare(Hit a, Hit b)
        {
            if (a.sortingOrder != b.sortingOrder)
            {
                return a.sortingOrder.CompareTo(b.sortingOrder);
            }
            int n = System.Math.Min(a.path.Count, b.path.Count);
            for (int i = 0; i < n; i++)
            {
                if (a.path[i] != b.path[i])
                {
                    return a.path[i].CompareTo(b.path[i]);
                }
            }
            // A child is drawn over its parent.
            if (a.path.Count != b.path.Count)
            {
                return a.path.Count.CompareTo(b.path.Count);
            }
            return a.foundIndex.CompareTo(b.foundIndex);
        }
    }
}
