/*
 * Draws fixed-width Unity inspector controls for serialized properties and plain values, plus
 * editors for Custom Controller element targets. Most drawing helpers reserve a row with
 * GUILayoutUtility, wrap the control in BeginProperty/EndProperty and a change check, and write
 * back only when the user edits. The target drawers walk nested serialized fields and let
 * PopupControllerElementSelector build an element popup from the input manager's user data. They
 * then ask PrintElementErrorIfTargetIsBad to flag selections the controller cannot find. No state
 * is kept between calls, and indent level changes are undone before each method returns.
 */
using Rewired;
using Rewired.ComponentControls;
using Rewired.ComponentControls.Data;
using Rewired.Data;
using Rewired.Utils;
using System;
using UnityEditor;
using UnityEngine;

namespace Rewired.Editor.EditorUtils {
    [CustomObfuscation(rename = false)]
    [CustomClassObfuscation(renamePubIntMembers = false, renamePrivateMembers = true)]
    internal static class InspectorTools {
#region Fields
        /// <summary>
        /// Passed as the width of every rect these helpers reserve with GUILayoutUtility.GetRect.
        /// </summary>
        const float fieldWidth = 400f;
#endregion

#region Methods
        #region Drawing

        /// <summary>
        /// Returns true only when the user flipped the toggle, after writing the new value into the
        /// property; the label defaults to the property's field name.
        /// </summary>
        public static bool DrawToggle(SerializedProperty property, GUIContent label = null) {

            bool changed = false;

            if (label == null) label = new GUIContent(property.name);

            GUIStyle style = GUI.skin.toggle;
            // Row height is the style's line height plus its vertical padding, the same sizing
            // used by every single-row helper here.
            var rect = GUILayoutUtility.GetRect(fieldWidth, style.lineHeight + style.padding.vertical);

            // BeginProperty returns the label the control must draw so the property's
            // prefab-override display and context menu apply to this rect; the EndProperty below
            // must always pair with it.
            label = EditorGUI.BeginProperty(rect, label, property);
            EditorGUI.BeginChangeCheck();
            var newValue = EditorGUI.Toggle(rect, label, property.boolValue);
            if(EditorGUI.EndChangeCheck()) {
                property.boolValue = newValue;
                changed = true;
            }
            EditorGUI.EndProperty();
            return changed;
        }

        /// <summary>
        /// Edits a plain bool with no serialized property, so there is no BeginProperty handling; a
        /// change is detected by comparing the returned value with the old one rather than by a
        /// change check.
        /// </summary>
        public static bool DrawToggle(ref bool value, GUIContent label = null) {

            bool changed = false;

            GUIStyle style = GUI.skin.toggle;
            var rect = GUILayoutUtility.GetRect(fieldWidth, style.lineHeight + style.padding.vertical);
            // A null label draws the toggle alone instead of falling back to a default label.
            var newValue = label == null ? EditorGUI.Toggle(rect, value) : EditorGUI.Toggle(rect, label, value);

            if(newValue != value) {
                value = newValue;
                changed = true;
            }
            return changed;
        }

        /// <summary>
        /// Clamps the typed value before storing it; the upper bound applies only when min &lt;
        /// max, so equal bounds or a max below min keep just the lower bound. Example: min 0, max
        /// 1, typed 1.5 stores 1; min 0, max 0, typed 7 stores 7.
        /// </summary>
        public static void DrawFloat(SerializedProperty property, float min, float max, GUIContent label = null) {

            if(label == null) label = new GUIContent(property.name);

            GUIStyle style = GUI.skin.textField;
            var rect = GUILayoutUtility.GetRect(fieldWidth, style.lineHeight + style.padding.vertical);

            label = EditorGUI.BeginProperty(rect, label, property);
            EditorGUI.BeginChangeCheck();
            float value = EditorGUI.FloatField(rect, label, property.floatValue);

            if(min < max) {
                if(value > max) value = max;
            }
            if(value < min) value = min;

            // Clamping sits inside the change check, so an out-of-range value already stored is
            // left as it is until the user edits the field.
            if(EditorGUI.EndChangeCheck()) property.floatValue = value;
            EditorGUI.EndProperty();
        }

