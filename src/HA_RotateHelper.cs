using System.Collections;
using UnityEngine;

/// <summary>
/// Turns 2D objects around z to face a direction or a point.
/// </summary>
public class HA_RotateHelper
{
    /// <summary>
    /// Which way the object's sprite points at rotation 0; the value is that direction's angle in
    /// degrees, counter-clockwise from +x.
    /// </summary>
    public enum RotationArrow
    {
        Up = 90
    }

    private static HA_RotateHelper instance;
    public static HA_RotateHelper Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new HA_RotateHelper();
            }
            return instance;
        }
    }

    /// <summary>
    /// The z angle, in 0..360, that turns an object whose sprite points along arrow to point along
    /// direction. For Up: up is 0, left 90, down 180, right 270.
    /// </summary>
    public float GetAngleByDirection(Vector2 direction, RotationArrow arrow)
    {
        float angle = Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg - (float)arrow;
        return Mathf.Repeat(angle, 360f);
    }

    /// <summary>
    /// Turns the object (sprite pointing up) to face destination: at once when time is 0,
    /// otherwise over time seconds, run on one of the object's own MonoBehaviours.
    /// </summary>
    public void LookAtDestination(GameObject obj, Vector2 destination, float time = 0f)
    {
        Vector2 direction = destination - (Vector2)obj.transform.position;
        float angle = GetAngleByDirection(direction, RotationArrow.Up);

        MonoBehaviour runner = obj.GetComponent<MonoBehaviour>();
        if (time <= 0f || runner == null)
        {
            obj.transform.rotation = Quaternion.Euler(0f, 0f, angle);
            return;
        }
        runner.StartCoroutine(RotateOverTime(obj.transform, angle, time));
    }

    private IEnumerator RotateOverTime(Transform target, float angle, float time)
    {
        float startAngle = target.eulerAngles.z;
        float elapsed = 0f;
        while (elapsed < time)
        {
            elapsed += Time.deltaTime;
            float z = Mathf.LerpAngle(startAngle, angle, Mathf.Clamp01(elapsed / time));
            target.rotation = Quaternion.Euler(0f, 0f, z);
            yield return null;
        }
    }
}
