// Stand-in for the Unity engine's Camera: nothing is drawn; it keeps its projection settings and maps
// between screen and world points through its transform, as Unity's camera does.
using System;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public bool orthographic { get; set; }
        public float orthographicSize { get; set; } = 5f;
        public float fieldOfView { get; set; } = 60f;
        public float nearClipPlane { get; set; } = 0.3f;

        public int pixelWidth { get { return Screen.width; } }
        public int pixelHeight { get { return Screen.height; } }

        // The first enabled camera tagged MainCamera on an active object.
        public static Camera main
        {
            get
            {
                foreach (Camera c in FindObjectsOfType<Camera>())
                {
                    if (c.isActiveAndEnabled && c.CompareTag("MainCamera"))
                    {
                        return c;
                    }
                }
                return null;
            }
        }

        // The screen point's z is the distance in front of the camera.
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float aspect = (float)pixelWidth / pixelHeight;
            float halfHeight = orthographic ? orthographicSize : MathF.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad) * position.z;
            float halfWidth = halfHeight * aspect;
            Vector3 local = new Vector3(
                (position.x / pixelWidth * 2f - 1f) * halfWidth,
                (position.y / pixelHeight * 2f - 1f) * halfHeight,
                position.z);
            return transform.position + transform.rotation * local;
        }

        // The inverse of ScreenToWorldPoint: z is the point's distance in front of the camera.
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float halfHeight = orthographic ? orthographicSize : MathF.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad) * local.z;
            float halfWidth = halfHeight * pixelWidth / pixelHeight;
            return new Vector3(
                (local.x / halfWidth + 1f) * 0.5f * pixelWidth,
                (local.y / halfHeight + 1f) * 0.5f * pixelHeight,
                local.z);
        }

        // Starts on the near plane; runs through the screen point away from the camera.
        public Ray ScreenPointToRay(Vector3 position)
        {
            Vector3 origin = ScreenToWorldPoint(new Vector3(position.x, position.y, nearClipPlane));
            if (orthographic)
            {
                return new Ray(origin, transform.rotation * Vector3.forward);
            }
            return new Ray(origin, origin - transform.position);
        }
    }
}
