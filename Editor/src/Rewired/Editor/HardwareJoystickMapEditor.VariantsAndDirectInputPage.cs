using UnityEngine;
using UnityEditor;
using System;
using Rewired;
using Rewired.Utils;
using Rewired.Editor;
using Rewired.Data.Mapping;

namespace Rewired.Editor {
    using Platform = Rewired.Data.Mapping.HardwareJoystickMap.Platform_RawOrDirectInput;

    public partial class HardwareJoystickMapEditor : EditorWindow {

        private const int compoundElementTypeAxis2D = 0;
        private const int compoundElementTypeHat = 11;

        private Action<SerializedProperty, int> DrawSharedArrayElement_CompoundElements_Delegate { get { if(_DrawSharedArrayElement_CompoundElements_Delegate == null) _DrawSharedArrayElement_CompoundElements_Delegate = DrawCompoundElement; return _DrawSharedArrayElement_CompoundElements_Delegate; } }

        #region Array Element Methods

        /// <summary>
        /// Draws an array element of axes or buttons with compound element identifiers
        /// </summary>
        /// <param name="property">Property.</param>
        /// <param name="index">Index.</param>
        private void DrawCompoundElement(SerializedProperty property, int index) {
            if(property == null) return;
            var element = GetArrayElementAtIndex(property, index);
            if(element == null) return;

            string[] names = null;
            int[] ids = null;
            if(GetElementIdentifierInfo(owner, ControllerElementType.CompoundElement, ref names, ref ids) == 0) {
                DrawContentLabel(CreateGuiContent("There are no Compound Element Identifiers!"), LabelStyle);
                return;
            }

            var elementIdentifier = FindRelativeProperty(element, "elementIdentifier");
            DrawEnumPopupWithNames(elementIdentifier, CreateGuiContent("Element Identifier"), names, ids);
            bool exists = ArrayTools.Contains<int>(ids, GetIntValue(elementIdentifier));

            if(!exists) {
                DrawContentLabel(CreateGuiContent("The selected Element Identifier is invalid!"), LabelStyle);
            }

            var selectedElementIdentifier = GetElementIdentifier(owner, GetIntValue(elementIdentifier));
            int type = selectedElementIdentifier != null ? (int)GetCompoundElementType(selectedElementIdentifier) : 0;

            // Keep the stored type in sync with the selected element identifier
            if(exists && selectedElementIdentifier != null) {
                var typeProperty = FindRelativeProperty(element, "type");
                if(GetIntValue(typeProperty) != type) {
                    SetIntValue(typeProperty, type);
                }
            }

            switch(type) {
                case compoundElementTypeAxis2D: {
                    string[] axisNames = null;
                    int[] axisIds = null;
                    if(GetElementIdentifierInfo(owner, ControllerElementType.Axis, ref axisNames, ref axisIds) == 0) {
                        DrawContentLabel(CreateGuiContent("There are no Axis Element Identifiers!"), LabelStyle);
                        return;
                    }

                    var componentElementIdentifiers = FindRelativeProperty(element, "componentElementIdentifiers");

                    // Make sure componentElementIdentifiers is resized to the correct size
                    if(GetArraySize(componentElementIdentifiers) != 2) {
                        SetArraySizeDirect(componentElementIdentifiers, 2);
                    }

                    DrawEnumPopupWithNames(GetArrayElementAt(componentElementIdentifiers, 0), CreateGuiContent("X Axis"), axisNames, axisIds);
                    DrawEnumPopupWithNames(GetArrayElementAt(componentElementIdentifiers, 1), CreateGuiContent("Y Axis"), axisNames, axisIds);
                    break;
                }
                case compoundElementTypeHat: {
                    string[] buttonNames = null;
                    int[] buttonIds = null;
                    if(GetElementIdentifierInfo(owner, ControllerElementType.Button, ref buttonNames, ref buttonIds) == 0) {
                        DrawContentLabel(CreateGuiContent("There are no Button Element Identifiers!"), LabelStyle);
                        return;
                    }

                    var componentElementIdentifiers = FindRelativeProperty(element, "componentElementIdentifiers");

                    // Make sure componentElementIdentifiers is resized to the correct size
                    int currentSize = GetArraySize(componentElementIdentifiers);
                    if(currentSize < 4 || (currentSize > 4 && currentSize < 8)) {
                        SetArraySizeDirect(componentElementIdentifiers, 4);
                    } else if(currentSize > 8) {
                        SetArraySizeDirect(componentElementIdentifiers, 8);
                    }

                    int arraySize = GetArraySize(componentElementIdentifiers);
                    int hatType = arraySize == 4 ? 0 : 1;
                    int newHatType = DrawIntPopup("Hat Type", hatType, new string[] { "Four Way", "Eight Way" }, new int[] { 0, 1 }, new GUILayoutOption[0]);
                    if(newHatType != hatType) {
                        SetArraySizeDirect(componentElementIdentifiers, newHatType != 0 ? 8 : 4);
                        arraySize = GetArraySize(componentElementIdentifiers);
                    }

                    switch(arraySize) {
                        case 4:
                            // Hat (4-way)
                            DrawEnumPopupWithNames(GetArrayElementAt(componentElementIdentifiers, 0), CreateGuiContent("Up"), buttonNames, buttonIds);
                            DrawEnumPopupWithNames(GetArrayElementAt(componentElementIdentifiers, 1), CreateGuiContent("Right"), buttonNames, buttonIds);
                            DrawEnumPopupWithNames(GetArrayElementAt(componentElementIdentifiers, 2), CreateGuiContent("Down"), buttonNames, buttonIds);
                            DrawEnumPopupWithNames(GetArrayElementAt(componentElementIdentifiers, 3), CreateGuiContent("Left"), buttonNames, buttonIds);
                            break;
                        case 8:
                            // Hat (8-way)
                            DrawEnumPopupWithNames(GetArrayElementAt(componentElementIdentifiers, 0), CreateGuiContent("Up"), buttonNames, buttonIds);
                            DrawEnumPopupWithNames(GetArrayElementAt(componentElementIdentifiers, 4), CreateGuiContent("Up-Right"), buttonNames, buttonIds);
                            DrawEnumPopupWithNames(GetArrayElementAt(componentElementIdentifiers, 1), CreateGuiContent("Right"), buttonNames, buttonIds);
                            DrawEnumPopupWithNames(GetArrayElementAt(componentElementIdentifiers, 5), CreateGuiContent("Down-Right"), buttonNames, buttonIds);
                            DrawEnumPopupWithNames(GetArrayElementAt(componentElementIdentifiers, 2), CreateGuiContent("Down"), buttonNames, buttonIds);
                            DrawEnumPopupWithNames(GetArrayElementAt(componentElementIdentifiers, 6), CreateGuiContent("Down-Left"), buttonNames, buttonIds);
                            DrawEnumPopupWithNames(GetArrayElementAt(componentElementIdentifiers, 3), CreateGuiContent("Left"), buttonNames, buttonIds);
                            DrawEnumPopupWithNames(GetArrayElementAt(componentElementIdentifiers, 7), CreateGuiContent("Up-Left"), buttonNames, buttonIds);
                            break;
                        default:
                            // Unsupported element count!
                            DrawContentLabel(CreateGuiContent(ConcatObjects("Unsupported element count! ", arraySize)), LabelStyle);
                            break;
                    }
                    break;
                }
            }
        }

