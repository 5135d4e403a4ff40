// Replacement of the input system's core runtime (not the real library): the touch-control components (controller, button, joystick, pad, region) and the tilt control.
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Rewired.ComponentControls {

    /// <summary>The custom controller that touch controls placed under it feed.</summary>
    public class TouchController : CustomController {}

    /// <summary>A custom controller control that is touched on screen.</summary>
    public abstract class TouchControl : CustomControllerControl {}

    /// <summary>A touch control with interaction states (normal, highlighted, pressed, disabled) shown by transitions
    /// on a target graphic.</summary>
    public abstract class TouchInteractable : TouchControl {

        [SerializeField]
        private TransitionTypeFlags _transitionType = TransitionTypeFlags.ColorTint;
        [SerializeField]
        private ColorBlock _transitionColorTint = DefaultColorTint();
        [SerializeField]
        private Graphic _targetGraphic;

        public TransitionTypeFlags transitionType { get { return _transitionType; } set { _transitionType = value; } }

        public ColorBlock transitionColorTint { get { return _transitionColorTint; } set { _transitionColorTint = value; } }

        public Graphic targetGraphic { get { return _targetGraphic; } set { _targetGraphic = value; } }

        /// <summary>The state colors a new control starts with: white, dimmed when highlighted and pressed, half see-through
        /// when disabled, fading over a tenth of a second.</summary>
        internal static ColorBlock DefaultColorTint() {
            var block = new ColorBlock();
            block.normalColor = new Color(1f, 1f, 1f, 1f);
            block.highlightedColor = new Color(0.9607843f, 0.9607843f, 0.9607843f, 1f);
            block.pressedColor = new Color(0.78431374f, 0.78431374f, 0.78431374f, 1f);
            block.disabledColor = new Color(0.78431374f, 0.78431374f, 0.78431374f, 0.5019608f);
            block.fadeDuration = 0.1f;
            return block;
        }

        /// <summary>How the states are shown; several may be combined.</summary>
        [Flags]
        public enum TransitionTypeFlags {
            None = 0,
            ColorTint = 1,
            SpriteSwap = 2,
            Animation = 4
        }
    }

    public class TouchButton : TouchInteractable {}

    public class TouchJoystick : TouchInteractable {

        [SerializeField]
        private RectTransform _stickTransform;

        /// <summary>The moving part of the joystick.</summary>
        public RectTransform stickTransform { get { return _stickTransform; } set { _stickTransform = value; } }
    }

    public class TouchPad : TouchInteractable {}

    /// <summary>An area of the screen that touch controls may take their touches from.</summary>
    public class TouchRegion : TouchControl {}

    /// <summary>Drives custom controller axes from the device's tilt.</summary>
    public class TiltControl : CustomControllerControl {}
}
