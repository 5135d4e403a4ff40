// Stand-in for the Unity Editor API: the inspectors' foldout headers, disabled groups and fade groups (EditorGUI,
// EditorGUILayout, EditorStyles). A fade group shows its content while its value is above zero.
using System.Collections.Generic;
using UnityEngine;

namespace UnityEditor {

    public static partial class EditorStyles {
        public static GUIStyle foldout { get { return Style("foldout"); } }
        public static GUIStyle boldLabel { get { return Style("boldlabel"); } }
        public static GUIStyle miniButton { get { return Style("minibutton"); } }
    }

    public static partial class EditorGUI {
        private static readonly Stack<bool> disabledGroups = new Stack<bool>();

        /// <summary>The controls up to EndDisabledGroup take no input while disabled (GUI.enabled is false).</summary>
        public static void BeginDisabledGroup(bool disabled) {
            disabledGroups.Push(GUI.enabled);
            GUI.enabled = GUI.enabled && !disabled;
        }

        public static void EndDisabledGroup() {
            if(disabledGroups.Count > 0) GUI.enabled = disabledGroups.Pop();
        }
    }

    public static partial class EditorGUILayout {
        public static bool Foldout(bool foldout, string content, GUIStyle style) { return EditorGUI.Foldout(Next(), foldout, new GUIContent(content), false); }

        public static Rect GetControlRect(params GUILayoutOption[] options) { return Next(options); }

        public static bool BeginFadeGroup(float value) { return value > 0f; }

        public static void EndFadeGroup() {}
    }
}
