// Stand-in for the Unity engine's immediate-mode GUI: the windows waiting for the end of an editor window's window block.
using System;
using System.Collections.Generic;

namespace UnityEngine {

    public static partial class GUILayout {
        /// <summary>Stand-in only: the window functions to run at EditorWindow.EndWindows (null outside a window block).</summary>
        internal static List<Action> windows;
    }
}
