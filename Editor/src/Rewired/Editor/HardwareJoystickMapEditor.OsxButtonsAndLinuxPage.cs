/*
 * Draws Unity editor UI for a hardware joystick map's serialized data: the editor for one OSX
 * button entry, cached delegates for the OSX list drawers, and the Linux platform page with its
 * matching-criteria, axes and buttons sub-pages. The Linux page first points subPageSet at the
 * Linux page set, then picks a variant and dispatches on the current sub-page name to one of three
 * page methods, each wrapping its content in a boxed vertical group. List drawing is done by
 * array-stack helpers that take a per-element callback with the array property and an index. Edits
 * go straight into SerializedProperty values, including array sizes typed into count fields.
 */
using Rewired;
using Rewired.Data.Mapping;
using Rewired.Editor.EditorUtils;
using UnityEditor;
using UnityEngine;

namespace Rewired.Editor
{
    public partial class HardwareJoystickMapEditor : EditorWindow
    {
        /// <summary>
        /// Draws the fields of the OSX buttons array element at index, returning without drawing
        /// anything if the array property or the element is missing. The source type chosen in the
        /// popup decides which fields appear: button indices, a stick axis with pole and dead zone,
        /// or a hat direction.
        /// </summary>
        void DrawOsxButtonElement(SerializedProperty prop, int index) {
            if (prop == null) return;
            var elementProp = GetArrayElementAtIndex(prop, index);
            if (elementProp == null) return;

            string[] elementIdentifierNames = null;
            int[] elementIdentifierIds = null;
            // If no mappable element identifiers exist, only the info box is drawn for this
            // element, so none of the fields below appear, not even the polling toggle.
            if (GetMappableElementIdentifierInfo(owner, ref elementIdentifierNames, ref elementIdentifierIds) == 0) {
                DrawInfoBox("No mappable Element Idenfiers found!");
                return;
            }
            DrawEnumPopupWithNames(FindRelativeProperty(elementProp, "elementIdentifier"), CreateGuiContent("Element Identifier"), elementIdentifierNames, elementIdentifierIds);

            // The switch below branches on the value the popup writes back through ref, so fields
            // for the newly chosen source type appear in the same draw pass.
            int sourceType = 0;
            DrawEnumPopupIndexed(FindRelativeProperty(elementProp, "sourceType"), CreateGuiContent("Source Type"), typeof(HardwareElementSourceTypeWithHat), ref sourceType);
            switch (sourceType) {
                case 0: {
                    // When the toggle is on, a list of required buttons replaces the single Source
                    // Button field; the hidden field keeps its stored value.
                    bool multiButtonSource = false;
                    DrawToggleWithOutput(FindRelativeProperty(elementProp, "requireMultipleButtons"), CreateGuiContentWithTooltip("Multiple Buttons", "This button requires multiple buttons be pressed to be activated."), ref multiButtonSource);
                    if (multiButtonSource) {
                        var requiredButtonsProp = FindRelativeProperty(elementProp, "requiredButtons");
                        int requiredButtonsListLength = GetArraySize(requiredButtonsProp);
                        // The array is resized as soon as a new length is typed. The loop below
                        // runs to the smaller of the old and new lengths, so added rows show up
                        // on the next repaint and removed ones are not looked up.
                        int requiredButtonsListNewLength = DrawIntValueField(CreateGuiContentWithTooltip("Required Buttons", "An array of source buttons required to activate this button corresponding to OSX button indices"), requiredButtonsListLength);
                        if (requiredButtonsListNewLength != requiredButtonsListLength) {
                            SetArraySize(requiredButtonsProp, requiredButtonsListNewLength);
                        }
                        for (int i = 0; i < requiredButtonsListLength && i < requiredButtonsListNewLength; i++) {
                            // Unity addresses array entries by the path "name.Array.data[i]"; for
                            // i = 2 this builds "requiredButtons.Array.data[2]". Each index is
                            // limited to 0 through 127.
                            GUITools.DrawIntField(FindRelativeProperty(elementProp, ConcatThreeObjects("requiredButtons.Array.data[", i, "]")), new GUIContent(i.ToString()), 0, 127);
                        }
                    } else {
                        GUITools.DrawIntField(elementProp.FindPropertyRelative("sourceButton"), new GUIContent("Source Button"), 0, 127);
                    }
                    bool ignoreIfButtonActive;
                    // The toggle's current state comes back through out and decides whether the
                    // ignore list is drawn.
                    GUITools.DrawToggle(elementProp.FindPropertyRelative("ignoreIfButtonsActive"), new GUIContent("Ignore If Buttons Active", "Ignore this button if any of the other buttons are active."), out ignoreIfButtonActive);
                    if (ignoreIfButtonActive) {
                        var ignoreIfButtonActiveButtonsProp = elementProp.FindPropertyRelative("ignoreIfButtonsActiveButtons");
                        int ignoreIfButtonActiveButtonsListLength = ignoreIfButtonActiveButtonsProp.arraySize;
                        int ignoreIfButtonActiveButtonsListNewLength = GUITools.DragFieldTools.IntField(new GUIContent("Ignore Buttons", "An array of source buttons, which if any are active, this button will be ignored. Buttons correspond to OSX button indices"), ignoreIfButtonActiveButtonsListLength);
                        if (ignoreIfButtonActiveButtonsListNewLength != ignoreIfButtonActiveButtonsListLength) {
                            SerializedObjectTools.SetArraySize(ignoreIfButtonActiveButtonsProp, ignoreIfButtonActiveButtonsListNewLength);
                        }
                        // As with the required buttons, this loop runs to the smaller length.
                        for (int i = 0; i < ignoreIfButtonActiveButtonsListLength && i < ignoreIfButtonActiveButtonsListNewLength; i++) {
                            // Entries use the same serialized path form and the same 0 to 127
                            // range as the required buttons.
                            GUITools.DrawIntField(elementProp.FindPropertyRelative("ignoreIfButtonsActiveButtons.Array.data[" + i + "]"), new GUIContent(i.ToString()), 0, 127);
                        }
                    }
                    break;
                }
                case 1: {
                    // Stick-axis source: the stick index here is limited to 0 through 4.
                    DrawIntFieldProperty(FindRelativeProperty(elementProp, "sourceStick"), CreateGuiContent("Source Stick"), 0, 4);
                    int sourceAxis = 0;
                    DrawEnumPopupIndexed(FindRelativeProperty(elementProp, "sourceAxis"), CreateGuiContent("Source Axis"), typeof(Rewired.Platforms.OSXAxis), ref sourceAxis);
                    // The raw axis index field, limited to 0 through 13, is shown only when the
                    // axis popup is set to Other.
                    if (sourceAxis == (int)Rewired.Platforms.OSXAxis.Other) {
                        DrawIntFieldProperty(FindRelativeProperty(elementProp, "sourceOtherAxis"), CreateGuiContent("Source Other Axis"), 0, 13);
                    }
                    DrawEnumPopupProperty(FindRelativeProperty(elementProp, "sourceAxisPole"), CreateGuiContent("Axis Pole"), typeof(Pole));
                    // The dead zone is limited to 0 through 1, matching the range given in its
                    // tooltip.
                    DrawFloatFieldProperty(FindRelativeProperty(elementProp, "axisDeadZone"), CreateGuiContentWithTooltip("Dead Zone", "If axis value is within the dead zone, it will not register a button press. Range: 0 - 1."), 0.0f, 1.0f);
                    break;
                }
                case 2: {
                    // Hat source: stick and hat indices are each limited to 0 through 3.
                    GUITools.DrawIntField(elementProp.FindPropertyRelative("sourceStick"), new GUIContent("Source Stick"), 0, 3);
                    GUITools.DrawIntField(elementProp.FindPropertyRelative("sourceHat"), new GUIContent("Source Hat"), 0, 3);
                    var sourceHatTypeProp = elementProp.FindPropertyRelative("sourceHatType");
                    // The block runs only when the hat-type popup call returns true. On a switch
                    // to four-way, a stored direction not found in fourWayHatDirectionValues is
                    // reset to 0 before the four-way popup below draws it.
                    if (GUITools.DrawEnumPopup(sourceHatTypeProp, new GUIContent("Hat Type"), typeof(HatType))) {
                        if (sourceHatTypeProp.intValue == (int)HatType.FourWay) {
                            // update four-way direction dropdown options
                            var sourceHatDirectionProp = elementProp.FindPropertyRelative("sourceHatDirection");
                            if (!Rewired.Utils.ArrayTools.Contains(fourWayHatDirectionValues, sourceHatDirectionProp.intValue)) {
                                SerializedObjectTools.SetSerializedProperty(sourceHatDirectionProp, 0);
                            }
                        }
                    }
                    // Four-way hats offer only the restricted direction names and values,
                    // eight-way hats the full HatDirection enum; any other hat type throws
                    // NotImplementedException, which stops the rest of this element from drawing.
                    if (sourceHatTypeProp.intValue == (int)HatType.FourWay) {
                        GUITools.DrawEnumPopup(elementProp.FindPropertyRelative("sourceHatDirection"), new GUIContent("Hat Direction"), fourWayHatDirectionNames, fourWayHatDirectionValues);
                    } else if (sourceHatTypeProp.intValue == (int)HatType.EightWay) {
                        GUITools.DrawEnumPopup(elementProp.FindPropertyRelative("sourceHatDirection"), new GUIContent("Hat Direction"), typeof(HatDirection));
                    } else {
                        throw new System.NotImplementedException();
                    }
                    break;
                }
                // Key and unknown source types only show a label, so no source fields can be
                // edited for them.
                case 3:
                    GUITools.DragFieldTools.Label("Key source not currently supported.");
                    break;
                default:
                    GUITools.DragFieldTools.Label("Source type not currently supported.");
                    break;
            }
            // Drawn after the switch, so every source type gets the polling toggle; the path
            // reaches into the nested buttonInfo object.
            GUITools.DrawToggle(elementProp.FindPropertyRelative("buttonInfo._excludeFromPolling"), new GUIContent("Exclude From Polling", "Excludes this button from polling. Enable this for buttons that do not return easily user-controller values such as multi-stage buttons or buttons that activate by touch and press."));
        }

