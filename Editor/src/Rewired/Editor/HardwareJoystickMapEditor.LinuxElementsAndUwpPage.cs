/*
 * Draws editor controls that edit a joystick hardware map's serialized data: one row per Linux
 * axis or button, and a Windows UWP page with matching-criteria, axes and buttons sub-pages. Each
 * row drawer takes a serialized array plus an index, resolves that one element, and draws field
 * controls that read and write its child properties, showing only the fields that apply to the
 * chosen source type. The row drawers are handed to list helpers as delegates, which are created
 * once and then reused from backing fields. The UWP page sets the shared subPageSet before any
 * sub-page reads it, and each list passes the scroll slot at nextPageScrollViewIndex by reference.
 */
namespace Rewired.Editor {
    using UnityEditor;
    using UnityEngine;
    
    
    public partial class HardwareJoystickMapEditor : UnityEditor.EditorWindow {
        
        /// <summary>
        /// Draws one Linux axis row. Without a serialized array or a resolvable element it draws
        /// nothing. The Source Type popup reports the chosen index through sourceType, and that
        /// value decides which group of fields follows in the same pass. For example, choosing
        /// index 2 draws the hat fields rather than the axis fields.
        /// </summary>
        private void DrawLinuxAxisElement(UnityEditor.SerializedProperty property, int index) {
            string[] names = null;
            int[] values = null;
            int sourceType = 0;
            if ((property == null)) {
                return;
            }
            UnityEditor.SerializedProperty element = GetArrayElementAtIndex(property, index);
            if ((element == null)) {
                return;
            }
            // The identifier lookup fills names and values by reference, and a zero result stops
            // the row at an info box. The identifier popup needs both arrays to build its choices.
            if ((GetMappableElementIdentifierInfo(this.owner, ref names, ref values) != 0)) {
                DrawEnumPopupWithNames(FindRelativeProperty(element, "elementIdentifier"), CreateGuiContent("Element Identifier"), names, values);
                DrawEnumPopupIndexed(FindRelativeProperty(element, "sourceType"), CreateGuiContentWithTooltip("Source Type", "The source hardware element type this axis is drawn from."), typeof(Rewired.Data.Mapping.HardwareElementSourceTypeWithHat), ref sourceType);
                // Source type 1 draws raw-axis fields: an axis index clamped to 0–55, a range,
                // inversion, and a dead zone clamped to 0–1.
                if ((sourceType == 1)) {
                    DrawIntFieldProperty(FindRelativeProperty(element, "sourceAxis"), CreateGuiContent("Source Axis"), 0, 55);
                    DrawEnumPopupProperty(FindRelativeProperty(element, "sourceAxisRange"), CreateGuiContent("Source Axis Range"), typeof(AxisRange));
                    DrawToggleProperty(FindRelativeProperty(element, "invert"), CreateGuiContent("Invert"));
                    DrawFloatFieldProperty(FindRelativeProperty(element, "axisDeadZone"), CreateGuiContent("Dead Zone"), 0f, 1f);
                    DrawToggleProperty(FindRelativeProperty(element, "calibrateAxis"), CreateGuiContentWithTooltip("Calibrate Axis", "Adjust min, max, and zero values."));
                    // The toggle's stored value is read back straight after it is drawn, so
                    // enabling calibration shows the zero, min and max fields in the same pass.
                    // Each of those fields is clamped to -1..1.
                    if (GetBoolValue(FindRelativeProperty(element, "calibrateAxis"))) {
                        DrawFloatFieldProperty(FindRelativeProperty(element, "axisZero"), CreateGuiContent("Axis Zero"), -1f, 1f);
                        DrawFloatFieldProperty(FindRelativeProperty(element, "axisMin"), CreateGuiContent("Axis Min"), -1f, 1f);
                        DrawFloatFieldProperty(FindRelativeProperty(element, "axisMax"), CreateGuiContent("Axis Max"), -1f, 1f);
                    }
                } else if ((sourceType == 0)) {
                    DrawIntFieldProperty(FindRelativeProperty(element, "sourceButton"), CreateGuiContent("Source Button"), 0, 255);
                    DrawEnumPopupProperty(FindRelativeProperty(element, "buttonAxisContribution"), CreateGuiContent("Axis Contribution"), typeof(Pole));
                } else if ((sourceType == 2)) {
                    DrawIntFieldProperty(FindRelativeProperty(element, "sourceHat"), CreateGuiContent("Source Hat"), 0, 3);
                    DrawEnumPopupProperty(FindRelativeProperty(element, "sourceHatDirection"), CreateGuiContent("Hat Direction"), typeof(Rewired.Data.Mapping.AxisDirection));
                    DrawEnumPopupProperty(FindRelativeProperty(element, "sourceHatRange"), CreateGuiContent("Hat Range"), typeof(AxisRange));
                    DrawToggleProperty(FindRelativeProperty(element, "invert"), CreateGuiContent("Invert"));
                } else if ((sourceType == 3)) {
                    DrawInfoBox("Key source not currently supported.");
                } else {
                    DrawInfoBox("Source type not currently supported.");
                }
                // The data format and polling fields are drawn after every branch, including the
                // unsupported key and unknown branches, so they can be edited for any source type.
                DrawEnumPopupProperty(FindRelativeProperty(element, "axisInfo._dataFormat"), CreateGuiContentWithTooltip("Axis Data Format", "The type of data this axis returns.\n\nAbsolute: Returns the current value of the axis every update. Most joysticks are Absolute.\nRelative: Returns change in axis value every update. Use this for axes that return delta values."), typeof(Rewired.Data.Mapping.AxisDataFormat));
                DrawToggleProperty(FindRelativeProperty(element, "axisInfo._excludeFromPolling"), CreateGuiContentWithTooltip("Exclude From Polling", "Excludes this axis from polling. Enable this for axes that do not return easily user-controller values such as axes used for gyroscopes and accelerometers."));
            } else {
                DrawInfoBox("No mappable Element Idenfiers found!");
            }
        }
        
