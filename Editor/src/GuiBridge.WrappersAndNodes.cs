/*
 * Gives editor drawing code one static entry point for Unity IMGUI layout calls,
 * SerializedProperty reads and writes, and reflection and enum helpers. Most members forward their
 * arguments unchanged to GUILayout, EditorUtility, DragFieldControls, PropertyHelpers or
 * field-drawing routines such as IndexedPopupField and ToggleField, and return that call's result.
 * Several popup and toggle wrappers take a ref parameter but pass it on as out, so the callee sets
 * the value. Below the wrappers, GuiNode builds a tree from parent links, a children list and a
 * deferred list, and spreads visibility flags and Clear calls down that tree when flags turn on.
 * GuiStyleHost<T> is a GuiNode that adds a selected index, a current item and an item count read
 * from an ItemScroller.
 */
using UnityEngine;
using UnityEditor;
using System.Collections.Generic;
using System;
using Rewired;
using Rewired.Utils;
using Object = UnityEngine.Object;

/// <summary>
/// Thin wrappers around editor GUI layout calls and serialized property helpers.
/// </summary>
internal static partial class GuiBridge {

    #region Enum Popup

    /// <summary>
    /// Because index is forwarded as an out argument, the callee cannot read the value the caller
    /// passed in and must assign it. After the call, index holds whatever IndexedPopupField wrote,
    /// and the bool is that call's own result.
    /// </summary>
    internal static bool DrawPopupWithValues(Object unityObject, string title, GUIContent content, string[] enumTypeNames, int[] enumValues, ref int index) {
        return IndexedPopupField(unityObject, title, content, enumTypeNames, enumValues, out index);
    }

    internal static SerializedProperty FindProperty(Object unityObject, string propertyName) {
        return PropertyHelpers.GetProperty(unityObject, propertyName);
    }

    /// <summary>
    /// Forwards ref to out in the same way as DrawPopupWithValues, but the popup edits a
    /// SerializedProperty instead of a titled member of a Unity object.
    /// </summary>
    internal static bool DrawPopupProperty(SerializedProperty property, GUIContent content, string[] enumTypeNames, int[] enumValues, ref int index) {
        return IndexedPopupField(property, content, enumTypeNames, enumValues, out index);
    }

    /// <summary>
    /// Takes the enum Type itself in place of name and value arrays. Index is again forwarded as
    /// out, so EnumPopupField never sees its incoming value.
    /// </summary>
    internal static bool DrawTypePopup(Object unityObject, string title, GUIContent content, Type type, ref int index) {
        return EnumPopupField(unityObject, title, content, type, out index);
    }

    internal static bool DrawTypePopupProperty(SerializedProperty property, GUIContent content, Type type, ref int index) {
        return EnumPopupField(property, content, type, out index);
    }

    /// <summary>
    /// Turns a RuntimeTypeHandle back into its Type, e.g. typeof(Vector2).TypeHandle yields
    /// typeof(Vector2).
    /// </summary>
    internal static Type GetTypeFromHandle(RuntimeTypeHandle handle) {
        return Type.GetTypeFromHandle(handle);
    }

    /// <summary>
    /// Argument order matters: the base type goes first. The result is true when type is parentType
    /// itself, derives from it or implements it, e.g. IsAssignable(typeof(Object),
    /// typeof(Texture2D)) is true and the reverse is false. A null type gives false, and a null
    /// parentType throws.
    /// </summary>
    internal static bool IsAssignable(Type parentType, Type type) {
        return parentType.IsAssignableFrom(type);
    }

    internal static void LogMessage(object obj) {
        Rewired.Logger.Log(obj);
    }

    /// <summary>
    /// Enum.GetNames and Enum.GetValues list members in the same order, sorted by the unsigned
    /// magnitude of their values, so position i in one matches position i in the other. Both throw
    /// ArgumentException when type is not an enum.
    /// </summary>
    internal static string[] GetEnumNames(Type type) {
        return Enum.GetNames(type);
    }

    internal static Array GetEnumValues(Type type) {
        return Enum.GetValues(type);
    }

    internal static object GetPropertyValue(SerializedProperty property, SerializedPropertyType type) {
        return PropertyHelpers.GetValue(property, type);
    }

