/*
 * Draws integer, float and Vector2 editor fields whose label can be dragged sideways to change the
 * number, keeping per-field hit rectangles across IMGUI events. BeginFrame must run at the start
 * of each event: it resets the field counter and, when IsNotRepaintEvent holds, clears AllEntries,
 * first copying them into ActiveEntries on Layout. Each field call advances currentIndex and in
 * those events registers a fresh DragEntry, while on Repaint the entry from the preceding event is
 * filled with header and content rects. Later mouse events hit-test against the ActiveEntries
 * snapshot, and isDirty with activeIndex carry one drag from MouseDown through MouseDrag until
 * BeginFrame takes the left-button MouseUp.
 */
using UnityEditor;
using UnityEngine;
using Rewired.Utils.Classes.Data;

internal static partial class GuiBridge {

    public static partial class DragFieldControls {

        private static partial class DragFieldState {

            /// <summary>
            /// Resets all shared state; both pools start empty and the index fields use -1 for
            /// none, so this must run before BeginFrame or any field call.
            /// </summary>
            public static void InitializePools() {
                AllEntries = new Pool<DragEntry>(20, true, 20, 0, true);
                ActiveEntries = new Pool<DragEntry>(20, true, 20, 0, true);
                currentIndex = -1;
                isPooling = false;
                hasPendingDrag = false;
                isDirty = false;
                activeIndex = -1;
            }

            /// <summary>
            /// Runs once per event before any field; resetting currentIndex to -1 makes the first
            /// AdvanceIndex yield 0, so entries line up with field call order.
            /// </summary>
            public static void BeginFrame() {
                currentIndex = -1;
                Event e = GetCurrentEvent();

                // A Repaint re-arms hit-testing; outside Repaint, differing pool counts mean the
                // set of fields changed and the stored rects no longer match them, so drags stay
                // off until the next Repaint.
                if (GetEventType(e) == EventType.Repaint) {
                    hasPendingDrag = true;
                } else if (ActiveEntries.Length != AllEntries.Length) {
                    hasPendingDrag = false;
                }

                if (IsNotRepaintEvent) {
                    // Only Layout snapshots the entries whose rects the last Repaint filled in;
                    // other non-Repaint events discard AllEntries without copying, leaving the
                    // previous snapshot in ActiveEntries.
                    if (GetEventType(e) == EventType.Layout) {
                        ActiveEntries.Clear();
                        for (int i = 0; i < AllEntries.Length; i++) {
                            ActiveEntries.Add(AllEntries[i]);
                        }
                    }
                    // Clearing lets this event's field calls rebuild AllEntries from index 0
                    // through RegisterEntry; isPooling stays false until the first one registers.
                    AllEntries.Clear();
                    isPooling = false;
                }

                // A drag ends only on a left-button MouseUp while isDirty is set; that event is
                // handed to ConsumeEvent and the drag flag is cleared.
                if (!isDirty || GetEventType(e) != EventType.MouseUp) return;
                if (GetEventButton(e) != 0) return;
                isDirty = false;
                ConsumeEvent(e);
            }

            /// <summary>
            /// In the Enabled branch the label and field are placed by hand and both rects are
            /// stored at once; in the IsVisible branch automatic layout is used and rects are
            /// captured on Repaint; otherwise a plain field is drawn with no dragging.
            /// </summary>
            public static int DraggableIntField(int value, GUILayoutOption[] options = null) {
                AdvanceIndex();
                Rect layoutRect = BeginHorizontalLayout(options);
                int result;

                if (GetToolbarSettings() == EditorLayoutHelpers.GuiPhase.Enabled) {
                    GUIStyle style = GetTextFieldStyle();
                    float labelWidth;
                    Rect labelArea = EditorLayoutHelpers.CalculateRectWithMargins(layoutRect.width, style, out labelWidth);
                    float fieldOffset;
                    Rect headerRect = EditorLayoutHelpers.DrawIndentedLabel(labelArea, labelWidth, out fieldOffset);
                    Rect fieldRect = EditorLayoutHelpers.OffsetRect(headerRect, fieldOffset);

                    DragEntry entry = GetCurrentEntry();
                    entry.IsOpen = true;
                    entry.HeaderRect = headerRect;
                    entry.ContentRect = fieldRect;

                    // False skips the Repaint rect capture because the rects were just set; the
                    // float delta is truncated toward zero, so 2.7 pixels adds 2 and any move
                    // under one pixel adds nothing.
                    int delta = ReadDragDeltaInt(false);
                    if (delta != 0) value += delta;

                    // ReadDragDelta hit-tests this same HeaderRect on MouseDown, so the cursor
                    // area and the drag area match.
                    EditorGUIUtility.AddCursorRect(headerRect, MouseCursor.SlideArrow);
                    result = EditorGUI.IntField(fieldRect, value, style);
                } else if (EditorLayoutHelpers.IsVisible) {
                    EditorGUILayout.PrefixLabel(EditorLayoutHelpers.HeaderContent);
                    // With trackLabel true the label rect is read from the last layout rect on
                    // Repaint, which is why this follows PrefixLabel directly.
                    int delta = ReadDragDeltaInt(true);
                    EditorLayoutHelpers.ShowTooltip();
                    if (delta != 0) value += delta;
                    result = EditorGUILayout.IntField(value, new GUILayoutOption[0]);
                    // Runs after the field is drawn so that on Repaint the field's own rect
                    // becomes the ContentRect.
                    ApplyDragState();
                } else {
                    result = EditorGUILayout.IntField(value, new GUILayoutOption[0]);
                }

                EditorGUILayout.EndHorizontal();
                return result;
            }

