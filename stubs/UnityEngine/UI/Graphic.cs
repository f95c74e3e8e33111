// Stand-in for the graphic components of UnityEngine.UI (Graphic, Text, Image, RawImage, Shadow).
// Nothing is drawn: they keep the values set on them; Text estimates its preferred size from its text.
using System;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public abstract class Graphic : UIBehaviour
    {
        [SerializeField]
        private Color m_Color = Color.white;

        [SerializeField]
        private Material m_Material;

        public virtual Color color
        {
            get { return m_Color; }
            set { m_Color = value; }
        }

        public virtual Material material
        {
            // A graphic without its own material gives null here, where Unity returns the default
            // UI material.
            get { return m_Material; }
            set { m_Material = value; }
        }

        public RectTransform rectTransform
        {
            get { return transform as RectTransform; }
        }
    }

    public abstract class MaskableGraphic : Graphic
    {
    }

    public class Text : MaskableGraphic
    {
        [SerializeField]
        private string m_Text = "";

        public virtual string text
        {
            get { return m_Text; }
            set { m_Text = value ?? ""; }
        }

        public int fontSize { get; set; } = 14;

        // Estimate: a CJK character is fontSize wide, any other half that; a line is fontSize * 1.2 high.
        public virtual float preferredWidth
        {
            get
            {
                float widest = 0f;
                foreach (string line in m_Text.Split('\n'))
                {
                    widest = Math.Max(widest, LineWidth(line));
                }
                return widest;
            }
        }

        // Lines wrap at the rect's width when it has one.
        public virtual float preferredHeight
        {
            get
            {
                RectTransform rt = rectTransform;
                float width = rt != null ? rt.rect.width : 0f;
                int lines = 0;
                foreach (string line in m_Text.Split('\n'))
                {
                    float w = LineWidth(line);
                    lines += width > 0f && w > width ? (int)Math.Ceiling(w / width) : 1;
                }
                return lines * fontSize * 1.2f;
            }
        }

        private float LineWidth(string line)
        {
            float w = 0f;
            foreach (char c in line)
            {
                w += c >= '\u2E80' ? fontSize : fontSize * 0.5f;
            }
            return w;
        }
    }

    public class Image : MaskableGraphic
    {
        public enum Type
        {
            Simple = 0,
            Sliced = 1,
            Tiled = 2,
            Filled = 3
        }

        [SerializeField]
        private Sprite m_Sprite;

        [SerializeField]
        private float m_FillAmount = 1f;

        public Sprite sprite
        {
            get { return m_Sprite; }
            set { m_Sprite = value; }
        }

        public Type type { get; set; }

        public float fillAmount
        {
            get { return m_FillAmount; }
            set { m_FillAmount = value < 0f ? 0f : (value > 1f ? 1f : value); }
        }

        public virtual void SetNativeSize()
        {
            if (m_Sprite != null && rectTransform != null)
            {
                Rect r = m_Sprite.rect;
                rectTransform.sizeDelta = new Vector2(r.width, r.height);
            }
        }
    }

    public class RawImage : MaskableGraphic
    {
        [SerializeField]
        private Texture m_Texture;

        public Texture texture
        {
            get { return m_Texture; }
            set { m_Texture = value; }
        }

        public virtual void SetNativeSize()
        {
            if (m_Texture != null && rectTransform != null)
            {
                rectTransform.sizeDelta = new Vector2(m_Texture.width, m_Texture.height);
            }
        }
    }

    /// <summary>
    /// Holds none of Unity's effect settings, such as effectColor or effectDistance.
    /// </summary>
    public class Shadow : UIBehaviour
    {
    }
}
