// Stand-in for uGUI's Graphic, Text and Image and UnityEngine's Sprite (engine not available here): plain state (text, colour, sprite, fill), nothing is drawn.
using System;

namespace UnityEngine
{
    // An image asset; the scene's art is blank here, so it only carries its name.
    public class Sprite : Object
    {
    }
}

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        Color m_Color = Color.white;

        public Color color { get { return m_Color; } set { m_Color = value; } }
    }

    public class Text : Graphic
    {
        string m_Text = "";

        public string text { get { return m_Text; } set { m_Text = value ?? ""; } }
    }

    public class Image : Graphic
    {
        Sprite m_Sprite;
        float m_FillAmount = 1f;

        public Sprite sprite { get { return m_Sprite; } set { m_Sprite = value; } }
        public float fillAmount { get { return m_FillAmount; } set { m_FillAmount = Mathf.Clamp01(value); } }
    }
}
