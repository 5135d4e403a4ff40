/*
 * Wraps Unity editor calls, layout groups, serialized-property edits and UserData operations in
 * static one-line helpers on the InputEditor window. It also adds a window lookup and four
 * handlers that reset a category control and flag a pending action-category assignment. Most
 * helpers forward their arguments unchanged and return the wrapped result, so their behavior on
 * null or out-of-range input is that of the wrapped call. The layout helpers come in begin and end
 * pairs that must balance within one GUI pass, and groups opened through GUILayout and through
 * DragFieldTools close with different helpers. UserData helpers address players, categories and
 * behaviors mostly by index, but actions by category id and action id.
 */
using UnityEngine;
using UnityEditor;

using System;
using Rewired.Data;
using Rewired.Platforms;
using Rewired.Utils;

namespace Rewired.Editor {
    public partial class InputEditor : EditorWindow {

        /// <summary>
        /// Returns null without showing anything when GetEditorWindow yields no window; otherwise
        /// ShowWindow runs on the found window first, so the caller receives a window that has
        /// already been shown. The cast is explicit, so a non-null result of another type would
        /// throw InvalidCastException rather than give null.
        /// </summary>
        public InputEditor GetEditor() {
            InputEditor window = (InputEditor)GetEditorWindow(typeof(InputEditor));
            if(window == null) return null;
            ShowWindow(window);
            return window;
        }

        /// <summary>
        /// The four element-refresh handlers share one pattern: each clears the view state of a
        /// different category control and then flags a pending action-category assignment. The flag
        /// is set after the clear, so the assignment that follows works from a reset view rather
        /// than stale state.
        /// </summary>
        private void OnJoystickMapElementRefreshed() {
            // This clears joystickActionCategoryField and leaves the other category controls as they
            // are.
            ClearViewState(joystickActionCategoryField);
            isActionCategoryAssignPending = true;
        }

        /// <summary>
        /// This clears keyboardActionCategoryField only, then sets the same pending flag as the other
        /// handlers.
        /// </summary>
        private void OnKeyboardMapElementRefreshed() {
            ClearViewState(keyboardActionCategoryField);
            isActionCategoryAssignPending = true;
        }

        /// <summary>
        /// This clears mouseActionCategoryField only, then sets the same pending flag as the other
        /// handlers.
        /// </summary>
        private void OnMouseMapElementRefreshed() {
            ClearViewState(mouseActionCategoryField);
            isActionCategoryAssignPending = true;
        }

        /// <summary>
        /// This clears categoryDrawer only, then sets the same pending flag as the other handlers.
        /// </summary>
        private void OnCustomControllerMapElementRefreshed() {
            ClearViewState(categoryDrawer);
            isActionCategoryAssignPending = true;
        }

        /// <summary>
        /// Display labels, "All" first and then one label per platform, 17 entries in all. Any code
        /// that maps a selected position in this array to a platform depends on this order, so
        /// inserting or reordering entries shifts every later position.
        /// </summary>
        private string[] platformNames = new string[] {
            "All",
            "Windows",
            "OSX",
            "Linux",
            "iOS",
            "tvOS",
            "Android",
            "Win 8 Store",
            "Windows UWP",
            "Xbox 360",
            "Xbox One",
            "PS3",
            "PS4",
            "PS Vita",
            "Wii",
            "WiiU",
            "WebGL",
        };

        /// <summary>
        /// Reads the manager's dataFiles field directly; GetJoystickNames below takes an object of
        /// this type.
        /// </summary>
        internal static ControllerDataFiles GetDataFiles(InputManager_Base manager) {
            return manager.dataFiles;
        }

        /// <summary>
        /// Reads manager.userData directly; an object of this type is the first argument of the
        /// player, category, action and behavior helpers below.
        /// </summary>
        internal static UserData GetUserData(InputManager_Base manager) {
            return manager.userData;
        }

        /// <summary>
        /// Uses UnityEngine.Object's overloaded equality, so a destroyed object compares equal to
        /// null here even though its C# reference is not null; IsNotSameObject below is the exact
        /// negation.
        /// </summary>
        internal static bool IsSameObject(UnityEngine.Object first, UnityEngine.Object second) {
            return first == second;
        }

        /// <summary>
        /// Forwards both arguments to Logger.LogError; whether anything is thrown is decided there,
        /// not here.
        /// </summary>
        internal static void LogError(object message, bool throwException) {
            Logger.LogError(message, throwException);
        }

        /// <summary>
        /// With true, Unity delivers MouseMove events to the window's OnGUI; with false it does
        /// not.
        /// </summary>
        internal static void SetWantsMouseMove(EditorWindow window, bool value) {
            window.wantsMouseMove = value;
        }

        internal static GUIContent NewContent(string text) {
            return new GUIContent(text);
        }

        /// <summary>
        /// DestroyImmediate removes the object at once instead of at the end of the frame, the form
        /// that works in edit mode; later use of obj then sees a destroyed object that compares
        /// equal to null.
        /// </summary>
        internal static void DestroyNow(UnityEngine.Object obj) {
            UnityEngine.Object.DestroyImmediate(obj);
        }

        /// <summary>
        /// Replaces the whole flags value rather than adding to it, so flags already set on obj are
        /// dropped unless they are included in flags.
        /// </summary>
        internal static void SetHideFlags(UnityEngine.Object obj, HideFlags flags) {
            obj.hideFlags = flags;
        }

        internal static GUIStyle NewStyle() {
            return new GUIStyle();
        }

        /// <summary>
        /// Sets only the style's name; its look is left as it was.
        /// </summary>
        internal static void SetStyleName(GUIStyle style, string name) {
            style.name = name;
        }

