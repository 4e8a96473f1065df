// Stand-in for UnityEngine.Input (engine not available here): keys, named buttons, mouse, axes and gyro, all set by the host through the Host* hooks; down/up last one frame.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// The host drives every reading: HostSetKey and HostSetButton flag Down only on a fresh press,
    /// HostPress also queues the release, and EndFrame clears Down, Up and the frame axes before
    /// releasing queued keys, so their Up shows next frame.
    /// </summary>
    public class Gyroscope
    {
        /// <summary>
        /// Unity's Gyroscope.attitude is read-only and comes from the device; here the host sets
        /// it, it starts at identity, and Reset replaces the whole Gyroscope.
        /// </summary>
        public Quaternion attitude { get; set; } = Quaternion.identity; // set by the host
    }

    public static class Input
    {
        static readonly HashSet<KeyCode> s_keys = new HashSet<KeyCode>(), s_keysDown = new HashSet<KeyCode>(), s_keysUp = new HashSet<KeyCode>();
        static readonly HashSet<string> s_buttons = new HashSet<string>(), s_buttonsDown = new HashSet<string>();
        static readonly List<KeyCode> s_releaseKeys = new List<KeyCode>();
        static readonly List<string> s_releaseButtons = new List<string>();
        static readonly Dictionary<string, float> s_frameAxes = new Dictionary<string, float>(); // this frame only (mouse motion, wheel)
        static Vector3 s_mousePosition;
        static Gyroscope s_gyro = new Gyroscope();

        // Mouse motion to "Mouse X"/"Mouse Y": pixels times this (Unity's default sensitivity); one wheel step is 0.1.
        public const float MouseAxisPerPixel = 0.1f;
        public const float ScrollPerStep = 0.1f;

        static Input() { Reset(); }

        // ---- what the scripts read ----
        public static bool GetKey(KeyCode key) { return s_keys.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return s_keysDown.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return s_keysUp.Contains(key); }
        /// <summary>
        /// Names outside TryUnityKeyName's list, such as "end" or "insert", throw here, though
        /// Unity accepts them.
        /// </summary>
        public static bool GetKeyDown(string name) { return GetKeyDown(KeyFromName(name)); }
        public static bool GetKeyUp(string name) { return GetKeyUp(KeyFromName(name)); }

        /// <summary>
        /// Any name counts as a button here, true only while the host holds it, whereas Unity
        /// throws for a button not set up.
        /// </summary>
        public static bool GetButton(string buttonName) { return s_buttons.Contains(buttonName); }
        public static bool GetButtonDown(string buttonName) { return s_buttonsDown.Contains(buttonName); }

        public static bool GetMouseButton(int button) { return GetKey(KeyCode.Mouse0 + button); }
        public static bool GetMouseButtonUp(int button) { return GetKeyUp(KeyCode.Mouse0 + button); }

        public static Vector3 mousePosition { get { return s_mousePosition; } }

        /// <summary>
        /// Only the mouse and wheel axes ever hold values, summed raw for this frame; "Horizontal"
        /// and unknown names give 0, whereas Unity reads keys, smooths them, and throws for unknown
        /// axes.
        /// </summary>
        public static float GetAxis(string axisName)
        {
            float v = 0f;
            if (s_frameAxes.TryGetValue(axisName, out float f)) v += f;
            return v;
        }

        public static Gyroscope gyro { get { return s_gyro; } }

        // ---- host hooks ----
        // A KeyCode name ("Escape", "Space", "F") or Unity key name ("escape", "left shift"), else a button name ("app", "test"):
        // held for one frame, Down that frame and Up the next.
        public static void HostPress(string name)
        {
            if (TryKey(name, out KeyCode k)) { HostSetKey(k, true); s_releaseKeys.Add(k); }
            else { HostSetButton(name, true); s_releaseButtons.Add(name); }
        }

        public static void HostSetKey(KeyCode key, bool down)
        {
            if (down) { if (s_keys.Add(key)) s_keysDown.Add(key); }
            else if (s_keys.Remove(key)) s_keysUp.Add(key);
        }

        public static void HostSetButton(string buttonName, bool down)
        {
            if (down) { if (s_buttons.Add(buttonName)) s_buttonsDown.Add(buttonName); }
            else s_buttons.Remove(buttonName);
        }

        // 0 left, 1 right, 2 middle (also KeyCode.Mouse0..2).
        public static void HostSetMouseButton(int button, bool down) { HostSetKey(KeyCode.Mouse0 + button, down); }

        // Moves the pointer by delta pixels and sets "Mouse X"/"Mouse Y" to delta * MouseAxisPerPixel for this frame.
        public static void HostMoveMouse(Vector2 delta)
        {
            s_mousePosition = new Vector3(s_mousePosition.x + delta.x, s_mousePosition.y + delta.y, 0f);
            AddFrameAxis("Mouse X", delta.x * MouseAxisPerPixel);
            AddFrameAxis("Mouse Y", delta.y * MouseAxisPerPixel);
        }

        // steps wheel notches this frame: "Mouse ScrollWheel" = steps * ScrollPerStep.
        public static void HostScroll(float steps) { AddFrameAxis("Mouse ScrollWheel", steps * ScrollPerStep); }

        static void AddFrameAxis(string axis, float v) { s_frameAxes.TryGetValue(axis, out float f); s_frameAxes[axis] = f + v; }

        // End of EngineLoop.Step: this frame's down/up and motion end; HostPress keys are released (Up next frame).
        internal static void EndFrame()
        {
            s_keysDown.Clear(); s_keysUp.Clear();
            s_buttonsDown.Clear();
            s_frameAxes.Clear();
            foreach (KeyCode k in s_releaseKeys) HostSetKey(k, false);
            foreach (string b in s_releaseButtons) HostSetButton(b, false);
            s_releaseKeys.Clear(); s_releaseButtons.Clear();
        }

        internal static void Reset()
        {
            s_keys.Clear(); s_keysDown.Clear(); s_keysUp.Clear();
            s_buttons.Clear(); s_buttonsDown.Clear();
            s_releaseKeys.Clear(); s_releaseButtons.Clear();
            s_frameAxes.Clear();
            s_mousePosition = new Vector3(Screen.width / 2f, Screen.height / 2f, 0f);
            s_gyro = new Gyroscope();
        }

        static bool TryKey(string name, out KeyCode key)
        {
            key = KeyCode.None;
            if (string.IsNullOrEmpty(name)) return false;
            if (!char.IsDigit(name[0]) && Enum.TryParse(name, true, out key) && Enum.IsDefined(typeof(KeyCode), key)) return true;
            return TryUnityKeyName(name, out key);
        }

        // Unity's string key names: "a".."z", "0".."9", "escape", "space", "left shift", "up", "f1"...
        static bool TryUnityKeyName(string name, out KeyCode key)
        {
            key = KeyCode.None;
            string n = name.Trim().ToLowerInvariant();
            if (n.Length == 1 && n[0] >= 'a' && n[0] <= 'z') { key = KeyCode.A + (n[0] - 'a'); return true; }
            if (n.Length == 1 && n[0] >= '0' && n[0] <= '9') { key = KeyCode.Alpha0 + (n[0] - '0'); return true; }
            switch (n)
            {
                case "escape": key = KeyCode.Escape; return true;
                case "space": key = KeyCode.Space; return true;
                case "return": case "enter": key = KeyCode.Return; return true;
                case "tab": key = KeyCode.Tab; return true;
                case "backspace": key = KeyCode.Backspace; return true;
                case "delete": key = KeyCode.Delete; return true;
                case "home": key = KeyCode.Home; return true;
                case "page up": key = KeyCode.PageUp; return true;
                case "page down": key = KeyCode.PageDown; return true;
                case "up": key = KeyCode.UpArrow; return true;
                case "down": key = KeyCode.DownArrow; return true;
                case "left": key = KeyCode.LeftArrow; return true;
                case "right": key = KeyCode.RightArrow; return true;
                case "left shift": key = KeyCode.LeftShift; return true;
                case "right shift": key = KeyCode.RightShift; return true;
                case "left ctrl": key = KeyCode.LeftControl; return true;
                case "right ctrl": key = KeyCode.RightControl; return true;
                case "left alt": key = KeyCode.LeftAlt; return true;
                case "right alt": key = KeyCode.RightAlt; return true;
                case "+": key = KeyCode.Plus; return true;
                case "-": key = KeyCode.Minus; return true;
                case "[+]": key = KeyCode.KeypadPlus; return true;
                case "[-]": key = KeyCode.KeypadMinus; return true;
                case "mouse 0": key = KeyCode.Mouse0; return true;
                case "mouse 1": key = KeyCode.Mouse1; return true;
                case "mouse 2": key = KeyCode.Mouse2; return true;
            }
            if (n.Length >= 2 && n[0] == 'f' && int.TryParse(n.Substring(1), out int fn) && fn >= 1 && fn <= 12) { key = KeyCode.F1 + (fn - 1); return true; }
            return false;
        }

        static KeyCode KeyFromName(string name)
        {
            if (TryUnityKeyName(name, out KeyCode k)) return k;
            throw new ArgumentException("Input Key named: " + name + " is unknown");
        }
    }
}
