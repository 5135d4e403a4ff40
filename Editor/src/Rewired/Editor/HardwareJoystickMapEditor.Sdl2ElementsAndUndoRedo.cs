/*
 * Draws the editor GUI for SDL2 controller definitions and keeps the window in step with undo and
 * redo. The matching-criteria, axes and buttons drawers each step from the passed serialized
 * property down to a named child, then hand arrays to generic stack drawers. Those drawers call
 * back through lazily cached per-element delegates such as DrawSdl2AxisElement, which handle one
 * array index at a time and look fields up by serialized name. Undo handling takes one of two
 * paths chosen by the value of GetUnityVersion, and both end in OnUndoRedoPerformed, which clears
 * the shared propertyCache and repaints.
 */
using Rewired.Data.Mapping;
using UnityEditor;
using UnityEngine;

// Disabled code warnings
#pragma warning disable 1591

namespace Rewired.Editor {

    public partial class HardwareJoystickMapEditor : UnityEditor.EditorWindow {

        /// <summary>
        /// Draws the platform's matching rules: the disabled toggle, element counts, and string
        /// lists for manufacturer, product name, system name and product GUID. The caller passes
        /// the parent property, and the method replaces it with its "matchingCriteria" child, so
        /// every field lookup below is relative to that child.
        /// </summary>
        private void DrawSdl2MatchingCriteria(UnityEditor.SerializedProperty matchingCriteria) {
            matchingCriteria = GetSerializedPropertyRelative(matchingCriteria, "matchingCriteria");

            UnityEditor.SerializedProperty disabled = GetSerializedPropertyRelative(matchingCriteria, "disabled");
            DrawToggleProperty(disabled, CreateGuiContentWithTooltip("Disable", "This controller definition for this platform will be ignored and never match any controllers."));
            // When Disable is on, only the toggle and a notice are shown and the method returns
            // early. The remaining fields keep their stored values but cannot be edited until the
            // toggle is cleared.
            if (GetBoolValue(disabled)) {
                ShowPlatformDisabledMessage();
                return;
            }

            // Each count is drawn with bounds 0 and MaxElementCount.
            DrawIntFieldProperty(GetSerializedPropertyRelative(matchingCriteria, "axisCount"), CreateGuiContent("Axis Count"), 0, MaxElementCount);
            DrawIntFieldProperty(GetSerializedPropertyRelative(matchingCriteria, "buttonCount"), CreateGuiContent("Button Count"), 0, MaxElementCount);
            DrawIntFieldProperty(GetSerializedPropertyRelative(matchingCriteria, "hatCount"), CreateGuiContent("Hat Count"), 0, MaxElementCount);
            AddSpace(15f);

            // Each regex toggle is drawn just above the list it applies to. Product GUID has no
            // toggle of its own.
            DrawToggleProperty(GetSerializedPropertyRelative(matchingCriteria, "manufacturer_useRegex"), CreateGuiContentWithTooltip("Use Regex", "Match manufacturer using Regex. Otherwise names are matched by case-insensitive string comparison."));
            // The scroll-view slot at nextPageScrollViewIndex is passed by ref, so the stack
            // drawer can store its scroll state back into pageScrollViews. The list height bounds
            // passed here are 200 and 800.
            DrawArrayStackWithStrings(matchingCriteria, "manufacturer", CreateGuiContent("Manufacturer"), "Manufacturer", DrawSDL2ArrayElement_Manufacturer_Delegate, ref pageScrollViews[nextPageScrollViewIndex], 200f, 800f, true, true);
            AddSpace(15f);

            DrawToggleProperty(GetSerializedPropertyRelative(matchingCriteria, "productName_useRegex"), CreateGuiContentWithTooltip("Use Regex", "Match product names using Regex. Otherwise names are matched by case-insensitive string comparison."));
            DrawArrayStackWithStrings(matchingCriteria, "productName", CreateGuiContent("Product Name"), "Product Name", DrawSDL2ArrayElement_ProductName_Delegate, ref pageScrollViews[nextPageScrollViewIndex], 200f, 800f, true, true);
            AddSpace(15f);

            DrawToggleProperty(GetSerializedPropertyRelative(matchingCriteria, "systemName_useRegex"), CreateGuiContentWithTooltip("Use Regex", "Match systemName using Regex. Otherwise names are matched by case-insensitive string comparison."));
            DrawArrayStackWithStrings(matchingCriteria, "systemName", CreateGuiContent("System Name"), "System Name", DrawSDL2ArrayElement_SystemName_Delegate, ref pageScrollViews[nextPageScrollViewIndex], 200f, 800f, true, true);

            DrawArrayStackWithStrings(matchingCriteria, "productGUID", CreateGuiContent("Product GUID"), "Guid", DrawSDL2ArrayElement_ProductGuid_Delegate, ref pageScrollViews[nextPageScrollViewIndex], 200f, 800f, true, true);
        }

