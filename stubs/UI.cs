// Stand-in for Unity's UI: a Text and a Slider that print each change.
namespace UnityEngine.UI
{
    public class Text : Component
    {
        string current;

        public string text
        {
            get { return current; }
            set { current = value; EngineLoop.Print(name + ": " + value); }
        }
    }

    public class Slider : Component
    {
        float current;
        public float maxValue;

        public float value
        {
            get { return current; }
            set { current = value; EngineLoop.Print(name + ": " + value + "/" + maxValue); }
        }
    }
}
