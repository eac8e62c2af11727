// Stand-in for the Unity engine (headless, draws nothing): sprites and the UI parts that the
// scripts write to.
namespace UnityEngine
{
    public class Sprite : Object { }

    public class SpriteRenderer : Component
    {
        public Color color = Color.white;
    }

    public class CanvasGroup : Component
    {
        public float alpha = 1f;
    }
}

namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        Sprite overridden;

        public Sprite sprite;
        public Color color = Color.white;
        public float fillAmount = 1f;

        /// <summary>Shown instead of sprite while set; reads back sprite when not.</summary>
        public Sprite overrideSprite { get => overridden ?? sprite; set => overridden = value; }
        public RectTransform rectTransform => transform as RectTransform;
    }

    public class Text : Behaviour
    {
        public string text = "";
        public Color color = Color.white;
    }
}
