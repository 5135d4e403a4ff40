/*
 * Draws editor fields (labels, text, popups, numbers, vectors, toggles, colors and object pickers)
 * through one shared pipeline, and adds two plain layout button wrappers. Each public
 * DragFieldTools overload calls ResetDragState first, then passes the label text or label content
 * and an optional style to setter calls, and then hands the value to a private Draw helper. Each
 * helper branches on GetLayoutMode(). In ButtonDrawer.ControlState.Selected mode it draws into a
 * rectangle from BeginRowRect with EditorGUI; otherwise it uses automatic EditorGUILayout calls,
 * with ButtonDrawer.LabelContent as the prefix label. The label and style are not passed to the
 * helpers as parameters, so they travel through shared static state, and the setters must run
 * before the draw call for the same field.
 */
using System;
using UnityEditor;
using UnityEngine;

namespace Rewired.Editor.EditorUtils {

    internal static partial class GUITools
    {
        
        public static partial class DragFieldTools
        {
            /// <summary>
            /// The cast on null is required: a bare DrawLabel(null) would be ambiguous, because
            /// null also matches DrawLabel(GUIContent, GUILayoutOption[]).
            /// </summary>
            public static void Label(string text) { ResetDragState(); SetLabelText(text); DrawLabel((GUILayoutOption[])null); }
            public static void Label(string text, GUIStyle style) { ResetDragState(); SetLabelText(text); SetStyle(style); DrawLabel((GUILayoutOption[])null); }
            public static void Label(string text, params GUILayoutOption[] options) { ResetDragState(); SetLabelText(text); DrawLabel(options); }
            public static void Label(string text, GUIStyle style, params GUILayoutOption[] options) { ResetDragState(); SetLabelText(text); SetStyle(style); DrawLabel(options); }

            /// <summary>
            /// GUIContent overloads go through SetTooltip instead of SetLabelText, so the whole
            /// content object, not just a string, is recorded for the label.
            /// </summary>
            public static void Label(GUIContent label) { ResetDragState(); SetTooltip(label); DrawLabel((GUILayoutOption[])null); }
            public static void Label(GUIContent label, GUIStyle style) { ResetDragState(); SetTooltip(label); SetStyle(style); DrawLabel((GUILayoutOption[])null); }
            public static void Label(GUIContent label, params GUILayoutOption[] options) { ResetDragState(); SetTooltip(label); DrawLabel(options); }
            public static void Label(GUIContent label, GUIStyle style, params GUILayoutOption[] options) { ResetDragState(); SetTooltip(label); SetStyle(style); DrawLabel(options); }
            /// <summary>
            /// Here the first argument is recorded as the label and the second is drawn as the
            /// displayed value, through the GUIContent overload of DrawLabel.
            /// </summary>
            public static void Label(GUIContent label, GUIContent content) { ResetDragState(); SetTooltip(label); DrawLabel(content, null); }

            /// <summary>
            /// Draws the label recorded by the preceding setters. In Selected mode it only reserves
            /// space and returns early, so ResetLayoutState runs only on the standard path.
            /// </summary>
            private static void DrawLabel(GUILayoutOption[] options = null)
            {
                if (GetLayoutMode() == ButtonDrawer.ControlState.Selected)
                {
                    // Both locals need initial values because they are passed by ref. The first
                    // ReserveSliderRect call sets width, and the second call receives the rect
                    // together with that width.
                    float width = 0f;
                    float offset = 0f;
                    Rect rect = ReserveSliderRect(ref width);
                    ReserveSliderRect(rect, width, ref offset);
                    return;
                }
                // Chooses between the unstyled and styled draw based on whether a default style is
                // present, so a label drawn with no SetStyle call still renders.
                if (GetDefaultStyle() == null) DrawUnstyledLabel(GetDefaultContent(), options);
                else DrawLabel(GetDefaultContent(), GetDefaultStyle(), options);
                ResetLayoutState();
            }

