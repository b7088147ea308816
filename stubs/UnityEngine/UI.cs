// Stand-in for the Unity engine: the canvas and the UI components that the scripts use, each with
// its enabled flag and the value it holds. Nothing is drawn.
namespace UnityEngine
{
    public class Canvas : Behaviour { }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text { get; set; } = "";
    }

    public class InputField : Behaviour
    {
        public string text { get; set; } = "";
    }

    public class ScrollRect : Behaviour
    {
        public float horizontalNormalizedPosition { get; set; }
    }

    public class Outline : Behaviour { }

    public class Image : Behaviour
    {
        public Color color { get; set; } = Color.white;
    }
}
