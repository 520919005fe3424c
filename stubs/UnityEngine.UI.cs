// Stand-in for Unity's UI (UnityEngine.UI), not Unity's own code: the members the game's scripts call.
namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
    }

    public class Image : Behaviour
    {
        public Sprite sprite;

        public RectTransform rectTransform => (RectTransform)transform;
    }

    public class Button : Behaviour
    {
        public bool interactable = true;
    }
}
