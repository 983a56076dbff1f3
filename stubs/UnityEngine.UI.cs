// Stand-in for Unity's UI (UnityEngine.UI): with no renderer, a text and an image only hold what
// the scripts set.
namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text = string.Empty;
    }

    public class Image : Component
    {
        public bool enabled = true;
    }
}
