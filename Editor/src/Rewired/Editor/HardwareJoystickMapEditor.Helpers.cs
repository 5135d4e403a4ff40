/*
 * Sets up the joystick-map editor window's state and wraps the calls its pages make. Initialize
 * builds everything the pages share: the owner map, the main page set, twelve platform sub-page
 * sets, the property cache, scroll state and the four-way hat lists. It must run before any helper
 * that reads propertyCache, because the cache only exists after that call. Most methods here just
 * forward their arguments. The exceptions are the direct property and event reads and
 * GetElementIdentifierInfo, which filters the map's element identifiers by element type.
 */
namespace Rewired.Editor {
    using System;
    using System.Collections.Generic;
    using UnityEngine;
    using UnityEditor;
    using Rewired.Data.Mapping;
    using Rewired.Editor.EditorUtils;

    /// <summary>
    /// The window's entry point and its layer of small helpers. Each helper hands on to its twin in
    /// GUITools, SerializedObjectTools, InputEditor or the nested PageSet/SerializedPropertyCache;
    /// only those without a twin have a body of their own.
    /// </summary>
    public partial class HardwareJoystickMapEditor {

        #region Entry Point

        /// <summary>
        /// Loads the map: builds the page sets, the property cache, the scroll views and their style,
        /// and marks the window loaded so OnGUI draws the map and Update does not load it again.
        /// </summary>
        public void Initialize(HardwareJoystickMap owner) {
            // Every page reads the map through this field, including the property-cache lookups,
            // so it is set before anything else.
            this.owner = owner;
            // With this on, Unity sends MouseMove events to this window as well as clicks and key
            // presses.
            wantsMouseMove = true;
            // This holds one label for each top-level page, 36 in all. The page drawers switch on
            // the current label, so adding a page means adding its label here too.
            mainPageSet = new PageSet(new string[] {
                SettingsLabel, ElementIdentifiersLabel, CompoundElementsLabel, WinDirectInputLabel, WinRawInputLabel, WinXInputLabel,
                OsxNativeLabel, LinuxNativeLabel, UwpNativeLabel, WindowsFallbackLabel, UwpFallbackLabel, OsxFallbackLabel, LinuxFallbackLabel,
                LinuxPreConfigFallbackLabel, AndroidFallbackLabel, IosFallbackLabel, WindowsPhone8FallbackLabel, BlackberryFallbackLabel,
                Ps3FallbackLabel, Ps4FallbackLabel, PsmFallbackLabel, PsVitaFallbackLabel, XBox360FallbackLabel, XBoxOneFallbackLabel,
                WiiFallbackLabel, WiiUFallbackLabel, AmazonFireTvLabel, RazerForgeTvLabel, OuyaLabel, XBoxOneLabel, Ps4Label, SwitchLabel,
                InternalDriverLabel, LinuxSdl2Label, WindowsSdl2Label, OsxSdl2Label
            });
            // The same label array is passed to every platform's PageSet. Each platform still has
            // its own PageSet instance, so its selected sub-page is kept apart from the others.
            string[] subPages = new string[] { MatchingCriteriaLabel, AxesLabel, ButtonsLabel };
            directInputPageSet = new PageSet(subPages);
            xInputPageSet = new PageSet(subPages);
            osxPageSet = new PageSet(subPages);
            linuxPageSet = new PageSet(subPages);
            windowsUWPPageSet = new PageSet(subPages);
            fallbackPageSet = new PageSet(subPages);
            ouyaPageSet = new PageSet(subPages);
            xboxOnePageSet = new PageSet(subPages);
            ps4PageSet = new PageSet(subPages);
            switchPageSet = new PageSet(subPages);
            internalDriverPageSet = new PageSet(subPages);
            sdl2PageSet = new PageSet(subPages);
            // Page drawers such as DrawInternalDriverPage rebind subPageSet before reading it.
            // This starting value only matters until the first of them runs.
            subPageSet = directInputPageSet;
            // A new cache is made on every Initialize, so no cached properties carry over from an
            // earlier owner.
            propertyCache = new SerializedPropertyCache();
            // This starts with a single slot and the counter at zero. The lists pass
            // pageScrollViews[nextPageScrollViewIndex] by ref, so each slot holds a scroll offset
            // the list panel writes back.
            pageScrollViews = new Vector2[1];
            pageScrollViewCounter = 0;
            mainScrollViewPos = Vector2.zero;
            // -1 is outside any array index.
            selectedVariantIndex = -1;
            // These two arrays are parallel: the name at index i labels the value at index i.
            // DrawInternalDriverAndSdl2ButtonElement passes both to the four-way popup and checks
            // stored directions against the values, so they must keep the same order and length.
            fourWayHatDirectionNames = new string[] { "Up", "Right", "Down", "Left" };
            fourWayHatDirectionValues = new int[] { (int)HatDirection.Up, (int)HatDirection.Right, (int)HatDirection.Down, (int)HatDirection.Left };

            // This is an empty style with default settings.
            MainScrollViewStyle = new GUIStyle();

            // The Undo/redo hook is set up before the loaded flag, so the first drawn frame
            // already has it.
            SubscribeUndoRedoIfSupported();
            GUITools.ButtonDrawer.Initialize();
            // isDirty starts true, so the first pass treats the freshly loaded map as changed.
            isDirty = true;
            // This flag is set last, after every field above exists.
            ownerLoaded = true;
        }

