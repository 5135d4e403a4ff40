/*
 * Raises a Bolt graph event whenever Rewired reports a change of the last active controller,
 * optionally limited to one controller type chosen in the unit header. The handler caches the
 * Controller it receives, and the output port reads it back.
 */
using System;
using Bolt;
using Ludiq;

namespace Rewired.Integration.Bolt.Units {
    [UnitCategory("Events/Input/Rewired/Controller")]
    [UnitTitle("OnLastActiveControllerChanged")]
    [UnitShortTitle("OnLastActiveControllerChanged")]
    [UnitSurtitle("Rewired.ReInput")]
    public sealed class ReInput_ControllerHelper_LastActiveControllerChangedEvent_Unified : GlobalEvent {
        [Inspectable]
        [InspectorToggleLeft]
        [UnitHeaderInspectable("By Controller Type")]
        public bool option_useControllerType { get; set; }

        [DoNotSerialize]
        [PortLabel("Controller Type")]
        public ValueInput param_controllerType { get; private set; }

        [DoNotSerialize]
        [PortLabel("Controller")]
        public ValueOutput output { get; private set; }

        protected override void Definition() {
            base.Definition();

            if(option_useControllerType) {
                // The port defaults to ControllerType.Joystick when nothing is connected or set.
                this.param_controllerType = ValueInput<ControllerType>("param_controllerType", ControllerType.Joystick);
            }
            this.output = ValueOutput<Controller>("output", (getOutput) => _OnGet_output_controller());
        }

        private Controller _OnGet_output_controller() {
            return _temp_eventArgs_controller;
        }

        private Controller _temp_eventArgs_controller;

        public override void StartListening() {
            if(option_useControllerType) {
                // The type is read once here, so changing it later only takes effect on the next
                // StartListening.
                ReInput.controllers.AddLastActiveControllerChangedDelegate(_OnEventReceived, this.param_controllerType.GetValue<ControllerType>());
            } else {
                ReInput.controllers.AddLastActiveControllerChangedDelegate(_OnEventReceived);
            }

            base.StartListening();
        }

        public override void StopListening() {
            // Removal is skipped when ReInput is not ready. The same removal call is used whether
            // or not a type filter was given.
            if(ReInput.isReady) {
                ReInput.controllers.RemoveLastActiveControllerChangedDelegate(_OnEventReceived);
            }

            base.StopListening();
        }

        private void _OnEventReceived(Controller controller) {
            // The controller is cached before Trigger so the output returns it during the
            // triggered flow.
            _temp_eventArgs_controller = controller;
            base.Trigger();
        }
    }
}
