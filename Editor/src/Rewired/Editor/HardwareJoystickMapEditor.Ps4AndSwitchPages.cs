/*
 * Draws the Unity editor pages that edit the PS4 and Nintendo Switch sections of a hardware
 * joystick map: matching criteria, axes and buttons. DrawSwitchPage points the shared subPageSet
 * at the Switch tabs, gets the Switch platform property through DrawVariants, and then picks a
 * page method by comparing the current tab label. Each page method wraps one section drawer in a
 * boxed vertical group. Each section drawer passes a serialized array to a shared array-stack
 * helper, together with a cached delegate that draws a single element given the array property and
 * an index. The PS4 and Switch drawers share the owner object and the scroll slot
 * pageScrollViews[nextPageScrollViewIndex], and they match field for field, so a change to one
 * platform usually needs the same change to the other.
 */
using UnityEngine;
using UnityEditor;
using Rewired.Data.Mapping;
using Rewired.Platforms;

namespace Rewired.Editor {

    /// <summary>
    /// Editor window for editing a HardwareJoystickMap.
    /// </summary>
    public partial class HardwareJoystickMapEditor : EditorWindow {

        #region Properties ==========================================================================================

        /// <summary>
        /// Creates the delegate on first access and reuses it afterwards. Converting a method group
        /// to a delegate would otherwise build a new delegate object every time the GUI repaints.
        /// The five properties below follow the same pattern for the other element drawers.
        /// </summary>
        private System.Action<SerializedProperty, int> DrawPS4ArrayElement_MatchingCriteria_ProductName_Delegate {
            get {
                if(_DrawPS4ArrayElement_MatchingCriteria_ProductName_Delegate == null) _DrawPS4ArrayElement_MatchingCriteria_ProductName_Delegate = DrawPS4ProductNameElement;
                return _DrawPS4ArrayElement_MatchingCriteria_ProductName_Delegate;
            }
        }
        /// <summary>
        /// Lazily cached callback for drawing one PS4 axis entry; it is handed to
        /// DrawArrayStackProperty by DrawPS4Axes.
        /// </summary>
        private System.Action<SerializedProperty, int> DrawPS4ArrayElement_Axes_Delegate {
            get {
                if(_DrawPS4ArrayElement_Axes_Delegate == null) _DrawPS4ArrayElement_Axes_Delegate = DrawPS4AxisElement;
                return _DrawPS4ArrayElement_Axes_Delegate;
            }
        }
        /// <summary>
        /// Lazily cached callback for drawing one PS4 button entry; it is handed to
        /// DrawArrayStackProperty by DrawPS4Buttons.
        /// </summary>
        private System.Action<SerializedProperty, int> DrawPS4ArrayElement_Buttons_Delegate {
            get {
                if(_DrawPS4ArrayElement_Buttons_Delegate == null) _DrawPS4ArrayElement_Buttons_Delegate = DrawPS4ButtonElement;
                return _DrawPS4ArrayElement_Buttons_Delegate;
            }
        }
        /// <summary>
        /// Lazily cached callback for one Switch product name string; it is used by
        /// DrawSwitchMatchingCriteria in the same way as the PS4 version.
        /// </summary>
        private System.Action<SerializedProperty, int> DrawSwitchArrayElement_MatchingCriteria_ProductName_Delegate {
            get {
                if(_DrawSwitchArrayElement_MatchingCriteria_ProductName_Delegate == null) _DrawSwitchArrayElement_MatchingCriteria_ProductName_Delegate = DrawSwitchProductNameElement;
                return _DrawSwitchArrayElement_MatchingCriteria_ProductName_Delegate;
            }
        }
        /// <summary>
        /// Lazily cached callback for one Switch axis entry; it is used by DrawSwitchAxes.
        /// </summary>
        private System.Action<SerializedProperty, int> DrawSwitchArrayElement_Axes_Delegate {
            get {
                if(_DrawSwitchArrayElement_Axes_Delegate == null) _DrawSwitchArrayElement_Axes_Delegate = DrawSwitchAxisElement;
                return _DrawSwitchArrayElement_Axes_Delegate;
            }
        }
        /// <summary>
        /// Lazily cached callback for one Switch button entry; it is used by DrawSwitchButtons.
        /// </summary>
        private System.Action<SerializedProperty, int> DrawSwitchArrayElement_Buttons_Delegate {
            get {
                if(_DrawSwitchArrayElement_Buttons_Delegate == null) _DrawSwitchArrayElement_Buttons_Delegate = DrawSwitchButtonElement;
                return _DrawSwitchArrayElement_Buttons_Delegate;
            }
        }

