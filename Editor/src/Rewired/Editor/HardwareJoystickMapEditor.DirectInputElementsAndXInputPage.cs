/*
 * Draws the editor GUI for the DirectInput element entries of a hardware joystick map and for the
 * XInput page. Axis and button element drawers work the same way. Each one resolves the array
 * entry and stops if there are no mappable element identifiers. It then draws an identifier popup
 * and a source type popup, and shows the fields for the chosen source type. DrawSourceAxisFields
 * is shared by the axis, button and custom source data drawers, and picks Raw Input or DirectInput
 * axis names from the current main page. Element drawers are handed to array stacks through lazily
 * cached delegates. The custom calculation branch nests DrawCustomSourceDataElement the same way,
 * so the data entries draw inside the same window. The XInput page fetches the controller map
 * through DrawVariants, then sends that map property to one of three sub-page drawers chosen by
 * label.
 */
namespace Rewired.Editor {
    using System;
    using UnityEditor;
    using UnityEngine;
    using Rewired;
    using Rewired.Data;
    using Rewired.Data.Mapping;
    using Rewired.Platforms;
    using Rewired.Editor.EditorUtils;
    using Rewired.Utils;

    public partial class HardwareJoystickMapEditor : EditorWindow {
		
        /// <summary>
        /// Draws one entry of an axes array; its (SerializedProperty, int) shape lets it be wrapped
        /// in the cached Action delegate below. It returns without drawing anything if the array or
        /// the entry at index is null.
        /// </summary>
        private void DrawDirectInputAxisElement(SerializedProperty arrayElement, int index) {
            if(arrayElement == null) return;

            SerializedProperty element = GetArrayElementAtIndex(arrayElement, index);
            if(element == null) return;

            #region No Mappable Hardware Elements?

            string[] elementIdentifierNames = null;
            int[] elementIdentifierValues = null;
            // GetMappableElementIdentifierInfo fills the parallel name and value arrays and
            // returns how many there are. A count of zero shows the info box and returns early, so
            // nothing else for this entry is drawn, not even the data format and polling fields.
            if(GetMappableElementIdentifierInfo(owner, ref elementIdentifierNames, ref elementIdentifierValues) == 0) {
                DrawInfoBox("No mappable Element Idenfiers found!");
                return;
            }

            #endregion

            #region Element Identifier

            // The popup lists the names but stores the matching int from elementIdentifierValues,
            // so the two arrays must stay the same length and order.
            EditorUtils.GUITools.DrawEnumPopup(element.FindPropertyRelative("elementIdentifier"), new GUIContent("Element Identifier"), elementIdentifierNames, elementIdentifierValues);

            #endregion

            #region Source Type

            // The ref parameter requires an assigned variable; the switch branches on the value
            // the popup leaves in sourceType.
            int sourceType = 0;
            DrawEnumPopupIndexed(element.FindPropertyRelative("sourceType"), new GUIContent("Source Type", "The source hardware element type this axis is drawn from."), typeof(HardwareElementSourceTypeWithHat), ref sourceType);

            #endregion

            // Whichever branch runs, including the unsupported ones, the axis data format and
            // exclude-from-polling fields after the switch are still drawn for this entry.
            switch(sourceType) {

                #region Button

                // A button feeding an axis: the button index is clamped to 0..127, and the pole
                // chooses which side of the axis the press contributes to.
                case 0: // Button
                    // Source Button
                    EditorUtils.GUITools.DrawIntField(element.FindPropertyRelative("sourceButton"), new GUIContent("Source Button"), 0, 127);

                    // Axis Contribution
                    EditorUtils.GUITools.DrawEnumPopup(element.FindPropertyRelative("buttonAxisContribution"), new GUIContent("Axis Contribution"), typeof(Pole));
                    break;

                #endregion

                #region Axis

                case 1: // Axis
                    // Draws the source axis popup and, for Raw Input only, the extra Other Axis
                    // index field.
                    DrawSourceAxisFields(element);

                    // Source Axis Range
                    EditorUtils.GUITools.DrawEnumPopup(element.FindPropertyRelative("sourceAxisRange"), new GUIContent("Source Axis Range"), typeof(AxisRange));

                    // Invert
                    EditorUtils.GUITools.DrawToggle(element.FindPropertyRelative("invert"), new GUIContent("Invert"));

                    // Dead Zone
                    DrawFloatFieldProperty(element.FindPropertyRelative("axisDeadZone"), new GUIContent("Dead Zone"), 0f, 1f);

                    // Calibrate Axis
                    EditorUtils.GUITools.DrawToggle(element.FindPropertyRelative("calibrateAxis"), new GUIContent("Calibrate Axis", "Adjust min, max, and zero values."));
                    // Zero, min and max appear only while calibrateAxis is set, and each is
                    // limited to -1..1. Values stay stored when the toggle is off; they are only
                    // hidden.
                    if(element.FindPropertyRelative("calibrateAxis").boolValue) {

                        // Axis Zero
                        DrawFloatFieldProperty(element.FindPropertyRelative("axisZero"), new GUIContent("Axis Zero"), -1f, 1f);

                        // Axis Min
                        DrawFloatFieldProperty(element.FindPropertyRelative("axisMin"), new GUIContent("Axis Min"), -1f, 1f);

                        // Axis Max
                        DrawFloatFieldProperty(element.FindPropertyRelative("axisMax"), new GUIContent("Axis Max"), -1f, 1f);
                    }
                    break;

                #endregion

                #region Hat

                // Hat index is limited to 0..3. Unlike the button drawer's hat case, this uses the
                // full AxisDirection enum with no four-way or eight-way choice, and adds a range
                // and an invert toggle.
                case 2: // Hat
                    // Source Hat
                    EditorUtils.GUITools.DrawIntField(element.FindPropertyRelative("sourceHat"), new GUIContent("Source Hat"), 0, 3);

                    // Hat Direction
                    EditorUtils.GUITools.DrawEnumPopup(element.FindPropertyRelative("sourceHatDirection"), new GUIContent("Hat Direction"), typeof(AxisDirection));

                    // Source Axis Range
                    EditorUtils.GUITools.DrawEnumPopup(element.FindPropertyRelative("sourceHatRange"), new GUIContent("Hat Range"), typeof(AxisRange));

                    // Invert
                    EditorUtils.GUITools.DrawToggle(element.FindPropertyRelative("invert"), new GUIContent("Invert"));
                    break;

                #endregion

                #region Key

                // No fields are drawn for a key source; any stored key data is left as it is.
                case 3: // Key
                    // This source type is not currently supported
                    DrawInfoBox("Key source not currently supported.");
                    break;

                #endregion

                #region CustomCalculation

                // This axis branch also draws DrawCustomCalculationFields, which the button
                // drawer's custom calculation branch does not.
                case 100: // CustomCalculation
                    DrawCustomCalculationFields(element);
                    EditorUtils.GUITools.DrawObjectField(element.FindPropertyRelative("customCalculation"), new GUIContent("Custom Calculation"), typeof(CustomCalculation), false);
                    // Wraps the nested source data array in a window-styled box. It must be closed
                    // by the EndVertical right after the array stack, or IMGUI layout groups go
                    // out of balance.
                    GUILayout.BeginVertical(GUI.skin.window);
                    // Each data entry is drawn by DrawCustomSourceDataElement through the cached
                    // delegate, which offers only button and axis sources.
                    EditorUtils.GUITools.DrawArrayStack(element.FindPropertyRelative("customCalculationSourceData"), new GUIContent("Custom Source Data"), "Custom Source Data Entry", DrawDirectInputArrayElement_CustomCalculationSourceData_Delegate, true, true);
                    GUILayout.EndVertical();
                    break;

                #endregion

                #region Default (none of the above valid source types)

                // Any value other than 0, 1, 2, 3 or 100 lands here and only shows a notice.
                default:
                    // Unsupported or invalid source type. This is unlikely and would require internal code changes to cause this situation
                    DrawInfoBox("Source type not currently supported.");
                    break;

                #endregion
            }

            // Axis Data Format
            EditorUtils.GUITools.DrawEnumPopup(element.FindPropertyRelative("axisInfo._dataFormat"), new GUIContent("Axis Data Format", "The type of data this axis returns.\n\nAbsolute: Returns the current value of the axis every update. Most joysticks are Absolute.\nRelative: Returns change in axis value every update. Use this for axes that return delta values."), typeof(AxisDataFormat));

            // Exclude From Polling
            EditorUtils.GUITools.DrawToggle(element.FindPropertyRelative("axisInfo._excludeFromPolling"), new GUIContent("Exclude From Polling", "Excludes this axis from polling. Enable this for axes that do not return easily user-controller values such as axes used for gyroscopes and accelerometers."));
        }

