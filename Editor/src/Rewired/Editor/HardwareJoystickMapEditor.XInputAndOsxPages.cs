/*
 * Draws the XInput and OSX platform sections of a Unity editor window for hardware joystick maps,
 * binding each control to a field of a SerializedProperty tree. DrawOsxPage sets the sub page set
 * to the OSX pages, resolves the platform property through DrawVariants, then sends control to one
 * of three pages, each of which wraps its content in a boxed vertical group. Element lists are
 * drawn by array stack helpers that are handed per-element callbacks taking the array property and
 * an index; the XInput callbacks are cached delegates. Each element drawer skips null input,
 * requires mappable element identifiers, then switches on the chosen source type index to decide
 * which fields to show. Where a platform's Disable toggle is on, the rest of its matching criteria
 * is not drawn.
 */
using System;
using Rewired.Data.Mapping;
using Rewired.Platforms;

namespace Rewired.Editor {

    /// <summary>
    /// Editor window for editing joystick maps.
    /// </summary>
    public partial class HardwareJoystickMapEditor : UnityEditor.EditorWindow {

        /// <summary>
        /// Draws the XInput matching criteria: the Disable toggle first, then the Sub Type list,
        /// which DrawXInputSubType draws one element at a time.
        /// </summary>
        private void DrawXInputMatchingCriteria(UnityEditor.SerializedProperty platformProp) {
            // Matching Criteria

            UnityEditor.SerializedProperty matchingCriteriaProp = this.GetSerializedPropertyRelative(platformProp, "matchingCriteria");
            {
                // The toggle is drawn before its value is read, so a click shows its effect in the
                // same GUI pass. When disabled, the method returns early and the Sub Type list is
                // not drawn at all.
                UnityEditor.SerializedProperty disabledProp = this.GetSerializedPropertyRelative(matchingCriteriaProp, "disabled");
                this.DrawToggleProperty(disabledProp, this.CreateGuiContentWithTooltip("Disable", "This controller definition for this platform will be ignored and never match any controllers."));
                if(this.GetBoolValue(disabledProp)) {
                    this.ShowPlatformDisabledMessage();
                    return;
                }
            }
            // The scroll view slot is passed by ref, so the array stack helper can keep its scroll
            // position in pageScrollViews between GUI passes. Unlike DrawXInputAxes and
            // DrawXInputButtons, this list passes 200f rather than ListMinHeight.
            this.DrawArrayStackProperty(this.GetSerializedPropertyRelative(matchingCriteriaProp, "subType"), this.CreateGuiContent("Sub Type"), "Sub Type", this.DrawXInputArrayElement_MatchingCriteria_SubType_Delegate, ref this.pageScrollViews[this.nextPageScrollViewIndex], 200f, 800f, true, true);
        }

        /// <summary>
        /// Despite its name, elementsProp is the platform property; it is replaced by its
        /// "elements" child before the axes array is looked up.
        /// </summary>
        private void DrawXInputAxes(UnityEditor.SerializedProperty elementsProp) {
            // With no element identifiers defined, the method shows a notice and draws no axis
            // list.
            if(this.GetElementIdentifierCount(this.owner) == 0) {
                this.DrawInfoBox("You must create some Element Identifiers first.");
                return;
            }

            // Reassigning the parameter means the "axes" lookup below is relative to the
            // "elements" child, not to the platform property.
            elementsProp = this.GetSerializedPropertyRelative(elementsProp, "elements");

            // Axes
            UnityEditor.SerializedProperty axesProp = this.GetSerializedPropertyRelative(elementsProp, "axes");
            // Each axis in the list is drawn by DrawXInputAxisElement through the cached delegate.
            this.DrawArrayStackProperty(axesProp, this.CreateGuiContent(AxesLabel), "Axis", this.DrawXInputArrayElement_Axes_Delegate, ref this.pageScrollViews[this.nextPageScrollViewIndex], ListMinHeight, 800f, true, true);
        }