        /// <summary>
        /// Each of these properties creates its Action on first access and stores it in the backing
        /// field, so later repaints hand the list drawers the same delegate instance rather than
        /// allocating a new one.
        /// </summary>
        System.Action<SerializedProperty, System.Int32> DrawOSXArrayElement_MatchingCriteria_Manufacturer_Delegate { get { if (_DrawOSXArrayElement_MatchingCriteria_Manufacturer_Delegate == null) _DrawOSXArrayElement_MatchingCriteria_Manufacturer_Delegate = new System.Action<SerializedProperty, System.Int32>(DrawOsxManufacturer); return _DrawOSXArrayElement_MatchingCriteria_Manufacturer_Delegate; } }

        System.Action<SerializedProperty, System.Int32> DrawOSXArrayElement_MatchingCriteria_ProductName_Delegate { get { if (_DrawOSXArrayElement_MatchingCriteria_ProductName_Delegate == null) _DrawOSXArrayElement_MatchingCriteria_ProductName_Delegate = new System.Action<SerializedProperty, System.Int32>(DrawOsxProductName); return _DrawOSXArrayElement_MatchingCriteria_ProductName_Delegate; } }

        System.Action<SerializedProperty, System.Int32> DrawOSXArrayElement_MatchingCriteria_ProductId_Delegate { get { if (_DrawOSXArrayElement_MatchingCriteria_ProductId_Delegate == null) _DrawOSXArrayElement_MatchingCriteria_ProductId_Delegate = new System.Action<SerializedProperty, System.Int32>(DrawOsxProductId); return _DrawOSXArrayElement_MatchingCriteria_ProductId_Delegate; } }

