using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Distance and travel-time helpers for positions in the 2D play field.
/// </summary>
public class HA_SpaceHelper
{
    private static HA_SpaceHelper instance;
    public static HA_SpaceHelper Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new HA_SpaceHelper();
            }
            return instance;
        }
    }

    /// <summary>
    /// The transform closest to position (straight-line distance in x and y); null for an empty
    /// array.
    /// </summary>
    public Transform GetNearestTransform(Vector2 position, Transform[] transforms)
    {
        Transform nearest = null;
        float nearestSqrDistance = float.MaxValue;
        for (int i = 0; i < transforms.Length; i++)
        {
            float sqrDistance = ((Vector2)transforms[i].position - position).sqrMagnitude;
            if (sqrDistance < nearestSqrDistance)
            {
                nearestSqrDistance = sqrDistance;
                nearest = transforms[i];
            }
        }
        return nearest;
    }

    /// <summary>
    /// Time to travel the whole path at speed: the summed length of its segments divided by speed.
    /// </summary>
    public float GetMoveDuration(float speed, List<Vector3> path)
    {
        float length = 0f;
        for (int i = 1; i < path.Count; i++)
        {
            length += Vector3.Distance(path[i - 1], path[i]);
        }
        return length / speed;
    }

    /// <summary>
    /// Manhattan distance: |dx| + |dy|.
    /// </summary>
    public float GetDistanceMahattan(Vector2 from, Vector2 to)
    {
        return Mathf.Abs(to.x - from.x) + Mathf.Abs(to.y - from.y);
    }
}
