/*
 * Draws the editor controls for per-platform joystick map data inside an editor window. The two
 * page methods follow one path: set subPageSet, label the main page, let DrawVariants produce the
 * platform's serialized property from the cached lookup for its tag, draw the sub page grid, then
 * hand that property to the section chosen by the current sub page title. Each section wraps one
 * content method in a boxed vertical group. List content is drawn through helpers that receive
 * cached row delegates, and those delegates call the row drawers with the array property and an
 * index. The row drawers edit child properties by field name, and the source type popup decides
 * which fields appear. The methods share subPageSet, owner, propertyCache and the pageScrollViews
 * slot at nextPageScrollViewIndex, so subPageSet must be assigned before any title lookup.
 */
using UnityEngine;
using UnityEngine.UI;

using UnityEditor;

namespace Rewired.Editor {

    public partial class HardwareJoystickMapEditor : UnityEditor.EditorWindow {

        /// <summary>
        /// Draws one axis row of a list. A null array or element leaves the row blank. Every edit
        /// goes through SerializedProperty children, so the caller's serialized object holds the
        /// changes.
        /// </summary>
        private void DrawOuyaAxisElement(SerializedProperty sp, int index) {
            if (sp == null) return;
            var spe = sp.GetArrayElementAtIndex(index);
            if (spe == null) return;

            string[] elementIdentifierNames = null; int[] elementIdentifierIds = null;
            // The helper returns the count of mappable identifiers and fills both arrays through
            // ref. A count of zero shows the message and returns, so nothing else in this row is
            // drawn, not even the data format and polling fields below the switch.
            if (GetMappableElementIdentifierInfo(owner, ref elementIdentifierNames, ref elementIdentifierIds) == 0) {
                DrawInfoBox("No mappable Element Idenfiers found!");
                return;
            }
            // The names and ids are passed as parallel arrays, so the popup can show a name and
            // store the matching id.
            DrawEnumPopupWithNames(spe.FindPropertyRelative("elementIdentifier"), CreateGuiContent("Element Identifier"), elementIdentifierNames, elementIdentifierIds);
            // Starts at zero and is overwritten through ref by the popup call. The switch below
            // reads the value that comes back.
            int sourceType = 0;
            DrawEnumPopupIndexed(spe.FindPropertyRelative("sourceType"), CreateGuiContentWithTooltip("Source Type", "The source hardware element type this axis is drawn from."), typeof(Rewired.Data.Mapping.HardwareElementSourceType), ref sourceType);
            // Each branch shows only the fields used by that source type. Fields of the other
            // types stay hidden but keep their stored values, because nothing here writes them.
            // Key and unknown types draw only an info box.
            switch (sourceType) {
                case (int)Rewired.Data.Mapping.HardwareElementSourceType.Axis:
                    // The source axis is clamped to 0–128 here. The button row instead picks the
                    // axis from an enum.
                    DrawIntFieldProperty(spe.FindPropertyRelative("sourceAxis"), CreateGuiContent("Source Axis"), 0, 128);
                    DrawEnumPopupProperty(spe.FindPropertyRelative("sourceAxisRange"), CreateGuiContent("Source Axis Range"), typeof(AxisRange));
                    DrawToggleProperty(spe.FindPropertyRelative("invert"), CreateGuiContent("Invert"));
                    // The dead zone is limited to 0–1, while the calibration values below allow -1
                    // to 1.
                    DrawFloatFieldProperty(spe.FindPropertyRelative("axisDeadZone"), CreateGuiContent("Dead Zone"), 0.0f, 1.0f);
                    DrawToggleProperty(spe.FindPropertyRelative("calibrateAxis"), CreateGuiContentWithTooltip("Calibrate Axis", "Adjust min, max, and zero values."));
                    // The toggle is read back right after it is drawn, so the zero, min and max
                    // fields appear or disappear during the same pass in which the user changes
                    // it.
                    if (GetBoolValue(spe.FindPropertyRelative("calibrateAxis"))) {
                        DrawFloatFieldProperty(spe.FindPropertyRelative("axisZero"), CreateGuiContent("Axis Zero"), -1.0f, 1.0f);
                        DrawFloatFieldProperty(spe.FindPropertyRelative("axisMin"), CreateGuiContent("Axis Min"), -1.0f, 1.0f);
                        DrawFloatFieldProperty(spe.FindPropertyRelative("axisMax"), CreateGuiContent("Axis Max"), -1.0f, 1.0f);
                    }
                    break;
                case (int)Rewired.Data.Mapping.HardwareElementSourceType.Button:
                    DrawIntFieldProperty(spe.FindPropertyRelative("sourceButton"), CreateGuiContent("Source Button"), 0, 256);
                    DrawEnumPopupProperty(spe.FindPropertyRelative("buttonAxisContribution"), CreateGuiContent("Axis Contribution"), typeof(Pole));
                    break;
                case (int)Rewired.Data.Mapping.HardwareElementSourceType.Key:
                    DrawInfoBox("Key source not currently supported.");
                    break;
                default:
                    DrawInfoBox("Source type not currently supported.");
                    break;
            }
            // Drawn after the switch, so the data format and polling fields appear for every
            // source type, even Key and unsupported ones.
            DrawEnumPopupProperty(spe.FindPropertyRelative("axisInfo._dataFormat"), CreateGuiContentWithTooltip("Axis Data Format", "The type of data this axis returns.\n\nAbsolute: Returns the current value of the axis every update. Most joysticks are Absolute.\nRelative: Returns change in axis value every update. Use this for axes that return delta values."), typeof(Rewired.Data.Mapping.AxisDataFormat));
            DrawToggleProperty(spe.FindPropertyRelative("axisInfo._excludeFromPolling"), CreateGuiContentWithTooltip("Exclude From Polling", "Excludes this axis from polling. Enable this for axes that do not return easily user-controller values such as axes used for gyroscopes and accelerometers."));
        }

