// Stand-in for UnityEngine.RectTransformUtility: UI is screen-space overlay, so a RectTransform's
// world corners are screen pixels.
namespace UnityEngine
{
    public static class RectTransformUtility
    {
        // The camera is not used: UI rects are already in screen pixels.
        public static bool RectangleContainsScreenPoint(RectTransform rect, Vector2 screenPoint, Camera cam)
        {
            if (rect == null)
            {
                return false;
            }
            Vector3[] corners = new Vector3[4];
            rect.GetWorldCorners(corners);
            // Corners: bottom-left, top-left, top-right, bottom-right (the rect may be rotated).
            Vector2 origin = corners[0];
            Vector2 up = (Vector2)corners[1] - origin;
            Vector2 right = (Vector2)corners[3] - origin;
            Vector2 offset = screenPoint - origin;
            float x = Vector2.Dot(offset, right);
            float y = Vector2.Dot(offset, up);
            return x >= 0f && x < right.sqrMagnitude && y >= 0f && y < up.sqrMagnitude;
        }

        // The world point under screenPoint on the rect's plane; a null camera means overlay
        // (screen pixels are world points). The camera is taken as orthographic and unrotated.
        public static bool ScreenPointToWorldPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector3 worldPoint)
        {
            float planeZ = rect.position.z;
            if (cam == null)
            {
                worldPoint = new Vector3(screenPoint.x, screenPoint.y, planeZ);
                return true;
            }
            worldPoint = cam.ScreenToWorldPoint(new Vector3(screenPoint.x, screenPoint.y, 0f));
            worldPoint.z = planeZ;
            return true;
        }
    }
}