        #endregion Properties

        /// <summary>
        /// Draws the Switch platform page: a heading, the variant selector, a four-column tab grid,
        /// and then the selected sub-page. pageChanged is accepted but not read here.
        /// </summary>
        void DrawSwitchPage(bool pageChanged) {

            // Must run before anything reads subPageSet, because the tab grid, the dispatch below
            // and the sub-page headings all take their current page from this shared field.
            subPageSet = switchPageSet;

            // Serialized field name under which the Switch data is looked up on owner through
            // propertyCache.
            string platformName = "nintendoSwitch";
            DrawLabel(ConcatText(GetCurrentPage(mainPageSet), ":"), new GUILayoutOption[0]);
            SerializedProperty prop;
            // DrawVariants returns through prop the property that every Switch sub-page below
            // edits, so prop is set before the dispatch.
            DrawVariants(GetCachedProperty(propertyCache, owner, platformName), out prop);
            // When DrawPageGrid reports a tab change, the scroll position is reset so the newly
            // chosen tab opens at the top and does not keep the previous tab's offset.
            if(DrawPageGrid(subPageSet, 4)) {
                ResetPageScroll();
            }
            AddSpace(10f);

            // Dispatches by label text. A label that matches none of the three constants draws
            // nothing below the tab grid.
            string currentPage = GetCurrentPage(subPageSet);
            if(AreEqualText(currentPage, MatchingCriteriaLabel)) {
                DrawSwitchMatchingCriteriaPage(prop);
            } else if(AreEqualText(currentPage, AxesLabel)) {
                DrawSwitchAxesPage(prop);
            } else if(AreEqualText(currentPage, ButtonsLabel)) {
                DrawSwitchButtonsPage(prop);
            }
        }

        /// <summary>
        /// Draws the current tab label as a heading, then the matching criteria inside a boxed
        /// group. Begin and End must stay paired even if the inner drawer returns early.
        /// </summary>
        void DrawSwitchMatchingCriteriaPage(SerializedProperty prop) {
            DrawLabel(ConcatText(GetCurrentPage(subPageSet), ":"), new GUILayoutOption[0]);
            BeginVerticalGroup(BoxStyle);
            DrawSwitchMatchingCriteria(prop);
            EndVerticalGroup();
        }

        /// <summary>
        /// Same heading-and-box layout as the matching criteria page, wrapped around the Switch
        /// axis list.
        /// </summary>
        void DrawSwitchAxesPage(SerializedProperty prop) {
            DrawLabel(ConcatText(GetCurrentPage(subPageSet), ":"), new GUILayoutOption[0]);
            BeginVerticalGroup(BoxStyle);
            DrawSwitchAxes(prop);
            EndVerticalGroup();
        }

        /// <summary>
        /// Same heading-and-box layout, wrapped around the Switch button list.
        /// </summary>
        void DrawSwitchButtonsPage(SerializedProperty prop) {
            DrawLabel(ConcatText(GetCurrentPage(subPageSet), ":"), new GUILayoutOption[0]);
            BeginVerticalGroup(BoxStyle);
            DrawSwitchButtons(prop);
            EndVerticalGroup();
        }

        #region PS4 ========================================================================================