        #endregion

        #region Variants

        /// <summary>
        /// Draws the variant buttons and then returns the selected variant property
        /// </summary>
        /// <param name="element">Element.</param>
        /// <param name="prop">The selected variant property.</param>
        private void DrawVariants(SerializedProperty element, out SerializedProperty prop) {
            AddSpace(10f);

            SerializedProperty variants = GetSerializedPropertyRelative(element, "variants");

            // Add Variant button
            BeginHorizontalGroup();
            if(DrawButton("Add Variant", new GUILayoutOption[] { ExpandWidthOption(false), MinWidthOption(120f) })) {
                AddArrayElement(variants);
            }

            int count = variants != null && IsArrayProperty(variants) ? GetArraySize(variants) : 0;

            // Index -1 is for the default profile.
            string[] names = new string[count + 1];
            names[0] = "Default";
            int i = 1;
            while(i < names.Length) {
                names[i] = "Variant " + i.ToString();
                i++;
            }

            selectedVariantIndex = GUILayout.SelectionGrid(selectedVariantIndex + 1, names, 8, new GUILayoutOption[] { GUILayout.ExpandWidth(false) }) - 1;
            EditorUtils.GUITools.DragFieldTools.EndHorizontal();

            if(selectedVariantIndex < 0) {
                prop = element;
            } else if(selectedVariantIndex >= count) {
                selectedVariantIndex = -1;
                prop = element;
            } else {
                prop = EditorUtils.SerializedObjectTools.GetSerializedPropertyRelative(element, "variants.Array.data[" + selectedVariantIndex.ToString() + "]");
            }

            GUILayout.Space(10f);

            var originalEnabled = GUI.enabled;
            if(selectedVariantIndex < 0) {
                GUI.enabled = false;
            }

            // Delete Variant button
            if(GUILayout.Button(new GUIContent("Delete " + names[selectedVariantIndex + 1]), new GUILayoutOption[] { GUILayout.ExpandWidth(false), GUILayout.MinWidth(120f) })) {
                if(EditorUtility.DisplayDialog("Delete " + names[selectedVariantIndex + 1] + "?", "Are you sure you want to delete " + names[selectedVariantIndex + 1] + "?", "Delete", "Cancel")) {
                    EditorUtils.SerializedObjectTools.DeleteArrayElement(variants, selectedVariantIndex);
                    selectedVariantIndex = -1;
                    prop = element;
                }
            }

            if(GUI.enabled != originalEnabled) {
                GUI.enabled = originalEnabled;
            }

            GUILayout.Space(15f);

            // Display description
            EditorUtils.GUITools.DrawTextField(EditorUtils.SerializedObjectTools.GetSerializedPropertyRelative(prop, "description"), new GUIContent("Description"), false, null, -1);

            GUILayout.Space(20f);
        }