        /// <summary>
        /// Draws one entry of a buttons array. Null checks, the mappable identifier check and the
        /// identifier and source type popups match the axis drawer. After the switch only the
        /// button polling exclusion field follows, with no data format field.
        /// </summary>
        private void DrawDirectInputButtonElement(SerializedProperty arrayElement, int index) {
            if(arrayElement == null) return;

            SerializedProperty element = GetArrayElementAtIndex(arrayElement, index);
            if(element == null) return;

            #region No Mappable Hardware Elements?

            string[] elementIdentifierNames = null;
            int[] elementIdentifierValues = null;
            if(GetMappableElementIdentifierInfo(owner, ref elementIdentifierNames, ref elementIdentifierValues) == 0) {
                DrawInfoBox("No mappable Element Idenfiers found!");
                return;
            }

            #endregion

            #region Element Identifier

            EditorUtils.GUITools.DrawEnumPopup(element.FindPropertyRelative("elementIdentifier"), new GUIContent("Element Identifier"), elementIdentifierNames, elementIdentifierValues);

            #endregion

            #region Source Type

            int sourceType = 0;
            DrawEnumPopupIndexed(element.FindPropertyRelative("sourceType"), new GUIContent("Source Type"), typeof(HardwareElementSourceTypeWithHat), ref sourceType);

            #endregion

            // Same source type codes as the axis drawer: 0 button, 1 axis, 2 hat, 3 key, 100
            // custom calculation.
            switch(sourceType) {

                #region Button

                case 0: // Button

                    // Require multiple buttons?
                    bool requireMultipleButtons;
                    // The toggle hands back its current value through out. That value chooses
                    // between the requiredButtons list and the single sourceButton field; the
                    // unused one keeps its stored data.
                    EditorUtils.GUITools.DrawToggle(element.FindPropertyRelative("requireMultipleButtons"), new GUIContent("Multiple Buttons", "This button requires multiple buttons be pressed to be activated."), out requireMultipleButtons);
                    if(requireMultipleButtons) {

                        // Required Buttons
                        var requiredButtonsProp = element.FindPropertyRelative("requiredButtons");
                        // The array size shown in the field is read before any resize, so the loop
                        // below still knows the size it had when drawing began.
                        int requiredButtonsCount = requiredButtonsProp.arraySize;
                        // The drag int field returns the size the user typed or dragged. The array
                        // is resized only when that differs from the current size.
                        var requiredButtonsSize = EditorUtils.GUITools.DragFieldTools.IntField(new GUIContent("Required Buttons", "An array of source buttons required to activate this button corresponding to DirectInput button indices"), requiredButtonsCount);
                        if(requiredButtonsSize != requiredButtonsCount) {
                            // Resize the array
                            EditorUtils.SerializedObjectTools.SetArraySize(requiredButtonsProp, requiredButtonsSize);
                        }
                        // Bounded by both the old count and the size after any resize. Growing
                        // from 2 to 3 draws 2 entries this pass, and the third appears on the next
                        // repaint. Shrinking from 3 to 1 draws just 1, so no removed index is
                        // looked up.
                        for(int x = 0; x < requiredButtonsCount && x < requiredButtonsProp.arraySize; x++) {
                            // Elements are found by the Unity serialized path
                            // "requiredButtons.Array.data[x]"; each is a button index clamped to
                            // 0..127 and labelled with its position.
                            EditorUtils.GUITools.DrawIntField(element.FindPropertyRelative(string.Concat("requiredButtons.Array.data[", x, "]")), new GUIContent(x.ToString()), 0, 127);
                        }

                    } else {

                        // Source Button
                        EditorUtils.GUITools.DrawIntField(element.FindPropertyRelative("sourceButton"), new GUIContent("Source Button"), 0, 127);
                    }

                    // Ignore If Buttons Active
                    bool ignoreIfButtonsActive;
                    // When set, a list of button indices is shown. Any one of them being active
                    // stops this button from registering.
                    EditorUtils.GUITools.DrawToggle(element.FindPropertyRelative("ignoreIfButtonsActive"), new GUIContent("Ignore If Buttons Active", "Ignore this button if any of the other buttons are active."), out ignoreIfButtonsActive);
                    if(ignoreIfButtonsActive) {

                        // Ignore If Buttons Active Buttons
                        var ignoreIfButtonsActiveButtonsProp = element.FindPropertyRelative("ignoreIfButtonsActiveButtons");
                        var ignoreIfButtonsActiveButtonsCount = ignoreIfButtonsActiveButtonsProp.arraySize;
                        // Same resize-on-change pattern as required buttons: the new size is
                        // applied only if it differs from the current array size.
                        var ignoreIfButtonsActiveButtonsSize = EditorUtils.GUITools.DragFieldTools.IntField(new GUIContent("Ignore Buttons", "An array of source buttons, which if any are active, this button will be ignored. Buttons correspond to DirectInput button indices"), ignoreIfButtonsActiveButtonsCount);
                        if(ignoreIfButtonsActiveButtonsSize != ignoreIfButtonsActiveButtonsCount) {
                            EditorUtils.SerializedObjectTools.SetArraySize(ignoreIfButtonsActiveButtonsProp, ignoreIfButtonsActiveButtonsSize);
                        }
                        // Loop limit is again the smaller of the old count and the current size,
                        // so a resize made this pass takes effect in the drawn rows on the next
                        // repaint.
                        for(int i = 0; i < ignoreIfButtonsActiveButtonsCount && i < ignoreIfButtonsActiveButtonsProp.arraySize; i++) {
                            EditorUtils.GUITools.DrawIntField(element.FindPropertyRelative(string.Concat("ignoreIfButtonsActiveButtons.Array.data[", i, "]")), new GUIContent(i.ToString()), 0, 127);
                        }
                    }

                    break;

                #endregion

                #region Axis

                case 1: // Axis
                    // An axis used as a button: the pole picks which half of the axis counts. The
                    // dead zone, 0..1, sets how far it must move before a press registers.
                    DrawSourceAxisFields(element);

                    // Axis Pole
                    EditorUtils.GUITools.DrawEnumPopup(element.FindPropertyRelative("sourceAxisPole"), new GUIContent("Axis Pole"), typeof(Pole));

                    // Dead Zone
                    DrawFloatFieldProperty(element.FindPropertyRelative("axisDeadZone"), new GUIContent("Dead Zone", "If axis value is within the dead zone, it will not register a button press. Range: 0 - 1."), 0f, 1f);
                    break;

                #endregion

                #region Hat

                case 2: // Hat
                    // Source Hat
                    EditorUtils.GUITools.DrawIntField(element.FindPropertyRelative("sourceHat"), new GUIContent("Source Hat"), 0, 3);

                    // The hat type property is fetched once because it is read twice: after its
                    // popup and again to pick the direction popup.
                    var sourceHatTypeProp = element.FindPropertyRelative("sourceHatType");

                    // Hat Type
                    if(EditorUtils.GUITools.DrawEnumPopup(sourceHatTypeProp, new GUIContent("Hat Type"), typeof(HatType))) {
                        // Switching to four-way resets the direction to 0 if the stored value is
                        // not in fourWayHatDirectionValues. This keeps the four-way popup, which
                        // lists only those values, from holding a direction it cannot show.
                        if(sourceHatTypeProp.intValue == (int)HatType.FourWay) {
                            // Make sure selected direction is a Four-way direction
                            SerializedProperty sourceHatDirectionProp = element.FindPropertyRelative("sourceHatDirection");
                            if(!ArrayTools.Contains(fourWayHatDirectionValues, sourceHatDirectionProp.intValue))
                                EditorUtils.SerializedObjectTools.SetSerializedProperty(sourceHatDirectionProp, 0);
                        }
                    }

                    // The direction choices depend on the hat type. Four-way uses the reduced
                    // name/value arrays, eight-way uses the full HatDirection enum, and any other
                    // type draws no direction field.
                    switch(sourceHatTypeProp.intValue) {

                        // 4-way Direction Type
                        case (int)HatType.FourWay:
                            // Hat Direction
                            EditorUtils.GUITools.DrawEnumPopup(element.FindPropertyRelative("sourceHatDirection"), new GUIContent("Hat Direction"), fourWayHatDirectionNames, fourWayHatDirectionValues);
                            break;

                        // 8-way Direction Type
                        case (int)HatType.EightWay: // 8-way
                            // Hat Direction
                            EditorUtils.GUITools.DrawEnumPopup(element.FindPropertyRelative("sourceHatDirection"), new GUIContent("Hat Direction"), typeof(HatDirection));
                            break;

                        default:
                            break;
                    }
                    break;

                #endregion

                #region Key

                // This drawer reports unsupported key sources with a plain label, where the axis
                // drawer uses an info box.
                case 3: // Key
                    // This source type is not currently supported
                    EditorUtils.GUITools.DragFieldTools.Label("Key source not currently supported.");
                    break;

                #endregion

                #region CustomCalculation

                // Unlike the axis branch, no DrawCustomCalculationFields call is made here; only
                // the calculation asset and its source data list are drawn.
                case 100: // CustomCalculation
                    EditorUtils.GUITools.DrawObjectField(element.FindPropertyRelative("customCalculation"), new GUIContent("Custom Calculation"), typeof(CustomCalculation), false);
                    GUILayout.BeginVertical(GUI.skin.window);
                    EditorUtils.GUITools.DrawArrayStack(element.FindPropertyRelative("customCalculationSourceData"), new GUIContent("Custom Source Data"), "Custom Source Data Entry", DrawDirectInputArrayElement_CustomCalculationSourceData_Delegate, true, true);
                    GUILayout.EndVertical();
                    break;

                #endregion

                #region Default (none of the above valid source types)

                // Any unlisted source type value only shows a label, then the polling exclusion
                // toggle still follows.
                default:
                    // Unsupported or invalid source type. This is unlikely and would require internal code changes to cause this situation
                    EditorUtils.GUITools.DragFieldTools.Label("Source type not currently supported.");
                    break;

                #endregion
            }

            // Exclude From Polling
            EditorUtils.GUITools.DrawToggle(element.FindPropertyRelative("buttonInfo._excludeFromPolling"), new GUIContent("Exclude From Polling", "Excludes this button from polling. Enable this for buttons that do not return easily user-controller values such as multi-stage buttons or buttons that activate by touch and press."));
        }