        /// <summary>
        /// The target window is a parameter, so this can initialize another editor instance, not
        /// only this one.
        /// </summary>
        private void InitializeEditor(HardwareJoystickMapEditor editor, HardwareJoystickMap owner) { editor.Initialize(owner); }

        #endregion

        #region Window, Events and Layout

        private bool IsDifferentObject(UnityEngine.Object first, UnityEngine.Object second) { return GUITools.IsDifferentObject(first, second); }
        private void RepaintWindow(EditorWindow window) { InputEditor.RepaintWindow(window); }
        private float GetRealtimeSinceStartup() { return InputEditor.GetRealtimeSinceStartup(); }
        private Rewired.Utils.UnityTools.UnityVersion GetUnityVersion() { return InputEditor.GetUnityVersion(); }
        private Delegate CombineDelegates(Delegate first, Delegate second) { return InputEditor.CombineDelegates(first, second); }
        private Event GetCurrentEvent() { return InputEditor.GetCurrentEvent(); }
        private EventType GetEventType(Event e) { return InputEditor.GetEventType(e); }
        /// <summary>
        /// This reads the event field directly rather than going through a helper.
        /// </summary>
        private string GetCommandName(Event e) { return e.commandName; }
        private GUISkin GetGuiSkin() { return InputEditor.GetGuiSkin(); }
        private GUIStyle GetWindowStyle(GUISkin skin) { return GUITools.DragFieldTools.GetWindowStyle(skin); }
        private void UpdateButtonDrawer() { InputEditor.DrawSeparatorLine(); }
        private void ResetTooltipAnchor() { InputEditor.DrawFooter(); }
        private Vector2 BeginMainScrollView(Vector2 position, GUIStyle style, GUILayoutOption[] options) { return InputEditor.ScrollViewPosition(position, style, options); }
        private void EndMainScrollView() { InputEditor.FlushLayoutBuffer(); }
        private void DrawTooltip() { InputEditor.FlushEditorBuffer(); }
        private void BeginVerticalGroup(GUIStyle style) { InputEditor.GetStyleRect(style, new GUILayoutOption[0]); }
        private void EndVerticalGroup() { InputEditor.ResetLayoutState(); }
        private void BeginHorizontalGroup() { InputEditor.GetDefaultRect(); }
        private void BeginVerticalLayout(GUIStyle style, GUILayoutOption[] options) { GUITools.BeginVerticalLayout(style, options); }
        private void EndVerticalLayout() { GUITools.EndVerticalLayout(); }
        private void AddSpace(float pixels) { InputEditor.AddSpace(pixels); }
        private GUILayoutOption ExpandWidthOption(bool expand) { return InputEditor.ExpandWidthOption(expand); }
        private GUILayoutOption MinWidthOption(float width) { return InputEditor.MinWidthOption(width); }

