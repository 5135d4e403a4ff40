/*
 * Provides one-line static wrappers over Unity's GUILayout, GUI, EditorUtility and
 * SerializedProperty members, over the helpers DragFieldTools, SerializedObjectTools, StringTools,
 * MathTools and Logger, and over other overloads of GUITools such as DrawEnumPopup, DrawToggle and
 * DrawArrayStack. Each wrapper is a single call or expression that passes its arguments through
 * unchanged. The file also defines GuiNodeBase, a tree node whose visibility and deferred setters
 * push activation or clearing down through its child lists. It ends with DropdownList<T>, a node
 * that tracks a selected index, a dirty mark and lock and hide flags.
 */
using UnityEngine;
using Rewired.Utils;
using UnityEditor;
using System.Collections.Generic;
using System.Reflection;
using Rewired.Interfaces;
using System;

namespace Rewired.Editor.EditorUtils {

    internal static partial class GUITools {
        /// <summary>
        /// Returns the style's onNormal state object itself rather than a copy, so changing it
        /// changes how the style draws while switched on.
        /// </summary>
        internal static GUIStyleState GetOnNormalState(GUIStyle style) {
            return style.onNormal;
        }
        internal static GUILayoutOption CreateHeightOption(float height) {
            return GUILayout.Height(height);
        }
        internal static GUILayoutOption CreateExpandWidthOption(bool expand) {
            return GUILayout.ExpandWidth(expand);
        }
        internal static void DrawBoxWithStyle(string text, GUIStyle style, GUILayoutOption[] options) {
            GUILayout.Box(text, style, options);
        }
        internal static void DrawBox(string text, GUILayoutOption[] options) {
            GUILayout.Box(text, options);
        }
        /// <summary>
        /// Only meaningful right after a layout element has been drawn in the same pass. During the
        /// Layout event Unity returns a placeholder rect, not real geometry.
        /// </summary>
        internal static Rect GetLastLayoutRect() {
            return GUILayoutUtility.GetLastRect();
        }
        internal static void DrawHelpContent(GUIContent content) {
            DragFieldTools.Label(content);
        }
        internal static void AddSpace(float pixels) {
            GUILayout.Space(pixels);
        }
        /// <summary>
        /// The expanded state is stored in the control's Enabled property, and GetExpanded reads
        /// that same flag, so the two calls round-trip one value.
        /// </summary>
        internal static void SetExpanded(EditorControl control, bool value) {
            control.Enabled = value;
        }
        internal static bool GetExpanded(EditorControl control) {
            return control.Enabled;
        }
        internal static void SetSerializedValue(UnityEngine.Object obj, string propertyPath, object value) {
            SerializedObjectTools.SetSerializedProperty(obj, propertyPath, value);
        }
        /// <summary>
        /// Writes the control's NeedsRefresh flag. This wrapper has no matching getter.
        /// </summary>
        internal static void SetIsDeferred(EditorControl control, bool value) {
            control.NeedsRefresh = value;
        }
        internal static object GetSerializedValue(UnityEngine.Object obj, string propertyPath, SerializedPropertyType propertyType) {
            return SerializedObjectTools.GetSerializedPropertyValue(obj, propertyPath, propertyType);
        }
        /// <summary>
        /// Passes the supplied names and values to the DrawEnumPopup overload. DrawEnumPopupSimple
        /// omits them and relies on whatever choices the popup already holds, for example from
        /// SetEnumChoices.
        /// </summary>
        internal static bool DrawEnumPopupWithValues(UnityEngine.Object obj, int value, string propertyPath, ValuePopup popup, string[] names, int[] values) {
            return DrawEnumPopup(obj, value, propertyPath, popup, names, values);
        }
        internal static void SetEnumChoices(ValuePopup popup, string[] names, int[] values) {
            popup.SetOptions(names, values);
        }
        internal static bool DrawEnumPopupSimple(UnityEngine.Object obj, int value, string propertyPath, ValuePopup popup) {
            return DrawEnumPopup(obj, value, propertyPath, popup);
        }
        internal static bool DrawValuePopup(ValuePopup popup, int value) {
            return popup.Draw(value);
        }
        internal static int GetSelectedValue(ValuePopup popup) {
            return popup.SelectedValue;
        }
        /// <summary>
        /// selection is handed on as an out argument, so the overload never reads the caller's
        /// incoming value. Whatever the overload assigns is what the caller gets back.
        /// </summary>
        internal static bool DrawEnumPopupWithIndex(UnityEngine.Object obj, string propertyPath, GUIContent label, string[] names, int[] values, ref int selection) {
            return DrawEnumPopup(obj, propertyPath, label, names, values, out selection);
        }
        internal static SerializedProperty GetSerializedProperty(UnityEngine.Object obj, string propertyPath) {
            return SerializedObjectTools.GetSerializedProperty(obj, propertyPath);
        }
        internal static bool DrawEnumPopupProperty(SerializedProperty property, GUIContent label, string[] names, int[] values, ref int selection) {
            return DrawEnumPopup(property, label, names, values, out selection);
        }
        /// <summary>
        /// Both type-based popups pass enumType through unchanged. The overload builds the choices
        /// from that type rather than from name and value arrays, and selection comes back through
        /// out as above.
        /// </summary>
        internal static bool DrawTypePopup(UnityEngine.Object obj, string propertyPath, GUIContent label, Type enumType, ref int selection) {
            return DrawEnumPopup(obj, propertyPath, label, enumType, out selection);
        }
        internal static bool DrawTypePropertyPopup(SerializedProperty property, GUIContent label, Type enumType, ref int selection) {
            return DrawEnumPopup(property, label, enumType, out selection);
        }
        internal static Type ToType(RuntimeTypeHandle handle) {
            return Type.GetTypeFromHandle(handle);
        }
        /// <summary>
        /// True when a value of other can be stored in a variable of type. For example,
        /// IsTypeAssignable(typeof(object), typeof(string)) is true, and the reversed call is
        /// false.
        /// </summary>
        internal static bool IsTypeAssignable(Type type, Type other) {
            return type.IsAssignableFrom(other);
        }
        internal static void LogMessage(object message) {
            Logger.Log(message);
        }
        internal static string[] GetEnumNames(Type enumType) {
            return Enum.GetNames(enumType);
        }
        internal static Array GetEnumValues(Type enumType) {
            return Enum.GetValues(enumType);
        }
        internal static object GetPropertyValue(SerializedProperty property, SerializedPropertyType propertyType) {
            return SerializedObjectTools.GetSerializedPropertyValue(property, propertyType);
        }
        /// <summary>
        /// Returns the newly chosen index. The caller must store it, or the selection resets on the
        /// next repaint.
        /// </summary>
        internal static int DrawPopupIndex(GUIContent label, int index, string[] options) {
            return DragFieldTools.Popup(label, index, options);
        }
        internal static void SetPropertyValue(SerializedProperty property, object value) {
            SerializedObjectTools.SetSerializedProperty(property, value);
        }
        internal static bool DrawPopupSelect(UnityEngine.Object obj, string propertyPath, GUIContent label, string[] options, ref int selection) {
            return DrawPopup(obj, propertyPath, label, options, out selection);
        }
        internal static bool DrawPopupProperty(SerializedProperty property, GUIContent label, string[] options, ref int selection) {
            return DrawPopup(property, label, options, out selection);
        }
        internal static bool DrawToggleControl(UnityEngine.Object obj, bool value, string propertyPath, LabeledToggleControl control) {
            return DrawToggle(obj, value, propertyPath, control);
        }
        internal static bool DrawToggleWithValue(LabeledToggleControl control, ref bool value, float labelWidth, GUIStyle style) {
            return control.DrawToggle(ref value, labelWidth, style);
        }
        internal static bool DrawToggleProperty(SerializedProperty property, GUIContent label) {
            return DrawToggle(property, label);
        }
        /// <summary>
        /// Besides the changed flag, value receives the property's toggle state through the
        /// overload's out parameter.
        /// </summary>
        internal static bool DrawToggleWithRef(SerializedProperty property, GUIContent label, ref bool value) {
            return DrawToggle(property, label, out value);
        }
        internal static bool GetBoolValue(SerializedProperty property) {
            return property.boolValue;
        }
        internal static bool DrawToggleSimple(GUIContent label, bool value) {
            return DragFieldTools.Toggle(label, value);
        }
        internal static bool DrawMaskField(MaskField2 field, ref int value, float labelWidth, GUIStyle style) {
            return field.Draw(ref value, labelWidth, style);
        }
        internal static bool DrawTextFieldControl(UnityEngine.Object obj, string value, string propertyPath, LabeledTextControl control, bool verifyName, string[] otherNames, int index) {
            return DrawTextField(obj, value, propertyPath, control, verifyName, otherNames, index);
        }
        internal static bool DrawTextFieldValue(LabeledTextControl control, ref string value) {
            return control.DrawTextField(ref value);
        }
        /// <summary>
        /// Arguments reach StringTools.VerifyName in the same order they arrive. Its result is
        /// returned as is, so callers must use the returned string instead of the name they passed
        /// in.
        /// </summary>
        internal static string ValidateName(string name, int index, string[] otherNames, bool flag) {
            return StringTools.VerifyName(name, index, otherNames, flag);
        }
        /// <summary>
        /// text must not be null, because string.Trim is an instance call and a null text throws
        /// NullReferenceException.
        /// </summary>
        internal static string TrimText(string text) {
            return text.Trim();
        }
        internal static bool DrawTextFieldProperty(SerializedProperty property, GUIContent label, bool verifyName, string[] otherNames, int index) {
            return DrawTextField(property, label, verifyName, otherNames, index);
        }
        internal static string DrawTextInput(GUIContent label, string text) {
            return DragFieldTools.TextField(label, text);
        }
        /// <summary>
        /// Uses C#'s ordinal value comparison for strings. "a" vs "a" gives false, while null vs ""
        /// gives true because null and empty are distinct.
        /// </summary>
        internal static bool IsDifferent(string first, string second) {
            return first != second;
        }
        internal static bool DrawIntFieldControl(UnityEngine.Object obj, int value, string propertyPath, IntSliderField field) {
            return DrawIntField(obj, value, propertyPath, field);
        }
        internal static bool DrawIntFieldValue(IntSliderField field, ref int value, float labelWidth) {
            return field.DrawSlider(ref value, labelWidth);
        }
        internal static bool DrawIntFieldProperty(SerializedProperty property, GUIContent label) {
            return DrawIntField(property, label);
        }
        /// <summary>
        /// min and max go to the DrawIntField overload; DrawIntFieldProperty without them uses the
        /// overload that takes no range.
        /// </summary>
        internal static bool DrawIntFieldRangeProperty(SerializedProperty property, GUIContent label, int min, int max) {
            return DrawIntField(property, label, min, max);
        }
        internal static int GetIntValue(SerializedProperty property) {
            return property.intValue;
        }
        internal static int DrawIntFieldSimple(GUIContent label, int value) {
            return DragFieldTools.IntField(label, value);
        }
        internal static int ClampInt(int value, int min, int max) {
            return MathTools.Clamp(value, min, max);
        }
        internal static bool DrawFloatFieldControl(UnityEngine.Object obj, float value, string propertyPath, FloatSliderField field) {
            return DrawFloatField(obj, value, propertyPath, field);
        }
        /// <summary>
        /// flag and labelWidth are passed straight to FloatSliderField.DrawSlider. value is by
        /// reference, so the caller's variable receives the slider's edit.
        /// </summary>
        internal static bool DrawFloatFieldValue(FloatSliderField field, ref float value, bool flag, float labelWidth) {
            return field.DrawSlider(ref value, flag, labelWidth);
        }
        internal static bool DrawFloatFieldProperty(SerializedProperty property, GUIContent label, float min, float max) {
            return DrawFloatField(property, label, min, max);
        }
        internal static float GetFloatValue(SerializedProperty property) {
            return property.floatValue;
        }
        internal static float DrawFloatFieldSimple(GUIContent label, float value) {
            return DragFieldTools.FloatField(label, value);
        }
        internal static float ClampFloat(float value, float min, float max) {
            return MathTools.Clamp(value, min, max);
        }
        internal static bool DrawVector2FieldProperty(SerializedProperty property, GUIContent label) {
            return DrawVector2Field(property, label);
        }
        internal static Vector2 GetVector2Value(SerializedProperty property) {
            return property.vector2Value;
        }
        internal static Vector2 DrawVector2FieldSimple(GUIContent label, Vector2 value) {
            return DragFieldTools.Vector2Field(label, value);
        }
        internal static bool DrawObjectFieldControl(UnityEngine.Object obj, UnityEngine.Object value, string propertyPath, ObjectField2 field) {
            return DrawObjectField(obj, value, propertyPath, field);
        }
        internal static bool DrawObjectFieldValue(ObjectField2 field, ref UnityEngine.Object value) {
            return field.Draw(ref value);
        }
        internal static bool DrawObjectFieldProperty(SerializedProperty property, GUIContent label, Type objectType, bool allowSceneObjects) {
            return DrawObjectField(property, label, objectType, allowSceneObjects);
        }
        /// <summary>
        /// value is filled through the overload's out parameter; the caller's incoming reference is
        /// not read.
        /// </summary>
        internal static bool DrawObjectFieldWithRef(SerializedProperty property, GUIContent label, Type objectType, bool allowSceneObjects, ref UnityEngine.Object value) {
            return DrawObjectField(property, label, objectType, allowSceneObjects, out value);
        }
        internal static UnityEngine.Object GetObjectValue(SerializedProperty property) {
            return property.objectReferenceValue;
        }
        internal static UnityEngine.Object DrawObjectFieldSimple(GUIContent label, UnityEngine.Object value, Type objectType, bool allowSceneObjects) {
            return DragFieldTools.ObjectField(label, value, objectType, allowSceneObjects);
        }
        internal static SerializedProperty GetRelativeProperty(SerializedProperty property, string relativePath) {
            return SerializedObjectTools.GetSerializedPropertyRelative(property, relativePath);
        }
        /// <summary>
        /// scrollPosition is passed by reference so DrawArrayStack can write the new scroll offset
        /// into the caller's storage. The caller must keep that variable between repaints.
        /// </summary>
        internal static void DrawArrayStackPanel(SerializedProperty property, GUIContent label, string itemLabel, Action<SerializedProperty, int> drawItem, ref Vector2 scrollPosition, float minHeight, float maxHeight, bool showNamesOnButtonRow, bool showIndex) {
            DrawArrayStack(property, label, itemLabel, drawItem, ref scrollPosition, minHeight, maxHeight, showNamesOnButtonRow, showIndex);
        }
        /// <summary>
        /// In C# concatenation a null operand counts as empty, so ConcatStrings(null, "x") yields
        /// "x" rather than throwing.
        /// </summary>
        internal static string ConcatStrings(string first, string second) {
            return first + second;
        }
        /// <summary>
        /// True only during the event in which the button is clicked, so callers act on it
        /// immediately.
        /// </summary>
        internal static bool DrawButtonControl(string text, GUILayoutOption[] options) {
            return GUILayout.Button(text, options);
        }
        internal static void AddArrayItemProperty(SerializedProperty property) {
            SerializedObjectTools.AddArrayElement(property);
        }
        internal static GUILayoutOption CreateMinHeightOption(float height) {
            return GUILayout.MinHeight(height);
        }
        internal static GUILayoutOption CreateMaxHeightOption(float height) {
            return GUILayout.MaxHeight(height);
        }
        /// <summary>
        /// Returns the updated scroll offset, which the caller must store. Pair this with
        /// EndScrollView below in the same GUI pass.
        /// </summary>
        internal static Vector2 BeginScrollView(Vector2 scrollPosition, bool alwaysShowHorizontal, bool alwaysShowVertical, GUILayoutOption[] options) {
            return DragFieldTools.BeginScrollView(scrollPosition, alwaysShowHorizontal, alwaysShowVertical, options);
        }
        /// <summary>
        /// GUILayout Begin and End calls must balance within one OnGUI pass. Each
        /// BeginVerticalLayout or BeginHorizontalLayout needs its matching End call, or Unity
        /// reports layout errors.
        /// </summary>
        internal static void BeginVerticalLayout(GUIStyle style, GUILayoutOption[] options) {
            GUILayout.BeginVertical(style, options);
        }
        /// <summary>
        /// Replaces {0} and {1} with the two arguments. FormatTwo("{0}/{1}", 3, 5) gives "3/5", and
        /// a format referring to {2} throws FormatException.
        /// </summary>
        internal static string FormatTwo(string format, object arg0, object arg1) {
            return string.Format(format, arg0, arg1);
        }
        internal static void DrawLabel(string text, GUILayoutOption[] options) {
            GUILayout.Label(text, options);
        }
        internal static void BeginHorizontalLayout(GUILayoutOption[] options) {
            GUILayout.BeginHorizontal(options);
        }
        /// <summary>
        /// GUI.enabled is global and affects every control drawn afterwards. A caller that disables
        /// it must set it back once the affected controls are drawn.
        /// </summary>
        internal static void SetGuiEnabled(bool enabled) {
            GUI.enabled = enabled;
        }
        internal static string FormatOne(string format, object arg0) {
            return string.Format(format, arg0);
        }
        internal static void MoveArrayItemProperty(SerializedProperty property, int fromIndex, int toIndex) {
            SerializedObjectTools.MoveArrayElement(property, fromIndex, toIndex);
        }
        internal static void AddFlexibleSpace() {
            GUILayout.FlexibleSpace();
        }
        /// <summary>
        /// Opens a modal editor dialog. Returns true when the ok button is pressed and false for
        /// cancel.
        /// </summary>
        internal static bool ShowDialog(string title, string message, string ok, string cancel) {
            return EditorUtility.DisplayDialog(title, message, ok, cancel);
        }
        internal static void DeleteArrayItemProperty(SerializedProperty property, int index) {
            SerializedObjectTools.DeleteArrayElement(property, index);
        }
        internal static void EndHorizontalLayout() {
            GUILayout.EndHorizontal();
        }
        internal static void EndVerticalLayout() {
            GUILayout.EndVertical();
        }
        internal static void EndScrollView() {
            DragFieldTools.EndScrollView();
        }
        /// <summary>
        /// The object-and-path variants take the target object plus a property path. The
        /// SerializedProperty variants above take an already resolved property.
        /// </summary>
        internal static void AddArrayItemToObject(UnityEngine.Object obj, string propertyPath) {
            SerializedObjectTools.AddArrayElement(obj, propertyPath);
        }
        internal static void MoveArrayItemOnObject(UnityEngine.Object obj, string propertyPath, int fromIndex, int toIndex) {
            SerializedObjectTools.MoveArrayElement(obj, propertyPath, fromIndex, toIndex);
        }
        internal static void DeleteArrayItemFromObject(UnityEngine.Object obj, string propertyPath, int index) {
            SerializedObjectTools.DeleteArrayElement(obj, propertyPath, index);
        }
        /// <summary>
        /// Same as DrawArrayStackPanel, but addItem is passed in so the caller supplies how a new
        /// element is added.
        /// </summary>
        internal static void DrawArrayStackWithCustomAdd(SerializedProperty property, GUIContent label, string itemLabel, Action<SerializedProperty, int> drawItem, Action<SerializedProperty> addItem, ref Vector2 scrollPosition, float minHeight, float maxHeight, bool showNamesOnButtonRow, bool showIndex) {
            DrawArrayStack_CustomAdd(property, label, itemLabel, drawItem, addItem, ref scrollPosition, minHeight, maxHeight, showNamesOnButtonRow, showIndex);
        }
        internal static int GetArraySize(SerializedProperty property) {
            return property.arraySize;
        }
        /// <summary>
        /// index must lie in 0 to arraySize - 1, as read from GetArraySize on the same property.
        /// </summary>
        internal static SerializedProperty GetArrayElementAt(SerializedProperty property, int index) {
            return property.GetArrayElementAtIndex(index);
        }
        internal static SerializedObject GetSerializedObject(SerializedProperty property) {
            return property.serializedObject;
        }
        /// <summary>
        /// Writes pending SerializedProperty edits back to the target objects. Returns true only
        /// when something was actually changed.
        /// </summary>
        internal static bool ApplyModifications(SerializedObject serializedObject) {
            return serializedObject.ApplyModifiedProperties();
        }
        internal static GUIContent CreateContent(string text) {
            return new GUIContent(text);
        }