        /// <summary>
        /// Draws one Linux button row. It follows the same null guards, identifier lookup and
        /// source-type dispatch as the axis row, but the fields differ. An axis source uses a pole
        /// and a dead zone, a button source can require several buttons, and a hat source depends
        /// on the hat type.
        /// </summary>
        private void DrawLinuxButtonElement(UnityEditor.SerializedProperty property, int index) {
            string[] names = null;
            int[] values = null;
            int sourceType = 0;
            bool requireMultipleButtons = false;
            if ((property == null)) {
                return;
            }
            UnityEditor.SerializedProperty element = GetArrayElementAtIndex(property, index);
            if ((element == null)) {
                return;
            }
            if ((GetMappableElementIdentifierInfo(this.owner, ref names, ref values) != 0)) {
                DrawEnumPopupWithNames(FindRelativeProperty(element, "elementIdentifier"), CreateGuiContent("Element Identifier"), names, values);
                DrawEnumPopupIndexed(FindRelativeProperty(element, "sourceType"), CreateGuiContent("Source Type"), typeof(Rewired.Data.Mapping.HardwareElementSourceTypeWithHat), ref sourceType);
                if ((sourceType == 1)) {
                    // For an axis source, the axis index is clamped to 0–55 and the dead zone to
                    // 0–1. Inside the dead zone no press registers.
                    DrawIntFieldProperty(FindRelativeProperty(element, "sourceAxis"), CreateGuiContent("Source Axis"), 0, 55);
                    DrawEnumPopupProperty(FindRelativeProperty(element, "sourceAxisPole"), CreateGuiContent("Axis Pole"), typeof(Pole));
                    DrawFloatFieldProperty(FindRelativeProperty(element, "axisDeadZone"), CreateGuiContentWithTooltip("Dead Zone", "If axis value is within the dead zone, it will not register a button press. Range: 0 - 1."), 0f, 1f);
                } else if ((sourceType == 0)) {
                    // The toggle writes the stored flag and also returns it in
                    // requireMultipleButtons. That returned value chooses between the
                    // required-buttons list and a single Source Button field.
                    DrawToggleWithOutput(FindRelativeProperty(element, "requireMultipleButtons"), CreateGuiContentWithTooltip("Multiple Buttons", "This button requires multiple buttons be pressed to be activated."), ref requireMultipleButtons);
                    if (requireMultipleButtons) {
                        UnityEditor.SerializedProperty requiredButtons = FindRelativeProperty(element, "requiredButtons");
                        // The size field shows the current count, and any new value resizes the
                        // serialized array. For example, changing 3 to 5 grows the array to 5 but
                        // draws only indices 0–2 in this pass.
                        int count = GetArraySize(requiredButtons);
                        int newCount = DrawIntValueField(CreateGuiContentWithTooltip("Required Buttons", "An array of source buttons required to activate this button corresponding to Linux button indices"), count);
                        if ((newCount != count)) {
                            SetArraySize(requiredButtons, newCount);
                        }
                        // The loop runs to the smaller of the old and new counts, so rows added this
                        // frame first appear on the next repaint, and removed ones are not asked
                        // for.
                        for (int i = 0; i < count && i < newCount; i++) {
                            // Each entry is found by its Array.data path and drawn with its index
                            // as the label, clamped to 0–255.
                            Rewired.Editor.EditorUtils.GUITools.DrawIntField(FindRelativeProperty(element, (("requiredButtons.Array.data[" + i) 
                                            + "]")), new UnityEngine.GUIContent(i.ToString()), 0, 255);
                        }
                    } else {
                        Rewired.Editor.EditorUtils.GUITools.DrawIntField(element.FindPropertyRelative("sourceButton"), new UnityEngine.GUIContent("Source Button"), 0, 255);
                    }
                    // The ignore list is offered for every button source, whether or not multiple
                    // buttons are required. It is drawn only while this flag, returned by the
                    // toggle, is set.
                    bool ignoreIfButtonsActive;
                    Rewired.Editor.EditorUtils.GUITools.DrawToggle(element.FindPropertyRelative("ignoreIfButtonsActive"), new UnityEngine.GUIContent("Ignore If Buttons Active", "Ignore this button if any of the other buttons are active."), out ignoreIfButtonsActive);
                    if (ignoreIfButtonsActive) {
                        UnityEditor.SerializedProperty ignoreButtons = element.FindPropertyRelative("ignoreIfButtonsActiveButtons");
                        // The size is read straight from arraySize and edited through an integer
                        // field, like the required-buttons list above. Entries are likewise
                        // clamped to 0–255.
                        int count = ignoreButtons.arraySize;
                        int newCount = Rewired.Editor.EditorUtils.GUITools.DragFieldTools.IntField(new UnityEngine.GUIContent("Ignore Buttons", "An array of source buttons, which if any are active, this button will be ignored. Buttons correspond to Linux button indices"), count);
                        if ((newCount != count)) {
                            Rewired.Editor.EditorUtils.SerializedObjectTools.SetArraySize(ignoreButtons, newCount);
                        }
                        // The loop runs to the smaller of the old and new sizes, as above.
                        for (int i = 0; i < count && i < newCount; i++) {
                            Rewired.Editor.EditorUtils.GUITools.DrawIntField(element.FindPropertyRelative((("ignoreIfButtonsActiveButtons.Array.data[" + i) 
                                            + "]")), new UnityEngine.GUIContent(i.ToString()), 0, 255);
                        }
                    }
                } else if ((sourceType == 2)) {
                    Rewired.Editor.EditorUtils.GUITools.DrawIntField(element.FindPropertyRelative("sourceHat"), new UnityEngine.GUIContent("Source Hat"), 0, 3);
                    UnityEditor.SerializedProperty hatType = element.FindPropertyRelative("sourceHatType");
                    // When the hat-type popup returns true and the type is now FourWay, a stored
                    // direction that is not one of fourWayHatDirectionValues is reset to 0. This
                    // keeps an eight-way-only direction from staying hidden under a four-way hat.
                    if (Rewired.Editor.EditorUtils.GUITools.DrawEnumPopup(hatType, new UnityEngine.GUIContent("Hat Type"), typeof(Rewired.Data.Mapping.HatType))) {
                        if ((hatType.intValue == (int)Rewired.Data.Mapping.HatType.FourWay)) {
                            UnityEditor.SerializedProperty hatDirection = element.FindPropertyRelative("sourceHatDirection");
                            if ((Rewired.Utils.ArrayTools.Contains(fourWayHatDirectionValues, hatDirection.intValue) == false)) {
                                Rewired.Editor.EditorUtils.SerializedObjectTools.SetSerializedProperty(hatDirection, 0);
                            }
                        }
                    }
                    // The direction popup matches the hat type: four-way uses the restricted name
                    // and value lists, and eight-way uses the full HatDirection enum. Any other
                    // stored type throws.
                    if ((hatType.intValue == (int)Rewired.Data.Mapping.HatType.FourWay)) {
                        Rewired.Editor.EditorUtils.GUITools.DrawEnumPopup(element.FindPropertyRelative("sourceHatDirection"), new UnityEngine.GUIContent("Hat Direction"), fourWayHatDirectionNames, fourWayHatDirectionValues);
                    } else if ((hatType.intValue == (int)Rewired.Data.Mapping.HatType.EightWay)) {
                        Rewired.Editor.EditorUtils.GUITools.DrawEnumPopup(element.FindPropertyRelative("sourceHatDirection"), new UnityEngine.GUIContent("Hat Direction"), typeof(Rewired.Data.Mapping.HatDirection));
                    } else {
                        throw CreateNotImplementedException();
                    }
                } else if ((sourceType == 3)) {
                    Rewired.Editor.EditorUtils.GUITools.DragFieldTools.Label("Key source not currently supported.");
                } else {
                    Rewired.Editor.EditorUtils.GUITools.DragFieldTools.Label("Source type not currently supported.");
                }
                // The polling exclusion is drawn after all source branches, so it appears for
                // unsupported source types too.
                Rewired.Editor.EditorUtils.GUITools.DrawToggle(element.FindPropertyRelative("buttonInfo._excludeFromPolling"), new UnityEngine.GUIContent("Exclude From Polling", "Excludes this button from polling. Enable this for buttons that do not return easily user-controller values such as multi-stage buttons or buttons that activate by touch and press."));
            } else {
                DrawInfoBox("No mappable Element Idenfiers found!");
            }
        }
        
