/*
 * Exposes each event raised by a Rewired InputMapper as a Bolt graph event unit, with one sealed
 * GlobalEvent subclass per event. Every unit follows the same path. Definition creates an input
 * port for the mapper and an output port for the event data. StartListening reads the mapper from
 * that port once and subscribes a handler. The handler caches the incoming data and then calls
 * Trigger, so the output port can hand that data to the graph. StopListening unsubscribes from the
 * mapper instance that StartListening cached, so the two calls work as a pair.
 */
using Bolt;
using Ludiq;

namespace Rewired.Integration.Bolt.Units {
    [UnitCategory("Events/Input/Rewired/Input Mapper")]
    [UnitTitle("OnInputMapped")]
    [UnitShortTitle("OnInputMapped")]
    [UnitSurtitle("Rewired.InputMapper")]
    public sealed class InputMapper_InputMappedEvent : GlobalEvent {
        [DoNotSerialize]
        [PortLabel("Input Mapper")]
        public ValueInput input_inputMapper { get; private set; }

        [DoNotSerialize]
        [PortLabelHidden]
        public ValueOutput output { get; private set; }

        /// <summary>
        /// base.Definition runs first so the inherited GlobalEvent setup happens before this unit
        /// adds its own two ports.
        /// </summary>
        protected override void Definition() {
            base.Definition();

            this.input_inputMapper = ValueInput<InputMapper>("input_inputMapper");

            // The lambda ignores its argument and reads _temp_eventArgs at the moment the graph
            // pulls the value, not when the port is defined.
            this.output = ValueOutput<InputMapper.InputMappedEventData>("output", (getOutput) => _OnGet_output());
        }

        private InputMapper.InputMappedEventData _OnGet_output() {
            return _temp_eventArgs;
        }

        /// <summary>
        /// Holds the data of the most recent event. It is overwritten on each event and keeps that
        /// value after Trigger returns, so a later read of the output sees the last event, or the
        /// field's default if no event has arrived yet.
        /// </summary>
        private InputMapper.InputMappedEventData _temp_eventArgs;
        /// <summary>
        /// Holds the mapper that was actually subscribed to. StopListening uses this field instead
        /// of rereading the port, so it detaches from the same instance even if the port's value
        /// has changed since.
        /// </summary>
        private InputMapper _temp_input_inputMapper;

        public override void StartListening() {
            _temp_input_inputMapper = this.input_inputMapper.GetValue<InputMapper>();
            // A null mapper is tolerated: no handler is attached, base.StartListening still runs,
            // and the unit never fires.
            if(_temp_input_inputMapper != null) {
                _temp_input_inputMapper.InputMappedEvent += _OnEventReceived;
            }

            base.StartListening();
        }

        public override void StopListening() {
            // This step is skipped when nothing was subscribed, which matches the null check in
            // StartListening.
            if(_temp_input_inputMapper != null) {
                _temp_input_inputMapper.InputMappedEvent -= _OnEventReceived;
            }

            base.StopListening();
        }

        private void _OnEventReceived(InputMapper.InputMappedEventData args) {
            // The args must be stored before Trigger runs. Downstream units that read the output
            // port during the triggered flow get their value from this field, so reversing the two
            // lines would give them the previous event's data.
            _temp_eventArgs = args;
            base.Trigger();
        }
    }

    [UnitCategory("Events/Input/Rewired/Input Mapper")]
    [UnitTitle("OnError")]
    [UnitShortTitle("OnError")]
    [UnitSurtitle("Rewired.InputMapper")]
    public sealed class InputMapper_ErrorEvent : GlobalEvent {
        [DoNotSerialize]
        [PortLabel("Input Mapper")]
        public ValueInput input_inputMapper { get; private set; }

        [DoNotSerialize]
        [PortLabelHidden]
        public ValueOutput output { get; private set; }

        protected override void Definition() {
            base.Definition();

            this.input_inputMapper = ValueInput<InputMapper>("input_inputMapper");

            this.output = ValueOutput<InputMapper.ErrorEventData>("output", (getOutput) => _OnGet_output());
        }

        private InputMapper.ErrorEventData _OnGet_output() {
            return _temp_eventArgs;
        }

        private InputMapper.ErrorEventData _temp_eventArgs;
        /// <summary>
        /// This field lets StopListening remove the handler from the mapper it was added to, not
        /// from whatever the port holds later.
        /// </summary>
        private InputMapper _temp_input_inputMapper;

        public override void StartListening() {
            _temp_input_inputMapper = this.input_inputMapper.GetValue<InputMapper>();
            // A null mapper leaves this unit silent, with no error.
            if(_temp_input_inputMapper != null) {
                _temp_input_inputMapper.ErrorEvent += _OnEventReceived;
            }

            base.StartListening();
        }

