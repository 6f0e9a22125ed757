// Small working replacement for SplineTrailRenderer and its CatmullRomSpline, not the original; written from the game's calls.
// The trail adds a knot at its transform's position each time it has moved segmentLength since
// the last one, and the spline runs a Catmull-Rom curve through the knots. Each segment is
// sampled at 10 steps (11 sub-knots, as the game's Knot keeps), and distances along the curve
// are measured over those samples. Nothing is drawn; maxLength is how much of the newest end of
// the trail would be drawn, and the spline itself keeps every knot, so distances from its
// start stay put.
using System.Collections.Generic;
using UnityEngine;

public class SplineTrailRenderer : MonoBehaviour
{
    public CatmullRomSpline spline = new CatmullRomSpline();
    /// <summary>Length of the newest part of the trail that is drawn.</summary>
    public float maxLength = 50f;
    /// <summary>Distance the transform moves before a new knot is added.</summary>
    public float segmentLength = 0.2f;

    void Awake()
    {
        // Each trail, clones included, records its own spline.
        spline = new CatmullRomSpline();
    }

    void Start()
    {
        spline.AddKnot(transform.position);
    }

    void Update()
    {
        Vector3 position = transform.position;
        if (spline.knots.Count == 0 || Vector3.Distance(spline.knots[spline.knots.Count - 1], position) >= segmentLength)
        {
            spline.AddKnot(position);
        }
    }
}

public class CatmullRomSpline
{
    /// <summary>A sample along a segment: its distance from the spline's start, position and unit tangent.</summary>
    public struct SubKnot
    {
        public float distanceFromStart;
        public Vector3 position;
        public Vector3 tangent;
    }

    public const int Subdivisions = 10;

    /// <summary>The points the curve passes through, oldest first.</summary>
    public List<Vector3> knots = new List<Vector3>();

    List<SubKnot> samples = new List<SubKnot>();
    int sampledSegments;

    public void AddKnot(Vector3 position)
    {
        knots.Add(position);
        // The last segment's far control point changes, so it is sampled again.
        sampledSegments = System.Math.Max(0, System.Math.Min(sampledSegments, knots.Count - 3));
    }

    public int NbSegments
    {
        get { return System.Math.Max(0, knots.Count - 1); }
    }

    /// <summary>Length of the curve from the first knot to the last.</summary>
    public float Length()
    {
        Sample();
        return samples.Count == 0 ? 0f : samples[samples.Count - 1].distanceFromStart;
    }

    public Vector3 FindPositionFromDistance(float distance)
    {
        if (knots.Count == 1)
        {
            return knots[0];
        }
        SubKnot a, b;
        float f;
        if (!Find(distance, out a, out b, out f))
        {
            return Vector3.zero;
        }
        return a.position + (b.position - a.position) * f;
    }

    /// <summary>Unit tangent at that distance, or Vector3.zero while the spline has no segment.</summary>
    public Vector3 FindTangentFromDistance(float distance)
    {
        SubKnot a, b;
        float f;
        if (!Find(distance, out a, out b, out f))
        {
            return Vector3.zero;
        }
        return (a.tangent + (b.tangent - a.tangent) * f).normalized;
    }

    /// <summary>Point on segment i (from knot i to knot i+1) at t in 0..1.</summary>
    public Vector3 GetPosition(int segment, float t)
    {
        Vector3 p0, p1, p2, p3;
        ControlPoints(segment, out p0, out p1, out p2, out p3);
        float t2 = t * t;
        float t3 = t2 * t;
        return 0.5f * (2f * p1 + (p2 - p0) * t + (2f * p0 - 5f * p1 + 4f * p2 - p3) * t2 + (3f * p1 - p0 - 3f * p2 + p3) * t3);
    }

    /// <summary>Derivative of segment i at t in 0..1 (not normalized).</summary>
    public Vector3 GetTangent(int segment, float t)
    {
        Vector3 p0, p1, p2, p3;
        ControlPoints(segment, out p0, out p1, out p2, out p3);
        return 0.5f * ((p2 - p0) + 2f * (2f * p0 - 5f * p1 + 4f * p2 - p3) * t + 3f * (3f * p1 - p0 - 3f * p2 + p3) * t * t);
    }

    void ControlPoints(int segment, out Vector3 p0, out Vector3 p1, out Vector3 p2, out Vector3 p3)
    {
        p1 = knots[segment];
        p2 = knots[segment + 1];
        // At the ends the missing neighbour is mirrored, so the curve starts and ends straight.
        p0 = segment > 0 ? knots[segment - 1] : 2f * p1 - p2;
        p3 = segment + 2 < knots.Count ? knots[segment + 2] : 2f * p2 - p1;
    }

    /// <summary>Samples the segments not yet sampled, Subdivisions + 1 sub-knots each.</summary>
    void Sample()
    {
        if (sampledSegments >= NbSegments)
        {
            return;
        }
        // Drop the samples of segments to redo; keep the first sample of the first one as the join.
        int keep = sampledSegments * Subdivisions + (sampledSegments > 0 ? 1 : 0);
        if (samples.Count > keep)
        {
            samples.RemoveRange(keep, samples.Count - keep);
        }
        for (int segment = sampledSegments; segment < NbSegments; segment++)
        {
            for (int step = samples.Count == 0 ? 0 : 1; step <= Subdivisions; step++)
            {
                float t = (float)step / Subdivisions;
                SubKnot sub = new SubKnot();
                sub.position = GetPosition(segment, t);
                sub.tangent = GetTangent(segment, t).normalized;
                sub.distanceFromStart = samples.Count == 0 ? 0f : samples[samples.Count - 1].distanceFromStart + Vector3.Distance(samples[samples.Count - 1].position, sub.position);
                samples.Add(sub);
            }
        }
        sampledSegments = NbSegments;
    }

    /// <summary>The two samples around distance (clamped to the curve) and how far between them it lies.</summary>
    bool Find(float distance, out SubKnot a, out SubKnot b, out float f)
    {
        Sample();
        a = b = new SubKnot();
        f = 0f;
        if (samples.Count < 2)
        {
            return false;
        }
        distance = Mathf.Clamp(distance, 0f, samples[samples.Count - 1].distanceFromStart);
        int low = 0;
        int high = samples.Count - 1;
        while (high - low > 1)
        {
            int mid = (low + high) / 2;
            if (samples[mid].distanceFromStart <= distance)
            {
                low = mid;
            }
            else
            {
                high = mid;
            }
        }
        a = samples[low];
        b = samples[high];
        float span = b.distanceFromStart - a.distanceFromStart;
        f = span > 0f ? (distance - a.distanceFromStart) / span : 0f;
        return true;
    }
}
