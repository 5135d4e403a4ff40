///////////////////////////////////////////////////////////////////////////////////////////////////
// FLOAT SLIDER
///////////////////////////////////////////////////////////////////////////////////////////////////

namespace Rewired.Editor.EditorUtils {
    using UnityEngine;
    using Rewired;
    using UnityEditor;
    using System;
    using Rewired.Editor;

    static partial class GUITools {
        public static partial class DragFieldTools {
            private static partial class DragFieldState {
                /// <summary>
                /// Records where one drag field was drawn: Index ties it to the field's place in
                /// draw order, HitRect is the area where a press can start a drag, FieldRect is
                /// where the editable field sits, and IsInitialized marks that a rect has been
                /// stored.
                /// </summary>
                public class DragFieldEntry {
                    public int Index;
                    public Rect HitRect;
                    public Rect FieldRect;
                    public bool IsInitialized;
                    public DragFieldEntry() { }
                }

                #region Methods

                #region PublicMethods

                /// <summary>
                /// Draws a float field whose label can be dragged sideways to change the value. The
                /// layout mode and ButtonDrawer.IsLabelShown choose one of three drawing paths, and
                /// the result is whatever the float field returns for this event.
                /// </summary>
                public static float DragFloatField(float value, GUILayoutOption[] options = null) {
                    // Runs before anything else so that entryIndex points at this field, and every
                    // later entry lookup in this call reads this field's entry.
                    AdvanceFrame();

                    float result = 0;
                    // The group opened here is closed by the EndHorizontal call after the
                    // branches, so every path has to reach that call rather than return early.
                    var layoutRect = BeginHorizontalLayout(options);

                    // In Selected mode the rects are worked out by hand: the label rect becomes
                    // the drag hit area, and the field is drawn at the label rect shifted by
                    // offset.
                    if(GetCurrentLayoutMode() == ButtonDrawer.ControlState.Selected) {
                        var style = GetTextFieldStyle();

                        var contentRect = ButtonDrawer.GetContentRect(layoutRect.width, style, out float labelWidth);

                        Rect labelRect = ButtonDrawer.DrawTruncatedLabel(contentRect, labelWidth, out float offset);
                        Rect fieldRect = ButtonDrawer.OffsetRect(labelRect, offset);

                        // Stores both rects on this field's entry, so later mouse events can test
                        // the press position against HitRect.
                        var entry = GetCurrentEntry();
                        entry.IsInitialized = true;
                        entry.HitRect = labelRect;
                        entry.FieldRect = fieldRect;

                        // Passing false stops GetDragDelta from replacing HitRect with the last
                        // layout rect during Repaint, because the label rect was stored just
                        // above.
                        float delta = GetDragDelta(false);
                        if(delta != 0) {
                            // Turns pixels into value: a 20-pixel drag to the right adds 20 * 0.1
                            // = 2.0, and dragging left gives a negative delta that lowers the
                            // value.
                            value += delta * 0.1f;
                        }

                        EditorGUIUtility.AddCursorRect(labelRect, MouseCursor.SlideArrow);
                        // The drag change is added to value before the field is drawn, so the
                        // returned result already includes it.
                        result = EditorGUI.FloatField(fieldRect, value, style);
                    } else if(ButtonDrawer.IsLabelShown) {
                        EditorGUILayout.PrefixLabel(ButtonDrawer.LabelContent);

                        // Called straight after PrefixLabel and before the field is drawn, so the
                        // last layout rect it reads during Repaint is the label's rect, and that
                        // rect becomes the hit area.
                        float delta = GetDragDelta(true);
                        ButtonDrawer.ShowTooltip();
                        if(delta != 0) {
                            value += delta * 0.1f;
                        }

                        result = EditorGUILayout.FloatField(value);
                        // Once the field has been laid out, stores the field's rect as FieldRect
                        // during Repaint.
                        UpdateEntryRect();
                    } else {
                        // Plain field with no drag handling; AdvanceFrame has still moved
                        // entryIndex on for this field.
                        result = EditorGUILayout.FloatField(value);
                    }

                    EditorGUILayout.EndHorizontal();

                    return result;
                }

