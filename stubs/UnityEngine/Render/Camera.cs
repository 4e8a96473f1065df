// Stand-in for UnityEngine's Camera and LayerMask (engine not available here): view settings kept as plain state, nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine
{
    public struct LayerMask
    {
        public int value;
        public static implicit operator int(LayerMask mask) { return mask.value; }
        public static implicit operator LayerMask(int intVal) { return new LayerMask { value = intVal }; }
    }

    public class Camera : Behaviour
    {
        static readonly List<Camera> s_cameras = new List<Camera>();

        public Color backgroundColor;
        public bool orthographic;
        public float orthographicSize = 5f;
        public int cullingMask = -1;
        Rect _pixelRect;
        bool _pixelRectSet;

        // The whole screen until a rect is given.
        public Rect pixelRect
        {
            get { return _pixelRectSet ? _pixelRect : new Rect(0, 0, Screen.width, Screen.height); }
            set { _pixelRect = value; _pixelRectSet = true; }
        }

        // The first enabled camera named "Main Camera"/"MainCamera", else the first enabled camera.
        public static Camera main
        {
            get
            {
                Camera first = null;
                foreach (Camera c in s_cameras)
                {
                    if (c == null || !c.enabled || !c.gameObject.activeInHierarchy) continue;
                    // Unity picks the first enabled camera tagged "MainCamera" and gives null when
                    // none has that tag. This stub matches the object's name instead and falls
                    // back to the first enabled camera.
                    if (c.gameObject.name == "Main Camera" || c.gameObject.name == "MainCamera") return c;
                    if (first == null) first = c;
                }
                return first;
            }
        }

        void Register() { if (!s_cameras.Contains(this)) s_cameras.Add(this); }
        void Awake() { Register(); }
        void OnEnable() { Register(); }
        void OnDestroy() { s_cameras.Remove(this); }
    }

    public class Light : Behaviour
    {
        public float intensity = 1f;
        public float range = 10f;
    }

    public static class RenderSettings
    {
        public static bool fog { get; set; }
        public static Color fogColor { get; set; }
        public static Color ambientLight { get; set; }
    }
}
