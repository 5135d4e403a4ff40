// Replacement of the input system's core runtime (not the real library): a player, its assigned
// controllers and its action input events. Members marked "stand-in only" play the game for EditorHost.
using System;
using System.Collections.Generic;

namespace Rewired {

    /// <summary>
    /// Player keeps one state per action, built from the action names with ids by position, plus
    /// the callbacks added for input events and a helper holding its assigned controllers and
    /// last-active-controller delegates. SetActionValue sets an action's value and, when that value
    /// is nonzero and a controller is given, remembers that controller until TakeActiveController
    /// hands it out once. On each UpdateActions call, every action first updates its positive and
    /// negative button states from the sign of its value at the given time. Next, each registration
    /// for that update loop and action is checked by Fires against its event type, and then
    /// EndUpdate keeps this update's pressed state and hold time for the just-pressed and crossed
    /// checks of the next update. Matching callbacks are only called after every action is done,
    /// from a separate list, so a callback that adds or removes registrations does not disturb the
    /// loop over them.
    /// </summary>
    public delegate void PlayerActiveControllerChangedDelegate(Player player, Controller controller);

    public sealed class Player {

        // Times of the default input behavior, in seconds.
        private const float DoublePressSpeed = 0.3f;
        /// <summary>
        /// All five times are fixed here for every action, whereas in the library they come from
        /// the input behavior assigned to each action and can be changed there.
        /// </summary>
        private const float ShortPressTime = 0.25f;
        private const float LongPressTime = 1f;
        private const float RepeatDelay = 0.5f;
        private const float RepeatRate = 0.1f;

        private readonly ControllerHelper _controllers;
        private readonly ActionState[] actions;
        private readonly List<InputEventRegistration> registrations = new List<InputEventRegistration>();
        private Controller pendingActiveController;
        internal readonly Dictionary<string, int> mappedElements = new Dictionary<string, int>();

        internal Player(int id, string name, IList<string> actionNames) {
            this.id = id;
            this.name = name;
            _controllers = new ControllerHelper(this);
            actions = new ActionState[actionNames.Count];
            for(int i = 0; i < actions.Length; i++) actions[i] = new ActionState { id = i, name = actionNames[i] };
        }

        public int id { get; private set; }
        public string name { get; private set; }
        public ControllerHelper controllers { get { return _controllers; } }

        public void AddInputEventDelegate(Action<InputActionEventData> callback, UpdateLoopType updateLoop, InputActionEventType eventType) {
            Register(callback, updateLoop, eventType, -1, null);
        }

        public void AddInputEventDelegate(Action<InputActionEventData> callback, UpdateLoopType updateLoop, InputActionEventType eventType, string actionName) {
            if(GetActionId(actionName) >= 0) Register(callback, updateLoop, eventType, GetActionId(actionName), null);
        }

        public void AddInputEventDelegate(Action<InputActionEventData> callback, UpdateLoopType updateLoop, InputActionEventType eventType, int actionId) {
            if(GetActionName(actionId) != null) Register(callback, updateLoop, eventType, actionId, null);
        }

        public void AddInputEventDelegate(Action<InputActionEventData> callback, UpdateLoopType updateLoop, InputActionEventType eventType, object[] arguments) {
            Register(callback, updateLoop, eventType, -1, arguments);
        }

        public void AddInputEventDelegate(Action<InputActionEventData> callback, UpdateLoopType updateLoop, InputActionEventType eventType, string actionName, object[] arguments) {
            if(GetActionId(actionName) >= 0) Register(callback, updateLoop, eventType, GetActionId(actionName), arguments);
        }

        public void AddInputEventDelegate(Action<InputActionEventData> callback, UpdateLoopType updateLoop, InputActionEventType eventType, int actionId, object[] arguments) {
            if(GetActionName(actionId) != null) Register(callback, updateLoop, eventType, actionId, arguments);
        }

        /// <summary>Removes every registration of the callback (matched by value, so a new delegate of the same method matches).</summary>
        public void RemoveInputEventDelegate(Action<InputActionEventData> callback) {
            registrations.RemoveAll(r => r.callback.Equals(callback));
        }

        /// <summary>Stand-in only: the value the action reads from now on, coming from that controller (null: no controller).</summary>
        public void SetActionValue(string actionName, float value, Controller controller) {
            int actionId = GetActionId(actionName);
            if(actionId < 0) throw new ArgumentException("No action named " + actionName);
            actions[actionId].value = value;
            if(value != 0f && controller != null) pendingActiveController = controller;
        }

