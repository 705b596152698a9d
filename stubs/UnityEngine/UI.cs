// Stand-in for Unity's UI (RectTransform, UnityEngine.UI's Image, Text, Button and ScrollRect):
// nothing is drawn. Button.onClick and ScrollRect's drag events are the scene's wiring.
using System;

namespace UnityEngine
{
    public class RectTransform : Component
    {
        public Vector2 offsetMin, offsetMax, anchorMin, anchorMax;
    }
}

namespace UnityEngine.UI
{
    /// <summary>Every UI object gets a RectTransform with it.</summary>
    public class UIBehaviour : MonoBehaviour
    {
    }

    public class CanvasRenderer
    {
        public float alpha = 1;

        public void SetAlpha(float value)
        {
            alpha = value;
        }
    }

    public class Image : UIBehaviour
    {
        public Sprite sprite;
        public readonly CanvasRenderer canvasRenderer = new CanvasRenderer();

        /// <summary>Sets the alpha at once.</summary>
        public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale)
        {
            canvasRenderer.SetAlpha(alpha);
        }
    }

    public class Text : UIBehaviour
    {
        public string text = "";
        public Font font;
        public Color color = new Color(1, 1, 1);
    }

    public class Button : UIBehaviour
    {
        public Action onClick;
    }

    public class ScrollRect : UIBehaviour
    {
        public float horizontalNormalizedPosition;
        public Action onBeginDrag, onValueChanged, onEndDrag;
    }
}