        /// <summary>
        /// Unclamped integer field; the property is written only after a user edit.
        /// </summary>
        public static void DrawInt(SerializedProperty property, GUIContent label = null) {

            if(label == null) label = new GUIContent(property.name);

            GUIStyle style = GUI.skin.textField;
            var rect = GUILayoutUtility.GetRect(fieldWidth, style.lineHeight + style.padding.vertical);

            var labelContent = EditorGUI.BeginProperty(rect, label, property);
            EditorGUI.BeginChangeCheck();
            int value = EditorGUI.IntField(rect, labelContent, property.intValue);
            if(EditorGUI.EndChangeCheck()) property.intValue = value;
            EditorGUI.EndProperty();
        }

        /// <summary>
        /// Same bounds rule as DrawFloat: with min 1 and max 5, typing 9 stores 5 and typing -3
        /// stores 1.
        /// </summary>
        public static void DrawInt(SerializedProperty property, int min, int max, GUIContent label = null) {

            if(label == null) label = new GUIContent(property.name);

            GUIStyle style = GUI.skin.textField;
            var rect = GUILayoutUtility.GetRect(fieldWidth, style.lineHeight + style.padding.vertical);

            var newLabel = EditorGUI.BeginProperty(rect, label, property);
            EditorGUI.BeginChangeCheck();
            int value = EditorGUI.IntField(rect, newLabel, property.intValue);

            if(min < max) {
                if(value > max) value = max;
            }
            if(value < min) value = min;

            if(EditorGUI.EndChangeCheck()) property.intValue = value;
            EditorGUI.EndProperty();
        }

        public static bool DrawObjectField(SerializedProperty property, Type type, bool allowSceneObjects, GUIContent label = null) {
            bool changed = false;

            if(label == null) label = new GUIContent(property.name);

            var style = GUI.skin.textField;
            var rect = GUILayoutUtility.GetRect(fieldWidth, style.lineHeight + style.padding.vertical);

            var labelContent = EditorGUI.BeginProperty(rect, label, property);
            EditorGUI.BeginChangeCheck();
            UnityEngine.Object value = EditorGUI.ObjectField(rect, labelContent, property.objectReferenceValue, type, allowSceneObjects);
            if(EditorGUI.EndChangeCheck()) {
                property.objectReferenceValue = value;
                changed = true;
            }
            EditorGUI.EndProperty();

            return changed;
        }

        /// <summary>
        /// Returns the picked index, or selectedIndex unchanged when the user did nothing; a null
        /// options array gives an empty popup.
        /// </summary>
        public static int DrawPopup(int selectedIndex, string[] options, GUIContent label = null) {

            var style = GUI.skin.textField;
            var rect = GUILayoutUtility.GetRect(fieldWidth, style.lineHeight + style.padding.vertical);

            int count = options != null ? options.Length : 0;
            GUIContent[] guiOptions = new GUIContent[count];
            for(int i = 0; i < count; ++i) guiOptions[i] = new GUIContent(options[i]);
            EditorGUI.BeginChangeCheck();
            int value = selectedIndex;
            value = label == null ? EditorGUI.Popup(rect, value, guiOptions) : EditorGUI.Popup(rect, label, value, guiOptions);
            if(EditorGUI.EndChangeCheck()) return value;

            return selectedIndex;
        }

