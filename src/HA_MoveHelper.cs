using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Builds curved paths for thrown objects (grenades, enemy projectiles).
/// </summary>
public class HA_MoveHelper
{
    private static HA_MoveHelper instance;
    public static HA_MoveHelper Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new HA_MoveHelper();
            }
            return instance;
        }
    }

    // The path is split into this many straight segments.
    private const int curveSegments = 10;
    // Height of the arc at its middle, as a share of the distance between the ends.
    private const float curveHeight = 0.25f;

    /// <summary>
    /// An arc from `from` to `to` as curveSegments + 1 points, the first being `from` and the last
    /// `to`. The arc bulges sideways, across the line between the ends; with randomSide the side
    /// is picked at random, otherwise it is always the left of the direction of travel.
    /// </summary>
    public List<Vector3> GetCurvePath(Vector3 from, Vector3 to, bool randomSide = true)
    {
        Vector3 line = to - from;
        Vector3 side = new Vector3(-line.y, line.x, 0f).normalized;
        if (randomSide && Random.value < 0.5f)
        {
            side = -side;
        }
        float height = line.magnitude * curveHeight;

        List<Vector3> path = new List<Vector3>(curveSegments + 1);
        for (int i = 0; i <= curveSegments; i++)
        {
            float t = (float)i / curveSegments;
            // A parabola that is 0 at both ends and 1 in the middle.
            float bulge = 4f * t * (1f - t);
            path.Add(Vector3.Lerp(from, to, t) + side * (height * bulge));
        }
        return path;
    }
}