        /// <summary>
        /// Tree node for the editor GUI. Each node owns two lists: children, which are cleared and
        /// reactivated through the recursive helpers, and deferredChildren, which are reached only
        /// when IsDeferred is set to true.
        /// </summary>
        public abstract class GuiNodeBase {
            private bool isDirty;
            private bool deferredFlag;
            protected GuiNodeBase parentNode;
            public abstract void Clear();
            /// <summary>
            /// Only subclasses can set this; DropdownList marks it when a non-negative index is
            /// assigned. Nothing in GuiNodeBase reads or resets it.
            /// </summary>
            public bool IsDirty { get { return isDirty; } protected set { isDirty = value; } }
            
            /// <summary>
            /// Setting true rebuilds the subtree: every descendant's Clear runs, depth-first, while
            /// the node itself is not cleared. Setting false only stores the flag and leaves the
            /// children untouched.
            /// </summary>
            public bool IsVisible { get { return visibleFlag; } set { 
                visibleFlag = value; 
                if(visibleFlag) RebuildNode(this);
            } }
            /// <summary>
            /// Writes the same flag as IsVisible, but true marks every descendant visible through
            /// RefreshChildren instead of clearing them. The setter has no getter, so the flag is
            /// read back through IsVisible.
            /// </summary>
            public bool IsActive { set { 
                visibleFlag = value;
                if(visibleFlag) RefreshChildren();
            } }
            /// <summary>
            /// Setting true follows a fixed order: make this node visible, which clears the whole
            /// subtree, then activate the deferred children, and only then store the flag. Setting
            /// false just stores it, with no effect on the children.
            /// </summary>
            public bool IsDeferred { 
                get { return deferredFlag; } 
                set { 
                    if(value) {
                        SetVisibleOf(this, true);
                        ActivateDeferredChildren();
                    }
                    deferredFlag = value; 
                }
            }
            /// <summary>
            /// A non-null parent gets this node appended to its children list. Assigning the same
            /// parent twice adds it twice, and a previous parent keeps its entry.
            /// </summary>
            public GuiNodeBase Parent { get { return parentNode; } set {
                parentNode = value;
                if(parentNode != null) AddChildTo(parentNode, this);
            }}