        /// <summary>
        /// Same shape as DrawXInputAxes, but draws the "buttons" array with DrawXInputButtonElement
        /// as the per-element callback.
        /// </summary>
        private void DrawXInputButtons(UnityEditor.SerializedProperty elementsProp) {
            if(this.GetElementIdentifierCount(this.owner) == 0) {
                this.DrawInfoBox("You must create some Element Identifiers first.");
                return;
            }

            elementsProp = this.GetSerializedPropertyRelative(elementsProp, "elements");

            // Buttons
            UnityEditor.SerializedProperty buttonsProp = this.GetSerializedPropertyRelative(elementsProp, "buttons");
            this.DrawArrayStackProperty(buttonsProp, this.CreateGuiContent(ButtonsLabel), "Button", this.DrawXInputArrayElement_Buttons_Delegate, ref this.pageScrollViews[this.nextPageScrollViewIndex], ListMinHeight, 800f, true, true);
        }

        /// <summary>
        /// Per-element callback for the Sub Type list. It returns silently when the array or the
        /// element at index is null, otherwise it shows a popup of Platform_XInput_Base.SubType.
        /// </summary>
        private void DrawXInputSubType(UnityEditor.SerializedProperty arrayProp, int index) {
            if(arrayProp == null) return;

            UnityEditor.SerializedProperty elementProp = this.GetArrayElementAtIndex(arrayProp, index);
            if(elementProp == null) return;
            
            this.DrawEnumPopupProperty(elementProp, this.CreateGuiContent("Sub Type"), typeof(HardwareJoystickMap.Platform_XInput_Base.SubType));
        }

        /// <summary>
        /// Per-element callback for the XInput axes list. Fields are drawn in three stages: the
        /// element identifier, then the fields for the chosen source type, then the axis info
        /// fields, which are shown whatever the source type.
        /// </summary>
        private void DrawXInputAxisElement(UnityEditor.SerializedProperty arrayProp, int index) {
            if(arrayProp == null) return;

            UnityEditor.SerializedProperty elementProp = this.GetArrayElementAtIndex(arrayProp, index);
            if(elementProp == null) return;

            string[] axisOrButtonElementIdentifierNames = null;
            int[] axisOrButtonElementIdentifierIds = null;
            // GetMappableElementIdentifierInfo fills the two parallel arrays through ref and
            // returns their count. A count of zero shows a notice and stops before any field of
            // this element is drawn.
            if(this.GetMappableElementIdentifierInfo(this.owner, ref axisOrButtonElementIdentifierNames, ref axisOrButtonElementIdentifierIds) == 0) {
                this.DrawInfoBox("No mappable Element Idenfiers found!");
                return;
            }

            // The names and ids arrays stay paired by position, so the popup can show a name while
            // storing the matching id.
            this.DrawEnumPopupWithNames(this.FindRelativeProperty(elementProp, "elementIdentifier"), this.CreateGuiContent("Element Identifier"), axisOrButtonElementIdentifierNames, axisOrButtonElementIdentifierIds);
            // Starts at 0 and is overwritten through ref by DrawEnumPopupIndexed with the index
            // picked in the Source Type popup. The switch below uses that index, not a value read
            // back from the property.
            int sourceType = 0;
            this.DrawEnumPopupIndexed(this.FindRelativeProperty(elementProp, "sourceType"), this.CreateGuiContentWithTooltip("Source Type", "The source hardware element type this axis is drawn from."), typeof(Rewired.Data.Mapping.HardwareElementSourceType), ref sourceType);
            // Index 1 shows the XInput axis fields, index 0 the button fields, and index 3 only a
            // notice. Any other index also shows a notice and no source fields.
            switch(sourceType) {
                case 1:
                    this.DrawEnumPopupProperty(this.FindRelativeProperty(elementProp, "sourceAxis"), this.CreateGuiContent("Source Axis"), typeof(Rewired.Platforms.XInputAxis));
                    this.DrawEnumPopupProperty(this.FindRelativeProperty(elementProp, "sourceAxisRange"), this.CreateGuiContent("Source Axis Range"), typeof(AxisRange));
                    this.DrawToggleProperty(this.FindRelativeProperty(elementProp, "invert"), this.CreateGuiContent("Invert"));
                    // Dead Zone is drawn with 0 and 1 as its limits, the 0 - 1 range that the
                    // button drawer's Dead Zone tooltip gives.
                    this.DrawFloatFieldProperty(this.FindRelativeProperty(elementProp, "axisDeadZone"), this.CreateGuiContent("Dead Zone"), 0f, 1f);
                    break;
                case 0:
                    this.DrawEnumPopupProperty(this.FindRelativeProperty(elementProp, "sourceButton"), this.CreateGuiContent("Source Button"), typeof(Rewired.Platforms.XInputButton));
                    this.DrawEnumPopupProperty(this.FindRelativeProperty(elementProp, "buttonAxisContribution"), this.CreateGuiContent("Axis Contribution"), typeof(Pole));
                    break;
                case 3:
                    this.DrawInfoBox("Key source not currently supported.");
                    break;
                default:
                    this.DrawInfoBox("Source type not currently supported.");
                    break;
            }
            // The dotted path reaches _dataFormat inside the axisInfo field. Because this comes
            // after the switch, it is drawn even when the source type is unsupported.
            this.DrawEnumPopupProperty(this.FindRelativeProperty(elementProp, "axisInfo._dataFormat"), this.CreateGuiContentWithTooltip("Axis Data Format", "The type of data this axis returns.\n\nAbsolute: Returns the current value of the axis every update. Most joysticks are Absolute.\nRelative: Returns change in axis value every update. Use this for axes that return delta values."), typeof(Rewired.Data.Mapping.AxisDataFormat));
            this.DrawToggleProperty(this.FindRelativeProperty(elementProp, "axisInfo._excludeFromPolling"), this.CreateGuiContentWithTooltip("Exclude From Polling", "Excludes this axis from polling. Enable this for axes that do not return easily user-controller values such as axes used for gyroscopes and accelerometers."));
        }