    /// <summary>
    /// Draws through DragFieldControls.Popup with index as the current choice and returns that
    /// call's result.
    /// </summary>
    internal static int DrawIntToolbar(GUIContent content, int index, string[] names) {
        return DragFieldControls.Popup(content, index, names);
    }

    internal static void SetPropertyValue(SerializedProperty property, object val) {
        PropertyHelpers.SetValue(property, val);
    }

    #endregion

    #region String

    /// <summary>
    /// value is forwarded as out, so the popup gets no index from the caller. It offers only the
    /// strings in enumTypeNames, with no separate value array.
    /// </summary>
    internal static bool DrawStringPopup(Object unityObject, string title, GUIContent content, string[] enumTypeNames, ref int value) {
        return IndexedPopupField(unityObject, title, content, enumTypeNames, out value);
    }

    internal static bool DrawStringPopupProperty(SerializedProperty property, GUIContent content, string[] enumTypeNames, ref int value) {
        return IndexedPopupField(property, content, enumTypeNames, out value);
    }

    #endregion

    #region Bool

    internal static bool DrawBoolField(Object unityObject, bool value, string description, ToggleElement element) {
        return ToggleField(unityObject, value, description, element);
    }

    /// <summary>
    /// The element draws itself. value is passed by ref, so the element can read the current state
    /// and write the toggled state back.
    /// </summary>
    internal static bool DrawBoolElement(ToggleElement element, ref bool value, float width, GUIStyle style) {
        return element.DrawToggle(ref value, width, style);
    }

    internal static bool DrawBoolPropertyField(SerializedProperty property, GUIContent content) {
        return ToggleField(property, content);
    }

    /// <summary>
    /// val is forwarded as out and receives the toggle state that ToggleField reports. The bool
    /// return is ToggleField's own result.
    /// </summary>
    internal static bool DrawBoolPropertyOut(SerializedProperty property, GUIContent content, ref bool val) {
        return ToggleField(property, content, out val);
    }

    /// <summary>
    /// Reads boolValue as it stands in the SerializedObject, so edits that have not yet been
    /// applied are included.
    /// </summary>
    internal static bool GetBoolValue(SerializedProperty property) {
        return property.boolValue;
    }

    internal static bool DrawLayoutToggle(GUIContent content, bool value) {
        return DragFieldControls.ShowToggle(content, value);
    }

    internal static bool DrawIntElement(MaskField element, ref int value, float width, GUIStyle style) {
        return element.DrawMask(ref value, width, style);
    }

    #endregion

    #region Text

    internal static bool DrawStringField(Object unityObject, string title, string description, TextFieldElement element, bool verifyName, string[] takenNames, int maxLength) {
        return TextField(unityObject, title, description, element, verifyName, takenNames, maxLength);
    }

    internal static bool DrawStringElement(TextFieldElement element, ref string value) {
        return element.DrawTextField(ref value);
    }

    /// <summary>
    /// Passes appendFormatForDup straight to StringTools.VerifyName, which decides how a name that
    /// appears in takenNames or is longer than maxLength is handled.
    /// </summary>
    internal static string ValidateName(string name, int maxLength, string[] takenNames, bool appendFormatForDup) {
        return StringTools.VerifyName(name, maxLength, takenNames, appendFormatForDup);
    }

    /// <summary>
    /// Removes only leading and trailing white space, e.g. "  Jump " becomes "Jump". Inner spaces
    /// stay, and a null s throws NullReferenceException.
    /// </summary>
    internal static string TrimText(string s) {
        return s.Trim();
    }

    /// <summary>
    /// Draws a text field; the property is edited as text under the
    /// same name and length checks as DrawStringField.
    /// </summary>
    internal static bool DrawTextProperty(SerializedProperty property, GUIContent content, bool verifyName, string[] takenNames, int maxLength) {
        return TextField(property, content, verifyName, takenNames, maxLength);
    }

    internal static string DrawLayoutText(GUIContent content, string text) {
        return DragFieldControls.ShowTextField(content, text);
    }

    /// <summary>
    /// Uses string's value comparison, which is ordinal, case-sensitive and accepts nulls: "a" vs
    /// "A" gives true, null vs null gives false, and null vs "" gives true.
    /// </summary>
    internal static bool IsNotEqual(string a, string b) {
        return a != b;
    }

