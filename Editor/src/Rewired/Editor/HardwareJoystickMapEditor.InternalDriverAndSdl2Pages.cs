/*
 * Draws the editor pages where a joystick map's Internal Driver and SDL2 platform settings are
 * edited. Each page method stores its sub-page set in the shared subPageSet field and labels
 * itself from the main page set. It then resolves the platform settings property through
 * DrawVariants and shows a four-column sub-page grid. Finally it dispatches to a
 * matching-criteria, axes or buttons section. Each section wraps its content in a labeled box
 * group. Per-element drawers for arrays are exposed as cached Action delegates, which the
 * array-stack drawers call with the array property and an element index.
 */
using UnityEngine;
using UnityEditor;
using System;
using Rewired;
using Rewired.Utils;
using Rewired.Platforms;
using Rewired.Data.Mapping;

namespace Rewired.Editor {
    public partial class HardwareJoystickMapEditor : EditorWindow {

        #region UI Methods

        /// <summary>
        /// Top-level Internal Driver page, whose settings live under the fixed "internalDriver" key
        /// on the cached owner property.
        /// </summary>
        void DrawInternalDriverPage(bool pageChanged) {
            // Must be assigned before anything below runs, because the sub-page wrappers label
            // themselves with GetCurrentPage(subPageSet) and the switch reads the same field.
            subPageSet = internalDriverPageSet;

            const string platformKey = "internalDriver";

            DrawLabel(GetCurrentPage(mainPageSet) + ":", new GUILayoutOption[0]);

            SerializedProperty platformSettings;
            // DrawVariants hands back, through its out parameter, the settings property that every
            // sub-page below navigates with relative paths.
            DrawVariants(GetCachedProperty(propertyCache, owner, platformKey), out platformSettings);

            // When the grid call returns true, the page scroll state is reset through
            // ResetPageScroll before the sub-page is drawn.
            if(DrawPageGrid(subPageSet, 4)) {
                ResetPageScroll();
            }
            AddSpace(10f);

            // Map sub-pages
            switch(GetCurrentPage(subPageSet)) {

                // Sub-pages are chosen by comparing the current page name with label constants, so
                // a current page matching none of these three cases draws nothing below the grid.
                case MatchingCriteriaLabel:
                    DrawInternalDriverMatchingCriteriaPage(platformSettings);
                    break;

                case AxesLabel:
                    DrawInternalDriverAxesPage(platformSettings);
                    break;

                case ButtonsLabel:
                    DrawInternalDriverButtonsPage(platformSettings);
                    break;
            }
        }

        /// <summary>
        /// Each of the three wrappers draws the sub-page name as a label, then the content inside a
        /// BoxStyle vertical group. Begin and End must stay paired even if the content returns
        /// early.
        /// </summary>
        void DrawInternalDriverMatchingCriteriaPage(SerializedProperty platformSettings) {
            DrawLabel(GetCurrentPage(subPageSet) + ":", new GUILayoutOption[0]);
            BeginVerticalGroup(BoxStyle);
            DrawInternalDriverMatchingCriteria(platformSettings);
            EndVerticalGroup();
        }

        void DrawInternalDriverAxesPage(SerializedProperty platformSettings) {
            DrawLabel(GetCurrentPage(subPageSet) + ":", new GUILayoutOption[0]);
            BeginVerticalGroup(BoxStyle);
            DrawInternalDriverAxes(platformSettings);
            EndVerticalGroup();
        }

        void DrawInternalDriverButtonsPage(SerializedProperty platformSettings) {
            DrawLabel(GetCurrentPage(subPageSet) + ":", new GUILayoutOption[0]);
            BeginVerticalGroup(BoxStyle);
            DrawInternalDriverButtons(platformSettings);
            EndVerticalGroup();
        }