        /// <summary>
        /// Per-element callback for the XInput buttons list. It follows the same three stages as
        /// DrawXInputAxisElement, but ends with the buttonInfo polling flag.
        /// </summary>
        private void DrawXInputButtonElement(UnityEditor.SerializedProperty arrayProp, int index) {
            if(arrayProp == null) return;

            UnityEditor.SerializedProperty elementProp = this.GetArrayElementAtIndex(arrayProp, index);
            if(elementProp == null) return;

            string[] axisOrButtonIdentifierNames = null;
            int[] axisOrButtonElementIdentifierIds = null;
            // A count of zero from GetMappableElementIdentifierInfo shows a notice, and nothing of
            // this element is drawn.
            if(this.GetMappableElementIdentifierInfo(this.owner, ref axisOrButtonIdentifierNames, ref axisOrButtonElementIdentifierIds) == 0) {
                this.DrawInfoBox("No mappable Element Idenfiers found!");
                return;
            }

            this.DrawEnumPopupWithNames(this.FindRelativeProperty(elementProp, "elementIdentifier"), this.CreateGuiContent("Element Identifier"), axisOrButtonIdentifierNames, axisOrButtonElementIdentifierIds);
            // Filled through ref by DrawEnumPopupIndexed with the selected Source Type index.
            int buttonSourceType = 0;
            this.DrawEnumPopupIndexed(this.FindRelativeProperty(elementProp, "sourceType"), this.CreateGuiContent("Source Type"), typeof(Rewired.Data.Mapping.HardwareElementSourceType), ref buttonSourceType);
            // Index 1 maps the button from an XInput axis pole with a dead zone, index 0 from an
            // XInput button, and index 3 or any other index shows only a notice.
            switch(buttonSourceType) {
                case 1: {
                    this.DrawEnumPopupProperty(this.FindRelativeProperty(elementProp, "sourceAxis"), this.CreateGuiContent("Source Axis"), typeof(Rewired.Platforms.XInputAxis));
                    this.DrawEnumPopupProperty(this.FindRelativeProperty(elementProp, "sourceAxisPole"), this.CreateGuiContent("Source Axis Pole"), typeof(Pole));
                    this.DrawFloatFieldProperty(this.FindRelativeProperty(elementProp, "axisDeadZone"), this.CreateGuiContentWithTooltip("Dead Zone", "If axis value is within the dead zone, it will not register a button press. Range: 0 - 1."), 0f, 1f);
                    break;
                }
                case 0: {
                    this.DrawEnumPopupProperty(this.FindRelativeProperty(elementProp, "sourceButton"), this.CreateGuiContent("Source Button"), typeof(Rewired.Platforms.XInputButton));
                    break;
                }
                case 3: {
                    this.DrawInfoBox("Key source not currently supported.");
                    break;
                }
                default: {
                    this.DrawInfoBox("Source type not currently supported.");
                    break;
                }
            }
            // Drawn after the switch, so it appears for every source type, including the
            // unsupported ones.
            this.DrawToggleProperty(this.FindRelativeProperty(elementProp, "buttonInfo._excludeFromPolling"), this.CreateGuiContentWithTooltip("Exclude From Polling", "Excludes this button from polling. Enable this for buttons that do not return easily user-controller values such as multi-stage buttons or buttons that activate by touch and press."));
        }