    #endregion

    #region Int

    internal static bool DrawIntFieldObject(Object unityObject, int value, string description, IntField2 element) {
        return IntField(unityObject, value, description, element);
    }

    internal static bool DrawIntSliderElement(IntField2 element, ref int value, float width) {
        return element.DrawWithRange(ref value, width);
    }

    internal static bool DrawIntPropertyField(SerializedProperty property, GUIContent content) {
        return IntField(property, content);
    }

    /// <summary>
    /// leftValue and rightValue are passed to IntRangeField as the two ends of the range.
    /// </summary>
    internal static bool DrawIntPropertyRange(SerializedProperty property, GUIContent content, int leftValue, int rightValue) {
        return IntRangeField(property, content, leftValue, rightValue);
    }

    internal static int GetIntValue(SerializedProperty property) {
        return property.intValue;
    }

    internal static int DrawLayoutInt(GUIContent content, int value) {
        return DragFieldControls.ShowIntField(content, value);
    }

    #endregion

    #region Float

    internal static bool DrawFloatSlider(Object unityObject, float value, string description, FloatBinder binder) {
        return FloatField(unityObject, value, description, binder);
    }

    internal static bool DrawFloatElement(FloatBinder binder, ref float value, bool flag, float width) {
        return binder.Draw(ref value, flag, width);
    }

    internal static bool DrawFloatPropertyRange(SerializedProperty property, GUIContent content, float leftValue, float rightValue) {
        return FloatRangeField(property, content, leftValue, rightValue);
    }

    internal static float GetFloatValue(SerializedProperty property) {
        return property.floatValue;
    }

    internal static float DrawLayoutFloat(GUIContent content, float value) {
        return DragFieldControls.ShowFloatField(content, value);
    }

    #endregion

    #region Vector

    /// <summary>
    /// Draws a Vector2 field and returns whatever Vector2Field returns.
    /// </summary>
    internal static bool DrawVector2Property(SerializedProperty property, GUIContent content) {
        return Vector2Field(property, content);
    }

    internal static Vector2 GetVector2Value(SerializedProperty property) {
        return property.vector2Value;
    }

    internal static Vector2 DrawLayoutVector2(GUIContent content, Vector2 value) {
        return DragFieldControls.ShowVector2Field(content, value);
    }

    #endregion

    #region UnityEngine.Object

    /// <summary>
    /// oldObj is the reference currently shown, and the binder performs the draw. The bool is
    /// ObjectField's result.
    /// </summary>
    internal static bool DrawObjectReferenceField(Object unityObject, Object oldObj, string description, ObjectBinder binder) {
        return ObjectField(unityObject, oldObj, description, binder);
    }

    internal static bool DrawObjectElement(ObjectBinder binder, ref Object value) {
        return binder.Draw(ref value);
    }

    internal static bool DrawObjectPropertyField(SerializedProperty property, GUIContent content, Type type, bool allowSceneReference) {
        return ObjectField(property, content, type, allowSceneReference);
    }

    internal static bool DrawObjectPropertyOut(SerializedProperty property, GUIContent content, Type type, bool allowSceneReference, ref Object val) {
        return ObjectField(property, content, type, allowSceneReference, out val);
    }

    internal static Object GetObjectReferenceValue(SerializedProperty property) {
        return property.objectReferenceValue;
    }

    internal static Object DrawLayoutObject(GUIContent content, Object value, Type type, bool allowSceneReference) {
        return DragFieldControls.ObjectField(content, value, type, allowSceneReference);
    }

    #endregion

    #region List

    internal static SerializedProperty FindRelativeProperty(SerializedProperty property, string name) {
        return PropertyHelpers.FindRelative(property, name);
    }

    /// <summary>
    /// scrollPos is passed by ref so the list drawer can write the new scroll offset back. Callers
    /// keep it in storage that lasts between GUI passes so the offset carries over to the next
    /// repaint.
    /// </summary>
    internal static void DrawReorderableList(SerializedProperty listProperty, GUIContent content, string directorySaveKey, Action<SerializedProperty, int> drawChildCallback, ref Vector2 scrollPos, float maxHeight, float columnWidth, bool useScrollView, bool useHorizontalScrollView) {
        DrawReorderableListWithSize(listProperty, content, directorySaveKey, drawChildCallback, ref scrollPos, maxHeight, columnWidth, useScrollView, useHorizontalScrollView);
    }

