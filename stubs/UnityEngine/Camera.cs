// Stand-in for UnityEngine.Camera (perspective and orthographic projection between world, viewport and
// screen points), Screen and Input (one finger, set by the host side), Handheld and RenderSettings.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;
        public bool orthographic;
        public float orthographicSize = 5f;
        public float nearClipPlane = 0.3f;
        public Rect rect = new Rect(0f, 0f, 1f, 1f);

        public static Camera main
        {
            get
            {
                foreach (Component c in EngineHost.LiveComponents(typeof(Camera), false))
                    if (((Camera)c).enabled && c.gameObject.tag == "MainCamera") return (Camera)c;
                return null;
            }
        }

        public static Camera[] allCameras
        {
            get
            {
                var list = new List<Camera>();
                foreach (Component c in EngineHost.LiveComponents(typeof(Camera), false))
                    if (((Camera)c).enabled) list.Add((Camera)c);
                return list.ToArray();
            }
        }

        public float aspect { get { return Screen.width * rect.width / (Screen.height * rect.height); } }

        float TanHalf { get { return (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad); } }

        // Half extents of the view at distance z, in camera space.
        Vector2 Half(float z)
        {
            return orthographic ? new Vector2(orthographicSize * aspect, orthographicSize) : new Vector2(TanHalf * aspect * z, TanHalf * z);
        }

        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            Vector2 h = Half(position.z);
            var local = new Vector3((position.x * 2f - 1f) * h.x, (position.y * 2f - 1f) * h.y, position.z);
            return transform.position + transform.rotation * local;
        }

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            Vector2 h = Half(local.z);
            if (h.x == 0f || h.y == 0f) return new Vector3(0.5f, 0.5f, local.z);
            return new Vector3(local.x / h.x * 0.5f + 0.5f, local.y / h.y * 0.5f + 0.5f, local.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 v = WorldToViewportPoint(position);
            return new Vector3(Screen.width * (rect.x + v.x * rect.width), Screen.height * (rect.y + v.y * rect.height), v.z);
        }

        public Vector3 ScreenToViewportPoint(Vector3 position)
        {
            return new Vector3((position.x / Screen.width - rect.x) / rect.width, (position.y / Screen.height - rect.y) / rect.height, position.z);
        }

        public Ray ScreenPointToRay(Vector3 position)
        {
            Vector3 v = ScreenToViewportPoint(position);
            Vector3 near = ViewportToWorldPoint(new Vector3(v.x, v.y, nearClipPlane));
            Vector3 far = ViewportToWorldPoint(new Vector3(v.x, v.y, nearClipPlane + 1f));
            return new Ray(near, far - near);
        }
    }

    public enum TouchPhase
    {
        Began = 0,
        Moved = 1,
        Stationary = 2,
        Ended = 3,
        Canceled = 4
    }

    public struct Touch
    {
        public Vector2 position { get; internal set; }
        public Vector2 deltaPosition { get; internal set; }
        public TouchPhase phase { get; internal set; }
    }

    public static class Input
    {
        static Touch finger;
        static bool present;

        /// <summary>
        /// At most one touch exists here, the single finger the host side sets through Touch, Drag
        /// and Lift; Unity reports every finger on the screen.
        /// </summary>
        public static int touchCount { get { return present ? 1 : 0; } }

        public static Touch GetTouch(int index)
        {
            if (!present || index != 0) throw new ArgumentException("Index out of bounds.");
            return finger;
        }

        public static Touch[] touches { get { return present ? new[] { finger } : new Touch[0]; } }

        public static Vector3 mousePosition { get { return finger.position; } }

        internal static void Set(Vector2 position, TouchPhase phase)
        {
            finger.deltaPosition = present && phase != TouchPhase.Began ? position - finger.position : Vector2.zero;
            finger.position = position;
            finger.phase = phase;
            present = true;
        }

        internal static void EndFrame()
        {
            if (!present) return;
            if (finger.phase == TouchPhase.Ended) present = false;
            else finger.phase = TouchPhase.Stationary;
            finger.deltaPosition = Vector2.zero;
        }

        internal static void Reset() { present = false; finger = default(Touch); }
    }

    public static class Screen
    {
        /// <summary>
        /// These are fixed sizes that any code can overwrite. In Unity, Screen.width and
        /// Screen.height are read-only and report the real screen or window.
        /// </summary>
        public static int width = 1136;
        public static int height = 640;
        public static int sleepTimeout { get; set; }
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
    }

    public static class Handheld
    {
        /// <summary>
        /// This does nothing in the stub, unlike Unity, which vibrates a device that supports it.
        /// </summary>
        public static void Vibrate() { }
    }

    public static class RenderSettings
    {
        public static Material skybox { get; set; }
    }
}
