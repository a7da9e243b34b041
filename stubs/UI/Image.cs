// Stand-in for UnityEngine.UI.Image: the sprite it shows, its colour (Graphic) and how full it is.
namespace UnityEngine.UI
{
    public class Image : Graphic
    {
        public Sprite sprite;
        float fill = 1f;
        /// <summary>Kept within 0..1, as Unity does; reads back the kept value.</summary>
        public float fillAmount { get => fill; set => fill = Mathf.Clamp01(value); }
        /// <summary>Sizes the image to its sprite; the stand-in lays nothing out, so there is no size to change.</summary>
        public void SetNativeSize() { }
    }
}