        /// <summary>
        /// Draws one button row. It follows the same guards and identifier popup as the axis row,
        /// but its Axis branch describes reading a button from an axis rather than an axis from a
        /// hardware axis.
        /// </summary>
        private void DrawOuyaButtonElement(SerializedProperty sp, int index) {
            if (sp == null) return;
            var spe = sp.GetArrayElementAtIndex(index);
            if (spe == null) return;

            string[] elementIdentifierNames = null; int[] elementIdentifierIds = null;
            // As in the axis row, no mappable identifiers means only the message is drawn and the
            // polling toggle is skipped.
            if (GetMappableElementIdentifierInfo(owner, ref elementIdentifierNames, ref elementIdentifierIds) == 0) {
                DrawInfoBox("No mappable Element Idenfiers found!");
                return;
            }
            DrawEnumPopupWithNames(spe.FindPropertyRelative("elementIdentifier"), CreateGuiContent("Element Identifier"), elementIdentifierNames, elementIdentifierIds);
            int index_sourceType = 0;
            DrawEnumPopupIndexed(spe.FindPropertyRelative("sourceType"), CreateGuiContent("Source Type"), typeof(Rewired.Data.Mapping.HardwareElementSourceType), ref index_sourceType);
            // Unlike the axis row, the Axis branch chooses the source axis from the UnityAxis enum
            // and adds a pole and a dead zone. The Button branch has no axis contribution field.
            switch (index_sourceType) {
                case (int)Rewired.Data.Mapping.HardwareElementSourceType.Axis:
                    DrawEnumPopupProperty(spe.FindPropertyRelative("sourceAxis"), CreateGuiContent("Source Axis"), typeof(Rewired.Platforms.UnityAxis));
                    DrawEnumPopupProperty(spe.FindPropertyRelative("sourceAxisPole"), CreateGuiContent("Source Axis Pole"), typeof(Pole));
                    // The range 0–1 given here matches the range stated in the tooltip.
                    DrawFloatFieldProperty(spe.FindPropertyRelative("axisDeadZone"), CreateGuiContentWithTooltip("Dead Zone", "If axis value is within the dead zone, it will not register a button press. Range: 0 - 1."), 0.0f, 1.0f);
                    break;
                case (int)Rewired.Data.Mapping.HardwareElementSourceType.Button:
                    DrawIntFieldProperty(spe.FindPropertyRelative("sourceButton"), CreateGuiContent("Source Button"), 0, 256);
                    break;
                case (int)Rewired.Data.Mapping.HardwareElementSourceType.Key:
                    DrawInfoBox("Key source not currently supported.");
                    break;
                default:
                    DrawInfoBox("Source type not currently supported.");
                    break;
            }
            // The polling toggle lives under buttonInfo rather than axisInfo, and it is drawn
            // whatever source type is selected.
            DrawToggleProperty(spe.FindPropertyRelative("buttonInfo._excludeFromPolling"), CreateGuiContentWithTooltip("Exclude From Polling", "Excludes this button from polling. Enable this for buttons that do not return easily user-controller values such as multi-stage buttons or buttons that activate by touch and press."));
        }

