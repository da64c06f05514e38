// Stand-in for UnityEngine.Camera, CameraClearFlags and DepthTextureMode: stores the camera settings and
// computes Unity's perspective/orthographic mapping between world, viewport and screen points from the
// camera's transform (position and rotation; the camera looks along its local +Z) and the screen or target
// texture size. Nothing is drawn.
using System;

namespace UnityEngine
{
    public enum CameraClearFlags
    {
        Skybox = 1,
        SolidColor = 2,
        Depth = 3,
        Nothing = 4
    }

    [Flags]
    public enum DepthTextureMode
    {
        None = 0,
        Depth = 1,
        DepthNormals = 2,
        MotionVectors = 4
    }

    public sealed class Camera : Behaviour
    {
        private float explicitAspect = -1f;

        // The first enabled camera (on an active object) tagged "MainCamera".
        public static Camera main
        {
            get
            {
                foreach (Camera camera in FindObjectsOfType<Camera>())
                {
                    if (camera.enabled && camera.gameObject.CompareTag("MainCamera"))
                    {
                        return camera;
                    }
                }
                return null;
            }
        }

        public float fieldOfView { get; set; } = 60f;

        public float nearClipPlane { get; set; } = 0.3f;

        public float farClipPlane { get; set; } = 1000f;

        public bool orthographic { get; set; }

        public float orthographicSize { get; set; } = 5f;

        public int cullingMask { get; set; } = -1;

        public RenderTexture targetTexture { get; set; }

        public CameraClearFlags clearFlags { get; set; } = CameraClearFlags.Skybox;

        public Color backgroundColor { get; set; } = new Color(0.19215687f, 0.3019608f, 0.4745098f, 0.019607844f);

        public DepthTextureMode depthTextureMode { get; set; }

        // The normalized viewport rectangle on the screen.
        public Rect rect { get; set; } = new Rect(0f, 0f, 1f, 1f);

        public int pixelWidth => (int)((targetTexture != null ? targetTexture.width : Screen.width) * rect.width);

        public int pixelHeight => (int)((targetTexture != null ? targetTexture.height : Screen.height) * rect.height);

        public float aspect
        {
            get { return explicitAspect > 0f ? explicitAspect : (pixelHeight > 0 ? (float)pixelWidth / pixelHeight : 1f); }
            // Unity's ResetAspect is absent here. Setting a value of zero or less makes the getter
            // fall back to the ratio computed from the pixel size.
            set { explicitAspect = value; }
        }

        // Half the height of the view at one unit of depth (perspective) or in world units (orthographic).
        private float HalfHeight => orthographic ? orthographicSize : Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 local = transform.InverseTransformDirection(position - transform.position);
            float halfHeight = HalfHeight;
            float depth = orthographic ? 1f : local.z;
            return new Vector3(
                local.x / (depth * halfHeight * aspect) * 0.5f + 0.5f,
                local.y / (depth * halfHeight) * 0.5f + 0.5f,
                local.z);
        }

        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            float halfHeight = HalfHeight;
            float depth = orthographic ? 1f : position.z;
            Vector3 local = new Vector3(
                (position.x - 0.5f) * 2f * halfHeight * aspect * depth,
                (position.y - 0.5f) * 2f * halfHeight * depth,
                position.z);
            return transform.position + transform.TransformDirection(local);
        }

        // The ray starts on the near plane, as in Unity.
        public Ray ViewportPointToRay(Vector3 position)
        {
            Vector3 origin = ViewportToWorldPoint(new Vector3(position.x, position.y, nearClipPlane));
            Vector3 direction = orthographic ? transform.forward : origin - transform.position;
            return new Ray(origin, direction);
        }

        /// <summary>
        /// This method is private here, though it is public on Unity's Camera.
        /// </summary>
        private Vector3 ScreenToViewportPoint(Vector3 position)
        {
            float fullWidth = targetTexture != null ? targetTexture.width : Screen.width;
            float fullHeight = targetTexture != null ? targetTexture.height : Screen.height;
            return new Vector3((position.x - rect.x * fullWidth) / pixelWidth, (position.y - rect.y * fullHeight) / pixelHeight, position.z);
        }

        private Vector3 ViewportToScreenPoint(Vector3 position)
        {
            float fullWidth = targetTexture != null ? targetTexture.width : Screen.width;
            float fullHeight = targetTexture != null ? targetTexture.height : Screen.height;
            return new Vector3(rect.x * fullWidth + position.x * pixelWidth, rect.y * fullHeight + position.y * pixelHeight, position.z);
        }

        public Ray ScreenPointToRay(Vector3 position)
        {
            return ViewportPointToRay(ScreenToViewportPoint(position));
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            return ViewportToWorldPoint(ScreenToViewportPoint(position));
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            return ViewportToScreenPoint(WorldToViewportPoint(position));
        }
    }
}