        /// <summary>
        /// Stores the popup's position directly in the int property, so the stored value must be an
        /// index into options.
        /// </summary>
        public static void DrawPopup(SerializedProperty property, string[] options, GUIContent label = null) {

            var style = GUI.skin.textField;
            var rect = GUILayoutUtility.GetRect(fieldWidth, style.lineHeight + style.padding.vertical);

            if(label == null) label = new GUIContent(property.name);
            int count = options != null ? options.Length : 0;
            GUIContent[] guiOptions = new GUIContent[count];
            for(int i = 0; i < count; ++i) guiOptions[i] = new GUIContent(options[i]);
            int selection = property.intValue;
            var controlLabel = EditorGUI.BeginProperty(rect, label, property);
            EditorGUI.BeginChangeCheck();
            var value = EditorGUI.Popup(rect, controlLabel, selection, guiOptions);
            if(EditorGUI.EndChangeCheck()) property.intValue = value;
            EditorGUI.EndProperty();
        }

        /// <summary>
        /// The property holds an entry of values while the popup shows the entry of options at the
        /// same index, so both arrays must line up one to one.
        /// </summary>
        public static void DrawPopup(SerializedProperty property, string[] options, int[] values, GUIContent label = null) {

            if(options.Length != values.Length) throw new ArgumentException("options.Length must = values.Length!");

            var style = GUI.skin.textField;
            var rect = GUILayoutUtility.GetRect(fieldWidth, style.lineHeight + style.padding.vertical);

            if(label == null) label = new GUIContent(property.name);
            int count = options != null ? options.Length : 0;
            GUIContent[] guiOptions = new GUIContent[count];
            for(int i = 0; i < count; ++i) guiOptions[i] = new GUIContent(options[i]);
            // A stored value that is not in values gives index -1, which shows no selection until
            // the user picks one.
            int selection = Array.IndexOf(values, property.intValue);
            var controlLabel = EditorGUI.BeginProperty(rect, label, property);
            EditorGUI.BeginChangeCheck();
            var value = EditorGUI.Popup(rect, controlLabel, selection, guiOptions);
            // Translates the chosen position back to a value, e.g. with values {10, 20}, picking
            // the second item stores 20.
            if(EditorGUI.EndChangeCheck()) property.intValue = values[value];
            EditorGUI.EndProperty();
        }

        /// <summary>
        /// Prepends a "None" entry and stores positions shifted down by one, so -1 means none and 0
        /// is the first real option.
        /// </summary>
        public static void DrawPopupWithNone(SerializedProperty property, string[] options, GUIContent label = null) {

            var style = GUI.skin.textField;
            var rect = GUILayoutUtility.GetRect(fieldWidth, style.lineHeight + style.padding.vertical);

            if(label == null) label = new GUIContent(property.name);

            int count = options != null ? options.Length : 0;
            count = count + 1;
            string[] options2 = new string[count];
            options2[0] = "None";
            for(int i = 1; i < count; i++) {
                options2[i] = options[i - 1];
            }
            GUIContent[] guiOptions = new GUIContent[count];
            for(int i = 0; i < count; i++) {
                guiOptions[i] = new GUIContent(options2[i]);
            }
            // Example: a stored 2 selects position 3, which is options[2]; a stored -1 selects
            // None at position 0.
            int selection = property.intValue + 1;
            var labelRect = EditorGUI.BeginProperty(rect, label, property);
            EditorGUI.BeginChangeCheck();
            int value = EditorGUI.Popup(rect, labelRect, selection, guiOptions);
            // Undoes the shift, so picking None stores -1.
            if(EditorGUI.EndChangeCheck()) property.intValue = value - 1;
            EditorGUI.EndProperty();
        }

        /// <summary>
        /// Reserves two rows of height for the Vector3 field and passes only the text of the label
        /// returned by BeginProperty.
        /// </summary>
        public static void DrawVector3(SerializedProperty property, GUIContent label = null) {

            if(label == null) label = new GUIContent(property.name);

            GUIStyle style = GUI.skin.textField;
            var rect = GUILayoutUtility.GetRect(fieldWidth, (style.lineHeight + style.padding.vertical) * 2f);

            var labelData = EditorGUI.BeginProperty(rect, label, property);
            EditorGUI.BeginChangeCheck();
            var vector = EditorGUI.Vector3Field(rect, labelData.text, property.vector3Value);
            if(EditorGUI.EndChangeCheck()) property.vector3Value = vector;
            EditorGUI.EndProperty();
        }
        #endregion