            /// <summary>
            /// Same three branches as DraggableIntField, but the delta stays fractional and is
            /// scaled by 0.1, so a 15-pixel drag adds 1.5.
            /// </summary>
            public static float DraggableFloatField(float value, GUILayoutOption[] options = null) {
                AdvanceIndex();
                Rect layoutRect = BeginHorizontalLayout(options);
                float result;

                if (GetToolbarSettings() == EditorLayoutHelpers.GuiPhase.Enabled) {
                    GUIStyle style = GetTextFieldStyle();
                    float labelWidth;
                    Rect labelArea = EditorLayoutHelpers.CalculateRectWithMargins(layoutRect.width, style, out labelWidth);
                    float fieldOffset;
                    Rect headerRect = EditorLayoutHelpers.DrawIndentedLabel(labelArea, labelWidth, out fieldOffset);
                    Rect fieldRect = EditorLayoutHelpers.OffsetRect(headerRect, fieldOffset);

                    DragEntry entry = GetCurrentEntry();
                    entry.IsOpen = true;
                    entry.HeaderRect = headerRect;
                    entry.ContentRect = fieldRect;

                    float delta = ReadDragDelta(false);
                    if (delta != 0f) value += delta * 0.1f;

                    EditorGUIUtility.AddCursorRect(headerRect, MouseCursor.SlideArrow);
                    result = EditorGUI.FloatField(fieldRect, value, style);
                } else if (EditorLayoutHelpers.IsVisible) {
                    EditorGUILayout.PrefixLabel(EditorLayoutHelpers.HeaderContent);
                    float delta = ReadDragDelta(true);
                    EditorLayoutHelpers.ShowTooltip();
                    if (delta != 0f) value += delta * 0.1f;
                    result = EditorGUILayout.FloatField(value, new GUILayoutOption[0]);
                    ApplyDragState();
                } else {
                    result = EditorGUILayout.FloatField(value, new GUILayoutOption[0]);
                }

                EditorGUILayout.EndHorizontal();
                return result;
            }

            /// <summary>
            /// No drag delta is read here, so the value changes only by typing; the entry is still
            /// registered and its rects recorded so later fields keep their indices.
            /// </summary>
            public static Vector2 DraggableVector2Field(Vector2 value, GUILayoutOption[] options = null) {
                AdvanceIndex();
                Rect layoutRect = BeginHorizontalLayout(options);
                Vector2 result;

                if (GetToolbarSettings() == EditorLayoutHelpers.GuiPhase.Enabled) {
                    GUIStyle style = GetTextFieldStyle();
                    float labelWidth;
                    Rect labelArea = EditorLayoutHelpers.CalculateRectWithMargins(layoutRect.width, style, out labelWidth);
                    float fieldOffset;
                    Rect headerRect = EditorLayoutHelpers.DrawIndentedLabel(labelArea, labelWidth, out fieldOffset);
                    Rect fieldRect = EditorLayoutHelpers.OffsetRect(headerRect, fieldOffset);

                    DragEntry entry = GetCurrentEntry();
                    entry.IsOpen = true;
                    entry.HeaderRect = headerRect;
                    entry.ContentRect = fieldRect;

                    EditorGUIUtility.AddCursorRect(headerRect, MouseCursor.SlideArrow);
                    result = EditorGUI.Vector2Field(fieldRect, "", value);
                } else if (EditorLayoutHelpers.IsVisible) {
                    EditorGUILayout.PrefixLabel(EditorLayoutHelpers.HeaderContent);
                    EditorLayoutHelpers.ShowTooltip();
                    result = EditorGUILayout.Vector2Field("", value, new GUILayoutOption[0]);
                    ApplyDragState();
                } else {
                    result = EditorGUILayout.Vector2Field("", value, new GUILayoutOption[0]);
                }

                EditorGUILayout.EndHorizontal();
                return result;
            }