        System.Action<SerializedProperty, System.Int32> DrawOSXArrayElement_MatchingCriteria_VendorId_Delegate { get { if (_DrawOSXArrayElement_MatchingCriteria_VendorId_Delegate == null) _DrawOSXArrayElement_MatchingCriteria_VendorId_Delegate = new System.Action<SerializedProperty, System.Int32>(DrawOsxVendorId); return _DrawOSXArrayElement_MatchingCriteria_VendorId_Delegate; } }

        /// <summary>
        /// Exposes the OSX axis element drawer through the same lazily cached delegate pattern.
        /// </summary>
        System.Action<SerializedProperty, System.Int32> DrawOSXArrayElement_Axes_Delegate { get { if (_DrawOSXArrayElement_Axes_Delegate == null) _DrawOSXArrayElement_Axes_Delegate = new System.Action<SerializedProperty, System.Int32>(DrawOsxAxisElement); return _DrawOSXArrayElement_Axes_Delegate; } }

        /// <summary>
        /// Exposes DrawOsxButtonElement above as the per-element callback for the OSX buttons list.
        /// </summary>
        System.Action<SerializedProperty, System.Int32> DrawOSXArrayElement_Buttons_Delegate { get { if (_DrawOSXArrayElement_Buttons_Delegate == null) _DrawOSXArrayElement_Buttons_Delegate = new System.Action<SerializedProperty, System.Int32>(DrawOsxButtonElement); return _DrawOSXArrayElement_Buttons_Delegate; } }