        #region Utility
        /// <summary>
        /// Bridges enum flag values and the positional mask EditorGUI.MaskField expects, where bit
        /// i stands for the i-th enum name. Returns the updated enum-valued mask; bits of aMask
        /// with no matching enum value are left as they were unless a zero-valued item is chosen.
        /// </summary>
        public static int DrawBitMaskField(Rect aPosition, int aMask, Type aType, GUIContent aLabel) {
            string[] itemNames = Enum.GetNames(aType);
            int[] itemValues = (int[])Enum.GetValues(aType);

            int val = aMask;
            int maskVal = 0;
            // An item counts as set only when all its bits are present, so a composite value shows
            // checked only when every part is; a zero-valued item is checked only when the mask is
            // 0. Example: None=0, A=1, B=2, C=4 and aMask 5 give maskVal 0b1010 (A at bit 1, C at
            // bit 3).
            for(int i = 0; i < itemValues.Length; i++) {
                if(itemValues[i] != 0) {
                    if((val & itemValues[i]) == itemValues[i])
                        maskVal |= 1 << i;
                } else if(val == 0)
                    maskVal |= 1 << i;
            }
            int newMaskVal = EditorGUI.MaskField(aPosition, aLabel, maskVal, itemNames);
            // XOR keeps only the positions the user toggled; continuing the example, checking B
            // gives newMaskVal 0b1110, changes 0b0100, and a result of 5 | 2 = 7.
            int changes = maskVal ^ newMaskVal;

            for(int i = 0; i < itemValues.Length; i++) {
                if((changes & (1 << i)) != 0) // has this list item changed?
                {
                    if((newMaskVal & (1 << i)) != 0) // has it been set?
                    {
                        // Choosing the zero-valued item clears every bit and ignores any other
                        // toggles in the same edit.
                        if(itemValues[i] == 0) // special case: if "0" is set, just set the val to 0
                        {
                            val = 0;
                            break;
                        } else
                            val |= itemValues[i];
                    } else // it has been reset
                    {
                        // Unchecking clears all bits of that value, which can also clear bits
                        // shared with other items.
                        val &= ~itemValues[i];
                    }
                }
            }
            return val;
        }

