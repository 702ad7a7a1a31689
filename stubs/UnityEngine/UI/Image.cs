// Stand-in for the Unity engine: Image, a UI graphic showing a sprite.
namespace UnityEngine.UI
{
    public class Image : MaskableGraphic
    {
        [SerializeField] private float _fillAmount = 1f;

        public Sprite sprite { get; set; }

        public float fillAmount
        {
            get { return _fillAmount; }
            set { _fillAmount = Mathf.Clamp01(value); }
        }

        public bool preserveAspect { get; set; }

        /// <summary>Sizes the RectTransform to the sprite's pixels (scaled by 100 / pixelsPerUnit, the canvas reference).</summary>
        public virtual void SetNativeSize()
        {
            if (sprite != null && transform is RectTransform rectTransform)
            {
                rectTransform.sizeDelta = sprite.rect.size * (100f / sprite.pixelsPerUnit);
            }
        }
    }
}
