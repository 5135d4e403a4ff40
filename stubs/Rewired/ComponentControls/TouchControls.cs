// Replacement of the input system's core runtime (not the real library): the touch-control components (controller, button, joystick, pad, region) and the tilt control.
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Rewired.ComponentControls.Data;

namespace Rewired.ComponentControls {

    /// <summary>The custom controller that touch controls placed under it feed.</summary>
    public class TouchController : CustomController {

        [SerializeField]
        private bool _disableMouseInputWhenEnabled = true;
        [SerializeField]
        private bool _useCustomController = true;

        /// <summary>Whether the controls under it feed a custom controller (else they only raise their events).</summary>
        public bool useCustomController { get { return _useCustomController; } set { _useCustomController = value; } }

        public override bool GetUseCustomController() { return _useCustomController; }
    }

    /// <summary>A custom controller control that is touched on screen; it needs a touch controller above it.</summary>
    public abstract class TouchControl : CustomControllerControl {

        public override Type GetRequiredControllerType() { return typeof(TouchController); }
    }

    /// <summary>Mouse buttons that act as touches on a control.</summary>
    [Flags]
    public enum MouseButtonFlags {
        None = 0,
        LeftButton = 1,
        RightButton = 2,
        MiddleButton = 4
    }

    /// <summary>The axes a touch pad reports.</summary>
    public enum TouchAxesMode {
        TwoD = 0,
        Horizontal = 1,
        Vertical = 2
    }

    /// <summary>A touch control with interaction states (normal, highlighted, pressed, disabled) shown by transitions
    /// on a target graphic.</summary>
    public abstract class TouchInteractable : TouchControl {

        [SerializeField]
        private bool _interactable = true;
        [SerializeField]
        private bool _visible = true;
        [SerializeField]
        private bool _hideWhenIdle;
        [SerializeField]
        private MouseButtonFlags _allowedMouseButtons = MouseButtonFlags.LeftButton;
        [SerializeField]
        private TransitionTypeFlags _transitionType = TransitionTypeFlags.ColorTint;
        [SerializeField]
        private ColorBlock _transitionColorTint = DefaultColorTint();
        [SerializeField]
        private SpriteState _transitionSpriteState;
        [SerializeField]
        private AnimationTriggers _transitionAnimationTriggers = new AnimationTriggers();
        [SerializeField]
        private Graphic _targetGraphic;
        /// <summary>
        /// This stub only stores these events and never invokes them, unlike Rewired, whose touch
        /// interactable raises them as its visibility and interaction state change.
        /// </summary>
        [SerializeField]
        private UnityEvent _onVisibilityChanged = new UnityEvent();
        [SerializeField]
        private UnityEvent _onInteractionStateTransition = new UnityEvent();
        [SerializeField]
        private UnityEvent _onInteractionStateChangedToNormal = new UnityEvent();
        [SerializeField]
        private UnityEvent _onInteractionStateChangedToHighlighted = new UnityEvent();
        [SerializeField]
        private UnityEvent _onInteractionStateChangedToPressed = new UnityEvent();
        [SerializeField]
        private UnityEvent _onInteractionStateChangedToDisabled = new UnityEvent();

        public TransitionTypeFlags transitionType { get { return _transitionType; } set { _transitionType = value; } }

        public ColorBlock transitionColorTint { get { return _transitionColorTint; } set { _transitionColorTint = value; } }

        /// <summary>The animator triggers of the four states (Animation transition).</summary>
        public AnimationTriggers transitionAnimationTriggers { get { return _transitionAnimationTriggers; } set { _transitionAnimationTriggers = value; } }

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

        /// <summary>How the states are shown; several may be combined. Tint is another name of ColorTint.</summary>
        [Flags]
        public enum TransitionTypeFlags {
            None = 0,
            ColorTint = 1,
            SpriteSwap = 2,
            Animation = 4,
            Tint = ColorTint
        }
    }

    /// <summary>An on-screen button: a button value, and an axis value the button drives.</summary>
    public class TouchButton : TouchInteractable {

        /// <summary>
        /// This stub only keeps the button's settings and reads no touch or mouse input, so no
        /// button or axis value ever reaches these targets, unlike Rewired, where the button
        /// handles pointer input and writes its values to the targeted custom controller elements.
        /// </summary>
        [SerializeField]
        private CustomControllerElementTargetSetForFloat _targetCustomControllerElement = new CustomControllerElementTargetSetForFloat();
        [SerializeField]
        private ButtonType _buttonType = ButtonType.Standard;
        [SerializeField]
        private bool _activateOnSwipeIn;
        [SerializeField]
        private bool _stayActiveOnSwipeOut;
        [SerializeField]
        private bool _followTouchPosition;
        [SerializeField]
        private bool _returnOnRelease = true;
        [SerializeField]
        private bool _animateOnReturn = true;
        [SerializeField]
        private float _returnSpeed = 200f;
        [SerializeField]
        private TouchRegion _touchRegion;
        [SerializeField]
        private bool _useTouchRegionOnly;
        [SerializeField]
        private bool _moveToTouchPosition;
        [SerializeField]
        private bool _animateOnMoveToTouch = true;
        [SerializeField]
        private float _moveToTouchSpeed = 200f;
        [SerializeField]
        private bool _useDigitalAxisSimulation = true;
        [SerializeField]
        private float _digitalAxisSensitivity = 3f;
        [SerializeField]
        private float _digitalAxisGravity = 3f;
        [SerializeField]
        private ControlAxis _axis = new ControlAxis();
        [SerializeField]
        private bool _manageRaycasting = true;
        [SerializeField]
        private UnityEvent _onButtonValueChanged = new UnityEvent();
        [SerializeField]
        private UnityEvent _onAxisValueChanged = new UnityEvent();
        [SerializeField]
        private UnityEvent _onButtonDown = new UnityEvent();
        [SerializeField]
        private UnityEvent _onButtonUp = new UnityEvent();

