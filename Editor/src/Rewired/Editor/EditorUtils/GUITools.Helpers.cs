/*
 * Gathers GUITools helpers that each hand one call on to another member or to a Unity API.
 * HeaderTools and KeyNameTools serve callers directly. ButtonDrawer's internal members forward to
 * LayoutStack, EditorStyles2, TooltipGUILayout, DragFieldTools, Logger and Unity's
 * EditorGUIUtility, GUILayout and GUILayoutUtility, while EditorStyles2's members wrap skin and
 * style access. No member keeps state here: layout entries, anchors and drag state live in the
 * classes they forward to, so each Begin call needs its End partner in the same GUI pass.
 */
using UnityEngine;
using UnityEditor;

namespace Rewired.Editor.EditorUtils {

    internal static partial class GUITools {

        /// <summary>
        /// Each call returns a new, empty GUIContent, so a caller can set its text or image without
        /// touching content held elsewhere.
        /// </summary>
        internal static GUIContent CreateContent() { return new GUIContent(); }

        public static class HeaderTools {
            public static void Label(GUIContent content) { DragFieldTools.Label(content); }
        }

        public static class KeyNameTools {
            /// <summary>
            /// A key name is custom when it is not one of the keyboard key names the input system
            /// offers. A null or empty name is no key name at all.
            /// </summary>
            public static bool IsCustomKeyName(string keyName) {
                if(string.IsNullOrEmpty(keyName)) return false;
                // Lookup is by exact entry, so any non-empty name missing from
                // Consts.keyboardKeyNames counts as custom, including a misspelled keyboard key
                // name.
                return !Consts.keyboardKeyNames.Contains(keyName);
            }
        }

        public static partial class ButtonDrawer {