        /// <summary>
        /// True when the editor runs with the dark Pro skin.
        /// </summary>
        internal static bool IsProSkin() {
            return EditorGUIUtility.isProSkin;
        }

        /// <summary>
        /// Sets the Parent link of item; AddRefreshChild below registers a separate refresh link.
        /// </summary>
        internal static void SetLinkedItem(EditorControl item, EditorControl parent) {
            item.Parent = parent;
        }

        internal static void AddRefreshChild(EditorControl item, EditorControl child) {
            item.AddRefreshChild(child);
        }

        /// <summary>
        /// Type.GetTypeFromHandle turns a handle, such as typeof(T).TypeHandle, back into its Type.
        /// </summary>
        internal static Type TypeFromHandle(RuntimeTypeHandle handle) {
            return Type.GetTypeFromHandle(handle);
        }

        /// <summary>
        /// Enum.GetNames and Enum.GetValues (used by GetEnumValues below) list members in the same
        /// order of their underlying values, so position i in one matches position i in the other;
        /// both throw ArgumentException when type is not an enum.
        /// </summary>
        internal static string[] GetEnumNames(Type type) {
            return Enum.GetNames(type);
        }

        internal static Array GetEnumValues(Type type) {
            return Enum.GetValues(type);
        }

        /// <summary>
        /// Only builds the exception; the caller has to throw it, so calling this alone does not
        /// change control flow.
        /// </summary>
        internal static Exception NewException(string message) {
            return new Exception(message);
        }

        internal static GUIContent NewLabeledContent(string text, string tooltip) {
            return new GUIContent(text, tooltip);
        }

        /// <summary>
        /// Builds the mask field from label, option contents, values and default; the field holds
        /// no target object, which DrawFlagsToggle supplies when the field is drawn.
        /// </summary>
        internal static MaskField2 NewFlagsField(GUIContent label, GUIContent[] options, int[] values, int defaultValue) {
            return new MaskField2(label, options, values, defaultValue);
        }

        /// <summary>
        /// Builds a popup from an enum type, while NewPopupField builds the same control type from
        /// explicit name and value arrays.
        /// </summary>
        internal static ValuePopup NewEnumField(GUIContent label, Type enumType) {
            return new ValuePopup(label, enumType);
        }

        internal static LabeledToggleControl NewToggleField(GUIContent label) {
            return new LabeledToggleControl(label);
        }

        /// <summary>
        /// min and max are passed to IntSliderField unchanged; NewFloatField does the same for
        /// floats, and NewFloatFieldSimple builds a float field with no bounds passed.
        /// </summary>
        internal static IntSliderField NewIntField(GUIContent label, int min, int max) {
            return new IntSliderField(label, min, max);
        }

        internal static LabeledTextControl NewTextField(GUIContent label) {
            return new LabeledTextControl(label);
        }

        /// <summary>
        /// names and values travel as two separate arrays, the same shapes the Names and Ids
        /// helpers on UserData return.
        /// </summary>
        internal static ValuePopup NewPopupField(GUIContent label, string[] names, int[] values) {
            return new ValuePopup(label, names, values);
        }

        /// <summary>
        /// Paired with GetInputBehaviorIds; the two arrays have the shapes NewPopupField takes for
        /// names and values.
        /// </summary>
        internal static string[] GetInputBehaviorNames(UserData userData) {
            return userData.GetInputBehaviorNames();
        }

        internal static int[] GetInputBehaviorIds(UserData userData) {
            return userData.GetInputBehaviorIds();
        }

        internal static FloatSliderField NewFloatField(GUIContent label, float min, float max) {
            return new FloatSliderField(label, min, max);
        }

        /// <summary>
        /// Subscribes with +=, so registering the same handler twice makes it run twice on each
        /// Refreshed event.
        /// </summary>
        internal static void AddRefreshedHandler(EditorControl item, Action handler) {
            item.Refreshed += handler;
        }

        internal static FloatSliderField NewFloatFieldSimple(GUIContent label) {
            return new FloatSliderField(label);
        }

        internal static bool IsNotSameObject(UnityEngine.Object first, UnityEngine.Object second) {
            return first != second;
        }

        /// <summary>
        /// Runs Initialize on the editor argument, with manager and clearAllVars passed as given.
        /// </summary>
        internal static void InitializeEditor(InputEditor editor, InputManager_Base manager, bool clearAllVars) {
            editor.Initialize(manager, clearAllVars);
        }

        /// <summary>
        /// Repaint schedules a redraw of the window; OnGUI does not run inside this call.
        /// </summary>
        internal static void RepaintWindow(EditorWindow window) {
            window.Repaint();
        }

        /// <summary>
        /// Counts real seconds since startup and is unaffected by Time.timeScale.
        /// </summary>
        internal static float GetRealtimeSinceStartup() {
            return Time.realtimeSinceStartup;
        }

        /// <summary>
        /// GUI.enabled is global GUI state, so read it here before SetGuiEnabled changes it and
        /// restore the saved value afterwards.
        /// </summary>
        internal static bool IsGuiEnabled() {
            return GUI.enabled;
        }

        internal static void AddSpace(float pixels) {
            GUILayout.Space(pixels);
        }

        /// <summary>
        /// Goes through DragFieldTools.Label, while DrawLabel uses GUILayout.Label with layout
        /// options.
        /// </summary>
        internal static void DrawTitle(string text) {
            EditorUtils.GUITools.DragFieldTools.Label(text);
        }

        internal static void DrawLabel(string text, GUILayoutOption[] options) {
            GUILayout.Label(text, options);
        }

