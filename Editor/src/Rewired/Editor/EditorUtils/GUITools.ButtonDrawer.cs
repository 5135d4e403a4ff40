/*
 * Sets up list-item styles for a dropdown scroller and wraps single Unity GUI, Event and GUIStyle
 * calls as static helpers. ButtonDrawer keeps static layout state: an initialized flag, label
 * content, nesting counters for scroll views and width sections, and the current label and field
 * widths. Initialize must run before Update, which otherwise logs an error and returns.
 * BeginWidthSection and EndWidthSection switch currentDirection and set the widths. The rect
 * helpers size rows from the skin's label line height plus padding and margins, using those
 * widths. DrawTruncatedLabel then draws the stored label content into a rect of the current label
 * width.
 */
using UnityEngine;

namespace Rewired.Editor.EditorUtils {
    // ReSharper disable once InconsistentNaming
    internal static partial class GUITools {

        public partial class DropdownList<T> : GUITools.GuiNodeBase {

            private partial class ItemScroller {

                /// <summary>
                /// Builds itemStyle and selectedItemStyle from the current GUI skin. Each style is
                /// a new GUIStyle copy, so changing it leaves the skin's own styles alone.
                /// </summary>
                private void InitializeStyles() {

                    // The flag is set before any lookup, so it is already true if a later step
                    // throws.
                    initialized = true;

                    var guiSkin = GUI.skin;

                    // FindStyle returns null when the skin has no "listbox" style; the assignment
                    // keeps that null in listboxStyle, and itemStyle then starts as a copy of the
                    // skin's label style instead.
                    if((listboxStyle = skin.FindStyle("listbox")) == null) {
                        // Logging is the only report of the missing style; setup goes on with the
                        // label fallback.
                        Logger.Log("No \"listbox\" style found in GUI skin! Substituting label style...");
                        itemStyle = new GUIStyle(guiSkin.label);
                    } else {
                        itemStyle = new GUIStyle(listboxStyle);
                    }

                    // Only text colors come from the button style. Backgrounds, padding and the
                    // on-state colors stay those of the listbox or label style.
                    var button = guiSkin.button;
                    itemStyle.normal.textColor = button.normal.textColor;
                    itemStyle.hover.textColor = button.hover.textColor;
                    itemStyle.active.textColor = button.active.textColor;
                    itemStyle.focused.textColor = button.focused.textColor;

                    // selectedItemStyle is a separate copy, so the swaps below leave itemStyle
                    // unchanged. Each plain state takes the background and text color of its "on"
                    // counterpart, so selectedItemStyle always draws as if toggled on.
                    selectedItemStyle = new GUIStyle(itemStyle);
                    selectedItemStyle.normal.background = itemStyle.onNormal.background;
                    selectedItemStyle.normal.textColor = itemStyle.onNormal.textColor;
                    selectedItemStyle.hover.background = itemStyle.onHover.background;
                    selectedItemStyle.hover.textColor = itemStyle.onHover.textColor;
                    selectedItemStyle.active.background = itemStyle.onActive.background;
                    selectedItemStyle.active.textColor = itemStyle.onActive.textColor;
                    selectedItemStyle.focused.background = itemStyle.onFocused.background;
                    selectedItemStyle.focused.textColor = itemStyle.onFocused.textColor;
                }

                /// <summary>
                /// Each helper below forwards one Unity call or member access and adds no logic. A
                /// null event, style, skin or state argument throws NullReferenceException at that
                /// member access.
                /// </summary>
                internal static void DrawBox(Rect rect, string text) {
                    GUI.Box(rect, text);
                }

                internal static Event GetCurrentEvent() {
                    return Event.current;
                }

                internal static EventType GetEventType(Event evt) {
                    return evt.type;
                }

                internal static int GetEventButton(Event evt) {
                    return evt.button;
                }

                internal static GUIContent CreateContent(string text) {
                    return new GUIContent(text);
                }

                internal static Vector2 CalcSize(GUIStyle style, GUIContent content) {
                    return style.CalcSize(content);
                }

                internal static GUISkin GetSkin() {
                    return GUI.skin;
                }

                internal static GUIStyle FindStyle(GUISkin guiSkin, string styleName) {
                    return guiSkin.FindStyle(styleName);
                }

                internal static void LogMessage(object message) {
                    Logger.Log(message);
                }

                internal static GUIStyle GetLabelStyle(GUISkin guiSkin) {
                    return guiSkin.label;
                }

