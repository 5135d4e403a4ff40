/*
 * Turns static ReInput events into Bolt graph event units. The first three units cover controller
 * connection, pre-disconnect and disconnection; they cache the ControllerStatusChangedEventArgs
 * and expose them through an output port. The last four units cover parameterless events and carry
 * no data, but they do have a control input that passes flow straight through to a control output.
 * Each unit subscribes to its static event in StartListening and removes the same handler in
 * StopListening.
 */
using Bolt;
using Ludiq;

namespace Rewired.Integration.Bolt.Units {
    [UnitCategory("Events/Input/Rewired/Controller")]
    [UnitTitle("OnControllerConnected")]
    [UnitShortTitle("OnControllerConnected")]
    [UnitSurtitle("Rewired.ReInput")]
    public sealed class ReInput_ControllerConnectedEvent : GlobalEvent {
        [DoNotSerialize]
        [PortLabelHidden]
        public ValueOutput output { get; private set; }

        protected override void Definition() {
            base.Definition();

            this.output = ValueOutput<ControllerStatusChangedEventArgs>("output", (getOutput) => _OnGet_output());
        }

        private ControllerStatusChangedEventArgs _OnGet_output() {
            return _temp_eventArgs;
        }

        /// <summary>
        /// Holds the last args received. The field is overwritten on every event and can still be
        /// read after the flow finishes.
        /// </summary>
        private ControllerStatusChangedEventArgs _temp_eventArgs;

        public override void StartListening() {
            // ReInput events are static, so this subscription depends on no port value, and the
            // unit has no value input.
            ReInput.ControllerConnectedEvent += _OnEventReceived;

            base.StartListening();
        }

        public override void StopListening() {
            ReInput.ControllerConnectedEvent -= _OnEventReceived;

            base.StopListening();
        }

        private void _OnEventReceived(ControllerStatusChangedEventArgs args) {
            // The args are assigned before Trigger so that reads of the output in the triggered
            // flow see this event's args.
            _temp_eventArgs = args;
            base.Trigger();
        }
    }

    [UnitCategory("Events/Input/Rewired/Controller")]
    [UnitTitle("OnControllerPreDisconnect")]
    [UnitShortTitle("OnControllerPreDisconnect")]
    [UnitSurtitle("Rewired.ReInput")]
    public sealed class ReInput_ControllerPreDisconnectEvent : GlobalEvent {
        [DoNotSerialize]
        [PortLabelHidden]
        public ValueOutput output { get; private set; }

        protected override void Definition() {
            base.Definition();

            this.output = ValueOutput<ControllerStatusChangedEventArgs>("output", (getOutput) => _OnGet_output());
        }

        private ControllerStatusChangedEventArgs _OnGet_output() {
            return _temp_eventArgs;
        }

        private ControllerStatusChangedEventArgs _temp_eventArgs;

        public override void StartListening() {
            // Adds the handler to the static ReInput event. The matching removal in StopListening
            // is unconditional.
            ReInput.ControllerPreDisconnectEvent += _OnEventReceived;

            base.StartListening();
        }

        public override void StopListening() {
            ReInput.ControllerPreDisconnectEvent -= _OnEventReceived;

            base.StopListening();
        }

        private void _OnEventReceived(ControllerStatusChangedEventArgs args) {
            _temp_eventArgs = args;
            base.Trigger();
        }
    }

    [UnitCategory("Events/Input/Rewired/Controller")]
    [UnitTitle("OnControllerDisconnected")]
    [UnitShortTitle("OnControllerDisconnected")]
    [UnitSurtitle("Rewired.ReInput")]
    public sealed class ReInput_ControllerDisconnectedEvent : GlobalEvent {
        [DoNotSerialize]
        [PortLabelHidden]
        public ValueOutput output { get; private set; }

        protected override void Definition() {
            base.Definition();

            this.output = ValueOutput<ControllerStatusChangedEventArgs>("output", (getOutput) => _OnGet_output());
        }

        private ControllerStatusChangedEventArgs _OnGet_output() {
            return _temp_eventArgs;
        }

        private ControllerStatusChangedEventArgs _temp_eventArgs;

        public override void StartListening() {
            ReInput.ControllerDisconnectedEvent += _OnEventReceived;

            base.StartListening();
        }

        public override void StopListening() {
            ReInput.ControllerDisconnectedEvent -= _OnEventReceived;

            base.StopListening();
        }

        private void _OnEventReceived(ControllerStatusChangedEventArgs args) {
            // The args are cached first, so the disconnected controller's data is readable during
            // the flow.
            _temp_eventArgs = args;
            base.Trigger();
        }
    }

