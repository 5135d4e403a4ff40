/*
 * Base for event units that listen to an event on an object read from an input port, with no
 * global event registration. When a graph starts listening, it fetches the source from sourceInput
 * and wraps Trigger in a handler bound to that graph reference. The subclass subscribes that
 * handler, and the source and handler are kept in per-graph data so StopListening can unsubscribe
 * the same delegate. Each firing copies the event args to the hidden output port.
 */
using System;
using Bolt;
using Ludiq;

namespace Rewired.Integration.Bolt.Units {
	[PreserveAtribute]
	public abstract class InstanceEventUnitBase<TSource, TEventArgs> : EventUnit<TEventArgs> {

		[DoNotSerialize]
		[PortLabelHidden]
		public ValueOutput output { get; private set; }

		protected override bool register { get { return false; } }

		protected abstract ValueInput sourceInput { get; }

		protected abstract void SubscribeEvent(TSource source, Action<TEventArgs> handler, GraphReference reference);

		protected abstract void UnsubscribeEvent(TSource source, Action<TEventArgs> handler);

		protected override void Definition() {
			base.Definition();
			output = ValueOutput<TEventArgs>("output");
		}

		public override IGraphElementData CreateData() {
			return new Data<TSource, TEventArgs>();
		}

		public override void StartListening(GraphStack stack) {
			var data = stack.GetElementData<Data<TSource, TEventArgs>>(this);
			if(data.isListening) return;
			var reference = stack.ToReference();
			TSource source = Flow.FetchValue<TSource>(sourceInput, reference);
			// A null source leaves isListening false, so a later StartListening call fetches the
			// port again.
			if(source == null) return;
			var handler = new Action<TEventArgs>((args) => {
				Trigger(reference, args);
			});
			SubscribeEvent(source, handler, reference);
			data.source = source;
			data.handler = handler;
			data.isListening = true;
		}

		public override void StopListening(GraphStack stack) {
			var data = stack.GetElementData<Data<TSource, TEventArgs>>(this);
			if(!data.isListening) return;
			if(data.source != null) UnsubscribeEvent(data.source, (Action<TEventArgs>)data.handler);
			data.isListening = false;
		}

		protected override void AssignArguments(Flow flow, TEventArgs args) {
			base.AssignArguments(flow, args);
			flow.SetValue(output, args);
		}

		public new class Data<T2, T3> : EventUnit<T3>.Data { public T2 source; }
	}
}