            /// <summary>
            /// Draws a fixed label next to a second content value. In Selected mode it uses the row
            /// rectangle. Otherwise it uses EditorGUILayout.LabelField, with the ButtonDrawer style
            /// only when one is set.
            /// </summary>
            private static void DrawLabel(GUIContent content, GUILayoutOption[] options = null)
            {
                if (GetLayoutMode() == ButtonDrawer.ControlState.Selected)
                {
                    // BeginRowRect is paired with the EditorGUILayout.EndHorizontal below, and the
                    // early return comes only after that close.
                    Rect rect = BeginRowRect(options);
                    GUIStyle style = GetLabelStyle();
                    float contentWidth;
                    ButtonDrawer.GetContentRect(rect.width, style, out contentWidth);
                    // This LabelField overload draws ButtonDrawer.LabelContent as the prefix and
                    // content as the value, both inside the one row rectangle.
                    UnityEditor.EditorGUI.LabelField(rect, ButtonDrawer.LabelContent, content, style);
                    UnityEditor.EditorGUILayout.EndHorizontal();
                    return;
                }
                if (ButtonDrawer.LabelStyle == null) UnityEditor.EditorGUILayout.LabelField(ButtonDrawer.LabelContent, content, options);
                else UnityEditor.EditorGUILayout.LabelField(ButtonDrawer.LabelContent, content, ButtonDrawer.LabelStyle, options);
                // ShowTooltip runs after the standard-path label has been laid out, but it is not
                // reached in Selected mode.
                ButtonDrawer.ShowTooltip();
            }

            /// <summary>
            /// BeginPanel and EndPanel are the only callers here of InitDragState and
            /// UpdateDragState. Every field call, by contrast, goes through ResetDragState.
            /// </summary>
            public static void BeginPanel() { InitDragState(); }
            public static void EndPanel() { UpdateDragState(); }

            public static string TextField(string value) { ResetDragState(); return DrawTextFieldInRow(value, null); }
            public static string TextField(string value, params GUILayoutOption[] options) { ResetDragState(); return DrawTextFieldInRow(value, options); }

            public static string TextField(GUIContent label, string value) { ResetDragState(); SetTooltip(label); return DrawTextFieldInRow(value, null); }
            public static string TextField(GUIContent label, string value, params GUILayoutOption[] options) { ResetDragState(); SetTooltip(label); return DrawTextFieldInRow(value, options); }

            /// <summary>
            /// The row is opened before the mode check, so both branches draw inside it and share
            /// the single EndHorizontal at the end.
            /// </summary>
            private static string DrawTextFieldInRow(string value, GUILayoutOption[] options = null)
            {
                string result;
                Rect rect = BeginRowRect(options);
                if (GetLayoutMode() == ButtonDrawer.ControlState.Selected)
                {
                    GUIStyle style = GetTextFieldStyle();
                    // The field rectangle is derived from the row width and the text field style
                    // rather than from the full row rect.
                    Rect fieldRect = ButtonDrawer.GetPaddedRect(rect.width, style);
                    result = UnityEditor.EditorGUI.TextField(fieldRect, value, style);
                }
                else
                {
                    // The prefix label and ShowTooltip are emitted only when
                    // ButtonDrawer.IsLabelShown is true. Without them, the field alone fills the
                    // row.
                    if (ButtonDrawer.IsLabelShown)
                    {
                        UnityEditor.EditorGUILayout.PrefixLabel(ButtonDrawer.LabelContent);
                        ButtonDrawer.ShowTooltip();
                    }
                    // The caller's options size the row opened by BeginRowRect, and the field
                    // inside gets an empty options array.
                    result = UnityEditor.EditorGUILayout.TextField(value, new GUILayoutOption[0]);
                }
                // This closes the row from BeginRowRect on both paths. Returning earlier would
                // leave the horizontal group unbalanced.
                UnityEditor.EditorGUILayout.EndHorizontal();
                return result;
            }

