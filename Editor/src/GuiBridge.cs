/*
 * Draws Unity editor fields that edit serialized values and reports whether a value was written,
 * plus a drag-and-drop zone and a list wrapper. Most editors come as overload groups working in
 * layers: overloads taking an Object and a property path read the stored value through
 * GetObjectValue and hand it on, overloads given a value draw an element and store the result with
 * SetObjectValue, and SerializedProperty overloads draw a layout control, compare the result with
 * the old value and call SetPropertyValue. Each overload whose drawing and writing appear here
 * returns true only when it wrote a value, and false on a null property or an unchanged control.
 */
using System;

using UnityEditor;
using UnityEngine;

using Object = UnityEngine.Object;

internal static partial class GuiBridge {

    /// <summary>
    /// Draws a full-width box and returns the dragged objects when a drop completes over it during
    /// this event, otherwise null. A non-null skin switches to a copied box style whose normal text
    /// color comes from the skin's "DropZone" style: its normal state under the pro skin, its
    /// on-normal state otherwise. Without a skin the plain DrawBox call is used.
    /// </summary>
    public static object[] DrawDropZone(string text, int height, int extraHeight = 0, GUISkin skin = null) {
        if (IsDifferentObject(skin, null)) {
            GUISkin currentSkin = GetCurrentGuiSkin();
            GUIStyle style = CopyStyle(GetBoxStyle(currentSkin));
            if (IsProSkin()) {
                SetTextColor(GetNormalState(style), GetTextColor(GetNormalState(FindSkinStyle(skin, "DropZone"))));
            } else {
                SetTextColor(GetNormalState(style), GetTextColor(GetOnNormalState(FindSkinStyle(skin, "DropZone"))));
            }
            DrawStyledBox(text, style, new GUILayoutOption[] { CreateHeightOption(height), CreateExpandWidthOption(true) });
        } else {
            DrawBox(text, new GUILayoutOption[] { CreateHeightOption(height), CreateExpandWidthOption(true) });
        }

        // The rect of the box just laid out is the drop target, so this must run straight after
        // the box is drawn.
        Rect rect = GetLastLayoutRect();
        // extraHeight grows the hit area downward without drawing anything. For example, a 40-high
        // box with extraHeight 20 accepts drops over 60 units, while zero or negative values leave
        // it as drawn.
        if (extraHeight > 0) {
            rect.height += extraHeight;
        }

        EventType eventType = Event.current.type;
        bool dropped = false;
        // Only drag events matter. DragUpdated shows the copy cursor so the user sees the drop is
        // allowed, and only DragPerform accepts the drag and marks it dropped.
        if (eventType == EventType.DragUpdated || eventType == EventType.DragPerform) {
            if (rect.Contains(Event.current.mousePosition)) {
                DragAndDrop.visualMode = DragAndDropVisualMode.Copy;
                if (eventType == EventType.DragPerform) {
                    DragAndDrop.AcceptDrag();
                    dropped = true;
                }
                // Consuming the event keeps other controls under the cursor from also handling
                // this drag.
                Event.current.Use();
            }
        }

        if (!dropped) {
            return null;
        }
        // Reached only on the DragPerform event inside the rect, so callers get the dragged
        // objects once per completed drop.
        return DragAndDrop.objectReferences;
    }

    /// <summary>
    /// Draws a selection list for an int stored at propertyPath and writes the chosen value back. A
    /// cleared selection writes -1.
    /// </summary>
    public static void DrawIndexedPopup(Object target, GUIContent label, int[] values, string[] names, int currentValue, OptionalValue<int> selection, string propertyPath, float minSize, string title, float maxSize) {
        ShowContentTooltip(label);
        AddSpace(4f);

        // Position of the stored value in values, or -1 when it is not listed; this becomes the
        // list's starting index.
        int index = Array.IndexOf(values, currentValue);
        // The selection state before drawing is kept so a change made by DrawList can be detected
        // afterwards.
        int previousItem = selection.CurrentItem;
        bool previousHasSelection = selection.HasSelection;

        // If the active selection no longer matches the stored value (for example after the value
        // changed elsewhere), the first option is set before drawing.
        if (selection.HasSelection && currentValue != selection.CurrentItem) {
            SetFirstOption(selection, true);
        }

        selection.DrawList(names.Length, values, names, title, false, minSize, maxSize, GetFirstOption(selection), index);

        // A change is either a different item or the selection being switched on or off. The write
        // happens only when the resulting value differs from the stored one. For example, stored
        // 20 with the user picking 30 writes 30 and sets the second option, while picking 20 again
        // writes nothing.
        if (previousItem != selection.CurrentItem || previousHasSelection != selection.HasSelection) {
            int newValue = selection.HasSelection ? selection.CurrentItem : -1;
            if (newValue != currentValue) {
                SetObjectValue(target, propertyPath, newValue);
                SetSecondOption(selection, true);
            }
        }

        AddSpace(5f);
    }