        #endregion

        #region Pages and Property Cache

        /// <summary>
        /// This reads the PageSet field directly. The switches in the page drawers compare it
        /// against the label constants.
        /// </summary>
        private string GetCurrentPage(PageSet pageSet) { return pageSet.currentPage; }
        /// <summary>
        /// This returns true when the grid changes the selection. Callers use that to reset the
        /// page scroll.
        /// </summary>
        private bool DrawPageGrid(PageSet pageSet, int buttonsPerRow) { return pageSet.DrawSelectionGrid(buttonsPerRow); }
        /// <summary>
        /// Lookups are keyed by both object and property path. With the cache null, this call
        /// throws.
        /// </summary>
        private SerializedProperty GetCachedProperty(SerializedPropertyCache cache, UnityEngine.Object obj, string path) { return cache.Get(obj, path); }
        private void ClearPropertyCache(SerializedPropertyCache cache) { cache.Clear(); }

        #endregion

        #region Text and Content

        private GUIContent CreateGuiContent(string text) { return InputEditor.NewContent(text); }
        private GUIContent CreateGuiContentWithTooltip(string text, string tooltip) { return InputEditor.NewLabeledContent(text, tooltip); }
        private string ConcatText(string first, string second) { return InputEditor.ConcatStrings(first, second); }
        /// <summary>
        /// The int is boxed into an object array for the join.
        /// </summary>
        private string ConcatObjects(string first, int second) { return InputEditor.JoinObjects(new object[] { first, second }); }
        private string ConcatThreeObjects(string first, int second, string third) { return InputEditor.ConcatThree(first, second, third); }
        private bool AreEqualText(string first, string second) { return InputEditor.AreStringsEqual(first, second); }
        private string[] GetEnumNames(Type enumType) { return GUITools.GetEnumNames(enumType); }
        private Array GetEnumValues(Type enumType) { return GUITools.GetEnumValues(enumType); }
        private NotImplementedException CreateNotImplementedException() { return InputEditor.NewNotImplemented(); }

        #endregion

        #region Controls

        private void DrawLabel(string text, GUILayoutOption[] options) { InputEditor.DrawLabel(text, options); }
        private void DrawContentLabel(GUIContent content, GUIStyle style) { GUITools.DragFieldTools.Label(content, style); }
        private void DrawInfoBox(string message) { InputEditor.ShowHelpBox(message, MessageType.Info); }
        private bool DrawButton(string text, GUILayoutOption[] options) { return InputEditor.DrawButton(text, options); }
        /// <summary>
        /// This calls EditorGUILayout.IntPopup directly. names[i] is shown for values[i], and the
        /// selected value is returned.
        /// </summary>
        private int DrawIntPopup(string label, int value, string[] names, int[] values, GUILayoutOption[] options) { return EditorGUILayout.IntPopup(label, value, names, values, options); }
        private int DrawIntValueField(GUIContent label, int value) { return GUITools.DrawIntFieldSimple(label, value); }
        private bool DrawToggleProperty(SerializedProperty property, GUIContent label) { return GUITools.DrawToggleProperty(property, label); }
        /// <summary>
        /// The ref value lets the helper hand the toggle's state back as well as its changed flag.
        /// </summary>
        private bool DrawToggleWithOutput(SerializedProperty property, GUIContent label, ref bool value) { return GUITools.DrawToggleWithRef(property, label, ref value); }
        private bool DrawTextFieldProperty(SerializedProperty property, GUIContent label, bool verifyName, string[] otherNames, int index) { return GUITools.DrawTextFieldProperty(property, label, verifyName, otherNames, index); }
        private bool DrawIntFieldProperty(SerializedProperty property, GUIContent label, int min, int max) { return GUITools.DrawIntFieldRangeProperty(property, label, min, max); }
        private bool DrawIntFieldSimple(SerializedProperty property, GUIContent label) { return GUITools.DrawIntFieldProperty(property, label); }
        private bool DrawFloatFieldProperty(SerializedProperty property, GUIContent label, float min, float max) { return GUITools.DrawFloatFieldProperty(property, label, min, max); }
        private bool DrawEnumPopupProperty(SerializedProperty property, GUIContent label, Type enumType) { return GUITools.DrawEnumPopup(property, label, enumType); }
        /// <summary>
        /// The ref value receives the chosen enum value. The axis and button rows switch on it
        /// within the same frame.
        /// </summary>
        private bool DrawEnumPopupIndexed(SerializedProperty property, GUIContent label, Type enumType, ref int value) { return GUITools.DrawTypePropertyPopup(property, label, enumType, ref value); }
        private bool DrawEnumPopupWithNames(SerializedProperty property, GUIContent label, string[] names, int[] values) { return GUITools.DrawEnumPopup(property, label, names, values); }
        private bool DrawObjectFieldProperty(SerializedProperty property, GUIContent label, Type objectType, bool allowSceneObjects) { return GUITools.DrawObjectFieldProperty(property, label, objectType, allowSceneObjects); }