        /// <summary>
        /// Picks the axis list by comparing the current main page label with WinRawInputLabel. If
        /// they match, RawInputAxis is used; otherwise DirectInputAxis is used. The same stored
        /// sourceAxis int is then shown against whichever list is active.
        /// </summary>
        private void DrawSourceAxisFields(SerializedProperty element) {
            string[] axisNames;
            int[] axisValues;
            bool isRawInput = GetCurrentPage(mainPageSet) == WinRawInputLabel;

            if(isRawInput) {
                axisNames = GetEnumNames(typeof(RawInputAxis));
                // The cast assumes GetEnumValues returns an int array for these enums; names and
                // values come from the same enum type so they line up.
                axisValues = (int[])GetEnumValues(typeof(RawInputAxis));
            } else {
                axisNames = GetEnumNames(typeof(DirectInputAxis));
                axisValues = (int[])GetEnumValues(typeof(DirectInputAxis));
            }

            // Source Axis
            EditorUtils.GUITools.DrawEnumPopup(element.FindPropertyRelative("sourceAxis"), new GUIContent("Source Axis"), axisNames, axisValues);

            // Other Axis
            if(isRawInput && element.FindPropertyRelative("sourceAxis").intValue == (int)RawInputAxis.Other) {
                // Shown only on the Raw Input page when the source axis is Other; it holds the
                // index of that other axis. On the DirectInput page the field is hidden even if a
                // value is stored.
                DrawIntFieldSimple(element.FindPropertyRelative("sourceOtherAxis"), new GUIContent("Other Axis"));
            }
        }

