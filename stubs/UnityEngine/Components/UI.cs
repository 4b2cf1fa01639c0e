// Stand-in for Unity's UI (Text, Image), CanvasGroup and RectTransform: state only, nothing is drawn.
namespace UnityEngine
{
    public class CanvasGroup : Behaviour
    {
        public float alpha { get; set; } = 1f;
    }

    // A Transform with a rectangle: `rect` is sizeDelta centred on the pivot (0.5, 0.5); offsets are kept as set.
    public class RectTransform : Transform
    {
        public Vector2 sizeDelta { get; set; } = new Vector2(100f, 100f);
        public Vector2 offsetMin { get; set; }
        public Vector2 offsetMax { get; set; }

        public Rect rect { get { return new Rect(-sizeDelta.x / 2f, -sizeDelta.y / 2f, sizeDelta.x, sizeDelta.y); } }
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text { get; set; } = "";
        public Color color { get; set; } = new Color(50f / 255f, 50f / 255f, 50f / 255f, 1f);
    }

    public class Image : Behaviour
    {
        public Color color { get; set; } = Color.white;
    }
}
