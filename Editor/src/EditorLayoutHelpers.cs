internal static partial class GuiBridge
{
    public static partial class EditorLayoutHelpers
    {
        //private :: Fields
        private static bool hasContent;
        /// <summary>
        /// A copy of the last content given to SetContent. If it came from a GUIContent, its
        /// tooltip is cleared. ResetState sets this back to null.
        /// </summary>
        private static UnityEngine.GUIContent content;
        /// <summary>
        /// Tooltip text taken from the GUIContent passed to SetContent; the string overload leaves
        /// it unchanged. ShowTooltip displays it.
        /// </summary>
        private static string caption;

        /// <summary>
        /// When null, DrawTooltipButton uses the skin's default button style.
        /// </summary>
        private static UnityEngine.GUIStyle buttonStyle;
        /// <summary>
        /// Width given to the label rect in DrawIndentedLabel and reported through its out
        /// parameter.
        /// </summary>
        private static float labelWidth;
        /// <summary>
        /// Width reserved by both Measure methods and applied by OffsetRect.
        /// </summary>
        private static float defaultWidth;

        //public :: Methods
        public static UnityEngine.Rect MeasureLabelRect(UnityEngine.GUIStyle style)
        {
            UnityEngine.GUIStyle labelStyle = GetLabelStyle(GetSkin());
            float height = GetLineHeight(labelStyle);
            float width = defaultWidth;
            float marginTop = UnityEngine.Mathf.Max(GetTop(GetMargin(labelStyle)), GetTop(GetMargin(style)));
            float marginBottom = UnityEngine.Mathf.Max(GetBottom(GetMargin(labelStyle)), GetBottom(GetMargin(style)));
            return GetLayoutRect(width, height + marginTop + marginBottom, new UnityEngine.GUILayoutOption[]
			{
				ExpandWidth(false) // ExpandWidth
			});
        }

        /// <summary>
        /// Same rect as MeasureLabelRect, but it also returns the chosen top margin, so a caller
        /// can pass it as the offset to DrawIndentedLabel or DrawTooltipButton.
        /// </summary>
        public static UnityEngine.Rect MeasureStyledRect(UnityEngine.GUIStyle style, out float marginTop)
        {
            UnityEngine.GUIStyle labelStyle = GetLabelStyle(GetSkin());
            float height = GetLineHeight(labelStyle);
            float width = defaultWidth;
            marginTop = UnityEngine.Mathf.Max(GetTop(GetMargin(labelStyle)), GetTop(GetMargin(style)));
            float marginBottom = UnityEngine.Mathf.Max(GetBottom(GetMargin(labelStyle)), GetBottom(GetMargin(style)));
            return GetLayoutRect(width, height + marginTop + marginBottom, new UnityEngine.GUILayoutOption[]
			{
				ExpandWidth(false) // ExpandWidth
			});
        }

        /// <summary>
        /// Moves the rect down by offset and shrinks its height by the same amount; for example y
        /// 10, height 22, offset 4 becomes y 14, height 18. Without content it returns that rect
        /// with width 0. With content it draws the label at labelWidth, shows the tooltip, and
        /// returns the narrowed rect.
        /// </summary>
        public static UnityEngine.Rect DrawIndentedLabel(UnityEngine.Rect position, float offset, out float width)
        {
            position.y += offset;
            position.height -= offset;
            width = 0f;
            if (hasContent)
            {
                UnityEngine.GUIStyle labelStyle = UnityEngine.GUI.skin.label;
                width = labelWidth;
                position.width = width;
                UnityEngine.GUI.Label(position, content, labelStyle);
                ShowTooltip(position);
                float indent = 0f;
                position.x += indent;
            }
            return position;
        }

        /// <summary>
        /// Moves the rect down by offset but trims only 1 from its height. When no content is set
        /// it draws an empty GUIContent. It returns whether the button was clicked, and the tooltip
        /// is shown over the same rect afterwards.
        /// </summary>
        public static bool DrawTooltipButton(UnityEngine.Rect position, float offset)
        {
            position.y += offset;
            position.height -= 1f;
            UnityEngine.GUIContent buttonContent = content ?? new UnityEngine.GUIContent();
            bool result;
            if (buttonStyle != null)
            {
                result = UnityEngine.GUI.Button(position, buttonContent, buttonStyle);
            }
            else
            {
                result = UnityEngine.GUI.Button(position, buttonContent);
            }
            ShowTooltip(position);
            return result;
        }

        /// <summary>
        /// Keeps y and height, moves x right by offset and sets the width to defaultWidth.
        /// </summary>
        public static UnityEngine.Rect OffsetRect(UnityEngine.Rect position, float offset)
        {
            UnityEngine.Rect result = position;
            result.x += offset;
            result.width = defaultWidth;
            return result;
        }

        /// <summary>
        /// Does nothing when there is no caption, when the caption is empty, or while GUI.enabled
        /// is false; otherwise it hands the caption to EditorSupport.
        /// </summary>
        public static void ShowTooltip()
        {
            if (caption == null)
            {
                return;
            }
            if (!IsGuiEnabled() || StringEquals(caption, ""))
            {
                return;
            }
            ShowEditorTooltip(caption);
        }

        /// <summary>
        /// Applies the same checks as the overload without a rect, but anchors the tooltip to the
        /// given rect.
        /// </summary>
        public static void ShowTooltip(UnityEngine.Rect position)
        {
            if (caption == null)
            {
                return;
            }
            if (!IsGuiEnabled() || StringEquals(caption, ""))
            {
                return;
            }
            ShowEditorTooltipAt(position, caption);
        }

        public static void ClearState()
        {
            CallResetState();
        }

        /// <summary>
        /// A null argument is ignored and keeps the earlier state. The copy lets the tooltip be
        /// cleared without changing the caller's object, so the drawn content carries no tooltip
        /// and the text appears only through ShowTooltip.
        /// </summary>
        public static void SetContent(UnityEngine.GUIContent guiContent)
        {
            if (guiContent == null)
            {
                return;
            }
            hasContent = true;
            content = CopyContent(guiContent);
            SetTooltip(content, null);
            // Read from the argument, not the copy, because the copy's tooltip was cleared on the
            // line above.
            caption = GetTooltip(guiContent);
        }

        /// <summary>
        /// A null name is ignored. The caption is not touched, so a tooltip from an earlier
        /// GUIContent call stays until ResetState.
        /// </summary>
        public static void SetContent(string name)
        {
            if (name == null)
            {
                return;
            }
            hasContent = true;
            content = CreateContent(name);
        }

        public static void SetButtonStyle(UnityEngine.GUIStyle style)
        {
            buttonStyle = style;
        }

        /// <summary>
        /// Clears every piece of per-control state that SetContent and SetButtonStyle set.
        /// labelWidth and defaultWidth are kept.
        /// </summary>
        public static void ResetState()
        {
            caption = null;
            content = null;
            hasContent = false;
            buttonStyle = null;
        }

        //internal:: Methods
        internal static UnityEngine.GUIContent CreateContent(string text)
        {
            return new UnityEngine.GUIContent(text);
        }

        internal static void CallReset()
        {
            Reset();
        }

        internal static void InitializeEditorSupport()
        {
            GuiBridge.EditorSupport.InitializeStyles();
        }

        /// <summary>
        /// Must run before ResetLayoutBridge, because a Repaint reset clears the pool that
        /// InitStack creates.
        /// </summary>
        internal static void InitializeLayoutBridge()
        {
            GuiBridge.EditorLayoutHelpers.EditorLayoutBridge.InitStack();
        }

        internal static void InitializeLabelHelpers()
        {
            GuiBridge.LabelHelpers.Initialize2();
        }

        internal static void InitializeDragFieldControls()
        {
            GuiBridge.DragFieldControls.ResetFieldState();
        }

        internal static void LogError(object message)
        {
            Rewired.Logger.LogError(message);
        }

        internal static void ResetLayoutBridge()
        {
            GuiBridge.EditorLayoutHelpers.EditorLayoutBridge.Reset();
        }

        internal static void ResetDragFieldControls()
        {
            GuiBridge.DragFieldControls.Reset();
        }

        internal static void CallResetState()
        {
            ResetState();
        }

        internal static UnityEngine.Rect BeginHorizontalDefault()
        {
            return GuiBridge.EditorLayoutHelpers.EditorLayoutBridge.BeginHorizontal();
        }

        internal static UnityEngine.Rect BeginHorizontalWithStyle(UnityEngine.GUIStyle style)
        {
            return GuiBridge.EditorLayoutHelpers.EditorLayoutBridge.BeginHorizontal(style);
        }

        internal static UnityEngine.Rect BeginHorizontalWithStyleAndOptions(UnityEngine.GUIStyle style, UnityEngine.GUILayoutOption[] options)
        {
            return GuiBridge.EditorLayoutHelpers.EditorLayoutBridge.BeginHorizontal(style, options);
        }

        internal static UnityEngine.Rect BeginHorizontalWithOptions(UnityEngine.GUILayoutOption[] options)
        {
            return GuiBridge.EditorLayoutHelpers.EditorLayoutBridge.BeginHorizontal(options);
        }

        /// <summary>
        /// Closes blocks opened by the BeginHorizontal wrappers above; blocks opened by the group
        /// wrappers close with CallClearStack instead.
        /// </summary>
        internal static void CallEndHorizontal()
        {
            GuiBridge.EditorLayoutHelpers.EditorLayoutBridge.EndHorizontal();
        }

        internal static UnityEngine.Rect BeginHorizontalGroupDefault()
        {
            return GuiBridge.EditorLayoutHelpers.EditorLayoutBridge.BeginHorizontalGroup();
        }

        internal static UnityEngine.Rect BeginHorizontalGroupWithStyle(UnityEngine.GUIStyle style)
        {
            return GuiBridge.EditorLayoutHelpers.EditorLayoutBridge.BeginHorizontalGroup(style);
        }

        internal static UnityEngine.Rect BeginHorizontalGroupWithStyleAndOptions(UnityEngine.GUIStyle style, UnityEngine.GUILayoutOption[] options)
        {
            return GuiBridge.EditorLayoutHelpers.EditorLayoutBridge.BeginHorizontalGroup(style, options);
        }

        internal static UnityEngine.Rect BeginHorizontalGroupWithOptions(UnityEngine.GUILayoutOption[] options)
        {
            return GuiBridge.EditorLayoutHelpers.EditorLayoutBridge.BeginHorizontalGroup(options);
        }

        internal static void CallClearStack()
        {
            GuiBridge.EditorLayoutHelpers.EditorLayoutBridge.ClearStack();
        }

        internal static void CallSyncStyle(UnityEngine.GUIStyle style)
        {
            GuiBridge.EditorLayoutHelpers.EditorLayoutBridge.SyncStyle(style);
        }

        internal static void CallRefreshIndex()
        {
            GuiBridge.EditorLayoutHelpers.EditorLayoutBridge.RefreshIndex();
        }

        internal static void PushEditorNode(UnityEngine.Vector2 offset)
        {
            GuiBridge.EditorSupport.PushNode(offset);
        }

        internal static void PopEditorNode()
        {
            GuiBridge.EditorSupport.PopNode();
        }

        /// <summary>
        /// Sets the editor's label column width and field width through EditorGUIUtility.
        /// </summary>
        internal static void LookLikeControls(float labelColumnWidth, float fieldWidth)
        {
            UnityEditor.EditorGUIUtility.LookLikeControls(labelColumnWidth, fieldWidth);
        }

        internal static void LookLikeControlsDefault()
        {
            UnityEditor.EditorGUIUtility.LookLikeControls();
        }

        /// <summary>
        /// Adapts an out parameter to a ref caller; whatever value result held on entry is
        /// overwritten.
        /// </summary>
        internal static UnityEngine.Rect CalculateRectWithMarginsRef(float value, UnityEngine.GUIStyle style, ref float result)
        {
            return CalculateRectWithMargins(value, style, out result);
        }

        /// <summary>
        /// The ref wrapper always overwrites width: it becomes 0 without content and labelWidth
        /// with content.
        /// </summary>
        internal static UnityEngine.Rect DrawIndentedLabelRef(UnityEngine.Rect position, float offset, ref float width)
        {
            return DrawIndentedLabel(position, offset, out width);
        }

        internal static UnityEngine.Rect CallOffsetRect(UnityEngine.Rect position, float offset)
        {
            return OffsetRect(position, offset);
        }

        internal static UnityEngine.GUISkin GetSkin()
        {
            return UnityEngine.GUI.skin;
        }

        internal static UnityEngine.GUIStyle GetLabelStyle(UnityEngine.GUISkin skin)
        {
            return skin.label;
        }

        internal static float GetLineHeight(UnityEngine.GUIStyle style)
        {
            return style.lineHeight;
        }

        internal static UnityEngine.RectOffset GetMargin(UnityEngine.GUIStyle style)
        {
            return style.margin;
        }

        internal static int GetTop(UnityEngine.RectOffset offset)
        {
            return offset.top;
        }

        internal static int GetBottom(UnityEngine.RectOffset offset)
        {
            return offset.bottom;
        }

        internal static UnityEngine.RectOffset GetPadding(UnityEngine.GUIStyle style)
        {
            return style.padding;
        }

        internal static UnityEngine.GUILayoutOption ExpandWidth(bool expand)
        {
            return UnityEngine.GUILayout.ExpandWidth(expand);
        }

        /// <summary>
        /// Asks the current GUILayout group for a rect of at least this size, shaped by the given
        /// options.
        /// </summary>
        internal static UnityEngine.Rect GetLayoutRect(float width, float height, UnityEngine.GUILayoutOption[] options)
        {
            return UnityEngine.GUILayoutUtility.GetRect(width, height, options);
        }

        /// <summary>
        /// Uses string ==, an ordinal value comparison that is true for two nulls and false when
        /// only one side is null.
        /// </summary>
        internal static bool StringEquals(string first, string second)
        {
            return first == second;
        }

        internal static bool IsGuiEnabled()
        {
            return UnityEngine.GUI.enabled;
        }

        internal static void ShowEditorTooltip(string text)
        {
            GuiBridge.EditorSupport.ShowTooltip(text);
        }

        internal static void ShowEditorTooltipAt(UnityEngine.Rect position, string text)
        {
            GuiBridge.EditorSupport.ShowTooltipAt(position, text);
        }

        /// <summary>
        /// The GUIContent copy constructor copies text, image and tooltip into a new object.
        /// </summary>
        internal static UnityEngine.GUIContent CopyContent(UnityEngine.GUIContent source)
        {
            return new UnityEngine.GUIContent(source);
        }

        internal static void SetTooltip(UnityEngine.GUIContent target, string tooltip)
        {
            target.tooltip = tooltip;
        }

        internal static string GetTooltip(UnityEngine.GUIContent source)
        {
            return source.tooltip;
        }
    }
}