        /// <summary>
        /// Draws one entry of a customCalculationSourceData array. It has no element identifier and
        /// no mappable identifier check. Only button and axis sources get fields; hat, key and
        /// custom calculation values fall to the notice.
        /// </summary>
        private void DrawCustomSourceDataElement(SerializedProperty arrayElement, int index) {
            if(arrayElement == null) return;

            SerializedProperty element = GetArrayElementAtIndex(arrayElement, index);
            if(element == null) return;

            #region Source Type

            int sourceType = 0;
            DrawEnumPopupIndexed(element.FindPropertyRelative("sourceType"), new GUIContent("Source Type", "The source hardware element type this axis is drawn from."), typeof(HardwareElementSourceTypeWithHat), ref sourceType);

            #endregion

            switch(sourceType) {

                #region Button

                case 0: // Button
                    // Source Button
                    EditorUtils.GUITools.DrawIntField(element.FindPropertyRelative("sourceButton"), new GUIContent("Source Button"), 0, 127);
                    break;

                #endregion

                #region Axis

                case 1: // Axis
                    DrawSourceAxisFields(element);

                    // Source Axis Range
                    EditorUtils.GUITools.DrawEnumPopup(element.FindPropertyRelative("sourceAxisRange"), new GUIContent("Source Axis Range"), typeof(AxisRange));

                    // Invert
                    EditorUtils.GUITools.DrawToggle(element.FindPropertyRelative("invert"), new GUIContent("Invert"));

                    // Dead Zone
                    DrawFloatFieldProperty(element.FindPropertyRelative("axisDeadZone"), new GUIContent("Dead Zone"), 0f, 1f);

                    // Calibration Type
                    EditorUtils.GUITools.DrawEnumPopup(element.FindPropertyRelative("axisCalibrationType"), new GUIContent("Axis Calibration", "Determines how the axis is calibrated which also affects the deadzone calculation.\nDefault = -1 to +1 range. Deadzone will modify the range for a smooth transition.\nUncalibrated = No calibration. Deadzone will crop the value.\nCustom = Set your own zero, min, and max values. Deadzone will modify the range for a smooth transition."), typeof(Rewired.Data.Mapping.AxisCalibrationType));
                    // Custom zero, min and max are shown only when the calibration type is Custom.
                    // Unlike the axis drawer's -1..1 calibration, they accept any float.
                    if(element.FindPropertyRelative("axisCalibrationType").intValue == (int)Rewired.Data.Mapping.AxisCalibrationType.Custom) {
                        // Axis Zero
                        DrawFloatFieldProperty(element.FindPropertyRelative("axisZero"), new GUIContent("Axis Zero"), float.MinValue, float.MaxValue);

                        // Axis Min
                        DrawFloatFieldProperty(element.FindPropertyRelative("axisMin"), new GUIContent("Axis Min"), float.MinValue, float.MaxValue);

                        // Axis Max
                        DrawFloatFieldProperty(element.FindPropertyRelative("axisMax"), new GUIContent("Axis Max"), float.MinValue, float.MaxValue);
                    }

                    break;

                #endregion

                #region Default (none of the above valid source types)

                default:
                    // Unsupported or invalid source type. This is unlikely and would require internal code changes to cause this situation
                    DrawInfoBox("Source type not currently supported.");
                    break;

                #endregion
            }
        }

