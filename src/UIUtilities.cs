/*
 * UI hit-testing helpers that check whether an object or any of its ancestors has a Button, and
 * raycast every UI element under a screen point.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using System.Collections.Generic;
using UnityEngine.UI;

public class UIUtilities : MonoBehaviour
{

    /// <summary>
    /// Shared by every call to GetUIContainsScreenPos and cleared at the start of each one, so
    /// callers must copy the returned list if they need it after another call.
    /// </summary>
    static List<RaycastResult> uiRaycastResultCache = new List<RaycastResult>();

    public static bool IsButton(GameObject gameObject)
    {
        if (gameObject == null)
            return false;

        Transform tBase = gameObject.transform;
        while (tBase != null)
        {
            // Transform elements
            Button buttonUI = tBase.GetComponent<Button>();
            if (buttonUI != null)
                return true;
            tBase = tBase.parent;
        }
        return false;
    }

    public static List<RaycastResult> GetUIContainsScreenPos(Vector2 position)
    {
        PointerEventData eventDataCurrentPosition;
        uiRaycastResultCache.Clear();
        EventSystem eventSystem = EventSystem.current;

        // Without a current EventSystem, the cleared and empty list is returned.
        if (eventSystem != null)
        {
            eventDataCurrentPosition = new PointerEventData(eventSystem);
            eventDataCurrentPosition.position = position;
            eventSystem.RaycastAll(eventDataCurrentPosition, uiRaycastResultCache);
        }
        return uiRaycastResultCache;
    }
}