        public bool followTouchPosition { get { return _followTouchPosition; } set { _followTouchPosition = value; } }
        public bool returnOnRelease { get { return _returnOnRelease; } set { _returnOnRelease = value; } }
        public bool animateOnReturn { get { return _animateOnReturn; } set { _animateOnReturn = value; } }
        public TouchRegion touchRegion { get { return _touchRegion; } set { _touchRegion = value; } }
        public bool useTouchRegionOnly { get { return _useTouchRegionOnly; } set { _useTouchRegionOnly = value; } }
        public bool moveToTouchPosition { get { return _moveToTouchPosition; } set { _moveToTouchPosition = value; } }
        public bool animateOnMoveToTouch { get { return _animateOnMoveToTouch; } set { _animateOnMoveToTouch = value; } }
        public bool useDigitalAxisSimulation { get { return _useDigitalAxisSimulation; } set { _useDigitalAxisSimulation = value; } }

        public enum ButtonType {
            Standard = 0,
            ToggleSwitch = 1
        }
    }

    /// <summary>An on-screen joystick: a stick moved within a range gives two axis values; a tap gives a button value.</summary>
    public class TouchJoystick : TouchInteractable {

        /// <summary>
        /// As with the button, this stub moves no stick and writes no axis or tap value to these
        /// targets, unlike Rewired, whose joystick turns touches into values for the targeted
        /// elements.
        /// </summary>
        [SerializeField]
        private CustomControllerElementTargetSetForFloat _horizontalAxisCustomControllerElement = new CustomControllerElementTargetSetForFloat();
        [SerializeField]
        private CustomControllerElementTargetSetForFloat _verticalAxisCustomControllerElement = new CustomControllerElementTargetSetForFloat();
        [SerializeField]
        private CustomControllerElementTargetSetForBoolean _tapCustomControllerElement = new CustomControllerElementTargetSetForBoolean();
        [SerializeField]
        private RectTransform _stickTransform;
        [SerializeField]
        private Axes _axesToUse = Axes.Both;
        [SerializeField]
        private float _stickRange = 50f;
        [SerializeField]
        private bool _scaleStickRange = true;
        [SerializeField]
        private JoystickMode _joystickMode = JoystickMode.Analog;
        [SerializeField]
        private float _digitalModeDeadZone = 0.5f;
        [SerializeField]
        private int _snapDirections;
        [SerializeField]
        private bool _snapStickToTouch = true;
        [SerializeField]
        private bool _centerStickOnRelease = true;
        [SerializeField]
        private bool _activateOnSwipeIn;
        [SerializeField]
        private bool _stayActiveOnSwipeOut = true;
        [SerializeField]
        private bool _followTouchPosition;
        [SerializeField]
        private bool _returnOnRelease = true;
        [SerializeField]
        private bool _animateOnReturn = true;
        [SerializeField]
        private float _returnSpeed = 200f;
        [SerializeField]
        private TouchRegion _touchRegion;
        [SerializeField]
        private bool _useTouchRegionOnly;
        [SerializeField]
        private bool _moveToTouchPosition;
        [SerializeField]
        private bool _animateOnMoveToTouch = true;
        [SerializeField]
        private float _moveToTouchSpeed = 200f;
        [SerializeField]
        private bool _allowTap;
        [SerializeField]
        private float _tapTimeout = 0.25f;
        [SerializeField]
        private float _tapDistanceLimit = 10f;
        [SerializeField]
        private ControlAxis2D _axis2D = new ControlAxis2D();
        [SerializeField]
        private bool _manageRaycasting = true;
        [SerializeField]
        private UnityEvent _onValueChanged = new UnityEvent();
        [SerializeField]
        private UnityEvent _onStickPositionChanged = new UnityEvent();
        [SerializeField]
        private UnityEvent _onTap = new UnityEvent();
        [SerializeField]
        private UnityEvent _onTouchStarted = new UnityEvent();
        [SerializeField]
        private UnityEvent _onTouchEnded = new UnityEvent();