        /// <summary>
        /// Creates the row delegate on first use and keeps it in its backing field, so later repaints reuse
        /// one instance instead of allocating a new one each frame.
        /// </summary>
        private System.Action<SerializedProperty, int> DrawOuyaArrayElement_MatchingCriteria_ProductName_Delegate {
            get {
                if (_DrawOuyaArrayElement_MatchingCriteria_ProductName_Delegate == null) {
                    // The method group binds to this window instance, so the cached delegate
                    // always calls this window's row drawer with its current owner.
                    _DrawOuyaArrayElement_MatchingCriteria_ProductName_Delegate = new System.Action<SerializedProperty, int>(DrawOuyaProductNameElement);
                }
                return _DrawOuyaArrayElement_MatchingCriteria_ProductName_Delegate;
            }
        }

        /// <summary>
        /// Cached in its backing field the same way, so the axes list gets the same delegate on every
        /// repaint.
        /// </summary>
        private System.Action<SerializedProperty, int> DrawOuyaArrayElement_Axes_Delegate {
            get {
                if (_DrawOuyaArrayElement_Axes_Delegate == null) {
                    _DrawOuyaArrayElement_Axes_Delegate = new System.Action<SerializedProperty, int>(DrawOuyaAxisElement);
                }
                return _DrawOuyaArrayElement_Axes_Delegate;
            }
        }

        /// <summary>
        /// Cached in its backing field the same way as the other row delegates.
        /// </summary>
        private System.Action<SerializedProperty, int> DrawOuyaArrayElement_Buttons_Delegate {
            get {
                if (_DrawOuyaArrayElement_Buttons_Delegate == null) {
                    _DrawOuyaArrayElement_Buttons_Delegate = new System.Action<SerializedProperty, int>(DrawOuyaButtonElement);
                }
                return _DrawOuyaArrayElement_Buttons_Delegate;
            }
        }

        /// <summary>
        /// The sub page set must be assigned before anything reads the current sub page, because
        /// the section headers and the title check below all go through subPageSet. pageChanged is not
        /// read here.
        /// </summary>
        private void DrawXboxOnePage(bool pageChanged) {
            // The Xbox page set is stored in the shared subPageSet field. Later code that reads
            // subPageSet, including the section headers, then sees this page's tabs until another
            // page method reassigns it.
            subPageSet = xboxOnePageSet;
            const string platformTag = "xboxOne";

            // The header names the main page, while the section methods label the sub page. Both
            // are read from the page sets, not fixed strings.
            GUILayout.Label(GetCurrentPage(mainPageSet) + ":");

            SerializedProperty sp;
            // DrawVariants takes the cached property for owner and the "xboxOne" tag and returns
            // through out the property that every section below reads. If a different tag were
            // used, the sections would edit a different platform's data.
            DrawVariants(GetCachedProperty(propertyCache, owner, platformTag), out sp);
            // When the grid reports true, the shared scroll positions are reset before the section
            // for the newly chosen sub page is drawn.
            if (DrawPageGrid(subPageSet, 4)) ResetPageScroll();
            AddSpace(10f);

            // If the title matches none of the three labels, nothing is drawn below the grid.
            var title = GetCurrentPage(subPageSet);
            if (title == MatchingCriteriaLabel) DrawXboxOneMatchingCriteriaSection(sp);
            else if (title == AxesLabel) DrawXboxOneAxesSection(sp);
            else if (title == ButtonsLabel) DrawXboxOneButtonsSection(sp);
        }

