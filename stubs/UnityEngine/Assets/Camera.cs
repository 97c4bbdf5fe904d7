// Stand-in for the Unity engine: Camera (plain projection), RectTransformUtility, Physics2D (rays hit nothing), Gizmos (no-op).
using System;
using System.Collections.Generic;
using UnityStandIn;

namespace UnityEngine
{
    public partial class Camera : Behaviour
    {
        // The enabled camera on an active object tagged MainCamera, else the first such camera, else a new one.
        public static Camera main
        {
            // This never returns null, unlike Unity, whose Camera.main gives null when no enabled
            // camera is tagged MainCamera.
            get
            {
                Camera first = null;
                foreach (var c in Engine.FindActive(typeof(Camera)))
                    if (c is Camera cam && cam.enabled)
                    {
                        if (cam.CompareTag("MainCamera")) return cam;
                        if (first == null) first = cam;
                    }
                if (first != null) return first;
                return new GameObject("Main Camera") { tag = "MainCamera" }.AddComponent<Camera>();
            }
        }

        // A blank scene's camera sits where its objects are, so the stand-in projects orthographically (size 5) unless told otherwise.
        internal bool m_Orthographic = true;
        internal float m_OrthographicSize = 5f;
        const float NearClipPlane = 0.3f;

        public float fieldOfView { get; set; } = 60f;
        public float aspect => pixelWidth / (float)pixelHeight;
        public int targetDisplay { get; set; }
        int pixelWidth => Screen.width;
        int pixelHeight => Screen.height;

        // Half the view's height at a distance in front of the camera.
        float HalfHeight(float depth) => m_Orthographic ? m_OrthographicSize : depth * (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            var t = transform;
            var rel = Quaternion.Inverse(t.rotation) * (position - t.position);
            float hh = HalfHeight(rel.z);
            if (Math.Abs(hh) < 1e-6f) hh = 1e-6f;
            return new Vector3(pixelWidth * 0.5f * (1 + rel.x / (hh * aspect)), pixelHeight * 0.5f * (1 + rel.y / hh), rel.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            var t = transform;
            float hh = HalfHeight(position.z);
            var rel = new Vector3((position.x / (pixelWidth * 0.5f) - 1) * hh * aspect, (position.y / (pixelHeight * 0.5f) - 1) * hh, position.z);
            return t.position + t.rotation * rel;
        }

        public Ray ScreenPointToRay(Vector3 pos)
        {
            var near = ScreenToWorldPoint(new Vector3(pos.x, pos.y, NearClipPlane));
            return m_Orthographic ? new Ray(near, transform.forward) : new Ray(transform.position, near - transform.position);
        }
    }

    public static class RectTransformUtility
    {
        public static Vector2 WorldToScreenPoint(Camera cam, Vector3 worldPoint) => cam == null ? (Vector2)worldPoint : (Vector2)cam.WorldToScreenPoint(worldPoint);

        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            localPoint = Vector2.zero;
            var ray = cam == null ? new Ray(new Vector3(screenPoint.x, screenPoint.y, -1), Vector3.forward) : cam.ScreenPointToRay(screenPoint);
            var normal = rect.rotation * Vector3.forward;
            float denom = Vector3.Dot(ray.direction, normal);
            if (Math.Abs(denom) < 1e-6f) return false;
            float d = Vector3.Dot(rect.position - ray.origin, normal) / denom;
            localPoint = rect.InverseTransformPoint(ray.GetPoint(d));
            return true;
        }

        // Bounds of the child's rectangles (its own and its descendants') in the root's local space.
        public static Bounds CalculateRelativeRectTransformBounds(Transform root, Transform child)
        {
            var corners = new List<Vector3>();
            foreach (var rt in child.GetComponentsInChildren<RectTransform>())
            {
                var r = rt.rect;
                foreach (var c in new[] { new Vector3(r.xMin, r.yMin), new Vector3(r.xMin, r.yMax), new Vector3(r.xMax, r.yMax), new Vector3(r.xMax, r.yMin) })
                    corners.Add(root.InverseTransformPoint(rt.TransformPoint(c)));
            }
            if (corners.Count == 0) return new Bounds(Vector3.zero, Vector3.zero);
            var b = new Bounds(corners[0], Vector3.zero);
            foreach (var c in corners) b.Encapsulate(c);
            return b;
        }
    }

    public static class Physics2D
    {
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask) => default;
    }

    public static class Gizmos
    {
        public static Color color { get; set; } = Color.white;
        public static void DrawLine(Vector3 from, Vector3 to) { }
        public static void DrawCube(Vector3 center, Vector3 size) { }
        public static void DrawSphere(Vector3 center, float radius) { }
    }
}