        internal int GetActionId(string actionName) {
            return Array.FindIndex(actions, a => a.name == actionName);
        }

        internal string GetActionName(int actionId) {
            return actionId >= 0 && actionId < actions.Length ? actions[actionId].name : null;
        }

        internal Controller TakeActiveController() {
            Controller controller = pendingActiveController;
            pendingActiveController = null;
            return controller;
        }

        private void Register(Action<InputActionEventData> callback, UpdateLoopType updateLoop, InputActionEventType eventType, int actionId, object[] arguments) {
            // actionId -1: every action. An id or name that names no action registers nothing (checked by the callers).
            if(callback == null) return;
            registrations.Add(new InputEventRegistration {
                callback = callback, updateLoop = updateLoop, eventType = eventType, actionId = actionId,
                arg0 = arguments != null && arguments.Length > 0 ? Convert.ToSingle(arguments[0]) : 0f,
                arg1 = arguments != null && arguments.Length > 1 ? Convert.ToSingle(arguments[1]) : 0f
            });
        }

        internal void UpdateActions(UpdateLoopType updateLoop, float time) {
            var fired = new List<KeyValuePair<InputEventRegistration, ActionState>>();
            foreach(var action in actions) {
                action.Update(time);
                foreach(var r in registrations) {
                    if(r.updateLoop != updateLoop || (r.actionId >= 0 && r.actionId != action.id)) continue;
                    if(Fires(r, action)) fired.Add(new KeyValuePair<InputEventRegistration, ActionState>(r, action));
                }
                action.EndUpdate();
            }
            foreach(var f in fired) {
                f.Key.callback(new InputActionEventData(id, f.Value.id, f.Value.name, f.Key.eventType, updateLoop, f.Value.value));
            }
        }

        private static bool Fires(InputEventRegistration r, ActionState a) {
            switch(r.eventType) {
                case InputActionEventType.Update: return true;
                case InputActionEventType.AxisActive:
                case InputActionEventType.AxisRawActive: return a.value != 0f;
                case InputActionEventType.AxisInactive:
                case InputActionEventType.AxisRawInactive: return a.value == 0f;
            }
            string name = r.eventType.ToString();
            ButtonState b = name.StartsWith("Negative") ? a.negative : a.positive;
            float time = r.arg0 > 0f ? r.arg0 : 0f;
            float expireIn = r.arg1;
            float speed = r.arg0 > 0f ? r.arg0 : DoublePressSpeed;
            switch(name.Replace("NegativeButton", "Button")) {
                case "ButtonPressed": return b.pressed;
                case "ButtonJustPressed": return b.JustPressed;
                case "ButtonJustReleased": return b.JustReleased;
                case "ButtonJustSinglePressed": return b.JustConfirmedSingle(DoublePressSpeed);
                case "ButtonShortPressed": return b.pressed && b.held >= ShortPressTime && b.held < LongPressTime;
                case "ButtonJustShortPressed": return b.pressed && b.Crossed(ShortPressTime);
                case "ButtonShortPressJustReleased": return b.JustReleased && b.lastHeld >= ShortPressTime && b.lastHeld < LongPressTime;
                case "ButtonLongPressed": return b.pressed && b.held >= LongPressTime;
                case "ButtonJustLongPressed": return b.pressed && b.Crossed(LongPressTime);
                case "ButtonLongPressJustReleased": return b.JustReleased && b.lastHeld >= LongPressTime;
                case "ButtonRepeating": return b.JustPressed || (b.pressed && b.held >= RepeatDelay && b.RepeatTick(RepeatDelay, RepeatRate));
                case "ButtonPressedForTime": return b.pressed && b.held >= time && (expireIn <= 0f || b.held < time + expireIn);
                case "ButtonJustPressedForTime": return b.pressed && b.Crossed(time);
                case "ButtonPressedForTimeJustReleased": return b.JustReleased && b.lastHeld >= time && (expireIn <= 0f || b.lastHeld < time + expireIn);
                case "ButtonJustDoublePressed": return b.JustPressed && b.IsDoublePress(speed);
                case "ButtonDoublePressHold": return b.pressed && b.IsDoublePress(speed);
                case "ButtonDoublePressJustReleased": return b.JustReleased && b.IsDoublePress(speed);
            }
            return false;
        }