    public static bool IndexedPopupField(Object target, string propertyPath, PopupField2 popup, string[] names, int[] values) {
        int value = (int)GetObjectValue(target, propertyPath, SerializedPropertyType.Integer);
        return TryItemActionWithLists(target, value, propertyPath, popup, names, values);
    }

    public static bool IndexedPopupField(Object target, int value, string propertyPath, PopupField2 popup, string[] names, int[] values) {
        SetItemLists(popup, names, values);
        return TryItemAction(target, value, propertyPath, popup);
    }

    public static bool IndexedPopupField(Object target, string propertyPath, PopupField2 popup) {
        int value = (int)GetObjectValue(target, propertyPath, SerializedPropertyType.Integer);
        return TryItemAction(target, value, propertyPath, popup);
    }

    /// <summary>
    /// The first option is set before drawing. A false result from DrawPopupField means no change,
    /// so nothing is written; otherwise the popup's selected value is stored.
    /// </summary>
    public static bool IndexedPopupField(Object target, int value, string propertyPath, PopupField2 popup) {
        SetFirstOption(popup, true);
        if (!DrawPopupField(popup, value)) {
            return false;
        }
        SetObjectValue(target, propertyPath, GetSelectedValue(popup));
        return true;
    }

    public static bool IndexedPopupField(Object target, string propertyPath, GUIContent label, string[] names, int[] values) {
        int selectedValue = default(int);
        return DrawPopupWithValues(target, propertyPath, label, names, values, ref selectedValue);
    }

    public static bool IndexedPopupField(Object target, string propertyPath, GUIContent label, string[] names, int[] values, out int selectedValue) {
        // -1 is reported when the property cannot be found.
        selectedValue = -1;
        SerializedProperty property = FindProperty(target, propertyPath);
        if (property == null) {
            return false;
        }
        return DrawPopupProperty(property, label, names, values, ref selectedValue);
    }

    public static bool EnumPopupField(Object target, string propertyPath, GUIContent label, Type enumType) {
        int selectedValue = default(int);
        return DrawTypePopup(target, propertyPath, label, enumType, ref selectedValue);
    }

    public static bool EnumPopupField(Object target, string propertyPath, GUIContent label, Type enumType, out int selectedValue) {
        selectedValue = -1;
        SerializedProperty property = FindProperty(target, propertyPath);
        if (property == null) {
            return false;
        }
        return DrawTypePopupProperty(property, label, enumType, ref selectedValue);
    }

    public static bool EnumPopupField(SerializedProperty property, GUIContent label, Type enumType) {
        int selectedValue = default(int);
        return DrawTypePopupProperty(property, label, enumType, ref selectedValue);
    }

    /// <summary>
    /// Rejects any type not assignable to Enum with a logged message, then pairs the enum's names
    /// and values by position for the popup. selectedValue stays -1 in the rejected case.
    /// </summary>
    public static bool EnumPopupField(SerializedProperty property, GUIContent label, Type enumType, out int selectedValue) {
        selectedValue = -1;
        if (!IsAssignable(GetTypeFromHandle(typeof(Enum).TypeHandle), enumType)) {
            LogMessage("Must be an enum type!");
            return false;
        }
        string[] names = GetEnumNames(enumType);
        int[] values = (int[])GetEnumValues(enumType);
        return DrawPopupProperty(property, label, names, values, ref selectedValue);
    }

    public static bool IndexedPopupField(SerializedProperty property, GUIContent label, string[] names, int[] values) {
        int selectedValue = default(int);
        return DrawPopupProperty(property, label, names, values, ref selectedValue);
    }

    /// <summary>
    /// Shows the names as a toolbar and stores the matching entry of values. The property holds a
    /// value, not an index.
    /// </summary>
    public static bool IndexedPopupField(SerializedProperty property, GUIContent label, string[] names, int[] values, out int selectedValue) {
        selectedValue = (int)GetPropertyValue(property, SerializedPropertyType.Integer);
        // A stored value missing from values gives index -1, so no toolbar button starts selected.
        int index = Array.IndexOf(values, selectedValue);
        int newIndex = DrawIntToolbar(label, index, names);
        // An index outside values keeps the old value. For example, with values {1,5,9} and a
        // stored 5, clicking the third button writes 9, while -1 writes nothing. selectedValue
        // still reports the value read before drawing.
        int newValue = (newIndex >= 0 && newIndex < values.Length) ? values[newIndex] : selectedValue;
        if (newValue == selectedValue) {
            return false;
        }
        SetPropertyValue(property, newValue);
        return true;
    }

