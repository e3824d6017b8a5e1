/*
 * Gives the world-space edges of the main camera's view. Top and Bottom come from the camera's
 * height, depth and pitch together with half the vertical field of view. Left and Right come from
 * projecting the screen's mid-height left and right edges. The static fields read Camera.main when
 * the class is first used. Initialize reads them again and sets the probe depth to the camera's
 * distance from z = 0, so the projected points land on that plane.
 */
using UnityEngine;

namespace Utility
{
    static class CameraUtilities
    {
        static private float _fov = Camera.main.fieldOfView;
        static private float _half_fov = 0.5f * Camera.main.fieldOfView;
        static private Camera _camera = Camera.main;
        static public Transform _transform = Camera.main.transform;
        /// <summary>
        /// Until Initialize runs, the probes have z 0, so Left and Right are projected at zero
        /// depth from the camera rather than onto the z = 0 plane.
        /// </summary>
        static private Vector3 rightProbe = new Vector3(Screen.width, Screen.height * 0.5f, 0f);
        static private Vector3 leftProbe = new Vector3(0f, Screen.height * 0.5f, 0f);

        public static void Initialize()
        {
            _camera = Camera.main;
            _transform = Camera.main.transform;
            _fov = _camera.fieldOfView;
            _half_fov = _fov * 0.5f;
            rightProbe = new Vector3(Screen.width, Screen.height * 0.5f, Mathf.Abs(_transform.position.z));
            leftProbe = new Vector3(0f, Screen.height * 0.5f, Mathf.Abs(_transform.position.z));
        }

        public static float Top
        {
            get
            {
                // Worked example: camera at y 0, z -10, pitch 0 and fov 60 gives tan(-30°) =
                // -0.577, so Top = 5.77 and Bottom (below) = -5.77. These signs rely on the camera
                // sitting at negative z.
                return _transform.position.y + _transform.position.z * Mathf.Tan((_transform.rotation.eulerAngles.x - _half_fov) * Mathf.Deg2Rad);
            }
        }

        public static float Bottom
        {
            get
            {
                return _transform.position.y + _transform.position.z * Mathf.Tan((_transform.rotation.eulerAngles.x + _half_fov) * Mathf.Deg2Rad);
            }
        }

        public static float Left
        {
            get
            {
                // The x of the screen's left edge, projected at the probe depth.
                return _camera.ScreenToWorldPoint(leftProbe).x;
            }
        }

        public static float Right
        {
            get
            {
                return _camera.ScreenToWorldPoint(rightProbe).x;
            }
        }
    }
}
