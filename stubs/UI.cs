// Stand-in for the Unity engine: the UI components that src/ calls, as plain data. No rendering.
namespace UnityEngine.UI
{
    public class Image : Component
    {
        public Color color { get; set; }
        public Sprite sprite { get; set; }
        public float fillAmount { get; set; }
    }

    public class Text : Component
    {
        public string text { get; set; }
    }
}
