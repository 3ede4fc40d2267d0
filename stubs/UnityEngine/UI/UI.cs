// Stand-in for the Unity engine's UI and SceneManagement: plain holders of what is set on them.
namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text;
    }

    // value stays within minValue..maxValue.
    public class Slider : Component
    {
        public float minValue;
        public float maxValue = 1;
        float current;

        public float value {
            get => current;
            set => current = System.Math.Clamp(value, minValue, maxValue);
        }
    }
}

namespace UnityEngine.SceneManagement
{
    // Imported by the scripts; nothing in it is called.
    public static class SceneManager { }
}