    public static bool IndexedPopupField(Object target, string propertyPath, GUIContent label, string[] names) {
        int selectedIndex = default(int);
        return DrawStringPopup(target, propertyPath, label, names, ref selectedIndex);
    }

    public static bool IndexedPopupField(Object target, string propertyPath, GUIContent label, string[] names, out int selectedIndex) {
        selectedIndex = -1;
        SerializedProperty property = FindProperty(target, propertyPath);
        if (property == null) {
            return false;
        }
        return DrawStringPopupProperty(property, label, names, ref selectedIndex);
    }

    public static bool IndexedPopupField(SerializedProperty property, GUIContent label, string[] names) {
        int selectedIndex = default(int);
        return DrawStringPopupProperty(property, label, names, ref selectedIndex);
    }

    /// <summary>
    /// Unlike the overload above, the property's integer is itself the toolbar index, and the new
    /// index is stored directly. selectedIndex reports the index read before drawing.
    /// </summary>
    public static bool IndexedPopupField(SerializedProperty property, GUIContent label, string[] names, out int selectedIndex) {
        selectedIndex = (int)GetPropertyValue(property, SerializedPropertyType.Integer);
        int newIndex = DrawIntToolbar(label, selectedIndex, names);
        if (newIndex != selectedIndex) {
            SetPropertyValue(property, newIndex);
            return true;
        }
        return false;
    }

    public static bool ToggleField(Object target, string propertyPath, ToggleElement element) {
        bool value = (bool)GetObjectValue(target, propertyPath, SerializedPropertyType.Boolean);
        return DrawBoolField(target, value, propertyPath, element);
    }

    public static bool ToggleField(Object target, bool value, string propertyPath, ToggleElement element) {
        SetFirstOption(element, true);
        if (!DrawBoolElement(element, ref value, 0f, null)) {
            return false;
        }
        SetObjectValue(target, propertyPath, value);
        return true;
    }

    /// <summary>
    /// With invert, the control shows the negation of the stored bool and flips the edited result
    /// back before storing. For example, stored true displays unchecked; checking it yields true,
    /// and false is written.
    /// </summary>
    public static bool ToggleField(Object target, bool value, string propertyPath, ToggleElement element, bool invert) {
        if (invert) {
            value = !value;
        }
        SetFirstOption(element, true);
        if (!DrawBoolElement(element, ref value, 0f, null)) {
            return false;
        }
        SetObjectValue(target, propertyPath, invert ? !value : value);
        return true;
    }

    public static bool ToggleField(Object target, string propertyPath, GUIContent label) {
        SerializedProperty property = FindProperty(target, propertyPath);
        if (property == null) {
            return false;
        }
        return DrawBoolPropertyField(property, label);
    }

    public static bool ToggleField(SerializedProperty property, GUIContent label) {
        bool value = default(bool);
        return DrawBoolPropertyOut(property, label, ref value);
    }

    /// <summary>
    /// value receives the drawn state even when unchanged, and false when the property is null.
    /// </summary>
    public static bool ToggleField(SerializedProperty property, GUIContent label, out bool value) {
        value = false;
        if (property == null) {
            return false;
        }
        bool oldValue = GetBoolValue(property);
        value = DrawLayoutToggle(label, oldValue);
        if (value == oldValue) {
            return false;
        }
        SetPropertyValue(property, value);
        return true;
    }

    public static bool IntField(Object target, int value, string propertyPath, MaskField element) {
        SetFirstOption(element, true);
        if (!DrawIntElement(element, ref value, 0f, null)) {
            return false;
        }
        SetObjectValue(target, propertyPath, value);
        return true;
    }

    public static bool TextField(Object target, string propertyPath, TextFieldElement element, bool sanitize = false, string[] existingNames = null, int ignoreIndex = -1) {
        string value = (string)GetObjectValue(target, propertyPath, SerializedPropertyType.String);
        return DrawStringField(target, value, propertyPath, element, sanitize, existingNames, ignoreIndex);
    }