        /// <summary>
        /// The parameter is reassigned to the "matchingCriteria" child, so every field below is
        /// looked up relative to that child rather than to the platform root.
        /// </summary>
        void DrawInternalDriverMatchingCriteria(SerializedProperty platformSettings) {
            platformSettings = platformSettings.FindPropertyRelative("matchingCriteria");

            var disabled = platformSettings.FindPropertyRelative("disabled");

            // Disabled
            DrawToggleProperty(disabled, new GUIContent("Disable", "This controller definition for this platform will be ignored and never match any controllers."));

            // Once the definition is disabled, only a message is shown and the remaining criteria
            // are hidden. Their serialized values are left as they were.
            if(disabled.boolValue) {
                ShowPlatformDisabledMessage();
                return;
            }

            // Always match
            DrawToggleProperty(platformSettings.FindPropertyRelative("alwaysMatch"), new GUIContent("Always Match", "Always match on this platform regardless of other matching criteria. Use this with caution!"));

            // Axis Count
            DrawIntFieldProperty(platformSettings.FindPropertyRelative("axisCount"), new GUIContent("Axis Count"), 0, MaxElementCount);

            // Button Count
            DrawIntFieldProperty(platformSettings.FindPropertyRelative("buttonCount"), new GUIContent("Button Count"), 0, MaxElementCount);

            // Hat Count
            DrawIntFieldProperty(platformSettings.FindPropertyRelative("hatCount"), new GUIContent("Hat Count"), 0, MaxElementCount);

            // Product name
            DrawToggleProperty(platformSettings.FindPropertyRelative("productName_useRegex"), new GUIContent("Use Regex", "Match product names using Regex. Otherwise names are matched by case-insensitive string comparison."));
            // The scroll slot is passed by reference so the array-stack drawer can update the
            // stored scroll state in place. The product-name and VID/PID stacks both pass the slot
            // selected by nextPageScrollViewIndex.
            DrawArrayStackWithStrings(platformSettings, "productName", new GUIContent("Product Name"), "Product Name", DrawFallbackArrayElement_MatchingCriteria_ProductName_Delegate,
                ref pageScrollViews[nextPageScrollViewIndex], 200f, 800f, true, true);

            // Vid / Pid
            DrawArrayStackWithStrings(platformSettings, "vidPid", new GUIContent("Vendor Id / Product Id"), "VID/PID", DrawInternalDriverArrayElement_MatchingCriteria_VidPid_Delegate,
                ref pageScrollViews[nextPageScrollViewIndex], 200f, 800f, true, true);
        }

        /// <summary>
        /// Axis mappings refer to element identifiers, so with none defined on the owner an info
        /// box replaces the list. The axes array is read from the "elements.axes" path.
        /// </summary>
        void DrawInternalDriverAxes(SerializedProperty platformSettings) {
            if(GetElementIdentifierCount(owner) == 0) {
                DrawInfoBox("You must create some Element Identifiers first.");
                return;
            }
            platformSettings = platformSettings.FindPropertyRelative("elements");

            // Axes
            DrawArrayStackProperty(platformSettings.FindPropertyRelative("axes"), new GUIContent(AxesLabel), "Axis", DrawInternalDriverArrayElement_Axes_Delegate,
                ref pageScrollViews[nextPageScrollViewIndex], ListMinHeight, 800f, true, true);
        }

        /// <summary>
        /// Same guard as the axes page. The buttons array is reached through "elements" then
        /// "buttons" in a single chained lookup.
        /// </summary>
        void DrawInternalDriverButtons(SerializedProperty platformSettings) {
            if(GetElementIdentifierCount(owner) == 0) {
                DrawInfoBox("You must create some Element Identifiers first.");
                return;
            }
            
            // Buttons
            DrawArrayStackProperty(platformSettings.FindPropertyRelative("elements").FindPropertyRelative("buttons"), new GUIContent(ButtonsLabel), "Button", DrawInternalDriverArrayElement_Buttons_Delegate,
                ref pageScrollViews[nextPageScrollViewIndex], ListMinHeight, 800f, true, true);
        }

        /// <summary>
        /// Called once per array index by the array-stack drawer. A null array or element is
        /// skipped silently rather than drawing an empty field.
        /// </summary>
        void DrawInternalDriverProductNameElement(SerializedProperty arrayProperty, int index) {
            if(arrayProperty != null) {
                var productName = arrayProperty.GetArrayElementAtIndex(index);
                if(productName != null) {
                    DrawTextFieldProperty(productName, new GUIContent("Product Name"), false, null, -1);
                }
            }
        }

