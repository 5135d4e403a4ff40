/*
 * Specializes the instance event base for Rewired Player sources by adding a "Player" value port
 * and returning it as the port the base reads the source from.
 */
using Bolt;
using Ludiq;

namespace Rewired.Integration.Bolt.Units {
	[PreserveAtribute]
	public abstract class PlayerEventUnitBase<TEventArgs> : InstanceEventUnitBase<Player, TEventArgs> {

		[DoNotSerialize]
		[PortLabel("Player")]
		public ValueInput input_player { get; private set; }

		protected override ValueInput sourceInput { get { return input_player; } }

		protected override void Definition() {
			base.Definition();
			input_player = ValueInput<Player>("input_player");
		}
	}
}