        /// <summary>
        /// Each of these properties creates its Action on first access and keeps it in a backing
        /// field. Later repaints then pass the same delegate instance instead of converting the
        /// method group again on every call.
        /// </summary>
        private System.Action<UnityEditor.SerializedProperty, int> DrawLinuxArrayElement_Manufacturer_Delegate {
            get {
                if ((this._DrawLinuxArrayElement_Manufacturer_Delegate == null)) {
                    this._DrawLinuxArrayElement_Manufacturer_Delegate = new System.Action<UnityEditor.SerializedProperty, int>(this.DrawLinuxManufacturerElement);
                }
                return this._DrawLinuxArrayElement_Manufacturer_Delegate;
            }
        }
        
        private System.Action<UnityEditor.SerializedProperty, int> DrawLinuxArrayElement_ProductName_Delegate {
            get {
                if ((this._DrawLinuxArrayElement_ProductName_Delegate == null)) {
                    this._DrawLinuxArrayElement_ProductName_Delegate = new System.Action<UnityEditor.SerializedProperty, int>(this.DrawLinuxProductNameElement);
                }
                return this._DrawLinuxArrayElement_ProductName_Delegate;
            }
        }
        
        private System.Action<UnityEditor.SerializedProperty, int> DrawLinuxArrayElement_SystemName_Delegate {
            get {
                if ((this._DrawLinuxArrayElement_SystemName_Delegate == null)) {
                    this._DrawLinuxArrayElement_SystemName_Delegate = new System.Action<UnityEditor.SerializedProperty, int>(this.DrawLinuxSystemNameElement);
                }
                return this._DrawLinuxArrayElement_SystemName_Delegate;
            }
        }
        