        /// <summary>
        /// Each VID/PID entry is a struct-like element with separate "vendorId" and "productId"
        /// integers. Both are drawn without the min/max bounds used by the count fields.
        /// </summary>
        void DrawVidPidElement(SerializedProperty arrayProperty, int index) {
            if(arrayProperty != null) {
                var vidPid = arrayProperty.GetArrayElementAtIndex(index);
                if(vidPid != null) {
                    DrawIntFieldSimple(vidPid.FindPropertyRelative("vendorId"), new GUIContent("Vendor Id"));
                    DrawIntFieldSimple(vidPid.FindPropertyRelative("productId"), new GUIContent("Product Id"));
                }
            }
        }

        /// <summary>
        /// Per-axis drawer. It shows the identifier popup, then source-specific fields chosen by
        /// the selected source type, then data format and polling options common to every source.
        /// </summary>
        void DrawInternalDriverAxisElement(SerializedProperty arrayProperty, int index) {
            if(arrayProperty != null) {
                
                var axis = arrayProperty.GetArrayElementAtIndex(index);
                if(axis == null) return;

                // Element Identifier
                string[] elementIdentifierNames = null;
                int[] elementIdentifierValues = null;
                // The names and values arrays start null and are filled through ref by
                // GetMappableElementIdentifierInfo, whose return value is the count. A count of
                // zero stops drawing this axis entirely, including the fields after the switch.
                if(GetMappableElementIdentifierInfo(owner, ref elementIdentifierNames, ref elementIdentifierValues) == 0) {
                    DrawInfoBox("No mappable Element Idenfiers found!");
                    return;
                }
                DrawEnumPopupWithNames(axis.FindPropertyRelative("elementIdentifier"), new GUIContent("Element Identifier"), elementIdentifierNames, elementIdentifierValues);

                // Source type
                int sourceTypeEnumValue = 0;
                // The popup writes the chosen source type into sourceTypeEnumValue through ref.
                // The switch below uses that local, starting from 0, instead of rereading the
                // property.
                DrawEnumPopupIndexed(axis.FindPropertyRelative("sourceType"), new GUIContent("Source Type", "The source hardware element type this axis is drawn from."), typeof(HardwareElementSourceTypeWithHat), ref sourceTypeEnumValue);

                // Source
                switch((HardwareElementSourceTypeWithHat)sourceTypeEnumValue) {

                    // An axis source takes an axis index clamped to 0–56, plus range, invert and
                    // dead zone (0–1). The calibration fields appear only while calibrateAxis is
                    // on.
                    case HardwareElementSourceTypeWithHat.Axis:
                        {
                            // Source Axis
                            DrawIntFieldProperty(axis.FindPropertyRelative("sourceAxis"), new GUIContent("Source Axis"), 0, 56);

                            // Source Axis Range
                            DrawEnumPopupProperty(axis.FindPropertyRelative("sourceAxisRange"), new GUIContent("Source Axis Range"), typeof(AxisRange));

                            // Invert
                            DrawToggleProperty(axis.FindPropertyRelative("invert"), new GUIContent("Invert"));

                            // Dead zone
                            DrawFloatFieldProperty(axis.FindPropertyRelative("axisDeadZone"), new GUIContent("Dead Zone"), 0.0f, 1.0f);

                            // Calibrate axis
                            var calibrateAxis = axis.FindPropertyRelative("calibrateAxis");
                            DrawToggleProperty(calibrateAxis, new GUIContent("Calibrate Axis", "Adjust min, max, and zero values."));

                            // Calibration settings
                            if(calibrateAxis.boolValue) {
                                // Zero, min and max are each clamped to -1..1 independently.
                                // Nothing here enforces that min stays below zero or that zero
                                // stays below max.
                                DrawFloatFieldProperty(axis.FindPropertyRelative("axisZero"), new GUIContent("Axis Zero"), -1.0f, 1.0f);
                                DrawFloatFieldProperty(axis.FindPropertyRelative("axisMin"), new GUIContent("Axis Min"), -1.0f, 1.0f);
                                DrawFloatFieldProperty(axis.FindPropertyRelative("axisMax"), new GUIContent("Axis Max"), -1.0f, 1.0f);
                            }
                        }
                        break;

                    // A button feeding an axis uses a button index clamped to 0–256. Its Pole
                    // value decides which side of the axis the press contributes to.
                    case HardwareElementSourceTypeWithHat.Button:
                        {
                            // Source button
                            DrawIntFieldProperty(axis.FindPropertyRelative("sourceButton"), new GUIContent("Source Button"), 0, 256);

                            // Button axis contribution
                            DrawEnumPopupProperty(axis.FindPropertyRelative("buttonAxisContribution"), new GUIContent("Axis Contribution"), typeof(Pole));
                        }
                        break;

                    // A hat source allows hat indices 0–3. The chosen direction and range pick
                    // which part of the hat drives the axis, and invert applies as in the axis
                    // case.
                    case HardwareElementSourceTypeWithHat.Hat:
                        {
                            // Source hat
                            DrawIntFieldProperty(axis.FindPropertyRelative("sourceHat"), new GUIContent("Source Hat"), 0, 3);

                            // Hat direction
                            DrawEnumPopupProperty(axis.FindPropertyRelative("sourceHatDirection"), new GUIContent("Hat Direction"), typeof(AxisDirection));

                            // Hat range
                            DrawEnumPopupProperty(axis.FindPropertyRelative("sourceHatRange"), new GUIContent("Hat Range"), typeof(AxisRange));

                            // Invert
                            DrawToggleProperty(axis.FindPropertyRelative("invert"), new GUIContent("Invert"));
                        }
                        break;

                    // Key sources and any unlisted type only show a message. Their stored source
                    // fields are neither drawn nor changed.
                    case HardwareElementSourceTypeWithHat.Key:
                        DrawInfoBox("Key source not currently supported.");
                        break;

                    // Whatever source type was chosen, execution continues after the switch to
                    // draw the axis data format and the polling-exclusion toggle from the nested
                    // axisInfo fields.
                    default:
                        DrawInfoBox("Source type not currently supported.");
                        break;
                }

                // Axis Data format
                DrawEnumPopupProperty(
                    axis.FindPropertyRelative("axisInfo._dataFormat"), 
                    new GUIContent("Axis Data Format", "The type of data this axis returns.\n\nAbsolute: Returns the current value of the axis every update. Most joysticks are Absolute.\nRelative: Returns change in axis value every update. Use this for axes that return delta values."), 
                    typeof(AxisDataFormat)
                );

                // Exclude from polling
                DrawToggleProperty(axis.FindPropertyRelative("axisInfo._excludeFromPolling"), new GUIContent("Exclude From Polling", "Excludes this axis from polling. Enable this for axes that do not return easily user-controller values such as axes used for gyroscopes and accelerometers."));
            }
        }