        /// <summary>
        /// Edits the PS4 matchingCriteria block: the disable flag, the always-match flag, the regex
        /// flag, and the list of product name strings.
        /// </summary>
        void DrawPS4MatchingCriteria(SerializedProperty prop) {

            var ps = GetSerializedPropertyRelative(prop, "matchingCriteria");
            var disabled = GetSerializedPropertyRelative(ps, "disabled");


            // The disable toggle is drawn before the other criteria so the user can still turn it
            // back off while the rest is hidden.
            DrawToggleProperty(disabled, CreateGuiContentWithTooltip("Disable", "This controller definition for this platform will be ignored and never match any controllers."));
            // If disabled, the remaining criteria are not drawn. Their serialized values are left
            // untouched and reappear when the flag is cleared.
            if(GetBoolValue(disabled)) {
                ShowPlatformDisabledMessage();
                return;
            }

            DrawToggleProperty(GetSerializedPropertyRelative(ps, "alwaysMatch"), CreateGuiContentWithTooltip("Always Match", "Always match on this platform regardless of other matching criteria. Use this with caution!"));

            DrawToggleProperty(GetSerializedPropertyRelative(ps, "productName_useRegex"), CreateGuiContentWithTooltip("Use Regex", "Match product names using Regex. Otherwise names are matched by case-insensitive string comparison."));
            // Product names are drawn as a string list whose height is bounded between 200 and 800
            // pixels. The scroll state is passed by ref so the helper can store the new scroll
            // position back in the shared array slot.
            DrawArrayStackWithStrings(ps, "productName", CreateGuiContent("Product Name"), "Product Name", DrawPS4ArrayElement_MatchingCriteria_ProductName_Delegate, ref pageScrollViews[nextPageScrollViewIndex], 200f, 800f, true, true);
        }

        /// <summary>
        /// Draws the PS4 axis list under elements.axes, but only after checking that the owner
        /// defines element identifiers for the axes to map to.
        /// </summary>
        void DrawPS4Axes(SerializedProperty prop) {

            // With zero identifiers, no axis could be assigned one, so an info box is shown in
            // place of the list.
            if(GetElementIdentifierCount(owner) == 0) {
                DrawInfoBox("You must create some Element Identifiers first.");
                return;
            }
            // prop is reassigned to the elements child; the axes array is read from it on the next
            // line.
            prop = GetSerializedPropertyRelative(prop, "elements");
            DrawArrayStackProperty(GetSerializedPropertyRelative(prop, "axes"), CreateGuiContent(AxesLabel), "Axis", DrawPS4ArrayElement_Axes_Delegate, ref pageScrollViews[nextPageScrollViewIndex], ListMinHeight, 800f, true, true);
        }

        /// <summary>
        /// Button version of DrawPS4Axes. It uses the same identifier guard and reads
        /// elements.buttons.
        /// </summary>
        void DrawPS4Buttons(SerializedProperty prop) {

            if(GetElementIdentifierCount(owner) == 0) { 
                DrawInfoBox("You must create some Element Identifiers first.");
                return;
            }
            prop = GetSerializedPropertyRelative(prop, "elements");
            DrawArrayStackProperty(GetSerializedPropertyRelative(prop, "buttons"), CreateGuiContent(ButtonsLabel), "Button", DrawPS4ArrayElement_Buttons_Delegate, ref pageScrollViews[nextPageScrollViewIndex], ListMinHeight, 800f, true, true);
        }

        /// <summary>
        /// Per-index callback for the product name list. It returns quietly on a null array or a
        /// missing element, so the helper may pass an index past the end.
        /// </summary>
        void DrawPS4ProductNameElement(SerializedProperty property, int index) {
            if(property == null) return;

            var element = GetArrayElementAtIndex(property, index);
            if(element == null) return;

            DrawTextFieldProperty(element, CreateGuiContent("Product Name"), false, null, -1);
        }