            /// <summary>
            /// Every field call must start here, in Repaint and other events alike, so a given
            /// field gets the same currentIndex in each.
            /// </summary>
            private static void AdvanceIndex() {
                currentIndex++;
                if (IsNotRepaintEvent) {
                    RegisterEntry(currentIndex);
                }
            }

            /// <summary>
            /// Setting isPooling marks AllEntries as rebuilt for this event; ItemIndex lets a drag
            /// stay tied to its field by call position across events.
            /// </summary>
            private static int RegisterEntry(int itemIndex) {
                isPooling = true;
                int index = AllEntries.Add(CreateLayoutState());
                AllEntries[index].ItemIndex = itemIndex;
                return index;
            }

            /// <summary>
            /// Returns null before any registration or when more fields are drawn than entries
            /// exist, for example currentIndex 3 with three entries.
            /// </summary>
            private static DragEntry GetCurrentEntry() {
                if (isPooling && currentIndex >= 0 && currentIndex < AllEntries.Length) {
                    return AllEntries[currentIndex];
                }
                return null;
            }

            /// <summary>
            /// Uses the Layout snapshot at the same position; if AllEntries has grown past it,
            /// drags turn off until a Repaint. After that check AllEntries is no longer than
            /// ActiveEntries, so its bounds test keeps the snapshot index in range.
            /// </summary>
            private static DragEntry GetActiveEntry() {
                if (AllEntries.Length > ActiveEntries.Length) {
                    hasPendingDrag = false;
                }
                if (!hasPendingDrag) return null;
                if (isPooling && currentIndex >= 0 && currentIndex < AllEntries.Length) {
                    return ActiveEntries[currentIndex];
                }
                return null;
            }

            private static int ReadDragDeltaInt(bool trackLabel = true) {
                return (int)ReadDragDelta(trackLabel);
            }

            /// <summary>
            /// Returns the horizontal pixel movement for the current field, or 0 for any event that
            /// is not part of a drag this field owns.
            /// </summary>
            private static float ReadDragDelta(bool trackLabel = true) {
                if (!isPooling) return 0f;
                if (!IsGuiEnabled()) return 0f;

                Event e = GetCurrentEvent();
                if (GetEventType(e) == EventType.Layout) return 0f;

                // Repaint only records where the label is drawn, into the entry registered by the
                // preceding event, since Repaint registers none.
                if (GetEventType(e) == EventType.Repaint) {
                    if (trackLabel) {
                        DragEntry entry = GetCurrentEntry();
                        entry.HeaderRect = GetLastLayoutRect();
                        entry.IsOpen = true;
                        AddCursorRect(entry.HeaderRect, MouseCursor.SlideArrow);
                    }
                    return 0f;
                }

                DragEntry active = GetActiveEntry();
                if (active == null) return 0f;

                // A left click inside the label starts the drag: the owning field is recorded,
                // keyboardControl is set to 0 so no field keeps keyboard focus, and the event is
                // used.
                if (GetEventType(e) == EventType.MouseDown) {
                    if (GetEventButton(e) != 0 || !active.HeaderRect.Contains(GetMousePosition(e))) return 0f;
                    isDirty = true;
                    activeIndex = active.ItemIndex;
                    GUIUtility.GetControlID(active.ContentRect.GetHashCode(), FocusType.Keyboard);
                    GUIUtility.keyboardControl = 0;
                    e.Use();
                    return 0f;
                }

                if (e.type != EventType.MouseDrag) return 0f;
                if (!isDirty) return 0f;
                // Drags owned by another field are ignored, so after clicking one label only that
                // field changes even if the mouse passes over other labels.
                if (activeIndex != active.ItemIndex) return 0f;

                // Using the event keeps other controls from acting on the same drag.
                e.Use();
                return e.delta.x;
            }

            /// <summary>
            /// Only on Repaint does the last layout rect belong to the field just drawn, so the
            /// ContentRect is stored then.
            /// </summary>
            private static void ApplyDragState() {
                DragEntry entry = GetCurrentEntry();
                Event e = GetCurrentEvent();
                if (!isPooling) return;
                if (GetEventType(e) != EventType.Repaint) return;
                entry.ContentRect = GetLastLayoutRect();
                entry.IsOpen = true;
            }

            /// <summary>
            /// For callers that already have the field rect; it does nothing when there is no
            /// current entry.
            /// </summary>
            private static void ApplyDragState(Rect rect) {
                DragEntry entry = GetCurrentEntry();
                if (entry == null) return;
                entry.ContentRect = rect;
                entry.IsOpen = true;
            }

            /// <summary>
            /// Thin accessors over Event.current and its type and button.
            /// </summary>
            internal static Event GetCurrentEvent() {
                return Event.current;
            }

            internal static EventType GetEventType(Event e) {
                return e.type;
            }

            internal static int GetEventButton(Event e) {
                return e.button;
            }
        }
    }
}