        /// <summary>
        /// Per-button drawer, installed by the buttons delegate below. It follows the same pattern
        /// as the axis drawer: identifier popup, source type popup, source-specific fields, then
        /// the polling option.
        /// </summary>
        void DrawInternalDriverAndSdl2ButtonElement(SerializedProperty arrayProperty, int index) {
            if(arrayProperty != null) {

                var button = arrayProperty.GetArrayElementAtIndex(index);
                if(button == null) return;

                // Element Identifier
                string[] elementIdentifierNames = null;
                int[] elementIdentifierValues = null;
                // As with axes, a zero count of mappable identifiers ends this element's drawing
                // before the source type and polling fields.
                if(GetMappableElementIdentifierInfo(owner, ref elementIdentifierNames, ref elementIdentifierValues) == 0) {
                    DrawInfoBox("No mappable Element Idenfiers found!");
                    return;
                }
                DrawEnumPopupWithNames(button.FindPropertyRelative("elementIdentifier"), new GUIContent("Element Identifier"), elementIdentifierNames, elementIdentifierValues);

                // Source type
                int sourceTypeEnumValue = 0;
                DrawEnumPopupIndexed(button.FindPropertyRelative("sourceType"), new GUIContent("Source Type"), typeof(HardwareElementSourceTypeWithHat), ref sourceTypeEnumValue);

                // Source
                switch((HardwareElementSourceTypeWithHat)sourceTypeEnumValue) {

                    // For a button driven by an axis, the source axis is chosen from the UnityAxis
                    // enum, not typed as an integer as on the axis page. A Pole then selects which
                    // half of that axis presses the button.
                    case HardwareElementSourceTypeWithHat.Axis:
                        {
                            // Source axis
                            DrawEnumPopupProperty(button.FindPropertyRelative("sourceAxis"), new GUIContent("Source Axis"), typeof(UnityAxis));

                            // Pole
                            DrawEnumPopupProperty(button.FindPropertyRelative("sourceAxisPole"), new GUIContent("Source Axis Pole"), typeof(Pole));

                            // Dead zone
                            DrawFloatFieldProperty(button.FindPropertyRelative("axisDeadZone"), new GUIContent("Dead Zone", "If axis value is within the dead zone, it will not register a button press. Range: 0 - 1."), 0.0f, 1.0f);
                        }
                        break;

                    case HardwareElementSourceTypeWithHat.Button:
                        {
                            // Source button
                            DrawIntFieldProperty(button.FindPropertyRelative("sourceButton"), new GUIContent("Source Button"), 0, 256);
                        }
                        break;

                    // A hat-driven button stores both a hat type and a direction. The set of valid
                    // directions depends on the type, so the two fields are handled together.
                    case HardwareElementSourceTypeWithHat.Hat:
                        {
                            // Source hat
                            DrawIntFieldProperty(button.FindPropertyRelative("sourceHat"), new GUIContent("Source Hat"), 0, 3);

                            // Hat Type
                            var sourceHatType = button.FindPropertyRelative("sourceHatType");

                            // Source Hat Direction
                            var sourceHatDirection = button.FindPropertyRelative("sourceHatDirection");

                            // The validity check runs only when the hat-type popup call returns
                            // true and the type is now FourWay. A stored direction absent from
                            // fourWayHatDirectionValues is then reset to 0, so the restricted
                            // popup below starts from a listed value.
                            if(DrawEnumPopupProperty(sourceHatType, new GUIContent("Hat Type"), typeof(HatType)) && sourceHatType.intValue == (int)HatType.FourWay) {
                                // Make sure it's valid
                                if(!ArrayTools.Contains<int>(fourWayHatDirectionValues, sourceHatDirection.intValue)) {
                                    SetSerializedPropertyValue(sourceHatDirection, 0);
                                }
                            }

                            // FourWay shows only the four-way names and values. EightWay shows the
                            // full HatDirection enum, and any other hat type shows no direction
                            // field at all.
                            if(sourceHatType.intValue == (int)HatType.FourWay) {
                                DrawEnumPopupWithNames(sourceHatDirection, new GUIContent("Hat Direction"), fourWayHatDirectionNames, fourWayHatDirectionValues);
                            } else if(sourceHatType.intValue == (int)HatType.EightWay) {
                                DrawEnumPopupProperty(sourceHatDirection, new GUIContent("Hat Direction"), typeof(HatDirection));
                            }
                        }
                        break;

                    // Key sources and unknown types only show a message. The polling toggle after
                    // the switch is still drawn for them.
                    case HardwareElementSourceTypeWithHat.Key:
                        DrawInfoBox("Key source not currently supported.");
                        break;

                    default:
                        DrawInfoBox("Source type not currently supported.");
                        break;
                }

                // Exclude from polling
                DrawToggleProperty(button.FindPropertyRelative("buttonInfo._excludeFromPolling"), new GUIContent("Exclude From Polling", "Excludes this button from polling. Enable this for buttons that do not return easily user-controller values such as multi-stage buttons or buttons that activate by touch and press."));
            }
        }