        public override void StopListening() {
            if(_temp_input_inputMapper != null) {
                _temp_input_inputMapper.ErrorEvent -= _OnEventReceived;
            }

            base.StopListening();
        }

        private void _OnEventReceived(InputMapper.ErrorEventData args) {
            // The data is cached before Trigger so the output port returns this error's data
            // during the flow.
            _temp_eventArgs = args;
            base.Trigger();
        }
    }

    [UnitCategory("Events/Input/Rewired/Input Mapper")]
    [UnitTitle("OnCanceled")]
    [UnitShortTitle("OnCanceled")]
    [UnitSurtitle("Rewired.InputMapper")]
    public sealed class InputMapper_CanceledEvent : GlobalEvent {
        [DoNotSerialize]
        [PortLabel("Input Mapper")]
        public ValueInput input_inputMapper { get; private set; }

        [DoNotSerialize]
        [PortLabelHidden]
        public ValueOutput output { get; private set; }

        protected override void Definition() {
            base.Definition();

            this.input_inputMapper = ValueInput<InputMapper>("input_inputMapper");

            this.output = ValueOutput<InputMapper.CanceledEventData>("output", (getOutput) => _OnGet_output());
        }

        private InputMapper.CanceledEventData _OnGet_output() {
            return _temp_eventArgs;
        }

        private InputMapper.CanceledEventData _temp_eventArgs;
        private InputMapper _temp_input_inputMapper;

        public override void StartListening() {
            // The mapper is read once here; a value connected afterwards is not seen until the
            // next StartListening.
            _temp_input_inputMapper = this.input_inputMapper.GetValue<InputMapper>();
            if(_temp_input_inputMapper != null) {
                _temp_input_inputMapper.CanceledEvent += _OnEventReceived;
            }

            base.StartListening();
        }

        public override void StopListening() {
            if(_temp_input_inputMapper != null) {
                _temp_input_inputMapper.CanceledEvent -= _OnEventReceived;
            }

            base.StopListening();
        }

        private void _OnEventReceived(InputMapper.CanceledEventData args) {
            _temp_eventArgs = args;
            // The assignment comes first so that reads of the output during the triggered flow
            // return this cancellation's data.
            base.Trigger();
        }
    }

    [UnitCategory("Events/Input/Rewired/Input Mapper")]
    [UnitTitle("OnTimedOut")]
    [UnitShortTitle("OnTimedOut")]
    [UnitSurtitle("Rewired.InputMapper")]
    public sealed class InputMapper_TimedOutEvent : GlobalEvent {
        [DoNotSerialize]
        [PortLabel("Input Mapper")]
        public ValueInput input_inputMapper { get; private set; }

        [DoNotSerialize]
        [PortLabelHidden]
        public ValueOutput output { get; private set; }

        protected override void Definition() {
            base.Definition();

            this.input_inputMapper = ValueInput<InputMapper>("input_inputMapper");

            this.output = ValueOutput<InputMapper.TimedOutEventData>("output", (getOutput) => _OnGet_output());
        }

        private InputMapper.TimedOutEventData _OnGet_output() {
            return _temp_eventArgs;
        }

        private InputMapper.TimedOutEventData _temp_eventArgs;
        private InputMapper _temp_input_inputMapper;

        public override void StartListening() {
            _temp_input_inputMapper = this.input_inputMapper.GetValue<InputMapper>();
            if(_temp_input_inputMapper != null) {
                // The handler is subscribed only when the port yields a mapper.
                _temp_input_inputMapper.TimedOutEvent += _OnEventReceived;
            }

            base.StartListening();
        }

        public override void StopListening() {
            if(_temp_input_inputMapper != null) {
                // The handler is removed from the cached instance, which keeps the unsubscription
                // paired with the subscription.
                _temp_input_inputMapper.TimedOutEvent -= _OnEventReceived;
            }

            base.StopListening();
        }

        private void _OnEventReceived(InputMapper.TimedOutEventData args) {
            _temp_eventArgs = args;
            base.Trigger();
        }
    }

    [UnitCategory("Events/Input/Rewired/Input Mapper")]
    [UnitTitle("OnStarted")]
    [UnitShortTitle("OnStarted")]
    [UnitSurtitle("Rewired.InputMapper")]
    public sealed class InputMapper_StartedEvent : GlobalEvent {
        [DoNotSerialize]
        [PortLabel("Input Mapper")]
        public ValueInput input_inputMapper { get; private set; }

        [DoNotSerialize]
        [PortLabelHidden]
        public ValueOutput output { get; private set; }