        /// <summary>
        /// Draws a float target set in one of two layouts chosen by _splitValue: separate positive
        /// and negative targets, each with an element selector and, for element type 0, a value
        /// contribution field; or a single target with an invert field for type 0. Each selector is
        /// followed by its missing-element check.
        /// </summary>
        public static void DrawCustomControllerElementTargetForFloatProperty(InputManager_Base inputManager, Rewired.ComponentControls.CustomController controller, SerializedProperty targetSetProperty) {
            if(targetSetProperty == null) return;

            EditorGUILayout.LabelField(new GUIContent(CodeTools.VariableNameToDisplayName(targetSetProperty.name), targetSetProperty.tooltip));

            SerializedProperty splitValueProp = targetSetProperty.FindPropertyRelative("_splitValue");
            // Opens an indented block that the decrement after the branch closes.
            EditorGUI.indentLevel++;
            EditorGUILayout.PropertyField(splitValueProp);

            if(splitValueProp.boolValue) {

                GUILayout.Space(4f);

                SerializedProperty positiveTargetProp = targetSetProperty.FindPropertyRelative("_positiveTarget");
                SerializedProperty positiveTargetElementProp = positiveTargetProp.FindPropertyRelative("_element");
                EditorGUILayout.LabelField(new GUIContent("Positive Target Element", positiveTargetElementProp.tooltip));
                EditorGUI.indentLevel++;
                PopupControllerElementSelector(inputManager, controller, positiveTargetElementProp, false);
                // Reads the element type the selector has just stored, so the extra field appears
                // in the same pass the type changes.
                if(positiveTargetElementProp.FindPropertyRelative("_elementType").intValue == 0) {
                    EditorGUILayout.PropertyField(positiveTargetProp.FindPropertyRelative("_valueContribution"));
                }
                EditorGUI.indentLevel--;
                PrintElementErrorIfTargetIsBad(positiveTargetElementProp, controller);

                GUILayout.Space(4f);

                SerializedProperty negativeTargetProp = targetSetProperty.FindPropertyRelative("_negativeTarget");
                SerializedProperty negativeTargetElementProp = negativeTargetProp.FindPropertyRelative("_element");
                EditorGUILayout.LabelField(new GUIContent("Negative Target Element", negativeTargetElementProp.tooltip));
                EditorGUI.indentLevel++;
                PopupControllerElementSelector(inputManager, controller, negativeTargetElementProp, false);
                if(negativeTargetElementProp.FindPropertyRelative("_elementType").intValue == 0) {
                    EditorGUILayout.PropertyField(negativeTargetProp.FindPropertyRelative("_valueContribution"));
                }
                EditorGUI.indentLevel--;
                PrintElementErrorIfTargetIsBad(negativeTargetElementProp, controller);

            } else {

                SerializedProperty targetProp = targetSetProperty.FindPropertyRelative("_target");
                SerializedProperty targetElementProp = targetProp.FindPropertyRelative("_element");
                PopupControllerElementSelector(inputManager, controller, targetElementProp, false);
                if(targetElementProp.FindPropertyRelative("_elementType").intValue == 0) {
                    EditorGUILayout.PropertyField(targetProp.FindPropertyRelative("_invert"));
                }

                PrintElementErrorIfTargetIsBad(targetElementProp, controller);
            }
            EditorGUI.indentLevel--;
            EditorGUILayout.Space();
        }

        /// <summary>
        /// Bool version: always a single target, with its value contribution shown only for element
        /// type 0.
        /// </summary>
        public static void DrawCustomControllerElementTargetForBoolProperty(InputManager_Base inputManager, Rewired.ComponentControls.CustomController controller, SerializedProperty targetSetProperty) {
            if(targetSetProperty == null) return;

            EditorGUILayout.LabelField(new GUIContent(CodeTools.VariableNameToDisplayName(targetSetProperty.name), targetSetProperty.tooltip));
            EditorGUI.indentLevel++;

            SerializedProperty targetProp = targetSetProperty.FindPropertyRelative("_target");
            SerializedProperty targetElementProp = targetProp.FindPropertyRelative("_element");
            PopupControllerElementSelector(inputManager, controller, targetElementProp, false);
            if(targetElementProp.FindPropertyRelative("_elementType").intValue == 0) {
                EditorGUILayout.PropertyField(targetProp.FindPropertyRelative("_valueContribution"));
            }

            PrintElementErrorIfTargetIsBad(targetElementProp, controller);

            EditorGUI.indentLevel--;
            EditorGUILayout.Space();
        }

