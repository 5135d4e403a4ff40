// Stand-in for the Bolt visual-scripting runtime (namespaces Bolt and Ludiq): units, their ports,
// flows and per-graph element data, written from the calls of the Rewired Bolt units. Value inputs
// are not connected to other units here: outside a flow a value input gives its default value.
using System;
using System.Collections.Generic;
using Ludiq;

namespace Ludiq {
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public sealed class DoNotSerializeAttribute : Attribute {}

    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public sealed class InspectableAttribute : Attribute {}

    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public sealed class InspectorToggleLeftAttribute : Attribute {}
}

namespace Bolt {

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class UnitCategoryAttribute : Attribute {
        /// <summary>
        /// The category is dropped here; Bolt's attribute keeps it as the unit's path in the fuzzy
        /// finder.
        /// </summary>
        public UnitCategoryAttribute(string fullName) {}
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class UnitTitleAttribute : Attribute {
        public UnitTitleAttribute(string title) {}
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class UnitShortTitleAttribute : Attribute {
        public UnitShortTitleAttribute(string title) {}
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class UnitSurtitleAttribute : Attribute {
        public UnitSurtitleAttribute(string surtitle) {}
    }

    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public sealed class PortLabelAttribute : Attribute {
        public PortLabelAttribute(string label) {}
    }

    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public sealed class PortLabelHiddenAttribute : Attribute {}

    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public sealed class UnitHeaderInspectableAttribute : Attribute {
        public UnitHeaderInspectableAttribute(string label) {}
    }

    /// <summary>State that a graph element keeps for one graph instance.</summary>
    public interface IGraphElementData {}

    public interface IGraphElementWithData {
        IGraphElementData CreateData();
    }

    public abstract class UnitPort {
        protected UnitPort(Unit unit, string key) { this.unit = unit; this.key = key; }
        public Unit unit { get; private set; }
        public string key { get; private set; }
    }

    public sealed class ValueInput : UnitPort {
        private object defaultValue;

        internal ValueInput(Unit unit, string key, Type type) : base(unit, key) {
            this.type = type;
            defaultValue = type.IsValueType ? Activator.CreateInstance(type) : null;
        }

        public Type type { get; private set; }

        /// <summary>Sets the value the port gives. Ports are never connected here, so the debug flag changes nothing.</summary>
        public void SetDefaultValue(object value, bool debugValueEvenIfConnected = false) {
            defaultValue = value;
        }

        public object GetValue() { return defaultValue; }

        public T GetValue<T>() { return (T)defaultValue; }
    }

    public sealed class ValueOutput : UnitPort {
        internal ValueOutput(Unit unit, string key, Type type, Func<Flow, object> getValue) : base(unit, key) {
            this.type = type;
            this.getValue = getValue;
        }

        public Type type { get; private set; }
        internal Func<Flow, object> getValue { get; private set; }
    }

    public sealed class ControlInput : UnitPort {
        internal ControlInput(Unit unit, string key, Action<Flow> action) : base(unit, key) { this.action = action; }
        internal Action<Flow> action { get; private set; }
    }

    public sealed class ControlOutput : UnitPort {
        internal ControlOutput(Unit unit, string key) : base(unit, key) {}
        public ControlInput connection { get; private set; }

        /// <summary>Connects this output to a control input of another unit (the graph editor's part).</summary>
        public void ConnectTo(ControlInput destination) { connection = destination; }
    }

    public abstract class Unit {
        private readonly List<ValueInput> _valueInputs = new List<ValueInput>();
        private readonly List<ValueOutput> _valueOutputs = new List<ValueOutput>();
        private readonly List<ControlInput> _controlInputs = new List<ControlInput>();
        private readonly List<ControlOutput> _controlOutputs = new List<ControlOutput>();

        public IList<ValueInput> valueInputs { get { return _valueInputs; } }
        public IList<ValueOutput> valueOutputs { get { return _valueOutputs; } }
        public IList<ControlOutput> controlOutputs { get { return _controlOutputs; } }

        /// <summary>Builds the unit's ports from its current options.</summary>
        public void Define() {
            _valueInputs.Clear();
            _valueOutputs.Clear();
            _controlInputs.Clear();
            _controlOutputs.Clear();
            Definition();
        }

        protected abstract void Definition();

        protected ValueInput ValueInput<T>(string key) {
            var port = new ValueInput(this, key, typeof(T));
            _valueInputs.Add(port);
            return port;
        }

        protected ValueInput ValueInput<T>(string key, T @default) {
            var port = ValueInput<T>(key);
            port.SetDefaultValue(@default);
            return port;
        }

        protected ValueOutput ValueOutput<T>(string key) {
            var port = new ValueOutput(this, key, typeof(T), null);
            _valueOutputs.Add(port);
            return port;
        }

        protected ValueOutput ValueOutput<T>(string key, Func<Flow, T> getValue) {
            var port = new ValueOutput(this, key, typeof(T), flow => getValue(flow));
            _valueOutputs.Add(port);
            return port;
        }

        protected ControlInput ControlInput(string key, Action<Flow> action) {
            var port = new ControlInput(this, key, action);
            _controlInputs.Add(port);
            return port;
        }

        protected ControlOutput ControlOutput(string key) {
            var port = new ControlOutput(this, key);
            _controlOutputs.Add(port);
            return port;
        }
    }

    /// <summary>One running graph instance: holds each element's data for that instance.</summary>
    public sealed class GraphStack {
        private readonly Dictionary<IGraphElementWithData, IGraphElementData> data = new Dictionary<IGraphElementWithData, IGraphElementData>();

        public T GetElementData<T>(IGraphElementWithData element) where T : IGraphElementData {
            IGraphElementData d;
            if(!data.TryGetValue(element, out d)) {
                d = element.CreateData();
                data.Add(element, d);
            }
            return (T)d;
        }

        public GraphReference ToReference() { return new GraphReference(this); }
    }

    public sealed class GraphReference {
        internal GraphReference(GraphStack stack) { this.stack = stack; }
        public GraphStack stack { get; private set; }
    }

    /// <summary>One run of control through a graph, with the values assigned in it.</summary>
    public sealed class Flow {
        private readonly Dictionary<ValueOutput, object> values = new Dictionary<ValueOutput, object>();

        private Flow(GraphReference reference) { this.reference = reference; }

        public GraphReference reference { get; private set; }

        public static Flow New(GraphReference reference) { return new Flow(reference); }

        /// <summary>
        /// Returns the input's default value and ignores the reference; Bolt's FetchValue gets the
        /// value from a connected source when there is one.
        /// </summary>
        public static T FetchValue<T>(ValueInput input, GraphReference reference) { return input.GetValue<T>(); }

        public void SetValue(ValueOutput output, object value) { values[output] = value; }

        public object GetValue(ValueOutput output) {
            object value;
            if(values.TryGetValue(output, out value)) return value;
            return output.getValue != null ? output.getValue(this) : null;
        }

        /// <summary>Runs what is connected to the output, within this flow.</summary>
        public void Invoke(ControlOutput output) {
            // Runs the connected input's action once on this flow and goes no further; in Bolt the
            // action returns the next control output, and the flow keeps running along it.
            if(output.connection != null) output.connection.action(this);
        }
    }

    public abstract class EventUnit<TArgs> : Unit, IGraphElementWithData {

        public class Data : IGraphElementData {
            public bool isListening;
            public Delegate handler;
        }

        [DoNotSerialize]
        public ControlOutput trigger { get; private set; }

        /// <summary>Whether the unit listens through the graph's event bus; these units subscribe themselves.</summary>
        protected abstract bool register { get; }

        protected override void Definition() {
            trigger = ControlOutput("trigger");
        }

        public virtual IGraphElementData CreateData() { return new Data(); }

        /// <summary>
        /// Abstract here, so each unit must supply it; in Bolt it is virtual and, when register is
        /// true, subscribes through the event bus by default.
        /// </summary>
        public abstract void StartListening(GraphStack stack);

        public abstract void StopListening(GraphStack stack);

        /// <summary>Starts a flow on the graph instance, assigns the event's outputs and runs the trigger.</summary>
        public void Trigger(GraphReference reference, TArgs args) {
            var flow = Flow.New(reference);
            AssignArguments(flow, args);
            flow.Invoke(trigger);
        }

        protected virtual void AssignArguments(Flow flow, TArgs args) {}
    }
}