        /// <summary>
        /// Every control drawn after this call takes the new state until GUI.enabled is set again,
        /// so a false left in place greys out the rest of the window.
        /// </summary>
        internal static void SetGuiEnabled(bool enabled) {
            GUI.enabled = enabled;
        }

        /// <summary>
        /// Calls ButtonDrawer.Update and draws nothing in its own body.
        /// </summary>
        internal static void DrawSeparatorLine() {
            EditorUtils.GUITools.ButtonDrawer.Update();
        }

        /// <summary>
        /// Calls EditorStyles2.ResetAnchor; no drawing happens in this method's own body.
        /// </summary>
        internal static void DrawFooter() {
            EditorUtils.GUITools.EditorStyles2.ResetAnchor();
        }

        /// <summary>
        /// Event.current is set only while Unity processes a GUI event, so outside OnGUI this can
        /// return null and GetEventType would then throw NullReferenceException.
        /// </summary>
        internal static Event GetCurrentEvent() {
            return Event.current;
        }

        internal static EventType GetEventType(Event e) {
            return e.type;
        }

        /// <summary>
        /// The returned position replaces the caller's stored one for the next pass. The view it
        /// opens is closed by FlushLayoutBuffer, which calls DragFieldTools.EndScrollView.
        /// </summary>
        internal static Vector2 ScrollViewPosition(Vector2 position, GUIStyle style, GUILayoutOption[] options) {
            return EditorUtils.GUITools.DragFieldTools.BeginScrollView(position, style, options);
        }

        /// <summary>
        /// Opens a vertical group through DragFieldTools and returns its Rect; ResetLayoutState,
        /// which calls DragFieldTools.EndVertical, is the matching close, not EndVerticalGroup.
        /// </summary>
        internal static Rect BeginVerticalGroup() {
            return EditorUtils.GUITools.DragFieldTools.BeginVertical();
        }

        /// <summary>
        /// Opens a GUILayout horizontal group that EndHorizontalGroup must close in the same GUI
        /// pass; Unity reports a layout error when begins and ends do not balance.
        /// </summary>
        internal static void BeginHorizontalGroup(GUILayoutOption[] options) {
            GUILayout.BeginHorizontal(options);
        }

        internal static string GetObjectName(UnityEngine.Object obj) {
            return obj.name;
        }

        /// <summary>
        /// C# concatenation treats a null operand as an empty string, so ConcatStrings("a", null)
        /// gives "a" rather than throwing; ConcatThree behaves the same.
        /// </summary>
        internal static string ConcatStrings(string first, string second) {
            return first + second;
        }

        internal static string GetProgramVersion() {
            return ReInput.programVersion;
        }

        internal static void DrawStyledLabel(string text, GUIStyle style, GUILayoutOption[] options) {
            GUILayout.Label(text, style, options);
        }

        internal static void EndHorizontalGroup() {
            GUILayout.EndHorizontal();
        }

        /// <summary>
        /// PrefabUtility.GetPrefabParent returns the prefab asset that obj was created from, and
        /// null when obj is not a prefab instance.
        /// </summary>
        internal static UnityEngine.Object GetPrefabParent(UnityEngine.Object obj) {
            return PrefabUtility.GetPrefabParent(obj);
        }

        /// <summary>
        /// Copying first keeps edits made through SetPadding or SetMargin off the original, such as
        /// the skin's label style that GetLabelStyle returns.
        /// </summary>
        internal static GUIStyle CopyStyle(GUIStyle style) {
            return new GUIStyle(style);
        }

        internal static GUISkin GetGuiSkin() {
            return GUI.skin;
        }

        /// <summary>
        /// Returns the skin's own label style, not a copy, so changing it affects every label drawn
        /// with that skin; CopyStyle gives a copy that can be edited instead.
        /// </summary>
        internal static GUIStyle GetLabelStyle(GUISkin skin) {
            return skin.label;
        }

        internal static RectOffset GetPadding(GUIStyle style) {
            return style.padding;
        }

        /// <summary>
        /// Replaces the style's padding with the given RectOffset; SetMargin does the same for
        /// margin.
        /// </summary>
        internal static void SetPadding(GUIStyle style, RectOffset padding) {
            style.padding = padding;
        }

        internal static RectOffset GetMargin(GUIStyle style) {
            return style.margin;
        }

        internal static void SetMargin(GUIStyle style, RectOffset margin) {
            style.margin = margin;
        }

        /// <summary>
        /// The option helpers build GUILayoutOption values for the draw and layout helpers that
        /// take a GUILayoutOption[] array.
        /// </summary>
        internal static GUILayoutOption ExpandWidthOption(bool expand) {
            return GUILayout.ExpandWidth(expand);
        }

        internal static GUILayoutOption MinWidthOption(float width) {
            return GUILayout.MinWidth(width);
        }

        /// <summary>
        /// Opens a horizontal group through DragFieldTools.BeginHorizontal and returns its Rect;
        /// ResetLayoutCache, which calls DragFieldTools.EndHorizontal, closes it.
        /// </summary>
        internal static Rect GetDefaultRect() {
            return EditorUtils.GUITools.DragFieldTools.BeginHorizontal();
        }

        internal static GUILayoutOption WidthOption(float width) {
            return GUILayout.Width(width);
        }

        /// <summary>
        /// Opens a DragFieldTools vertical group with layout options; GetStyleRect does the same
        /// with a style as well, and both close with ResetLayoutState.
        /// </summary>
        internal static Rect GetRectWithOptions(GUILayoutOption[] options) {
            return EditorUtils.GUITools.DragFieldTools.BeginVertical(options);
        }