        /// <summary>
        /// Draws the SDL2 axis list. It steps into the "elements" child and then hands its "axes"
        /// array to the stack drawer.
        /// </summary>
        private void DrawSdl2Axes(UnityEditor.SerializedProperty property) {
            // With zero element identifiers on the owner, an axis could not be given a target. The
            // method shows a hint instead and returns before touching the property.
            if (GetElementIdentifierCount(owner) == 0) {
                DrawInfoBox("You must create some Element Identifiers first.");
                return;
            }
            property = GetSerializedPropertyRelative(property, "elements");
            DrawArrayStackProperty(GetSerializedPropertyRelative(property, "axes"), CreateGuiContent(AxesLabel), "Axis", DrawSDL2ArrayElement_Axes_Delegate, ref pageScrollViews[nextPageScrollViewIndex], ListMinHeight, 800f, true, true);
        }

        /// <summary>
        /// Draws the SDL2 button list through the "elements" then "buttons" path, using the same
        /// identifier guard as DrawSdl2Axes. Each button row is drawn by
        /// DrawInternalDriverAndSdl2ButtonElement, which is shared with the internal-driver page.
        /// </summary>
        private void DrawSdl2Buttons(UnityEditor.SerializedProperty property) {
            if (GetElementIdentifierCount(owner) == 0) {
                DrawInfoBox("You must create some Element Identifiers first.");
                return;
            }
            property = GetSerializedPropertyRelative(property, "elements");
            DrawArrayStackProperty(GetSerializedPropertyRelative(property, "buttons"), CreateGuiContent(ButtonsLabel), "Button", DrawSDL2ArrayElement_Buttons_Delegate, ref pageScrollViews[nextPageScrollViewIndex], ListMinHeight, 800f, true, true);
        }

        /// <summary>
        /// The string-element callbacks below all follow one pattern. They return quietly when the
        /// array or the element at index is null, then draw a single unbounded text field labelled
        /// for that list.
        /// </summary>
        private void DrawSdl2ManufacturerElement(UnityEditor.SerializedProperty _array, int index) {
            if (_array == null) return;
            UnityEditor.SerializedProperty property = GetArrayElementAtIndex(_array, index);
            if (property == null) return;
            DrawTextFieldProperty(property, CreateGuiContent("Manufacturer"), false, null, -1);
        }

        private void DrawSdl2ProductNameElement(UnityEditor.SerializedProperty _array, int index) {
            if (_array == null) return;
            UnityEditor.SerializedProperty property = GetArrayElementAtIndex(_array, index);
            if (property == null) return;
            DrawTextFieldProperty(property, CreateGuiContent("Product Name"), false, null, -1);
        }

        private void DrawSdl2SystemNameElement(UnityEditor.SerializedProperty _array, int index) {
            if (_array == null) return;
            UnityEditor.SerializedProperty property = GetArrayElementAtIndex(_array, index);
            if (property == null) return;
            DrawTextFieldProperty(property, CreateGuiContent("System Name"), false, null, -1);
        }

