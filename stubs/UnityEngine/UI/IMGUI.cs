// Stand-in for UnityEngine's immediate-mode GUI (GUI, GUILayout, GUILayoutOption, GUIStyle, GUISkin; engine not available here): nothing is drawn; each frame's elements are recorded for the host's `look`, and a host click makes the matching Button/Toggle return true once.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class GUI
    {
        static GUISkin s_DefaultSkin;
        static GUISkin s_Skin;
        static Color s_Color = Color.white;
        static int s_GroupDepth;
        static string s_Click;
        static bool s_ClickArmed;

        // This frame's elements, one readable line each, indented two spaces per open group.
        public static readonly List<string> Recorded = new List<string>();

        // Setting null brings back the default skin (label, button, box and toggle styles), as in Unity.
        public static GUISkin skin
        {
            get
            {
                if ((object)s_Skin != null && s_Skin) return s_Skin;
                if ((object)s_DefaultSkin == null) s_DefaultSkin = new GUISkin { name = "Default" };
                return s_DefaultSkin;
            }
            set { s_Skin = value; }
        }

        public static Color color { get { return s_Color; } set { s_Color = value; } }

        // Engine hook, before the frame's OnGUI calls: global GUI state back to defaults, the records
        // cleared, and a host click that a whole frame of OnGUI did not match dropped (with a warning).
        public static void BeginFrame()
        {
            Recorded.Clear();
            s_GroupDepth = 0;
            s_Skin = null;
            s_Color = Color.white;
            if (s_Click == null) return;
            if (s_ClickArmed)
            {
                Debug.LogWarning("GUI: no button or toggle drawn with text or style \"" + s_Click + "\"");
                s_Click = null;
                s_ClickArmed = false;
            }
            else s_ClickArmed = true;
        }

        // Host hook: the next Button or Toggle drawn (during the next frame) whose text or style name
        // equals textOrStyle returns true once; a toggle returns its value flipped.
        public static void HostClick(string textOrStyle)
        {
            s_Click = string.IsNullOrEmpty(textOrStyle) ? null : textOrStyle.Trim();
            s_ClickArmed = false;
        }

        public static void Label(Rect position, string text, GUIStyle style) { Record("Label", text, style, skin.label, null); }

        public static void Box(Rect position, string text) { Box(position, text, skin.box); }
        public static void Box(Rect position, string text, GUIStyle style) { Record("Box", text, style, skin.box, null); }

        public static bool Button(Rect position, string text, GUIStyle style)
        {
            Record("Button", text, style, skin.button, null);
            return TakeClick(text, style);
        }

        public static bool Toggle(Rect position, bool value, string text) { return Toggle(position, value, text, skin.toggle); }
        public static bool Toggle(Rect position, bool value, string text, GUIStyle style) { return DoToggle(value, text, style); }

        public static void DrawTexture(Rect position, Texture image)
        {
            if ((object)image == null || !image)
            {
                Debug.LogWarning("null texture passed to GUI.DrawTexture");
                return;
            }
            Recorded.Add(Indent() + "DrawTexture \"" + image.name + "\" " + image.width + "x" + image.height);
        }

        public static void BeginGroup(Rect position)
        {
            Recorded.Add(Indent() + "Group {");
            s_GroupDepth++;
        }

        public static void EndGroup()
        {
            if (s_GroupDepth == 0)
            {
                Debug.LogError("GUI Error: You are popping more groups than you are pushing.");
                return;
            }
            s_GroupDepth--;
            Recorded.Add(Indent() + "}");
        }

        internal static bool DoToggle(bool value, string text, GUIStyle style)
        {
            bool result = TakeClick(text, style) ? !value : value;
            Record("Toggle", text, style, skin.toggle, result ? "on" : "off");
            return result;
        }

        static bool TakeClick(string text, GUIStyle style)
        {
            if (s_Click == null) return false;
            bool hit = (!string.IsNullOrEmpty(text) && text.Trim() == s_Click)
                || ((object)style != null && !string.IsNullOrEmpty(style.name) && string.Equals(style.name, s_Click, StringComparison.OrdinalIgnoreCase));
            if (!hit) return false;
            s_Click = null;
            s_ClickArmed = false;
            return true;
        }

        static void Record(string kind, string text, GUIStyle style, GUIStyle defaultStyle, string state)
        {
            string line = Indent() + kind + " \"" + (text ?? "") + "\"";
            if (state != null) line += " " + state;
            if ((object)style != null && !ReferenceEquals(style, defaultStyle) && !string.IsNullOrEmpty(style.name)) line += " [" + style.name + "]";
            Recorded.Add(line);
        }

        static string Indent() { return new string(' ', 2 * s_GroupDepth); }
    }

    public static class GUILayout
    {
        public static bool Toggle(bool value, string text, GUIStyle style, params GUILayoutOption[] options) { return GUI.DoToggle(value, text, style); }
    }

    public sealed class GUILayoutOption
    {
    }

    public class GUIStyle
    {
        static GUIStyle s_None;

        public string name = "";

        // The style for a missing name.
        public static GUIStyle none { get { return s_None ?? (s_None = new GUIStyle()); } }

        // A style named in a string is looked up in the current skin (GUI.skin.GetStyle).
        public static implicit operator GUIStyle(string str) { return GUI.skin.GetStyle(str); }
    }

    // In Unity a ScriptableObject asset; here a plain Object built by the host with the styles the scene's skin held.
    public class GUISkin : Object
    {
        GUIStyle m_Box = new GUIStyle { name = "box" };
        GUIStyle m_Button = new GUIStyle { name = "button" };
        GUIStyle m_Label = new GUIStyle { name = "label" };
        GUIStyle m_Toggle = new GUIStyle { name = "toggle" };
        GUIStyle[] m_CustomStyles = new GUIStyle[0];
        HashSet<string> m_Missing = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

        public GUIStyle box { get { return m_Box; } set { m_Box = value; } }
        public GUIStyle button { get { return m_Button; } set { m_Button = value; } }
        public GUIStyle label { get { return m_Label; } set { m_Label = value; } }
        public GUIStyle toggle { get { return m_Toggle; } set { m_Toggle = value; } }
        public GUIStyle[] customStyles { get { return m_CustomStyles; } set { m_CustomStyles = value ?? new GUIStyle[0]; } }

        // Case-insensitive, built-in styles first, then the custom ones; null when missing.
        public GUIStyle FindStyle(string styleName)
        {
            if (string.IsNullOrEmpty(styleName)) return null;
            foreach (GUIStyle s in new[] { m_Box, m_Button, m_Label, m_Toggle })
                if ((object)s != null && string.Equals(s.name, styleName, StringComparison.OrdinalIgnoreCase)) return s;
            foreach (GUIStyle s in m_CustomStyles)
                if ((object)s != null && string.Equals(s.name, styleName, StringComparison.OrdinalIgnoreCase)) return s;
            return null;
        }

        // A missing style warns (once per name) and gives GUIStyle.none.
        public GUIStyle GetStyle(string styleName)
        {
            GUIStyle s = FindStyle(styleName);
            if ((object)s != null) return s;
            if (m_Missing.Add(styleName ?? ""))
                Debug.LogWarning("Unable to find style '" + styleName + "' in skin '" + name + "'");
            return GUIStyle.none;
        }
    }
}