    /// <summary>
    /// Plain concatenation with no separator, so path must already end with any delimiter it needs,
    /// e.g. "actions." + "Array" gives "actions.Array". A null operand counts as empty.
    /// </summary>
    internal static string ConcatStrings(string path, string value) {
        return path + value;
    }

    /// <summary>
    /// Returns true only in the GUI pass in which the button is clicked.
    /// </summary>
    internal static bool DrawLayoutButton(string text, GUILayoutOption[] options) {
        return GUILayout.Button(text, options);
    }

    internal static void MarkPropertyDirty(SerializedProperty property) {
        PropertyHelpers.SetDirty(property);
    }

    internal static GUILayoutOption MinHeightOption(float minHeight) {
        return GUILayout.MinHeight(minHeight);
    }

    internal static GUILayoutOption MaxHeightOption(float maxHeight) {
        return GUILayout.MaxHeight(maxHeight);
    }

    /// <summary>
    /// Returns the scroll position that the caller stores and passes back on the next call.
    /// </summary>
    internal static Vector2 DrawScrollView(Vector2 scrollPos, bool alwaysShowHorizontal, bool alwaysShowVertical, GUILayoutOption[] options) {
        return DragFieldControls.ScrollView(scrollPos, alwaysShowHorizontal, alwaysShowVertical, options);
    }

    /// <summary>
    /// Standard composite formatting: "{0} of {1}" with 3 and 10 gives "3 of 10". A placeholder
    /// index above 1 throws FormatException.
    /// </summary>
    internal static string FormatText(string format, object arg0, object arg1) {
        return string.Format(format, arg0, arg1);
    }

    internal static void DrawLayoutLabel(string text, GUILayoutOption[] options) {
        GUILayout.Label(text, options);
    }

    /// <summary>
    /// Each BeginHorizontalLayout must be matched by EndHorizontalLayout in the same GUI pass,
    /// otherwise Unity's layout groups fall out of balance and Unity reports errors.
    /// </summary>
    internal static void BeginHorizontalLayout(GUILayoutOption[] options) {
        GUILayout.BeginHorizontal(options);
    }

    /// <summary>
    /// GUI.enabled is global state: every control drawn after this call stays enabled or disabled
    /// until the flag is set again, so callers restore the previous value when they are done.
    /// </summary>
    internal static void SetGuiEnabled(bool val) {
        GUI.enabled = val;
    }

    internal static string FormatSingle(string format, object arg0) {
        return string.Format(format, arg0);
    }

    internal static void MoveArrayElement(SerializedProperty property, int fromIndex, int toIndex) {
        PropertyHelpers.MoveArrayElement(property, fromIndex, toIndex);
    }

    internal static void AddFlexibleSpace() {
        GUILayout.FlexibleSpace();
    }

    /// <summary>
    /// Opens a modal dialog and blocks until the user answers. true means the ok button was
    /// pressed, false the cancel button.
    /// </summary>
    internal static bool ShowDialog(string title, string message, string ok, string cancel) {
        return EditorUtility.DisplayDialog(title, message, ok, cancel);
    }

    internal static void DeleteArrayElement(SerializedProperty property, int index) {
        PropertyHelpers.DeleteArrayElement(property, index);
    }

    internal static void EndHorizontalLayout() {
        GUILayout.EndHorizontal();
    }

    internal static void ResetElements() {
        DragFieldControls.ScrollViewScope();
    }

    internal static void MarkObjectDirty(Object obj, string propertyName) {
        PropertyHelpers.SetDirty(obj, propertyName);
    }

    /// <summary>
    /// Works like MoveArrayElement but finds the array by propertyName on obj instead of taking its
    /// SerializedProperty.
    /// </summary>
    internal static void MoveObjectElement(Object obj, string propertyName, int fromIndex, int toIndex) {
        PropertyHelpers.MoveArrayElement(obj, propertyName, fromIndex, toIndex);
    }