        private void DrawSdl2ProductGuidElement(UnityEditor.SerializedProperty _array, int index) {
            if (_array == null) return;
            UnityEditor.SerializedProperty property = GetArrayElementAtIndex(_array, index);
            if (property == null) return;
            DrawTextFieldProperty(property, CreateGuiContent("Product Guid"), false, null, -1);
        }

        /// <summary>
        /// Same null guards as the text-element callbacks, but the element is drawn as a plain int
        /// field.
        /// </summary>
        private void DrawSdl2ProductIdElement(UnityEditor.SerializedProperty _array, int index) {
            if (_array == null) return;
            UnityEditor.SerializedProperty property = GetArrayElementAtIndex(_array, index);
            if (property == null) return;
            DrawIntFieldSimple(property, CreateGuiContent("Product Id"));
        }

        /// <summary>
        /// Draws one axis mapping. It picks the target element identifier, then the source kind,
        /// and shows only the fields that belong to that kind, followed by data-format options
        /// common to every kind.
        /// </summary>
        private void DrawSdl2AxisElement(UnityEditor.SerializedProperty _array, int index) {
            if (_array == null) return;
            UnityEditor.SerializedProperty obj = GetArrayElementAtIndex(_array, index);
            if (obj == null) return;

            string[] names = null;
            int[] values = null;
            // The names and values arrays are filled through ref and line up index for index,
            // giving the popup its labels and stored values. With a count of zero the method
            // returns, so none of the fields below, including the data format, are drawn for this
            // element.
            if (GetMappableElementIdentifierInfo(owner, ref names, ref values) == 0) {
                DrawInfoBox("No mappable Element Idenfiers found!");
                return;
            }

            DrawEnumPopupWithNames(FindRelativeProperty(obj, "elementIdentifier"), CreateGuiContent("Element Identifier"), names, values);

            // sourceType starts at 0 and is set through ref by DrawEnumPopupIndexed to the index
            // chosen in the popup. That index, not the enum value, selects the branch below.
            int sourceType = 0;
            DrawEnumPopupIndexed(FindRelativeProperty(obj, "sourceType"), CreateGuiContentWithTooltip("Source Type", "The source hardware element type this axis is drawn from."), typeof(HardwareElementSourceTypeWithHat), ref sourceType);

            // Index 1 shows axis-source fields: a source axis bounded 0 to 55, range, invert, a
            // dead zone bounded 0 to 1, and optional calibration.
            if (sourceType == 1) {
                DrawIntFieldProperty(FindRelativeProperty(obj, "sourceAxis"), CreateGuiContent("Source Axis"), 0, 55);
                DrawEnumPopupProperty(FindRelativeProperty(obj, "sourceAxisRange"), CreateGuiContent("Source Axis Range"), typeof(AxisRange));
                DrawToggleProperty(FindRelativeProperty(obj, "invert"), CreateGuiContent("Invert"));
                DrawFloatFieldProperty(FindRelativeProperty(obj, "axisDeadZone"), CreateGuiContent("Dead Zone"), 0f, 1f);
                DrawToggleProperty(FindRelativeProperty(obj, "calibrateAxis"), CreateGuiContentWithTooltip("Calibrate Axis", "Adjust min, max, and zero values."));
                // The calibration values are shown only while calibrateAxis is on. Each one is
                // bounded -1 to 1.
                if (GetBoolValue(FindRelativeProperty(obj, "calibrateAxis"))) {
                    DrawFloatFieldProperty(FindRelativeProperty(obj, "axisZero"), CreateGuiContent("Axis Zero"), -1f, 1f);
                    DrawFloatFieldProperty(FindRelativeProperty(obj, "axisMin"), CreateGuiContent("Axis Min"), -1f, 1f);
                    DrawFloatFieldProperty(FindRelativeProperty(obj, "axisMax"), CreateGuiContent("Axis Max"), -1f, 1f);
                }
            } else if (sourceType == 0) {
                DrawIntFieldProperty(FindRelativeProperty(obj, "sourceButton"), CreateGuiContent("Source Button"), 0, 255);
                DrawEnumPopupProperty(FindRelativeProperty(obj, "buttonAxisContribution"), CreateGuiContent("Axis Contribution"), typeof(Pole));
            } else if (sourceType == 2) {
                DrawIntFieldProperty(FindRelativeProperty(obj, "sourceHat"), CreateGuiContent("Source Hat"), 0, 3);
                DrawEnumPopupProperty(FindRelativeProperty(obj, "sourceHatDirection"), CreateGuiContent("Hat Direction"), typeof(AxisDirection));
                DrawEnumPopupProperty(FindRelativeProperty(obj, "sourceHatRange"), CreateGuiContent("Hat Range"), typeof(AxisRange));
                DrawToggleProperty(FindRelativeProperty(obj, "invert"), CreateGuiContent("Invert"));
            } else if (sourceType == 3) {
                DrawInfoBox("Key source not currently supported.");
            } else {
                DrawInfoBox("Source type not currently supported.");
            }

            // These fields sit under the nested "axisInfo" object, so the relative paths include
            // that prefix.
            DrawEnumPopupProperty(FindRelativeProperty(obj, "axisInfo._dataFormat"), CreateGuiContentWithTooltip("Axis Data Format", "The type of data this axis returns.\n\nAbsolute: Returns the current value of the axis every update. Most joysticks are Absolute.\nRelative: Returns change in axis value every update. Use this for axes that return delta values."), typeof(AxisDataFormat));
            DrawToggleProperty(FindRelativeProperty(obj, "axisInfo._excludeFromPolling"), CreateGuiContentWithTooltip("Exclude From Polling", "Excludes this axis from polling. Enable this for axes that do not return easily user-controller values such as axes used for gyroscopes and accelerometers."));
        }