        /// <summary>
        /// Per-index callback that draws one PS4 axis mapping: its element identifier, the
        /// source-specific fields, and the axis info settings.
        /// </summary>
        void DrawPS4AxisElement(SerializedProperty property, int index) {
            if(property == null) return;

            var element = GetArrayElementAtIndex(property, index);
            if(element == null) return; // no more elements to draw

            // Get platform hardware elements
            string[] hardwareElementNames = null;
            int[] hardwareElementIds = null;
            // Fills the name and id arrays that feed the identifier popup. A count of zero means
            // there is nothing to choose, so the element's other fields are not drawn.
            if(GetMappableElementIdentifierInfo(owner, ref hardwareElementNames, ref hardwareElementIds) == 0) {
                DrawInfoBox("No mappable Element Idenfiers found!");
                return;
            }

            // The popup shows hardwareElementNames but stores the matching entry of
            // hardwareElementIds. For example, picking the second name writes
            // hardwareElementIds[1] into elementIdentifier.
            DrawEnumPopupWithNames(FindRelativeProperty(element, "elementIdentifier"), CreateGuiContent("Element Identifier"), hardwareElementNames, hardwareElementIds);

            // The popup call below writes the current source type into sourceType through ref, and
            // that value decides which field group is drawn. Starting at 0 only gives the variable
            // a value before the call.
            int sourceType = 0;
            DrawEnumPopupIndexed(FindRelativeProperty(element, "sourceType"), CreateGuiContentWithTooltip("Source Type", "The source hardware element type this axis is drawn from."), typeof(HardwareElementSourceType), ref sourceType);
            // Axis source: the source axis index is bounded 0 to 128, the dead zone 0 to 1, and
            // the calibration values -1 to 1. Fields for other source types stay hidden, but their
            // stored values are kept.
            if(sourceType == (int)HardwareElementSourceType.Axis) {
                DrawIntFieldProperty(FindRelativeProperty(element, "sourceAxis"), CreateGuiContent("Source Axis"), 0, 128);
                DrawEnumPopupProperty(FindRelativeProperty(element, "sourceAxisRange"), CreateGuiContent("Source Axis Range"), typeof(AxisRange));
                DrawToggleProperty(FindRelativeProperty(element, "invert"), CreateGuiContent("Invert"));
                DrawFloatFieldProperty(FindRelativeProperty(element, "axisDeadZone"), CreateGuiContent("Dead Zone"), 0.0f, 1.0f);
                DrawToggleProperty(FindRelativeProperty(element, "calibrateAxis"), CreateGuiContentWithTooltip("Calibrate Axis", "Adjust min, max, and zero values."));
                // The zero, min and max fields appear only while calibrateAxis is true. For
                // example, turning it off hides all three without clearing them.
                if(GetBoolValue(FindRelativeProperty(element, "calibrateAxis"))) {
                    DrawFloatFieldProperty(FindRelativeProperty(element, "axisZero"), CreateGuiContent("Axis Zero"), -1.0f, 1.0f);
                    DrawFloatFieldProperty(FindRelativeProperty(element, "axisMin"), CreateGuiContent("Axis Min"), -1.0f, 1.0f);
                    DrawFloatFieldProperty(FindRelativeProperty(element, "axisMax"), CreateGuiContent("Axis Max"), -1.0f, 1.0f);
                }
            } else if(sourceType == (int)HardwareElementSourceType.Button) {
                // Button source: the button index is bounded 0 to 256, and the Pole popup picks
                // which side of the axis a press drives.
                DrawIntFieldProperty(FindRelativeProperty(element, "sourceButton"), CreateGuiContent("Source Button"), 0, 256);
                DrawEnumPopupProperty(FindRelativeProperty(element, "buttonAxisContribution"), CreateGuiContent("Axis Contribution"), typeof(Pole));
            } else if(sourceType == (int)HardwareElementSourceType.Key) {
                // Key sources are not edited here, so only a notice is shown.
                DrawInfoBox("Key source not currently supported.");
            } else {
                DrawInfoBox("Source type not currently supported.");
            }

            // The data format and polling fields live under the nested axisInfo object and are
            // drawn for every source type.
            DrawEnumPopupProperty(FindRelativeProperty(element, "axisInfo._dataFormat"), CreateGuiContentWithTooltip("Axis Data Format", "The type of data this axis returns.\n\nAbsolute: Returns the current value of the axis every update. Most joysticks are Absolute.\nRelative: Returns change in axis value every update. Use this for axes that return delta values."), typeof(Rewired.Data.Mapping.AxisDataFormat));
            DrawToggleProperty(FindRelativeProperty(element, "axisInfo._excludeFromPolling"), CreateGuiContentWithTooltip("Exclude From Polling", "Excludes this axis from polling. Enable this for axes that do not return easily user-controller values such as axes used for gyroscopes and accelerometers."));
        }

