using System;
using Bolt;
using Ludiq;

namespace Rewired.Integration.Bolt.Units {
	/// <summary>
	/// Base of the units that subscribe in their own parameterless StartListening() and fire with
	/// Trigger(). Listening for a graph stack runs through StaticEventUnitBase, which calls them.
	/// </summary>
	[PreserveAtribute]
	public abstract class GlobalEvent : StaticEventUnitBase {

		private Action handler;

		protected override void SubscribeEvent(Action handler, GraphReference reference) {
			this.handler = handler;
			StartListening();
		}

		protected override void UnsubscribeEvent(Action handler) {
			StopListening();
			this.handler = null;
		}

		public virtual void StartListening() {}

		public virtual void StopListening() {}

		protected void Trigger() {
			if(handler != null) handler();
		}
	}
}