    /// <summary>
    /// Sanitizing happens only after DrawStringElement reports a change, so the stored text can
    /// differ from what was typed. With existingNames, the text goes through ValidateName with
    /// ignoreIndex. Without existingNames, it is trimmed and null becomes an empty string.
    /// </summary>
    public static bool TextField(Object target, string value, string propertyPath, TextFieldElement element, bool sanitize = false, string[] existingNames = null, int ignoreIndex = -1) {
        SetFirstOption(element, true);
        if (!DrawStringElement(element, ref value)) {
            return false;
        }
        if (sanitize) {
            if (existingNames != null) {
                value = ValidateName(value, ignoreIndex, existingNames, false);
            } else {
                value = value != null ? TrimText(value) : string.Empty;
            }
        }
        SetObjectValue(target, propertyPath, value);
        return true;
    }

    public static bool TextField(Object target, string propertyPath, GUIContent label, bool sanitize = false, string[] existingNames = null, int ignoreIndex = -1) {
        SerializedProperty property = FindProperty(target, propertyPath);
        return DrawTextProperty(property, label, sanitize, existingNames, ignoreIndex);
    }

    /// <summary>
    /// Reads the string, draws a text field and stops early when IsNotEqual finds no change, so an
    /// untouched field is never sanitized or rewritten. Edited text is sanitized as in the
    /// value-based overload above before it is stored.
    /// </summary>
    public static bool TextField(SerializedProperty property, GUIContent label, bool sanitize = false, string[] existingNames = null, int ignoreIndex = -1) {
        string oldValue = (string)GetPropertyValue(property, SerializedPropertyType.String);
        string newValue = DrawLayoutText(label, oldValue);
        if (!IsNotEqual(newValue, oldValue)) {
            return false;
        }
        if (sanitize) {
            if (existingNames != null) {
                newValue = ValidateName(newValue, ignoreIndex, existingNames, false);
            } else {
                newValue = newValue != null ? TrimText(newValue) : string.Empty;
            }
        }
        SetPropertyValue(property, newValue);
        return true;
    }

    public static bool IntField(Object target, string propertyPath, IntField2 element) {
        int value = (int)GetObjectValue(target, propertyPath, SerializedPropertyType.Integer);
        return DrawIntFieldObject(target, value, propertyPath, element);
    }

    /// <summary>
    /// The element is drawn through DrawIntSliderElement after the first option is set, and the
    /// value is stored only when that call reports a change.
    /// </summary>
    public static bool IntField(Object target, int value, string propertyPath, IntField2 element) {
        SetFirstOption(element, true);
        if (!DrawIntSliderElement(element, ref value, 0f)) {
            return false;
        }
        SetObjectValue(target, propertyPath, value);
        return true;
    }

    public static bool IntField(Object target, string propertyPath, GUIContent label) {
        SerializedProperty property = FindProperty(target, propertyPath);
        return DrawIntPropertyField(property, label);
    }

    public static bool IntRangeField(Object target, string propertyPath, GUIContent label, int min, int max) {
        SerializedProperty property = FindProperty(target, propertyPath);
        if (property == null) {
            return false;
        }
        return DrawIntPropertyRange(property, label, min, max);
    }

    /// <summary>
    /// The drawn value is clamped into [min, max] before comparing. Typing 15 with a range of 0 to
    /// 10 stores 10. A stored value already outside the range, such as 15, is clamped and rewritten
    /// on the first draw even without any user edit.
    /// </summary>
    public static bool IntRangeField(SerializedProperty property, GUIContent label, int min, int max) {
        if (property == null) {
            return false;
        }
        int oldValue = GetIntValue(property);
        int newValue = Mathf.Clamp(DrawLayoutInt(label, oldValue), min, max);
        if (oldValue == newValue) {
            return false;
        }
        SetPropertyValue(property, newValue);
        return true;
    }

    /// <summary>
    /// Same as the range version but without clamping, so any int the field returns is stored.
    /// </summary>
    public static bool IntField(SerializedProperty property, GUIContent label) {
        if (property == null) {
            return false;
        }
        int oldValue = GetIntValue(property);
        int newValue = DrawLayoutInt(label, oldValue);
        if (oldValue == newValue) {
            return false;
        }
        SetPropertyValue(property, newValue);
        return true;
    }

    public static bool FloatField(Object target, string propertyPath, FloatBinder element) {
        float value = (float)GetObjectValue(target, propertyPath, SerializedPropertyType.Float);
        return DrawFloatSlider(target, value, propertyPath, element);
    }