                /// <summary>
                /// Vector2 version with the same three paths and the same rect bookkeeping. It
                /// reads no drag delta, so the label only shows the slide cursor and the vector
                /// changes only through typing.
                /// </summary>
                public static Vector2 DragVector2Field(Vector2 value, GUILayoutOption[] options = null) {
                    AdvanceFrame();

                    Vector2 result = Vector2.zero;

                    var layoutRect = BeginHorizontalLayout(options);

                    if(GetCurrentLayoutMode() == ButtonDrawer.ControlState.Selected) {
                        var style = GetTextFieldStyle();

                        var contentRect = ButtonDrawer.GetContentRect(layoutRect.width, style, out float labelWidth);

                        Rect labelRect = ButtonDrawer.DrawTruncatedLabel(contentRect, labelWidth, out float offset);
                        Rect fieldRect = ButtonDrawer.OffsetRect(labelRect, offset);

                        var entry = GetCurrentEntry();
                        entry.IsInitialized = true;
                        entry.HitRect = labelRect;
                        entry.FieldRect = fieldRect;

                        EditorGUIUtility.AddCursorRect(labelRect, MouseCursor.SlideArrow);
                        // The empty label is passed because the label has already been drawn by
                        // DrawTruncatedLabel.
                        result = EditorGUI.Vector2Field(fieldRect, "", value);
                    } else if(ButtonDrawer.IsLabelShown) {
                        EditorGUILayout.PrefixLabel(ButtonDrawer.LabelContent);
                        ButtonDrawer.ShowTooltip();

                        result = EditorGUILayout.Vector2Field("", value);
                        UpdateEntryRect();
                    } else {
                        result = EditorGUILayout.Vector2Field("", value);
                    }

                    EditorGUILayout.EndHorizontal();

                    return result;
                }
                #endregion

                #region PrivateMethods

                /// <summary>
                /// Called once for each drawn field, so entryIndex counts fields in draw order. An
                /// entry is added for that index only while IsInteractive holds.
                /// </summary>
                static void AdvanceFrame() {
                    entryIndex++;

                    if(IsInteractive) {
                        AddEntry(entryIndex);
                    }
                }

                /// <summary>
                /// Sets entriesAdded, which GetDragDelta, GetCurrentEntry and UpdateEntryRect check
                /// before they touch any entry. Index is stored so a later mouse-down can record
                /// which field became active.
                /// </summary>
                static void AddEntry(int index) {
                    entriesAdded = true;
                    activeEntries.Add(CreateEntry());
                    activeEntries[activeEntries.Count - 1].Index = index;
                }

                /// <summary>
                /// Returns null when no entry has been added or when entryIndex is outside
                /// activeEntries, for example when it is -1 or equal to Count.
                /// </summary>
                static DragFieldEntry GetCurrentEntry() {
                    if(entriesAdded) {
                        if(entryIndex >= 0 && entryIndex < activeEntries.Count) {
                            return activeEntries[entryIndex];
                        }
                    }

                    return null;
                }

                /// <summary>
                /// Looks in entries, not activeEntries, when handling mouse events. Once
                /// activeEntries holds more items than entries, listUnchanged is set false and this
                /// returns null. The bounds check uses activeEntries.Count, which the first check
                /// keeps at or below entries.Count, so the index into entries stays in range.
                /// </summary>
                static DragFieldEntry GetEntryForFrame() {
                    if(activeEntries.Count > entries.Count) {
                        listUnchanged = false;
                    }

                    if(!listUnchanged) return null;

                    if(entriesAdded) {
                        if(entryIndex >= 0 && entryIndex < activeEntries.Count) {
                            return entries[entryIndex];
                        }
                    }

                    return null;
                }

                /// <summary>
                /// The cast truncates toward zero, so a delta of 2.7 gives 2 and a delta of -2.7
                /// gives -2.
                /// </summary>
                static int GetDragDeltaInt(bool useLastRect = true) {
                    return (int)GetDragDelta(useLastRect);
                }