        /// <summary>
        /// Same layout as the Internal Driver page, but the settings key comes from the caller. One
        /// method can therefore edit whichever SDL2 settings property the caller names.
        /// </summary>
        void DrawSdl2Page(bool pageChanged, string platformKey) {
            subPageSet = sdl2PageSet;

            DrawLabel(GetCurrentPage(mainPageSet) + ":", new GUILayoutOption[0]);

            SerializedProperty platformSettings;
            DrawVariants(GetCachedProperty(propertyCache, owner, platformKey), out platformSettings);

            // A true result from the grid resets page scrolling, as on the Internal Driver page.
            if(DrawPageGrid(subPageSet, 4)) {
                ResetPageScroll();
            }
            AddSpace(10f);

            // Map sub-pages
            switch(GetCurrentPage(subPageSet)) {

                // Dispatch again matches label constants, so an unmatched current page leaves the
                // area below the grid empty.
                case MatchingCriteriaLabel:
                    DrawSdl2MatchingCriteriaSection(platformSettings);
                    break;

                case AxesLabel:
                    DrawSdl2AxesSection(platformSettings);
                    break;

                case ButtonsLabel:
                    DrawSdl2ButtonsSection(platformSettings);
                    break;
            }
        }

        /// <summary>
        /// SDL2 wrappers mirror the Internal Driver ones: a label from the sub-page set, then
        /// content inside a paired BoxStyle vertical group.
        /// </summary>
        void DrawSdl2MatchingCriteriaSection(SerializedProperty platformSettings) {
            DrawLabel(GetCurrentPage(subPageSet) + ":", new GUILayoutOption[0]);
            BeginVerticalGroup(BoxStyle);
            DrawSdl2MatchingCriteria(platformSettings);
            EndVerticalGroup();
        }