        /// <summary>
        /// Creates the delegate on first access and keeps it in its backing field. Later GUI passes
        /// then reuse the same instance instead of allocating a new one each repaint. The five
        /// accessors below follow the same pattern.
        /// </summary>
        private Action<SerializedProperty, int> DrawDirectInputArrayElement_ProductName_Delegate {
            get {
                if(_DrawDirectInputArrayElement_ProductName_Delegate == null) {
                    _DrawDirectInputArrayElement_ProductName_Delegate = new Action<SerializedProperty, int>(DrawDirectInputProductNameElement);
                }
                return _DrawDirectInputArrayElement_ProductName_Delegate;
            }
        }

        /// <summary>
        /// Lazily cached wrapper around DrawDirectInputProductGuidElement, used as an array item
        /// drawer.
        /// </summary>
        private Action<SerializedProperty, int> DrawDirectInputArrayElement_ProductGuid_Delegate {
            get {
                if(_DrawDirectInputArrayElement_ProductGuid_Delegate == null) {
                    _DrawDirectInputArrayElement_ProductGuid_Delegate = new Action<SerializedProperty, int>(DrawDirectInputProductGuidElement);
                }
                return _DrawDirectInputArrayElement_ProductGuid_Delegate;
            }
        }

        /// <summary>
        /// Lazily cached wrapper around DrawDirectInputProductIdElement, used as an array item
        /// drawer.
        /// </summary>
        private Action<SerializedProperty, int> DrawDirectInputArrayElement_ProductId_Delegate {
            get {
                if(_DrawDirectInputArrayElement_ProductId_Delegate == null) {
                    _DrawDirectInputArrayElement_ProductId_Delegate = new Action<SerializedProperty, int>(DrawDirectInputProductIdElement);
                }
                return _DrawDirectInputArrayElement_ProductId_Delegate;
            }
        }