    [UnitCategory("Events/Input/Rewired")]
    [UnitTitle("OnInputSourceUpdate")]
    [UnitShortTitle("OnInputSourceUpdate")]
    [UnitSurtitle("Rewired.ReInput")]
    public sealed class ReInput_InputSourceUpdateEvent : GlobalEvent {
        [DoNotSerialize]
        [PortLabelHidden]
        public ControlInput controlInput { get; private set; }

        [DoNotSerialize]
        [PortLabelHidden]
        public ControlOutput controlOutput { get; private set; }

        protected override void Definition() {
            base.Definition();

            // When flow enters this input from another unit, _OnEnter forwards it to
            // controlOutput. That path runs without any ReInput event.
            controlInput = ControlInput("controlInput", (flow) => _OnEnter(flow));
            controlOutput = ControlOutput("controlOutput");
        }

        private void _OnEnter(Flow flow) {
            // The incoming flow continues through controlOutput unchanged.
            flow.Invoke(controlOutput);
        }

        public override void StartListening() {
            ReInput.InputSourceUpdateEvent += _OnEventReceived;

            base.StartListening();
        }

        public override void StopListening() {
            ReInput.InputSourceUpdateEvent -= _OnEventReceived;

            base.StopListening();
        }

        private void _OnEventReceived() {
            // No arguments are forwarded; Trigger alone starts the graph flow.
            base.Trigger();
        }
    }

    [UnitCategory("Events/Input/Rewired")]
    [UnitTitle("OnEditorRecompile")]
    [UnitShortTitle("OnEditorRecompile")]
    [UnitSurtitle("Rewired.ReInput")]
    public sealed class ReInput_EditorRecompileEvent : GlobalEvent {
        [DoNotSerialize]
        [PortLabelHidden]
        public ControlInput controlInput { get; private set; }

        [DoNotSerialize]
        [PortLabelHidden]
        public ControlOutput controlOutput { get; private set; }

        protected override void Definition() {
            base.Definition();

            controlInput = ControlInput("controlInput", (flow) => _OnEnter(flow));
            controlOutput = ControlOutput("controlOutput");
        }

        private void _OnEnter(Flow flow) {
            flow.Invoke(controlOutput);
        }

        public override void StartListening() {
            // Subscribes to the static recompile event, with no port or readiness check.
            ReInput.EditorRecompileEvent += _OnEventReceived;

            base.StartListening();
        }

        public override void StopListening() {
            ReInput.EditorRecompileEvent -= _OnEventReceived;

            base.StopListening();
        }

        private void _OnEventReceived() {
            base.Trigger();
        }
    }

    [UnitCategory("Events/Input/Rewired")]
    [UnitTitle("OnPreShutDown")]
    [UnitShortTitle("OnPreShutDown")]
    [UnitSurtitle("Rewired.ReInput")]
    public sealed class ReInput_PreShutDownEvent : GlobalEvent {
        [DoNotSerialize]
        [PortLabelHidden]
        public ControlInput controlInput { get; private set; }

        [DoNotSerialize]
        [PortLabelHidden]
        public ControlOutput controlOutput { get; private set; }

        protected override void Definition() {
            base.Definition();

            controlInput = ControlInput("controlInput", (flow) => _OnEnter(flow));
            controlOutput = ControlOutput("controlOutput");
        }

        private void _OnEnter(Flow flow) {
            flow.Invoke(controlOutput);
        }

        public override void StartListening() {
            // The handler is attached to the static event and removed again only in StopListening.
            ReInput.PreShutDownEvent += _OnEventReceived;

            base.StartListening();
        }

        public override void StopListening() {
            ReInput.PreShutDownEvent -= _OnEventReceived;

            base.StopListening();
        }

        private void _OnEventReceived() {
            base.Trigger();
        }
    }

    [UnitCategory("Events/Input/Rewired")]
    [UnitTitle("OnShutDown")]
    [UnitShortTitle("OnShutDown")]
    [UnitSurtitle("Rewired.ReInput")]
    public sealed class ReInput_ShutDownEvent : GlobalEvent {
        [DoNotSerialize]
        [PortLabelHidden]
        public ControlInput controlInput { get; private set; }

        [DoNotSerialize]
        [PortLabelHidden]
        public ControlOutput controlOutput { get; private set; }

        protected override void Definition() {
            base.Definition();

            controlInput = ControlInput("controlInput", (flow) => _OnEnter(flow));
            controlOutput = ControlOutput("controlOutput");
        }

        private void _OnEnter(Flow flow) {
            flow.Invoke(controlOutput);
        }

        public override void StartListening() {
            ReInput.ShutDownEvent += _OnEventReceived;

            base.StartListening();
        }

        public override void StopListening() {
            // The same handler added in StartListening is removed here, with no readiness check.
            ReInput.ShutDownEvent -= _OnEventReceived;

            base.StopListening();
        }

        private void _OnEventReceived() {
            // Trigger starts the graph flow for this unit; no data is stored because the event has
            // none.
            base.Trigger();
        }
    }
}