        /// <summary>
        /// Creates the Action for DrawXInputSubType on first use and returns the same instance
        /// afterwards, so repeated GUI passes do not allocate a new delegate each time.
        /// </summary>
        private System.Action<UnityEditor.SerializedProperty, int> DrawXInputArrayElement_MatchingCriteria_SubType_Delegate {
            get {
                if(this._DrawXInputArrayElement_MatchingCriteria_SubType_Delegate == null) this._DrawXInputArrayElement_MatchingCriteria_SubType_Delegate = new System.Action<UnityEditor.SerializedProperty, int>(this.DrawXInputSubType);
                return this._DrawXInputArrayElement_MatchingCriteria_SubType_Delegate;
            }
        }
        /// <summary>
        /// Lazily created and reused delegate that wraps DrawXInputAxisElement for the axes list.
        /// </summary>
        private System.Action<UnityEditor.SerializedProperty, int> DrawXInputArrayElement_Axes_Delegate {
            get {
                if(this._DrawXInputArrayElement_Axes_Delegate == null) this._DrawXInputArrayElement_Axes_Delegate = new System.Action<UnityEditor.SerializedProperty, int>(this.DrawXInputAxisElement);
                return this._DrawXInputArrayElement_Axes_Delegate;
            }
        }
        /// <summary>
        /// Lazily created and reused delegate that wraps DrawXInputButtonElement for the buttons
        /// list.
        /// </summary>
        private System.Action<UnityEditor.SerializedProperty, int> DrawXInputArrayElement_Buttons_Delegate {
            get {
                if(this._DrawXInputArrayElement_Buttons_Delegate == null) this._DrawXInputArrayElement_Buttons_Delegate = new System.Action<UnityEditor.SerializedProperty, int>(this.DrawXInputButtonElement);
                return this._DrawXInputArrayElement_Buttons_Delegate;
            }
        }

        /// <summary>
        /// Points the sub page grid at the OSX pages, then draws the page chosen there. pageChanged
        /// is not read here.
        /// </summary>
        private void DrawOsxPage(bool pageChanged) {

            // This must run before DrawPageGrid and GetCurrentPage below, and before the page
            // methods, which label themselves from subPageSet. Otherwise they would read whichever
            // page set was assigned last.
            this.subPageSet = this.osxPageSet;

            string platformName = "osx";
            this.DrawLabel(this.ConcatText(this.GetCurrentPage(this.mainPageSet), ":"), new UnityEngine.GUILayoutOption[] {});
            UnityEditor.SerializedProperty platformProp;
            // The cached "osx" property goes to DrawVariants, which sets platformProp through out.
            // Every OSX page below reads its fields relative to that property.
            this.DrawVariants(this.GetCachedProperty(this.propertyCache, this.owner, platformName), out platformProp);

            // When DrawPageGrid returns true, the scroll position is reset so the newly chosen
            // page does not open scrolled as far as the old one.
            if(this.DrawPageGrid(this.subPageSet, 4)) {
                this.ResetPageScroll();
            }
            this.AddSpace(10f);

            // The page name is compared against the three known labels. Any other name makes the
            // method throw the exception built by CreateNotImplementedException.
            string pageName = this.GetCurrentPage(this.subPageSet);
            if(this.AreEqualText(pageName, MatchingCriteriaLabel)) {
                this.DrawOsxMatchingCriteriaPage(platformProp);
            } else if(this.AreEqualText(pageName, AxesLabel)) {
                this.DrawOsxAxesPage(platformProp);
            } else if(this.AreEqualText(pageName, ButtonsLabel)) {
                this.DrawOsxButtonsPage(platformProp);
            } else {
                throw this.CreateNotImplementedException();
            }
        }

