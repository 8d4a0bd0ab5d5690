// Stand-in for Unity's UnityEngine.UI.Image and RawImage: plain state (headless engine for .NET; not Unity's code).
namespace UnityEngine.UI
{
    /// <summary>
    /// Image and RawImage hold sprite, texture and fill state, with no image type, aspect
    /// preservation or mesh building. Preferred size is therefore always the whole sprite rect
    /// divided by sprite-to-canvas pixels per unit.
    /// </summary>
    public class Image : MaskableGraphic, ILayoutElement
    {
        [SerializeField]
        private Sprite m_Sprite;
        private Sprite m_OverrideSprite;
        [SerializeField]
        private float m_FillAmount = 1f;

        public Sprite sprite
        {
            get { return m_Sprite; }
            set
            {
                if (m_Sprite != value)
                {
                    m_Sprite = value;
                    SetLayoutDirty();
                }
            }
        }

        public Sprite overrideSprite
        {
            get { return m_OverrideSprite != null ? m_OverrideSprite : m_Sprite; }
            set
            {
                m_OverrideSprite = value;
                SetLayoutDirty();
            }
        }

        public float fillAmount
        {
            get { return m_FillAmount; }
            set { m_FillAmount = Mathf.Clamp01(value); }
        }

        public float pixelsPerUnit
        {
            get
            {
                float spritePpu = overrideSprite != null ? overrideSprite.pixelsPerUnit : 100f;
                Canvas c = canvas;
                float refPpu = c != null ? c.referencePixelsPerUnit : 100f;
                return spritePpu / refPpu;
            }
        }

        public virtual float preferredWidth
        {
            get { return overrideSprite != null ? overrideSprite.rect.width / pixelsPerUnit : 0f; }
        }

        public virtual float preferredHeight
        {
            get { return overrideSprite != null ? overrideSprite.rect.height / pixelsPerUnit : 0f; }
        }

        public virtual void SetNativeSize()
        {
            if (overrideSprite == null || rectTransform == null)
            {
                return;
            }
            rectTransform.anchorMax = rectTransform.anchorMin;
            rectTransform.sizeDelta = new Vector2(preferredWidth, preferredHeight);
            SetLayoutDirty();
        }
    }

    public class RawImage : MaskableGraphic
    {
        [SerializeField]
        private Texture m_Texture;

        public Texture texture
        {
            get { return m_Texture; }
            set
            {
                m_Texture = value;
            }
        }
    }
}
