// Stand-in for DOTween's path: a polyline (straight, or sampled from a Catmull-Rom curve) walked by length.
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening.Plugins.Core.PathCore
{
    internal class Path
    {
        const int CurveSamples = 10; // points per Catmull-Rom segment

        internal readonly PathMode mode;
        internal readonly float length;
        readonly List<Vector3> points;

        // The path runs from start through every waypoint.
        internal Path(PathType type, PathMode mode, Vector3 start, Vector3[] waypoints)
        {
            this.mode = mode;
            var nodes = new List<Vector3> { start };
            nodes.AddRange(waypoints);
            points = type == PathType.CatmullRom ? SampleCurve(nodes) : nodes;
            for (int i = 1; i < points.Count; i++)
            {
                length += Vector3.Distance(points[i - 1], points[i]);
            }
        }

        // The point at the given fraction (0..1) of the path's length.
        internal Vector3 GetPoint(float fraction)
        {
            float remaining = Mathf.Clamp01(fraction) * length;
            for (int i = 1; i < points.Count; i++)
            {
                float segment = Vector3.Distance(points[i - 1], points[i]);
                if (segment > 0f && remaining <= segment)
                {
                    return points[i - 1] + (points[i] - points[i - 1]) * (remaining / segment);
                }
                remaining -= segment;
            }
            return points[points.Count - 1];
        }

        // A Catmull-Rom curve through the nodes, the end nodes doubled as their own neighbours.
        static List<Vector3> SampleCurve(List<Vector3> nodes)
        {
            var samples = new List<Vector3> { nodes[0] };
            for (int i = 0; i < nodes.Count - 1; i++)
            {
                Vector3 p0 = nodes[Mathf.Max(i - 1, 0)];
                Vector3 p1 = nodes[i];
                Vector3 p2 = nodes[i + 1];
                Vector3 p3 = nodes[Mathf.Min(i + 2, nodes.Count - 1)];
                for (int s = 1; s <= CurveSamples; s++)
                {
                    samples.Add(CatmullRom(p0, p1, p2, p3, s / (float)CurveSamples));
                }
            }
            return samples;
        }

        static Vector3 CatmullRom(Vector3 p0, Vector3 p1, Vector3 p2, Vector3 p3, float t)
        {
            float t2 = t * t;
            float t3 = t2 * t;
            return 0.5f * (2f * p1 + (p2 - p0) * t + (2f * p0 - 5f * p1 + 4f * p2 - p3) * t2 + (3f * p1 - p0 - 3f * p2 + p3) * t3);
        }
    }
}