    internal static void DeleteObjectElement(Object obj, string propertyName, int index) {
        PropertyHelpers.DeleteArrayElement(obj, propertyName, index);
    }

    /// <summary>
    /// Same as DrawReorderableList plus drawChildOptionalCallback, which takes a single
    /// SerializedProperty instead of an element and its index. The call is routed to
    /// DrawListWithCallbacks.
    /// </summary>
    internal static void DrawReorderableListWithRemove(SerializedProperty listProperty, GUIContent content, string directorySaveKey, Action<SerializedProperty, int> drawChildCallback, Action<SerializedProperty> drawChildOptionalCallback, ref Vector2 scrollPos, float maxHeight, float columnWidth, bool useScrollView, bool useHorizontalScrollView) {
        DrawListWithCallbacks(listProperty, content, directorySaveKey, drawChildCallback, drawChildOptionalCallback, ref scrollPos, maxHeight, columnWidth, useScrollView, useHorizontalScrollView);
    }

    internal static int GetArraySize(SerializedProperty property) {
        return property.arraySize;
    }

    /// <summary>
    /// index must lie in the range 0 to GetArraySize(property) - 1.
    /// </summary>
    internal static SerializedProperty GetArrayElement(SerializedProperty property, int index) {
        return property.GetArrayElementAtIndex(index);
    }

    internal static SerializedObject GetSerializedObject(SerializedProperty property) {
        return property.serializedObject;
    }

    /// <summary>
    /// Writes pending SerializedProperty changes back to the target objects with undo support and
    /// returns whether anything changed. Without this call, edits made through the property
    /// wrappers stay only in the SerializedObject.
    /// </summary>
    internal static bool ApplyModifications(SerializedObject serializedObject) {
        return serializedObject.ApplyModifiedProperties();
    }

    #endregion

    /// <summary>
    /// A node in a tree of GUI parts whose visible flag starts true. Regular children receive both
    /// Clear calls and visibility, while deferred children are made visible only when the node is
    /// expanded. Subclasses supply Clear, which ProcessChildren calls on descendants.
    /// </summary>
    public abstract class GuiNode {

        private bool isActive;
        private bool isExpanded;
        protected GuiNode parent;

        public abstract void Clear();

        public bool IsActive {
            get { return isActive; }
            protected set { isActive = value; }
        }

        /// <summary>
        /// Turning visibility on refreshes the subtree: every descendant reached through children
        /// lists, at any depth, has Clear called before its own children, but this node itself is
        /// not cleared. Turning it off only stores the flag, and nothing below changes.
        /// </summary>
        public bool IsVisible {
            get { return visibleFlag; }
            set {
                visibleFlag = value;
                if (visibleFlag) RefreshNode(this);
            }
        }

        /// <summary>
        /// Write-only. It sets this node's flag, and when the value is true it marks every
        /// descendant reached through children lists as visible through ActivateBranch, without
        /// calling Clear. Setting false leaves descendants as they were.
        /// </summary>
        public bool EnableChildren {
            set {
                visibleFlag = value;
                if (visibleFlag) UpdateChildren();
            }
        }

        /// <summary>
        /// Expanding first runs IsVisible = true, which clears the child subtree, and then makes
        /// each deferred child and its regular descendants visible. isExpanded changes only after
        /// both steps. Collapsing just clears the field and leaves visibility untouched.
        /// </summary>
        public bool IsExpanded {
            get { return isExpanded; }
            set {
                if (value) {
                    SetExpanded(this, true);
                    NotifyListeners();
                }
                isExpanded = value;
            }
        }

        /// <summary>
        /// Assigning a parent appends this node to that parent's children. It does not remove the
        /// node from an earlier parent, and assigning the same parent twice lists the node twice,
        /// so it is then cleared and activated twice per traversal. Setting null only drops the
        /// link.
        /// </summary>
        public GuiNode Parent {
            get { return parent; }
            set {
                parent = value;
                if (parent != null) AttachChild(parent, this);
            }
        }

        /// <summary>
        /// Recurses up parent links to the root, then activates the root's entire children tree
        /// from there.
        /// </summary>
        private void PropagateToParent() {
            if (parent == null) {
                ActivateBranch();
                return;
            }
            parent.PropagateToParent();
        }

