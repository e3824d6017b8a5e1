/*
 * Small geometry helpers: rotating a 2D point by a number of degrees about an origin, and finding
 * the line where a plane crosses z = 0.
 */
using UnityEngine;

namespace Utility
{
    public static class Math
    {
        public static Vector2 RotateAround(Vector2 point, float theta, Vector2 origin)
        {
            // About the zero origin the point is rotated directly. Example: (1,0) turned by 90
            // gives (0,1).
            if (Vector2.zero == origin)
            {
                float c = Mathf.Cos(Mathf.Deg2Rad * theta);
                float s = Mathf.Sin(Mathf.Deg2Rad * theta);
                return new Vector2
                (
                    c * point.x - s * point.y,
                    s * point.x + c * point.y
                );
            }
            else
            {
                // For any other origin, the point is shifted so the origin sits at zero, rotated,
                // then shifted back.
                Vector2 p = point - origin;
                return RotateAround(p, theta, Vector2.zero) + origin;
            }
        }

        public struct Line
        {
            public Vector3 direction;
            public Vector3 point;

            public Vector3 Evaluate(float t)
            {
                return point + t * direction;
            }
        }

        /// <summary>
        /// Solves normal.x·x + normal.y·y + distance = 0 at z = 0. The direction (b, -a) is
        /// perpendicular to the normal, and the point is taken at x = 0. If normal.y is 0, that
        /// point is not finite.
        /// </summary>
        public static Line PlaneIntersectXY(Plane p1)
        {
            Line result;
            result = new Line();
            float a = p1.normal.x;
            float b = p1.normal.y;
            float c = p1.distance;

            result.direction = new Vector3(b, -a, 0.0f);
            result.point = new Vector3(0, -c / b, 0.0f);

            return result;
        }
    }
}
