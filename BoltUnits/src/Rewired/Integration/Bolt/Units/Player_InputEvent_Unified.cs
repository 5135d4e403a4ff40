/*
 * Subscribes a graph event unit to one input event of a Rewired Player and fires the unit each
 * time that event occurs, exposing the event data on its output port. Definition builds the input
 * ports from the two option toggles and the chosen event type. StartListening resolves the player
 * once, asks ArgumentHelper for any extra event arguments, and then picks the matching
 * AddInputEventDelegate overload. The callback stores the event data in a field before calling
 * Trigger, and the output port reads that field. StopListening removes the callback from the same
 * stored player.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Ludiq;
using Bolt;

namespace Rewired.Integration.Bolt.Units
{
    [UnitCategory("Events/Input/Rewired/Player")]
    [UnitShortTitle("OnInput")]
    [UnitSurtitle("Rewired.Player")]
    [UnitTitle("OnInput")]
    public sealed class Player_InputEvent_Unified : GlobalEvent
    {
        // Result available in output port 
        private InputActionEventData _temp_eventArgs;
        /// <summary>
        /// Player resolved in StartListening and kept, so StopListening removes the callback from
        /// the same player even if the player input has changed since; it stays null when no player
        /// was found.
        /// </summary>
        private Player _temp_player;

        /// <summary>
        /// The Player to subscribe to.
        /// </summary>
        [DoNotSerialize]
        [PortLabel("Player")] // The label to display on the port.
        public ValueInput input_player { get; private set; }

        /// <summary>
        /// Use playerId instead of Player input.
        /// </summary>
        [Inspectable]
        [InspectorToggleLeft]
        [UnitHeaderInspectable("Use Player Id")]
        public bool option_usePlayerId { get; set; } = true;

        /// <summary>
        /// The update loop to listen in.
        /// </summary>
        [DoNotSerialize]
        [PortLabel("Update Loop")]
        public ValueInput param_updateLoopType { get; private set; }

        /// <summary>
        /// Use actionId instead of actionName input.
        /// </summary>
        [Inspectable]
        [InspectorToggleLeft]
        [UnitHeaderInspectable("Use Action Id")]
        public bool option_useActionId { get; set; }

        /// <summary>
        /// The Rewired action to subscribe to.
        /// </summary>
        [DoNotSerialize]
        [PortLabel("Action")]
        public ValueInput param_action { get; private set; }

        /// <summary>
        /// The event to subscribe to.
        /// </summary>
        [Inspectable]
        [UnitHeaderInspectable("Event")]
        public InputActionEventType param_eventType { get; set; }

        /// <summary>
        /// Used by the double press events
        /// </summary>
        [DoNotSerialize]
        [PortLabel("Speed")]
        public ValueInput param_arguments_speed { get; private set; }
        /// <summary>
        /// Used by the pressed for time events
        /// </summary>
        [DoNotSerialize]
        [PortLabel("Time")]
        public ValueInput param_arguments_time { get; private set; }
        /// <summary>
        /// Used by the pressed for time and pressed for time just released events
        /// </summary>
        [DoNotSerialize]
        [PortLabel("Expire In")]
        public ValueInput param_arguments_expireIn { get; private set; }

        /// <summary>
        /// The resulting event data from the event.
        /// </summary>
        [DoNotSerialize]
        [PortLabelHidden]
        public ValueOutput output { get; private set; }


        /// <summary>
        /// Which ports exist depends on option_usePlayerId, option_useActionId and param_eventType
        /// when this runs; ports that are not created stay null, and StartListening checks for that
        /// before reading the argument ports.
        /// </summary>
        protected override void Definition()
        {
            base.Definition();

            // Inputs

            if (option_usePlayerId)
            {
                // An unconnected player id falls back to 0.
                input_player = ValueInput<int>("playerId", default(int));
            }
            else
            {
                input_player = ValueInput<Player>("player");
            }

            // An unconnected update loop input falls back to the enum's default value.
            param_updateLoopType = ValueInput<UpdateLoopType>("param_updateLoopType", default(UpdateLoopType));

            if (option_useActionId)
            {
                // The action id defaults to 0, which StartListening treats as a real action; only
                // negative ids subscribe without an action filter.
                param_action = ValueInput<int>("actionId");
                param_action.SetDefaultValue(default(int), debugValueEvenIfConnected: false);
            }
            else
            {
                // The action name defaults to empty, which StartListening treats as no action
                // filter.
                param_action = ValueInput<string>("actionName");
                param_action.SetDefaultValue(string.Empty, debugValueEvenIfConnected: false);
            }

            var eventType = param_eventType;

            // Argument ports are added only for event types that use them; for example,
            // ButtonJustPressedForTime gets a Time port but no Expire In port, and
            // ButtonPressedForTime gets both.
            if (ArgumentHelper.UsesArgSpeed(eventType)) param_arguments_speed = ValueInput<float>("speed", 0f);
            if (ArgumentHelper.UsesArgTime(eventType)) param_arguments_time = ValueInput<float>("time", 0f);
            if (ArgumentHelper.UsesArgExpireIn(eventType)) param_arguments_expireIn = ValueInput<float>("expireIn", 0f);
            

            // Outputs
            
            output = ValueOutput<InputActionEventData>("output", getOutput => _OnGet_output());
        }
        
        /// <summary>
        /// Returns the data from the most recent event; before any event arrives it is the default
        /// value of the struct.
        /// </summary>
        private InputActionEventData _OnGet_output()
        {
            return _temp_eventArgs;
        }


        // Listening to the event:

        public override void StartListening()
        {
            // The player is read once when listening starts, so a later change to the player input
            // has no effect until listening restarts.
            _temp_player = (option_usePlayerId)
                ? ReInput.players.GetPlayer(input_player.GetValue<int>())
                : input_player.GetValue<Player>();

            // With no player nothing is subscribed, but base.StartListening still runs below.
            if (_temp_player != null)
            {
                var eventType = param_eventType;
                // A getter is passed only when its port exists and yields a non-null value;
                // otherwise null is passed and GetArguments uses 0 for that argument.
                object[] args = ArgumentHelper.GetArguments(eventType,
                    param_arguments_speed != null && param_arguments_speed.GetValue() != null ? () => param_arguments_speed.GetValue<float>() : (Func<float>)null,
                    param_arguments_time != null && param_arguments_time.GetValue() != null ? () => param_arguments_time.GetValue<float>() : (Func<float>)null,
                    param_arguments_expireIn != null && param_arguments_expireIn.GetValue() != null ? () => param_arguments_expireIn.GetValue<float>() : (Func<float>)null
                    );

                // A null result means the event type takes no extra arguments, or every argument
                // it has was left out, so the overloads without an argument array are used.
                if (args == null)
                {
                    // The port's type records whether it was built for an action name or an action
                    // id, so only one of this block and the int block below can match.
                    if (param_action.type == typeof(string))
                    {
                        string actionName = param_action.GetValue<string>();
                        // An empty or null name subscribes the delegate for the event type without
                        // tying it to one action.
                        if (!string.IsNullOrEmpty(actionName))
                        {
                            _temp_player.AddInputEventDelegate(_OnEventReceived, param_updateLoopType.GetValue<UpdateLoopType>(), eventType, actionName);
                        }
                        else
                        {
                            _temp_player.AddInputEventDelegate(_OnEventReceived, param_updateLoopType.GetValue<UpdateLoopType>(), eventType);
                        }
                    }
                    if (param_action.type == typeof(int))
                    {
                        int actionId = param_action.GetValue<int>();
                        // 0 is a valid action id; only a negative id subscribes without an action
                        // filter.
                        if (actionId >= 0)
                        {
                            _temp_player.AddInputEventDelegate(_OnEventReceived, param_updateLoopType.GetValue<UpdateLoopType>(), eventType, actionId);
                        }
                        else
                        {
                            _temp_player.AddInputEventDelegate(_OnEventReceived, param_updateLoopType.GetValue<UpdateLoopType>(), eventType);
                        }
                    }
                }
                else
                {
                    // Same choice of action filter as the branch above, but the argument array is
                    // passed as well.
                    if (param_action.type == typeof(string))
                    {
                        string actionName = param_action.GetValue<string>();
                        if (!string.IsNullOrEmpty(actionName))
                        {
                            _temp_player.AddInputEventDelegate(_OnEventReceived, param_updateLoopType.GetValue<UpdateLoopType>(), eventType, actionName, args);
                        }
                        else
                        {
                            _temp_player.AddInputEventDelegate(_OnEventReceived, param_updateLoopType.GetValue<UpdateLoopType>(), eventType, args);
                        }
                    }
                    if (param_action.type == typeof(int))
                    {
                        int actionId = param_action.GetValue<int>();
                        if (actionId >= 0)
                        {
                            _temp_player.AddInputEventDelegate(_OnEventReceived, param_updateLoopType.GetValue<UpdateLoopType>(), eventType, actionId, args);
                        }
                        else
                        {
                            _temp_player.AddInputEventDelegate(_OnEventReceived, param_updateLoopType.GetValue<UpdateLoopType>(), eventType, args);
                        }
                    }
                }
            }

            // Called whether or not a delegate was added.
            base.StartListening();
        }

        public override void StopListening()
        {
            // Skipped when StartListening found no player, since nothing was added then.
            if (_temp_player != null)
            {
                _temp_player.RemoveInputEventDelegate(_OnEventReceived);
            }

            base.StopListening();
        }

        /// <summary>
        /// The data is stored before Trigger so that the output port returns this event's data
        /// while the triggered flow runs.
        /// </summary>
        private void _OnEventReceived(InputActionEventData args)
        {
            _temp_eventArgs = args;
            Trigger();
        }

        #region Helpers

        /// <summary>
        /// Maps each event type to the extra arguments it takes and builds the argument array. The
        /// lists are static and reused, being cleared at the start of each call.
        /// </summary>
        private static class ArgumentHelper
        {
            // max required arguments for all the event types supporting input args
            private const int MAX_ARGUMENTS = 2;

            /// <summary>
            /// One candidate argument: its value, whether it has a value worth passing, and whether
            /// it is optional.
            /// </summary>
            private struct ArgumentInfo
            {
                public object value;
                public bool isNonNull; // argument has a value to pass
                public bool isOptional; // argument is optional
            }

            /// <summary>
            /// Buffers shared across all calls; each GetArguments call clears the one it fills
            /// before use.
            /// </summary>
            private static readonly List<ArgumentInfo> _tempArgumentInfos = new List<ArgumentInfo>(MAX_ARGUMENTS);
            private static readonly List<object> _tempArguments = new List<object>(MAX_ARGUMENTS);

            /// <summary>
            /// True for the six pressed-for-time event types, positive and negative, which take a
            /// Time argument.
            /// </summary>
            public static bool UsesArgTime(InputActionEventType eventType)
            {
                switch (eventType)
                {
                    case InputActionEventType.ButtonPressedForTime:
                    case InputActionEventType.ButtonJustPressedForTime:
                    case InputActionEventType.ButtonPressedForTimeJustReleased:
                    case InputActionEventType.NegativeButtonPressedForTime:
                    case InputActionEventType.NegativeButtonJustPressedForTime:
                    case InputActionEventType.NegativeButtonPressedForTimeJustReleased:
                    return true;
                    default: return false;
                }
            }

            /// <summary>
            /// True for the four pressed-for-time types that also take Expire In; the two
            /// just-pressed-for-time types take only Time.
            /// </summary>
            public static bool UsesArgExpireIn(InputActionEventType eventType)
            {
                switch (eventType)
                {
                    case InputActionEventType.ButtonPressedForTime:
                    case InputActionEventType.ButtonPressedForTimeJustReleased:
                    case InputActionEventType.NegativeButtonPressedForTime:
                    case InputActionEventType.NegativeButtonPressedForTimeJustReleased:
                    return true;
                    default: return false;
                }
            }

            /// <summary>
            /// True for the six double-press event types, which take a Speed argument.
            /// </summary>
            public static bool UsesArgSpeed(InputActionEventType eventType)
            {
                switch (eventType)
                {
                    case InputActionEventType.ButtonJustDoublePressed:
                    case InputActionEventType.ButtonDoublePressHold:
                    case InputActionEventType.ButtonDoublePressJustReleased:
                    case InputActionEventType.NegativeButtonJustDoublePressed:
                    case InputActionEventType.NegativeButtonDoublePressHold:
                    case InputActionEventType.NegativeButtonDoublePressJustReleased:
                    return true;
                    default: return false;
                }
            }

            /// <summary>
            /// Builds the argument list for an event type from the getters, using 0 for any null
            /// getter, then trims it with the private overload. Types that take no arguments return
            /// null, and a type not listed in any case throws NotImplementedException.
            /// </summary>
            public static object[] GetArguments(InputActionEventType eventType, Func<float> getSpeed, Func<float> getTime, Func<float> getExpireIn)
            {
                _tempArgumentInfos.Clear();
                float arg;

                switch (eventType)
                {
                    case InputActionEventType.Update:
                    case InputActionEventType.ButtonPressed:
                    case InputActionEventType.ButtonJustPressed:
                    case InputActionEventType.ButtonJustReleased:
                    case InputActionEventType.ButtonJustSinglePressed:
                    case InputActionEventType.ButtonShortPressed:
                    case InputActionEventType.ButtonJustShortPressed:
                    case InputActionEventType.ButtonShortPressJustReleased:
                    case InputActionEventType.ButtonLongPressed:
                    case InputActionEventType.ButtonJustLongPressed:
                    case InputActionEventType.ButtonLongPressJustReleased:
                    case InputActionEventType.ButtonRepeating:
                    case InputActionEventType.NegativeButtonPressed:
                    case InputActionEventType.NegativeButtonJustPressed:
                    case InputActionEventType.NegativeButtonJustReleased:
                    case InputActionEventType.NegativeButtonJustSinglePressed:
                    case InputActionEventType.NegativeButtonShortPressed:
                    case InputActionEventType.NegativeButtonJustShortPressed:
                    case InputActionEventType.NegativeButtonShortPressJustReleased:
                    case InputActionEventType.NegativeButtonLongPressed:
                    case InputActionEventType.NegativeButtonJustLongPressed:
                    case InputActionEventType.NegativeButtonLongPressJustReleased:
                    case InputActionEventType.NegativeButtonRepeating:
                    case InputActionEventType.AxisActive:
                    case InputActionEventType.AxisInactive:
                    case InputActionEventType.AxisRawActive:
                    case InputActionEventType.AxisRawInactive:
                    // These event types take no extra arguments.
                    return null;

                    case InputActionEventType.ButtonJustPressedForTime:
                    case InputActionEventType.NegativeButtonJustPressedForTime:
                        // time:Time
                        arg = (getTime != null) ? getTime() : 0f;
                        // Time is not optional and is always kept, even when it is 0.
                        _tempArgumentInfos.Add(new ArgumentInfo() { isOptional = false, value = arg, isNonNull = true });
                        return GetArguments(_tempArgumentInfos);

                    case InputActionEventType.ButtonPressedForTime:
                    case InputActionEventType.ButtonPressedForTimeJustReleased:
                    case InputActionEventType.NegativeButtonPressedForTime:
                    case InputActionEventType.NegativeButtonPressedForTimeJustReleased:
                        // time:Time; expireIn:ExpireIn (left out when 0)
                        arg = (getTime != null) ? getTime() : 0f;
                        float arg2 = (getExpireIn != null) ? getExpireIn() : 0f;
                        _tempArgumentInfos.Add(new ArgumentInfo() { isOptional = false, value = arg, isNonNull = true });
                        // Expire In is kept only when greater than 0; for example, time 2 with
                        // expireIn 0 gives [2], and time 2 with expireIn 1.5 gives [2, 1.5].
                        _tempArgumentInfos.Add(new ArgumentInfo() { isOptional = false, value = arg2, isNonNull = arg2 > 0f });
                        return GetArguments(_tempArgumentInfos);

                    case InputActionEventType.ButtonJustDoublePressed:
                    case InputActionEventType.ButtonDoublePressHold:
                    case InputActionEventType.ButtonDoublePressJustReleased:
                    case InputActionEventType.NegativeButtonJustDoublePressed:
                    case InputActionEventType.NegativeButtonDoublePressHold:
                    case InputActionEventType.NegativeButtonDoublePressJustReleased:
                        // optional; speed:Speed
                        arg = (getSpeed != null) ? getSpeed() : 0f;
                        // Speed is optional and kept only when greater than 0; with speed 0 the
                        // list ends up empty and null is returned.
                        _tempArgumentInfos.Add(new ArgumentInfo() { isOptional = true, value = arg, isNonNull = arg > 0f });
                        return GetArguments(_tempArgumentInfos);

                    default:
                        throw new NotImplementedException();
                }
            }

            /// <summary>
            /// Walks the list from last to first. An argument is kept if it has a value, or if any
            /// later optional argument has one, so that earlier positions are filled and the kept
            /// arguments stay in the right slots. Trailing arguments without values are dropped.
            /// </summary>
            private static object[] GetArguments(List<ArgumentInfo> argumentInfos)
            {
                _tempArguments.Clear();
                bool hasPrevOptionalArgHaveValue = false;

                // Accumulate args in reverse order
                for (int i = argumentInfos.Count - 1; i >= 0; i--)
                {
                    var argInfo = argumentInfos[i];
                    // Once an optional argument with a value is seen, every earlier argument is
                    // kept as well.
                    if (argInfo.isOptional && argInfo.isNonNull) hasPrevOptionalArgHaveValue = true;
                    if (hasPrevOptionalArgHaveValue || argInfo.isNonNull) _tempArguments.Add(argInfo.value);
                }
                // Null tells the caller to use the overload without an argument array.
                if (_tempArguments.Count == 0) return null;
                // Put the arguments back in order
                _tempArguments.Reverse();
                // ToArray returns a new array, so clearing and refilling the shared buffer on the
                // next call does not change the array already returned.
                return _tempArguments.ToArray();
            }
        }
        #endregion
    }
}
