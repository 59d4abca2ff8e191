// Stand-in for the Unity engine: Camera (orthographic projection), Screen, Canvas, Renderer, SpriteRenderer.
namespace UnityEngine
{
    // Projects orthographically, whatever fieldOfView holds.
    public class Camera : Behaviour
    {
        public float orthographicSize { get; set; } = 5;
        public float fieldOfView { get; set; } = 60;
        public float aspect => (float)Screen.width / Screen.height;

        // The first enabled camera on an active object tagged "MainCamera".
        public static Camera main
        {
            get
            {
                foreach (var go in Engine.Objects)
                    if (go.tag == "MainCamera" && go.activeInHierarchy)
                        foreach (var c in go.comps)
                            if (c is Camera cam && cam.enabled)
                                return cam;
                return null;
            }
        }

        // 0..1 across the view from the bottom left; z is the distance along the view.
        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 p = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float h = orthographicSize, w = h * aspect;
            return new Vector3(p.x / (2 * w) + 0.5f, p.y / (2 * h) + 0.5f, p.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 v = WorldToViewportPoint(position);
            return new Vector3(v.x * Screen.width, v.y * Screen.height, v.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float h = orthographicSize, w = h * aspect;
            var p = new Vector3((position.x / Screen.width - 0.5f) * 2 * w, (position.y / Screen.height - 0.5f) * 2 * h, position.z);
            return transform.position + transform.rotation * p;
        }

        /// <summary>
        /// This checks a box of the renderer's Size, centred on its position, against the view, and
        /// ignores the sprite's pivot and rotation. Unity culls by the renderer's bounds instead.
        /// </summary>
        internal bool Sees(Renderer r)
        {
            Vector3 v = WorldToViewportPoint(r.transform.position);
            Vector2 e = r.Size();
            float ex = e.x / (4 * orthographicSize * aspect), ey = e.y / (4 * orthographicSize);
            return v.x + ex >= 0 && v.x - ex <= 1 && v.y + ey >= 0 && v.y - ey <= 1;
        }
    }

    public static class Screen
    {
        public static int width { get; private set; } = 1920;
        public static int height { get; private set; } = 1080;

        /// <summary>
        /// Here the new size applies at once and fullscreen is ignored, whereas in Unity the switch
        /// happens only after the current frame ends.
        /// </summary>
        public static void SetResolution(int width, int height, bool fullscreen)
        {
            Screen.width = width;
            Screen.height = height;
        }
    }

    [RequireComponent(typeof(RectTransform))]
    public class Canvas : Behaviour
    {
        public Camera worldCamera { get; set; }
    }

    // Visibility is tracked each frame against the main camera (see EngineHost.Step).
    public class Renderer : Component
    {
        [System.NonSerialized] internal bool visible;

        public bool enabled { get; set; } = true;
        public bool isVisible => visible;

        // Full width and height in world units.
        internal virtual Vector2 Size() => Vector2.zero;
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;

        internal override Vector2 Size()
        {
            if (sprite == null)
                return Vector2.zero;
            Vector3 s = transform.localScale;
            return new Vector2(sprite.rect.width / sprite.pixelsPerUnit * Mathf.Abs(s.x), sprite.rect.height / sprite.pixelsPerUnit * Mathf.Abs(s.y));
        }
    }
}
