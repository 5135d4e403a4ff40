// Replacement of the input system's core runtime (not the real library): the keyboard controller.
using System.Text;

namespace Rewired {

    public sealed class Keyboard : Controller {

        internal Keyboard(int id, string name) : base(id, name, ControllerType.Keyboard) {}

        /// <summary>The set modifier keys joined with " + ", in the order Control, Alt, Shift, Command ("Ctrl + Shift"; long names: "Control + Shift"); None gives "".</summary>
        public static string ModifierKeyFlagsToString(ModifierKeyFlags flags, bool shortNames) {
            var result = new StringBuilder();
            Append(result, flags, ModifierKeyFlags.Control, shortNames ? "Ctrl" : "Control");
            Append(result, flags, ModifierKeyFlags.Alt, "Alt");
            Append(result, flags, ModifierKeyFlags.Shift, "Shift");
            Append(result, flags, ModifierKeyFlags.Command, shortNames ? "Cmd" : "Command");
            return result.ToString();
        }

        private static void Append(StringBuilder result, ModifierKeyFlags flags, ModifierKeyFlags flag, string name) {
            if((flags & flag) == 0) return;
            if(result.Length > 0) result.Append(" + ");
            result.Append(name);
        }
    }
}