                /// <summary>
                /// Returns horizontal mouse movement in pixels, but only on a MouseDrag that
                /// belongs to the field made active by an earlier left-button press inside its
                /// HitRect. Every other case returns 0, including when no entries exist or the GUI
                /// is disabled.
                /// </summary>
                static float GetDragDelta(bool useLastRect = true) {
                    if(!entriesAdded) return 0;
                    if(!IsGuiEnabled()) return 0;

                    var current = GetCurrentEvent();

                    switch(GetEventType(current)) {
                        // Rects are not settled during Layout, so nothing is recorded here.
                        case EventType.Layout:
                            break;

                        case EventType.Repaint:
                            // During Repaint the last layout rect is real, so with useLastRect it
                            // becomes the hit area and gets the slide cursor.
                            if(useLastRect) {
                                var entry = GetCurrentEntry();
                                entry.HitRect = GetLastRect();
                                entry.IsInitialized = true;
                                AddCursorRect(entry.HitRect, MouseCursor.SlideArrow);
                            }
                            break;

                        default:
                            var state = GetEntryForFrame();
                            if(state == null) {
                                return 0;
                            }

                            if(GetEventType(current) == EventType.MouseDown) {
                                // A left-button press inside the hit area makes this field the
                                // active one. keyboardControl is cleared so the text field drops
                                // its focus, and the event is used so the control underneath does
                                // not also take the click.
                                if(GetEventButton(current) == 0 && state.HitRect.Contains(GetMousePosition(current))) {
                                    isHovered = true;
                                    activeId = state.Index;
                                    GUIUtility.GetControlID(state.FieldRect.GetHashCode(), FocusType.Keyboard);
                                    GUIUtility.keyboardControl = 0;
                                    current.Use();
                                }
                            } else if(current.type == EventType.MouseDrag && isHovered && activeId == state.Index) {
                                current.Use();
                                // delta.x is the movement since the previous drag event, so the
                                // value changes step by step as the mouse moves.
                                return current.delta.x;
                            }
                            break;
                    }

                    return 0;
                }

                /// <summary>
                /// Acts only during Repaint, when GetLastRect gives the real position of the field
                /// just drawn.
                /// </summary>
                static void UpdateEntryRect() {
                    if(entriesAdded) {
                        if(GetEventType(GetCurrentEvent()) == EventType.Repaint) {
                            var entry = GetCurrentEntry();
                            entry.FieldRect = GetLastRect();
                            entry.IsInitialized = true;
                        }
                    }
                }

                /// <summary>
                /// Takes an explicit rect, checks for a null entry first, and stores the rect on
                /// any event type.
                /// </summary>
                static void UpdateEntryRect(Rect rect) {
                    var entry = GetCurrentEntry();
                    if(entry == null) return;

                    entry.FieldRect = rect;
                    entry.IsInitialized = true;
                }

                /// <summary>
                /// These one-line wrappers route Unity's event, layout, style and cursor calls
                /// through named methods used above.
                /// </summary>
                internal static Event GetCurrentEvent() { return Event.current; }

                internal static EventType GetEventType(Event evt) { return evt.type; }

                internal static int GetEventButton(Event evt) { return evt.button; }

                internal static void UseEvent(Event evt) { evt.Use(); }

                internal static Rect BeginHorizontalLayout(GUILayoutOption[] options) { return EditorGUILayout.BeginHorizontal(options); }

                internal static ButtonDrawer.ControlState GetCurrentLayoutMode() { return GUITools.ButtonDrawer.CurrentDirection; }

                internal static GUIStyle GetTextFieldStyle() { return EditorStyles.textField; }

                static DragFieldEntry CreateEntry() { return new DragFieldEntry(); }

                internal static bool IsGuiEnabled() { return GUI.enabled; }

                internal static Rect GetLastRect() { return GUILayoutUtility.GetLastRect(); }

                internal static void AddCursorRect(Rect rect, MouseCursor cursor) { EditorGUIUtility.AddCursorRect(rect, cursor); }

                internal static Vector2 GetMousePosition(Event evt) { return evt.mousePosition; }
                #endregion

                #endregion
            }
        }
    }
}