        /// <summary>
        /// Draws the element type and a popup of the Custom Controller's elements. Stores the element Id in the selector property.
        /// </summary>
        static void PopupControllerElementSelector(InputManager_Base inputManager, Rewired.ComponentControls.CustomController controller, SerializedProperty elementSelectorProperty, bool showLabel) {

            // Nothing is drawn for a null selector property.
            if(elementSelectorProperty == null) return;

            // Without a manager or controller the element list can't be built, so the raw property
            // is drawn instead.
            if(inputManager == null || controller == null) {
                EditorGUILayout.PropertyField(elementSelectorProperty);
                return;
            }

            UserData userData = inputManager.userData;

            CustomController_Editor controller_editor = null;
            // The element list comes from the user-data controller definition: the creation source
            // id when the controller creates its own, otherwise the selector's source id.
            if(controller.createCustomControllerSettings.createCustomController)
                controller_editor = userData.GetCustomControllerById(controller.createCustomControllerSettings.customControllerSourceId);
            else controller_editor = userData.GetCustomControllerById(controller.customControllerSelector.sourceId);

            // No matching definition falls back to the plain property drawer.
            if(controller_editor == null) {
                EditorGUILayout.PropertyField(elementSelectorProperty);
                return;
            }

            if(showLabel) {
                EditorGUILayout.LabelField(new GUIContent(CodeTools.VariableNameToDisplayName(elementSelectorProperty.name), elementSelectorProperty.tooltip));
                EditorGUILayout.Space();
                EditorGUI.indentLevel++;
            }

            SerializedProperty elementTypeProp = elementSelectorProperty.FindPropertyRelative("_elementType");
            SerializedProperty elementIdProp = elementSelectorProperty.FindPropertyRelative("_elementId");

            EditorGUI.BeginChangeCheck();
            EditorGUILayout.PropertyField(elementTypeProp);
            // Ids come from either the axis list or the button list, so changing the type resets
            // the stored id to -1 (none) rather than keep an id from the other list.
            if(EditorGUI.EndChangeCheck()) elementIdProp.intValue = -1;

            CustomControllerElementSelector.ElementType controllerElementType = (CustomControllerElementSelector.ElementType)elementTypeProp.intValue;

            string[] controllerElementNames;
            int[] controllerElementIds;
            if(controllerElementType == CustomControllerElementSelector.ElementType.Axis) {
                controllerElementNames = controller_editor.GetAxisNames();
                controllerElementIds = controller_editor.GetAxisElementIdentifierIds();
            } else if(controllerElementType == CustomControllerElementSelector.ElementType.Button) {
                controllerElementNames = controller_editor.GetButtonNames();
                controllerElementIds = controller_editor.GetButtonElementIdentifierIds();
            } else throw new NotImplementedException(controllerElementType.ToString());

            // "None" and id -1 are inserted at the same index so names and ids stay aligned for
            // IntPopup.
            ArrayTools.Insert<string>(ref controllerElementNames, 0, "None");
            ArrayTools.Insert<int>(ref controllerElementIds, 0, -1);
            int selectedElementId = elementIdProp.intValue;
            int newSelectedElementId = EditorGUILayout.IntPopup("Target " + controllerElementType.ToString(), selectedElementId, controllerElementNames, controllerElementIds);

            // Written only on a real change, so an unedited property is left untouched.
            if(newSelectedElementId != selectedElementId) elementIdProp.intValue = newSelectedElementId;

            // Removes the indent added when showLabel was set.
            if(showLabel) {
                EditorGUILayout.Space();
                EditorGUI.indentLevel--;
            }
        }

        /// <summary>
        /// Shows an error box when the selector's stored element can't be found on the controller;
        /// draws nothing when the property, its object or the controller is missing.
        /// </summary>
        static void PrintElementErrorIfTargetIsBad(SerializedProperty elementSelectorProperty, Rewired.ComponentControls.CustomController controller) {
            if(elementSelectorProperty == null) return;
            CustomControllerElementSelector selector;
            // Reads the selector object behind the serialized property so it can be passed to the
            // controller check.
            if(!SerializedObjectTools.TryGetObjectFromProperty<CustomControllerElementSelector>(elementSelectorProperty, out selector)) return;
            if(controller == null) return;
            // A result of 0 is treated as the element not existing.
            if(controller.ElementExists_Editor(selector) == 0) {
                EditorGUILayout.HelpBox("The element cannot be found in the Custom Controller. Please check your selector settings.", MessageType.Error);
            }
        }
        #endregion
#endregion
    }
}