        private System.Action<UnityEditor.SerializedProperty, int> DrawLinuxArrayElement_ProductGuid_Delegate {
            get {
                if ((this._DrawLinuxArrayElement_ProductGuid_Delegate == null)) {
                    this._DrawLinuxArrayElement_ProductGuid_Delegate = new System.Action<UnityEditor.SerializedProperty, int>(this.DrawLinuxProductGuidElement);
                }
                return this._DrawLinuxArrayElement_ProductGuid_Delegate;
            }
        }
        
        private System.Action<UnityEditor.SerializedProperty, int> DrawLinuxArrayElement_ProductId_Delegate {
            get {
                if ((this._DrawLinuxArrayElement_ProductId_Delegate == null)) {
                    this._DrawLinuxArrayElement_ProductId_Delegate = new System.Action<UnityEditor.SerializedProperty, int>(this.DrawLinuxProductIdElement);
                }
                return this._DrawLinuxArrayElement_ProductId_Delegate;
            }
        }
        
        /// <summary>
        /// Supplies the Linux axis row drawer as a reusable delegate for an array list helper.
        /// </summary>
        private System.Action<UnityEditor.SerializedProperty, int> DrawLinuxArrayElement_Axes_Delegate {
            get {
                if ((this._DrawLinuxArrayElement_Axes_Delegate == null)) {
                    this._DrawLinuxArrayElement_Axes_Delegate = new System.Action<UnityEditor.SerializedProperty, int>(this.DrawLinuxAxisElement);
                }
                return this._DrawLinuxArrayElement_Axes_Delegate;
            }
        }
        
