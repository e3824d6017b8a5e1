/*
 * Builds a smooth path from its child transforms. Each child is a control point whose first child
 * is its handle, and one cubic Bézier segment is sampled between every consecutive pair. Awake
 * fills the lists inherited from PatternDisplay: segmentCount nodes per segment, each with a
 * tangent, a second-derivative force and its distance from the previous node. It then turns the
 * forces into unit normals and scales them down around points where they flip direction. Followers
 * read these lists through Nodes, Tangents, Forces and Lengths.
 */
using System.Collections.Generic;
using UnityEngine;

public class CubicBezier : PatternDisplay 
{
    // P0 and P3 are fixed nodes

    private Transform[] controlPoints;
    private Transform[] handlePoints;

    public int segmentCount = 100;
    public bool renderHandles = true;
    public bool renderTangents = true;
    public bool normalizeTangents = true;
    public bool doesRenderCurve = true;
    private float tangentLength = 9;

    /// <summary>
    /// Does not call the base Awake, so the nodes are the sampled curve rather than the raw child
    /// positions. The order of the calls matters because SmoothenForces needs the tangents and
    /// forces.
    /// </summary>
    protected override void Awake()
    {
        InitializeControlPoints();
        PopulateNodesLinear();
        SmoothenForces();
    }

    private void PopulateNodesLinear()
    {
        nodes = new List<Vector3>();
        tangents = new List<Vector3>();
        forces = new List<Vector3>();
        lengths = new List<float>();

        Vector3 P0 = Vector3.zero;
        Vector3 P1 = Vector3.zero;
        Vector3 P2 = Vector3.zero;
        Vector3 P3 = Vector3.zero;

        int index = 0;
        // There are childCount - 1 segments, so at least two control points are needed for the
        // end-of-path lines below.
        for (int i = 0; i < transform.childCount - 1; ++i)
        {
            P0 = controlPoints[i].position;
            // P1 is the handle mirrored through P0, so the same handle shapes both sides of a
            // joint and keeps it smooth. Example: P0 (0,0) with handle (-1,2) gives P1 (1,-2).
            P1 = 2 * P0 - handlePoints[i].position;
            // The next control point's own handle is P2.
            P2 = handlePoints[i + 1].position;
            P3 = controlPoints[i + 1].position;

            // t runs from 0 to (n-1)/n, so a segment's end is not added twice; the next segment's
            // t = 0 supplies it. With segmentCount 100, t goes 0, 0.01, …, 0.99.
            for (int j = 0; j < segmentCount; ++j)
            {
                nodes.Add(CubicBezierCurve(P0, P1, P2, P3, (float)j / segmentCount));

                // Calculate tangent and append
                Vector3 tangent = CubicBezierTangent(P0, P1, P2, P3, (float)j / segmentCount);
                if (normalizeTangents) tangent.Normalize();

                tangents.Add(tangent);

                // Calculate force and append
                Vector3 force = CubicBezierForce(P0, P1, P2, P3, (float)j / segmentCount);
                forces.Add(force);

                // lengths[k] is the distance from node k-1 to node k, and the first entry is 0, so
                // lengths lines up with nodes by index.
                if (index > 0)
                    lengths.Add((nodes[index] - nodes[index - 1]).magnitude);
                else
                    lengths.Add(0);

                ++index;
            }
        }

        // Adds the final endpoint. Forces gets no matching entry, so forces ends up one shorter
        // than nodes and tangents.
        nodes.Add(controlPoints[controlPoints.Length - 1].transform.position);
        lengths.Add((nodes[nodes.Count - 1] - nodes[nodes.Count - 2]).magnitude);

        // The end tangent at t = 1 uses the last segment's P0..P3, which are still held in the
        // loop variables.
        if (normalizeTangents) tangents.Add(CubicBezierTangent(P0, P1, P2, P3, 1).normalized);
        else tangents.Add(CubicBezierTangent(P0, P1, P2, P3, 1));
    }

