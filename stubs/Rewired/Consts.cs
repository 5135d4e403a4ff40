// Replacement of the input system's core runtime (not the real library): constant tables.
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Rewired {

    public static class Consts {

        /// <summary>The names of the keyboard keys the input system offers, in list order (parallel to keyboardKeyValues).</summary>
        public static readonly IList<string> keyboardKeyNames;

        /// <summary>The KeyboardKeyCode values of those keys, parallel to keyboardKeyNames.</summary>
        public static readonly IList<int> keyboardKeyValues;

        /// <summary>The mouse's element names, parallel to unityMouseElementIdentifierIds.</summary>
        public static readonly IList<string> unityMouseElementNames = new ReadOnlyCollection<string>(new[] {
            "Mouse Horizontal", "Mouse Vertical", "Mouse Wheel",
            "Left Mouse Button", "Right Mouse Button", "Mouse Button 3", "Mouse Button 4", "Mouse Button 5", "Mouse Button 6", "Mouse Button 7"
        });

        /// <summary>The mouse's element identifier ids: the MouseInputElement values, in their order.</summary>
        public static readonly IList<int> unityMouseElementIdentifierIds = new ReadOnlyCollection<int>(new[] {
            (int)MouseInputElement.Axis1, (int)MouseInputElement.Axis2, (int)MouseInputElement.Axis3,
            (int)MouseInputElement.Button0, (int)MouseInputElement.Button1, (int)MouseInputElement.Button2, (int)MouseInputElement.Button3,
            (int)MouseInputElement.Button4, (int)MouseInputElement.Button5, (int)MouseInputElement.Button6
        });

        static Consts() {
            var names = new List<string>();
            var values = new List<int>();
            for(var key = KeyboardKeyCode.A; key <= KeyboardKeyCode.Z; key++) Add(names, values, key.ToString(), key);
            for(int i = 0; i <= 9; i++) Add(names, values, i.ToString(), KeyboardKeyCode.Alpha0 + i);
            for(int i = 0; i <= 9; i++) Add(names, values, "Keypad " + i, KeyboardKeyCode.Keypad0 + i);
            Add(names, values, "Keypad Period", KeyboardKeyCode.KeypadPeriod);
            Add(names, values, "Keypad Divide", KeyboardKeyCode.KeypadDivide);
            Add(names, values, "Keypad Multiply", KeyboardKeyCode.KeypadMultiply);
            Add(names, values, "Keypad Minus", KeyboardKeyCode.KeypadMinus);
            Add(names, values, "Keypad Plus", KeyboardKeyCode.KeypadPlus);
            Add(names, values, "Keypad Enter", KeyboardKeyCode.KeypadEnter);
            Add(names, values, "Keypad Equals", KeyboardKeyCode.KeypadEquals);
            Add(names, values, "Space", KeyboardKeyCode.Space);
            Add(names, values, "Backspace", KeyboardKeyCode.Backspace);
            Add(names, values, "Tab", KeyboardKeyCode.Tab);
            Add(names, values, "Clear", KeyboardKeyCode.Clear);
            Add(names, values, "Return", KeyboardKeyCode.Return);
            Add(names, values, "Pause", KeyboardKeyCode.Pause);
            Add(names, values, "Escape", KeyboardKeyCode.Escape);
            Add(names, values, "Delete", KeyboardKeyCode.Delete);
            Add(names, values, "Exclaim", KeyboardKeyCode.Exclaim);
            Add(names, values, "Double Quote", KeyboardKeyCode.DoubleQuote);
            Add(names, values, "Hash", KeyboardKeyCode.Hash);
            Add(names, values, "Dollar", KeyboardKeyCode.Dollar);
            Add(names, values, "Ampersand", KeyboardKeyCode.Ampersand);
            Add(names, values, "Quote", KeyboardKeyCode.Quote);
            Add(names, values, "Left Paren", KeyboardKeyCode.LeftParen);
            Add(names, values, "Right Paren", KeyboardKeyCode.RightParen);
            Add(names, values, "Asterisk", KeyboardKeyCode.Asterisk);
            Add(names, values, "Plus", KeyboardKeyCode.Plus);
            Add(names, values, "Comma", KeyboardKeyCode.Comma);
            Add(names, values, "Minus", KeyboardKeyCode.Minus);
            Add(names, values, "Period", KeyboardKeyCode.Period);
            Add(names, values, "Slash", KeyboardKeyCode.Slash);
            Add(names, values, "Colon", KeyboardKeyCode.Colon);
            Add(names, values, "Semicolon", KeyboardKeyCode.Semicolon);
            Add(names, values, "Less", KeyboardKeyCode.Less);
            Add(names, values, "Equals", KeyboardKeyCode.Equals);
            Add(names, values, "Greater", KeyboardKeyCode.Greater);
            Add(names, values, "Question", KeyboardKeyCode.Question);
            Add(names, values, "At", KeyboardKeyCode.At);
            Add(names, values, "Left Bracket", KeyboardKeyCode.LeftBracket);
            Add(names, values, "Backslash", KeyboardKeyCode.Backslash);
            Add(names, values, "Right Bracket", KeyboardKeyCode.RightBracket);
            Add(names, values, "Caret", KeyboardKeyCode.Caret);
            Add(names, values, "Underscore", KeyboardKeyCode.Underscore);
            Add(names, values, "Back Quote", KeyboardKeyCode.BackQuote);
            Add(names, values, "Up Arrow", KeyboardKeyCode.UpArrow);
            Add(names, values, "Down Arrow", KeyboardKeyCode.DownArrow);
            Add(names, values, "Right Arrow", KeyboardKeyCode.RightArrow);
            Add(names, values, "Left Arrow", KeyboardKeyCode.LeftArrow);
            Add(names, values, "Insert", KeyboardKeyCode.Insert);
            Add(names, values, "Home", KeyboardKeyCode.Home);
            Add(names, values, "End", KeyboardKeyCode.End);
            Add(names, values, "Page Up", KeyboardKeyCode.PageUp);
            Add(names, values, "Page Down", KeyboardKeyCode.PageDown);
            for(int i = 0; i < 15; i++) Add(names, values, "F" + (i + 1), KeyboardKeyCode.F1 + i);
            Add(names, values, "Numlock", KeyboardKeyCode.Numlock);
            Add(names, values, "Caps Lock", KeyboardKeyCode.CapsLock);
            Add(names, values, "Scroll Lock", KeyboardKeyCode.ScrollLock);
            Add(names, values, "Right Shift", KeyboardKeyCode.RightShift);
            Add(names, values, "Left Shift", KeyboardKeyCode.LeftShift);
            Add(names, values, "Right Control", KeyboardKeyCode.RightControl);
            Add(names, values, "Left Control", KeyboardKeyCode.LeftControl);
            Add(names, values, "Right Alt", KeyboardKeyCode.RightAlt);
            Add(names, values, "Left Alt", KeyboardKeyCode.LeftAlt);
            Add(names, values, "Right Command", KeyboardKeyCode.RightCommand);
            Add(names, values, "Left Command", KeyboardKeyCode.LeftCommand);
            Add(names, values, "Left Windows", KeyboardKeyCode.LeftWindows);
            Add(names, values, "Right Windows", KeyboardKeyCode.RightWindows);
            Add(names, values, "Alt Gr", KeyboardKeyCode.AltGr);
            Add(names, values, "Help", KeyboardKeyCode.Help);
            Add(names, values, "Print", KeyboardKeyCode.Print);
            Add(names, values, "Sys Req", KeyboardKeyCode.SysReq);
            Add(names, values, "Break", KeyboardKeyCode.Break);
            Add(names, values, "Menu", KeyboardKeyCode.Menu);
            keyboardKeyNames = new ReadOnlyCollection<string>(names);
            keyboardKeyValues = new ReadOnlyCollection<int>(values);
        }

        private static void Add(List<string> names, List<int> values, string name, KeyboardKeyCode key) {
            names.Add(name);
            values.Add((int)key);
        }
    }
}
