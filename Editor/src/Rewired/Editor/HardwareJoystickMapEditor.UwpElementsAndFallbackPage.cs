namespace Rewired.Editor {
    using UnityEngine;
    using UnityEditor;
    using System;
    using Rewired.Data.Mapping;
    using Rewired.Utils;

    using GUITools = Rewired.Editor.EditorUtils.GUITools;
    using SerializedObjectTools = Rewired.Editor.EditorUtils.SerializedObjectTools;

    public partial class HardwareJoystickMapEditor : EditorWindow {

        Action<SerializedProperty, int> DrawWindowsUWPArrayElement_Manufacturer_Delegate { get { if(_DrawWindowsUWPArrayElement_Manufacturer_Delegate == null) _DrawWindowsUWPArrayElement_Manufacturer_Delegate = DrawWindowsUWPManufacturerElement; return _DrawWindowsUWPArrayElement_Manufacturer_Delegate; } }
        Action<SerializedProperty, int> DrawWindowsUWPArrayElement_ProductName_Delegate { get { if(_DrawWindowsUWPArrayElement_ProductName_Delegate == null) _DrawWindowsUWPArrayElement_ProductName_Delegate = DrawWindowsUWPProductNameElement; return _DrawWindowsUWPArrayElement_ProductName_Delegate; } }
        Action<SerializedProperty, int> DrawWindowsUWPArrayElement_ProductGuid_Delegate { get { if(_DrawWindowsUWPArrayElement_ProductGuid_Delegate == null) _DrawWindowsUWPArrayElement_ProductGuid_Delegate = DrawWindowsUWPProductGuidElement; return _DrawWindowsUWPArrayElement_ProductGuid_Delegate; } }
        Action<SerializedProperty, int> DrawWindowsUWPArrayElement_ProductId_Delegate { get { if(_DrawWindowsUWPArrayElement_ProductId_Delegate == null) _DrawWindowsUWPArrayElement_ProductId_Delegate = DrawWindowsUWPProductIdElement; return _DrawWindowsUWPArrayElement_ProductId_Delegate; } }
        Action<SerializedProperty, int> DrawWindowsUWPArrayElement_Axes_Delegate { get { if(_DrawWindowsUWPArrayElement_Axes_Delegate == null) _DrawWindowsUWPArrayElement_Axes_Delegate = DrawWindowsUWPAxisElement; return _DrawWindowsUWPArrayElement_Axes_Delegate; } }
        Action<SerializedProperty, int> DrawWindowsUWPArrayElement_Buttons_Delegate { get { if(_DrawWindowsUWPArrayElement_Buttons_Delegate == null) _DrawWindowsUWPArrayElement_Buttons_Delegate = DrawWindowsUWPButtonElement; return _DrawWindowsUWPArrayElement_Buttons_Delegate; } }

        void DrawWindowsUWPProductIdElement(SerializedProperty property, int index) {
            if(property == null) return;
            SerializedProperty element = GetArrayElementAtIndex(property, index);
            if(element == null) return;
            DrawIntFieldSimple(element, CreateGuiContent("Product Id"));
        }

        void DrawWindowsUWPAxisElement(SerializedProperty property, int index) {
            if(property == null) return;
            SerializedProperty element = GetArrayElementAtIndex(property, index);
            if(element == null) return;

            string[] identifierNames = null;
            int[] identifierValues = null;
            if(GetMappableElementIdentifierInfo(owner, ref identifierNames, ref identifierValues) == 0) {
                DrawInfoBox("No mappable Element Idenfiers found!");
                return;
            }

            // Element Identifier
            DrawEnumPopupWithNames(FindRelativeProperty(element, "elementIdentifier"), CreateGuiContent("Element Identifier"), identifierNames, identifierValues);

            // Source Type
            int sourceType = 0;
            DrawEnumPopupIndexed(FindRelativeProperty(element, "sourceType"), CreateGuiContentWithTooltip("Source Type", "The source hardware element type this axis is drawn from."), typeof(HardwareElementSourceTypeWithHat), ref sourceType);
            switch(sourceType) {
                case (int)HardwareElementSourceTypeWithHat.Button:
                    DrawIntFieldProperty(FindRelativeProperty(element, "sourceButton"), CreateGuiContent("Source Button"), 0, 255);
                    DrawEnumPopupProperty(FindRelativeProperty(element, "buttonAxisContribution"), CreateGuiContent("Axis Contribution"), typeof(Pole));
                    break;
                case (int)HardwareElementSourceTypeWithHat.Axis:
                    DrawIntFieldProperty(FindRelativeProperty(element, "sourceAxis"), CreateGuiContent("Source Axis"), 0, 55);
                    DrawEnumPopupProperty(FindRelativeProperty(element, "sourceAxisRange"), CreateGuiContent("Source Axis Range"), typeof(AxisRange));
                    DrawToggleProperty(FindRelativeProperty(element, "invert"), CreateGuiContent("Invert"));
                    DrawFloatFieldProperty(FindRelativeProperty(element, "axisDeadZone"), CreateGuiContent("Dead Zone"), 0f, 1f);
                    DrawToggleProperty(FindRelativeProperty(element, "calibrateAxis"), CreateGuiContentWithTooltip("Calibrate Axis", "Adjust min, max, and zero values."));
                    if(GetBoolValue(FindRelativeProperty(element, "calibrateAxis"))) {
                        // Calibration info
                        DrawFloatFieldProperty(FindRelativeProperty(element, "axisZero"), CreateGuiContent("Axis Zero"), -1f, 1f);
                        DrawFloatFieldProperty(FindRelativeProperty(element, "axisMin"), CreateGuiContent("Axis Min"), -1f, 1f);
                        DrawFloatFieldProperty(FindRelativeProperty(element, "axisMax"), CreateGuiContent("Axis Max"), -1f, 1f);
                    }
                    break;
                case (int)HardwareElementSourceTypeWithHat.Hat:
                    DrawIntFieldProperty(FindRelativeProperty(element, "sourceHat"), CreateGuiContent("Source Hat"), 0, 3);
                    DrawEnumPopupProperty(FindRelativeProperty(element, "sourceHatDirection"), CreateGuiContent("Hat Direction"), typeof(AxisDirection));
                    DrawEnumPopupProperty(FindRelativeProperty(element, "sourceHatRange"), CreateGuiContent("Hat Range"), typeof(AxisRange));
                    DrawToggleProperty(FindRelativeProperty(element, "invert"), CreateGuiContent("Invert"));
                    break;
                case (int)HardwareElementSourceTypeWithHat.Key:
                    DrawInfoBox("Key source not currently supported.");
                    break;
                default:
                    DrawInfoBox("Source type not currently supported.");
                    break;
            }

            DrawEnumPopupProperty(FindRelativeProperty(element, "axisInfo._dataFormat"), CreateGuiContentWithTooltip("Axis Data Format", "The type of data this axis returns.\n\nAbsolute: Returns the current value of the axis every update. Most joysticks are Absolute.\nRelative: Returns change in axis value every update. Use this for axes that return delta values."), typeof(AxisDataFormat));
            DrawToggleProperty(FindRelativeProperty(element, "axisInfo._excludeFromPolling"), CreateGuiContentWithTooltip("Exclude From Polling", "Excludes this axis from polling. Enable this for axes that do not return easily user-controller values such as axes used for gyroscopes and accelerometers."));
        }

        void DrawWindowsUWPButtonElement(SerializedProperty property, int index) {
            if(property == null) return;
            SerializedProperty element = GetArrayElementAtIndex(property, index);
            if(element == null) return;

            string[] identifierNames = null;
            int[] identifierValues = null;
            if(GetMappableElementIdentifierInfo(owner, ref identifierNames, ref identifierValues) == 0) {
                DrawInfoBox("No mappable Element Idenfiers found!");
                return;
            }

            // Element Identifier
            DrawEnumPopupWithNames(FindRelativeProperty(element, "elementIdentifier"), CreateGuiContent("Element Identifier"), identifierNames, identifierValues);

            // Source Type
            int sourceType = 0;
            DrawEnumPopupIndexed(FindRelativeProperty(element, "sourceType"), CreateGuiContent("Source Type"), typeof(HardwareElementSourceTypeWithHat), ref sourceType);
            switch(sourceType) {
                case (int)HardwareElementSourceTypeWithHat.Button:
                    bool requireMultipleButtons = false;
                    DrawToggleWithOutput(FindRelativeProperty(element, "requireMultipleButtons"), CreateGuiContentWithTooltip("Multiple Buttons", "This button requires multiple buttons be pressed to be activated."), ref requireMultipleButtons);
                    if(requireMultipleButtons) {
                        // Required Buttons
                        SerializedProperty requiredButtonsArray = FindRelativeProperty(element, "requiredButtons");
                        int requiredButtonsArraySize = GetArraySize(requiredButtonsArray);
                        int newRequiredButtonsArraySize = DrawIntValueField(CreateGuiContentWithTooltip("Required Buttons", "An array of source buttons required to activate this button corresponding to WindowsUWP button indices"), requiredButtonsArraySize);
                        if(newRequiredButtonsArraySize != requiredButtonsArraySize) SetArraySize(requiredButtonsArray, newRequiredButtonsArraySize);
                        for(int i = 0; i < Math.Min(requiredButtonsArraySize, newRequiredButtonsArraySize); i++) {
                            GUITools.DrawIntField(FindRelativeProperty(element, "requiredButtons.Array.data[" + i + "]"), new GUIContent(i.ToString()), 0, 255);
                        }
                    } else {
                        GUITools.DrawIntField(element.FindPropertyRelative("sourceButton"), new GUIContent("Source Button"), 0, 255);
                    }

                    // Ignore If Buttons Active
                    bool ignoreIfButtonsActive;
                    GUITools.DrawToggle(element.FindPropertyRelative("ignoreIfButtonsActive"), new GUIContent("Ignore If Buttons Active", "Ignore this button if any of the other buttons are active."), out ignoreIfButtonsActive);
                    if(ignoreIfButtonsActive) {
                        SerializedProperty ignoreIfButtonsActiveArray = element.FindPropertyRelative("ignoreIfButtonsActiveButtons");
                        int ignoreIfButtonsActiveArraySize = ignoreIfButtonsActiveArray.arraySize;
                        int newIgnoreIfButtonsActiveArraySize = GUITools.DragFieldTools.IntField(new GUIContent("Ignore Buttons", "An array of source buttons, which if any are active, this button will be ignored. Buttons correspond to WindowsUWP button indices"), ignoreIfButtonsActiveArraySize);
                        if(newIgnoreIfButtonsActiveArraySize != ignoreIfButtonsActiveArraySize) SerializedObjectTools.SetArraySize(ignoreIfButtonsActiveArray, newIgnoreIfButtonsActiveArraySize);
                        for(int i = 0; i < Math.Min(ignoreIfButtonsActiveArraySize, newIgnoreIfButtonsActiveArraySize); i++) {
                            GUITools.DrawIntField(element.FindPropertyRelative("ignoreIfButtonsActiveButtons.Array.data[" + i + "]"), new GUIContent(i.ToString()), 0, 255);
                        }
                    }
                    break;
                case (int)HardwareElementSourceTypeWithHat.Axis:
                    DrawIntFieldProperty(FindRelativeProperty(element, "sourceAxis"), CreateGuiContent("Source Axis"), 0, 55);
                    DrawEnumPopupProperty(FindRelativeProperty(element, "sourceAxisPole"), CreateGuiContent("Axis Pole"), typeof(Pole));
                    DrawFloatFieldProperty(FindRelativeProperty(element, "axisDeadZone"), CreateGuiContentWithTooltip("Dead Zone", "If axis value is within the dead zone, it will not register a button press. Range: 0 - 1."), 0f, 1f);
                    break;
                case (int)HardwareElementSourceTypeWithHat.Hat:
                    GUITools.DrawIntField(element.FindPropertyRelative("sourceHat"), new GUIContent("Source Hat"), 0, 3);
                    SerializedProperty hatType = element.FindPropertyRelative("sourceHatType");
                    if(GUITools.DrawEnumPopup(hatType, new GUIContent("Hat Type"), typeof(HatType))) {
                        if(hatType.intValue == (int)HatType.FourWay) {
                            SerializedProperty hatDirProp = element.FindPropertyRelative("sourceHatDirection");
                            if(!ArrayTools.Contains<int>(fourWayHatDirectionValues, hatDirProp.intValue)) SerializedObjectTools.SetSerializedProperty(hatDirProp, 0);
                        }
                    }
                    if(hatType.intValue == (int)HatType.FourWay) {
                        GUITools.DrawEnumPopup(
                            element.FindPropertyRelative("sourceHatDirection"),
                            new GUIContent("Hat Direction"),
                            fourWayHatDirectionNames,
                            fourWayHatDirectionValues
                        );
                    } else if(hatType.intValue == (int)HatType.EightWay) {
                        GUITools.DrawEnumPopup(
                            element.FindPropertyRelative("sourceHatDirection"),
                            new GUIContent("Hat Direction"),
                            typeof(HatDirection)
                        );
                    }
                    break;
                case (int)HardwareElementSourceTypeWithHat.Key:
                    GUITools.DragFieldTools.Label("Key source not currently supported.");
                    break;
                default:
                    GUITools.DragFieldTools.Label("Source type not currently supported.");
                    break;
            }

            GUITools.DrawToggle(element.FindPropertyRelative("buttonInfo._excludeFromPolling"), new GUIContent("Exclude From Polling", "Excludes this button from polling. Enable this for buttons that do not return easily user-controller values such as multi-stage buttons or buttons that activate by touch and press."));
        }

        void DrawFallbackPage(bool pageChanged, string propertyPath) {
            subPageSet = fallbackPageSet;
            DrawLabel(ConcatText(GetCurrentPage(mainPageSet), ":"), new GUILayoutOption[0]);
            SerializedProperty property;
            DrawVariants(GetCachedProperty(propertyCache, owner, propertyPath), out property);
            if(DrawPageGrid(subPageSet, 4)) ResetPageScroll();
            AddSpace(10f);
            string activePage = GetCurrentPage(subPageSet);
            if(AreEqualText(activePage, MatchingCriteriaLabel)) {
                DrawFallbackMatchingCriteriaPage(property);
            } else if(AreEqualText(activePage, AxesLabel)) {
                DrawFallbackAxesPage(property);
            } else if(AreEqualText(activePage, ButtonsLabel)) {
                DrawFallbackButtonsPage(property);
            }
        }

        void DrawFallbackMatchingCriteriaPage(SerializedProperty property) {
            DrawLabel(ConcatText(GetCurrentPage(subPageSet), ":"), new GUILayoutOption[0]);
            BeginVerticalGroup(BoxStyle);
            DrawFallbackMatchingCriteria(property);
            EndVerticalGroup();
        }

        void DrawFallbackAxesPage(SerializedProperty property) {
            DrawLabel(ConcatText(GetCurrentPage(subPageSet), ":"), new GUILayoutOption[0]);
            BeginVerticalGroup(BoxStyle);
            DrawFallbackAxes(property);
            EndVerticalGroup();
        }

        void DrawFallbackButtonsPage(SerializedProperty property) {
            DrawLabel(ConcatText(GetCurrentPage(subPageSet), ":"), new GUILayoutOption[0]);
            BeginVerticalGroup(BoxStyle);
            DrawFallbackButtons(property);
            EndVerticalGroup();
        }

        void DrawFallbackMatchingCriteria(SerializedProperty property) {
            property = GetSerializedPropertyRelative(property, "matchingCriteria");
            SerializedProperty disabledProp = GetSerializedPropertyRelative(property, "disabled");
            DrawToggleProperty(disabledProp, CreateGuiContentWithTooltip("Disable", "This controller definition for this platform will be ignored and never match any controllers."));
            if(GetBoolValue(disabledProp)) {
                ShowPlatformDisabledMessage();
                return;
            }

            DrawToggleProperty(GetSerializedPropertyRelative(property, "alwaysMatch"), CreateGuiContentWithTooltip("Always Match", "Always match on this platform regardless of other matching criteria except Unity Version matching. Use this with caution!"));

            SerializedProperty matchUnityVersionProp = GetSerializedPropertyRelative(property, "matchUnityVersion");
            DrawToggleProperty(matchUnityVersionProp, CreateGuiContentWithTooltip("Match Unity Version", "Match to a specific version or a range of Unity versions."));
            if(GetBoolValue(matchUnityVersionProp)) {

                // Minimum Version
                DrawTextFieldProperty(GetSerializedPropertyRelative(property, "matchUnityVersion_min"), CreateGuiContentWithTooltip("Minimum Version", "The minimum Unity version required to match. To cover an entire major version, use 5x or 5.x, otherwise string must be formatted the same as returned by Application.unityVersion. See Unity documentation for details. Leave blank for no minimum."), false, null, -1);

                // Maximum Version
                DrawTextFieldProperty(GetSerializedPropertyRelative(property, "matchUnityVersion_max"), CreateGuiContentWithTooltip("Maximum Version", "The maximum Unity version required to match. To cover an entire major version, use 5x or 5.x, otherwise string must be formatted the same as returned by Application.unityVersion. See Unity documentation for details. Leave blank for no maximum."), false, null, -1);
            }

            DrawTextFieldProperty(GetSerializedPropertyRelative(property, "tag"), CreateGuiContentWithTooltip("Tag", "This is for internal use only. Do not edit this field."), false, null, -1);

            DrawToggleProperty(GetSerializedPropertyRelative(property, "productName_useRegex"), CreateGuiContentWithTooltip("Use Regex", "Match product names using Regex. Otherwise names are matched by case-insensitive string comparison."));

            // ProductName
            DrawArrayStackWithStrings(property, "productName", CreateGuiContent("Product Name"), "Product Name", DrawFallbackArrayElement_MatchingCriteria_ProductName_Delegate, ref pageScrollViews[nextPageScrollViewIndex], 200f, 800f, true, true);
        }

        void DrawFallbackAxes(SerializedProperty property) {
            if(GetElementIdentifierCount(owner) == 0) {
                DrawInfoBox("You must create some Element Identifiers first.");
                return;
            }
            property = GetSerializedPropertyRelative(property, "elements");
            DrawArrayStackProperty(GetSerializedPropertyRelative(property, "axes"), CreateGuiContent(AxesLabel), "Axis", DrawFallbackArrayElement_Axes_Delegate, ref pageScrollViews[nextPageScrollViewIndex], ListMinHeight, 800f, true, true);
        }

        void DrawFallbackButtons(SerializedProperty property) {
            if(GetElementIdentifierCount(owner) == 0) {
                DrawInfoBox("You must create some Element Identifiers first.");
                return;
            }
            property = GetSerializedPropertyRelative(property, "elements");
            DrawArrayStackProperty(GetSerializedPropertyRelative(property, "buttons"), CreateGuiContent(ButtonsLabel), "Button", DrawFallbackArrayElement_Buttons_Delegate, ref pageScrollViews[nextPageScrollViewIndex], ListMinHeight, 800f, true, true);
        }

        void DrawFallbackProductNameElement(SerializedProperty property, int index) {
            if(property == null) return;
            SerializedProperty element = GetArrayElementAtIndex(property, index);
            if(element == null) return;
            DrawTextFieldProperty(element, CreateGuiContent("Product Name"), false, null, -1);
        }
    }
}
