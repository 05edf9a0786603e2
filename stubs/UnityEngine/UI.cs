// Stand-in for Unity's UI: the widgets' values, with no drawing or clicking.
namespace UnityEngine.UI
{
    public class Slider : Behaviour
    {
        public float value;
    }

    public class Text : Behaviour
    {
        public string text = "";
        public Color color;
    }

    public class Image : Behaviour
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class Button : Behaviour
    {
    }
}
