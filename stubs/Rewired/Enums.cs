// Replacement of the input system's core runtime (not the real library): the enums of the input data (actions, maps, elements, behaviors).
using System;

namespace Rewired {

    /// <summary>What part of an axis triggers an action.</summary>
    public enum AxisRange { Full = 0, Positive = 1, Negative = 2 }

    /// <summary>
    /// How an element map reads its element: None for buttons, Normal for a full axis, Split for
    /// one half of an axis (ActionElementMap.axisType derives it from the element type and range).
    /// </summary>
    public enum AxisType { None = 0, Normal = 1, Split = 2 }

    public enum Pole { Positive = 0, Negative = 1 }

    /// <summary>The editor shows the positive/negative names only for the first value (0).</summary>
    public enum InputActionType { Axis = 0, Button = 1 }

    /// <summary>Axes and buttons below 100; from 100 up, elements made of other elements.</summary>
    public enum ControllerElementType { Axis = 0, Button = 1, CompoundElement = 100 }

    public enum DeadZone2DType { Radial = 0, Axial = 1 }

    /// <summary>A modifier key an element map requires; ModifierKeyFlags has one bit per value (1 &lt;&lt; (key - 1)).</summary>
    public enum ModifierKey { None = 0, Control = 1, Alt = 2, Shift = 3, Command = 4 }

    [Flags]
    public enum ModifierKeyFlags { None = 0, Control = 1, Alt = 2, Shift = 4, Command = 8 }

    /// <summary>The editor shows the sensitivity for MouseAxis (0) and the delta calculation for ScreenPositionDelta (3) and Speed (4).</summary>
    public enum MouseXYAxisMode { MouseAxis = 0, DigitalAxis = 1, ScreenPositionDelta = 3, Speed = 4 }

    public enum MouseXYAxisDeltaCalc { ScreenWidthAndHeight = 0, ScreenWidth = 1, ScreenHeight = 2 }

    /// <summary>The editor shows the sensitivity for MouseAxis (0).</summary>
    public enum MouseOtherAxisMode { MouseAxis = 0, DigitalAxis = 1 }

    /// <summary>The mouse's elements; each value is the element identifier id (Consts.unityMouseElementIdentifierIds, same order).</summary>
    public enum MouseInputElement {
        Axis1 = 0, Axis2 = 1, Axis3 = 2,
        Button0 = 3, Button1 = 4, Button2 = 5, Button3 = 6, Button4 = 7, Button5 = 8, Button6 = 9
    }

    /// <summary>The keyboard keys; each value equals the engine's key code of that key, so one casts to the other.</summary>
    public enum KeyboardKeyCode {
        None = 0,
        Backspace = 8, Tab = 9, Clear = 12, Return = 13, Pause = 19, Escape = 27, Space = 32,
        Exclaim = 33, DoubleQuote = 34, Hash = 35, Dollar = 36, Ampersand = 38, Quote = 39,
        LeftParen = 40, RightParen = 41, Asterisk = 42, Plus = 43, Comma = 44, Minus = 45, Period = 46, Slash = 47,
        Alpha0 = 48, Alpha1 = 49, Alpha2 = 50, Alpha3 = 51, Alpha4 = 52, Alpha5 = 53, Alpha6 = 54, Alpha7 = 55, Alpha8 = 56, Alpha9 = 57,
        Colon = 58, Semicolon = 59, Less = 60, Equals = 61, Greater = 62, Question = 63, At = 64,
        LeftBracket = 91, Backslash = 92, RightBracket = 93, Caret = 94, Underscore = 95, BackQuote = 96,
        A = 97, B = 98, C = 99, D = 100, E = 101, F = 102, G = 103, H = 104, I = 105, J = 106, K = 107, L = 108, M = 109,
        N = 110, O = 111, P = 112, Q = 113, R = 114, S = 115, T = 116, U = 117, V = 118, W = 119, X = 120, Y = 121, Z = 122,
        Delete = 127,
        Keypad0 = 256, Keypad1 = 257, Keypad2 = 258, Keypad3 = 259, Keypad4 = 260, Keypad5 = 261, Keypad6 = 262, Keypad7 = 263, Keypad8 = 264, Keypad9 = 265,
        KeypadPeriod = 266, KeypadDivide = 267, KeypadMultiply = 268, KeypadMinus = 269, KeypadPlus = 270, KeypadEnter = 271, KeypadEquals = 272,
        UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276, Insert = 277, Home = 278, End = 279, PageUp = 280, PageDown = 281,
        F1 = 282, F2 = 283, F3 = 284, F4 = 285, F5 = 286, F6 = 287, F7 = 288, F8 = 289, F9 = 290, F10 = 291, F11 = 292, F12 = 293, F13 = 294, F14 = 295, F15 = 296,
        Numlock = 300, CapsLock = 301, ScrollLock = 302, RightShift = 303, LeftShift = 304, RightControl = 305, LeftControl = 306,
        RightAlt = 307, LeftAlt = 308, RightCommand = 309, LeftCommand = 310, LeftWindows = 311, RightWindows = 312, AltGr = 313,
        Help = 315, Print = 316, SysReq = 317, Break = 318, Menu = 319
    }
}

namespace Rewired.Config {

    /// <summary>The game loops input is updated in; the editor drops the first value and draws one checkbox per bit.</summary>
    [Flags]
    public enum UpdateLoopSetting { None = 0, Update = 1, FixedUpdate = 2, OnGUI = 4 }
}
