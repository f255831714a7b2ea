// Stand-in for Unity's engine, not Unity's code: the UI controls the scripts read and set.
namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
        public Color color = new Color(1, 1, 1);
    }

    public class Image : Behaviour
    {
        public enum Type { Simple, Filled }
        public Type type;
        public float fillAmount = 1;
        public Sprite sprite;
    }

    public class Button : Behaviour { }

    public class Toggle : Behaviour
    {
        public bool isOn;
    }

    public class Dropdown : Behaviour
    {
        public int value;
    }

    public class Slider : Behaviour
    {
        public float value;
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>Takes effect at the end of the frame.</summary>
        public static void LoadScene(string sceneName) => Host.Load(sceneName);
    }
}