        /// <summary>
        /// Each delegate property below creates its Action once, on first read, and stores it in a
        /// backing field. Later GUI passes then reuse the same instance instead of allocating a new
        /// delegate on every draw.
        /// </summary>
        private System.Action<UnityEditor.SerializedProperty, int> DrawSDL2ArrayElement_Manufacturer_Delegate {
            get {
                if (_DrawSDL2ArrayElement_Manufacturer_Delegate == null) {
                    _DrawSDL2ArrayElement_Manufacturer_Delegate = new System.Action<UnityEditor.SerializedProperty, int>(DrawSdl2ManufacturerElement);
                }
                return _DrawSDL2ArrayElement_Manufacturer_Delegate;
            }
        }

        private System.Action<UnityEditor.SerializedProperty, int> DrawSDL2ArrayElement_ProductName_Delegate {
            get {
                if (_DrawSDL2ArrayElement_ProductName_Delegate == null) {
                    _DrawSDL2ArrayElement_ProductName_Delegate = new System.Action<UnityEditor.SerializedProperty, int>(DrawSdl2ProductNameElement);
                }
                return _DrawSDL2ArrayElement_ProductName_Delegate;
            }
        }

        private System.Action<UnityEditor.SerializedProperty, int> DrawSDL2ArrayElement_SystemName_Delegate {
            get {
                if (_DrawSDL2ArrayElement_SystemName_Delegate == null) {
                    _DrawSDL2ArrayElement_SystemName_Delegate = new System.Action<UnityEditor.SerializedProperty, int>(DrawSdl2SystemNameElement);
                }
                return _DrawSDL2ArrayElement_SystemName_Delegate;
            }
        }

        private System.Action<UnityEditor.SerializedProperty, int> DrawSDL2ArrayElement_ProductGuid_Delegate {
            get {
                if (_DrawSDL2ArrayElement_ProductGuid_Delegate == null) {
                    _DrawSDL2ArrayElement_ProductGuid_Delegate = new System.Action<UnityEditor.SerializedProperty, int>(DrawSdl2ProductGuidElement);
                }
                return _DrawSDL2ArrayElement_ProductGuid_Delegate;
            }
        }