        /// <summary>The range, invert, dead zone and calibration fields a custom calculation shares with an axis source.</summary>
        private void DrawCustomCalculationFields(SerializedProperty property) { DrawFallbackAxisSourceFields(property); }

        /// <summary>
        /// scrollPosition is passed by ref, so the panel writes the new offset back into the
        /// caller's slot, usually a pageScrollViews element.
        /// </summary>
        private void DrawArrayStackProperty(SerializedProperty array, GUIContent label, string itemName, Action<SerializedProperty, int> drawItem, ref Vector2 scrollPosition, float minHeight, float maxHeight, bool showNamesOnButtonRow, bool showIndex) {
            GUITools.DrawArrayStackPanel(array, label, itemName, drawItem, ref scrollPosition, minHeight, maxHeight, showNamesOnButtonRow, showIndex);
        }

        /// <summary>
        /// This takes the parent and a relative path rather than the array itself. The
        /// matching-criteria lists call it with names such as "productName" and "vidPid".
        /// </summary>
        private void DrawArrayStackWithStrings(SerializedProperty parent, string arrayPath, GUIContent label, string itemName, Action<SerializedProperty, int> drawItem, ref Vector2 scrollPosition, float minHeight, float maxHeight, bool showNamesOnButtonRow, bool showIndex) {
            GUITools.DrawArrayStack(parent, arrayPath, label, itemName, drawItem, ref scrollPosition, minHeight, maxHeight, showNamesOnButtonRow, showIndex);
        }

        /// <summary>
        /// addItem takes the place of the panel's own add action for new elements.
        /// </summary>
        private void DrawArrayStackWithAdd(SerializedProperty array, GUIContent label, string itemName, Action<SerializedProperty, int> drawItem, Action<SerializedProperty> addItem, ref Vector2 scrollPosition, float minHeight, float maxHeight, bool showNamesOnButtonRow, bool showIndex) {
            GUITools.DrawArrayStackWithCustomAdd(array, label, itemName, drawItem, addItem, ref scrollPosition, minHeight, maxHeight, showNamesOnButtonRow, showIndex);
        }

        /// <summary>
        /// This has no scroll position or height limits, unlike the other three variants.
        /// </summary>
        private void DrawArrayStackSimple(SerializedProperty array, GUIContent label, string itemName, Action<SerializedProperty, int> drawItem, bool showNamesOnButtonRow, bool showIndex) {
            GUITools.DrawArrayStack(array, label, itemName, drawItem, showNamesOnButtonRow, showIndex);
        }

        #endregion

        #region Serialized Properties