        /// <summary>
        /// Supplies the Linux button row drawer as a reusable delegate for an array list helper.
        /// </summary>
        private System.Action<UnityEditor.SerializedProperty, int> DrawLinuxArrayElement_Buttons_Delegate {
            get {
                if ((this._DrawLinuxArrayElement_Buttons_Delegate == null)) {
                    this._DrawLinuxArrayElement_Buttons_Delegate = new System.Action<UnityEditor.SerializedProperty, int>(this.DrawLinuxButtonElement);
                }
                return this._DrawLinuxArrayElement_Buttons_Delegate;
            }
        }
        
        /// <summary>
        /// Draws the Windows UWP settings. The current sub-page picks one of three bodies: matching
        /// criteria, axes or buttons. Any other page name throws. The pageChanged parameter is not read
        /// here.
        /// </summary>
        private void DrawWindowsUWPPage(bool pageChanged) {
            UnityEditor.SerializedProperty platformProperty;
            string page;
            // subPageSet must point at the UWP page set before the grid or any sub-page calls
            // GetCurrentPage(subPageSet). Otherwise the headers and dispatch would read another
            // platform's set.
            subPageSet = windowsUWPPageSet;
            string platformName = "windowsUWP";
            DrawLabel(ConcatText(GetCurrentPage(mainPageSet), ":"), new UnityEngine.GUILayoutOption[0]);
            // The platform object comes from the property cache under "windowsUWP". DrawVariants
            // returns in platformProperty the property that the sub-pages then edit.
            DrawVariants(GetCachedProperty(propertyCache, this.owner, platformName), out platformProperty);
            // Picking a different sub-page in the grid resets the page scroll, so the new page is
            // not opened at the old page's offset.
            if (DrawPageGrid(subPageSet, 4)) {
                ResetPageScroll();
            }
            AddSpace(10f);
            // The current sub-page is read after the grid is drawn, so a click in this pass takes
            // effect at once. The name is matched against the three labels to choose the body.
            page = GetCurrentPage(subPageSet);
            if (AreEqualText(page, MatchingCriteriaLabel)) {
                DrawWindowsUWPMatchingCriteriaPage(platformProperty);
            } else if (AreEqualText(page, AxesLabel)) {
                DrawWindowsUWPAxesPage(platformProperty);
            } else if (AreEqualText(page, ButtonsLabel)) {
                DrawWindowsUWPButtonsPage(platformProperty);
            } else {
                throw CreateNotImplementedException();
            }
        }
        
