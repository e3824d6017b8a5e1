/*
 * Base path provider. By default it uses its children's world positions as the path nodes and
 * draws them as a polyline gizmo in LineColor. Subclasses also fill tangents, forces and lengths
 * and may override the accessors.
 */
using UnityEngine;
using System.Collections.Generic;

public class PatternDisplay : MonoBehaviour 
{
    public Color LineColor = Color.green;
    protected int nodesCount = 0;

    // Control points
    private List<Transform> children;

    // Nodes of the generated pattern
    protected List<Vector3> nodes;
    protected List<Vector3> tangents;
    protected List<Vector3> forces;
    protected List<float> lengths;

    /// <summary>
    /// Only nodes is filled here; tangents, forces and lengths stay null unless a subclass sets
    /// them.
    /// </summary>
    protected virtual void Awake()
    {
        nodes = new List<Vector3>();
        LoadNodes();
    }

    protected virtual void OnDrawGizmos()
    {
        // A fresh list is needed because LoadNodes appends. Without it, every gizmo repaint would
        // add the children again.
        nodes = new List<Vector3>();
        LoadNodes();

        // Fewer than two nodes draws nothing.
        if (nodesCount >= 2)
        {
            Gizmos.color = LineColor;

            for (int i = 1; i < nodesCount; ++i)
            {
                Gizmos.DrawLine(nodes[i - 1], nodes[i]);
            }
        }
    }

    private void LoadNodes()
    {
        nodesCount = transform.childCount;
        for (int i = 0; i < nodesCount; ++i)
        {
            nodes.Add(transform.GetChild(i).position);
        }
    }

    // Default implementation
    public virtual List<Vector3> Nodes()
    {
        return nodes;
    }

    //Default implementation
    public virtual List<Vector3> Tangents()
    {
        return tangents;
    }

    public virtual List<Vector3> Forces()
    {
        return forces;
    }

    public virtual List<float> Lengths()
    {
        return lengths;
    }
}