        void DrawSdl2AxesSection(SerializedProperty platformSettings) {
            DrawLabel(GetCurrentPage(subPageSet) + ":", new GUILayoutOption[0]);
            BeginVerticalGroup(BoxStyle);
            DrawSdl2Axes(platformSettings);
            EndVerticalGroup();
        }

        void DrawSdl2ButtonsSection(SerializedProperty platformSettings) {
            DrawLabel(GetCurrentPage(subPageSet) + ":", new GUILayoutOption[0]);
            BeginVerticalGroup(BoxStyle);
            DrawSdl2Buttons(platformSettings);
            EndVerticalGroup();
        }

        #endregion

        #region UI Delegates

        /// <summary>
        /// Each delegate property builds its Action from a method group on first use and stores it
        /// in a backing field. Later repaints then reuse one instance instead of allocating a new
        /// delegate on every call.
        /// </summary>
        Action<SerializedProperty, int> DrawInternalDriverArrayElement_MatchingCriteria_ProductName_Delegate {
            get {
                return _DrawInternalDriverArrayElement_MatchingCriteria_ProductName_Delegate ?? (_DrawInternalDriverArrayElement_MatchingCriteria_ProductName_Delegate = DrawInternalDriverProductNameElement);
            }
        }

        /// <summary>
        /// Hands the VID/PID element drawer to the matching-criteria array stack, cached the same
        /// way.
        /// </summary>
        Action<SerializedProperty, int> DrawInternalDriverArrayElement_MatchingCriteria_VidPid_Delegate {
            get {
                return _DrawInternalDriverArrayElement_MatchingCriteria_VidPid_Delegate ?? (_DrawInternalDriverArrayElement_MatchingCriteria_VidPid_Delegate = DrawVidPidElement);
            }
        }

        /// <summary>
        /// Cached Action for the per-axis drawer used by the Internal Driver axes list.
        /// </summary>
        Action<SerializedProperty, int> DrawInternalDriverArrayElement_Axes_Delegate {
            get {
                return _DrawInternalDriverArrayElement_Axes_Delegate ?? (_DrawInternalDriverArrayElement_Axes_Delegate = DrawInternalDriverAxisElement);
            }
        }

        /// <summary>
        /// The Internal Driver buttons list uses the button drawer that is also named for SDL2. Any
        /// change to that drawer affects every list using this delegate.
        /// </summary>
        Action<SerializedProperty, int> DrawInternalDriverArrayElement_Buttons_Delegate {
            get {
                return _DrawInternalDriverArrayElement_Buttons_Delegate ?? (_DrawInternalDriverArrayElement_Buttons_Delegate = DrawInternalDriverAndSdl2ButtonElement);
            }
        }

        #endregion
    }
}
