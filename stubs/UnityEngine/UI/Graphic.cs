// Stand-in for Unity's UnityEngine.UI Graphic, Text and Image: what a UI element shows kept as
// state (colour, text, font, sprite, fill). Nothing is drawn; layout and mesh rebuilds do nothing.
using System.Collections;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public abstract class Graphic : UIBehaviour
    {
        [SerializeField]
        private Color m_Color = Color.white;

        [SerializeField]
        private bool m_RaycastTarget = true;

        // The alpha a CrossFadeAlpha is heading for, and which fade is the latest one.
        private float m_TargetAlpha;
        private bool m_Fading;
        private int m_FadeVersion;

        protected Graphic()
        { }

        public virtual Color color
        {
            get { return m_Color; }
            set { m_Color = value; }
        }

        public virtual bool raycastTarget
        {
            get { return m_RaycastTarget; }
            set { m_RaycastTarget = value; }
        }

        public RectTransform rectTransform
        {
            get { return transform as RectTransform; }
        }

        /// <summary>
        /// Fades color.a to alpha over duration seconds (scaled or unscaled time); at once when
        /// duration is not positive or the graphic is not active. A new fade replaces a running one.
        /// </summary>
        public virtual void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale)
        {
            m_FadeVersion++;
            m_TargetAlpha = alpha;
            if (duration <= 0f || !IsActive())
            {
                m_Fading = false;
                SetAlpha(alpha);
                return;
            }
            m_Fading = true;
            StartCoroutine(Fade(m_FadeVersion, color.a, duration, ignoreTimeScale));
        }

        private IEnumerator Fade(int version, float from, float duration, bool ignoreTimeScale)
        {
            float elapsed = 0f;
            while (elapsed < duration)
            {
                yield return null;
                if (version != m_FadeVersion)
                {
                    yield break;
                }
                elapsed += ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
                SetAlpha(Mathf.Lerp(from, m_TargetAlpha, elapsed / duration));
            }
            m_Fading = false;
        }

        private void SetAlpha(float alpha)
        {
            var c = color;
            c.a = alpha;
            color = c;
        }

        protected override void OnDisable()
        {
            // A fade cut short by disabling ends where it was heading.
            if (m_Fading)
            {
                m_FadeVersion++;
                m_Fading = false;
                SetAlpha(m_TargetAlpha);
            }
            base.OnDisable();
        }

        /// <summary>Marks the layout for a rebuild: there is no layout system here.</summary>
        public virtual void SetLayoutDirty()
        { }

        // The ICanvasElement callbacks after a canvas rebuild: nothing to finish here.
        public virtual void LayoutComplete()
        { }

        public virtual void GraphicUpdateComplete()
        { }
    }

    public class Text : Graphic
    {
        [SerializeField]
        private Font m_Font;

        [SerializeField]
        private string m_Text = string.Empty;

        protected Text()
        { }

        public Font font
        {
            get { return m_Font; }
            set
            {
                if (m_Font == value)
                {
                    return;
                }
                m_Font = value;
                SetLayoutDirty();
            }
        }

        public virtual string text
        {
            get { return m_Text; }
            set
            {
                string newText = value ?? string.Empty;
                if (m_Text == newText)
                {
                    return;
                }
                m_Text = newText;
                SetLayoutDirty();
            }
        }

        /// <summary>
        /// Called when the font's glyph texture was rebuilt: the glyphs' sizes may have changed, so
        /// an active text marks its layout dirty.
        /// </summary>
        public void FontTextureChanged()
        {
            if (!IsActive())
            {
                return;
            }
            SetLayoutDirty();
        }
    }

    public class Image : Graphic
    {
        public enum Type
        {
            Simple,
            Sliced,
            Tiled,
            Filled
        }

        public enum FillMethod
        {
            Horizontal,
            Vertical,
            Radial90,
            Radial180,
            Radial360
        }

        public enum OriginHorizontal
        {
            Left,
            Right
        }

        public enum OriginVertical
        {
            Bottom,
            Top
        }

        [SerializeField]
        private Sprite m_Sprite;

        [SerializeField]
        private Type m_Type = Type.Simple;

        [SerializeField]
        private FillMethod m_FillMethod = FillMethod.Radial360;

        [SerializeField]
        private int m_FillOrigin;

        [SerializeField]
        private float m_FillAmount = 1f;

        protected Image()
        { }

        public Sprite sprite
        {
            get { return m_Sprite; }
            set { m_Sprite = value; }
        }

        public Type type
        {
            get { return m_Type; }
            set { m_Type = value; }
        }

        public FillMethod fillMethod
        {
            get { return m_FillMethod; }
            set { m_FillMethod = value; }
        }

        public int fillOrigin
        {
            get { return m_FillOrigin; }
            set { m_FillOrigin = value; }
        }

        /// <summary>How much of a Filled image shows, kept between 0 and 1.</summary>
        public float fillAmount
        {
            get { return m_FillAmount; }
            set { m_FillAmount = Mathf.Clamp01(value); }
        }
    }
}