        /// <summary>The moving part of the joystick.</summary>
        public RectTransform stickTransform { get { return _stickTransform; } set { _stickTransform = value; } }
        public JoystickMode joystickMode { get { return _joystickMode; } set { _joystickMode = value; } }
        public bool followTouchPosition { get { return _followTouchPosition; } set { _followTouchPosition = value; } }
        public bool returnOnRelease { get { return _returnOnRelease; } set { _returnOnRelease = value; } }
        public bool animateOnReturn { get { return _animateOnReturn; } set { _animateOnReturn = value; } }
        public TouchRegion touchRegion { get { return _touchRegion; } set { _touchRegion = value; } }
        public bool useTouchRegionOnly { get { return _useTouchRegionOnly; } set { _useTouchRegionOnly = value; } }
        public bool moveToTouchPosition { get { return _moveToTouchPosition; } set { _moveToTouchPosition = value; } }
        public bool animateOnMoveToTouch { get { return _animateOnMoveToTouch; } set { _animateOnMoveToTouch = value; } }

        public enum Axes {
            Both = 0,
            OnlyHorizontal = 1,
            OnlyVertical = 2
        }

        /// <summary>Analog: the stick's position as it is; Digital: each axis -1, 0 or 1 past the dead zone.</summary>
        public enum JoystickMode {
            Analog = 0,
            Digital = 1
        }
    }

    /// <summary>An area that turns touch movement into axis values, taps and presses into button values.</summary>
    public class TouchPad : TouchInteractable {

        /// <summary>
        /// This stub's pad turns no touch movement into values, unlike Rewired, whose touch pad
        /// feeds these axis, tap and press targets.
        /// </summary>
        [SerializeField]
        private CustomControllerElementTargetSetForFloat _horizontalAxisCustomControllerElement = new CustomControllerElementTargetSetForFloat();
        [SerializeField]
        private CustomControllerElementTargetSetForFloat _verticalAxisCustomControllerElement = new CustomControllerElementTargetSetForFloat();
        [SerializeField]
        private CustomControllerElementTargetSetForBoolean _tapCustomControllerElement = new CustomControllerElementTargetSetForBoolean();
        [SerializeField]
        private CustomControllerElementTargetSetForBoolean _pressCustomControllerElement = new CustomControllerElementTargetSetForBoolean();
        [SerializeField]
        private TouchAxesMode _axesToUse = TouchAxesMode.TwoD;
        [SerializeField]
        private TouchPadMode _touchPadMode = TouchPadMode.Delta;
        [SerializeField]
        private ValueFormat _valueFormat = ValueFormat.Pixels;
        [SerializeField]
        private bool _useInertia;
        [SerializeField]
        private float _inertiaFriction = 3f;
        [SerializeField]
        private bool _activateOnSwipeIn = true;
        [SerializeField]
        private bool _stayActiveOnSwipeOut = true;
        [SerializeField]
        private bool _allowTap;
        [SerializeField]
        private float _tapTimeout = 0.25f;
        [SerializeField]
        private float _tapDistanceLimit = 10f;
        [SerializeField]
        private bool _allowPress;
        [SerializeField]
        private float _pressStartDelay = 0.5f;
        [SerializeField]
        private float _pressDistanceLimit = 10f;
        [SerializeField]
        private bool _hideAtRuntime;
        [SerializeField]
        private ControlAxis2D _axis2D = new ControlAxis2D();
        [SerializeField]
        private UnityEvent _onValueChanged = new UnityEvent();
        [SerializeField]
        private UnityEvent _onTap = new UnityEvent();
        [SerializeField]
        private UnityEvent _onPressDown = new UnityEvent();
        [SerializeField]
        private UnityEvent _onPressUp = new UnityEvent();

        /// <summary>Delta: the movement since the last frame; Position: the touch's place from where it started.</summary>
        public enum TouchPadMode {
            Delta = 0,
            Position = 1
        }

        public enum ValueFormat {
            Pixels = 0,
            ScreenRatio = 1
        }
    }

    /// <summary>An area of the screen that touch controls may take their touches from.</summary>
    public class TouchRegion : TouchInteractable {

        [SerializeField]
        private bool _hideAtRuntime = true;
    }

    /// <summary>Drives custom controller axes from the device's tilt.</summary>
    public class TiltControl : CustomControllerControl {

        [SerializeField]
        private TiltDirection _allowedTiltDirections = TiltDirection.Both;
        [SerializeField]
        private float _horizontalTiltLimit = 60f;
        [SerializeField]
        private float _horizontalRestAngle;
        [SerializeField]
        private CustomControllerElementTargetSetForFloat _horizontalTiltCustomControllerElement = new CustomControllerElementTargetSetForFloat();
        [SerializeField]
        private float _forwardTiltLimit = 60f;
        [SerializeField]
        private float _forwardRestAngle;
        [SerializeField]
        private CustomControllerElementTargetSetForFloat _forwardTiltCustomControllerElement = new CustomControllerElementTargetSetForFloat();
        [SerializeField]
        private ControlAxis2D _axis2D = new ControlAxis2D();

        public enum TiltDirection {
            Both = 0,
            Horizontal = 1,
            Forward = 2
        }
    }
}