        /// <summary>
        /// Per-index callback for one PS4 button mapping. It has the same guard and identifier
        /// steps as the axis callback, but a different set of source fields.
        /// </summary>
        void DrawPS4ButtonElement(SerializedProperty property, int index) {
            if(property == null) return;

            var element = GetArrayElementAtIndex(property, index);
            if(element == null) return; // no more elements to draw

            // Get platform hardware elements
            string[] hardwareElementNames = null;
            int[] hardwareElementIds = null;
            if(GetMappableElementIdentifierInfo(owner, ref hardwareElementNames, ref hardwareElementIds) == 0) { 
                DrawInfoBox("No mappable Element Idenfiers found!");
                return;
            }

            DrawEnumPopupWithNames(FindRelativeProperty(element, "elementIdentifier"), CreateGuiContent("Element Identifier"), hardwareElementNames, hardwareElementIds);

            int sourceType = 0;
            DrawEnumPopupIndexed(FindRelativeProperty(element, "sourceType"), CreateGuiContent("Source Type"), typeof(HardwareElementSourceType), ref sourceType);
            if(sourceType == (int)HardwareElementSourceType.Axis) {
                // For a button fed by an axis, the source axis is chosen from the UnityAxis enum
                // instead of a 0 to 128 integer as in the axis callback. The pole sets which
                // direction counts as a press.
                DrawEnumPopupProperty(FindRelativeProperty(element, "sourceAxis"), CreateGuiContent("Source Axis"), typeof(UnityAxis));
                DrawEnumPopupProperty(FindRelativeProperty(element, "sourceAxisPole"), CreateGuiContent("Source Axis Pole"), typeof(Pole));
                // The dead zone is bounded 0 to 1, and per its tooltip, axis values inside it do
                // not count as a press.
                DrawFloatFieldProperty(FindRelativeProperty(element, "axisDeadZone"), CreateGuiContentWithTooltip("Dead Zone", "If axis value is within the dead zone, it will not register a button press. Range: 0 - 1."), 0.0f, 1.0f);
            } else if(sourceType == (int)HardwareElementSourceType.Button) {
                // Button source: direct button index, bounded 0 to 256.
                DrawIntFieldProperty(FindRelativeProperty(element, "sourceButton"), CreateGuiContent("Source Button"), 0, 256);
            } else if(sourceType == (int)HardwareElementSourceType.Key) {
                DrawInfoBox("Key source not currently supported.");
            } else {
                DrawInfoBox("Source type not currently supported.");
            }

            // The polling flag lives under buttonInfo, not axisInfo, and is drawn for every source
            // type.
            DrawToggleProperty(FindRelativeProperty(element, "buttonInfo._excludeFromPolling"), CreateGuiContentWithTooltip("Exclude From Polling", "Excludes this button from polling. Enable this for buttons that do not return easily user-controller values such as multi-stage buttons or buttons that activate by touch and press."));
        }

        #endregion PS4 ========================================================================================

        #region Switch ==========================================================================================

        /// <summary>
        /// Switch copy of DrawPS4MatchingCriteria. It reads the same field names from the Switch
        /// property and uses the Switch product name delegate.
        /// </summary>
        void DrawSwitchMatchingCriteria(SerializedProperty prop) {

            var ps = GetSerializedPropertyRelative(prop, "matchingCriteria");
            var disabled = GetSerializedPropertyRelative(ps, "disabled");


            // Disable is drawn first so it stays reachable while the other criteria are hidden.
            DrawToggleProperty(disabled, CreateGuiContentWithTooltip("Disable", "This controller definition for this platform will be ignored and never match any controllers."));
            // When disabled, the remaining Switch criteria are skipped but keep their stored
            // values.
            if(GetBoolValue(disabled)) {
                ShowPlatformDisabledMessage();
                return;
            }

            DrawToggleProperty(GetSerializedPropertyRelative(ps, "alwaysMatch"), CreateGuiContentWithTooltip("Always Match", "Always match on this platform regardless of other matching criteria. Use this with caution!"));

            DrawToggleProperty(GetSerializedPropertyRelative(ps, "productName_useRegex"), CreateGuiContentWithTooltip("Use Regex", "Match product names using Regex. Otherwise names are matched by case-insensitive string comparison."));
            // Same 200 to 800 pixel bounds and shared scroll slot as the PS4 list.
            DrawArrayStackWithStrings(ps, "productName", CreateGuiContent("Product Name"), "Product Name", DrawSwitchArrayElement_MatchingCriteria_ProductName_Delegate, ref pageScrollViews[nextPageScrollViewIndex], 200f, 800f, true, true);
        }