            /// <summary>
            /// Activation recurses through each children list, so it reaches all descendants. It
            /// never follows a node's deferredChildren.
            /// </summary>
            private void ActivateSelf() {
                MarkVisible();
                RefreshChildren();
            }
            private void MarkVisible() {
                visibleFlag = true;
            }
            /// <summary>
            /// Calls ActivateSelf on each direct child, which marks it visible and recurses. For
            /// example, root → A → B marks A and then B visible without clearing anything.
            /// </summary>
            protected void RefreshChildren() {
                if(children.Count > 0) {
                    for(int i = 0; i < children.Count; i++) {
                        children[i].ActivateSelf();
                    }
                }
            }
            /// <summary>
            /// Only the deferred list is walked here. Each deferred child then activates its own
            /// ordinary children.
            /// </summary>
            private void ActivateDeferredChildren() {
                if(deferredChildren.Count > 0) {
                    for(int i = 0; i < deferredChildren.Count; i++) {
                        deferredChildren[i].ActivateSelf();
                    }
                }
            }
            /// <summary>
            /// For root → A → B: A.Clear() runs, then A.UpdateChildren clears B, and B has no
            /// children to recurse into. The node this is called on is never cleared itself.
            /// </summary>
            public void UpdateChildren() {
                if(children.Count > 0) {
                    for(int i = 0; i < children.Count; i++) {
                        ClearNode(children[i]);
                        UpdateChildrenOf(children[i]);
                    }
                }
            }
            /// <summary>
            /// No duplicate check: the list order is the order in which children are cleared and
            /// activated.
            /// </summary>
            public void AddChild(GuiNodeBase child) { 
                children.Add(child);
            }   
            /// <summary>
            /// Children added here are skipped by UpdateChildren and RefreshChildren; only
            /// IsDeferred = true reaches them.
            /// </summary>
            public void AddDeferredChild(GuiNodeBase child) { 
                deferredChildren.Add(child);
            }
            /// <summary>
            /// Clears only the deferred flag. IsDirty is neither read nor reset here.
            /// </summary>
            protected void ResetIfDirty() {
                ClearDeferredFlag();
            }
            /// <summary>
            /// Writes the field directly rather than going through the IsDeferred setter, so no
            /// activation or rebuild is triggered.
            /// </summary>
            private void ClearDeferredFlag() {
                if(deferredFlag) {
                    deferredFlag = false;
                }
            }

