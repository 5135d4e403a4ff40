// Replacement of the input system's core runtime (not the real library): the effects that show a touch joystick's direction (an angle indicator) and reach (a radial indicator).
using UnityEngine;

namespace Rewired.ComponentControls.Effects {

    /// <summary>Turns toward the joystick's angle (or a fixed angle) and fades with its value or its distance from
    /// that angle, between a normal and an active color.</summary>
    public class TouchJoystickAngleIndicator : MonoBehaviour {

        [SerializeField]
        private bool _visible = true;
        [SerializeField]
        private bool _targetAngleFromRotation = true;
        [SerializeField]
        private float _targetAngle;
        [SerializeField]
        private bool _fadeWithValue = true;
        [SerializeField]
        private bool _fadeWithAngle = true;
        [SerializeField]
        private float _fadeRange = 90f;
        [SerializeField]
        private Color _activeColor = Color.white;
        [SerializeField]
        private Color _normalColor = new Color(1f, 1f, 1f, 0f);
    }

    /// <summary>A ring scaled to the joystick's stick range (by a ratio, with the sprite's or its own aspect), moved
    /// out by an offset.</summary>
    public class TouchJoystickRadialIndicator : MonoBehaviour {

        [SerializeField]
        private bool _scale = true;
        [SerializeField]
        private float _scaleRatio = 1f;
        [SerializeField]
        private bool _preserveSpriteAspectRatio = true;
        [SerializeField]
        private float _aspectRatioX = 1f;
        [SerializeField]
        private float _aspectRatioY = 1f;
        [SerializeField]
        private float _offset;
    }
}
