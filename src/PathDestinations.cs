using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Sits on a zombie path and holds the points the path may end at, so zombies of one path spread
/// over several end points.
/// </summary>
public class PathDestinations : MonoBehaviour
{
    public Transform[] destinations;

    /// <summary>
    /// Returns a copy of wps with one destination, picked at random, added as the last waypoint.
    /// Without destinations the copy is unchanged.
    /// </summary>
    public Vector3[] GetExWaypoints(Vector3[] wps)
    {
        var list = new List<Vector3>(wps);

        if (destinations != null && destinations.Length > 0)
        {
            list.Add(destinations[Random.Range(0, destinations.Length)].position);
        }

        return list.ToArray();
    }
}
