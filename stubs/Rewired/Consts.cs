// Replacement of the input system's core runtime (not the real library): constant tables.
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Rewired {

    public static class Consts {

        /// <summary>The names of the keyboard keys the input system offers, in list order.</summary>
        public static readonly IList<string> keyboardKeyNames = new ReadOnlyCollection<string>(CreateKeyboardKeyNames());

        private static List<string> CreateKeyboardKeyNames() {
            var names = new List<string>();
            for(char c = 'A'; c <= 'Z'; c++) names.Add(c.ToString());
            for(int i = 0; i <= 9; i++) names.Add(i.ToString());
            for(int i = 0; i <= 9; i++) names.Add("Keypad " + i);
            names.AddRange(new[] {
                "Keypad Period", "Keypad Divide", "Keypad Multiply", "Keypad Minus", "Keypad Plus", "Keypad Enter", "Keypad Equals",
                "Space", "Backspace", "Tab", "Clear", "Return", "Pause", "Escape", "Delete",
                "Exclaim", "Double Quote", "Hash", "Dollar", "Ampersand", "Quote", "Left Paren", "Right Paren", "Asterisk", "Plus",
                "Comma", "Minus", "Period", "Slash", "Colon", "Semicolon", "Less", "Equals", "Greater", "Question", "At",
                "Left Bracket", "Backslash", "Right Bracket", "Caret", "Underscore", "Back Quote",
                "Up Arrow", "Down Arrow", "Right Arrow", "Left Arrow", "Insert", "Home", "End", "Page Up", "Page Down"
            });
            for(int i = 1; i <= 15; i++) names.Add("F" + i);
            names.AddRange(new[] {
                "Numlock", "Caps Lock", "Scroll Lock", "Right Shift", "Left Shift", "Right Control", "Left Control",
                "Right Alt", "Left Alt", "Right Command", "Left Command", "Left Windows", "Right Windows", "Alt Gr",
                "Help", "Print", "Sys Req", "Break", "Menu"
            });
            return names;
        }
    }
}