            /// <summary>
            /// The Popup overloads always pass null options, so popups are never sized by caller
            /// layout options.
            /// </summary>
            public static int Popup(GUIContent label, int selectedIndex, GUIContent[] displayedOptions) { ResetDragState(); SetTooltip(label); return DrawPopupInRow(selectedIndex, displayedOptions, null); }
            public static int Popup(GUIContent label, int selectedIndex, string[] displayedOptions) { ResetDragState(); SetTooltip(label); return DrawPopupInRow(selectedIndex, displayedOptions, null); }
            public static int Popup(string text, int selectedIndex, string[] displayedOptions) { ResetDragState(); SetLabelText(text); return DrawPopupInRow(selectedIndex, displayedOptions, null); }

            /// <summary>
            /// Converts each string through MakeContent and forwards to the GUIContent[] overload.
            /// For example, {"A", "B"} becomes two GUIContent entries in the same order. A null
            /// array stays null, and an empty array yields an empty GUIContent array.
            /// </summary>
            private static int DrawPopupInRow(int selectedIndex, string[] displayedOptions, GUILayoutOption[] options = null)
            {
                GUIContent[] contents = null;
                if (displayedOptions != null)
                {
                    contents = new GUIContent[displayedOptions.Length];
                    for (int i = 0; i < contents.Length; i++) contents[i] = MakeContent(displayedOptions[i]);
                }
                return DrawPopupInRow(selectedIndex, contents, options);
            }

            public static float FloatField(float value) { ResetDragState(); return DrawFloatField(value, null); }
            public static float FloatField(float value, params GUILayoutOption[] options) { ResetDragState(); return DrawFloatField(value, options); }

            public static float FloatField(GUIContent label, float value) { ResetDragState(); SetTooltip(label); return DrawFloatField(value, null); }
            public static float FloatField(GUIContent label, float value, params GUILayoutOption[] options) { ResetDragState(); SetTooltip(label); return DrawFloatField(value, options); }

            /// <summary>
            /// This forwards only; both the row layout and the standard layout are handled by
            /// DrawDragFloatField.
            /// </summary>
            private static float DrawFloatField(float value, GUILayoutOption[] options = null) { return DrawDragFloatField(value, options); }

            public static UnityEngine.Vector2 Vector2Field(UnityEngine.Vector2 value) { ResetDragState(); return DrawVector2Field(value, null); }
            public static UnityEngine.Vector2 Vector2Field(UnityEngine.Vector2 value, params GUILayoutOption[] options) { ResetDragState(); return DrawVector2Field(value, options); }

            public static UnityEngine.Vector2 Vector2Field(GUIContent label, UnityEngine.Vector2 value) { ResetDragState(); SetTooltip(label); return DrawVector2Field(value, null); }
            public static UnityEngine.Vector2 Vector2Field(GUIContent label, UnityEngine.Vector2 value, params GUILayoutOption[] options) { ResetDragState(); SetTooltip(label); return DrawVector2Field(value, options); }

            /// <summary>
            /// Forwards to DrawVectorField, which handles both layout modes for Vector2 values.
            /// </summary>
            private static UnityEngine.Vector2 DrawVector2Field(UnityEngine.Vector2 value, GUILayoutOption[] options = null) { return DrawVectorField(value, options); }

            public static int IntField(int value) { ResetDragState(); return DrawIntField(value, null); }
            public static int IntField(int value, params GUILayoutOption[] options) { ResetDragState(); return DrawIntField(value, options); }

            public static int IntField(GUIContent label, int value) { ResetDragState(); SetTooltip(label); return DrawIntField(value, null); }
            public static int IntField(GUIContent label, int value, params GUILayoutOption[] options) { ResetDragState(); SetTooltip(label); return DrawIntField(value, options); }

            /// <summary>
            /// Forwards to DrawDragIntField, mirroring how DrawFloatField forwards to
            /// DrawDragFloatField.
            /// </summary>
            private static int DrawIntField(int value, GUILayoutOption[] options = null) { return DrawDragIntField(value, options); }