        /// <summary>
        /// Switch axis list under elements.axes, guarded by the same element identifier count check
        /// as the PS4 version.
        /// </summary>
        void DrawSwitchAxes(SerializedProperty prop) {

            if(GetElementIdentifierCount(owner) == 0) {
                DrawInfoBox("You must create some Element Identifiers first.");
                return;
            }
            prop = GetSerializedPropertyRelative(prop, "elements");
            DrawArrayStackProperty(GetSerializedPropertyRelative(prop, "axes"), CreateGuiContent(AxesLabel), "Axis", DrawSwitchArrayElement_Axes_Delegate, ref pageScrollViews[nextPageScrollViewIndex], ListMinHeight, 800f, true, true);
        }

        /// <summary>
        /// Switch button list under elements.buttons, with the same identifier guard.
        /// </summary>
        void DrawSwitchButtons(SerializedProperty prop) {

            if(GetElementIdentifierCount(owner) == 0) {
                DrawInfoBox("You must create some Element Identifiers first.");
                return;
            }
            prop = GetSerializedPropertyRelative(prop, "elements");
            DrawArrayStackProperty(GetSerializedPropertyRelative(prop, "buttons"), CreateGuiContent(ButtonsLabel), "Button", DrawSwitchArrayElement_Buttons_Delegate, ref pageScrollViews[nextPageScrollViewIndex], ListMinHeight, 800f, true, true);
        }

        /// <summary>
        /// Per-index callback for Switch product names. A null array or out-of-range index draws
        /// nothing.
        /// </summary>
        void DrawSwitchProductNameElement(SerializedProperty property, int index) {
            if(property == null) return;

            var element = GetArrayElementAtIndex(property, index);
            if(element == null) return;

            DrawTextFieldProperty(element, CreateGuiContent("Product Name"), false, null, -1);
        }

        /// <summary>
        /// Switch copy of DrawPS4AxisElement. It has the same bounds, the same sourceType-driven
        /// branches, and the calibration fields gated on calibrateAxis.
        /// </summary>
        void DrawSwitchAxisElement(SerializedProperty property, int index) {
            if(property == null) return;

            var element = GetArrayElementAtIndex(property, index);
            if(element == null) return; // no more elements to draw

            // Get platform hardware elements
            string[] hardwareElementNames = null;
            int[] hardwareElementIds = null;
            // A zero count of mappable identifiers stops drawing this element after the info box.
            if(GetMappableElementIdentifierInfo(owner, ref hardwareElementNames, ref hardwareElementIds) == 0) {
                DrawInfoBox("No mappable Element Idenfiers found!");
                return;
            }

            DrawEnumPopupWithNames(FindRelativeProperty(element, "elementIdentifier"), CreateGuiContent("Element Identifier"), hardwareElementNames, hardwareElementIds);

            int sourceType = 0;
            DrawEnumPopupIndexed(FindRelativeProperty(element, "sourceType"), CreateGuiContentWithTooltip("Source Type", "The source hardware element type this axis is drawn from."), typeof(HardwareElementSourceType), ref sourceType);
            // Axis source branch: source axis 0 to 128, dead zone 0 to 1, and calibration -1 to 1,
            // matching the PS4 drawer.
            if(sourceType == (int)HardwareElementSourceType.Axis) {
                DrawIntFieldProperty(FindRelativeProperty(element, "sourceAxis"), CreateGuiContent("Source Axis"), 0, 128);
                DrawEnumPopupProperty(FindRelativeProperty(element, "sourceAxisRange"), CreateGuiContent("Source Axis Range"), typeof(AxisRange));
                DrawToggleProperty(FindRelativeProperty(element, "invert"), CreateGuiContent("Invert"));
                DrawFloatFieldProperty(FindRelativeProperty(element, "axisDeadZone"), CreateGuiContent("Dead Zone"), 0.0f, 1.0f);
                DrawToggleProperty(FindRelativeProperty(element, "calibrateAxis"), CreateGuiContentWithTooltip("Calibrate Axis", "Adjust min, max, and zero values."));
                if(GetBoolValue(FindRelativeProperty(element, "calibrateAxis"))) {
                    DrawFloatFieldProperty(FindRelativeProperty(element, "axisZero"), CreateGuiContent("Axis Zero"), -1.0f, 1.0f);
                    DrawFloatFieldProperty(FindRelativeProperty(element, "axisMin"), CreateGuiContent("Axis Min"), -1.0f, 1.0f);
                    DrawFloatFieldProperty(FindRelativeProperty(element, "axisMax"), CreateGuiContent("Axis Max"), -1.0f, 1.0f);
                }
            } else if(sourceType == (int)HardwareElementSourceType.Button) {
                // Button source branch: button index 0 to 256, plus the pole the press contributes
                // to.
                DrawIntFieldProperty(FindRelativeProperty(element, "sourceButton"), CreateGuiContent("Source Button"), 0, 256);
                DrawEnumPopupProperty(FindRelativeProperty(element, "buttonAxisContribution"), CreateGuiContent("Axis Contribution"), typeof(Pole));
            } else if(sourceType == (int)HardwareElementSourceType.Key) {
                DrawInfoBox("Key source not currently supported.");
            } else {
                DrawInfoBox("Source type not currently supported.");
            }

            // Drawn for every source type and stored under axisInfo.
            DrawEnumPopupProperty(FindRelativeProperty(element, "axisInfo._dataFormat"), CreateGuiContentWithTooltip("Axis Data Format", "The type of data this axis returns.\n\nAbsolute: Returns the current value of the axis every update. Most joysticks are Absolute.\nRelative: Returns change in axis value every update. Use this for axes that return delta values."), typeof(Rewired.Data.Mapping.AxisDataFormat));
            DrawToggleProperty(FindRelativeProperty(element, "axisInfo._excludeFromPolling"), CreateGuiContentWithTooltip("Exclude From Polling", "Excludes this axis from polling. Enable this for axes that do not return easily user-controller values such as axes used for gyroscopes and accelerometers."));
        }

