/*
 * Typed counterpart of the parameterless static base, for events that supply a TEventArgs value
 * and need no source input port. StartListening builds an Action<TEventArgs> that triggers this
 * unit for the current graph reference, subscribes it through the subclass, and stores it in the
 * per-graph Data. StopListening casts the stored handler back and passes it to UnsubscribeEvent.
 * Each firing writes the args to the hidden output port.
 */
using System;
using Bolt;
using Ludiq;

namespace Rewired.Integration.Bolt.Units {
	[PreserveAtribute]
	public abstract class StaticEventUnitBase<TEventArgs> : EventUnit<TEventArgs> {

		[DoNotSerialize]
		[PortLabelHidden]
		public ValueOutput output { get; private set; }

		protected override bool register { get { return false; } }

		protected abstract void SubscribeEvent(Action<TEventArgs> handler, GraphReference reference);

		protected abstract void UnsubscribeEvent(Action<TEventArgs> handler);

		protected override void Definition() {
			base.Definition();
			output = ValueOutput<TEventArgs>("output");
		}

		public override IGraphElementData CreateData() {
			return new Data<TEventArgs>();
		}

		public override void StartListening(GraphStack stack) {
			var data = stack.GetElementData<Data<TEventArgs>>(this);
			if(data.isListening) return;
			var reference = stack.ToReference();
			var handler = new Action<TEventArgs>((args) => {
				Trigger(reference, args);
			});
			SubscribeEvent(handler, reference);
			data.handler = handler;
			data.isListening = true;
		}

		public override void StopListening(GraphStack stack) {
			var data = stack.GetElementData<Data<TEventArgs>>(this);
			if (!data.isListening) return;
			UnsubscribeEvent((Action<TEventArgs>)data.handler);
			data.isListening = false;
		}

		protected override void AssignArguments(Flow flow, TEventArgs args) {
			base.AssignArguments(flow, args);
			flow.SetValue(output, args);
		}

		public new class Data<T1> : EventUnit<T1>.Data {}
	}
}