        private System.Action<UnityEditor.SerializedProperty, int> DrawSDL2ArrayElement_ProductId_Delegate {
            get {
                if (_DrawSDL2ArrayElement_ProductId_Delegate == null) {
                    _DrawSDL2ArrayElement_ProductId_Delegate = new System.Action<UnityEditor.SerializedProperty, int>(DrawSdl2ProductIdElement);
                }
                return _DrawSDL2ArrayElement_ProductId_Delegate;
            }
        }

        private System.Action<UnityEditor.SerializedProperty, int> DrawSDL2ArrayElement_Axes_Delegate {
            get {
                if (_DrawSDL2ArrayElement_Axes_Delegate == null) {
                    _DrawSDL2ArrayElement_Axes_Delegate = new System.Action<UnityEditor.SerializedProperty, int>(DrawSdl2AxisElement);
                }
                return _DrawSDL2ArrayElement_Axes_Delegate;
            }
        }

        /// <summary>
        /// Buttons reuse the shared DrawInternalDriverAndSdl2ButtonElement drawer rather than an
        /// SDL2-specific one.
        /// </summary>
        private System.Action<UnityEditor.SerializedProperty, int> DrawSDL2ArrayElement_Buttons_Delegate {
            get {
                if (_DrawSDL2ArrayElement_Buttons_Delegate == null) {
                    _DrawSDL2ArrayElement_Buttons_Delegate = new System.Action<UnityEditor.SerializedProperty, int>(DrawInternalDriverAndSdl2ButtonElement);
                }
                return _DrawSDL2ArrayElement_Buttons_Delegate;
            }
        }

        /// <summary>
        /// The callback is subscribed only when GetUnityVersion, as an int, is at least 16. Below
        /// that, ProcessUndoRedoEvents handles undo instead, so just one of the two paths is
        /// active.
        /// </summary>
        private void SubscribeUndoRedoIfSupported() {
            if ((int)GetUnityVersion() >= 16) {
                AddUndoRedoCallback();
            }
        }

        private void AddUndoRedoCallback() {
            // The result replaces undoRedoPerformed, so the current value is passed in to be
            // combined with OnUndoRedoPerformed. Assigning the new callback alone would drop the
            // handlers that are already there.
            UnityEditor.Undo.undoRedoPerformed = (UnityEditor.Undo.UndoRedoCallback)CombineDelegates(UnityEditor.Undo.undoRedoPerformed, new UnityEditor.Undo.UndoRedoCallback(OnUndoRedoPerformed));
        }

        /// <summary>
        /// Polls the current GUI event on versions below 16. A ValidateCommand event named
        /// "UndoRedoPerformed" is treated as an undo or redo.
        /// </summary>
        private void ProcessUndoRedoEvents() {
            // When the version is 16 or above, the subscribed callback already handles undo.
            // Returning here keeps OnUndoRedoPerformed from running twice.
            if ((int)GetUnityVersion() >= 16) return;
            if (GetEventType(GetCurrentEvent()) != UnityEngine.EventType.ValidateCommand) return;
            if (AreEqualText(GetCommandName(GetCurrentEvent()), "UndoRedoPerformed")) {
                OnUndoRedoPerformed();
            }
        }

        /// <summary>
        /// After an undo or redo, cached serialized properties may no longer match the restored
        /// data. The cache is cleared so later lookups fetch them fresh, and the window is
        /// repainted to show the restored values.
        /// </summary>
        private void OnUndoRedoPerformed() {
            ClearPropertyCache(propertyCache);
            RepaintWindow(this);
        }

        /// <summary>
        /// Resets two flags: the window is marked not dirty and the owner not loaded.
        /// </summary>
        private void ResetState() {
            isDirty = false;
            ownerLoaded = false;
        }
    }
}