        /// <summary>
        /// Shows the current sub page name with a colon, then draws the OSX matching criteria
        /// inside a box-styled vertical group. BeginVerticalGroup and EndVerticalGroup must stay
        /// paired.
        /// </summary>
        private void DrawOsxMatchingCriteriaPage(UnityEditor.SerializedProperty platformProp) {
            this.DrawLabel(this.ConcatText(this.GetCurrentPage(this.subPageSet), ":"), new UnityEngine.GUILayoutOption[] {});
            this.BeginVerticalGroup(this.BoxStyle);
            this.DrawOsxMatchingCriteria(platformProp);
            this.EndVerticalGroup();
        }

        /// <summary>
        /// Shows the page label and draws the OSX axes list inside a box-styled vertical group.
        /// </summary>
        private void DrawOsxAxesPage(UnityEditor.SerializedProperty platformProp) {
            this.DrawLabel(this.ConcatText(this.GetCurrentPage(this.subPageSet), ":"), new UnityEngine.GUILayoutOption[] {});
            this.BeginVerticalGroup(this.BoxStyle);
            this.DrawOsxAxes(platformProp);
            this.EndVerticalGroup();
        }

        /// <summary>
        /// Shows the page label and draws the OSX buttons list inside a box-styled vertical group.
        /// </summary>
        private void DrawOsxButtonsPage(UnityEditor.SerializedProperty platformProp) {
            this.DrawLabel(this.ConcatText(this.GetCurrentPage(this.subPageSet), ":"), new UnityEngine.GUILayoutOption[] {});
            this.BeginVerticalGroup(this.BoxStyle);
            this.DrawOsxButtons(platformProp);
            this.EndVerticalGroup();
        }

        /// <summary>
        /// Draws the OSX matching criteria: Disable, then the axis, button and hat counts, then the
        /// string-keyed lists for manufacturer, product name, product id and vendor id.
        /// </summary>
        private void DrawOsxMatchingCriteria(UnityEditor.SerializedProperty platformProp) {
            UnityEditor.SerializedProperty matchingCriteriaProp = this.GetSerializedPropertyRelative(platformProp, "matchingCriteria");
            UnityEditor.SerializedProperty disabledProp = this.GetSerializedPropertyRelative(matchingCriteriaProp, "disabled");
            this.DrawToggleProperty(disabledProp, this.CreateGuiContentWithTooltip("Disable", "This controller definition for this platform will be ignored and never match any controllers."));
            // As on the XInput page, turning Disable on skips the counts and all four lists below.
            if(this.GetBoolValue(disabledProp)) {
                this.ShowPlatformDisabledMessage();
                return;
            }

            // Axis Count
            this.DrawIntFieldProperty(this.GetSerializedPropertyRelative(matchingCriteriaProp, "axisCount"), this.CreateGuiContent("Axis Count"), 0, MaxElementCount);

            // Button Count
            this.DrawIntFieldProperty(this.GetSerializedPropertyRelative(matchingCriteriaProp, "buttonCount"), this.CreateGuiContent("Button Count"), 0, MaxElementCount);

            // Hat Count
            this.DrawIntFieldProperty(this.GetSerializedPropertyRelative(matchingCriteriaProp, "hatCount"), this.CreateGuiContent("Hat Count"), 0, MaxElementCount);

            // Manufacturer
            this.DrawArrayStackWithStrings(matchingCriteriaProp, "manufacturer", this.CreateGuiContent("Manufacturer"), "Manufacturer", this.DrawOSXArrayElement_MatchingCriteria_Manufacturer_Delegate, ref this.pageScrollViews[this.nextPageScrollViewIndex], 150f, 240f, true, true);

            // Product Name
            this.DrawToggleProperty(this.GetSerializedPropertyRelative(matchingCriteriaProp, "productName_useRegex"), this.CreateGuiContentWithTooltip("Use Regex", "Match product names using Regex. Otherwise names are matched by case-insensitive string comparison."));
            // The Use Regex toggle above is drawn just before this list because it governs how the
            // product names in this list are compared. Unlike DrawArrayStackProperty, this helper
            // takes the parent property plus the field name.
            this.DrawArrayStackWithStrings(matchingCriteriaProp, "productName", this.CreateGuiContent("Product Name"), "Product Name", this.DrawOSXArrayElement_MatchingCriteria_ProductName_Delegate, ref this.pageScrollViews[this.nextPageScrollViewIndex], 150f, 240f, true, true);

            // Product Id
            this.DrawArrayStackWithStrings(matchingCriteriaProp, "productId", this.CreateGuiContent("Product Id"), "Id", this.DrawOSXArrayElement_MatchingCriteria_ProductId_Delegate, ref this.pageScrollViews[this.nextPageScrollViewIndex], 150f, 240f, true, true);

            // Vendor Id
            this.DrawArrayStackWithStrings(matchingCriteriaProp, "vendorId", this.CreateGuiContent("Vendor Id"), "Id", this.DrawOSXArrayElement_MatchingCriteria_VendorId_Delegate, ref this.pageScrollViews[this.nextPageScrollViewIndex], 150f, 240f, true, true);
        }