        /// <summary>
        /// Must set subPageSet before anything reads it, because the page grid, GetCurrentPage and
        /// the three Linux page methods all read that field.
        /// </summary>
        void DrawLinuxPage(System.Boolean pageChanged) {
            subPageSet = linuxPageSet;
            string platformKey = "linux";
            // The heading is the current main page name followed by a colon.
            DrawLabel(ConcatText(GetCurrentPage(mainPageSet), ":"), new GUILayoutOption[0]);
            SerializedProperty variantProp;
            // DrawVariants works on the cached "linux" property of owner and returns the selected
            // variant, which all three sub-pages then edit.
            DrawVariants(GetCachedProperty(propertyCache, owner, platformKey), out variantProp);
            // The grid lays out the Linux sub-page buttons in 4 columns; when the call returns
            // true the page scroll position is reset.
            if (DrawPageGrid(subPageSet, 4)) {
                ResetPageScroll();
            }
            AddSpace(10f);
            string pageName = GetCurrentPage(subPageSet);
            // The first label that matches the current sub-page name draws its page and returns; a
            // name matching none of the three labels throws.
            if (AreEqualText(pageName, MatchingCriteriaLabel)) {
                // Matching Criteria page
                DrawLinuxMatchingCriteriaPage(variantProp);
                return;
            }
            if (AreEqualText(pageName, AxesLabel)) {
                // Axes page
                DrawLinuxAxesPage(variantProp);
                return;
            }
            if (AreEqualText(pageName, ButtonsLabel)) {
                // Buttons page
                DrawLinuxButtonsPage(variantProp);
                return;
            }
            throw CreateNotImplementedException();
        }

        /// <summary>
        /// Each Linux page method draws the sub-page heading and wraps its content between
        /// BeginVerticalGroup and EndVerticalGroup, which must stay paired for the layout to be
        /// valid.
        /// </summary>
        void DrawLinuxMatchingCriteriaPage(SerializedProperty prop) {
            DrawLabel(ConcatText(GetCurrentPage(subPageSet), ":"), new GUILayoutOption[0]);
            BeginVerticalGroup(BoxStyle);
            DrawLinuxMatchingCriteria(prop);
            EndVerticalGroup();
        }