        /// <summary>
        /// Calls DragFieldTools.EndVertical, so it belongs with BeginVerticalGroup(),
        /// GetRectWithOptions and GetStyleRect rather than with EndVerticalGroup, which calls
        /// GUILayout.EndVertical.
        /// </summary>
        internal static void ResetLayoutState() {
            EditorUtils.GUITools.DragFieldTools.EndVertical();
        }

        /// <summary>
        /// Calls DragFieldTools.EndHorizontal, the close for GetDefaultRect and GetRectForStyle,
        /// while EndHorizontalGroup closes GUILayout groups.
        /// </summary>
        internal static void ResetLayoutCache() {
            EditorUtils.GUITools.DragFieldTools.EndHorizontal();
        }

        /// <summary>
        /// String == compares contents ordinally; two nulls are equal, and null differs from any
        /// string.
        /// </summary>
        internal static bool AreStringsEqual(string first, string second) {
            return first == second;
        }

        /// <summary>
        /// Calls DragFieldTools.EndScrollView, the close for the view that ScrollViewPosition
        /// opens.
        /// </summary>
        internal static void FlushLayoutBuffer() {
            EditorUtils.GUITools.DragFieldTools.EndScrollView();
        }

        /// <summary>
        /// Calls EditorStyles2.DrawTooltip; nothing is flushed in this method's own body.
        /// </summary>
        internal static void FlushEditorBuffer() {
            EditorUtils.GUITools.EditorStyles2.DrawTooltip();
        }

        /// <summary>
        /// BeginWindows and EndWindows bracket GUI.Window calls inside an editor window and must
        /// balance within the same OnGUI pass.
        /// </summary>
        internal static void BeginWindowBlock(EditorWindow window) {
            window.BeginWindows();
        }

        internal static void EndWindowBlock(EditorWindow window) {
            window.EndWindows();
        }

        /// <summary>
        /// Relies on GUIStyle's implicit conversion from string, which looks the name up in the
        /// current GUI skin.
        /// </summary>
        internal static GUIStyle CastToStyle(string styleName) {
            return styleName;
        }

        /// <summary>
        /// Returns the state after this GUI pass; GUILayout.Toggle keeps no state between passes,
        /// so the caller must store the result and pass it back as value.
        /// </summary>
        internal static bool DrawToggleButton(bool value, string text, GUIStyle style, GUILayoutOption[] options) {
            return GUILayout.Toggle(value, text, style, options);
        }

        /// <summary>
        /// Searches names with ArrayTools.IndexOf; IndexOfInt does the same for int arrays.
        /// </summary>
        internal static int IndexOfName(string[] names, string name) {
            return ArrayTools.IndexOf(names, name);
        }

        internal static string[] GetJoystickNames(ControllerDataFiles dataFiles) {
            return dataFiles.GetJoystickNames();
        }

        internal static Rect GetStyleRect(GUIStyle style, GUILayoutOption[] options) {
            return EditorUtils.GUITools.DragFieldTools.BeginVertical(style, options);
        }

        internal static ConfigVars GetConfigVars(UserData userData) {
            return userData.ConfigVars;
        }

        /// <summary>
        /// string.Format throws FormatException when format refers to an argument past arg0, such
        /// as "{1}"; FormatTwo and FormatThree allow up to {1} and {2}.
        /// </summary>
        internal static string FormatOne(string format, object arg0) {
            return string.Format(format, arg0);
        }

        /// <summary>
        /// This opens a width section in the button drawer. EndWidthSection ends it, and the two
        /// should be called as a pair.
        /// </summary>
        internal static void BeginWidthSection(float labelWidth, float fieldWidth) {
            EditorUtils.GUITools.ButtonDrawer.BeginWidthSection(labelWidth, fieldWidth);
        }

        /// <summary>
        /// Draws through HeaderTools.Label from GUIContent, while DrawTitle uses
        /// DragFieldTools.Label with plain text.
        /// </summary>
        internal static void DrawContentTitle(GUIContent content) {
            EditorUtils.GUITools.HeaderTools.Label(content);
        }

        /// <summary>
        /// Opens a GUILayout vertical group that EndVerticalGroup closes, unlike the parameterless
        /// overload, whose DragFieldTools group closes with ResetLayoutState.
        /// </summary>
        internal static void BeginVerticalGroup(GUIStyle style, GUILayoutOption[] options) {
            GUILayout.BeginVertical(style, options);
        }

        /// <summary>
        /// The Draw helpers that take a target object, a value, a property name and a control all
        /// forward to EditorUtils.GUITools and return its bool unchanged.
        /// </summary>
        internal static bool DrawFlagsToggle(UnityEngine.Object target, int value, string propertyName, MaskField2 field) {
            return EditorUtils.GUITools.DrawToggleFlags(target, value, propertyName, field);
        }

        internal static void SetSerializedValue(UnityEngine.Object target, string propertyName, object value) {
            EditorUtils.SerializedObjectTools.SetSerializedProperty(target, propertyName, value);
        }

        internal static void EndVerticalGroup() {
            GUILayout.EndVertical();
        }

        internal static bool DrawEnumPopupField(UnityEngine.Object target, int value, string propertyName, ValuePopup popup) {
            return EditorUtils.GUITools.DrawEnumPopup(target, value, propertyName, popup);
        }

        /// <summary>
        /// Resolves propertyName on target through SerializedObjectTools; FindRelativeProperty then
        /// reaches nested fields of the result.
        /// </summary>
        internal static SerializedProperty GetSerializedProperty(UnityEngine.Object target, string propertyName) {
            return EditorUtils.SerializedObjectTools.GetSerializedProperty(target, propertyName);
        }

