// Stand-in for the Unity engine API: the UI's sprite-swap and animation transition settings (UnityEngine.UI), as plain stored values.
using System;

namespace UnityEngine.UI {

    /// <summary>The sprites a selectable shows in its states.</summary>
    [Serializable]
    public struct SpriteState {
        [SerializeField] private Sprite m_HighlightedSprite;
        [SerializeField] private Sprite m_PressedSprite;
        [SerializeField] private Sprite m_DisabledSprite;
    }

    /// <summary>The animator triggers a selectable fires in its states; Unity's default names.</summary>
    [Serializable]
    public class AnimationTriggers {
        [SerializeField] private string m_NormalTrigger = "Normal";
        [SerializeField] private string m_HighlightedTrigger = "Highlighted";
        [SerializeField] private string m_PressedTrigger = "Pressed";
        [SerializeField] private string m_DisabledTrigger = "Disabled";

        public string normalTrigger { get { return m_NormalTrigger; } set { m_NormalTrigger = value; } }

        public string highlightedTrigger { get { return m_HighlightedTrigger; } set { m_HighlightedTrigger = value; } }

        public string pressedTrigger { get { return m_PressedTrigger; } set { m_PressedTrigger = value; } }

        public string disabledTrigger { get { return m_DisabledTrigger; } set { m_DisabledTrigger = value; } }
    }
}