            // The helpers ButtonDrawer's public members hand on to: its own pieces, LayoutStack,
            // EditorStyles2, TooltipGUILayout and DragFieldTools.
            internal static void RefreshContent() { ResetLayout(); }
            internal static void InitializeTooltips() { EditorStyles2.InitializeTooltips(); }
            internal static void InitializeLayoutStack() { LayoutStack.InitializeEntries(); }
            internal static void InitializeLayouts() { TooltipGUILayout.__NoObfuscationAttributesPlaceholder(); }
            internal static void InitializeDragState() { DragFieldTools.InitDragState(); }
            internal static void Error(string message, bool requiredThrowException) { Logger.LogError(message, requiredThrowException); }
            internal static void ResetLayoutStack() { LayoutStack.Reset(); }
            internal static void UpdateDragState() { DragFieldTools.UpdateDragState(); }
            internal static void ResetStack() { ResetState(); }
            /// <summary>
            /// Each BeginHorizontalInternal overload must be closed by EndHorizontalInternal, and
            /// each BeginVerticalInternal by EndVerticalInternal, innermost first, because both
            /// pairs open and close groups in LayoutStack.
            /// </summary>
            internal static Rect BeginHorizontalInternal() { return LayoutStack.BeginHorizontal(); }
            internal static Rect BeginHorizontalInternal(GUIStyle style) { return LayoutStack.BeginHorizontal(style); }
            internal static Rect BeginHorizontalInternal(GUIStyle style, GUILayoutOption[] options) { return LayoutStack.BeginHorizontal(style, options); }
            internal static Rect BeginHorizontalInternal(GUILayoutOption[] options) { return LayoutStack.BeginHorizontal(options); }
            internal static void EndHorizontalInternal() { LayoutStack.EndHorizontal(); }
            internal static Rect BeginVerticalInternal() { return LayoutStack.BeginVertical(); }
            internal static Rect BeginVerticalInternal(GUIStyle style) { return LayoutStack.BeginVertical(style); }
            internal static Rect BeginVerticalInternal(GUIStyle style, GUILayoutOption[] options) { return LayoutStack.BeginVertical(style, options); }
            internal static Rect BeginVerticalInternal(GUILayoutOption[] options) { return LayoutStack.BeginVertical(options); }
            internal static void EndVerticalInternal() { LayoutStack.EndVertical(); }
            internal static void BeginSectionInternal(GUIStyle style) { LayoutStack.RecordLayout(style); }
            internal static void EndSectionInternal() { LayoutStack.ResetLayoutIndex(); }
            /// <summary>
            /// The scroll position is pushed as an anchor onto EditorStyles2 and popped by
            /// EndScrollViewInternal, so nested scroll sections must close innermost first.
            /// </summary>
            internal static void BeginScrollViewInternal(Vector2 scrollPos) { EditorStyles2.PushAnchor(scrollPos); }
            internal static void EndScrollViewInternal() { EditorStyles2.PopAnchor(); }
            /// <summary>
            /// Sets the label and field widths used by editor controls drawn afterwards, until
            /// EndWidthSectionInternal restores the defaults with the parameterless call.
            /// </summary>
            internal static void BeginWidthSectionInternal(float labelWidth, float fieldWidth) { EditorGUIUtility.LookLikeControls(labelWidth, fieldWidth); }
            internal static void EndWidthSectionInternal() { EditorGUIUtility.LookLikeControls(); }
            /// <summary>
            /// The width passed in is never read: it goes on as an out argument, so GetContentRect
            /// overwrites it. DrawTruncatedLabelInternal treats its width the same way.
            /// </summary>
            internal static Rect GetContentRectInternal(float height, GUIStyle style, ref float width) { return GetContentRect(height, style, out width); }
            internal static Rect DrawTruncatedLabelInternal(Rect rect, float offset, ref float width) { return DrawTruncatedLabel(rect, offset, out width); }
            internal static Rect FinishPaddedRect(Rect rect, float offset) { return OffsetRect(rect, offset); }
            internal static GUIStyle GetLabelStyle(GUISkin skin) { return skin.label; }
            internal static float GetLineHeight(GUIStyle style) { return style.lineHeight; }
            internal static RectOffset GetMargin(GUIStyle style) { return style.margin; }
            internal static RectOffset GetPadding(GUIStyle style) { return style.padding; }
            internal static int GetTop(RectOffset offset) { return offset.top; }
            internal static int GetBottom(RectOffset offset) { return offset.bottom; }
            internal static float Max(float a, float b) { return Mathf.Max(a, b); }
            internal static GUILayoutOption ExpandWidth(bool expand) { return GUILayout.ExpandWidth(expand); }
            /// <summary>
            /// Reserves space in the current GUILayout group, so like every GUILayout call it must
            /// be made in the same order on every event of an OnGUI pass.
            /// </summary>
            internal static Rect GetRect(float width, float height, GUILayoutOption[] options) { return GUILayoutUtility.GetRect(width, height, options); }
        }

        public static partial class EditorStyles2 {

            // The helpers InitializeTooltips calls.
            internal static GUISkin GetEditorSkin(EditorSkin skin) { return EditorGUIUtility.GetBuiltinSkin(skin); }
            internal static GUIStyle GetTextAreaStyle(GUISkin skin) { return skin.textArea; }
            /// <summary>
            /// Changes the style object itself; a style from GetTextAreaStyle is the skin's own
            /// textArea, so every control drawn with it wraps words afterwards.
            /// </summary>
            internal static void SetWordWrap(GUIStyle style, bool wordWrap) { style.wordWrap = wordWrap; }
            /// <summary>
            /// Argument order is left, right, top, bottom; for example, (4, 4, 2, 2) gives four
            /// pixels at each side and two at top and bottom.
            /// </summary>
            internal static RectOffset CreateRectOffset(int left, int right, int top, int bottom) { return new RectOffset(left, right, top, bottom); }
            internal static void SetPadding(GUIStyle style, RectOffset padding) { style.padding = padding; }
            private static TooltipAnchor CreateAnchor() { return new TooltipAnchor(); }
        }
    }
}