        protected override void Definition() {
            base.Definition();

            this.input_inputMapper = ValueInput<InputMapper>("input_inputMapper");

            this.output = ValueOutput<InputMapper.StartedEventData>("output", (getOutput) => _OnGet_output());
        }

        private InputMapper.StartedEventData _OnGet_output() {
            return _temp_eventArgs;
        }

        private InputMapper.StartedEventData _temp_eventArgs;
        private InputMapper _temp_input_inputMapper;

        public override void StartListening() {
            _temp_input_inputMapper = this.input_inputMapper.GetValue<InputMapper>();
            if(_temp_input_inputMapper != null) {
                // The handler is attached to the mapper read just above, and that same mapper is
                // kept for StopListening.
                _temp_input_inputMapper.StartedEvent += _OnEventReceived;
            }

            base.StartListening();
        }

        public override void StopListening() {
            if(_temp_input_inputMapper != null) {
                _temp_input_inputMapper.StartedEvent -= _OnEventReceived;
            }

            base.StopListening();
        }

        private void _OnEventReceived(InputMapper.StartedEventData args) {
            _temp_eventArgs = args;
            // Trigger runs after the data is cached, so the output reflects this start event.
            base.Trigger();
        }
    }

    [UnitCategory("Events/Input/Rewired/Input Mapper")]
    [UnitTitle("OnStopped")]
    [UnitShortTitle("OnStopped")]
    [UnitSurtitle("Rewired.InputMapper")]
    public sealed class InputMapper_StoppedEvent : GlobalEvent {
        [DoNotSerialize]
        [PortLabel("Input Mapper")]
        public ValueInput input_inputMapper { get; private set; }

        [DoNotSerialize]
        [PortLabelHidden]
        public ValueOutput output { get; private set; }

        protected override void Definition() {
            base.Definition();

            this.input_inputMapper = ValueInput<InputMapper>("input_inputMapper");

            this.output = ValueOutput<InputMapper.StoppedEventData>("output", (getOutput) => _OnGet_output());
        }

        private InputMapper.StoppedEventData _OnGet_output() {
            return _temp_eventArgs;
        }

        private InputMapper.StoppedEventData _temp_eventArgs;
        private InputMapper _temp_input_inputMapper;

        public override void StartListening() {
            _temp_input_inputMapper = this.input_inputMapper.GetValue<InputMapper>();
            if(_temp_input_inputMapper != null) {
                _temp_input_inputMapper.StoppedEvent += _OnEventReceived;
            }

            base.StartListening();
        }

        public override void StopListening() {
            if(_temp_input_inputMapper != null) {
                // If StartListening found no mapper, this field is null and nothing is removed.
                _temp_input_inputMapper.StoppedEvent -= _OnEventReceived;
            }

            base.StopListening();
        }

        private void _OnEventReceived(InputMapper.StoppedEventData args) {
            _temp_eventArgs = args;
            base.Trigger();
        }
    }

    [UnitCategory("Events/Input/Rewired/Input Mapper")]
    [UnitTitle("OnConflictFound")]
    [UnitShortTitle("OnConflictFound")]
    [UnitSurtitle("Rewired.InputMapper")]
    public sealed class InputMapper_ConflictFoundEvent : GlobalEvent {
        [DoNotSerialize]
        [PortLabel("Input Mapper")]
        public ValueInput input_inputMapper { get; private set; }

        [DoNotSerialize]
        [PortLabelHidden]
        public ValueOutput output { get; private set; }

        protected override void Definition() {
            base.Definition();

            this.input_inputMapper = ValueInput<InputMapper>("input_inputMapper");

            this.output = ValueOutput<InputMapper.ConflictFoundEventData>("output", (getOutput) => _OnGet_output());
        }

        private InputMapper.ConflictFoundEventData _OnGet_output() {
            return _temp_eventArgs;
        }

        private InputMapper.ConflictFoundEventData _temp_eventArgs;
        private InputMapper _temp_input_inputMapper;

        public override void StartListening() {
            _temp_input_inputMapper = this.input_inputMapper.GetValue<InputMapper>();
            if(_temp_input_inputMapper != null) {
                // Only this one mapper's conflicts reach the unit; other mappers are never
                // observed.
                _temp_input_inputMapper.ConflictFoundEvent += _OnEventReceived;
            }

            base.StartListening();
        }

        public override void StopListening() {
            if(_temp_input_inputMapper != null) {
                _temp_input_inputMapper.ConflictFoundEvent -= _OnEventReceived;
            }

            base.StopListening();
        }

        private void _OnEventReceived(InputMapper.ConflictFoundEventData args) {
            // The conflict data is cached first so the output port can return it while the
            // triggered flow runs.
            _temp_eventArgs = args;
            base.Trigger();
        }
    }
}
