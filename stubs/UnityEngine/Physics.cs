// Stand-in for the Unity engine (not Unity's code): no physics engine, only the rules the game relies on:
// 2D trigger enter/exit between overlapping boxes (with the layer matrix), Rigidbody2D velocity, and 3D
// ray casts against box colliders (also used to send OnMouseDown / OnMouseUp).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Collider2D : Behaviour
    {
        public Vector2 offset;
        public bool isTrigger;

        internal virtual Rect WorldBox() { return new Rect(transform.position.x, transform.position.y, 0f, 0f); }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;

        /// <summary>
        /// A rotated box is widened to the axis-aligned rectangle around its four corners, so it
        /// overlaps more than in Unity, which tests the turned shape itself.
        /// </summary>
        internal override Rect WorldBox()
        {
            float minX = float.MaxValue, minY = float.MaxValue, maxX = float.MinValue, maxY = float.MinValue;
            for (int i = 0; i < 4; i++)
            {
                var corner = new Vector3(offset.x + size.x * ((i & 1) == 0 ? -0.5f : 0.5f), offset.y + size.y * ((i & 2) == 0 ? -0.5f : 0.5f), 0f);
                Vector3 p = transform.TransformPoint(corner);
                minX = Math.Min(minX, p.x);
                minY = Math.Min(minY, p.y);
                maxX = Math.Max(maxX, p.x);
                maxY = Math.Max(maxY, p.y);
            }
            return new Rect(minX, minY, maxX - minX, maxY - minY);
        }
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public bool isKinematic;
    }

    public static class Physics2D
    {
        static readonly bool[,] ignored = new bool[32, 32];
        static readonly HashSet<long> contacts = new HashSet<long>();
        static readonly Dictionary<int, Collider2D> byId = new Dictionary<int, Collider2D>();

        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true)
        {
            ignored[layer1, layer2] = ignore;
            ignored[layer2, layer1] = ignore;
        }

        public static bool GetIgnoreLayerCollision(int layer1, int layer2) { return ignored[layer1, layer2]; }

        internal static void ResetMatrix()
        {
            Array.Clear(ignored, 0, ignored.Length);
            contacts.Clear();
            byId.Clear();
        }

        static bool Live(Collider2D c) { return c && c.enabled && c.gameObject.activeInHierarchy; }

        internal static void Simulate(float step)
        {
            var all = Host.Components();
            foreach (Component c in all)
            {
                if (c is Rigidbody2D body && !c.isDestroyed && body.gameObject.activeInHierarchy)
                {
                    // Bodies only move by their velocity: there is no gravity and no push-back
                    // between colliders, unlike Unity, where a dynamic Rigidbody2D also falls by
                    // its gravity scale and solid colliders stop each other.
                    body.transform.position += (Vector3)(body.velocity * step);
                }
            }

            var colliders = new List<Collider2D>();
            var boxes = new List<Rect>();
            foreach (Component c in all)
            {
                if (c is Collider2D col && Live(col))
                {
                    colliders.Add(col);
                    boxes.Add(col.WorldBox());
                    byId[col.GetInstanceID()] = col;
                }
            }

            var now = new HashSet<long>();
            var entered = new List<long>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider2D a = colliders[i], b = colliders[j];
                    // isTrigger and Rigidbody2D are not checked, so any two overlapping boxes on
                    // different objects get trigger messages, while Unity needs a trigger and a
                    // Rigidbody2D in the pair; OnTriggerStay2D is never sent here.
                    if (a.gameObject == b.gameObject || ignored[a.gameObject.layer, b.gameObject.layer]) continue;
                    Rect ra = boxes[i], rb = boxes[j];
                    if (ra.xMin <= rb.xMax && rb.xMin <= ra.xMax && ra.yMin <= rb.yMax && rb.yMin <= ra.yMax)
                    {
                        long key = Key(a, b);
                        now.Add(key);
                        if (!contacts.Contains(key)) entered.Add(key);
                    }
                }
            }

            var exited = new List<long>();
            foreach (long key in contacts)
            {
                if (!now.Contains(key)) exited.Add(key);
            }
            contacts.Clear();
            contacts.UnionWith(now);

            foreach (long key in entered) Notify(key, "OnTriggerEnter2D");
            foreach (long key in exited) Notify(key, "OnTriggerExit2D");
        }

        static long Key(Collider2D a, Collider2D b)
        {
            long x = a.GetInstanceID(), y = b.GetInstanceID();
            return x < y ? (x << 32) | y : (y << 32) | x;
        }

        static void Notify(long key, string message)
        {
            Collider2D a = byId[(int)(key >> 32)], b = byId[(int)(key & 0xffffffff)];
            // a pair whose collider was disabled, deactivated or destroyed is dropped without a message
            if (!Live(a) || !Live(b)) return;
            Host.SendToAll(a.gameObject, message, b);
            if (Live(a) && Live(b)) Host.SendToAll(b.gameObject, message, a);
        }
    }

    public class Collider : Component
    {
        public bool enabled = true;

        /// <summary>
        /// A collider that does not override this is never hit by a ray, whereas Unity casts
        /// against every collider shape.
        /// </summary>
        internal virtual bool Raycast(Ray ray, out float distance)
        {
            distance = 0f;
            return false;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        internal override bool Raycast(Ray ray, out float distance)
        {
            distance = 0f;
            Vector3 scale = transform.lossyScale;
            Quaternion inverse = Quaternion.Inverse(transform.rotation);
            Vector3 o = inverse * (ray.origin - transform.position);
            Vector3 d = inverse * ray.direction;
            o = new Vector3(o.x / scale.x, o.y / scale.y, o.z / scale.z);
            d = new Vector3(d.x / scale.x, d.y / scale.y, d.z / scale.z);
            float near = float.MinValue, far = float.MaxValue;
            for (int i = 0; i < 3; i++)
            {
                float min = center[i] - size[i] / 2f, max = center[i] + size[i] / 2f;
                if (Math.Abs(d[i]) < 1e-9f)
                {
                    if (o[i] < min || o[i] > max) return false;
                    continue;
                }
                float t1 = (min - o[i]) / d[i], t2 = (max - o[i]) / d[i];
                near = Math.Max(near, Math.Min(t1, t2));
                far = Math.Min(far, Math.Max(t1, t2));
            }
            // as Unity's, the ray does not hit a box it starts inside
            if (near > far || near < 0f) return false;
            distance = near;
            return true;
        }
    }

    public struct RaycastHit
    {
        public Collider collider;
        public Vector3 point;
        public float distance;
        public Transform transform { get { return collider != null ? collider.transform : null; } }
    }

    public static class Physics
    {
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity)
        {
            hitInfo = new RaycastHit { distance = float.PositiveInfinity };
            // No layer is filtered, unlike Unity, whose default mask skips the Ignore Raycast
            // layer.
            foreach (Component c in Host.Components())
            {
                var col = c as Collider;
                float distance;
                if (col != null && col.enabled && !c.isDestroyed && col.gameObject.activeInHierarchy
                    && col.Raycast(ray, out distance) && distance <= maxDistance && distance < hitInfo.distance)
                {
                    hitInfo = new RaycastHit { collider = col, distance = distance, point = ray.GetPoint(distance) };
                }
            }
            return hitInfo.collider != null;
        }

        /// <summary>The object under the pointer, for OnMouseDown / OnMouseUp: the nearest 3D box the ray
        /// meets, or a 2D box that holds the point where the ray crosses its plane.</summary>
        internal static GameObject PickForMouse(Vector3 screenPosition)
        {
            Camera camera = Camera.main;
            if (camera == null) return null;
            Ray ray = camera.ScreenPointToRay(screenPosition);
            RaycastHit hit;
            float best = Raycast(ray, out hit) ? hit.distance : float.PositiveInfinity;
            GameObject target = hit.collider != null ? hit.collider.gameObject : null;
            foreach (Component c in Host.Components())
            {
                var col = c as Collider2D;
                if (col == null || c.isDestroyed || !col.enabled || !col.gameObject.activeInHierarchy || Math.Abs(ray.direction.z) < 1e-6f) continue;
                float t = (col.transform.position.z - ray.origin.z) / ray.direction.z;
                if (t < 0f || t >= best) continue;
                Rect box = col.WorldBox();
                Vector3 p = ray.GetPoint(t);
                if (p.x >= box.xMin && p.x <= box.xMax && p.y >= box.yMin && p.y <= box.yMax)
                {
                    best = t;
                    target = col.gameObject;
                }
            }
            return target;
        }
    }
}