        /// <summary>
        /// Lazily cached wrapper around DrawDirectInputAxisElement for drawing axes arrays.
        /// </summary>
        private Action<SerializedProperty, int> DrawDirectInputArrayElement_Axes_Delegate {
            get {
                if(_DrawDirectInputArrayElement_Axes_Delegate == null) {
                    _DrawDirectInputArrayElement_Axes_Delegate = new Action<SerializedProperty, int>(DrawDirectInputAxisElement);
                }
                return _DrawDirectInputArrayElement_Axes_Delegate;
            }
        }

        /// <summary>
        /// Lazily cached wrapper around DrawDirectInputButtonElement for drawing buttons arrays.
        /// </summary>
        private Action<SerializedProperty, int> DrawDirectInputArrayElement_Buttons_Delegate {
            get {
                if(_DrawDirectInputArrayElement_Buttons_Delegate == null) {
                    _DrawDirectInputArrayElement_Buttons_Delegate = new Action<SerializedProperty, int>(DrawDirectInputButtonElement);
                }
                return _DrawDirectInputArrayElement_Buttons_Delegate;
            }
        }

        /// <summary>
        /// Shared by both the axis and button custom calculation branches, so both nest
        /// DrawCustomSourceDataElement for their source data lists.
        /// </summary>
        private Action<SerializedProperty, int> DrawDirectInputArrayElement_CustomCalculationSourceData_Delegate {
            get {
                if(_DrawDirectInputArrayElement_CustomCalculationSourceData_Delegate == null) {
                    _DrawDirectInputArrayElement_CustomCalculationSourceData_Delegate = new Action<SerializedProperty, int>(DrawCustomSourceDataElement);
                }
                return _DrawDirectInputArrayElement_CustomCalculationSourceData_Delegate;
            }
        }