        void DrawLinuxAxesPage(SerializedProperty prop) {
            DrawLabel(ConcatText(GetCurrentPage(subPageSet), ":"), new GUILayoutOption[0]);
            BeginVerticalGroup(BoxStyle);
            DrawLinuxAxes(prop);
            EndVerticalGroup();
        }

        void DrawLinuxButtonsPage(SerializedProperty prop) {
            DrawLabel(ConcatText(GetCurrentPage(subPageSet), ":"), new GUILayoutOption[0]);
            BeginVerticalGroup(BoxStyle);
            DrawLinuxButtons(prop);
            EndVerticalGroup();
        }

        /// <summary>
        /// Edits the matchingCriteria object of the given variant.
        /// </summary>
        void DrawLinuxMatchingCriteria(SerializedProperty prop) {
            // Matching criteria UI
            var criteriaProp = GetSerializedPropertyRelative(prop, "matchingCriteria");
            var disabledProp = GetSerializedPropertyRelative(criteriaProp, "disabled");
            DrawToggleProperty(disabledProp, CreateGuiContentWithTooltip("Disable", "This controller definition for this platform will be ignored and never match any controllers."));
            // When Disable is on, a message replaces all other criteria fields; the hidden counts
            // and name lists keep their stored values.
            if (GetBoolValue(disabledProp)) {
                ShowPlatformDisabledMessage();
                return;
            }
            // Each element count is limited to 0 through MaxElementCount.
            DrawIntFieldProperty(GetSerializedPropertyRelative(criteriaProp, "axisCount"), CreateGuiContent("Axis Count"), 0, MaxElementCount);
            DrawIntFieldProperty(GetSerializedPropertyRelative(criteriaProp, "buttonCount"), CreateGuiContent("Button Count"), 0, MaxElementCount);
            DrawIntFieldProperty(GetSerializedPropertyRelative(criteriaProp, "hatCount"), CreateGuiContent("Hat Count"), 0, MaxElementCount);

            AddSpace(15f);
            // Each name list is preceded by its own regex toggle, and each list is drawn as a
            // scrolling stack using the scroll state at pageScrollViews[nextPageScrollViewIndex].
            DrawToggleProperty(GetSerializedPropertyRelative(criteriaProp, "manufacturer_useRegex"), CreateGuiContentWithTooltip("Use Regex", "Match manufacturer using Regex. Otherwise names are matched by case-insensitive string comparison."));
            DrawArrayStackWithStrings(criteriaProp, "manufacturer", CreateGuiContent("Manufacturer"), "Manufacturer", DrawLinuxArrayElement_Manufacturer_Delegate, ref pageScrollViews[nextPageScrollViewIndex], 200f, 800f, true, true);

            AddSpace(15f);
            DrawToggleProperty(GetSerializedPropertyRelative(criteriaProp, "productName_useRegex"), CreateGuiContentWithTooltip("Use Regex", "Match product names using Regex. Otherwise names are matched by case-insensitive string comparison."));
            DrawArrayStackWithStrings(criteriaProp, "productName", CreateGuiContent("Product Name"), "Product Name", DrawLinuxArrayElement_ProductName_Delegate, ref pageScrollViews[nextPageScrollViewIndex], 200f, 800f, true, true);

            AddSpace(15f);
            DrawToggleProperty(GetSerializedPropertyRelative(criteriaProp, "systemName_useRegex"), CreateGuiContentWithTooltip("Use Regex", "Match systemName using Regex. Otherwise names are matched by case-insensitive string comparison."));
            DrawArrayStackWithStrings(criteriaProp, "systemName", CreateGuiContent("System Name"), "System Name", DrawLinuxArrayElement_SystemName_Delegate, ref pageScrollViews[nextPageScrollViewIndex], 200f, 800f, true, true);
            // Unlike the three name lists above, the product GUID list has no regex toggle.
            DrawArrayStackWithStrings(criteriaProp, "productGUID", CreateGuiContent("Product GUID"), "Guid", DrawLinuxArrayElement_ProductGuid_Delegate, ref pageScrollViews[nextPageScrollViewIndex], 200f, 800f, true, true);
        }