            /// <summary>
            /// As with the other fields, ResetDragState comes before SetStyle and SetTooltip in
            /// every Toggle overload. New overloads should keep that order.
            /// </summary>
            public static bool Toggle(bool value) { ResetDragState(); return DrawToggleInRow(value, null); }
            public static bool Toggle(bool value, GUIStyle style) { ResetDragState(); SetStyle(style); return DrawToggleInRow(value, null); }
            public static bool Toggle(bool value, params GUILayoutOption[] options) { ResetDragState(); return DrawToggleInRow(value, options); }
            public static bool Toggle(bool value, GUIStyle style, params GUILayoutOption[] options) { ResetDragState(); SetStyle(style); return DrawToggleInRow(value, options); }

            public static bool Toggle(GUIContent label, bool value) { ResetDragState(); SetTooltip(label); return DrawToggleInRow(value, null); }
            public static bool Toggle(GUIContent label, GUIStyle style, bool value) { ResetDragState(); SetTooltip(label); SetStyle(style); return DrawToggleInRow(value, null); }
            public static bool Toggle(GUIContent label, bool value, params GUILayoutOption[] options) { ResetDragState(); SetTooltip(label); return DrawToggleInRow(value, options); }
            public static bool Toggle(GUIContent label, bool value, GUIStyle style, params GUILayoutOption[] options) { ResetDragState(); SetTooltip(label); SetStyle(style); return DrawToggleInRow(value, options); }

            /// <summary>
            /// Same structure as DrawTextFieldInRow: the row opened before the mode check is closed
            /// once at the end on either path.
            /// </summary>
            private static bool DrawToggleInRow(bool value, GUILayoutOption[] options = null)
            {
                bool result;
                Rect rect = BeginRowRect(options);
                if (GetLayoutMode() == ButtonDrawer.ControlState.Selected)
                {
                    GUIStyle style = GetToggleStyle();
                    // The style is used to pad the row width into the toggle's rectangle before
                    // EditorGUI.Toggle draws with it.
                    Rect fieldRect = ButtonDrawer.GetPaddedRect(rect.width, style);
                    result = UnityEditor.EditorGUI.Toggle(fieldRect, value, style);
                }
                else
                {
                    if (ButtonDrawer.IsLabelShown)
                    {
                        UnityEditor.EditorGUILayout.PrefixLabel(ButtonDrawer.LabelContent);
                        ButtonDrawer.ShowTooltip();
                    }
                    // Like the text field, the toggle gets an empty options array; the caller's
                    // options only shape the row.
                    result = UnityEditor.EditorGUILayout.Toggle(value, new GUILayoutOption[0]);
                }
                UnityEditor.EditorGUILayout.EndHorizontal();
                return result;
            }

            public static UnityEngine.Color ColorField(UnityEngine.Color value) { ResetDragState(); return DrawColorField(value, null); }
            public static UnityEngine.Color ColorField(UnityEngine.Color value, params GUILayoutOption[] options) { ResetDragState(); return DrawColorField(value, options); }

            public static UnityEngine.Color ColorField(GUIContent label, UnityEngine.Color value) { ResetDragState(); SetTooltip(label); return DrawColorField(value, null); }
            public static UnityEngine.Color ColorField(GUIContent label, UnityEngine.Color value, params GUILayoutOption[] options) { ResetDragState(); SetTooltip(label); return DrawColorField(value, options); }

