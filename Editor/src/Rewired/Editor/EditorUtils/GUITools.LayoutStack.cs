/*
 * Tracks the GUIStyle of each nested horizontal or vertical editor layout group so that code
 * inside a group can read its own style and its parent's, and draws a button with an optional
 * style, content and tooltip shown at the button's rect. Each Begin call records an entry before
 * opening the EditorGUILayout group, and each End call moves the current index back to the
 * parent's id before closing it. Entries are rebuilt only during Repaint; other events reuse the
 * last Repaint's entries by replaying the same sequence of layout ids. Button settings live in
 * static state set through SetContent and SetStyle and cleared by Reset.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEditor;

namespace Rewired.Editor.EditorUtils {

    internal static partial class GUITools {

        public static partial class ButtonDrawer {
            /// <summary>
            /// Style stack for nested layout groups; InitializeEntries must run before Reset,
            /// CurrentEntry or any Begin call, since all of them read the entries list.
            /// </summary>
            private static class LayoutStack {

                public static GUIStyle CurrentStyle { get { LayoutEntry entry = CurrentEntry; return entry != null ? entry.Style : null; } }

                /// <summary>
                /// During a Repaint each entry is added with the next layout id right after a
                /// Clear, so entries[i].LayoutId equals i and a layout id doubles as a list index.
                /// </summary>
                private static List<LayoutEntry> entries;

                /// <summary>
                /// Layout id of the innermost open group, or -1 when no group is open.
                /// </summary>
                public static int CurrentIndex;
                /// <summary>
                /// False after a Repaint Reset until the first entry is added, so CurrentEntry
                /// yields null and that first entry gets no parent.
                /// </summary>
                private static bool isRecording;
                /// <summary>
                /// Starts at -1 so the first id handed out is 0.
                /// </summary>
                private static int layoutCounter;

                /// <summary>
                /// Null when the index is out of range or nothing has been recorded, so
                /// CurrentStyle and ParentStyle return null instead of throwing.
                /// </summary>
                private static LayoutEntry CurrentEntry { get { return CurrentIndex < 0 || CurrentIndex >= entries.Count || !isRecording ? null : entries[CurrentIndex]; } }
                private static LayoutEntry ParentEntry { get { LayoutEntry entry = CurrentEntry; return entry != null ? entry.Parent : null; } }
                public static GUIStyle ParentStyle { get { return ParentEntry != null ? ParentEntry.Style : null; } }

                public static void InitializeEntries() {
                    entries = new List<LayoutEntry>(20);
                }

                /// <summary>
                /// Called at the start of each GUI pass; the ids restart on every event, but the
                /// list is kept outside Repaint so later events can look up the styles recorded
                /// during the last Repaint.
                /// </summary>
                public static void Reset() {
                    CurrentIndex = -1;
                    layoutCounter = -1;
                    // Outside Repaint this returns before clearing, leaving isRecording and the
                    // entries from the last Repaint in place.
                    if (GetEventType(GetCurrentEvent()) != EventType.Repaint) return;
                    entries.Clear();
                    isRecording = false;
                }

                /// <summary>
                /// The id is used up on every event, so a non-Repaint pass that opens groups in the
                /// same order lands on the same indices recorded during Repaint.
                /// </summary>
                private static void RecordLayoutIndex(GUIStyle style = null) {
                    var layoutId = NextLayoutId();
                    // The entry is added before CurrentIndex moves, so its parent is the group
                    // that was open when Begin was called.
                    if (GetEventType(GetCurrentEvent()) == EventType.Repaint) AddEntry(layoutId, style);
                    CurrentIndex = layoutId;
                }

                private static void AddEntry(int layoutId, GUIStyle style = null) {
                    entries.Add(new LayoutEntry(CurrentEntry, layoutId, style));
                    isRecording = true;
                }

                /// <summary>
                /// Pre-increments the counter: after Reset the calls return 0, 1, 2, and so on.
                /// </summary>
                private static int NextLayoutId() { return layoutCounter = layoutCounter + 1; }

                /// <summary>
                /// For example, after a Repaint Reset, BeginVertical(a) gives id 0 with no parent
                /// and BeginHorizontal(b) gives id 1 with parent 0, so CurrentStyle is b and
                /// ParentStyle is a.
                /// </summary>
                public static Rect BeginHorizontal() { RecordLayoutStyle(null); return BeginHorizontalLayout(new GUILayoutOption[0]); }

                public static Rect BeginHorizontal(GUIStyle style) { RecordLayoutStyle(style); return BeginHorizontalStyled(style, new GUILayoutOption[0]); }

                public static Rect BeginHorizontal(GUIStyle style, params GUILayoutOption[] options) { RecordLayoutStyle(style); return BeginHorizontalStyled(style, options); }

                public static Rect BeginHorizontal(params GUILayoutOption[] options) { RecordLayoutStyle(null); return BeginHorizontalLayout(options); }

                public static void EndHorizontal() { ClearLayoutIndex(); EndHorizontalLayout(); }

                public static Rect BeginVertical() { RecordLayoutStyle(null); return BeginVerticalLayout(new GUILayoutOption[0]); }

                public static Rect BeginVertical(GUIStyle style) { RecordLayoutStyle(style); return BeginVerticalStyled(style, new GUILayoutOption[0]); }

                public static Rect BeginVertical(GUIStyle style, params GUILayoutOption[] options) { RecordLayoutStyle(style); return BeginVerticalStyled(style, options); }

                public static Rect BeginVertical(params GUILayoutOption[] options) { RecordLayoutStyle(null); return BeginVerticalLayout(options); }

                public static void EndVertical() { ClearLayoutIndex(); EndVerticalLayout(); }
                public static void RecordLayout(GUIStyle style = null) { RecordLayoutIndex(style); }

                /// <summary>
                /// Pops one level by moving to the parent's id; continuing that example,
                /// EndHorizontal sets the index to 0 and EndVertical sets it to -1.
                /// </summary>
                public static void ResetLayoutIndex() {
                    CurrentIndex = CurrentEntry == null ? -1 : GetEntryLayoutId(CurrentEntry);
                }

            	internal static Event GetCurrentEvent() { return Event.current; }
            	internal static EventType GetEventType(Event currentEvent) { return currentEvent.type; }
            	private static LayoutEntry CreateEntry(LayoutEntry parent, int layoutId, GUIStyle style) { return new LayoutEntry(parent, layoutId, style); }
            	internal static void RecordLayoutStyle(GUIStyle style) { RecordLayout(style); }
            	internal static Rect BeginHorizontalLayout(GUILayoutOption[] options) { return EditorGUILayout.BeginHorizontal(options); }
            	internal static Rect BeginHorizontalStyled(GUIStyle style, GUILayoutOption[] options) { return EditorGUILayout.BeginHorizontal(style, options); }
            	internal static void ClearLayoutIndex() { ResetLayoutIndex(); }
            	internal static void EndHorizontalLayout() { EditorGUILayout.EndHorizontal(); }
            	internal static Rect BeginVerticalLayout(GUILayoutOption[] options) { return EditorGUILayout.BeginVertical(options); }
            	internal static Rect BeginVerticalStyled(GUIStyle style, GUILayoutOption[] options) { return EditorGUILayout.BeginVertical(style, options); }
            	internal static void EndVerticalLayout() { EditorGUILayout.EndVertical(); }
            	/// <summary>
            	/// Gives -1 for a root entry, which ResetLayoutIndex then uses as the "no group"
            	/// index.
            	/// </summary>
            	private static int GetEntryLayoutId(LayoutEntry entry) { return entry.ParentLayoutId; }
                /// <summary>
                /// One recorded group, linked to its enclosing group to form a chain that
                /// CurrentStyle and ParentStyle walk.
                /// </summary>
                private class LayoutEntry {
                    public LayoutEntry Parent;
                    public int LayoutId;
                    public GUIStyle Style;

                    public int ParentLayoutId { get { return Parent == null ? -1 : Parent.LayoutId; } }

                    public LayoutEntry(LayoutEntry parent, int layoutId, GUIStyle style) {
                        Parent = parent;
                        LayoutId = layoutId;
                        Style = style;
                    }
                }
            }

            /// <summary>
            /// Moves the rect down by offsetY and trims one pixel off its height before drawing;
            /// returns true on the event where GUI.Button reports a click.
            /// </summary>
            public static bool DrawButton(Rect rect, float offsetY) {
                rect.y += offsetY;
                rect.height -= 1f;
                // Falls back to empty content when none has been set, so the button still draws.
                GUIContent buttonContent = content != null ? content : new GUIContent();
                bool clicked;
                if (buttonStyle != null) clicked = GUI.Button(rect, buttonContent, buttonStyle);
                else clicked = GUI.Button(rect, buttonContent);
                ShowTooltip(rect);
                return clicked;
            }

            public static Rect OffsetRect(Rect rect, float offsetX) {
                Rect result = rect;
                result.x += offsetX;
                // Width is set to the current field width, which gives a rect moved right by
                // offsetX. For example (10,0,80,20) with offset 5 and field width 20 becomes
                // (15,0,20,20).
                result.width = currentFieldWidth;
                return result;
            }

            /// <summary>
            /// Does nothing when the text is null or empty or the GUI is disabled.
            /// </summary>
            public static void ShowTooltip() {
                if (tooltipText == null || tooltipText == "") return;
                if (!GUI.enabled) return;
                EditorStyles2.ShowTooltip(tooltipText);
            }

            public static void ShowTooltip(Rect rect) {
                if (tooltipText == null || tooltipText == "") return;
                if (!GUI.enabled) return;
                EditorStyles2.ShowTooltipAt(rect, tooltipText);
            }

            public static void Reset() {
                ResetState();
            }

            /// <summary>
            /// A null argument is ignored and the earlier content stays in place.
            /// </summary>
            public static void SetContent(GUIContent newContent) {
                if (newContent == null) return;
                hasContent = true;
                content = new GUIContent(newContent);
                // The copy loses its tooltip, so the button carries none of its own, and the text
                // is kept in tooltipText for ShowTooltip(Rect) to show at the button's rect.
                content.tooltip = null;
                tooltipText = newContent.tooltip;
            }

            /// <summary>
            /// Leaves tooltipText unchanged, so a tooltip from an earlier GUIContent call is still
            /// shown.
            /// </summary>
            public static void SetContent(string text) {
                if (text == null) return;
                hasContent = true;
                content = MakeContent(text);
            }

            public static void SetStyle(GUIStyle style) {
                buttonStyle = style;
            }

            /// <summary>
            /// Clears all four button settings so the next button starts with default content,
            /// style and no tooltip.
            /// </summary>
            public static void ResetState() {
                tooltipText = null;
                content = null;
                hasContent = false;
                buttonStyle = null;
            }

            internal static UnityEngine.GUIContent MakeContent(string text) { return new UnityEngine.GUIContent(text); }

            public enum ControlState {
                Normal = 0,
                Selected = 1,
            }
        }

	    public static partial class EditorStyles2 {
		    private static bool isHovered;
		    private static bool wasHovered;
		    private static bool isReady;
		    private static UnityEngine.GUIContent tooltipContent;
		    private static UnityEngine.Rect hoveredRect;
		    private static UnityEngine.GUIStyle tooltipStyle;
		    private static bool isFading;
		    private static float hoverStartTime;
		    private static float fadeStartTime;

		    private const float MaxWidth = 300f;
		    private const float OffsetX = 25f;
		    private const float Spacing = 5f;
		    private const float ShowDelay = 0.5f; 
		    private const float HoverDelay = 0.25f; 

		    private static GUITools.EditorStyles2.TooltipAnchor pendingAnchor;
		    private static GUITools.EditorStyles2.TooltipAnchor currentAnchor;
		    private static GUITools.EditorStyles2.TooltipAnchor rootAnchor;

		    /// <summary>
		    /// Puts hover, fade and timing state back to its starting values, builds the tooltip
		    /// style, and replaces both anchors with null under a fresh root anchor.
		    /// </summary>
		    public static void InitializeTooltips() {
			    UnityEngine.GUISkin skin = GetEditorSkin(UnityEditor.EditorSkin.Inspector);
			    isHovered = false;
			    wasHovered = false;
			    isReady = false;
			    hoveredRect = new UnityEngine.Rect();
			    // The style comes from the Inspector skin's text area via CloneStyle; word wrap
			    // and 5-pixel padding on every side are then set on that returned style.
			    tooltipStyle = CloneStyle(GetTextAreaStyle(skin)); 
			    SetWordWrap(tooltipStyle, true); 
			    SetPadding(tooltipStyle, CreateRectOffset(5, 5, 5, 5)); 
			    isFading = false;
			    hoverStartTime = 0f;
			    fadeStartTime = 0.0f;
			    tooltipContent = CreateContent();
			    pendingAnchor = null;
			    currentAnchor = null;
			    rootAnchor = CreateAnchor();
		    }
	    }
    }

}
