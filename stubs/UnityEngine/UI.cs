// Stand-in for the Unity engine API: the UI components (UnityEngine.UI) and the event system (UnityEngine.EventSystems), as plain stored values.
using System;

namespace UnityEngine.UI {

    /// <summary>Something drawn on a canvas; its game object gets a RectTransform.</summary>
    public abstract class Graphic : MonoBehaviour {
        [SerializeField] private Color m_Color = Color.white;
        // Serialized as in Unity; reachable by reflection from the derived graphic types.
        [SerializeField] protected bool m_RaycastTarget = true;

        public Color color { get { return m_Color; } set { m_Color = value; } }

        internal override bool requiresRectTransform { get { return true; } }
    }

    public class Image : Graphic {
        [SerializeField] private Sprite m_Sprite;
        [SerializeField] private Type m_Type = Type.Simple;

        public Sprite sprite { get { return m_Sprite; } set { m_Sprite = value; } }

        public Type type { get { return m_Type; } set { m_Type = value; } }

        public enum Type {
            Simple = 0,
            Sliced = 1,
            Tiled = 2,
            Filled = 3
        }
    }

    public class Text : Graphic {
        [SerializeField] private string m_Text = "";
        [SerializeField] private int m_FontSize = 14;
        [SerializeField] private TextAnchor m_Alignment = TextAnchor.UpperLeft;

        public string text { get { return m_Text; } set { m_Text = value ?? ""; } }

        public int fontSize { get { return m_FontSize; } set { m_FontSize = value; } }

        public TextAnchor alignment { get { return m_Alignment; } set { m_Alignment = value; } }
    }

    /// <summary>How a canvas scales; Unity's defaults.</summary>
    public class CanvasScaler : MonoBehaviour {
        [SerializeField] private ScaleMode m_UiScaleMode = ScaleMode.ConstantPixelSize;
        [SerializeField] private float m_ReferencePixelsPerUnit = 100f;
        [SerializeField] private Vector2 m_ReferenceResolution = new Vector2(800f, 600f);
        [SerializeField] private float m_MatchWidthOrHeight = 0f;

        public ScaleMode uiScaleMode { get { return m_UiScaleMode; } set { m_UiScaleMode = value; } }

        public float referencePixelsPerUnit { get { return m_ReferencePixelsPerUnit; } set { m_ReferencePixelsPerUnit = value; } }

        public Vector2 referenceResolution { get { return m_ReferenceResolution; } set { m_ReferenceResolution = value; } }

        /// <summary>Between 0 (match the width) and 1 (match the height).</summary>
        public float matchWidthOrHeight { get { return m_MatchWidthOrHeight; } set { m_MatchWidthOrHeight = Mathf.Clamp(value, 0f, 1f); } }

        public enum ScaleMode {
            ConstantPixelSize = 0,
            ScaleWithScreenSize = 1,
            ConstantPhysicalSize = 2
        }
    }

    public class GraphicRaycaster : MonoBehaviour {}

    /// <summary>The colors of a control's states and the fade between them.</summary>
    [Serializable]
    public struct ColorBlock {
        [SerializeField] private Color m_NormalColor;
        [SerializeField] private Color m_HighlightedColor;
        [SerializeField] private Color m_PressedColor;
        [SerializeField] private Color m_DisabledColor;
        [SerializeField] private float m_FadeDuration;

        public Color normalColor { get { return m_NormalColor; } set { m_NormalColor = value; } }

        public Color highlightedColor { get { return m_HighlightedColor; } set { m_HighlightedColor = value; } }

        public Color pressedColor { get { return m_PressedColor; } set { m_PressedColor = value; } }

        public Color disabledColor { get { return m_DisabledColor; } set { m_DisabledColor = value; } }

        /// <summary>Seconds a change of state fades over (used by the core replacement for its default block).</summary>
        public float fadeDuration { get { return m_FadeDuration; } set { m_FadeDuration = value; } }
    }
}

namespace UnityEngine.EventSystems {

    /// <summary>The scene's UI event system component.</summary>
    public class EventSystem : MonoBehaviour {}
}