                internal static GUIStyle CopyStyle(GUIStyle style) {
                    return new GUIStyle(style);
                }

                internal static GUIStyleState GetNormalState(GUIStyle style) {
                    return style.normal;
                }

                internal static GUIStyle GetButtonStyle(GUISkin guiSkin) {
                    return guiSkin.button;
                }

                internal static Color GetTextColor(GUIStyleState state) {
                    return state.textColor;
                }

                /// <summary>
                /// GUIStyleState is a class, so this setter and SetBackground change the passed
                /// state object in place. Every style holding that same state object sees the
                /// change.
                /// </summary>
                internal static void SetTextColor(GUIStyleState state, Color color) {
                    state.textColor = color;
                }

                internal static GUIStyleState GetHoverState(GUIStyle style) {
                    return style.hover;
                }

                internal static GUIStyleState GetActiveState(GUIStyle style) {
                    return style.active;
                }

                internal static GUIStyleState GetFocusedState(GUIStyle style) {
                    return style.focused;
                }

                internal static GUIStyleState GetOnNormalState(GUIStyle style) {
                    return style.onNormal;
                }

                internal static Texture2D GetBackground(GUIStyleState state) {
                    return state.background;
                }

                internal static void SetBackground(GUIStyleState state, Texture2D texture) {
                    state.background = texture;
                }

                internal static GUIStyleState GetOnHoverState(GUIStyle style) {
                    return style.onHover;
                }

                internal static GUIStyleState GetOnActiveState(GUIStyle style) {
                    return style.onActive;
                }

                internal static GUIStyleState GetOnFocusedState(GUIStyle style) {
                    return style.onFocused;
                }

                private class ItemEntry {

                    /// <summary>
                    /// The constructor overwrites the empty default with inName, which may be null.
                    /// </summary>
                    public string Name = "";

                    public ItemEntry(string inName) {
                        Name = inName;
                    }
                }
            }
        }

        public static partial class ButtonDrawer {

            /// <summary>
            /// Only Initialize sets this; Update checks it and stops early when it is false.
            /// </summary>
            private static bool isInitialized;

            private static GUIContent markerContent;

            /// <summary>
            /// When false, DrawTruncatedLabel draws nothing and reports width 0; IsLabelShown
            /// returns this value.
            /// </summary>
            private static bool hasContent;

            private static GUIContent content;

            /// <summary>
            /// LabelText returns this field, not the text of content.
            /// </summary>
            private static string tooltipText;

            private static GUIStyle buttonStyle;

            /// <summary>
            /// Normal means no width section is open, Selected means one is. BeginWidthSection
            /// reads it to decide whether to raise areaDepth.
            /// </summary>
            private static ControlState currentDirection;

            /// <summary>
            /// Set by BeginWidthSection and zeroed by ResetLayout; EndWidthSection leaves both
            /// widths as they were. GetCurrentRect and DrawTruncatedLabel use the label width.
            /// </summary>
            private static float currentLabelWidth;

            private static float currentFieldWidth;

            /// <summary>
            /// BeginScrollView raises it before opening the view, EndScrollView lowers it, and
            /// ResetLayout sets it to 0.
            /// </summary>
            private static int scrollDepth;

            private static int areaDepth;