        /// <summary>
        /// The early returns inside DrawXboxOneMatchingCriteria still end inside this group, so
        /// EndVerticalGroup always runs and the layout group stays balanced.
        /// </summary>
        private void DrawXboxOneMatchingCriteriaSection(SerializedProperty sp) {
            GUILayout.Label(GetCurrentPage(subPageSet) + ":");
            BeginVerticalGroup(BoxStyle);
            DrawXboxOneMatchingCriteria(sp);
            EndVerticalGroup();
        }

        /// <summary>
        /// Same wrapper for axes. The guard in DrawXboxOneAxes returns before the group is closed
        /// here, so the Begin/End pair still matches.
        /// </summary>
        private void DrawXboxOneAxesSection(SerializedProperty sp) {
            GUILayout.Label(GetCurrentPage(subPageSet) + ":");
            BeginVerticalGroup(BoxStyle);
            DrawXboxOneAxes(sp);
            EndVerticalGroup();
        }

        private void DrawXboxOneButtonsSection(SerializedProperty sp) {
            GUILayout.Label(GetCurrentPage(subPageSet) + ":");
            BeginVerticalGroup(BoxStyle);
            DrawXboxOneButtons(sp);
            EndVerticalGroup();
        }

        private void DrawXboxOneMatchingCriteria(SerializedProperty sp) {
            // The parameter is replaced by its matchingCriteria child, and every lookup below is
            // relative to that child.
            sp = sp.FindPropertyRelative("matchingCriteria");
            SerializedProperty spe;

            spe = sp.FindPropertyRelative("disabled");
            DrawToggleProperty(spe, CreateGuiContentWithTooltip("Disable", "This controller definition for this platform will be ignored and never match any controllers."));

            // The disable toggle is read back right after it is drawn. When it is set, only the
            // message shows and the other criteria are hidden, though their stored values stay as
            // they are.
            if (GetBoolValue(spe)) {
                ShowPlatformDisabledMessage();
                return;
            }
            DrawToggleProperty(sp.FindPropertyRelative("alwaysMatch"), CreateGuiContentWithTooltip("Always Match", "Always match on this platform regardless of other matching criteria. Use this with caution!"));
            DrawToggleProperty(sp.FindPropertyRelative("productName_useRegex"), CreateGuiContentWithTooltip("Use Regex", "Match product names using Regex. Otherwise names are matched by case-insensitive string comparison."));
            // The scroll slot is passed by ref, so the list helper writes its scroll position
            // straight into pageScrollViews and that position carries over to the next repaint.
            // The product names are drawn row by row through the cached delegate.
            DrawArrayStackWithStrings(sp, "productName", CreateGuiContent("Product Name"), "Product Name", DrawXboxOneArrayElement_MatchingCriteria_ProductName_Delegate, ref pageScrollViews[nextPageScrollViewIndex], 200f, 800f, true, true);
        }

        /// <summary>
        /// This checks the total identifier count, while each row checks the mappable count. A
        /// project whose identifiers are all unmappable passes this check, and then each row shows
        /// its own message.
        /// </summary>
        private void DrawXboxOneAxes(SerializedProperty sp) {
            if (GetElementIdentifierCount(owner) == 0) {
                DrawInfoBox("You must create some Element Identifiers first.");
                return;
            }
            // Axes and buttons are both arrays under the elements child.
            sp = sp.FindPropertyRelative("elements");
            // Each array entry is drawn through the cached delegate, which calls
            // DrawXboxOneAxisElement with the array property and the entry's index.
            DrawArrayStackProperty(sp.FindPropertyRelative("axes"), CreateGuiContent(AxesLabel), "Axis", DrawXboxOneArrayElement_Axes_Delegate, ref pageScrollViews[nextPageScrollViewIndex], ListMinHeight, 800f, true, true);
        }