        #endregion

        #region Page/Subpage Drawing

        private void DrawDirectInputPage(bool pageChanged, bool directInput) {
            subPageSet = directInputPageSet;

            string type = directInput ? "directInput" : "rawInput";

            DrawLabel(ConcatText(GetCurrentPage(mainPageSet), ":"), new GUILayoutOption[0]);

            SerializedProperty property;
            DrawVariants(GetCachedProperty(propertyCache, owner, type), out property);

            if(DrawPageGrid(subPageSet, 4)) {
                ResetPageScroll();
            }

            AddSpace(10f);

            var label = GetCurrentPage(subPageSet);
            if(AreEqualText(label, MatchingCriteriaLabel)) {
                DrawDirectInputMatchingCriteriaPage(property);
            } else if(AreEqualText(label, AxesLabel)) {
                DrawDirectInputAxesPage(property);
            } else if(AreEqualText(label, ButtonsLabel)) {
                DrawDirectInputButtonsPage(property);
            }
        }

        private void DrawDirectInputMatchingCriteriaPage(SerializedProperty property) {
            DrawLabel(ConcatText(GetCurrentPage(subPageSet), ":"), new GUILayoutOption[0]);

            BeginVerticalGroup(BoxStyle);
            DrawDirectInputMatchingCriteria(property);
            EndVerticalGroup();
        }

        private void DrawDirectInputAxesPage(SerializedProperty property) {
            DrawLabel(ConcatText(GetCurrentPage(subPageSet), ":"), new GUILayoutOption[0]);

            BeginVerticalGroup(BoxStyle);
            DrawDirectInputAxes(property);
            EndVerticalGroup();
        }

        private void DrawDirectInputButtonsPage(SerializedProperty property) {
            DrawLabel(ConcatText(GetCurrentPage(subPageSet), ":"), new GUILayoutOption[0]);

            BeginVerticalGroup(BoxStyle);
            DrawDirectInputButtons(property);
            EndVerticalGroup();
        }

