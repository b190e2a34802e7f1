// Stand-in for UnityEngine.Camera, Light and Graphics. A camera renders nothing but projects for
// real: WorldToViewportPoint/WorldToScreenPoint/ScreenToWorldPoint are a plain perspective projection (60 degrees vertical field of view)
// from the camera's transform onto its part of the screen. Camera.main (and the old mainCamera)
// is the first enabled camera on an active object tagged "MainCamera" (or named "Main Camera").
namespace UnityEngine
{
    public sealed class Camera : Behaviour
    {
        const float fieldOfView = 60f;
        public Rect rect = new Rect(0f, 0f, 1f, 1f);
        public float orthographicSize = 5f;
        public RenderTexture targetTexture;

        public static Camera main
        {
            get
            {
                foreach (GameObject g in StandIn.objects)
                {
                    if (g.destroyed || !g.activeInHierarchy || (g.tag != "MainCamera" && g.name != "Main Camera")) continue;
                    Camera c = g.GetComponent<Camera>();
                    if (c != null && c.enabled) return c;
                }
                return null;
            }
        }
        public static Camera mainCamera { get { return main; } }

        float Tan { get { return (float)System.Math.Tan(fieldOfView * System.Math.PI / 360.0); } }
        float Aspect { get { return rect.width * Screen.width / (rect.height * Screen.height); } }

        // (0,0) bottom-left to (1,1) top-right of the camera's view; z is the distance in front of it
        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 p = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float z = p.z == 0f ? 1e-6f : p.z;
            return new Vector3((p.x / (z * Tan * Aspect) + 1f) * 0.5f, (p.y / (z * Tan) + 1f) * 0.5f, p.z);
        }
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 v = WorldToViewportPoint(position);
            return new Vector3((rect.x + v.x * rect.width) * Screen.width, (rect.y + v.y * rect.height) * Screen.height, v.z);
        }
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float vx = (position.x / Screen.width - rect.x) / rect.width, vy = (position.y / Screen.height - rect.y) / rect.height;
            Vector3 p = new Vector3((2f * vx - 1f) * position.z * Tan * Aspect, (2f * vy - 1f) * position.z * Tan, position.z);
            return transform.rotation * p + transform.position;
        }
    }

    public sealed class Light : Behaviour { }

    public static class Graphics
    {
        public static void Blit(RenderTexture source, RenderTexture dest, Material mat) { }
    }
}