        private void DrawXboxOneButtons(SerializedProperty sp) {
            if (GetElementIdentifierCount(owner) == 0) {
                DrawInfoBox("You must create some Element Identifiers first.");
                return;
            }
            sp = sp.FindPropertyRelative("elements");
            // Buttons are drawn the same way, using the same scroll slot and height limits as the
            // axes list. Only one sub page is drawn per pass.
            DrawArrayStackProperty(sp.FindPropertyRelative("buttons"), CreateGuiContent(ButtonsLabel), "Button", DrawXboxOneArrayElement_Buttons_Delegate, ref pageScrollViews[nextPageScrollViewIndex], ListMinHeight, 800f, true, true);
        }

        /// <summary>
        /// Draw Product Names
        /// </summary>
        private void DrawXboxOneProductName(SerializedProperty sp, int index) {
            // The array holds strings, so the element itself is the text field's property and has
            // no child lookups.
            if (sp == null) return;
            var spe = sp.GetArrayElementAtIndex(index);
            if (spe == null) return;

            DrawTextFieldProperty(spe, CreateGuiContent("Product Name"), false, null, -1);
        }

        /// <summary>
        /// Draws one axis row for the Xbox One page. Its fields, ranges and branches match
        /// DrawOuyaAxisElement, so a change made to one should be made to the other too.
        /// </summary>
        private void DrawXboxOneAxisElement(SerializedProperty sp, int index) {
            // These guards match those in the Ouya axis row, so a null array or element leaves the
            // row empty.
            if (sp == null) return;
            var spe = sp.GetArrayElementAtIndex(index);
            if (spe == null) return;

            string[] elementIdentifierNames = null; int[] elementIdentifierIds = null;
            // Zero mappable identifiers ends the row here, before the source type and axis info
            // fields.
            if (GetMappableElementIdentifierInfo(owner, ref elementIdentifierNames, ref elementIdentifierIds) == 0) {
                DrawInfoBox("No mappable Element Idenfiers found!");
                return;
            }
            DrawEnumPopupWithNames(spe.FindPropertyRelative("elementIdentifier"), CreateGuiContent("Element Identifier"), elementIdentifierNames, elementIdentifierIds);
            int sourceType = 0;
            DrawEnumPopupIndexed(spe.FindPropertyRelative("sourceType"), CreateGuiContentWithTooltip("Source Type", "The source hardware element type this axis is drawn from."), typeof(Rewired.Data.Mapping.HardwareElementSourceType), ref sourceType);
            // The value compared here is the one DrawEnumPopupIndexed wrote back through ref. It
            // starts at zero.
            switch (sourceType) {
                case (int)Rewired.Data.Mapping.HardwareElementSourceType.Axis:
                    DrawIntFieldProperty(spe.FindPropertyRelative("sourceAxis"), CreateGuiContent("Source Axis"), 0, 128);
                    DrawEnumPopupProperty(spe.FindPropertyRelative("sourceAxisRange"), CreateGuiContent("Source Axis Range"), typeof(AxisRange));
                    DrawToggleProperty(spe.FindPropertyRelative("invert"), CreateGuiContent("Invert"));
                    DrawFloatFieldProperty(spe.FindPropertyRelative("axisDeadZone"), CreateGuiContent("Dead Zone"), 0.0f, 1.0f);
                    DrawToggleProperty(spe.FindPropertyRelative("calibrateAxis"), CreateGuiContentWithTooltip("Calibrate Axis", "Adjust min, max, and zero values."));
                    // Only when calibration is on do the zero, min and max fields show, each
                    // clamped to -1 to 1. Turning it off hides them without clearing them.
                    if (GetBoolValue(spe.FindPropertyRelative("calibrateAxis"))) {
                        DrawFloatFieldProperty(spe.FindPropertyRelative("axisZero"), CreateGuiContent("Axis Zero"), -1.0f, 1.0f);
                        DrawFloatFieldProperty(spe.FindPropertyRelative("axisMin"), CreateGuiContent("Axis Min"), -1.0f, 1.0f);
                        DrawFloatFieldProperty(spe.FindPropertyRelative("axisMax"), CreateGuiContent("Axis Max"), -1.0f, 1.0f);
                    }
                    break;
                case (int)Rewired.Data.Mapping.HardwareElementSourceType.Button:
                    DrawIntFieldProperty(spe.FindPropertyRelative("sourceButton"), CreateGuiContent("Source Button"), 0, 256);
                    DrawEnumPopupProperty(spe.FindPropertyRelative("buttonAxisContribution"), CreateGuiContent("Axis Contribution"), typeof(Pole));
                    break;
                case (int)Rewired.Data.Mapping.HardwareElementSourceType.Key:
                    DrawInfoBox("Key source not currently supported.");
                    break;
                default:
                    DrawInfoBox("Source type not currently supported.");
                    break;
            }
            // Drawn whatever the source type, so a Key or unsupported axis still carries a data
            // format and a polling flag.
            DrawEnumPopupProperty(spe.FindPropertyRelative("axisInfo._dataFormat"), CreateGuiContentWithTooltip("Axis Data Format", "The type of data this axis returns.\n\nAbsolute: Returns the current value of the axis every update. Most joysticks are Absolute.\nRelative: Returns change in axis value every update. Use this for axes that return delta values."), typeof(Rewired.Data.Mapping.AxisDataFormat));
            DrawToggleProperty(spe.FindPropertyRelative("axisInfo._excludeFromPolling"), CreateGuiContentWithTooltip("Exclude From Polling", "Excludes this axis from polling. Enable this for axes that do not return easily user-controller values such as axes used for gyroscopes and accelerometers."));
        }