        /// <summary>
        /// Marks this node visible, then recurses into children. The deferred lists of the nodes
        /// reached are not visited.
        /// </summary>
        private void ActivateBranch() {
            SetVisibleFlag();
            UpdateChildren();
        }

        private void SetVisibleFlag() {
            visibleFlag = true;
        }

        protected void UpdateChildren() {
            if (children.Count > 0) {
                for (int i = 0; i < children.Count; i++) {
                    children[i].ActivateBranch();
                }
            }
        }

        /// <summary>
        /// Activates each deferred child. From each one, only its regular children are followed
        /// further.
        /// </summary>
        private void NotifyListeners() {
            if (deferredChildren.Count > 0) {
                for (int i = 0; i < deferredChildren.Count; i++) {
                    deferredChildren[i].ActivateBranch();
                }
            }
        }

        /// <summary>
        /// Pre-order walk: each child is cleared and then recursed into, e.g. for root→A→A1, A is
        /// cleared before A1. Only children lists are used, never deferredChildren.
        /// </summary>
        public void ProcessChildren() {
            if (children.Count > 0) {
                for (int i = 0; i < children.Count; i++) {
                    ClearNode(children[i]);
                    ProcessNode(children[i]);
                }
            }
        }

        /// <summary>
        /// Adds with no null or duplicate check and does not set Parent, so a child added here has
        /// no link back to this node.
        /// </summary>
        public void AddChild(GuiNode newChild) {
            children.Add(newChild);
        }

        public void AddDeferredChild(GuiNode newChild) {
            deferredChildren.Add(newChild);
        }

        /// <summary>
        /// Drops isExpanded directly, bypassing the IsExpanded setter, so visibility and deferred
        /// children are not touched.
        /// </summary>
        protected void ResetExpansion() {
            ClearExpandedFlag();
        }

        private void ClearExpandedFlag() {
            if (isExpanded) {
                isExpanded = false;
            }
        }

        /// <summary>
        /// Starts true, so a new node counts as visible before anything sets it.
        /// </summary>
        private bool visibleFlag = true;

        protected List<GuiNode> children = new List<GuiNode>();
        protected List<GuiNode> deferredChildren = new List<GuiNode>();

        protected GuiNode() { }

        /// <summary>
        /// These static forwarders name the steps the properties above use: SetExpanded assigns
        /// IsVisible, and RefreshNode and ProcessNode both run ProcessChildren.
        /// </summary>
        internal static void RefreshNode(GuiNode x) { x.ProcessChildren(); }
        internal static void SetExpanded(GuiNode x, bool y) { x.IsVisible = y; }
        internal static void AttachChild(GuiNode x, GuiNode y) { x.AddChild(y); }
        internal static void ClearNode(GuiNode x) { x.Clear(); }
        internal static void ProcessNode(GuiNode x) { x.ProcessChildren(); }
    }

    public partial class GuiStyleHost<T> : GuiNode {

        /// <summary>
        /// Supplies ItemCount, so it must be assigned before ItemCount is read.
        /// </summary>
        private ItemScroller innerState;
        private GUISkin skin;
        private int currentIndex;

        public T CurrentItem;

        private bool selectionChangedByClick;
        private bool isDirty;

        /// <summary>
        /// Any index of 0 or above counts as a selection, and -1 or lower as none.
        /// </summary>
        public bool HasSelection { get { return SelectedIndex > -1; } }
        public int SelectedIndex {
            get { return currentIndex; }
            // A non-negative index also marks the node active. A negative one leaves IsActive as
            // it was, so clearing the selection does not deactivate the node.
            set {
                currentIndex = value;
                if (currentIndex >= 0) IsActive = true;
            }
        }

        public bool SelectionChangedByClick { get { return selectionChangedByClick; } }

        public bool IsDirty {
            set { isDirty = value; }
        }

        public int ItemCount {
            get { return innerState.ItemCount; }
        }

        /// <summary>
        /// skin is stored before ResetBase runs, so ResetBase can already use it.
        /// </summary>
        public GuiStyleHost(GUISkin inSkin) {
            skin = inSkin;
            ResetBase();
        }
    }
}