            /// <summary>
            /// Unlike the text and toggle helpers, this one opens a row only in Selected mode. The
            /// standard path draws without BeginRowRect and without EndHorizontal.
            /// </summary>
            private static UnityEngine.Color DrawColorField(UnityEngine.Color value, GUILayoutOption[] options = null)
            {
                UnityEngine.Color result;
                if (GetLayoutMode() == ButtonDrawer.ControlState.Selected)
                {
                    Rect rect = BeginRowRect(options);
                    GUIStyle style = GetColorFieldStyle();
                    // The color field style only pads the rectangle here; EditorGUI.ColorField
                    // itself is called without a style.
                    Rect fieldRect = ButtonDrawer.GetPaddedRect(rect.width, style);
                    result = UnityEditor.EditorGUI.ColorField(fieldRect, value);
                    UnityEditor.EditorGUILayout.EndHorizontal();
                    return result;
                }
                // In the standard path, the prefix label and ShowTooltip appear only when
                // IsLabelShown is true, followed by an automatically laid out color field.
                if (ButtonDrawer.IsLabelShown)
                {
                    UnityEditor.EditorGUILayout.PrefixLabel(ButtonDrawer.LabelContent);
                    ButtonDrawer.ShowTooltip();
                }
                result = UnityEditor.EditorGUILayout.ColorField(value, new GUILayoutOption[0]);
                return result;
            }

            public static UnityEngine.Object ObjectField(UnityEngine.Object value, Type objectType, bool allowSceneObjects) { ResetDragState(); return DrawObjectField(value, objectType, allowSceneObjects, null); }
            public static UnityEngine.Object ObjectField(UnityEngine.Object value, Type objectType, bool allowSceneObjects, params GUILayoutOption[] options) { ResetDragState(); return DrawObjectField(value, objectType, allowSceneObjects, options); }

            public static UnityEngine.Object ObjectField(GUIContent label, UnityEngine.Object value, Type objectType, bool allowSceneObjects) { ResetDragState(); SetTooltip(label); return DrawObjectField(value, objectType, allowSceneObjects, null); }
            public static UnityEngine.Object ObjectField(GUIContent label, UnityEngine.Object value, Type objectType, bool allowSceneObjects, params GUILayoutOption[] options) { ResetDragState(); SetTooltip(label); return DrawObjectField(value, objectType, allowSceneObjects, options); }

            /// <summary>
            /// In Selected mode it draws into a padded row rectangle and closes the row itself.
            /// Otherwise it relies on EditorGUILayout.ObjectField, which takes the caller's options
            /// directly.
            /// </summary>
            private static UnityEngine.Object DrawObjectField(UnityEngine.Object value, Type objectType, bool allowSceneObjects, GUILayoutOption[] options = null)
            {
                UnityEngine.Object result;
                if (GetLayoutMode() == ButtonDrawer.ControlState.Selected)
                {
                    Rect rect = BeginRowRect(options);
                    // The object field style is used only to compute the padded rectangle passed
                    // to EditorGUI.ObjectField.
                    GUIStyle style = GetObjectFieldStyle();
                    Rect fieldRect = ButtonDrawer.GetPaddedRect(rect.width, style);
                    result = UnityEditor.EditorGUI.ObjectField(fieldRect, value, objectType, allowSceneObjects);
                    UnityEditor.EditorGUILayout.EndHorizontal();
                    return result;
                }
                // The labeled overload draws the prefix label and the picker as one control. The
                // unlabeled overload draws only the picker. objectType and allowSceneObjects go to
                // both unchanged.
                if (ButtonDrawer.IsLabelShown) result = UnityEditor.EditorGUILayout.ObjectField(ButtonDrawer.LabelContent, value, objectType, allowSceneObjects, options);
                else result = UnityEditor.EditorGUILayout.ObjectField(value, objectType, allowSceneObjects, options);
                // Unlike the text, toggle and color paths, ShowTooltip runs here on the standard
                // path whether or not the label is shown.
                ButtonDrawer.ShowTooltip();
                return result;
            }
        }

        public static partial class LayoutButtons
        {
            /// <summary>
            /// Thin wrappers over GUILayout.Button, which returns true on the frame the button is
            /// clicked. The second wrapper adds an explicit style.
            /// </summary>
            internal static bool Button(string text, GUILayoutOption[] options) { return UnityEngine.GUILayout.Button(text, options); }
            internal static bool ButtonWithStyle(string text, GUIStyle style, GUILayoutOption[] options) { return UnityEngine.GUILayout.Button(text, style, options); }
        }
    }
}