        /// <summary>
        /// Draws one button row for the Xbox One page. It matches DrawOuyaButtonElement field for
        /// field.
        /// </summary>
        private void DrawXboxOneButtonElement(SerializedProperty sp, int index) {
            if (sp == null) return;
            var spe = sp.GetArrayElementAtIndex(index);
            if (spe == null) return;

            string[] elementIdentifierNames = null; int[] elementIdentifierIds = null;
            // Returning here skips the buttonInfo polling toggle as well.
            if (GetMappableElementIdentifierInfo(owner, ref elementIdentifierNames, ref elementIdentifierIds) == 0) {
                DrawInfoBox("No mappable Element Idenfiers found!");
                return;
            }
            DrawEnumPopupWithNames(spe.FindPropertyRelative("elementIdentifier"), CreateGuiContent("Element Identifier"), elementIdentifierNames, elementIdentifierIds);
            int index_sourceType = 0;
            DrawEnumPopupIndexed(spe.FindPropertyRelative("sourceType"), CreateGuiContent("Source Type"), typeof(Rewired.Data.Mapping.HardwareElementSourceType), ref index_sourceType);
            switch (index_sourceType) {
                case (int)Rewired.Data.Mapping.HardwareElementSourceType.Axis:
                    // For an axis source, this row picks a UnityAxis enum value. The axis row
                    // instead takes an integer index from 0 to 128.
                    DrawEnumPopupProperty(spe.FindPropertyRelative("sourceAxis"), CreateGuiContent("Source Axis"), typeof(Rewired.Platforms.UnityAxis));
                    DrawEnumPopupProperty(spe.FindPropertyRelative("sourceAxisPole"), CreateGuiContent("Source Axis Pole"), typeof(Pole));
                    DrawFloatFieldProperty(spe.FindPropertyRelative("axisDeadZone"), CreateGuiContentWithTooltip("Dead Zone", "If axis value is within the dead zone, it will not register a button press. Range: 0 - 1."), 0.0f, 1.0f);
                    break;
                case (int)Rewired.Data.Mapping.HardwareElementSourceType.Button:
                    DrawIntFieldProperty(spe.FindPropertyRelative("sourceButton"), CreateGuiContent("Source Button"), 0, 256);
                    break;
                case (int)Rewired.Data.Mapping.HardwareElementSourceType.Key:
                    DrawInfoBox("Key source not currently supported.");
                    break;
                default:
                    DrawInfoBox("Source type not currently supported.");
                    break;
            }
            // Shown for every source type, including Key and unsupported ones, because it comes
            // after the switch.
            DrawToggleProperty(spe.FindPropertyRelative("buttonInfo._excludeFromPolling"), CreateGuiContentWithTooltip("Exclude From Polling", "Excludes this button from polling. Enable this for buttons that do not return easily user-controller values such as multi-stage buttons or buttons that activate by touch and press."));
        }

