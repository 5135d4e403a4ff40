/*
 * Draws editor labels, toggles, int, float, Vector2, text and color fields in two steps. Each
 * public overload calls EnsureInitialized, stores the caller's GUIContent or string through a
 * tooltip setter and, where given, a style through ApplyStyle, then calls a private core method.
 * The core methods read that shared state back through GetPrefixContent, GetFieldStyle and
 * HeaderContent, and branch on GetMode(). In the Enabled phase they draw into explicit rects with
 * EditorGUI; otherwise they use automatic EditorGUILayout or GUILayout calls. Int, float and
 * Vector2 fields go straight to DragFieldState, and color fields to ColorField. Content and style
 * travel through shared state rather than parameters, so the setters must run before the core call
 * in each overload.
 */
using UnityEngine;
using UnityEditor;

internal static partial class GuiBridge {
    public static partial class DragFieldControls {
        /// <summary>
        /// Only forwards to DrawColorFieldLayout; nothing else runs here.
        /// </summary>
        public static void ResetFieldState() { DrawColorFieldLayout(); }
        /// <summary>
        /// Only forwards to DrawObjectFieldLayout.
        /// </summary>
        public static void Deinitialize() { DrawObjectFieldLayout(); }
        /// <summary>
        /// Order matters: EnsureInitialized runs first, then the content is stored so DrawLabelCore
        /// can read it back through GetPrefixContent.
        /// </summary>
        public static void DrawLabel(GUIContent content) {
            EnsureInitialized();
            ApplyContentTooltip(content);
            DrawLabelCore();
        }
        /// <summary>
        /// The second content is passed as an argument to the two-content DrawLabelCore, while the
        /// first goes through shared state. This overload throws when GetMode() is Enabled.
        /// </summary>
        public static void DrawLabel(GUIContent content, GUIContent valueContent) {
            EnsureInitialized();
            ApplyContentTooltip(content);
            DrawLabelCore(valueContent);
        }
        /// <summary>
        /// ApplyStyle runs after the content setter and before drawing, so DrawLabelCore finds a
        /// non-null GetFieldStyle and takes the styled branch.
        /// </summary>
        public static void DrawLabel(GUIContent content, GUIStyle style) {
            EnsureInitialized();
            ApplyContentTooltip(content);
            ApplyStyle(style);
            DrawLabelCore();
        }
        public static void DrawLabel(GUIContent content, params GUILayoutOption[] options) {
            EnsureInitialized();
            ApplyContentTooltip(content);
            DrawLabelCore(options);
        }
        public static void DrawLabel(GUIContent content, GUIStyle style, params GUILayoutOption[] options) {
            EnsureInitialized();
            ApplyContentTooltip(content);
            ApplyStyle(style);
            DrawLabelCore(options);
        }
        /// <summary>
        /// The string forms store text through ApplyTextTooltip instead of ApplyContentTooltip;
        /// drawing afterwards is the same as for GUIContent.
        /// </summary>
        public static void DrawLabel(string text) {
            EnsureInitialized();
            ApplyTextTooltip(text);
            DrawLabelCore();
        }
        public static void DrawLabel(string text, GUIStyle style) {
            EnsureInitialized();
            ApplyTextTooltip(text);
            ApplyStyle(style);
            DrawLabelCore();
        }
        public static void DrawLabel(string text, params GUILayoutOption[] options) {
            EnsureInitialized();
            ApplyTextTooltip(text);
            DrawLabelCore(options);
        }
        public static void DrawLabel(string text, GUIStyle style, params GUILayoutOption[] options) {
            EnsureInitialized();
            ApplyTextTooltip(text);
            ApplyStyle(style);
            DrawLabelCore(options);
        }
        #region - Label -
        /// <summary>
        /// Null options is the default for overloads called without layout options, and the array
        /// is passed on unchanged to the label call.
        /// </summary>
        static void DrawLabelCore(GUILayoutOption[] options = null) {
            float height = default(float), offset = default(float);
            Rect rect = default(Rect);
            // In the Enabled phase GetFieldRect fills height, and GetFieldRectAt takes rect and
            // height and fills offset. The method then returns early, so EndLayout runs only on
            // the layout branch.
            if (GetMode() == GuiBridge.EditorLayoutHelpers.GuiPhase.Enabled) {
                rect = GetFieldRect(ref height);
                GetFieldRectAt(rect, height, ref offset);
                return;
            }
            // A null field style selects the plain label; any style stored by ApplyStyle selects
            // DrawStyledLabel.
            if (GetFieldStyle() == null) {
                DrawLabel2(GetPrefixContent(), options);
            }
            else {
                DrawStyledLabel(GetPrefixContent(), GetFieldStyle(), options);
            }
            EndLayout();
        }
        /// <summary>
        /// In the Enabled phase this overload throws the exception from
        /// CreateNotImplementedException before anything is drawn and before EndLayout.
        /// </summary>
        static void DrawLabelCore(GUIContent content, GUILayoutOption[] options = null) {
            if (GetMode() == GuiBridge.EditorLayoutHelpers.GuiPhase.Enabled) {
                throw CreateNotImplementedException();
            }
            if (GetFieldStyle() == null) {
                // Draws the stored prefix content paired with the value content passed in.
                DrawLabelPair(GetPrefixContent(), content, options);
            }
            else {
                DrawStyledLabelPair(GetPrefixContent(), content, GetFieldStyle(), options);
            }
            EndLayout();
        }
        #endregion
        #region - Toggle -
        #region (bool)
        /// <summary>
        /// The bool overloads call no content setter; only EnsureInitialized and, where given, the
        /// style run before ShowToggleCore.
        /// </summary>
        public static bool ShowToggle(bool value) {
            EnsureInitialized();
            return ShowToggleCore(value);
        }
        public static bool ShowToggle(bool value, GUIStyle style) {
            EnsureInitialized();
            ApplyStyle(style);
            return ShowToggleCore(value);
        }
        public static bool ShowToggle(bool value, params GUILayoutOption[] options) {
            EnsureInitialized();
            return ShowToggleCore(value, options);
        }
        public static bool ShowToggle(bool value, GUIStyle style, params GUILayoutOption[] options) {
            EnsureInitialized();
            ApplyStyle(style);
            return ShowToggleCore(value, options);
        }
        #endregion
        #region (GUIContent)
        public static bool ShowToggle(GUIContent content, bool value) {
            EnsureInitialized();
            ApplyContentTooltip(content);
            return ShowToggleCore(value);
        }
        /// <summary>
        /// Argument order differs here: style comes before value, but after value in the options
        /// overload below.
        /// </summary>
        public static bool ShowToggle(GUIContent content, GUIStyle style, bool value) {
            EnsureInitialized();
            ApplyContentTooltip(content);
            ApplyStyle(style);
            return ShowToggleCore(value);
        }
        public static bool ShowToggle(GUIContent content, bool value, params GUILayoutOption[] options) {
            EnsureInitialized();
            ApplyContentTooltip(content);
            return ShowToggleCore(value, options);
        }
        public static bool ShowToggle(GUIContent content, bool value, GUIStyle style, params GUILayoutOption[] options) {
            EnsureInitialized();
            ApplyContentTooltip(content);
            ApplyStyle(style);
            return ShowToggleCore(value, options);
        }
        #endregion
        #region [Function]
        /// <summary>
        /// Returns the toggle's new state; callers must keep the return value, because the bool
        /// argument is passed by value and is not changed.
        /// </summary>
        static bool ShowToggleCore(bool value, GUILayoutOption[] options = null) {
            bool result = default(bool);
            GUIStyle style = default(GUIStyle);
            // The caller's options are used only here. Both branches below give the field itself
            // no options: the rect branch uses rect.width and the layout branch passes an empty
            // array.
            Rect rect = BeginHorizontal(options);
            // Enabled phase: CalculateRect builds the field rect from the horizontal rect's width
            // and the toggle style, and EditorGUI.Toggle draws into it.
            if (GetMode() == GuiBridge.EditorLayoutHelpers.GuiPhase.Enabled) {
                style = GetToggleStyle();
                Rect fieldRect = GuiBridge.EditorLayoutHelpers.CalculateRect(rect.width, style);
                result = UnityEditor.EditorGUI.Toggle(fieldRect, value, style);
            }
            else {
                // The prefix label and tooltip are drawn only when IsVisible is true; otherwise
                // the toggle is laid out with no prefix.
                if (GuiBridge.EditorLayoutHelpers.IsVisible) {
                    UnityEditor.EditorGUILayout.PrefixLabel(GuiBridge.EditorLayoutHelpers.HeaderContent);
                    GuiBridge.EditorLayoutHelpers.ShowTooltip();
                }
                result = UnityEditor.EditorGUILayout.Toggle(value, new GUILayoutOption[] {});
            }
            // Runs on both branches, so each call ends one horizontal group whichever phase is
            // active.
            UnityEditor.EditorGUILayout.EndHorizontal();
            return result;
        }
        #endregion
        #endregion
        #region - IntField -
        /// <summary>
        /// The int overloads only set up state; dragging and drawing happen in
        /// DragFieldState.DraggableIntField.
        /// </summary>
        public static int ShowIntField(int value) {
            EnsureInitialized();
            return ShowIntFieldCore(value);
        }
        public static int ShowIntField(int value, params GUILayoutOption[] options) {
            EnsureInitialized();
            return ShowIntFieldCore(value, options);
        }
        public static int ShowIntField(GUIContent content, int value) {
            EnsureInitialized();
            ApplyContentTooltip(content);
            return ShowIntFieldCore(value);
        }
        public static int ShowIntField(GUIContent content, int value, params GUILayoutOption[] options) {
            EnsureInitialized();
            ApplyContentTooltip(content);
            return ShowIntFieldCore(value, options);
        }
        #region [Function]
        static int ShowIntFieldCore(int value, GUILayoutOption[] options = null) {
            return DragFieldState.DraggableIntField(value, options);
        }
        #endregion
        #endregion
        #region - FloatField -
        /// <summary>
        /// Same shape as the int overloads, ending in DragFieldState.DraggableFloatField.
        /// </summary>
        public static float ShowFloatField(float value) {
            EnsureInitialized();
            return ShowFloatFieldCore(value);
        }
        public static float ShowFloatField(float value, params GUILayoutOption[] options) {
            EnsureInitialized();
            return ShowFloatFieldCore(value, options);
        }
        public static float ShowFloatField(GUIContent content, float value) {
            EnsureInitialized();
            ApplyContentTooltip(content);
            return ShowFloatFieldCore(value);
        }
        public static float ShowFloatField(GUIContent content, float value, params GUILayoutOption[] options) {
            EnsureInitialized();
            ApplyContentTooltip(content);
            return ShowFloatFieldCore(value, options);
        }
        #region [Function]
        static float ShowFloatFieldCore(float value, GUILayoutOption[] options = null) {
            return DragFieldState.DraggableFloatField(value, options);
        }
        #endregion
        #endregion
        #region - Vector2 -
        /// <summary>
        /// Same shape again, delegating the whole Vector2 field to
        /// DragFieldState.DraggableVector2Field.
        /// </summary>
        public static Vector2 ShowVector2Field(Vector2 value) {
            EnsureInitialized();
            return ShowVector2FieldCore(value);
        }
        public static Vector2 ShowVector2Field(Vector2 value, params GUILayoutOption[] options) {
            EnsureInitialized();
            return ShowVector2FieldCore(value, options);
        }
        public static Vector2 ShowVector2Field(GUIContent content, Vector2 value) {
            EnsureInitialized();
            ApplyContentTooltip(content);
            return ShowVector2FieldCore(value);
        }
        public static Vector2 ShowVector2Field(GUIContent content, Vector2 value, params GUILayoutOption[] options) {
            EnsureInitialized();
            ApplyContentTooltip(content);
            return ShowVector2FieldCore(value, options);
        }
        #region [Function]
        static Vector2 ShowVector2FieldCore(Vector2 value, GUILayoutOption[] options = null) {
            return DragFieldState.DraggableVector2Field(value, options);
        }
        #endregion
        #endregion
        #region - TextField -
        #region (string)
        public static string ShowTextField(string text) {
            EnsureInitialized();
            return ShowTextFieldCore(text);
        }
        public static string ShowTextField(string text, params GUILayoutOption[] options) {
            EnsureInitialized();
            return ShowTextFieldCore(text, options);
        }
        public static string ShowTextField(GUIContent content, string text) {
            EnsureInitialized();
            ApplyContentTooltip(content);
            return ShowTextFieldCore(text);
        }
        public static string ShowTextField(GUIContent content, string text, params GUILayoutOption[] options) {
            EnsureInitialized();
            ApplyContentTooltip(content);
            return ShowTextFieldCore(text, options);
        }
        #endregion
        #region [Function]
        /// <summary>
        /// Follows ShowToggleCore step for step, using the text-field style and EditorGUI or
        /// EditorGUILayout.TextField; the returned string is the edited text.
        /// </summary>
        static string ShowTextFieldCore(string text, GUILayoutOption[] options = null) {
            string result = default(string);
            GUIStyle style = default(GUIStyle);
            // As with the toggle, the options reach only BeginHorizontal.
            Rect rect = BeginHorizontal(options);
            if (GetMode() == GuiBridge.EditorLayoutHelpers.GuiPhase.Enabled) {
                style = GetTextFieldStyle();
                Rect fieldRect = GuiBridge.EditorLayoutHelpers.CalculateRect(rect.width, style);
                result = UnityEditor.EditorGUI.TextField(fieldRect, text, style);
            }
            else {
                // The prefix label and tooltip appear only when IsVisible is true.
                if (GuiBridge.EditorLayoutHelpers.IsVisible) {
                    UnityEditor.EditorGUILayout.PrefixLabel(GuiBridge.EditorLayoutHelpers.HeaderContent);
                    GuiBridge.EditorLayoutHelpers.ShowTooltip();
                }
                result = UnityEditor.EditorGUILayout.TextField(text, new GUILayoutOption[] {});
            }
            // Closes the horizontal group on both branches.
            UnityEditor.EditorGUILayout.EndHorizontal();
            return result;
        }
        #endregion
        #endregion
        #region - ColorField -
        /// <summary>
        /// The overloads without options pass null to ColorField explicitly.
        /// </summary>
        public static Color ShowColorField(Color value) {
            EnsureInitialized();
            return ColorField(value, null);
        }
        public static Color ShowColorField(Color value, params GUILayoutOption[] options) {
            EnsureInitialized();
            return ColorField(value, options);
        }
        public static Color ShowColorField(GUIContent content, Color value) {
            EnsureInitialized();
            ApplyContentTooltip(content);
            return ColorField(value, null);
        }
        public static Color ShowColorField(GUIContent content, Color value, params GUILayoutOption[] options) {
            EnsureInitialized();
            ApplyContentTooltip(content);
            return ColorField(value, options);
        }
        #endregion
    }
}
