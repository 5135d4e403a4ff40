/*
 * Every method here is a static one-statement wrapper used by the InputEditor window. Each one
 * forwards its arguments unchanged to a single call and returns that call's result as is, with no
 * check of its own. The targets are UserData, ControllerDataFiles, ControllerMap_Editor,
 * CustomController_Editor, the editor controls and popups, the Unity editor and GUI APIs, or .NET.
 * Most UserData wrappers come in parallel families for map categories, joystick, keyboard, mouse
 * and custom-controller layouts, custom controllers and their maps. No method keeps state, so
 * order matters only where the callee needs it, as in writing a text file and then refreshing the
 * asset database.
 */
using UnityEngine;
using UnityEditor;
using UnityEngine.UI;
using Rewired;
using Rewired.Interfaces;
using Rewired.Data;
using Rewired.Data.Mapping;
using Rewired.Utils;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace Rewired.Editor {

    public partial class InputEditor : EditorWindow {

        /// <summary>
        /// Takes a category id rather than a list position. The result is the count UserData
        /// computes for that id, returned unchanged.
        /// </summary>
        internal static int CountMapCategoryMaps(UserData userData, int categoryId) {
            return userData.GetMapCategoryMapCount(categoryId);
        }

        /// <summary>
        /// string.Concat on an object array turns each element into text and treats null elements
        /// as empty. For example, { "Map", 3, null } gives "Map3". A null array itself makes
        /// string.Concat throw ArgumentNullException.
        /// </summary>
        internal static string JoinObjects(object[] values) {
            return string.Concat(values);
        }

        /// <summary>
        /// Both the position index and the duplicateMaps flag are passed straight to UserData. The
        /// call returns nothing, so a caller that needs the copy must look it up afterwards.
        /// </summary>
        internal static void DuplicateMapCategory(UserData userData, int index, bool duplicateMaps) {
            userData.DuplicateMapCategory(index, duplicateMaps);
        }

        internal static void DeleteMapCategory(UserData userData, int index) {
            userData.DeleteMapCategory(index);
        }

        /// <summary>
        /// GetArrayElementAtIndex needs property to be an array or list property. The element it
        /// returns belongs to the same SerializedObject, so edits made through it take effect only
        /// once that object's modified properties are applied.
        /// </summary>
        internal static SerializedProperty GetArrayElement(SerializedProperty property, int index) {
            return property.GetArrayElementAtIndex(index);
        }

        /// <summary>
        /// Returns UserData's own bool and passes index, down and apply through as given. The
        /// keyboard, mouse and custom-controller layout helpers, the custom-controller helpers and
        /// ReorderActionElementMapAt all have this same shape.
        /// </summary>
        internal static bool ReorderJoystickLayout(UserData userData, int index, bool down, bool apply) {
            return userData.ReorderJoystickLayout(index, down, apply);
        }

        /// <summary>
        /// Add takes no position, while InsertJoystickLayout below passes the caller's index on to
        /// UserData.
        /// </summary>
        internal static void AddJoystickLayout(UserData userData) {
            userData.AddJoystickLayout();
        }

        internal static void InsertJoystickLayout(UserData userData, int index) {
            userData.InsertJoystickLayout(index);
        }

        /// <summary>
        /// Returns the layout at a list position. GetLayoutId then reads its id, which is the value
        /// the map-count and map-lookup helpers expect.
        /// </summary>
        internal static InputLayout GetJoystickLayout(UserData userData, int index) {
            return userData.GetJoystickLayout(index);
        }

        /// <summary>
        /// Bridges positions and ids. For example, the layout fetched by
        /// GetJoystickLayout(userData, 2) may carry id 7, and it is 7, not 2, that goes to
        /// CountJoystickLayoutMaps.
        /// </summary>
        internal static int GetLayoutId(InputLayout layout) {
            return layout.id;
        }

        /// <summary>
        /// Its argument is a layout id obtained through GetLayoutId, not the list position used by
        /// the neighbouring Get, Insert, Duplicate and Delete helpers.
        /// </summary>
        internal static int CountJoystickLayoutMaps(UserData userData, int layoutId) {
            return userData.GetJoystickLayoutMapCount(layoutId);
        }

        internal static void DuplicateJoystickLayout(UserData userData, int index, bool duplicateMaps) {
            userData.DuplicateJoystickLayout(index, duplicateMaps);
        }

        internal static void DeleteJoystickLayout(UserData userData, int index) {
            userData.DeleteJoystickLayout(index);
        }

        /// <summary>
        /// The keyboard-layout helpers mirror the joystick-layout ones one for one. Each forwards
        /// to the Keyboard-named UserData member with the same arguments.
        /// </summary>
        internal static bool ReorderKeyboardLayout(UserData userData, int index, bool down, bool apply) {
            return userData.ReorderKeyboardLayout(index, down, apply);
        }

        internal static void AddKeyboardLayout(UserData userData) {
            userData.AddKeyboardLayout();
        }

        internal static void InsertKeyboardLayout(UserData userData, int index) {
            userData.InsertKeyboardLayout(index);
        }

        internal static InputLayout GetKeyboardLayout(UserData userData, int index) {
            return userData.GetKeyboardLayout(index);
        }

        internal static int CountKeyboardLayoutMaps(UserData userData, int layoutId) {
            return userData.GetKeyboardLayoutMapCount(layoutId);
        }

        internal static void DuplicateKeyboardLayout(UserData userData, int index, bool duplicateMaps) {
            userData.DuplicateKeyboardLayout(index, duplicateMaps);
        }

        internal static void DeleteKeyboardLayout(UserData userData, int index) {
            userData.DeleteKeyboardLayout(index);
        }

        /// <summary>
        /// The mouse-layout helpers repeat the same pattern against the Mouse-named UserData
        /// members.
        /// </summary>
        internal static bool ReorderMouseLayout(UserData userData, int index, bool down, bool apply) {
            return userData.ReorderMouseLayout(index, down, apply);
        }

        internal static void AddMouseLayout(UserData userData) {
            userData.AddMouseLayout();
        }

        internal static void InsertMouseLayout(UserData userData, int index) {
            userData.InsertMouseLayout(index);
        }

        internal static InputLayout GetMouseLayout(UserData userData, int index) {
            return userData.GetMouseLayout(index);
        }

        internal static int CountMouseLayoutMaps(UserData userData, int layoutId) {
            return userData.GetMouseLayoutMapCount(layoutId);
        }

        internal static void DuplicateMouseLayout(UserData userData, int index, bool duplicateMaps) {
            userData.DuplicateMouseLayout(index, duplicateMaps);
        }

        internal static void DeleteMouseLayout(UserData userData, int index) {
            userData.DeleteMouseLayout(index);
        }

        /// <summary>
        /// The custom-controller layout helpers repeat it again. Their counts also take a layout id
        /// read through GetLayoutId.
        /// </summary>
        internal static bool ReorderCustomControllerLayout(UserData userData, int index, bool down, bool apply) {
            return userData.ReorderCustomControllerLayout(index, down, apply);
        }

        internal static void AddCustomControllerLayout(UserData userData) {
            userData.AddCustomControllerLayout();
        }

        internal static void InsertCustomControllerLayout(UserData userData, int index) {
            userData.InsertCustomControllerLayout(index);
        }

        internal static InputLayout GetCustomControllerLayout(UserData userData, int index) {
            return userData.GetCustomControllerLayout(index);
        }

        internal static int CountCustomControllerLayoutMaps(UserData userData, int layoutId) {
            return userData.GetCustomControllerLayoutMapCount(layoutId);
        }

        internal static void DuplicateCustomControllerLayout(UserData userData, int index, bool duplicateMaps) {
            userData.DuplicateCustomControllerLayout(index, duplicateMaps);
        }

        internal static void DeleteCustomControllerLayout(UserData userData, int index) {
            userData.DeleteCustomControllerLayout(index);
        }

        /// <summary>
        /// Four lookups into ControllerDataFiles, each returning the callee's array directly, with
        /// no copy or sort made here.
        /// </summary>
        internal static string[] GetEditorJoystickNames(ControllerDataFiles dataFiles) {
            return dataFiles.GetEditorJoystickNames();
        }

        internal static string[] GetJoystickTemplateNames(ControllerDataFiles dataFiles) {
            return dataFiles.GetJoystickTemplateNames();
        }

        internal static Guid[] GetJoystickTemplateGuids(ControllerDataFiles dataFiles) {
            return dataFiles.GetJoystickTemplateGuids();
        }

        internal static Guid[] GetJoystickGuids(ControllerDataFiles dataFiles) {
            return dataFiles.GetJoystickGuids();
        }

        /// <summary>
        /// Tests by joystick Guid alone. HasJoystickMapInCategory below narrows the same test to
        /// one category id.
        /// </summary>
        internal static bool HasJoystickMap(UserData userData, Guid joystickGuid) {
            return userData.HasJoystickMap(joystickGuid);
        }

        /// <summary>
        /// This returns the control's Parent.
        /// </summary>
        internal static global::EditorControl GetParentControl(global::EditorControl control) {
            return control.Parent;
        }

        /// <summary>
        /// This reads the control's IsChanged flag.
        /// </summary>
        internal static bool IsControlChanged(global::EditorControl control) {
            return control.IsChanged;
        }

        internal static bool HasJoystickMapInCategory(UserData userData, Guid joystickGuid, int categoryId) {
            return userData.HasJoystickMapInCategory(joystickGuid, categoryId);
        }

        /// <summary>
        /// The argument order is category id, joystick Guid, layout id, the same as in
        /// CreateJoystickMap and GetJoystickMapAt. DeleteJoystickMap instead takes the map id this
        /// returns.
        /// </summary>
        internal static int GetJoystickMapId(UserData userData, int categoryId, Guid joystickGuid, int layoutId) {
            return userData.GetJoystickMapId(categoryId, joystickGuid, layoutId);
        }

        internal static bool CreateJoystickMap(UserData userData, int categoryId, Guid joystickGuid, int layoutId) {
            return userData.CreateJoystickMap(categoryId, joystickGuid, layoutId);
        }

        internal static void DeleteJoystickMap(UserData userData, int mapId) {
            userData.DeleteJoystickMap(mapId);
        }

        /// <summary>
        /// This returns Root. When the control has no parent, that may be the same object
        /// GetParentControl's Parent chain leads to.
        /// </summary>
        internal static global::EditorControl GetRootControl(global::EditorControl control) {
            return control.Root;
        }

        /// <summary>
        /// This writes the control's EnableChildRefresh flag.
        /// </summary>
        internal static void SetChildRefreshEnabled(global::EditorControl control, bool value) {
            control.EnableChildRefresh = value;
        }

        /// <summary>
        /// The IHardwareControllerMap returned here feeds ElementNamesOf, ElementIdsOf,
        /// ContainsElementIdentifierOf, GetMappableElementInfo, GetElementIdentifierAt and
        /// BuildElementsFromHardware.
        /// </summary>
        internal static IHardwareControllerMap GetHardwareJoystickOrTemplateMap(ControllerDataFiles dataFiles, Guid guid) {
            return dataFiles.GetHardwareJoystickOrTemplateMap(guid);
        }

        internal static string[] ElementNamesOf(IHardwareControllerMap hardwareMap) {
            return hardwareMap.GetElementIdentifierNames();
        }

        internal static int[] ElementIdsOf(IHardwareControllerMap hardwareMap) {
            return hardwareMap.GetElementIdentifierIds();
        }

        /// <summary>
        /// Returns the map's sequence itself. A caller can walk it and pass each
        /// ElementIdentifierIdOf result to ContainsElementIdentifierOf to test it against a
        /// hardware map.
        /// </summary>
        internal static IEnumerable<ActionElementMap> EnumerateActionElementMaps(ControllerMap_Editor map) {
            return map.ActionElementMaps;
        }

        internal static int ElementIdentifierIdOf(ActionElementMap elementMap) {
            return elementMap.elementIdentifierId;
        }

        internal static bool ContainsElementIdentifierOf(IHardwareControllerMap hardwareMap, int elementIdentifierId) {
            return hardwareMap.ContainsElementIdentifier(elementIdentifierId);
        }

        /// <summary>
        /// This and the next few helpers are plain field reads on ActionElementMap or InputAction.
        /// Each returns the stored value with no conversion.
        /// </summary>
        internal static int ActionIdOf(ActionElementMap elementMap) {
            return elementMap.actionId;
        }

        internal static ControllerElementType ElementTypeOf(ActionElementMap elementMap) {
            return elementMap.elementType;
        }

        internal static AxisType AxisTypeOf(ActionElementMap elementMap) {
            return elementMap.axisType;
        }

        internal static Pole AxisContributionOf(ActionElementMap elementMap) {
            return elementMap.axisContribution;
        }

        internal static string PositiveDescriptiveNameOf(InputAction action) {
            return action.positiveDescriptiveName;
        }

        /// <summary>
        /// The string != operator compares contents ordinally and case-sensitively. "Fire" against
        /// "fire" gives true, null against null gives false, and null against an empty string gives
        /// true.
        /// </summary>
        internal static bool StringsDiffer(string first, string second) {
            return first != second;
        }

        internal static string InputActionName(InputAction action) {
            return action.name;
        }

        internal static string NegativeDescriptiveNameOf(InputAction action) {
            return action.negativeDescriptiveName;
        }

        internal static AxisRange AxisRangeOf(ActionElementMap elementMap) {
            return elementMap.axisRange;
        }

        /// <summary>
        /// MoveNext returns false once the sequence is exhausted, and Current is meaningful only
        /// after a true result. A caller driving a loop by hand should pass the enumerator to
        /// DisposeResource when done if it is disposable.
        /// </summary>
        internal static bool AdvanceEnumerator(IEnumerator enumerator) {
            return enumerator.MoveNext();
        }

        /// <summary>
        /// Calls Dispose on whatever object is passed, and adds no null test of its own.
        /// </summary>
        internal static void DisposeResource(IDisposable disposable) {
            disposable.Dispose();
        }

        /// <summary>
        /// BuildElementsFromController further down calls a member of the same name with a
        /// CustomController_Editor. Which overload or conversion applies is fixed at compile time
        /// by each argument's static type.
        /// </summary>
        internal static void BuildElementsFromHardware(ControllerMap_Editor map, IHardwareControllerMap hardwareMap) {
            map.CreateElementsFromHardwareMap(hardwareMap);
        }

        /// <summary>
        /// The action-element-map helpers edit one ControllerMap_Editor in place, by position
        /// within that map.
        /// </summary>
        internal static bool ReorderActionElementMapAt(ControllerMap_Editor map, int index, bool down, bool apply) {
            return map.ReorderActionElementMap(index, down, apply);
        }

        internal static void AddActionElementMapEntry(ControllerMap_Editor map) {
            map.AddActionElementMap();
        }

        internal static void InsertActionElementMapAt(ControllerMap_Editor map, int index) {
            map.InsertActionElementMap(index);
        }

        internal static void DuplicateActionElementMapAt(ControllerMap_Editor map, int index) {
            map.DuplicateActionElementMap(index);
        }

        internal static void DeleteActionElementMapAt(ControllerMap_Editor map, int index) {
            map.DeleteActionElementMap(index);
        }

        /// <summary>
        /// Turns a ref into the callee's out parameter. Whatever the caller's variable held is
        /// replaced: an index of 5 passed in is overwritten by the value the callee assigns.
        /// </summary>
        internal static ControllerMap_Editor GetJoystickMapByIdOut(UserData userData, int mapId, ref int index) {
            return userData.GetJoystickMapById(mapId, out index);
        }

        internal static ActionElementMap GetActionElementMapAt(ControllerMap_Editor map, int index) {
            return map.GetActionElementMap(index);
        }

        /// <summary>
        /// Bridges two refs to out parameters the same way, and returns the callee's int. The names
        /// and ids arrays it fills have the types PopulatePopupData accepts.
        /// </summary>
        internal static int GetMappableElementInfo(IHardwareControllerMap hardwareMap, ref string[] names, ref int[] ids) {
            return hardwareMap.GetMappableElementIdentifierInfo(out names, out ids);
        }

        /// <summary>
        /// Passes the names and values arrays to the popup as two separate arguments, without
        /// checking their lengths here.
        /// </summary>
        internal static void PopulatePopupData(global::ValuePopup popup, string[] names, int[] values) {
            popup.SetOptions(names, values);
        }

        internal static ControllerElementIdentifier GetElementIdentifierAt(IHardwareControllerMap hardwareMap, int elementIdentifierId) {
            return hardwareMap.GetElementIdentifier(elementIdentifierId);
        }

        internal static ControllerElementType ElementTypeOfIdentifier(ControllerElementIdentifier identifier) {
            return identifier.elementType;
        }

        internal static bool IsInverted(ActionElementMap elementMap) {
            return elementMap.invert;
        }

        /// <summary>
        /// Forwards all ten arguments to DrawListBox_IdInt in the same order, so any change to that
        /// signature must be matched here.
        /// </summary>
        internal static void DrawIdIntListBox(UnityEngine.Object target, GUIContent label, int[] ids, string[] names, int selectedId, global::SelectionList<int> selection, string propertyPath, float colWidth, string emptyMessage, float height) {
            EditorUtils.GUITools.DrawListBox_IdInt(target, label, ids, names, selectedId, selection, propertyPath, colWidth, emptyMessage, height);
        }

        internal static ControllerMap_Editor GetJoystickMapAt(UserData userData, int categoryId, Guid joystickGuid, int layoutId) {
            return userData.GetJoystickMap(categoryId, joystickGuid, layoutId);
        }

        /// <summary>
        /// Keyboard maps are keyed by category and layout only. There is no device Guid, unlike the
        /// joystick map helpers.
        /// </summary>
        internal static bool HasKeyboardMapInCategory(UserData userData, int categoryId) {
            return userData.HasKeyboardMapInCategory(categoryId);
        }

        internal static int GetKeyboardMapIdOf(UserData userData, int categoryId, int layoutId) {
            return userData.GetKeyboardMapId(categoryId, layoutId);
        }

        internal static bool CreateKeyboardMap(UserData userData, int categoryId, int layoutId) {
            return userData.CreateKeyboardMap(categoryId, layoutId);
        }

        internal static void DeleteKeyboardMap(UserData userData, int mapId) {
            userData.DeleteKeyboardMap(mapId);
        }

        internal static KeyboardKeyCode KeyboardKeyCodeOf(ActionElementMap elementMap) {
            return elementMap.keyboardKeyCode;
        }

        /// <summary>
        /// Calls the virtual ToString on value, so the runtime type decides the text. An enum value
        /// yields its member name, or its number when no member matches.
        /// </summary>
        internal static string ObjectToText(object value) {
            return value.ToString();
        }

        internal static ModifierKeyFlags ModifierKeyFlagsOf(ActionElementMap elementMap) {
            return elementMap.modifierKeyFlags;
        }

        /// <summary>
        /// Formats the flags through Keyboard.ModifierKeyFlagsToString, passing shortNames through
        /// unchanged.
        /// </summary>
        internal static string ModifierFlagsToText(ModifierKeyFlags flags, bool shortNames) {
            return Keyboard.ModifierKeyFlagsToString(flags, shortNames);
        }

        /// <summary>
        /// Uses the same ref-to-out bridge as GetJoystickMapByIdOut, so the caller's index is
        /// always overwritten when the call returns.
        /// </summary>
        internal static ControllerMap_Editor GetKeyboardMapByIdOut(UserData userData, int mapId, ref int index) {
            return userData.GetKeyboardMapById(mapId, out index);
        }

        /// <summary>
        /// This and ModifierKey2Of and ModifierKey3Of read the three separate modifier-key fields
        /// of a binding.
        /// </summary>
        internal static ModifierKey ModifierKey1Of(ActionElementMap elementMap) {
            return elementMap.modifierKey1;
        }

        /// <summary>
        /// This draws the popup with the given value and returns whatever popup.Draw returns.
        /// </summary>
        internal static bool DrawValuePopup(global::ValuePopup popup, int value) {
            return popup.Draw(value);
        }

        internal static ModifierKey ModifierKey2Of(ActionElementMap elementMap) {
            return elementMap.modifierKey2;
        }

        internal static ModifierKey ModifierKey3Of(ActionElementMap elementMap) {
            return elementMap.modifierKey3;
        }

        internal static ControllerMap_Editor GetKeyboardMapAt(UserData userData, int categoryId, int layoutId) {
            return userData.GetKeyboardMap(categoryId, layoutId);
        }

        /// <summary>
        /// The mouse map helpers match the keyboard ones: category and layout ids, then a map id
        /// for delete and lookup.
        /// </summary>
        internal static bool HasMouseMapInCategory(UserData userData, int categoryId) {
            return userData.HasMouseMapInCategory(categoryId);
        }

        internal static int GetMouseMapIdOf(UserData userData, int categoryId, int layoutId) {
            return userData.GetMouseMapId(categoryId, layoutId);
        }

        internal static bool CreateMouseMap(UserData userData, int categoryId, int layoutId) {
            return userData.CreateMouseMap(categoryId, layoutId);
        }

        internal static void DeleteMouseMap(UserData userData, int mapId) {
            userData.DeleteMouseMap(mapId);
        }

        internal static ControllerMap_Editor GetMouseMapByIdOut(UserData userData, int mapId, ref int index) {
            return userData.GetMouseMapById(mapId, out index);
        }

        /// <summary>
        /// Type.GetType with throwOnError false returns null for a name it cannot resolve, and with
        /// true it throws instead. A name that is not assembly-qualified is looked up only in the
        /// calling assembly and the core library.
        /// </summary>
        internal static Type ResolveType(string typeName, bool throwOnError) {
            return Type.GetType(typeName, throwOnError);
        }

        /// <summary>
        /// Reflection call: target is null for static members. An exception thrown inside the
        /// invoked member reaches the caller wrapped in TargetInvocationException.
        /// </summary>
        internal static object InvokeMemberOf(Type type, string memberName, BindingFlags flags, Binder binder, object target, object[] args) {
            return type.InvokeMember(memberName, flags, binder, target, args);
        }

        internal static ControllerMap_Editor GetMouseMapAt(UserData userData, int categoryId, int layoutId) {
            return userData.GetMouseMap(categoryId, layoutId);
        }

        internal static bool HasCustomControllerMap(UserData userData, int customControllerId) {
            return userData.HasCustomControllerMap(customControllerId);
        }

        /// <summary>
        /// The argument order here is custom controller id, then category id.
        /// GetCustomControllerMapIdOf, CreateCustomControllerMap and GetCustomControllerMapAt take
        /// the category id first, and since both are ints, a swap still compiles.
        /// </summary>
        internal static bool HasCustomControllerMapInCategory(UserData userData, int customControllerId, int categoryId) {
            return userData.HasCustomControllerMapInCategory(customControllerId, categoryId);
        }

        internal static int GetCustomControllerMapIdOf(UserData userData, int categoryId, int customControllerId, int layoutId) {
            return userData.GetCustomControllerMapId(categoryId, customControllerId, layoutId);
        }

        internal static bool CreateCustomControllerMap(UserData userData, int categoryId, int customControllerId, int layoutId) {
            return userData.CreateCustomControllerMap(categoryId, customControllerId, layoutId);
        }

        internal static void DeleteCustomControllerMap(UserData userData, int mapId) {
            userData.DeleteCustomControllerMap(mapId);
        }

        /// <summary>
        /// The CustomController_Editor returned here is the input for the element-name, element-id,
        /// containment and identifier helpers that follow.
        /// </summary>
        internal static CustomController_Editor GetCustomControllerById(UserData userData, int customControllerId) {
            return userData.GetCustomControllerById(customControllerId);
        }

        internal static string[] ElementNamesOfController(CustomController_Editor controller) {
            return controller.GetElementIdentifierNames();
        }

        internal static int[] ElementIdsOfController(CustomController_Editor controller) {
            return controller.GetElementIdentifierIds();
        }

        internal static bool ContainsElementIdentifierOfController(CustomController_Editor controller, int elementIdentifierId) {
            return controller.ContainsElementIdentifier(elementIdentifierId);
        }

        /// <summary>
        /// Calls the same map member as BuildElementsFromHardware, but passes a
        /// CustomController_Editor instead of an IHardwareControllerMap.
        /// </summary>
        internal static void BuildElementsFromController(ControllerMap_Editor map, CustomController_Editor controller) {
            map.CreateElementsFromHardwareMap(controller);
        }

        internal static ControllerMap_Editor GetCustomControllerMapByIdOut(UserData userData, int mapId, ref int index) {
            return userData.GetCustomControllerMapById(mapId, out index);
        }

        /// <summary>
        /// These are the TypeSorted counterparts of ElementNamesOfController and
        /// ElementIdsOfController. The order of the result comes from the callee.
        /// </summary>
        internal static string[] SortedElementNamesOfController(CustomController_Editor controller) {
            return controller.GetElementIdentifierNamesTypeSorted();
        }

        internal static int[] SortedElementIdsOfController(CustomController_Editor controller) {
            return controller.GetElementIdentifierIdsTypeSorted();
        }

        internal static ControllerElementIdentifier GetControllerElementIdentifierAt(CustomController_Editor controller, int elementIdentifierId) {
            return controller.GetElementIdentifier(elementIdentifierId);
        }

        internal static ControllerMap_Editor GetCustomControllerMapAt(UserData userData, int categoryId, int customControllerId, int layoutId) {
            return userData.GetCustomControllerMap(categoryId, customControllerId, layoutId);
        }

        /// <summary>
        /// The custom-controller list helpers work by position, like the layout families.
        /// CustomControllerIdOf supplies the id that CountCustomControllerMaps expects.
        /// </summary>
        internal static bool ReorderCustomController(UserData userData, int index, bool down, bool apply) {
            return userData.ReorderCustomController(index, down, apply);
        }

        internal static void AddCustomController(UserData userData) {
            userData.AddCustomController();
        }

        internal static void InsertCustomController(UserData userData, int index) {
            userData.InsertCustomController(index);
        }

        internal static CustomController_Editor GetCustomControllerAt(UserData userData, int index) {
            return userData.GetCustomController(index);
        }

        internal static int CustomControllerIdOf(CustomController_Editor controller) {
            return controller.id;
        }

        internal static int CountCustomControllerMaps(UserData userData, int customControllerId) {
            return userData.GetCustomControllerMapCount(customControllerId);
        }

        internal static void DuplicateCustomController(UserData userData, int index, bool duplicateMaps) {
            userData.DuplicateCustomController(index, duplicateMaps);
        }

        internal static void DeleteCustomController(UserData userData, int index) {
            userData.DeleteCustomController(index);
        }

        /// <summary>
        /// Button and axis names and ids come from four separate calls. This code keeps no link
        /// between a name and an id.
        /// </summary>
        internal static string[] ButtonNamesOf(CustomController_Editor controller) {
            return controller.GetButtonNames();
        }

        internal static int[] ButtonElementIdsOf(CustomController_Editor controller) {
            return controller.GetButtonElementIdentifierIds();
        }

        internal static string[] AxisNamesOf(CustomController_Editor controller) {
            return controller.GetAxisNames();
        }

        internal static int[] AxisElementIdsOf(CustomController_Editor controller) {
            return controller.GetAxisElementIdentifierIds();
        }

        /// <summary>
        /// The element helpers forward elementType together with index, down and apply, or with
        /// index alone, to the matching CustomController_Editor member.
        /// </summary>
        internal static bool ReorderControllerElement(CustomController_Editor controller, ControllerElementType elementType, int index, bool down, bool apply) {
            return controller.ReorderElement(elementType, index, down, apply);
        }

        internal static void AddControllerElement(CustomController_Editor controller, ControllerElementType elementType) {
            controller.AddElement(elementType);
        }

        internal static void InsertControllerElement(CustomController_Editor controller, ControllerElementType elementType, int index) {
            controller.InsertElement(elementType, index);
        }

        internal static void DuplicateControllerElement(CustomController_Editor controller, ControllerElementType elementType, int index) {
            controller.DuplicateElement(elementType, index);
        }

        internal static void DeleteControllerElement(CustomController_Editor controller, ControllerElementType elementType, int index) {
            controller.DeleteElement(elementType, index);
        }

        /// <summary>
        /// string.Concat on objects treats null as empty. ConcatTwo("Axis ", 2) gives "Axis 2", and
        /// ConcatTwo(null, null) gives an empty result.
        /// </summary>
        internal static string ConcatTwo(object first, object second) {
            return string.Concat(first, second);
        }

        internal static UnityTools.UnityVersion GetUnityVersion() {
            return UnityTools.unityVersion;
        }

        /// <summary>
        /// Delegate.Combine returns the other delegate when one is null, and null when both are. It
        /// throws ArgumentException when the two delegate types differ.
        /// </summary>
        internal static Delegate CombineDelegates(Delegate first, Delegate second) {
            return Delegate.Combine(first, second);
        }

        /// <summary>
        /// commandName is set for ValidateCommand and ExecuteCommand events.
        /// </summary>
        internal static string EventCommandName(Event evt) {
            return evt.commandName;
        }

        internal static bool IsEditorPlaying() {
            return EditorApplication.isPlaying;
        }

        /// <summary>
        /// Selection.gameObjects returns an array of the currently selected scene objects, which is
        /// empty when nothing is selected.
        /// </summary>
        internal static GameObject[] GetSelectedGameObjects() {
            return Selection.gameObjects;
        }

        internal static void SetKeyboardControl(int controlId) {
            GUIUtility.keyboardControl = controlId;
        }

        /// <summary>
        /// GUIStyle and GUIStyleState are reference types. The setters below therefore change the
        /// style object passed in, and that includes a skin's own box style obtained from
        /// GetBoxStyle, for every later draw that uses it.
        /// </summary>
        internal static void SetWordWrap(GUIStyle style, bool wordWrap) {
            style.wordWrap = wordWrap;
        }

        internal static GUIStyleState GetNormalState(GUIStyle style) {
            return style.normal;
        }

        internal static void SetTextColor(GUIStyleState state, Color color) {
            state.textColor = color;
        }

        internal static void SetAlignment(GUIStyle style, TextAnchor alignment) {
            style.alignment = alignment;
        }

        internal static GUIStyle GetBoxStyle(GUISkin skin) {
            return skin.box;
        }

        internal static void SetFontStyle(GUIStyle style, FontStyle fontStyle) {
            style.fontStyle = fontStyle;
        }

        internal static bool IsNullOrEmptyText(string text) {
            return string.IsNullOrEmpty(text);
        }

        internal static string JoinStrings(string[] values) {
            return string.Concat(values);
        }

        /// <summary>
        /// SaveFilePanelInProject opens a modal dialog and returns a path relative to the project
        /// folder, not an absolute one.
        /// </summary>
        internal static string SaveFilePanel(string title, string defaultName, string extension, string message) {
            return EditorUtility.SaveFilePanelInProject(title, defaultName, extension, message);
        }

        /// <summary>
        /// String + treats null operands as empty: "a" + null + "b" + "c" gives "abc". The result
        /// is never null.
        /// </summary>
        internal static string ConcatFourStrings(string first, string second, string third, string fourth) {
            return first + second + third + fourth;
        }

        /// <summary>
        /// The three CodeTools helpers here and CompareToClassName below return the callee's string
        /// as is.
        /// </summary>
        internal static string SanitizeClassName(string name) {
            return EditorUtils.CodeTools.SanitizeClassOrVariableName(name);
        }

        internal static InputCategory GetInputCategoryById(UserData userData, int categoryId) {
            return userData.GetActionCategoryById(categoryId);
        }

        internal static string InputCategoryName(InputCategory category) {
            return category.name;
        }

        internal static string InputCategoryDescriptiveName(InputCategory category) {
            return category.descriptiveName;
        }

        internal static string SanitizeFriendlyName(string name) {
            return EditorUtils.CodeTools.SanitizeFriendlyName(name);
        }

        internal static string InputActionDescriptiveName(InputAction action) {
            return action.descriptiveName;
        }

        internal static string CompareToClassName(string name, string className) {
            return EditorUtils.CodeTools.CompareToClassName(name, className);
        }

        internal static string PlayerDescriptiveName(Player_Editor player) {
            return player.descriptiveName;
        }

        internal static string PlayerName(Player_Editor player) {
            return player.name;
        }

        internal static int PlayerCount(UserData userData) {
            return userData.playerCount;
        }

        internal static string ControllerName(CustomController_Editor controller) {
            return controller.name;
        }

        internal static string ConcatThree(object first, object second, object third) {
            return string.Concat(first, second, third);
        }

        internal static int ControllerAxisCount(CustomController_Editor controller) {
            return controller.axisCount;
        }

        internal static List<CustomController_Editor.Axis> ControllerAxes(CustomController_Editor controller) {
            return controller.axes;
        }

        internal static int ControllerButtonCount(CustomController_Editor controller) {
            return controller.buttonCount;
        }

        internal static List<CustomController_Editor.Button> ControllerButtons(CustomController_Editor controller) {
            return controller.buttons;
        }

        /// <summary>
        /// File.CreateText creates the file or overwrites an existing one and writes UTF-8. The
        /// caller owns the writer and should Write, Flush, then dispose it before calling
        /// RefreshAssetDatabase.
        /// </summary>
        internal static StreamWriter CreateTextWriter(string path) {
            return File.CreateText(path);
        }

        internal static void WriteText(TextWriter writer, string text) {
            writer.Write(text);
        }

        internal static void FlushWriter(TextWriter writer) {
            writer.Flush();
        }

        /// <summary>
        /// AssetDatabase.Refresh makes the editor import files written straight to disk, such as
        /// one written through CreateTextWriter.
        /// </summary>
        internal static void RefreshAssetDatabase() {
            AssetDatabase.Refresh();
        }

        internal static int GetScreenWidth() {
            return Screen.width;
        }

        internal static int GetScreenHeight() {
            return Screen.height;
        }

        /// <summary>
        /// GUILayout.Window must run inside an OnGUI pass. The caller must store the returned Rect
        /// and pass it back the next time, or the window keeps its old position and size.
        /// </summary>
        internal static Rect CreateLayoutWindow(int id, Rect rect, GUI.WindowFunction windowFunction, string text, GUILayoutOption[] options) {
            return GUILayout.Window(id, rect, windowFunction, text, options);
        }

        /// <summary>
        /// GUI.FocusWindow takes the same id given to CreateLayoutWindow and brings that window to
        /// the front.
        /// </summary>
        internal static void FocusWindowById(int windowId) {
            GUI.FocusWindow(windowId);
        }

        internal static void AddFlexibleSpace() {
            GUILayout.FlexibleSpace();
        }

        /// <summary>
        /// isKey is true for KeyDown and KeyUp events. Check it before trusting GetEventKeyCode.
        /// </summary>
        internal static bool IsKeyEvent(Event evt) {
            return evt.isKey;
        }

        internal static KeyCode GetEventKeyCode(Event evt) {
            return evt.keyCode;
        }

        internal static bool IsCustomKeyName(string keyName) {
            return EditorUtils.GUITools.KeyNameTools.IsCustomKeyName(keyName);
        }

        /// <summary>
        /// Converts a category id into its list position, which is the form DuplicateMapCategory
        /// and DeleteMapCategory take.
        /// </summary>
        internal static int IndexOfCategoryById(UserData userData, int categoryId) {
            return userData.IndexOfActionCategory(categoryId);
        }

        internal static bool SelectPopupIndex(global::ValuePopup popup, int index) {
            return popup.SelectIndex(index);
        }

        internal static bool DrawEnumPopupField(global::ValuePopup popup, string[] names, int[] values) {
            return EditorUtils.GUITools.DrawEnumPopup(popup, names, values);
        }

        /// <summary>
        /// Builds the exception without throwing it, so the caller must throw the returned object
        /// itself.
        /// </summary>
        internal static ArgumentNullException NewArgumentNullError(string paramName) {
            return new ArgumentNullException(paramName);
        }

        /// <summary>
        /// EditorWindow.GetWindow returns an open window of that type if there is one and otherwise
        /// creates it.
        /// </summary>
        internal static EditorWindow GetEditorWindow(Type windowType) {
            return EditorWindow.GetWindow(windowType);
        }

        internal static void SetWindowTitle(EditorWindow window, string title) {
            window.title = title;
        }

        internal static void ShowWindow(EditorWindow window) {
            window.Show();
        }

        internal static void ClearViewState(global::EditorControl control) {
            control.Clear();
        }

        /// <summary>
        /// None is the first member and so has value 0, which means a field of this type that is
        /// never assigned reads as None.
        /// </summary>
        private enum PopupWindowType {
            None,
            KeyboardKeyPressPolling
        }
    }
}
