// Replacement of the input system's core runtime (not the real library): controllers, the event
// argument types and the enums of the runtime events.
using System;

namespace Rewired {

    public enum ControllerType { Keyboard, Mouse, Joystick, Custom }

    public enum UpdateLoopType { Update, FixedUpdate, OnGUI }

    public enum InputActionEventType {
        Update,
        ButtonPressed, ButtonJustPressed, ButtonJustReleased, ButtonJustSinglePressed,
        ButtonShortPressed, ButtonJustShortPressed, ButtonShortPressJustReleased,
        ButtonLongPressed, ButtonJustLongPressed, ButtonLongPressJustReleased, ButtonRepeating,
        ButtonPressedForTime, ButtonJustPressedForTime, ButtonPressedForTimeJustReleased,
        ButtonJustDoublePressed, ButtonDoublePressHold, ButtonDoublePressJustReleased,
        NegativeButtonPressed, NegativeButtonJustPressed, NegativeButtonJustReleased, NegativeButtonJustSinglePressed,
        NegativeButtonShortPressed, NegativeButtonJustShortPressed, NegativeButtonShortPressJustReleased,
        NegativeButtonLongPressed, NegativeButtonJustLongPressed, NegativeButtonLongPressJustReleased, NegativeButtonRepeating,
        NegativeButtonPressedForTime, NegativeButtonJustPressedForTime, NegativeButtonPressedForTimeJustReleased,
        NegativeButtonJustDoublePressed, NegativeButtonDoublePressHold, NegativeButtonDoublePressJustReleased,
        AxisActive, AxisInactive, AxisRawActive, AxisRawInactive
    }

    public delegate void ActiveControllerChangedDelegate(Controller controller);

    /// <summary>
    /// The library's Controller also exposes its elements and enabled state, but this stub keeps
    /// only an id, a name and a type set once at construction.
    /// </summary>
    public abstract class Controller {
        protected Controller(int id, string name, ControllerType type) {
            this.id = id;
            this.name = name;
            this.type = type;
        }

        public int id { get; private set; }
        public string name { get; private set; }
        public ControllerType type { get; private set; }
    }

    public sealed class Joystick : Controller {
        internal Joystick(int id, string name) : base(id, name, ControllerType.Joystick) {}
    }

    public sealed class ControllerStatusChangedEventArgs : EventArgs {
        internal ControllerStatusChangedEventArgs(Controller controller) {
            controllerName = controller.name;
            controllerId = controller.id;
            controllerType = controller.type;
        }

        public string controllerName { get; private set; }
        public int controllerId { get; private set; }
        public ControllerType controllerType { get; private set; }
    }

    public sealed class ControllerAssignmentChangedEventArgs : EventArgs {
        internal ControllerAssignmentChangedEventArgs(Player player, Controller controller, bool assigned) {
            this.player = player;
            this.controller = controller;
            this.assigned = assigned;
        }

        public Player player { get; private set; }
        public Controller controller { get; private set; }
        public bool assigned { get; private set; }
    }

    public struct InputActionEventData {
        internal InputActionEventData(int playerId, int actionId, string actionName, InputActionEventType eventType, UpdateLoopType updateLoop, float value) {
            this.playerId = playerId;
            this.actionId = actionId;
            this.actionName = actionName;
            this.eventType = eventType;
            this.updateLoop = updateLoop;
            this.value = value;
        }

        public readonly int playerId;
        public readonly int actionId;
        public readonly string actionName;
        public readonly InputActionEventType eventType;
        public readonly UpdateLoopType updateLoop;
        /// <summary>
        /// The library's InputActionEventData reads the action's state through methods such as
        /// GetAxis and GetButton, but this stub only stores the single float passed to its
        /// constructor.
        /// </summary>
        public readonly float value;
    }
}