        private void DrawDirectInputMatchingCriteria(SerializedProperty property) {
            property = GetSerializedPropertyRelative(property, "matchingCriteria");

            var disabled = GetSerializedPropertyRelative(property, "disabled");
            DrawToggleProperty(disabled, CreateGuiContentWithTooltip("Disable", "This controller definition for this platform will be ignored and never match any controllers."));
            if(GetBoolValue(disabled)) {
                ShowPlatformDisabledMessage();
                return;
            }

            DrawIntFieldProperty(GetSerializedPropertyRelative(property, "axisCount"), CreateGuiContent("Axis Count"), 0, MaxElementCount);
            DrawIntFieldProperty(GetSerializedPropertyRelative(property, "buttonCount"), CreateGuiContent("Button Count"), 0, MaxElementCount);
            DrawIntFieldProperty(GetSerializedPropertyRelative(property, "hatCount"), CreateGuiContent("Hat Count"), 0, MaxElementCount);

            DrawEnumPopupProperty(GetSerializedPropertyRelative(property, "deviceType"), CreateGuiContent("Device Type"), typeof(Platform.DeviceType));

            // Tag
            DrawTextFieldProperty(GetSerializedPropertyRelative(property, "tag"), CreateGuiContentWithTooltip("Tag", "This is for internal use only. Do not edit this field."), false, null, -1);

            // Name regex
            DrawToggleProperty(GetSerializedPropertyRelative(property, "productName_useRegex"), CreateGuiContentWithTooltip("Use Regex", "Match product names using Regex. Otherwise names are matched by case-insensitive string comparison."));

            // Name
            DrawArrayStackWithStrings(property, "productName", CreateGuiContent("Product Name"), "Name", DrawDirectInputArrayElement_ProductName_Delegate, ref pageScrollViews[nextPageScrollViewIndex], 200f, 800f, true, true);

            // Guid
            DrawArrayStackWithStrings(property, "productGUID", CreateGuiContent("Product GUID"), "Guid", DrawDirectInputArrayElement_ProductGuid_Delegate, ref pageScrollViews[nextPageScrollViewIndex], 200f, 800f, true, true);

            // Id
            DrawArrayStackWithStrings(property, "productId", CreateGuiContent("Product Id"), "Id", DrawDirectInputArrayElement_ProductId_Delegate, ref pageScrollViews[nextPageScrollViewIndex], 200f, 800f, true, true);
        }

        private void DrawDirectInputAxes(SerializedProperty property) {
            if(GetElementIdentifierCount(owner) == 0) {
                DrawInfoBox("You must create some Element Identifiers first.");
                return;
            }
            property = GetSerializedPropertyRelative(property, "elements");

            DrawArrayStackProperty(GetSerializedPropertyRelative(property, "axes"), CreateGuiContent(AxesLabel), "Axis", DrawDirectInputArrayElement_Axes_Delegate, ref pageScrollViews[nextPageScrollViewIndex], ListMinHeight, 800f, true, true);
        }

        private void DrawDirectInputButtons(SerializedProperty property) {
            if(GetElementIdentifierCount(owner) == 0) {
                DrawInfoBox("You must create some Element Identifiers first.");
                return;
            }
            property = GetSerializedPropertyRelative(property, "elements");

            DrawArrayStackProperty(GetSerializedPropertyRelative(property, "buttons"), CreateGuiContent(ButtonsLabel), "Button", DrawDirectInputArrayElement_Buttons_Delegate, ref pageScrollViews[nextPageScrollViewIndex], ListMinHeight, 800f, true, true);
        }

        #endregion

        #region Platform Matching Criteria Array Delegate Methods

        private void DrawDirectInputProductNameElement(SerializedProperty array, int index) {
            if(array == null) return;
            var element = GetArrayElementAtIndex(array, index);
            if(element == null) return;
            DrawTextFieldProperty(element, CreateGuiContent("Product Name"), false, null, -1);
        }

        private void DrawDirectInputProductGuidElement(SerializedProperty array, int index) {
            if(array == null) return;
            var element = GetArrayElementAtIndex(array, index);
            if(element == null) return;
            DrawTextFieldProperty(element, CreateGuiContent("Product Guid"), false, null, -1);
        }

        private void DrawDirectInputProductIdElement(SerializedProperty array, int index) {
            if(array == null) return;
            var element = GetArrayElementAtIndex(array, index);
            if(element == null) return;
            DrawIntFieldSimple(element, CreateGuiContent("Product Id"));
        }

        #endregion
    }
}