        /// <summary>
        /// Despite the name, elementsProp arrives as the platform property and is narrowed to its
        /// "elements" child. The axes list then uses 200f where the buttons list uses
        /// ListMinHeight.
        /// </summary>
        private void DrawOsxAxes(UnityEditor.SerializedProperty elementsProp) {
            // Without element identifiers, only a notice is shown and no axis list is drawn.
            if(this.GetElementIdentifierCount(this.owner) == 0) {
                this.DrawInfoBox("You must create some Element Identifiers first.");
                return;
            }

            elementsProp = this.GetSerializedPropertyRelative(elementsProp, "elements");

            UnityEditor.SerializedProperty axesProp = this.GetSerializedPropertyRelative(elementsProp, "axes");
            this.DrawArrayStackProperty(axesProp, this.CreateGuiContent(AxesLabel), "Axis", this.DrawOSXArrayElement_Axes_Delegate, ref this.pageScrollViews[this.nextPageScrollViewIndex], 200f, 800f, true, true);
        }

        /// <summary>
        /// Same as DrawOsxAxes, except that it draws the "buttons" array.
        /// </summary>
        private void DrawOsxButtons(UnityEditor.SerializedProperty elementsProp) {
            // Without element identifiers, only a notice is shown and no button list is drawn.
            if(this.GetElementIdentifierCount(this.owner) == 0) {
                this.DrawInfoBox("You must create some Element Identifiers first.");
                return;
            }

            elementsProp = this.GetSerializedPropertyRelative(elementsProp, "elements");

            UnityEditor.SerializedProperty buttonsProp = this.GetSerializedPropertyRelative(elementsProp, "buttons");
            this.DrawArrayStackProperty(buttonsProp, this.CreateGuiContent(ButtonsLabel), "Button", this.DrawOSXArrayElement_Buttons_Delegate, ref this.pageScrollViews[this.nextPageScrollViewIndex], ListMinHeight, 800f, true, true);
        }

#region Draw Array Elements

        /// <summary>
        /// Per-element callback that draws one manufacturer string as a text field, after guarding
        /// against a null array or element.
        /// </summary>
        private void DrawOsxManufacturer(UnityEditor.SerializedProperty arrayProp, int index) {
            if(arrayProp == null) return;

            UnityEditor.SerializedProperty elementProp = this.GetArrayElementAtIndex(arrayProp, index);
            if(elementProp == null) return;
            
            this.DrawTextFieldProperty(elementProp, this.CreateGuiContent("Manufacturer"), false, null, -1);
        }

