/*
 * Graph event unit that fires when a Rewired Player's last active controller changes, optionally
 * only when the new controller is of a chosen controller type. StartListening resolves the player
 * once and registers the callback, with the type filter when the option is on. The callback stores
 * the reported player and controller before calling Trigger, and the two output ports return those
 * stored values. StopListening removes the callback from the same stored player.
 */
using System;

using Ludiq;
using Bolt;

namespace Rewired.Integration.Bolt.Units
{
    [UnitCategory("Events/Input/Rewired/Player")]
    [UnitShortTitle("OnLastActiveControllerChanged")]
    [UnitSurtitle("Rewired.Player")]
    [UnitTitle("OnLastActiveControllerChanged")]
    public sealed class Player_PlayerHelper_LastActiveControllerChangedEvent_Unified : GlobalEvent
    {
        // Results available in output ports
        private Player _temp_eventArgs_player;
        private Controller _temp_eventArgs_controller;
        /// <summary>
        /// Player resolved in StartListening and kept, so StopListening unsubscribes from the same
        /// player; it stays null when no player was found.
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
        /// Only fire when the new controller is of the specified controller type.
        /// </summary>
        [Inspectable]
        [InspectorToggleLeft]
        [UnitHeaderInspectable("By Controller Type")]
        public bool option_useControllerType { get; set; }

        /// <summary>
        /// The controller type
        /// </summary>
        [DoNotSerialize]
        [PortLabel("Controller Type")]
        public ValueInput param_controllerType { get; private set; }

        /// <summary>
        /// The resulting player.
        /// </summary>
        [DoNotSerialize]
        [PortLabel("Player")]
        public ValueOutput output_player { get; private set; }

        /// <summary>
        /// The resulting controller.
        /// </summary>
        [DoNotSerialize]
        [PortLabel("Controller")]
        public ValueOutput output_controller { get; private set; }


        /// <summary>
        /// The controller type port exists only while option_useControllerType is on, and
        /// StartListening reads it only in that case.
        /// </summary>
        protected override void Definition()
        {
            base.Definition();

            // Inputs

            if (option_usePlayerId)
            {
                input_player = ValueInput<int>("playerId", default(int));
            }
            else
            {
                input_player = ValueInput<Player>("player");
            }

            if (option_useControllerType)
            {
                // An unconnected controller type defaults to Joystick.
                param_controllerType = ValueInput<ControllerType>("param_controllerType", ControllerType.Joystick);
            }

            // Outputs
            
            output_player = ValueOutput<Player>("output_player", getOutput => _OnGet_output_player());
            output_controller = ValueOutput<Controller>("output_controller", getOutput => _OnGet_output_controller());
        }
        
        /// <summary>
        /// Both outputs return the values from the most recent event and are null before any event
        /// arrives.
        /// </summary>
        private Player _OnGet_output_player()
        {
            return _temp_eventArgs_player;
        }
        private Controller _OnGet_output_controller()
        {
            return _temp_eventArgs_controller;
        }


        // Listening to the event:

        public override void StartListening()
        {
            // Read once when listening starts; a later change to the player input has no effect
            // until listening restarts.
            _temp_player = (option_usePlayerId)
                ? ReInput.players.GetPlayer(input_player.GetValue<int>())
                : input_player.GetValue<Player>();

            if (_temp_player != null)
            {
                // The controller type filter is read once here, so changing it later has no effect
                // until listening restarts.
                if (option_useControllerType)
                {
                    _temp_player.controllers.AddLastActiveControllerChangedDelegate(_OnEventReceived, param_controllerType.GetValue<ControllerType>());
                }
                else
                {
                    _temp_player.controllers.AddLastActiveControllerChangedDelegate(_OnEventReceived);
                }
            }

            base.StartListening();
        }

        /// <summary>
        /// Skipped when no player was resolved, since no delegate was added then.
        /// </summary>
        public override void StopListening()
        {
            if (_temp_player != null)
            {
                _temp_player.controllers.RemoveLastActiveControllerChangedDelegate(_OnEventReceived);
            }

            base.StopListening();
        }

        /// <summary>
        /// Both values are stored before Trigger so that the outputs report this change while the
        /// triggered flow runs.
        /// </summary>
        private void _OnEventReceived(Player player, Controller controller)
        {
            _temp_eventArgs_player = player;
            _temp_eventArgs_controller = controller;
            Trigger();
        }
    }
}