        /// <summary>
        /// Switch copy of DrawPS4ButtonElement, with the UnityAxis and pole popups for axis sources
        /// and a 0 to 256 index for button sources.
        /// </summary>
        void DrawSwitchButtonElement(SerializedProperty property, int index) {
            if(property == null) return;

            var element = GetArrayElementAtIndex(property, index);
            if(element == null) return; // no more elements to draw

            // Get platform hardware elements
            string[] hardwareElementNames = null;
            int[] hardwareElementIds = null;
            if(GetMappableElementIdentifierInfo(owner, ref hardwareElementNames, ref hardwareElementIds) == 0) {
                DrawInfoBox("No mappable Element Idenfiers found!");
                return;
            }

            DrawEnumPopupWithNames(FindRelativeProperty(element, "elementIdentifier"), CreateGuiContent("Element Identifier"), hardwareElementNames, hardwareElementIds);

            int sourceType = 0;
            DrawEnumPopupIndexed(FindRelativeProperty(element, "sourceType"), CreateGuiContent("Source Type"), typeof(HardwareElementSourceType), ref sourceType);
            // Axis-fed button: the axis, pole and dead zone decide when the axis value registers
            // as a press.
            if(sourceType == (int)HardwareElementSourceType.Axis) {
                DrawEnumPopupProperty(FindRelativeProperty(element, "sourceAxis"), CreateGuiContent("Source Axis"), typeof(UnityAxis));
                DrawEnumPopupProperty(FindRelativeProperty(element, "sourceAxisPole"), CreateGuiContent("Source Axis Pole"), typeof(Pole));
                DrawFloatFieldProperty(FindRelativeProperty(element, "axisDeadZone"), CreateGuiContentWithTooltip("Dead Zone", "If axis value is within the dead zone, it will not register a button press. Range: 0 - 1."), 0.0f, 1.0f);
            } else if(sourceType == (int)HardwareElementSourceType.Button) {
                DrawIntFieldProperty(FindRelativeProperty(element, "sourceButton"), CreateGuiContent("Source Button"), 0, 256);
            } else if(sourceType == (int)HardwareElementSourceType.Key) {
                DrawInfoBox("Key source not currently supported.");
            } else {
                DrawInfoBox("Source type not currently supported.");
            }

            // The polling exclusion is written under buttonInfo and is drawn whatever source type
            // is selected.
            DrawToggleProperty(FindRelativeProperty(element, "buttonInfo._excludeFromPolling"), CreateGuiContentWithTooltip("Exclude From Polling", "Excludes this button from polling. Enable this for buttons that do not return easily user-controller values such as multi-stage buttons or buttons that activate by touch and press."));
        }

        #endregion Switch ==========================================================================================
    }
}
