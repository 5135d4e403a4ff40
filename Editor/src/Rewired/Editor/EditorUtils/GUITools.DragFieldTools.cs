/*
 * Draws editor rows, popups, scroll views and drag-adjustable int fields, mostly by forwarding
 * each call to the layout helpers on ButtonDrawer or to Unity's GUILayout and EditorGUILayout. The
 * public methods call internal forward methods, and those make the actual ButtonDrawer, GUILayout
 * or EditorGUILayout calls. Drawing methods split on ButtonDrawer's current mode: in the Selected
 * mode they compute explicit rects and use EditorGUI, and in the other modes they fall back to
 * automatic layout. DragFieldState keeps static per-event lists of drag field entries, so
 * InitDragLists must run before UpdateDragLists, and UpdateDragLists must run at the start of each
 * event, before any drag field is drawn.
 */
using System;
using System.Collections.Generic;
using UnityEditor;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Rewired.Editor.EditorUtils {
    static partial class GUITools {
        public static partial class DragFieldTools {
            #region EditorGUILayout
            /// <summary>
            /// Draws a popup inside its own horizontal row. In the Selected layout mode the popup
            /// fills the padded row width; otherwise it falls back to layout popups with an optional
            /// prefix label.
            /// </summary>
            private static int DrawPopupInRow(int selectedIndex, GUIContent[] displayedOptions, GUILayoutOption[] options = null) {
                // Both branches below assign result, and the row opened next is closed after the
                // branch, so every path returns from inside a balanced horizontal group.
                int result;

                // Start horizontal
                Rect totalPosition = BeginRowRect(options);

                // The mode comes from ButtonDrawer.CurrentDirection through GetLayoutMode, so
                // whatever ButtonDrawer holds when this row is drawn picks the branch.
                if (GetLayoutMode() == ButtonDrawer.ControlState.Selected) {
                    // The editor popup style is used for both padding the rect and drawing, so the
                    // padded width matches how the popup is rendered.
                    GUIStyle style = GetPopupStyle();
                    // Only the row's width is used here; the padded rect is derived from that
                    // width and the popup style rather than taken from the layout row directly.
                    Rect popupRect = ButtonDrawer.GetPaddedRect(totalPosition.width, style);
                    result = EditorGUI.Popup(popupRect, selectedIndex, displayedOptions, style);
                } else {
                    // Outside the Selected mode the label is drawn only when ButtonDrawer says it
                    // is shown, and ShowTooltip is called right after that label.
                    if (ButtonDrawer.IsLabelShown) {
                        EditorGUILayout.PrefixLabel(ButtonDrawer.LabelContent);
                        ButtonDrawer.ShowTooltip();
                    }
                    // A null LabelStyle selects the overload without a style, so the popup keeps
                    // Unity's default popup look.
                    if (ButtonDrawer.LabelStyle != null) {
                        result = EditorGUILayout.Popup(selectedIndex, displayedOptions, ButtonDrawer.LabelStyle);
                    } else {
                        result = EditorGUILayout.Popup(selectedIndex, displayedOptions);
                    }
                }

                // End horizontal
                EditorGUILayout.EndHorizontal();
                // The value returned is what the popup reports this event; if the user picked
                // nothing it equals the incoming selectedIndex.
                return result;
            }
            #endregion EditorGUILayout

            #region GUI Layout

            #region GUILayout

            /// <summary>
            /// These public Begin and End wrappers go through the Forward methods to ButtonDrawer
            /// rather than straight to GUILayout, so each Begin needs its matching End during the
            /// same event.
            /// </summary>
            public static Rect BeginHorizontal() { return BeginHorizontalForward(); }
            public static Rect BeginHorizontal(GUIStyle style) { return BeginHorizontalForward(style); }
            public static Rect BeginHorizontal(GUIStyle style, params GUILayoutOption[] options) { return BeginHorizontalForward(style, options); }
            public static Rect BeginHorizontal(params GUILayoutOption[] options) { return BeginHorizontalForward(options); }

            /// <summary>
            /// EndHorizontal closes a group opened by one of the BeginHorizontal overloads above,
            /// and EndVertical does the same for BeginVertical; mixing the two kinds leaves
            /// ButtonDrawer's groups unbalanced.
            /// </summary>
            public static void EndHorizontal() { EndHorizontalForward(); }
            public static Rect BeginVertical() { return BeginVerticalForward(); }
            public static Rect BeginVertical(GUIStyle style) { return BeginVerticalForward(style); }
            public static Rect BeginVertical(GUIStyle style, params GUILayoutOption[] options) { return BeginVerticalForward(style, options); }
            public static Rect BeginVertical(params GUILayoutOption[] options) { return BeginVerticalForward(options); }
            public static void EndVertical() { EndVerticalForward(); }
            /// <summary>
            /// ApplyStyle reaches ButtonDrawer.BeginSection and ClearStyleCache reaches
            /// ButtonDrawer.EndSection, so despite their names the two calls form an open and close
            /// pair.
            /// </summary>
            public static void ApplyStyle(GUIStyle style = null) { ApplyStyleForward(style); }
            public static void ClearStyleCache() { ClearStyleCacheForward(); }

            #region BeginScrollView

            #region Vector2 scrollPosition, params GUILayoutOption[] options

            /// <summary>
            /// Each BeginScrollView overload opens a GUILayout scroll view and hands it straight to
            /// ButtonDrawer with the incoming position, not the returned one. Content the caller
            /// draws after this call is inside the view until EndScrollView closes it, and the
            /// caller must keep the returned position for the next frame or scrolling resets.
            /// </summary>
            public static Vector2 BeginScrollView(Vector2 scrollPosition, params GUILayoutOption[] options) {
                var outPos = BeginLayoutScrollView(scrollPosition, options);
                BeginDrawerScrollView(scrollPosition);
                return outPos;
            }

            #endregion Vector2 scrollPosition, params GUILayoutOption[] options

            #region Vector2 scrollPosition, bool alwaysShowHorizontal, bool alwaysShowVertical, params GUILayoutOption[] options

            /// <summary>
            /// Same pairing as the first overload; the two always-show flags go only to GUILayout,
            /// and ButtonDrawer still receives just the incoming position.
            /// </summary>
            public static Vector2 BeginScrollView(Vector2 scrollPosition, bool alwaysShowHorizontal, bool alwaysShowVertical, params GUILayoutOption[] options) {
                var outPos = BeginLayoutScrollView(scrollPosition, alwaysShowHorizontal, alwaysShowVertical, options);
                BeginDrawerScrollView(scrollPosition);
                return outPos;
            }

            #endregion Vector2 scrollPosition, bool alwaysShowHorizontal, bool alwaysShowVertical, params GUILayoutOption[] options

            #region Vector2 scrollPosition, GUIStyle background, params GUILayoutOption[] options

            /// <summary>
            /// The background style is passed only to GUILayout; ButtonDrawer receives just the
            /// position.
            /// </summary>
            public static Vector2 BeginScrollView(Vector2 scrollPosition, GUIStyle background, params GUILayoutOption[] options) {
                var outPos = BeginLayoutScrollView(scrollPosition, background, options);
                BeginDrawerScrollView(scrollPosition);
                return outPos;
            }

            #endregion Vector2 scrollPosition, GUIStyle background, params GUILayoutOption[] options

            #region Vector2 scrollPosition, GUIStyle horizontalScrollbar, GUIStyle verticalScrollbar, params GUILayoutOption[] options

            /// <summary>
            /// The scrollbar styles affect only the GUILayout view; ButtonDrawer receives just the
            /// position.
            /// </summary>
            public static Vector2 BeginScrollView(Vector2 scrollPosition, GUIStyle horizontalScrollbar, GUIStyle verticalScrollbar, params GUILayoutOption[] options) {
                var outPos = BeginLayoutScrollView(scrollPosition, horizontalScrollbar, verticalScrollbar, options);
                BeginDrawerScrollView(scrollPosition);
                return outPos;
            }

            #endregion Vector2 scrollPosition, GUIStyle horizontalScrollbar, GUIStyle verticalScrollbar, params GUILayoutOption[] options

            #region Vector2 scrollPosition, bool alwaysShowHorizontal, bool alwaysShowVertical, GUIStyle horizontalScrollbar, GUIStyle verticalScrollbar, GUIStyle background, params GUILayoutOption[] options

            /// <summary>
            /// All flags and styles go to GUILayout in the same order they arrive here;
            /// ButtonDrawer again receives only the incoming position.
            /// </summary>
            public static Vector2 BeginScrollView(Vector2 scrollPosition, bool alwaysShowHorizontal, bool alwaysShowVertical, GUIStyle horizontalScrollbar, GUIStyle verticalScrollbar, GUIStyle background, params GUILayoutOption[] options) {
                var outPos = BeginLayoutScrollView(scrollPosition, alwaysShowHorizontal, alwaysShowVertical, horizontalScrollbar, verticalScrollbar, background, options);
                BeginDrawerScrollView(scrollPosition);
                return outPos;
            }

            #endregion Vector2 scrollPosition, bool alwaysShowHorizontal, bool alwaysShowVertical, GUIStyle horizontalScrollbar, GUIStyle verticalScrollbar, GUIStyle background, params GUILayoutOption[] options

            #endregion BeginScrollView

            /// <summary>
            /// Closes the scroll view that BeginScrollView opened: ButtonDrawer's first, then the
            /// GUILayout one.
            /// </summary>
            public static void EndScrollView() { EndDrawerScrollView(); EndLayoutScrollView(); }

            /// <summary>
            /// A null style falls back to the window style of the skin active in GUI.skin at the
            /// time of the call, so the result depends on which skin the caller has set.
            /// </summary>
            public static void DrawWindowStyle(GUIStyle style = null) {
                // Only a null argument triggers the fallback; any non-null style, even an empty
                // one, is applied as given.
                if (style == null) style = GetWindowStyle(GetSkin());
                // The style is applied through ApplyStyle, which opens a ButtonDrawer section, so
                // ResetWindowStyle is needed afterwards to close it.
                ApplyWindowStyle(style);
            }

            /// <summary>
            /// ResetWindowStyle reaches ButtonDrawer.EndSection through ClearStyleCacheRaw and
            /// ClearStyleCache, closing what DrawWindowStyle opened.
            /// </summary>
            public static void ResetWindowStyle() { ClearStyleCacheRaw(); }

            #endregion GUILayout
            #endregion GUI Layout

            #region EditorGUILayout Forwards

            /// <summary>
            /// InitDragState must run once before UpdateDragState, because UpdateDragLists reads
            /// the entry lists that InitDragLists creates.
            /// </summary>
            internal static void InitDragState() { DragFieldState.InitDragLists(); }
            internal static void UpdateDragState() { DragFieldState.UpdateDragLists(); }
            /// <summary>
            /// ResetDragState resets ButtonDrawer, not the DragFieldState lists; those are only
            /// rebuilt by InitDragState.
            /// </summary>
            internal static void ResetDragState() { ButtonDrawer.Reset(); }
            /// <summary>
            /// SetTooltip and SetLabelText both end in ButtonDrawer.SetContent, one passing a
            /// GUIContent and the other a plain string.
            /// </summary>
            internal static void SetTooltip(GUIContent label) { ButtonDrawer.SetContent(label); }
            internal static void SetStyle(GUIStyle style) { ButtonDrawer.SetStyle(style); }
            internal static void SetLabelText(string label) { ButtonDrawer.SetContent(label); }

            #endregion EditorGUILayout Forwards

            #region GUILayout Forwards

            /// <summary>
            /// GetLayoutMode and GetCurrentLayoutMode decide which drawing branch is used, so a
            /// change to ButtonDrawer.CurrentDirection changes every field drawn after it.
            /// </summary>
            internal static ButtonDrawer.ControlState GetLayoutMode() { return ButtonDrawer.CurrentDirection; }
            /// <summary>
            /// The ref parameter is passed on as an out argument, so whatever width the caller put
            /// in is ignored and overwritten by ButtonDrawer.
            /// </summary>
            internal static Rect ReserveSliderRect(ref float labelWidth) { return ButtonDrawer.GetCurrentRect(out labelWidth); }
            /// <summary>
            /// As above, the incoming popupWidth is discarded and replaced by the width
            /// ButtonDrawer reports for the truncated label.
            /// </summary>
            internal static Rect ReserveSliderRect(Rect totalRect, float buttonWidth, ref float popupWidth) { return ButtonDrawer.DrawTruncatedLabel(totalRect, buttonWidth, out popupWidth); }
            internal static GUIStyle GetDefaultStyle() { return ButtonDrawer.LabelStyle; }
            internal static GUIContent GetDefaultContent() { return ButtonDrawer.LabelContent; }
            internal static void DrawUnstyledLabel(GUIContent content, GUILayoutOption[] options) { EditorGUILayout.LabelField(content, options); }
            internal static void DrawLabel(GUIContent content, GUIStyle style, GUILayoutOption[] options) { EditorGUILayout.LabelField(content, style, options); }
            /// <summary>
            /// ResetLayoutState only calls ButtonDrawer.ShowTooltip; it clears nothing here.
            /// </summary>
            internal static void ResetLayoutState() { ButtonDrawer.ShowTooltip(); }
            /// <summary>
            /// BeginRowRect opens an EditorGUILayout horizontal group, so its caller must call
            /// EditorGUILayout.EndHorizontal, as DrawPopupInRow does.
            /// </summary>
            internal static Rect BeginRowRect(GUILayoutOption[] options) { return EditorGUILayout.BeginHorizontal(options); }
            internal static GUIStyle GetLabelStyle() { return EditorStyles.label; }
            internal static GUIStyle GetToggleStyle() { return EditorStyles.toggle; }
            /// <summary>
            /// These three field forwards hand the value and options to DragFieldState, which owns
            /// the per-field drag bookkeeping.
            /// </summary>
            internal static int DrawDragIntField(int value, GUILayoutOption[] options) { return DragFieldState.DrawDragIntField(value, options); }
            internal static float DrawDragFloatField(float value, GUILayoutOption[] options) { return DragFieldState.DragFloatField(value, options); }
            internal static Vector2 DrawVectorField(Vector2 value, GUILayoutOption[] options) { return DragFieldState.DragVector2Field(value, options); }
            internal static GUIStyle GetTextFieldStyle() { return EditorStyles.textField; }
            internal static GUIStyle GetColorFieldStyle() { return EditorStyles.colorField; }
            internal static GUIStyle GetObjectFieldStyle() { return EditorStyles.objectField; }
            internal static GUIContent MakeContent(string s) { return new GUIContent(s); }
            internal static GUIStyle GetPopupStyle() { return EditorStyles.popup; }
            /// <summary>
            /// The Forward methods are the single place where the public layout wrappers reach
            /// ButtonDrawer; each overload maps one to one onto a ButtonDrawer overload.
            /// </summary>
            internal static Rect BeginHorizontalForward() { return ButtonDrawer.BeginHorizontal(); }
            internal static Rect BeginHorizontalForward(GUIStyle style) { return ButtonDrawer.BeginHorizontal(style); }
            internal static Rect BeginHorizontalForward(GUIStyle style, GUILayoutOption[] options) { return ButtonDrawer.BeginHorizontal(style, options); }
            internal static Rect BeginHorizontalForward(GUILayoutOption[] options) { return ButtonDrawer.BeginHorizontal(options); }
            internal static void EndHorizontalForward() { ButtonDrawer.EndHorizontal(); }
            internal static Rect BeginVerticalForward() { return ButtonDrawer.BeginVertical(); }
            internal static Rect BeginVerticalForward(GUIStyle style) { return ButtonDrawer.BeginVertical(style); }
            internal static Rect BeginVerticalForward(GUIStyle style, GUILayoutOption[] options) { return ButtonDrawer.BeginVertical(style, options); }
            internal static Rect BeginVerticalForward(GUILayoutOption[] options) { return ButtonDrawer.BeginVertical(options); }
            internal static void EndVerticalForward() { ButtonDrawer.EndVertical(); }
            /// <summary>
            /// ApplyStyleForward and ClearStyleCacheForward map onto BeginSection and EndSection,
            /// the real pair behind ApplyStyle and ClearStyleCache.
            /// </summary>
            internal static void ApplyStyleForward(GUIStyle style) { ButtonDrawer.BeginSection(style); }
            internal static void ClearStyleCacheForward() { ButtonDrawer.EndSection(); }
            /// <summary>
            /// Each BeginLayoutScrollView overload mirrors a GUILayout.BeginScrollView signature
            /// and returns the position GUILayout computes, which the public overloads pass back to
            /// the caller.
            /// </summary>
            internal static Vector2 BeginLayoutScrollView(Vector2 position, GUILayoutOption[] options) { return GUILayout.BeginScrollView(position, options); }
            /// <summary>
            /// This begins ButtonDrawer's scroll view; the pairing with the
            /// GUILayout view opened just before depends on ButtonDrawer.
            /// </summary>
            internal static void BeginDrawerScrollView(Vector2 scrollPosition) { ButtonDrawer.BeginScrollView(scrollPosition); }
            internal static Vector2 BeginLayoutScrollView(Vector2 position, bool alwaysShowHorizontal, bool alwaysShowVertical, GUILayoutOption[] options) { return GUILayout.BeginScrollView(position, alwaysShowHorizontal, alwaysShowVertical, options); }
            internal static Vector2 BeginLayoutScrollView(Vector2 position, GUIStyle background, GUILayoutOption[] options) { return GUILayout.BeginScrollView(position, background, options); }
            internal static Vector2 BeginLayoutScrollView(Vector2 position, GUIStyle horizontalScrollbar, GUIStyle verticalScrollbar, GUILayoutOption[] options) { return GUILayout.BeginScrollView(position, horizontalScrollbar, verticalScrollbar, options); }
            internal static Vector2 BeginLayoutScrollView(Vector2 position, bool alwaysShowHorizontal, bool alwaysShowVertical, GUIStyle horizontalScrollbar, GUIStyle verticalScrollbar, GUIStyle background, GUILayoutOption[] options) { return GUILayout.BeginScrollView(position, alwaysShowHorizontal, alwaysShowVertical, horizontalScrollbar, verticalScrollbar, background, options); }
            /// <summary>
            /// EndScrollView calls this first and EndLayoutScrollView second, the reverse of the
            /// opening order, so the two views nest correctly.
            /// </summary>
            internal static void EndDrawerScrollView() { ButtonDrawer.EndScrollView(); }
            internal static void EndLayoutScrollView() { GUILayout.EndScrollView(); }
            internal static GUISkin GetSkin() { return GUI.skin; }
            internal static GUIStyle GetWindowStyle(GUISkin skin) { return skin.window; }
            /// <summary>
            /// ApplyWindowStyle routes back through the public ApplyStyle, so window styling uses
            /// the same ButtonDrawer section as any other applied style.
            /// </summary>
            internal static void ApplyWindowStyle(GUIStyle style) { ApplyStyle(style); }
            internal static void ClearStyleCacheRaw() { ClearStyleCache(); }

            #endregion GUILayout Forwards

            #region Inner Classes

            private static partial class DragFieldState {
                /// <summary>
                /// entries holds the snapshot of activeEntries that UpdateDragLists copies during a
                /// Layout event.
                /// </summary>
                private static List<DragFieldEntry> entries;
                /// <summary>
                /// UpdateDragLists clears activeEntries on every event except Repaint, so it only
                /// carries entries across Repaint events.
                /// </summary>
                private static List<DragFieldEntry> activeEntries;
                /// <summary>
                /// entryIndex is reset to -1 by both InitDragLists and UpdateDragLists, so its
                /// counting starts over for each event.
                /// </summary>
                private static int entryIndex;
                /// <summary>
                /// On Repaint UpdateDragLists sets listUnchanged to true, and on other events it
                /// sets it to false only when the two lists differ in length; isHovered is cleared
                /// by a left mouse release.
                /// </summary>
                private static bool entriesAdded, listUnchanged, isHovered;
                /// <summary>
                /// activeId starts at -1 in InitDragLists.
                /// </summary>
                private static int activeId;
                /// <summary>
                /// Every event type except Repaint counts as interactive, Layout included, which is
                /// why UpdateDragLists tests for Layout inside this branch.
                /// </summary>
                private static bool IsInteractive { get { return GetEventType(GetCurrentEvent()) != EventType.Repaint; } }
                /// <summary>
                /// Both lists start with capacity 20 and all flags are cleared; calling this again
                /// discards any entries collected so far.
                /// </summary>
                public static void InitDragLists() {
                    activeEntries = new List<DragFieldEntry>(20);
                    entries = new List<DragFieldEntry>(20);
                    entryIndex = -1;
                    entriesAdded = false;
                    listUnchanged = false;
                    isHovered = false;
                    activeId = -1;
                }

                /// <summary>
                /// UpdateDragLists must run at the start of each event; without InitDragLists
                /// first, entries is null and a non-Repaint event throws when its count is read.
                /// </summary>
                public static void UpdateDragLists() {
                    entryIndex = -1;
                    var currentEvent = GetCurrentEvent();
                    // Repaint is tested first, so on a Repaint the count comparison is skipped and
                    // listUnchanged stays true.
                    if (GetEventType(currentEvent) == EventType.Repaint) {
                        listUnchanged = true;
                    } else if (entries.Count != activeEntries.Count) {
                        listUnchanged = false;
                    }
                    if (IsInteractive) {
                        // The copy happens only on Layout: for example, three entries collected
                        // during the previous event are copied into entries here, and then
                        // activeEntries is emptied.
                        if (GetEventType(currentEvent) == EventType.Layout) {
                            entries.Clear();
                            for (var i = 0; i < activeEntries.Count; i++)
                                entries.Add(activeEntries[i]);
                        }
                        // Clearing happens after the copy, so on a Layout event the snapshot is
                        // kept, and on other interactive events the previous entries are dropped
                        // without a snapshot.
                        activeEntries.Clear();
                        entriesAdded = false;
                    }
                    // Only a left button release (button 0) while hovered clears the flag, and the
                    // event is consumed so later controls do not also handle that release.
                    if (isHovered && GetEventType(currentEvent) == EventType.MouseUp && GetEventButton(currentEvent) == 0) {
                        isHovered = false;
                        UseEvent(currentEvent);
                    }
                }

                /// <summary>
                /// The parameter is the int value being edited despite its name; the method returns
                /// the value after any drag delta and typed edit for this event.
                /// </summary>
                public static int DrawDragIntField(int selectedIndex, GUILayoutOption[] options = null) {
                    AdvanceFrame();

                    int result;

                    // Layout rects
                    Rect position = BeginHorizontalLayout(options);
                    // In the Selected mode rects are computed by hand: a content rect from the row
                    // width and text field style, then a hit rect and field rect split from it.
                    if (GetCurrentLayoutMode() == ButtonDrawer.ControlState.Selected) {
                        GUIStyle style = GetTextFieldStyle();
                        float x;
                        Rect mainRect = ButtonDrawer.GetContentRect(position.width, style, out x);
                        float y;
                        // DrawTruncatedLabel reports y, which OffsetRect applies to the hit rect
                        // to place the editable field next to the drag area.
                        Rect hitRect = ButtonDrawer.DrawTruncatedLabel(mainRect, x, out y);
                        Rect buttonRect = ButtonDrawer.OffsetRect(hitRect, y);
                        // The current entry records both rects and is marked initialized, so the
                        // drag delta below can be computed against this field's area.
                        DragFieldEntry key = GetCurrentEntry();
                        key.IsInitialized = true;
                        key.HitRect = hitRect;
                        key.FieldRect = buttonRect;

                        // A nonzero delta is added before the field is drawn: value 5 with a delta
                        // of -2 shows and returns 3, while a delta of 0 leaves 5.
                        int delta = GetDragDeltaInt(false);
                        if (delta != 0) {
                            selectedIndex += delta;
                        }

                        // The slide cursor covers only the hit rect, so hovering the editable part
                        // keeps the normal text cursor.
                        EditorGUIUtility.AddCursorRect(hitRect, MouseCursor.SlideArrow);
                        // The IntField's return becomes the result, so a typed value replaces the
                        // dragged one in the same event.
                        result = EditorGUI.IntField(buttonRect, selectedIndex, style);
                    } else if (!ButtonDrawer.IsLabelShown) {
                        // With no label shown outside the Selected mode, the plain IntField is
                        // used with no drag delta at all.
                        result = EditorGUILayout.IntField(selectedIndex);
                    } else {
                        EditorGUILayout.PrefixLabel(ButtonDrawer.LabelContent);
                        // With a label shown, the delta is read right after the prefix label with
                        // true as its argument, and ShowTooltip follows the label as in
                        // DrawPopupInRow.
                        int delta = GetDragDeltaInt(true);
                        ButtonDrawer.ShowTooltip();
                        if (delta != 0) {
                            selectedIndex += delta;
                        }
                        result = EditorGUILayout.IntField(selectedIndex);
                        // UpdateEntryRect runs after the field is laid out, since the automatic
                        // layout only knows this row's rects once the label and field are placed.
                        UpdateEntryRect();
                    }

                    // EndHorizontal runs on every branch, so the row opened at the top is closed
                    // whichever kind of field was drawn.
                    EditorGUILayout.EndHorizontal();
                    return result;
                }
            }

            #endregion Inner Classes
        }
    }
}
