/*
 * Specializes the instance event base for InputMapper sources by adding an "Input Mapper" value
 * port and returning it as the port the base reads the source from.
 */
using Bolt;
using Ludiq;

namespace Rewired.Integration.Bolt.Units {
	[PreserveAtribute]
	public abstract class InputMapperEventUnitBase<TEventArgs> : InstanceEventUnitBase<InputMapper, TEventArgs> {

		[DoNotSerialize]
		[PortLabel("Input Mapper")]
		public ValueInput input_inputMapper { get; private set; }

		protected override ValueInput sourceInput { get { return input_inputMapper; } }

		protected override void Definition() {
			base.Definition();
			input_inputMapper = ValueInput<InputMapper>("input_inputMapper");
		}
	}
}
