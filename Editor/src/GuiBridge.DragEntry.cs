/*
 * Puts single Unity editor and IMGUI calls behind static helpers, and declares a mutable record
 * for one entry's index, header and content rectangles, and open flag. Each helper forwards
 * straight to UnityEngine or UnityEditor and keeps no state of its own.
 */
using UnityEngine;
using UnityEditor;

internal static partial class GuiBridge {

    public static partial class DragFieldControls {

        private static partial class DragFieldState {
            /// <summary>
            /// A new instance starts with index zero, both rectangles empty and IsOpen false, as
            /// CreateLayoutState returns it.
            /// </summary>
            public class DragEntry
            {
                public int ItemIndex;
                public Rect HeaderRect;
                public Rect ContentRect;
                public bool IsOpen;
            }
            
            /// <summary>
            /// Marks the event as used, so later IMGUI controls in this pass ignore it.
            /// </summary>
            internal static void ConsumeEvent(Event evt) {
                evt.Use();
            }
            
            internal static Rect BeginHorizontalLayout(GUILayoutOption[] options) {
                return EditorGUILayout.BeginHorizontal(options);
            }
            
            internal static EditorLayoutHelpers.GuiPhase GetToolbarSettings()
            {
                return EditorLayoutHelpers.State;
            }

            internal static GUIStyle GetTextFieldStyle() {
                return EditorStyles.textField;
            }
            
            private static DragEntry CreateLayoutState() {
                return new DragEntry();
            }
            
            internal static bool IsGuiEnabled()
            {
                return UnityEngine.GUI.enabled;
            }

            /// <summary>
            /// Reads the rectangle of the last laid-out element, so it must be called right after
            /// that element.
            /// </summary>
            internal static Rect GetLastLayoutRect()
            {
                return GUILayoutUtility.GetLastRect();
            }

            internal static void AddCursorRect(Rect rect, MouseCursor cursor)
            {
                EditorGUIUtility.AddCursorRect(rect, cursor);
            }

            internal static Vector2 GetMousePosition(Event evt)
            {
                return evt.mousePosition;
            }
        }
        
    }
        
}