            /// <summary>
            /// New nodes start visible.
            /// </summary>
            private bool visibleFlag = true;
            protected List<GuiNodeBase> children = new List<GuiNodeBase>();
            protected List<GuiNodeBase> deferredChildren = new List<GuiNodeBase>();

            /// <summary>
            /// Protected constructor, so only derived node types can be created; the child lists
            /// come from the field initializers above.
            /// </summary>
            protected GuiNodeBase() {
            }
            
            /// <summary>
            /// These static forwarders are what the setters above call. SetVisibleOf goes through
            /// the IsVisible setter, so passing true also triggers the subtree rebuild.
            /// </summary>
            internal static void RebuildNode(GuiNodeBase node) { node.UpdateChildren(); }
            internal static void SetVisibleOf(GuiNodeBase node, bool value) { node.IsVisible = value; }
            internal static void AddChildTo(GuiNodeBase node, GuiNodeBase child) { node.AddChild(child); }
            internal static void ClearNode(GuiNodeBase node) { node.Clear(); }
            internal static void UpdateChildrenOf(GuiNodeBase node) { node.UpdateChildren(); }
        }
        public partial class DropdownList<T>:GuiNodeBase {
            private DropdownList<T>.ItemScroller scroller;
            private GUISkin skin;
            /// <summary>
            /// Selection index; -1 and any other negative value count as no selection.
            /// </summary>
            private int index;
            /// <summary>
            /// A public field that the Index setter does not touch, so it and Index are kept in
            /// step only by whoever assigns them.
            /// </summary>
            public T SelectedItem;
            private bool locked;
            private bool hidden;
            /// <summary>
            /// Index -1 gives false and Index 0 gives true.
            /// </summary>
            public bool HasIndex => Index > -1;
            /// <summary>
            /// Stores any value, but sets IsDirty only when the value is 0 or more. Assigning -1
            /// leaves IsDirty as it was rather than clearing it.
            /// </summary>
            public int Index { 
                get { return index; }
                set {
                    index = value;
                    if(index >= 0) IsDirty = true;
                }
            }

            /// <summary>
            /// Read-only from outside; locked has no setter here.
            /// </summary>
            public bool IsLocked {
                get { return locked; }
            }
            /// <summary>
            /// Write-only: hidden can be set through this property but not read back.
            /// </summary>
            public bool IsHidden { set {
                hidden = value;
            }}
            /// <summary>
            /// Reads straight from the scroller, so the count reflects the scroller's items rather
            /// than any list held on this class.
            /// </summary>
            public int ItemCount { get { return scroller.ItemCount; } }
            /// <summary>
            /// The skin is stored before ClearState runs, so ClearState can already use it.
            /// </summary>
            public DropdownList(GUISkin inSkin) { 
                skin = inSkin;
                ClearState();
            }
        }
    }
}