        /// <summary>
        /// Per-element callback that draws one product name string as a text field.
        /// </summary>
        private void DrawOsxProductName(UnityEditor.SerializedProperty arrayProp, int index) {
            if(arrayProp == null) return;

            UnityEditor.SerializedProperty elementProp = this.GetArrayElementAtIndex(arrayProp, index);
            if(elementProp == null) return;

            this.DrawTextFieldProperty(elementProp, this.CreateGuiContent("Product Name"), false, null, -1);
        }

        /// <summary>
        /// Per-element callback that draws one product id as a plain int field, with no range
        /// limits passed.
        /// </summary>
        private void DrawOsxProductId(UnityEditor.SerializedProperty arrayProp, int index) {
            if(arrayProp == null) return;

            UnityEditor.SerializedProperty elementProp = this.GetArrayElementAtIndex(arrayProp, index);
            if(elementProp == null) return;
            
            this.DrawIntFieldSimple(elementProp, this.CreateGuiContent("Product Id"));
        }

        /// <summary>
        /// Per-element callback that draws one vendor id as a plain int field, with no range limits
        /// passed.
        /// </summary>
        private void DrawOsxVendorId(UnityEditor.SerializedProperty arrayProp, int index) {
            if(arrayProp == null) return;

            UnityEditor.SerializedProperty elementProp = this.GetArrayElementAtIndex(arrayProp, index);
            if(elementProp == null) return;
            
            this.DrawIntFieldSimple(elementProp, this.CreateGuiContent("Vendor Id"));
        }