        public sealed class ControllerHelper {
            private readonly Player player;
            private readonly List<Controller> assigned = new List<Controller>();
            private readonly LastActiveControllerDelegates<PlayerActiveControllerChangedDelegate> delegates = new LastActiveControllerDelegates<PlayerActiveControllerChangedDelegate>();
            private Controller lastActiveController;

            internal ControllerHelper(Player player) { this.player = player; }

            public event Action<ControllerAssignmentChangedEventArgs> ControllerAddedEvent;
            public event Action<ControllerAssignmentChangedEventArgs> ControllerRemovedEvent;

            public void AddLastActiveControllerChangedDelegate(PlayerActiveControllerChangedDelegate d, ControllerType controllerType) {
                delegates.Add(d, controllerType);
            }

            public void AddLastActiveControllerChangedDelegate(PlayerActiveControllerChangedDelegate d) {
                delegates.Add(d, null);
            }

            public void RemoveLastActiveControllerChangedDelegate(PlayerActiveControllerChangedDelegate d) {
                delegates.Remove(d);
            }

            /// <summary>Stand-in only: assigns the controller to this player.</summary>
            public void AddController(Controller controller) {
                if(controller == null || assigned.Contains(controller)) return;
                assigned.Add(controller);
                if(ControllerAddedEvent != null) ControllerAddedEvent(new ControllerAssignmentChangedEventArgs(player, controller, true));
            }

            /// <summary>Stand-in only: takes the controller from this player.</summary>
            public void RemoveController(Controller controller) {
                if(!assigned.Remove(controller)) return;
                if(ControllerRemovedEvent != null) ControllerRemovedEvent(new ControllerAssignmentChangedEventArgs(player, controller, false));
            }

            internal void SetLastActiveController(Controller controller) {
                if(controller == lastActiveController) return;
                lastActiveController = controller;
                foreach(var d in delegates.For(controller)) d(player, controller);
            }
        }

        private sealed class InputEventRegistration {
            public Action<InputActionEventData> callback;
            public UpdateLoopType updateLoop;
            public InputActionEventType eventType;
            public int actionId;
            public float arg0, arg1;
        }

        private sealed class ActionState {
            public int id;
            public string name;
            public float value;
            public readonly ButtonState positive = new ButtonState();
            public readonly ButtonState negative = new ButtonState();

            public void Update(float time) {
                positive.Update(value > 0f, time);
                negative.Update(value < 0f, time);
            }

            public void EndUpdate() {
                positive.EndUpdate();
                negative.EndUpdate();
            }
        }

        /// <summary>The button state of one pole of an action over the updates.</summary>
        private sealed class ButtonState {
            public bool pressed, wasPressed;
            public float held, prevHeld, lastHeld;
            private float now, prevNow, pressStart = float.NegativeInfinity, prevPressStart = float.NegativeInfinity;
            private float pendingSingleSince = float.NaN;

            public bool JustPressed { get { return pressed && !wasPressed; } }
            public bool JustReleased { get { return !pressed && wasPressed; } }

            public void Update(bool isPressed, float time) {
                prevNow = now;
                now = time;
                pressed = isPressed;
                if(JustPressed) {
                    prevPressStart = pressStart;
                    pressStart = time;
                    pendingSingleSince = IsDoublePress(DoublePressSpeed) ? float.NaN : time;
                }
                if(pressed) held = time - pressStart;
                if(JustReleased) lastHeld = time - pressStart;
            }

            public void EndUpdate() {
                wasPressed = pressed;
                prevHeld = pressed ? held : 0f;
                if(!pressed) held = 0f;
            }

            /// <summary>Whether the hold time reached the given time in this update.</summary>
            public bool Crossed(float time) {
                return held >= time && (!wasPressed || prevHeld < time);
            }

            public bool IsDoublePress(float speed) {
                return pressStart - prevPressStart <= speed;
            }

            /// <summary>A press is a single press once no second press followed within the double press speed.</summary>
            public bool JustConfirmedSingle(float speed) {
                return !float.IsNaN(pendingSingleSince) && pressStart == pendingSingleSince
                    && now - pendingSingleSince >= speed && prevNow - pendingSingleSince < speed;
            }

            public bool RepeatTick(float delay, float rate) {
                return Math.Floor((held - delay) / rate) != Math.Floor((prevHeld - delay) / rate) || prevHeld < delay;
            }
        }
    }
}