        /// <summary>
        /// Each sub-page wrapper draws the current sub-page name followed by a colon, then draws
        /// its body inside a boxed vertical group. BeginVerticalGroup and EndVerticalGroup must
        /// stay paired around the body.
        /// </summary>
        private void DrawWindowsUWPMatchingCriteriaPage(UnityEditor.SerializedProperty property) {
            DrawLabel(ConcatText(GetCurrentPage(subPageSet), ":"), new UnityEngine.GUILayoutOption[0]);
            BeginVerticalGroup(BoxStyle);
            DrawWindowsUWPMatchingCriteria(property);
            EndVerticalGroup();
        }
        
        private void DrawWindowsUWPAxesPage(UnityEditor.SerializedProperty property) {
            DrawLabel(ConcatText(GetCurrentPage(subPageSet), ":"), new UnityEngine.GUILayoutOption[0]);
            BeginVerticalGroup(BoxStyle);
            DrawWindowsUWPAxes(property);
            EndVerticalGroup();
        }
        
        private void DrawWindowsUWPButtonsPage(UnityEditor.SerializedProperty property) {
            DrawLabel(ConcatText(GetCurrentPage(subPageSet), ":"), new UnityEngine.GUILayoutOption[0]);
            BeginVerticalGroup(BoxStyle);
            DrawWindowsUWPButtons(property);
            EndVerticalGroup();
        }
        
        /// <summary>
        /// Edits the matchingCriteria child of the platform property. When Disable is set, only the
        /// toggle and a disabled message are shown, and the counts and name lists are skipped.
        /// </summary>
        private void DrawWindowsUWPMatchingCriteria(UnityEditor.SerializedProperty property) {
            UnityEditor.SerializedProperty disabled;
            property = GetSerializedPropertyRelative(property, "matchingCriteria");
            disabled = GetSerializedPropertyRelative(property, "disabled");
            DrawToggleProperty(disabled, CreateGuiContentWithTooltip("Disable", "This controller definition for this platform will be ignored and never match any controllers."));
            // The flag is read after its toggle is drawn, so ticking Disable hides the rest of the
            // criteria in the same pass.
            if (GetBoolValue(disabled)) {
                ShowPlatformDisabledMessage();
                return;
            }
            // The axis, button and hat counts are each clamped to 0..MaxElementCount.
            DrawIntFieldProperty(GetSerializedPropertyRelative(property, "axisCount"), CreateGuiContent("Axis Count"), 0, MaxElementCount);
            DrawIntFieldProperty(GetSerializedPropertyRelative(property, "buttonCount"), CreateGuiContent("Button Count"), 0, MaxElementCount);
            DrawIntFieldProperty(GetSerializedPropertyRelative(property, "hatCount"), CreateGuiContent("Hat Count"), 0, MaxElementCount);
            AddSpace(15f);
            DrawToggleProperty(GetSerializedPropertyRelative(property, "manufacturer_useRegex"), CreateGuiContentWithTooltip("Use Regex", "Match manufacturer using Regex. Otherwise names are matched by case-insensitive string comparison."));
            // Manufacturer and product name each have a Use Regex toggle drawn above their list.
            // The GUID list has no such toggle. Each list passes
            // pageScrollViews[nextPageScrollViewIndex] by reference, so the helper can store that
            // list's scroll position.
            DrawArrayStackWithStrings(property, "manufacturer", CreateGuiContent("Manufacturer"), "Manufacturer", this.DrawWindowsUWPArrayElement_Manufacturer_Delegate, ref pageScrollViews[nextPageScrollViewIndex], 200f, 800f, true, true);
            AddSpace(15f);
            DrawToggleProperty(GetSerializedPropertyRelative(property, "productName_useRegex"), CreateGuiContentWithTooltip("Use Regex", "Match product names using Regex. Otherwise names are matched by case-insensitive string comparison."));
            DrawArrayStackWithStrings(property, "productName", CreateGuiContent("Product Name"), "Product Name", this.DrawWindowsUWPArrayElement_ProductName_Delegate, ref pageScrollViews[nextPageScrollViewIndex], 200f, 800f, true, true);
            DrawArrayStackWithStrings(property, "productGUID", CreateGuiContent("Product GUID"), "Guid", this.DrawWindowsUWPArrayElement_ProductGuid_Delegate, ref pageScrollViews[nextPageScrollViewIndex], 200f, 800f, true, true);
        }
        