            public static ControlState CurrentDirection
            {
                get
                {
                    return currentDirection;
                }
            }
            public static bool IsLabelShown
            {
                get
                {
                    return hasContent;
                }
            }
            public static GUIContent LabelContent
            {
                get
                {
                    return content;
                }
            }
            public static string LabelText
            {
                get
                {
                    return tooltipText;
                }
            }
            public static GUIStyle LabelStyle
            {
                get
                {
                    return buttonStyle;
                }
            }
            /// <summary>
            /// Creates the marker content, then runs the content, tooltip, layout and drag setup in
            /// that order. It does not zero the layout fields, so both widths stay at their
            /// defaults of 0 until BeginWidthSection sets them.
            /// </summary>
            public static void Initialize()
            {
                isInitialized = true;
                markerContent = MakeContent("X");
                RefreshContent();
                InitializeTooltips();
                InitializeLayoutStack();
                InitializeLayouts();
                InitializeDragState();
            }
            /// <summary>
            /// Without a prior Initialize this logs through Error and returns, so no content
            /// refresh, stack reset or drag update happens that frame.
            /// </summary>
            public static void Update()
            {
                if(!isInitialized) {
                    Error("Engine has not been initialized and you are calling Update! Call Initialize() first in OnEnable().", false);
                    return;
                }
                EmptyHook();
                RefreshContent();
                ResetLayoutStack();
                UpdateDragState();
            }
            private static void EmptyHook()
            {
            }
            /// <summary>
            /// After this, GetCurrentRect and GetStyledRect request width 0 until the next
            /// BeginWidthSection.
            /// </summary>
            public static void ResetLayout()
            {
                scrollDepth = 0;
                areaDepth = 0;
                currentDirection = ControlState.Normal;
                currentLabelWidth = 0.0f;
                currentFieldWidth = 0.0f;
                ResetStack();
            }
            /// <summary>
            /// The horizontal and vertical overloads only forward to their Internal versions.
            /// Unlike scroll views and width sections, they change no counter here.
            /// </summary>
            public static Rect BeginHorizontal()
            {
                return BeginHorizontalInternal();
            }
            public static Rect BeginHorizontal(GUIStyle style)
            {
                return BeginHorizontalInternal(style);
            }
            public static Rect BeginHorizontal(GUIStyle style, params GUILayoutOption[] options)
            {
                return BeginHorizontalInternal(style, options);
            }
            public static Rect BeginHorizontal(params GUILayoutOption[] options)
            {
                return BeginHorizontalInternal(options);
            }
            public static void EndHorizontal()
            {
                EndHorizontalInternal();
            }
            public static Rect BeginVertical()
            {
                return BeginVerticalInternal();
            }
            public static Rect BeginVertical(GUIStyle style)
            {
                return BeginVerticalInternal(style);
            }
            public static Rect BeginVertical(GUIStyle style, params GUILayoutOption[] options)
            {
                return BeginVerticalInternal(style, options);
            }
            public static Rect BeginVertical(params GUILayoutOption[] options)
            {
                return BeginVerticalInternal(options);
            }
            public static void EndVertical()
            {
                EndVerticalInternal();
            }
            /// <summary>
            /// A null style is passed through unchanged to BeginSectionInternal.
            /// </summary>
            public static void BeginSection(GUIStyle style = null)
            {
                BeginSectionInternal(style);
            }
            public static void EndSection()
            {
                EndSectionInternal();
            }
            public static void BeginScrollView(Vector2 scrollPos)
            {
                scrollDepth++;
                BeginScrollViewInternal(scrollPos);
            }
            public static void EndScrollView()
            {
                scrollDepth--;
                EndScrollViewInternal();
            }
            /// <summary>
            /// areaDepth goes up only when no width section is open. A nested call leaves it
            /// unchanged yet still replaces currentLabelWidth and currentFieldWidth, and the outer values
            /// are not restored.
            /// </summary>
            public static void BeginWidthSection(float labelWidth, float fieldWidth = 50f)
            {
                if(currentDirection == ControlState.Normal) {
                    areaDepth++;
                }
                currentDirection = ControlState.Selected;
                // The Internal call runs before the fields are stored, so while it runs the fields
                // still hold the previous section's widths.
                BeginWidthSectionInternal(labelWidth, fieldWidth);
                currentLabelWidth = labelWidth;
                currentFieldWidth = fieldWidth;
            }
            public static void EndWidthSection()
            {
                // This lowers areaDepth and sets Normal whatever the nesting, so the next
                // BeginWidthSection raises areaDepth again.
                areaDepth--;
                currentDirection = ControlState.Normal;
                EndWidthSectionInternal();
            }
            /// <summary>
            /// Passes width and offset by ref from the content-rect step to the label step, and the
            /// final offset to FinishPaddedRect.
            /// </summary>
            public static Rect GetPaddedRect(float height, GUIStyle style)
            {
                float width = 0f;
                float offset = 0f;
                Rect rect = GetContentRectInternal(height, style, ref width);
                rect = DrawTruncatedLabelInternal(rect, width, ref offset);
                return FinishPaddedRect(rect, offset);
            }
            /// <summary>
            /// The out width receives the top padding, not a horizontal size. With a style, each of
            /// the four padding and margin values is the Max of that style's and the label style's
            /// value; with null, the label style's values are used directly.
            /// </summary>
            public static Rect GetContentRect(float height, GUIStyle style, out float width)
            {
                float paddingBottom, marginTop, marginBottom;
                GUIStyle normalLayout = GetLabelStyle(DragFieldTools.GetSkin());
                float lineHeight = GetLineHeight(normalLayout);
                if(style != null) {
                    width = Max(GetTop(GetPadding(style)), GetTop(GetPadding(normalLayout)));
                    paddingBottom = Max(GetBottom(GetPadding(style)), GetBottom(GetPadding(normalLayout)));
                    marginTop = Max(GetTop(GetMargin(style)), GetTop(GetMargin(normalLayout)));
                    marginBottom = Max(GetBottom(GetMargin(style)), GetBottom(GetMargin(normalLayout)));
                } else {
                    width = GetTop(GetPadding(normalLayout));
                    paddingBottom = GetBottom(GetPadding(normalLayout));
                    marginTop = GetTop(GetMargin(normalLayout));
                    marginBottom = GetBottom(GetMargin(normalLayout));
                }
                // The second argument is the line height plus top padding, bottom padding and both
                // margins. For example, a line height of 16, paddings of 3 and 3 and margins of 4
                // and 4 give 30. ExpandWidth(false) is passed as the only layout option.
                return GetRect(height, lineHeight + width + paddingBottom + marginBottom + marginTop, new GUILayoutOption[] { ExpandWidth(false) });
            }
            /// <summary>
            /// Requests a rect of width currentLabelWidth, with a height of the label line height
            /// plus its top and bottom padding. The out top hands that top padding back to the
            /// caller.
            /// </summary>
            public static Rect GetCurrentRect(out float top)
            {
                GUIStyle normalLayout = GetLabelStyle(DragFieldTools.GetSkin());
                float lineHeight = GetLineHeight(normalLayout);
                float width = currentLabelWidth;
                top = GetTop(GetPadding(normalLayout));
                float bottom = GetBottom(GetPadding(normalLayout));
                return GetRect(width, lineHeight + top + bottom, new GUILayoutOption[] { ExpandWidth(false) });
            }
            /// <summary>
            /// The rectangle's width comes from currentFieldWidth, which is the fieldWidth of the last
            /// BeginWidthSection. It is 50 by default and 0 after ResetLayout.
            /// </summary>
            public static Rect GetStyledRect(GUIStyle style)
            {
                // The padding combines the label style and the given style with Max. Unlike
                // GetContentRect, there is no null check, so style must not be null.
                GUIStyle normalLayout = GetLabelStyle(DragFieldTools.GetSkin());
                float lineHeight = GetLineHeight(normalLayout);
                float width = currentFieldWidth;
                float top = Max(GetTop(GetPadding(normalLayout)), GetTop(GetPadding(style)));
                float bottom = Max(GetBottom(GetPadding(normalLayout)), GetBottom(GetPadding(style)));
                return GetRect(width, lineHeight + top + bottom, new GUILayoutOption[] { ExpandWidth(false) });
            }
            /// <summary>
            /// The same computation as GetStyledRect, except that the top padding is also returned
            /// through top.
            /// </summary>
            public static Rect GetStyledRectWithOffset(GUIStyle style, out float top)
            {
                GUIStyle normalLayout = GetLabelStyle(DragFieldTools.GetSkin());
                float lineHeight = GetLineHeight(normalLayout);
                float width = currentFieldWidth;
                top = Max(GetTop(GetPadding(normalLayout)), GetTop(GetPadding(style)));
                float bottom = Max(GetBottom(GetPadding(normalLayout)), GetBottom(GetPadding(style)));
                return GetRect(width, lineHeight + top + bottom, new GUILayoutOption[] { ExpandWidth(false) });
            }
            /// <summary>
            /// Shifts the rect down by offset and shortens it by the same amount: y 10, height 20
            /// and offset 3 give y 13, height 17. The shifted rect is returned even when no label
            /// is drawn.
            /// </summary>
            public static Rect DrawTruncatedLabel(Rect rect, float offset, out float width)
            {
                rect.y += offset;
                rect.height -= offset;
                if(!hasContent) {
                    width = 0f;
                    return rect;
                }
                width = currentLabelWidth;
                GUIStyle style = GUI.skin.label;
                // The indent is fixed at 0, so x does not move; only the width is replaced by
                // currentLabelWidth.
                float indent = 0f;
                rect.x += indent;
                rect.width = width;
                // The label is drawn with the skin's label style, not with buttonStyle.
                // ShowTooltip then gets the same rect the label occupies.
                GUI.Label(rect, content, style);
                ShowTooltip(rect);
                return rect;
            }
        }
    }
}