        void DrawLinuxAxes(SerializedProperty prop) {
            // Without any element identifiers the axis list is not drawn, since entries would have
            // nothing to map to.
            if (GetElementIdentifierCount(owner) == 0) {
                DrawInfoBox("You must create some Element Identifiers first.");
                return;
            }
            var elementArrayProp = GetSerializedPropertyRelative(prop, "elements");
            // Draws the variant's elements.axes array, one entry per call to the axes delegate.
            DrawArrayStackProperty(GetSerializedPropertyRelative(elementArrayProp, "axes"), CreateGuiContent(AxesLabel), "Axis", DrawLinuxArrayElement_Axes_Delegate, ref pageScrollViews[nextPageScrollViewIndex], ListMinHeight, 800f, true, true);
        }

        void DrawLinuxButtons(SerializedProperty prop) {
            // Same element identifier check as for axes.
            if (GetElementIdentifierCount(owner) == 0) {
                DrawInfoBox("You must create some Element Identifiers first.");
                return;
            }
            var elementArrayProp = GetSerializedPropertyRelative(prop, "elements");
            // Draws the variant's elements.buttons array, one entry per call to the buttons
            // delegate.
            DrawArrayStackProperty(GetSerializedPropertyRelative(elementArrayProp, "buttons"), CreateGuiContent(ButtonsLabel), "Button", DrawLinuxArrayElement_Buttons_Delegate, ref pageScrollViews[nextPageScrollViewIndex], ListMinHeight, 800f, true, true);
        }

        /// <summary>
        /// Per-element drawer for a string list: a null array property or element at index draws
        /// nothing, otherwise the entry is shown as a text field.
        /// </summary>
        void DrawLinuxManufacturerElement(SerializedProperty prop, int index) {
            if (prop == null) return;
            var elementProp = GetArrayElementAtIndex(prop, index);
            if (elementProp == null) return;
            DrawTextFieldProperty(elementProp, CreateGuiContent("Manufacturer"), false, null, -1);
        }

        void DrawLinuxProductNameElement(SerializedProperty prop, int index) {
            if (prop == null) return;
            var elementProp = GetArrayElementAtIndex(prop, index);
            if (elementProp == null) return;
            DrawTextFieldProperty(elementProp, CreateGuiContent("Product Name"), false, null, -1);
        }

        void DrawLinuxSystemNameElement(SerializedProperty prop, int index) {
            if (prop == null) return;
            var elementProp = GetArrayElementAtIndex(prop, index);
            if (elementProp == null) return;
            DrawTextFieldProperty(elementProp, CreateGuiContent("System Name"), false, null, -1);
        }

        void DrawLinuxProductGuidElement(SerializedProperty prop, int index) {
            // Folds the array null check and the element lookup into one expression; the result
            // matches the other element drawers.
            var elementProp = prop == null ? null : GetArrayElementAtIndex(prop, index);
            if (elementProp == null) return;
            DrawTextFieldProperty(elementProp, CreateGuiContent("Product Guid"), false, null, -1);
        }

        /// <summary>
        /// Draws the entry as a plain integer field, with no range limit, unlike the OSX button
        /// indices.
        /// </summary>
        void DrawLinuxProductIdElement(SerializedProperty prop, int index) {
            if (prop == null) return;
            var elementProp = GetArrayElementAtIndex(prop, index);
            if (elementProp == null) return;
            DrawIntFieldSimple(elementProp, CreateGuiContent("Product Id"));
        }
    }
}