        /// <summary>
        /// With no element identifiers defined on the owner, only an info box is drawn, and the
        /// axes list is not shown.
        /// </summary>
        private void DrawWindowsUWPAxes(UnityEditor.SerializedProperty property) {
            if ((GetElementIdentifierCount(this.owner) == 0)) {
                DrawInfoBox("You must create some Element Identifiers first.");
                return;
            }
            // The axes array sits under elements.axes. Its rows are drawn through the cached UWP
            // axis delegate, with ListMinHeight passed as the list height argument.
            property = GetSerializedPropertyRelative(property, "elements");
            DrawArrayStackProperty(GetSerializedPropertyRelative(property, "axes"), CreateGuiContent(AxesLabel), "Axis", this.DrawWindowsUWPArrayElement_Axes_Delegate, ref pageScrollViews[nextPageScrollViewIndex], ListMinHeight, 800f, true, true);
        }
        
        /// <summary>
        /// Works the same way as the axes page, but for elements.buttons, and it uses the same
        /// guard when no element identifiers exist.
        /// </summary>
        private void DrawWindowsUWPButtons(UnityEditor.SerializedProperty property) {
            if ((GetElementIdentifierCount(this.owner) == 0)) {
                DrawInfoBox("You must create some Element Identifiers first.");
                return;
            }
            property = GetSerializedPropertyRelative(property, "elements");
            DrawArrayStackProperty(GetSerializedPropertyRelative(property, "buttons"), CreateGuiContent(ButtonsLabel), "Button", this.DrawWindowsUWPArrayElement_Buttons_Delegate, ref pageScrollViews[nextPageScrollViewIndex], ListMinHeight, 800f, true, true);
        }
        
        /// <summary>
        /// Each UWP string-row drawer returns without drawing when the array or element is null.
        /// Otherwise it draws the element itself as one text field, labeled by the list it belongs
        /// to.
        /// </summary>
        private void DrawWindowsUWPManufacturerElement(UnityEditor.SerializedProperty property, int index) {
            if ((property == null)) {
                return;
            }
            UnityEditor.SerializedProperty element = GetArrayElementAtIndex(property, index);
            if ((element == null)) {
                return;
            }
            DrawTextFieldProperty(element, CreateGuiContent("Manufacturer"), false, null, -1);
        }
        
        /// <summary>
        /// Draws one product-name string from the UWP matching criteria, with the same null guards
        /// as the manufacturer row.
        /// </summary>
        private void DrawWindowsUWPProductNameElement(UnityEditor.SerializedProperty property, int index) {
            if ((property == null)) {
                return;
            }
            UnityEditor.SerializedProperty element = GetArrayElementAtIndex(property, index);
            if ((element == null)) {
                return;
            }
            DrawTextFieldProperty(element, CreateGuiContent("Product Name"), false, null, -1);
        }
        
        /// <summary>
        /// Draws one product GUID entry as a plain text field, with the same null guards as the
        /// other string rows.
        /// </summary>
        private void DrawWindowsUWPProductGuidElement(UnityEditor.SerializedProperty property, int index) {
            if ((property == null)) {
                return;
            }
            UnityEditor.SerializedProperty element = GetArrayElementAtIndex(property, index);
            if ((element == null)) {
                return;
            }
            DrawTextFieldProperty(element, CreateGuiContent("Product Guid"), false, null, -1);
        }
    }
}