        /// <summary>
        /// Draws from a SerializedProperty, while DrawToggleField draws from a target object and
        /// property name.
        /// </summary>
        internal static bool DrawPropertyToggle(SerializedProperty property, GUIContent label) {
            return EditorUtils.GUITools.DrawToggle(property, label);
        }

        /// <summary>
        /// This ends the width section opened by BeginWidthSection.
        /// </summary>
        internal static void EndWidthSection() {
            EditorUtils.GUITools.ButtonDrawer.EndWidthSection();
        }

        internal static bool DrawToggleField(UnityEngine.Object target, bool value, string propertyName, LabeledToggleControl control) {
            return EditorUtils.GUITools.DrawToggle(target, value, propertyName, control);
        }

        internal static bool DrawIntFieldControl(UnityEngine.Object target, int value, string propertyName, IntSliderField field) {
            return EditorUtils.GUITools.DrawIntField(target, value, propertyName, field);
        }

        /// <summary>
        /// Returns the picked position, or selected unchanged when nothing is clicked; cells are
        /// laid out columns per row, so six contents with columns 3 form two rows.
        /// </summary>
        internal static int DrawSelectionGrid(int selected, GUIContent[] contents, int columns, GUILayoutOption[] options) {
            return GUILayout.SelectionGrid(selected, contents, columns, options);
        }

        internal static void ShowLabelField(string text, GUILayoutOption[] options) {
            EditorGUILayout.LabelField(text, options);
        }

        /// <summary>
        /// Like NewException, this only creates the exception and the caller must throw it.
        /// </summary>
        internal static NotImplementedException NewNotImplemented() {
            return new NotImplementedException();
        }

        /// <summary>
        /// HelpBox draws an info, warning or error box according to type, and MessageType.None
        /// draws it without an icon.
        /// </summary>
        internal static void ShowHelpBox(string message, MessageType type) {
            EditorGUILayout.HelpBox(message, type);
        }

        internal static ConfigVars.PlatformVars GetAllPlatformVars(ConfigVars configVars) {
            return configVars.GetAllPlatformVars();
        }

        /// <summary>
        /// Selects one platform's vars by Platform, where GetAllPlatformVars takes no platform;
        /// GetPlatformRelPath asks the same ConfigVars for that platform's relative path string.
        /// </summary>
        internal static ConfigVars.PlatformVars GetPlatformVarsFor(ConfigVars configVars, Platform platform) {
            return configVars.GetPlatformVars(platform);
        }

        internal static string GetPlatformRelPath(ConfigVars configVars, Platform platform) {
            return configVars.GetPlatformVarsRelPath(platform);
        }

        internal static string ConcatThree(string first, string second, string third) {
            return first + second + third;
        }

        /// <summary>
        /// The filter is passed through to DrawTextField; DrawTextFieldFull is the target-based
        /// variant that takes verifyName, existingNames and index in place of a filter.
        /// </summary>
        internal static bool DrawTextFieldWithFilter(UnityEngine.Object target, string value, string propertyName, LabeledTextControl control, Func<string, string> filter) {
            return EditorUtils.GUITools.DrawTextField(target, value, propertyName, control, filter);
        }

        /// <summary>
        /// IsValidNamespaceName and IsValidIdentifier forward to CodeTools with no trimming or null
        /// handling here.
        /// </summary>
        internal static bool IsValidNamespaceName(string name) {
            return EditorUtils.CodeTools.IsValidNamespace(name);
        }

        internal static string GetContentText(GUIContent content) {
            return content.text;
        }

        /// <summary>
        /// string.Replace replaces every occurrence; a null oldValue throws ArgumentNullException,
        /// and a null newValue removes the matches.
        /// </summary>
        internal static string ReplaceText(string text, string oldValue, string newValue) {
            return text.Replace(oldValue, newValue);
        }

        internal static bool IsValidIdentifier(string name) {
            return EditorUtils.CodeTools.IsValidClassOrVariableName(name);
        }

        /// <summary>
        /// GUILayout.Button returns true only in the pass in which the click completes, so code
        /// guarded by it runs once per click.
        /// </summary>
        internal static bool DrawButton(string text, GUILayoutOption[] options) {
            return GUILayout.Button(text, options);
        }

        internal static void SetEnabledFlag(EditorControl control, bool enabled) {
            control.Enabled = enabled;
        }

        /// <summary>
        /// Player names and ids come back as separate arrays; GetPlayer below reads a player by
        /// index, not by id.
        /// </summary>
        internal static string[] GetPlayerNames(UserData userData) {
            return userData.GetPlayerNames();
        }

        internal static int[] GetPlayerIds(UserData userData) {
            return userData.GetPlayerIds();
        }

        internal static GUILayoutOption HeightOption(float height) {
            return GUILayout.Height(height);
        }

        internal static Rect GetRectForStyle(GUIStyle style, GUILayoutOption[] options) {
            return EditorUtils.GUITools.DragFieldTools.BeginHorizontal(style, options);
        }

        /// <summary>
        /// The reorder helpers move the item at the index down, or up when down is false; with apply
        /// false they only test whether the move is possible. They return the wrapped UserData
        /// result.
        /// </summary>
        internal static bool ReorderPlayerAt(UserData userData, int index, bool down, bool apply) {
            return userData.ReorderPlayer(index, down, apply);
        }

        internal static bool DrawButtonContent(GUIContent content, GUILayoutOption[] options) {
            return GUILayout.Button(content, options);
        }

        /// <summary>
        /// Forwards target and the undo label to UndoHelper.RecordObject.
        /// </summary>
        internal static void RegisterUndoState(UnityEngine.Object target, string undoName) {
            EditorUtils.UnityTools.UndoHelper.RecordObject(target, undoName);
        }

