using System;
using System.Collections.Generic;
using Bolt;
using Ludiq;

namespace Rewired.Integration.Bolt.Units {
	/// <summary>
	/// Base of the units that subscribe in their own parameterless StartListening() and fire with
	/// Trigger(). Listening for a graph stack runs through StaticEventUnitBase, which calls them:
	/// the unit subscribes with the first listening graph, fires on every listening graph and
	/// unsubscribes with the last.
	/// </summary>
	[PreserveAtribute]
	public abstract class GlobalEvent : StaticEventUnitBase {

		private readonly List<Action> handlers = new List<Action>();

		protected override void SubscribeEvent(Action handler, GraphReference reference) {
			handlers.Add(handler);
			if(handlers.Count == 1) StartListening();
		}

		protected override void UnsubscribeEvent(Action handler) {
			if(handlers.Remove(handler) && handlers.Count == 0) StopListening();
		}

		public virtual void StartListening() {}

		public virtual void StopListening() {}

		protected void Trigger() {
			foreach(var handler in handlers.ToArray()) handler();
		}
	}
}
