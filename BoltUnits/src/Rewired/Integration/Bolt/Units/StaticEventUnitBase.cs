/*
 * Base for payload-free event units that listen to a parameterless event with no source input
 * port. StartListening wraps Trigger for the current graph reference in an Action and passes it to
 * the subclass to subscribe. The Action is kept in the element data so StopListening can hand the
 * same delegate back for removal. The isListening flag turns repeated start or stop calls into
 * no-ops.
 */
using System;
using Bolt;
using Ludiq;

namespace Rewired.Integration.Bolt.Units {
	[PreserveAtribute]
	public abstract class StaticEventUnitBase : EventUnit<object> {

		protected override bool register { get { return false; } }

		protected abstract void SubscribeEvent(Action handler, GraphReference reference);

		protected abstract void UnsubscribeEvent(Action handler);

		protected override void Definition() {
			base.Definition();
		}

		public override IGraphElementData CreateData() {
			return new EventUnit<object>.Data();
		}

		public override void StartListening(GraphStack stack) {
			var data = stack.GetElementData<EventUnit<object>.Data>(this);
			if(data.isListening) return;
			var reference = stack.ToReference();
			var handler = new Action(() => {
				// The event carries nothing, so null is passed as the args.
				Trigger(reference, null);
			});
			SubscribeEvent(handler, reference);
			data.handler = handler;
			data.isListening = true;
		}

		public override void StopListening(GraphStack stack) {
			var data = stack.GetElementData<EventUnit<object>.Data>(this);
			if(!data.isListening) return;
			UnsubscribeEvent((Action)data.handler);
			data.isListening = false;
		}

		protected override void AssignArguments(Flow flow, object args) {
			base.AssignArguments(flow, args);
		}
	}
}