    private void PopulateNodesGeometric()
    {

    }

    private void SmoothenForces()
    {
        // Removes each force's component along the tangent and normalizes what is left, giving the
        // unit normal. On a straight stretch the remainder is zero and stays zero.
        for (int i = 0; i < forces.Count; ++i)
            forces[i] = (forces[i] - Vector3.Dot(tangents[i], forces[i])/tangents[i].magnitude * tangents[i].normalized).normalized;

        // Where consecutive normals point opposite ways (dot < 0), the five forces up to i and the
        // five after it are scaled by (j+1)/6. This ramps them from 1/6 next to the flip up to 5/6
        // five steps away. The index bounds keep i-4 and i+5 inside the list.
        int smoothRange = 5;
        float intervalFactor = 1.0f / (smoothRange + 1);
        if (segmentCount > smoothRange)
            for (int i = 0; i < forces.Count; ++i)
                if (i >= smoothRange - 1 && i < forces.Count - smoothRange - 1
                    && Vector3.Dot(forces[i], forces[i + 1]) < 0)
                    for (int j = 0; j < smoothRange; ++j)
                    {
                        forces[i - j] *= (intervalFactor * (j + 1));
                        forces[i + (j + 1)] *= (intervalFactor * (j + 1));
                    }
    }

    /// <summary>
    /// Every control point must have at least one child, because GetChild(0) is taken as its
    /// handle.
    /// </summary>
    private void InitializeControlPoints()
    {
        controlPoints = new Transform[transform.childCount];
        handlePoints = new Transform[transform.childCount];

        for (int i = 0; i < transform.childCount; ++i)
        {
            controlPoints[i] = transform.GetChild(i);
            handlePoints[i] = controlPoints[i].transform.GetChild(0);
        }
    }

    /// <summary>
    /// Bernstein form of the cubic: t = 0 gives P0 and t = 1 gives P3.
    /// </summary>
    private Vector3 CubicBezierCurve(Vector3 P0, Vector3 P1, Vector3 P2, Vector3 P3, float t)
    {
        float tCompliment = 1 - t;
        float tCompliment2 = tCompliment * tCompliment;
        float tCompliment3 = tCompliment2 * tCompliment;
        float t2 = t * t;
        float t3 = t2 * t;
        return tCompliment3 * P0 + 3 * tCompliment2 * t * P1 + 3 * tCompliment * t2 * P2 + t3 * P3;
    }

    /// <summary>
    /// First derivative of the cubic; at t = 0 it equals 3(P1 - P0).
    /// </summary>
    private Vector3 CubicBezierTangent(Vector3 P0, Vector3 P1, Vector3 P2, Vector3 P3, float t)
    {
        float tCompliment = 1 - t;
        float tCompliment2 = tCompliment * tCompliment;
        float t2 = t * t;

        return -3 * tCompliment2 * P0
            + (9 * t2 - 12 * t + 3) * P1
            + (-9 * t2 + 6 * t) * P2
            + 3 * t2 * P3;
    }

    /// <summary>
    /// Second derivative of the cubic, 6((1-t)(P0 - 2P1 + P2) + t(P1 - 2P2 + P3)), expanded.
    /// </summary>
    private Vector3 CubicBezierForce(Vector3 P0, Vector3 P1, Vector3 P2, Vector3 P3, float t)
    {
        return 6 * ((1 - t) * P0 + (3 * t - 2) * P1 + (-3 * t + 1) * P2 + t * P3);
    }

    private Vector3 QuadraticBezierCurve(Vector3 P0, Vector3 P1, Vector3 P2, float t)
    {
        float tCompliment = 1 - t;
        float tCompliment2 = tCompliment * tCompliment;
        float t2 = t * t;
        return tCompliment2 * P0 + 2 * tCompliment * t * P1 + t2 * P2;
    }

    public override List<Vector3> Nodes()
    {
        return nodes;
    }

    public override List<Vector3> Tangents()
    {
        return tangents;
    }
}