        /// <summary>
        /// AddPlayer appends, while InsertPlayer, DuplicatePlayer and DeletePlayer take a position;
        /// none of these helpers record undo or mark anything dirty, which RegisterUndoState and
        /// SetDirtyObject do separately.
        /// </summary>
        internal static void AddPlayer(UserData userData) {
            userData.AddPlayer();
        }

        internal static void InsertPlayer(UserData userData, int index) {
            userData.InsertPlayer(index);
        }

        internal static void DuplicatePlayer(UserData userData, int index) {
            userData.DuplicatePlayer(index);
        }

        /// <summary>
        /// DisplayDialog is modal and returns true only when the ok button is chosen; cancel or
        /// closing the dialog gives false.
        /// </summary>
        internal static bool ShowDialog(string title, string message, string ok, string cancel) {
            return EditorUtility.DisplayDialog(title, message, ok, cancel);
        }

        internal static void DeletePlayer(UserData userData, int index) {
            userData.DeletePlayer(index);
        }

        /// <summary>
        /// EditorUtility.SetDirty marks target as changed so the editor saves it.
        /// </summary>
        internal static void SetDirtyObject(UnityEngine.Object target) {
            EditorUtility.SetDirty(target);
        }

        internal static Player_Editor GetPlayer(UserData userData, int index) {
            return userData.GetPlayer(index);
        }

        internal static string FormatTwo(string format, object arg0, object arg1) {
            return string.Format(format, arg0, arg1);
        }

        /// <summary>
        /// scrollPosition is passed by ref, so the scroll offset set by the helper lands in the
        /// caller's variable after each call; every other argument passes through unchanged.
        /// </summary>
        internal static void DrawArrayStack(UnityEngine.Object target, string propertyName, GUIContent label, string elementName, Action<SerializedProperty, int> drawElement, Action<SerializedProperty> onAdd, ref Vector2 scrollPosition, float minHeight, float maxHeight, bool showNamesOnButtonRow, bool showIndex) {
            EditorUtils.GUITools.DrawArrayStack_Initialize(target, propertyName, label, elementName, drawElement, onAdd, ref scrollPosition, minHeight, maxHeight, showNamesOnButtonRow, showIndex);
        }

        /// <summary>
        /// FindPropertyRelative returns null when relativePath names no child, so a wrong path
        /// surfaces later as NullReferenceException where the result is used.
        /// </summary>
        internal static SerializedProperty FindRelativeProperty(SerializedProperty property, string relativePath) {
            return property.FindPropertyRelative(relativePath);
        }

        /// <summary>
        /// Changes made through a SerializedProperty stay in its SerializedObject until
        /// ApplyModifiedProperties runs on it, which GetSerializedObject and
        /// ApplyModifiedProperties below make possible.
        /// </summary>
        internal static void SetBoolValue(SerializedProperty property, bool value) {
            property.boolValue = value;
        }

        internal static void SetIntValue(SerializedProperty property, int value) {
            property.intValue = value;
        }

        /// <summary>
        /// Each layout, category and controller list comes as a Names and Ids pair read from
        /// UserData, the shapes DrawEnumPopupByName and NewPopupField take as names and values.
        /// </summary>
        internal static string[] GetJoystickLayoutNames(UserData userData) {
            return userData.GetJoystickLayoutNames();
        }

        internal static int[] GetJoystickLayoutIds(UserData userData) {
            return userData.GetJoystickLayoutIds();
        }

        internal static string[] GetKeyboardLayoutNames(UserData userData) {
            return userData.GetKeyboardLayoutNames();
        }

        internal static int[] GetKeyboardLayoutIds(UserData userData) {
            return userData.GetKeyboardLayoutIds();
        }

        internal static string[] GetMouseLayoutNames(UserData userData) {
            return userData.GetMouseLayoutNames();
        }

        internal static int[] GetMouseLayoutIds(UserData userData) {
            return userData.GetMouseLayoutIds();
        }

        internal static string[] GetCustomControllerLayoutNames(UserData userData) {
            return userData.GetCustomControllerLayoutNames();
        }

        internal static int[] GetCustomControllerLayoutIds(UserData userData) {
            return userData.GetCustomControllerLayoutIds();
        }

        internal static string[] GetMapCategoryNames(UserData userData) {
            return userData.GetMapCategoryNames();
        }

        internal static int[] GetMapCategoryIds(UserData userData) {
            return userData.GetMapCategoryIds();
        }

        internal static bool DrawEnumPopupByName(SerializedProperty property, GUIContent label, string[] names, int[] values) {
            return EditorUtils.GUITools.DrawEnumPopup(property, label, names, values);
        }

        internal static SerializedObject GetSerializedObject(SerializedProperty property) {
            return property.serializedObject;
        }

        /// <summary>
        /// Writes pending changes to the target objects, registering an undo step, and returns true
        /// only when some value changed.
        /// </summary>
        internal static bool ApplyModifiedProperties(SerializedObject serializedObject) {
            return serializedObject.ApplyModifiedProperties();
        }

        /// <summary>
        /// Reads the mapping's categoryId field; GetMappingLayoutId reads layoutId the same way.
        /// </summary>
        internal static int GetMappingCategoryId(Player_Editor.Mapping mapping) {
            return mapping.categoryId;
        }

        internal static int GetMappingLayoutId(Player_Editor.Mapping mapping) {
            return mapping.layoutId;
        }

        internal static int GetArraySize(SerializedProperty property) {
            return property.arraySize;
        }

