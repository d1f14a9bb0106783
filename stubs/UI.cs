// Stand-in for Unity's UI (UnityEngine.UI): images and sliders hold what they would show; nothing is drawn.
namespace UnityEngine.UI
{
    public class Image : Component
    {
        public Sprite sprite;
        public Color color = Color.white;
        public float fillAmount = 1;
        public RectTransform rectTransform => (RectTransform)transform;
    }

    public class Slider : Component
    {
        public float value;
    }
}
