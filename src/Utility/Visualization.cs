/*
 * Draws a circle in the plane through center parallel to XY, as segmentCount debug line segments
 * that last one frame.
 */
using UnityEngine;

namespace Utility
{
    public static class Visualization
    {
        public static void DrawCircle(Vector3 center, float radius, int segmentCount, Color color)
        {
            float z = 0.0f;
            // Example: segmentCount 4 gives steps of π/2, drawing a square through (r,0), (0,r),
            // (-r,0) and (0,-r) around the center. A count of 0 draws nothing.
            float deltaAngle = 2 * Mathf.PI / segmentCount;

            for (int i = 0; i < segmentCount; ++i)
            {
                float start = i * deltaAngle;
                float end = (i + 1) * deltaAngle;
                Debug.DrawLine(center + radius * new Vector3(Mathf.Cos(start), Mathf.Sin(start), z),
                    center + radius * new Vector3(Mathf.Cos(end), Mathf.Sin(end), z), color);
            }
        }
    }
}