        /// <summary>
        /// InsertArrayElementAtIndex inserts a copy of the element at index, so with arraySize 3
        /// and index 1 the size becomes 4 and elements 1 and 2 start out equal.
        /// </summary>
        internal static void InsertArrayElement(SerializedProperty property, int index) {
            property.InsertArrayElementAtIndex(index);
        }

        internal static SerializedProperty GetArrayElementProperty(SerializedProperty property, int index) {
            return EditorUtils.SerializedObjectTools.GetSerializedPropertyAtArrayIndex(property, index);
        }

        internal static string[] GetCustomControllerNames(UserData userData) {
            return userData.GetCustomControllerNames();
        }

        internal static int[] GetCustomControllerIds(UserData userData) {
            return userData.GetCustomControllerIds();
        }

        internal static bool DrawTextFieldBool(SerializedProperty property, GUIContent label, bool verifyName, string[] existingNames, int index) {
            return EditorUtils.GUITools.DrawTextField(property, label, verifyName, existingNames, index);
        }

        internal static string[] GetActionCategoryNames(UserData userData) {
            return userData.GetActionCategoryNames();
        }

        internal static int[] GetActionCategoryIds(UserData userData) {
            return userData.GetActionCategoryIds();
        }

        /// <summary>
        /// Action categories are reordered by index, like players and behaviors.
        /// </summary>
        internal static bool ReorderActionCategoryAt(UserData userData, int index, bool down, bool apply) {
            return userData.ReorderActionCategory(index, down, apply);
        }

        internal static void AddActionCategory(UserData userData) {
            userData.AddActionCategory();
        }

        internal static void InsertActionCategory(UserData userData, int index) {
            userData.InsertActionCategory(index);
        }

        /// <summary>
        /// Looks up by index; GetCategoryId then gives the id that the action helpers take, since
        /// they address categories by id.
        /// </summary>
        internal static InputCategory GetActionCategoryItem(UserData userData, int index) {
            return userData.GetActionCategory(index);
        }

        internal static int GetCategoryId(InputCategory category) {
            return category.id;
        }

        /// <summary>
        /// Takes a category id, not an index.
        /// </summary>
        internal static int GetActionCategoryCount(UserData userData, int categoryId) {
            return userData.GetActionCategoryCount(categoryId);
        }

        internal static string FormatThree(string format, object arg0, object arg1, object arg2) {
            return string.Format(format, arg0, arg1, arg2);
        }

        /// <summary>
        /// copyActions is forwarded unchanged to UserData.DuplicateActionCategory.
        /// </summary>
        internal static void DuplicateActionCategory(UserData userData, int index, bool copyActions) {
            userData.DuplicateActionCategory(index, copyActions);
        }

        internal static void DeleteActionCategory(UserData userData, int index) {
            userData.DeleteActionCategory(index);
        }

        /// <summary>
        /// Takes a category id; the names come from GetSortedActionNamesInCategory and the ids from
        /// GetSortedActionIdsInCategory.
        /// </summary>
        internal static string[] GetSortedActionNames(UserData userData, int categoryId) {
            return userData.GetSortedActionNamesInCategory(categoryId);
        }

        internal static int[] GetSortedActionIds(UserData userData, int categoryId) {
            return userData.GetSortedActionIdsInCategory(categoryId);
        }

        /// <summary>
        /// Unlike the index-based reorder helpers, this identifies the action by categoryId and
        /// actionId; down and apply are passed as given.
        /// </summary>
        internal static bool ReorderActionAt(UserData userData, int categoryId, int actionId, bool down, bool apply) {
            return userData.ReorderAction(categoryId, actionId, down, apply);
        }

        internal static void AddActionTo(UserData userData, int categoryId) {
            userData.AddAction(categoryId);
        }

        /// <summary>
        /// actionId, not an index, marks where the new action is inserted.
        /// </summary>
        internal static void InsertActionAt(UserData userData, int categoryId, int actionId) {
            userData.InsertAction(categoryId, actionId);
        }

        /// <summary>
        /// Returns UserData's int result unchanged.
        /// </summary>
        internal static int DuplicateActionFromButton(UserData userData, int categoryId, int actionId) {
            return userData.DuplicateAction_FromButton(categoryId, actionId);
        }

        internal static void DeleteActionAt(UserData userData, int categoryId, int actionId) {
            userData.DeleteAction(categoryId, actionId);
        }

        /// <summary>
        /// Looks up by id; IndexOfActionAt converts an id to its index.
        /// </summary>
        internal static InputAction GetActionItem(UserData userData, int actionId) {
            return userData.GetActionById(actionId);
        }

        internal static int GetActionId(InputAction action) {
            return action.id;
        }

        internal static int IndexOfActionAt(UserData userData, int actionId) {
            return userData.IndexOfAction(actionId);
        }

        internal static int GetActionCategoryId(InputAction action) {
            return action.categoryId;
        }

        internal static int IndexOfInt(int[] values, int value) {
            return ArrayTools.IndexOf(values, value);
        }

        /// <summary>
        /// Returns a position in options, not an id.
        /// </summary>
        internal static int DrawPopupIndex(GUIContent label, int selected, string[] options) {
            return EditorUtils.GUITools.DragFieldTools.Popup(label, selected, options);
        }

        /// <summary>
        /// The argument order is actionId then categoryId, the reverse of the other action helpers.
        /// </summary>
        internal static void ChangeCategoryOf(UserData userData, int actionId, int categoryId) {
            userData.ChangeActionCategory(actionId, categoryId);
        }