        /// <summary>
        /// Cached in its backing field so the product name list reuses one delegate on every repaint.
        /// </summary>
        private System.Action<SerializedProperty, int> DrawXboxOneArrayElement_MatchingCriteria_ProductName_Delegate {
            get {
                if (_DrawXboxOneArrayElement_MatchingCriteria_ProductName_Delegate == null) {
                    // Binds DrawXboxOneProductName, which draws a plain text field for each name
                    // with no identifier lookup.
                    _DrawXboxOneArrayElement_MatchingCriteria_ProductName_Delegate = new System.Action<SerializedProperty, int>(DrawXboxOneProductName);
                }
                return _DrawXboxOneArrayElement_MatchingCriteria_ProductName_Delegate;
            }
        }

        /// <summary>
        /// Cached in its backing field the same way.
        /// </summary>
        private System.Action<SerializedProperty, int> DrawXboxOneArrayElement_Axes_Delegate {
            get {
                if (_DrawXboxOneArrayElement_Axes_Delegate == null) {
                    _DrawXboxOneArrayElement_Axes_Delegate = new System.Action<SerializedProperty, int>(DrawXboxOneAxisElement);
                }
                return _DrawXboxOneArrayElement_Axes_Delegate;
            }
        }

        /// <summary>
        /// Cached in its backing field the same way.
        /// </summary>
        private System.Action<SerializedProperty, int> DrawXboxOneArrayElement_Buttons_Delegate {
            get {
                if (_DrawXboxOneArrayElement_Buttons_Delegate == null) {
                    _DrawXboxOneArrayElement_Buttons_Delegate = new System.Action<SerializedProperty, int>(DrawXboxOneButtonElement);
                }
                return _DrawXboxOneArrayElement_Buttons_Delegate;
            }
        }

        /// <summary>
        /// Follows the same steps as DrawXboxOnePage with the PS4 page set and the "ps4" tag. The
        /// pageChanged argument is not read here either.
        /// </summary>
        private void DrawPs4Page(bool pageChanged) {
            // This must run first, because the grid, the title check and the section headers all
            // read subPageSet.
            subPageSet = ps4PageSet;
            const string platformTag = "ps4";

            GUILayout.Label(GetCurrentPage(mainPageSet) + ":");

            SerializedProperty sp;
            // The out property comes from the "ps4" entry of the property cache, and every PS4
            // section below edits it.
            DrawVariants(GetCachedProperty(propertyCache, owner, platformTag), out sp);
            // As on the Xbox page, a true result from the grid resets scrolling before the
            // selected section is drawn.
            if (DrawPageGrid(subPageSet, 4)) ResetPageScroll();
            AddSpace(10f);

            // A title that matches none of the labels leaves the area below the grid empty.
            var title = GetCurrentPage(subPageSet);
            if (title == MatchingCriteriaLabel) DrawPs4MatchingCriteriaSection(sp);
            else if (title == AxesLabel) DrawPs4AxesSection(sp);
            else if (title == ButtonsLabel) DrawPs4ButtonsSection(sp);
        }

        /// <summary>
        /// Wraps the PS4 matching criteria in a boxed group. Begin and End run around the call, so
        /// any early return inside it stays balanced.
        /// </summary>
        private void DrawPs4MatchingCriteriaSection(SerializedProperty sp) {
            GUILayout.Label(GetCurrentPage(subPageSet) + ":");
            BeginVerticalGroup(BoxStyle);
            DrawPS4MatchingCriteria(sp);
            EndVerticalGroup();
        }

        /// <summary>
        /// Wraps the PS4 axes list in the same way.
        /// </summary>
        private void DrawPs4AxesSection(SerializedProperty sp) {
            GUILayout.Label(GetCurrentPage(subPageSet) + ":");
            BeginVerticalGroup(BoxStyle);
            DrawPS4Axes(sp);
            EndVerticalGroup();
        }

        /// <summary>
        /// Wraps the PS4 buttons list in the same way.
        /// </summary>
        private void DrawPs4ButtonsSection(SerializedProperty sp) {
            GUILayout.Label(GetCurrentPage(subPageSet) + ":");
            BeginVerticalGroup(BoxStyle);
            DrawPS4Buttons(sp);
            EndVerticalGroup();
        }
    }
}