    /// <summary>
    /// Sets the first option, draws through DrawFloatElement, and stores the value only when that
    /// call reports a change.
    /// </summary>
    public static bool FloatField(Object target, float value, string propertyPath, FloatBinder element) {
        SetFirstOption(element, true);
        if (DrawFloatElement(element, ref value, false, 0f)) {
            SetObjectValue(target, propertyPath, value);
            return true;
        }
        return false;
    }

    public static bool FloatRangeField(Object target, string propertyPath, GUIContent label, float min, float max) {
        SerializedProperty property = FindProperty(target, propertyPath);
        if (property == null) {
            return false;
        }
        return DrawFloatPropertyRange(property, label, min, max);
    }

    /// <summary>
    /// Clamps like the int range field. Change detection uses exact float equality, so any
    /// difference after clamping is written.
    /// </summary>
    public static bool FloatRangeField(SerializedProperty property, GUIContent label, float min, float max) {
        if (property == null) {
            return false;
        }
        float oldValue = GetFloatValue(property);
        float newValue = Mathf.Clamp(DrawLayoutFloat(label, oldValue), min, max);
        if (oldValue == newValue) {
            return false;
        }
        SetPropertyValue(property, newValue);
        return true;
    }

    public static bool Vector2Field(Object target, string propertyPath, GUIContent label) {
        SerializedProperty property = FindProperty(target, propertyPath);
        if (property == null) {
            return false;
        }
        return DrawVector2Property(property, label);
    }

    /// <summary>
    /// Unity's Vector2 inequality is approximate, so edits smaller than its tolerance count as
    /// unchanged and are not stored.
    /// </summary>
    public static bool Vector2Field(SerializedProperty property, GUIContent label) {
        if (property == null) {
            return false;
        }
        Vector2 oldValue = GetVector2Value(property);
        Vector2 newValue = DrawLayoutVector2(label, oldValue);
        if (!(oldValue != newValue)) {
            return false;
        }
        SetPropertyValue(property, newValue);
        return true;
    }

    public static bool ObjectField(Object target, string propertyPath, ObjectBinder element) {
        Object value = (Object)GetObjectValue(target, propertyPath, SerializedPropertyType.ObjectReference);
        return DrawObjectReferenceField(target, value, propertyPath, element);
    }

    public static bool ObjectField(Object target, Object value, string propertyPath, ObjectBinder element) {
        SetFirstOption(element, true);
        if (DrawObjectElement(element, ref value)) {
            SetObjectValue(target, propertyPath, value);
            return true;
        }
        return false;
    }

    public static bool ObjectField(Object target, string propertyPath, GUIContent label, Type objectType, bool allowSceneObjects) {
        SerializedProperty property = FindProperty(target, propertyPath);
        if (property == null) {
            return false;
        }
        return DrawObjectPropertyField(property, label, objectType, allowSceneObjects);
    }

    public static bool ObjectField(SerializedProperty property, GUIContent label, Type objectType, bool allowSceneObjects) {
        Object value = default(Object);
        return DrawObjectPropertyOut(property, label, objectType, allowSceneObjects, ref value);
    }

    /// <summary>
    /// value receives whatever the field returns, even when unchanged, and null when the property
    /// is null. IsDifferentObject decides whether a write is needed, so reselecting the same object
    /// returns false.
    /// </summary>
    public static bool ObjectField(SerializedProperty property, GUIContent label, Type objectType, bool allowSceneObjects, out Object value) {
        value = null;
        if (property == null) {
            return false;
        }
        Object oldValue = GetObjectReferenceValue(property);
        value = DrawLayoutObject(label, oldValue, objectType, allowSceneObjects);
        if (!IsDifferentObject(value, oldValue)) {
            return false;
        }
        SetPropertyValue(property, value);
        return true;
    }

    /// <summary>
    /// Resolves the list property relative to parent and draws it through DrawReorderableList.
    /// scrollPosition is passed by ref, so the caller must keep it between GUI calls to preserve
    /// scrolling. The height bounds and add/remove flags are passed through unchanged.
    /// </summary>
    public static void ListField(SerializedProperty parent, string relativePath, GUIContent label, string elementLabel, Action<SerializedProperty, int> drawElement, ref Vector2 scrollPosition, float minHeight = 200f, float maxHeight = 800f, bool allowAdd = true, bool allowRemove = true) {
        SerializedProperty property = FindRelativeProperty(parent, relativePath);
        DrawReorderableList(property, label, elementLabel, drawElement, ref scrollPosition, minHeight, maxHeight, allowAdd, allowRemove);
    }
}
