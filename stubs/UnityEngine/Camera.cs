// Stand-in for the Unity engine (not Unity's code): the camera's projection (no rendering) and the input the host feeds in.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;
        public bool orthographic;
        public float orthographicSize = 5f;
        public float nearClipPlane = 0.3f;
        public float farClipPlane = 1000f;

        /// <summary>
        /// aspect is read-only here and always follows Screen; Unity's can be set.
        /// </summary>
        public float aspect { get { return (float)Screen.width / Screen.height; } }
        public int pixelWidth { get { return Screen.width; } }
        public int pixelHeight { get { return Screen.height; } }

        public static Camera main
        {
            get
            {
                foreach (Component c in Host.Components())
                {
                    if (c is Camera cam && !c.isDestroyed && cam.enabled && cam.gameObject.activeInHierarchy && cam.CompareTag("MainCamera")) return cam;
                }
                return null;
            }
        }

        // half extents of the view at the given distance in front of the camera
        Vector2 HalfExtents(float distance)
        {
            float half = orthographic ? orthographicSize : Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad) * distance;
            return new Vector2(half * aspect, half);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Vector2 half = HalfExtents(position.z);
            var local = new Vector3((position.x / Screen.width * 2f - 1f) * half.x, (position.y / Screen.height * 2f - 1f) * half.y, position.z);
            return transform.position + transform.rotation * local;
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            Vector2 half = HalfExtents(local.z);
            return new Vector3((local.x / half.x + 1f) * 0.5f * Screen.width, (local.y / half.y + 1f) * 0.5f * Screen.height, local.z);
        }

        public Ray ScreenPointToRay(Vector3 position)
        {
            Vector3 near = ScreenToWorldPoint(new Vector3(position.x, position.y, nearClipPlane));
            return new Ray(near, orthographic ? transform.forward : near - transform.position);
        }
    }

    public static class GeometryUtility
    {
        /// <summary>The camera's six planes, left, right, bottom, top, near, far, normals pointing inward.</summary>
        public static Plane[] CalculateFrustumPlanes(Camera camera)
        {
            float n = camera.nearClipPlane, f = camera.farClipPlane;
            float w = Screen.width, h = Screen.height;
            Vector3 nbl = camera.ScreenToWorldPoint(new Vector3(0, 0, n)), ntl = camera.ScreenToWorldPoint(new Vector3(0, h, n));
            Vector3 ntr = camera.ScreenToWorldPoint(new Vector3(w, h, n)), nbr = camera.ScreenToWorldPoint(new Vector3(w, 0, n));
            Vector3 fbl = camera.ScreenToWorldPoint(new Vector3(0, 0, f)), ftl = camera.ScreenToWorldPoint(new Vector3(0, h, f));
            Vector3 ftr = camera.ScreenToWorldPoint(new Vector3(w, h, f)), fbr = camera.ScreenToWorldPoint(new Vector3(w, 0, f));
            Vector3 inside = (nbl + ntr + fbl + ftr) / 4f;
            return new[]
            {
                Inward(nbl, ntl, fbl, inside), Inward(nbr, ntr, fbr, inside),
                Inward(nbl, nbr, fbl, inside), Inward(ntl, ntr, ftl, inside),
                Inward(nbl, ntl, nbr, inside), Inward(fbl, ftl, fbr, inside),
            };
        }

        static Plane Inward(Vector3 a, Vector3 b, Vector3 c, Vector3 inside)
        {
            var plane = new Plane(a, b, c);
            return plane.GetDistanceToPoint(inside) < 0f ? new Plane(-plane.normal, a) : plane;
        }
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public int fingerId;
        public Vector2 position;
        public Vector2 deltaPosition;
        public TouchPhase phase;
    }

    /// <summary>
    /// Holds only some of Unity's key codes.
    /// </summary>
    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Keypad0 = 256, Keypad1, Keypad2, Keypad3, Keypad4, Keypad5, Keypad6, Keypad7, Keypad8, Keypad9,
        KeypadPeriod, KeypadDivide, KeypadMultiply, KeypadMinus, KeypadPlus, KeypadEnter,
        UpArrow = 273, DownArrow, RightArrow, LeftArrow,
        Mouse0 = 323, Mouse1, Mouse2,
    }

    /// <summary>Reads what the host says the player does (Host.PressMouse, Host.PressKey, ...); a press or
    /// release counts as "down" / "up" for the frame that follows it.</summary>
    public static class Input
    {
        static readonly bool[] buttons = new bool[3];
        static readonly HashSet<int> buttonsDown = new HashSet<int>(), buttonsUp = new HashSet<int>();
        static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>(), keysDown = new HashSet<KeyCode>(), keysUp = new HashSet<KeyCode>();

        /// <summary>
        /// mousePosition, acceleration and touches are writable fields here; in Unity they are
        /// read-only properties.
        /// </summary>
        public static Vector3 mousePosition;
        public static Vector3 acceleration;
        public static Touch[] touches = new Touch[0];

        public static int touchCount { get { return touches.Length; } }
        public static Touch GetTouch(int index) { return touches[index]; }

        public static bool GetMouseButton(int button) { return buttons[button]; }
        public static bool GetMouseButtonDown(int button) { return buttonsDown.Contains(button); }
        public static bool GetMouseButtonUp(int button) { return buttonsUp.Contains(button); }
        public static bool GetKey(KeyCode key) { return keys.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return keysUp.Contains(key); }

        internal static void SetButton(int button, bool down)
        {
            if (buttons[button] == down) return;
            buttons[button] = down;
            (down ? buttonsDown : buttonsUp).Add(button);
        }

        internal static void SetKey(KeyCode key, bool down)
        {
            if (down ? !keys.Add(key) : !keys.Remove(key)) return;
            (down ? keysDown : keysUp).Add(key);
        }

        internal static void EndFrame()
        {
            buttonsDown.Clear();
            buttonsUp.Clear();
            keysDown.Clear();
            keysUp.Clear();
        }

        internal static void Clear()
        {
            EndFrame();
            keys.Clear();
            System.Array.Clear(buttons, 0, buttons.Length);
            mousePosition = Vector3.zero;
            acceleration = Vector3.zero;
            touches = new Touch[0];
        }
    }
}
