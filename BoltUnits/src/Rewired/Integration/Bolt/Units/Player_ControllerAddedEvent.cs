/*
 * Graph event unit that fires with the assignment-change args whenever a controller is added to
 * the connected Player's controllers.
 */
using System;
using Bolt;
using Ludiq;

namespace Rewired.Integration.Bolt.Units {
	[PreserveAtribute]
	[UnitCategory("Events/Input/Rewired/Player")]
	[UnitTitle("OnControllerAdded")]
	[UnitShortTitle("OnControllerAdded")]
	[UnitSurtitle("Player")]
	public sealed class Player_ControllerAddedEvent : PlayerEventUnitBase<ControllerAssignmentChangedEventArgs> {

		protected override void SubscribeEvent(Player source, Action<ControllerAssignmentChangedEventArgs> handler, GraphReference reference) {
			// The base marks the unit as listening even when this returns early, so no
			// subscription is attempted again until the graph stops and restarts listening.
			if(!ReInput.isReady) return;
			source.controllers.ControllerAddedEvent += handler;
		}

		protected override void UnsubscribeEvent(Player source, Action<ControllerAssignmentChangedEventArgs> handler) {
			if(!ReInput.isReady) return;
			source.controllers.ControllerAddedEvent -= handler;
		}
	}
}