        /// <summary>
        /// Behaviors are reordered, inserted, duplicated, deleted and read by index.
        /// </summary>
        internal static bool ReorderBehaviorAt(UserData userData, int index, bool down, bool apply) {
            return userData.ReorderInputBehavior(index, down, apply);
        }

        internal static void AddBehavior(UserData userData) {
            userData.AddInputBehavior();
        }

        internal static void InsertBehaviorAt(UserData userData, int index) {
            userData.InsertInputBehavior(index);
        }

        internal static void DuplicateBehavior(UserData userData, int index) {
            userData.DuplicateInputBehavior(index);
        }

        internal static void DeleteBehaviorAt(UserData userData, int index) {
            userData.DeleteInputBehavior(index);
        }

        internal static InputBehavior GetBehaviorItem(UserData userData, int index) {
            return userData.GetInputBehavior(index);
        }

        internal static string GetBehaviorName(InputBehavior behavior) {
            return behavior.name;
        }

        /// <summary>
        /// verifyName, existingNames and index pass through to DrawTextField with target, value and
        /// property name.
        /// </summary>
        internal static bool DrawTextFieldFull(UnityEngine.Object target, string value, string propertyName, LabeledTextControl control, bool verifyName, string[] existingNames, int index) {
            return EditorUtils.GUITools.DrawTextField(target, value, propertyName, control, verifyName, existingNames, index);
        }

        internal static void SetNeedsRefresh(EditorControl control, bool value) {
            control.NeedsRefresh = value;
        }

        /// <summary>
        /// From here to GetButtonDownBuffer, each getter reads one InputBehavior field with no
        /// conversion or range check, returning whatever the behavior stores.
        /// </summary>
        internal static float GetJoystickAxisSensitivity(InputBehavior behavior) {
            return behavior.joystickAxisSensitivity;
        }

        internal static bool DrawFloatFieldControl(UnityEngine.Object target, float value, string propertyName, FloatSliderField field) {
            return EditorUtils.GUITools.DrawFloatField(target, value, propertyName, field);
        }

        internal static bool GetDigitalAxisSimulation(InputBehavior behavior) {
            return behavior.digitalAxisSimulation;
        }

        internal static bool GetDigitalAxisSnap(InputBehavior behavior) {
            return behavior.digitalAxisSnap;
        }

        internal static bool GetDigitalAxisInstantReverse(InputBehavior behavior) {
            return behavior.digitalAxisInstantReverse;
        }

        internal static float GetDigitalAxisGravity(InputBehavior behavior) {
            return behavior.digitalAxisGravity;
        }

        internal static float GetDigitalAxisSensitivity(InputBehavior behavior) {
            return behavior.digitalAxisSensitivity;
        }

        /// <summary>
        /// Returns the enum value; NewEnumField builds popups from enum types such as this.
        /// </summary>
        internal static MouseXYAxisMode GetMouseXYAxisMode(InputBehavior behavior) {
            return behavior.mouseXYAxisMode;
        }

        /// <summary>
        /// This returns the popup's SelectedValue, which is a mapped value rather than a position in
        /// the list.
        /// </summary>
        internal static int GetPopupSelectedValue(ValuePopup popup) {
            return popup.SelectedValue;
        }

        internal static float GetMouseXYAxisSensitivity(InputBehavior behavior) {
            return behavior.mouseXYAxisSensitivity;
        }

        internal static MouseXYAxisDeltaCalc GetMouseXYAxisDeltaCalc(InputBehavior behavior) {
            return behavior.mouseXYAxisDeltaCalc;
        }

        internal static MouseOtherAxisMode GetMouseOtherAxisMode(InputBehavior behavior) {
            return behavior.mouseOtherAxisMode;
        }

        internal static float GetMouseOtherAxisSensitivity(InputBehavior behavior) {
            return behavior.mouseOtherAxisSensitivity;
        }

        internal static float GetCustomControllerAxisSensitivity(InputBehavior behavior) {
            return behavior.customControllerAxisSensitivity;
        }

        internal static float GetButtonDoublePressSpeed(InputBehavior behavior) {
            return behavior.buttonDoublePressSpeed;
        }

        internal static float GetButtonShortPressTime(InputBehavior behavior) {
            return behavior.buttonShortPressTime;
        }

        internal static float GetButtonShortPressExpiresIn(InputBehavior behavior) {
            return behavior.buttonShortPressExpiresIn;
        }

        internal static float GetButtonLongPressTime(InputBehavior behavior) {
            return behavior.buttonLongPressTime;
        }

        internal static float GetButtonLongPressExpiresIn(InputBehavior behavior) {
            return behavior.buttonLongPressExpiresIn;
        }

        internal static float GetButtonRepeatRate(InputBehavior behavior) {
            return behavior.buttonRepeatRate;
        }

        internal static float GetButtonRepeatDelay(InputBehavior behavior) {
            return behavior.buttonRepeatDelay;
        }

        internal static float GetButtonDeadZone(InputBehavior behavior) {
            return behavior.buttonDeadZone;
        }

        internal static float GetButtonDownBuffer(InputBehavior behavior) {
            return behavior.buttonDownBuffer;
        }

        /// <summary>
        /// Map categories are reordered, inserted and read by index, like action categories.
        /// </summary>
        internal static bool ReorderMapCategoryAt(UserData userData, int index, bool down, bool apply) {
            return userData.ReorderMapCategory(index, down, apply);
        }

        internal static void AddMapCategory(UserData userData) {
            userData.AddMapCategory();
        }

        internal static void InsertMapCategory(UserData userData, int index) {
            userData.InsertMapCategory(index);
        }

        internal static InputMapCategory GetMapCategoryItem(UserData userData, int index) {
            return userData.GetMapCategory(index);
        }
    }
}