        /// <summary>
        /// Per-element callback for the OSX axes list. Unlike the XInput drawer, it uses
        /// HardwareElementSourceTypeWithHat, so index 2 adds hat fields, and it addresses sticks,
        /// buttons and hats by number rather than by enum.
        /// </summary>
        private void DrawOsxAxisElement(UnityEditor.SerializedProperty arrayProp, int index) {
            if(arrayProp == null) return;

            UnityEditor.SerializedProperty elementProp = this.GetArrayElementAtIndex(arrayProp, index);
            if(elementProp == null) return;

            string[] axisOrButtonElementIdentifierNames = null;
            int[] axisOrButtonElementIdentifierIds = null;
            // A count of zero from GetMappableElementIdentifierInfo shows a notice, and nothing of
            // this element is drawn.
            if(this.GetMappableElementIdentifierInfo(this.owner, ref axisOrButtonElementIdentifierNames, ref axisOrButtonElementIdentifierIds) == 0) {
                this.DrawInfoBox("No mappable Element Idenfiers found!");
                return;
            }

            this.DrawEnumPopupWithNames(this.FindRelativeProperty(elementProp, "elementIdentifier"), this.CreateGuiContent("Element Identifier"), axisOrButtonElementIdentifierNames, axisOrButtonElementIdentifierIds);
            // Filled through ref by DrawEnumPopupIndexed with the selected Source Type index.
            int sourceType = 0;
            this.DrawEnumPopupIndexed(this.FindRelativeProperty(elementProp, "sourceType"), this.CreateGuiContentWithTooltip("Source Type", "The source hardware element type this axis is drawn from."), typeof(Rewired.Data.Mapping.HardwareElementSourceTypeWithHat), ref sourceType);
            // Index 1 is an axis source, 0 a button, 2 a hat, and 3 or any other index shows only
            // a notice.
            switch(sourceType) {
                case 1: {
                    // Source Stick is drawn with 0 and 3 as its limits.
                    this.DrawIntFieldProperty(this.FindRelativeProperty(elementProp, "sourceStick"), this.CreateGuiContent("Source Stick"), 0, 3);
                    int sourceAxis = 0;
                    // The popup writes the chosen OSXAxis index into sourceAxis. Only when that
                    // index equals the integer value of OSXAxis.Other is the extra Source Other
                    // Axis field shown, with limits 0 and 13.
                    this.DrawEnumPopupIndexed(this.FindRelativeProperty(elementProp, "sourceAxis"), this.CreateGuiContent("Source Axis"), typeof(Rewired.Platforms.OSXAxis), ref sourceAxis);
                    if(sourceAxis == (int)Rewired.Platforms.OSXAxis.Other) {
                        this.DrawIntFieldProperty(this.FindRelativeProperty(elementProp, "sourceOtherAxis"), this.CreateGuiContent("Source Other Axis"), 0, 13);
                    }
                    this.DrawEnumPopupProperty(this.FindRelativeProperty(elementProp, "sourceAxisRange"), this.CreateGuiContent("Source Axis Range"), typeof(AxisRange));
                    this.DrawToggleProperty(this.FindRelativeProperty(elementProp, "invert"), this.CreateGuiContent("Invert"));
                    this.DrawFloatFieldProperty(this.FindRelativeProperty(elementProp, "axisDeadZone"), this.CreateGuiContent("Dead Zone"), 0f, 1f);
                    this.DrawToggleProperty(this.FindRelativeProperty(elementProp, "calibrateAxis"), this.CreateGuiContentWithTooltip("Calibrate Axis", "Adjust min, max, and zero values."));
                    // The property is read back right after its toggle is drawn, so switching
                    // calibration on shows Axis Zero, Min and Max in the same pass. Each of the
                    // three is limited to -1 to 1.
                    if(this.GetBoolValue(this.FindRelativeProperty(elementProp, "calibrateAxis"))) {
                        this.DrawFloatFieldProperty(this.FindRelativeProperty(elementProp, "axisZero"), this.CreateGuiContent("Axis Zero"), -1f, 1f);
                        this.DrawFloatFieldProperty(this.FindRelativeProperty(elementProp, "axisMin"), this.CreateGuiContent("Axis Min"), -1f, 1f);
                        this.DrawFloatFieldProperty(this.FindRelativeProperty(elementProp, "axisMax"), this.CreateGuiContent("Axis Max"), -1f, 1f);
                    }
                    break;
                }
                case 0: {
                    // For a button source, the button is entered as a number with limits 0 and
                    // 127, not chosen from an enum.
                    this.DrawIntFieldProperty(this.FindRelativeProperty(elementProp, "sourceButton"), this.CreateGuiContent("Source Button"), 0, 127);
                    this.DrawEnumPopupProperty(this.FindRelativeProperty(elementProp, "buttonAxisContribution"), this.CreateGuiContent("Axis Contribution"), typeof(Pole));
                    break;
                }
                case 2: {
                    // A hat source is addressed by stick and hat number, each with limits 0 and 3,
                    // plus a direction and a range.
                    this.DrawIntFieldProperty(this.FindRelativeProperty(elementProp, "sourceStick"), this.CreateGuiContent("Source Stick"), 0, 3);
                    this.DrawIntFieldProperty(this.FindRelativeProperty(elementProp, "sourceHat"), this.CreateGuiContent("Source Hat"), 0, 3);
                    this.DrawEnumPopupProperty(this.FindRelativeProperty(elementProp, "sourceHatDirection"), this.CreateGuiContent("Hat Direction"), typeof(Rewired.Data.Mapping.AxisDirection));
                    this.DrawEnumPopupProperty(this.FindRelativeProperty(elementProp, "sourceHatRange"), this.CreateGuiContent("Hat Range"), typeof(AxisRange));
                    this.DrawToggleProperty(this.FindRelativeProperty(elementProp, "invert"), this.CreateGuiContent("Invert"));
                    break;
                }
                case 3: {
                    this.DrawInfoBox("Key source not currently supported.");
                    break;
                }
                default: {
                    this.DrawInfoBox("Source type not currently supported.");
                    break;
                }
            }

            // Shown after the switch for every source type, matching the XInput axis drawer.
            this.DrawEnumPopupProperty(this.FindRelativeProperty(elementProp, "axisInfo._dataFormat"), this.CreateGuiContentWithTooltip("Axis Data Format", "The type of data this axis returns.\n\nAbsolute: Returns the current value of the axis every update. Most joysticks are Absolute.\nRelative: Returns change in axis value every update. Use this for axes that return delta values."), typeof(Rewired.Data.Mapping.AxisDataFormat));
            this.DrawToggleProperty(this.FindRelativeProperty(elementProp, "axisInfo._excludeFromPolling"), this.CreateGuiContentWithTooltip("Exclude From Polling", "Excludes this axis from polling. Enable this for axes that do not return easily user-controller values such as axes used for gyroscopes and accelerometers."));
        }
#endregion
    }
}