        /// <summary>
        /// Draws the XInput section. The active sub-page is always switched to the XInput page set
        /// before anything uses subPageSet. The pageChanged parameter is not read.
        /// </summary>
        private void DrawXInputPage(bool pageChanged) {
            subPageSet = xInputPageSet;
            string propertyName = "xInput";

            // The heading shows the current main page's label followed by a colon.
            GUILayout.Label(GetCurrentPage(mainPageSet) + ":");

            SerializedProperty controllerMapProp;
            // DrawVariants draws the variant controls for the cached "xInput" property and outputs
            // the controller map property that every sub-page below draws from.
            DrawVariants(GetCachedProperty(propertyCache, owner, propertyName), out controllerMapProp);

            // When DrawPageGrid reports a sub-page change, the page scroll is reset before the new
            // sub-page is drawn.
            if(DrawPageGrid(subPageSet, 4)) {
                ResetPageScroll();
            }
            GUILayout.Space(10f);

            string name = GetCurrentPage(subPageSet);
            // Sub-pages are chosen by label text. A current page whose label matches none of the
            // three draws nothing below the grid.
            if(name == MatchingCriteriaLabel) {
                // Matching Criteria
                DrawXInputMatchingCriteriaPage(controllerMapProp);
            } else if(name == AxesLabel) {
                // Axes
                DrawXInputAxesPage(controllerMapProp);
            } else if(name == ButtonsLabel) {
                // Buttons
                DrawXInputButtonsPage(controllerMapProp);
            }
        }

        /// <summary>
        /// Each of the three sub-page wrappers prints the sub-page label, opens a box-styled
        /// vertical group, draws its content and closes the group. The begin and end calls must
        /// stay paired.
        /// </summary>
        private void DrawXInputMatchingCriteriaPage(SerializedProperty controllerMapProp) {
            GUILayout.Label(GetCurrentPage(subPageSet) + ":");
            BeginVerticalGroup(BoxStyle);
            DrawXInputMatchingCriteria(controllerMapProp);
            EndVerticalGroup();
        }

        /// <summary>
        /// Same label-and-box layout as the matching criteria page, wrapping DrawXInputAxes for the
        /// controller map.
        /// </summary>
        private void DrawXInputAxesPage(SerializedProperty controllerMapProp) {
            GUILayout.Label(GetCurrentPage(subPageSet) + ":");
            BeginVerticalGroup(BoxStyle);
            DrawXInputAxes(controllerMapProp);
            EndVerticalGroup();
        }

        /// <summary>
        /// Same label-and-box layout again, wrapping DrawXInputButtons for the controller map.
        /// </summary>
        private void DrawXInputButtonsPage(SerializedProperty controllerMapProp) {
            GUILayout.Label(GetCurrentPage(subPageSet) + ":");
            BeginVerticalGroup(BoxStyle);
            DrawXInputButtons(controllerMapProp);
            EndVerticalGroup();
        }
    }
}