        private SerializedProperty FindRelativeProperty(SerializedProperty property, string path) { return InputEditor.FindRelativeProperty(property, path); }
        /// <summary>
        /// This is a second relative lookup, routed through SerializedObjectTools instead of
        /// InputEditor.
        /// </summary>
        private SerializedProperty GetSerializedPropertyRelative(SerializedProperty property, string path) { return SerializedObjectTools.GetSerializedPropertyRelative(property, path); }
        private SerializedProperty GetArrayElementAtIndex(SerializedProperty array, int index) { return InputEditor.GetArrayElementProperty(array, index); }
        private SerializedProperty GetArrayElementAt(SerializedProperty array, int index) { return GUITools.GetArrayElementAt(array, index); }
        private bool IsArrayProperty(SerializedProperty property) { return property.isArray; }
        private int GetArraySize(SerializedProperty array) { return GUITools.GetArraySize(array); }
        private void SetArraySize(SerializedProperty array, int size) { SerializedObjectTools.SetArraySize(array, size); }
        /// <summary>
        /// This sets arraySize on the property itself. In Unity the change stays on the
        /// SerializedObject until its modified properties are applied.
        /// </summary>
        private void SetArraySizeDirect(SerializedProperty array, int size) { array.arraySize = size; }
        private void AddArrayElement(SerializedProperty array) { SerializedObjectTools.AddArrayElement(array); }
        private bool GetBoolValue(SerializedProperty property) { return GUITools.GetBoolValue(property); }
        private int GetIntValue(SerializedProperty property) { return GUITools.GetIntValue(property); }
        private void SetIntValue(SerializedProperty property, int value) { InputEditor.SetIntValue(property, value); }
        /// <summary>
        /// This sets an int through SerializedObjectTools. The four-way hat check uses it to reset
        /// an out-of-set direction to 0.
        /// </summary>
        private void SetSerializedPropertyValue(SerializedProperty property, int value) { SerializedObjectTools.SetSerializedProperty(property, value); }

        #endregion

        #region The Map

        /// <summary>
        /// The name is read through the cached SerializedProperty rather than a field on the map,
        /// so it reflects the serialized state.
        /// </summary>
        private string GetControllerName(HardwareJoystickMap map) { return GetCachedProperty(propertyCache, map, "controllerName").stringValue; }
        private string GetEditorControllerName(HardwareJoystickMap map) { return GetCachedProperty(propertyCache, map, "editorControllerName").stringValue; }
        /// <summary>
        /// This is the number of ids the map returns. The axis and button pages hide their lists
        /// when it is zero.
        /// </summary>
        private int GetElementIdentifierCount(HardwareJoystickMap map) { return map.GetElementIdentifierIds().Length; }
        private ControllerElementIdentifier GetElementIdentifier(HardwareJoystickMap map, int id) { return map.GetElementIdentifier(id); }
        private CompoundControllerElementType GetCompoundElementType(ControllerElementIdentifier identifier) { return identifier.compoundElementType; }
        /// <summary>
        /// The map fills out parameters, which land in the caller's ref variables. Callers can
        /// therefore start with null arrays, as the row drawers do.
        /// </summary>
        private int GetMappableElementIdentifierInfo(HardwareJoystickMap map, ref string[] names, ref int[] ids) { return map.GetMappableElementIdentifierInfo(out names, out ids); }

        /// <summary>The names and ids of the element identifiers of one element type; returns their count.</summary>
        private int GetElementIdentifierInfo(HardwareJoystickMap map, ControllerElementType elementType, ref string[] names, ref int[] ids) {
            // The names and ids are read as parallel arrays, so allNames[i] must belong to
            // allIds[i]. The loop only bounds i by allIds.Length.
            string[] allNames = map.GetElementIdentifierNames();
            int[] allIds = map.GetElementIdentifierIds();
            var typeNames = new List<string>();
            var typeIds = new List<int>();
            for(int i = 0; i < allIds.Length; i++) {
                // Each id is looked up again to get its element type, and ids of other types are
                // skipped. For example, ids {0,1,2} with types Axis, Button, Axis, filtered on
                // Axis, keep ids {0,2} and their names.
                if(map.GetElementIdentifier(allIds[i]).elementType != elementType) continue;
                typeNames.Add(allNames[i]);
                typeIds.Add(allIds[i]);
            }
            // With no match, both outputs become empty arrays rather than null, and the return is
            // 0.
            names = typeNames.ToArray();
            ids = typeIds.ToArray();
            return ids.Length;
        }

        #endregion
    }
}
