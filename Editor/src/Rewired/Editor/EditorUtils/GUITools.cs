/*
 * Editor GUI helpers that draw inspector controls bound to serialized data and write back only
 * what the user changed. One family takes an owner object and a property path, reads through
 * GetSerializedValue and writes through SetSerializedValue. The other takes a SerializedProperty
 * directly and uses GetPropertyValue, the typed getters and SetPropertyValue. Most convenience
 * overloads fill in or discard an out value, resolve the property and then defer to the fullest
 * overload of the same name. Each value-editing method returns true only when it wrote a new
 * value, so callers can react to edits. DropZone is separate: it draws a box and reports objects
 * dropped onto it.
 */
using UnityEditor;
using UnityEngine;
using System;

namespace Rewired.Editor.EditorUtils {

    [CustomObfuscation(rename = false)]
    [CustomClassObfuscation(renamePubIntMembers = false, renamePrivateMembers = true)]
    internal static partial class GUITools {
        /// <summary>
        /// Returns the dragged object references only on a drag-perform event that lands inside the
        /// box, and null on every other event. The box is laid out at the given height and
        /// stretched to the full width. The hit area can be taller than the drawn box: with height
        /// 40 and extraHeight 20, the box is 40 high but drops are accepted over 60.
        /// </summary>
        public static object[] DropZone(string title, int height, int extraHeight = 0, GUISkin skin = null) {
            // Setup
            bool acceptDrag = false;
            // With a skin supplied, the box style is recoloured from that skin's "DropZone" style.
            // The pro skin reads its normal state and the other skin reads its on-normal state.
            if(skin != null) {
                GUISkin gs = GetCurrentSkin();
                GUIStyle style = CloneStyle(GetBoxStyle(gs));
                if(!IsProSkin()) {
                    SetTextColor(GetNormalState(style), GetTextColor(GetOnNormalState(FindSkinStyle(skin, "DropZone"))));
                } else {
                    SetTextColor(GetNormalState(style), GetTextColor(GetNormalState(FindSkinStyle(skin, "DropZone"))));
                }
                DrawBoxWithStyle(title, style, new GUILayoutOption[] { CreateHeightOption(height), CreateExpandWidthOption(true) });
            } else {
                DrawBox(title, new GUILayoutOption[] { CreateHeightOption(height), CreateExpandWidthOption(true) });
            }
            // This must be read straight after the box is drawn, because the last layout rect
            // belongs to whatever element was laid out last.
            Rect drop_area = GetLastLayoutRect();
            if(extraHeight > 0) {
                drop_area.height += extraHeight;
            }
            // The type is cached because Event.current.Use() below turns the event into
            // EventType.Used. The DragPerform check after it therefore relies on this copy.
            EventType currentEventType = Event.current.type;

            // Evaluate
            switch(currentEventType) {

                // DragUpdated only sets the copy cursor while the pointer is over the box.
                // DragPerform also accepts the drag and marks the result to be returned.
                case EventType.DragUpdated:
                case EventType.DragPerform:

                    // Check if drag is inside box
                    if(drop_area.Contains(Event.current.mousePosition)) {
                        DragAndDrop.visualMode = DragAndDropVisualMode.Copy;
                        if(currentEventType == EventType.DragPerform) {
                            DragAndDrop.AcceptDrag();
                            acceptDrag = true;
                        }
                        // Consuming the event stops other controls from also handling the same
                        // drag over this area.
                        Event.current.Use();
                    }
                    break;
            }

            // acceptDrag is only set on DragPerform inside the area, so layout and repaint passes
            // always get null.
            if(acceptDrag) {
                return DragAndDrop.objectReferences;
            }
            return null;
        }

        /// <summary>
        /// values and names are parallel arrays, and value is the id currently stored at spPath.
        /// The listbox selection is recorded before drawing and compared afterwards. If the
        /// selection changed, the new id is the selected item, or -1 when the selection was
        /// cleared, and it is written only if it differs from value. Example: stored 5, user picks
        /// id 7, so 7 is written and the listbox is marked deferred.
        /// </summary>
        public static void DrawListBox_IdInt(UnityEngine.Object owner, GUIContent label, int[] values, string[] names, int value, SelectionList<int> listbox, string spPath, float colWidth, string emptyMessage, float height) {
            DrawHelpContent(label);
            AddSpace(4f);
            // ind is -1 when the stored id is not among values.
            int ind = Array.IndexOf(values, value);
            int cur = listbox.SelectedItem;
            bool show = listbox.HasSelection;
            // When the listbox holds a selection that no longer matches the stored value, it is
            // set to expanded before drawing.
            if(listbox.HasSelection && value != listbox.SelectedItem) {
                SetExpanded(listbox, true);
            }
            // The item count comes from names, so values needs an entry for each name.
            listbox.DrawItems(names.Length, values, names, emptyMessage, false, colWidth, height, GetExpanded(listbox), ind);
            if(cur != listbox.SelectedItem || show != listbox.HasSelection) {
                int newVal = ((listbox.HasSelection) ? listbox.SelectedItem : -1);
                if(newVal != value) {
                    SetSerializedValue(owner, spPath, newVal);
                    SetIsDeferred(listbox, true);
                }
            }
            AddSpace(5f);
        }

        // EnumPopup

        public static bool DrawEnumPopup(UnityEngine.Object owner, string spPath, ValuePopup control, string[] names, int[] values) {
            // The property at spPath is read as an integer and the result is cast to int, so it
            // must hold an integer value.
            int value = (int)GetSerializedValue(owner, spPath, SerializedPropertyType.Integer);
            return DrawEnumPopup(owner, value, spPath, control, names, values);
        }

        public static bool DrawEnumPopup(UnityEngine.Object owner, int value, string spPath, ValuePopup control, string[] names, int[] values) {
            // The choices are installed on the control before drawing, so the popup lists exactly
            // these names and values.
            SetEnumChoices(control, names, values);
            return DrawEnumPopup(owner, value, spPath, control);
        }

        public static bool DrawEnumPopup(UnityEngine.Object owner, string spPath, ValuePopup control) {
            int value = (int)GetSerializedValue(owner, spPath, SerializedPropertyType.Integer);
            return DrawEnumPopup(owner, value, spPath, control);
        }

        /// <summary>
        /// Returns true and writes the control's selected value only when DrawValuePopup reports a
        /// change for the current value.
        /// </summary>
        public static bool DrawEnumPopup(UnityEngine.Object owner, int value, string spPath, ValuePopup control) {
            // The control is set to expanded before every draw. The selected value is written back
            // only when DrawValuePopup returns true.
            SetExpanded(control, true);
            if(DrawValuePopup(control, value)) {
                SetSerializedValue(owner, spPath, GetSelectedValue(control));
                return true;
            }
            return false;
        }

        public static bool DrawEnumPopup(UnityEngine.Object owner, string spPath, GUIContent label, string[] names, int[] values) {
            int selIndex = 0;
            return DrawEnumPopup(owner, spPath, label, names, values, out selIndex);
        }

        /// <summary>
        /// value stays -1 and nothing is drawn when the property cannot be resolved from owner and
        /// spPath.
        /// </summary>
        public static bool DrawEnumPopup(UnityEngine.Object owner, string spPath, GUIContent label, string[] names, int[] values, out int value) {
            value = -1;
            SerializedProperty sp = GetSerializedProperty(owner, spPath);
            if(sp == null) return false;
            return DrawEnumPopup(sp, label, names, values, out value);
        }

        public static bool DrawEnumPopup(UnityEngine.Object owner, string spPath, GUIContent label, System.Type type) {
            int selIndex = 0;
            return DrawEnumPopup(owner, spPath, label, type, out selIndex);
        }

        public static bool DrawEnumPopup(UnityEngine.Object owner, string spPath, GUIContent label, System.Type type, out int value) {
            value = -1;
            SerializedProperty sp = GetSerializedProperty(owner, spPath);
            if(sp == null) return false;
            return DrawEnumPopup(sp, label, type, out value);
        }

        public static bool DrawEnumPopup(SerializedProperty sp, GUIContent label, System.Type type) {
            int selIndex = 0;
            return DrawEnumPopup(sp, label, type, out selIndex);
        }

        /// <summary>
        /// Builds the name and value lists from an enum type and then uses the name/value overload.
        /// A non-enum type logs a message and returns false with value -1.
        /// </summary>
        public static bool DrawEnumPopup(SerializedProperty sp, GUIContent label, System.Type type, out int value) {
            value = -1;
            // Check type
            if(!typeof(Enum).IsAssignableFrom(type)) {
                LogMessage("Must be an enum type!");
                return false;
            }
            string[] names = GetEnumNames(type);
            // The value array returned for the enum must be castable to int[] for this cast to
            // succeed.
            int[] values = (int[])(object)(GetEnumValues(type));
            return DrawEnumPopup(sp, label, names, values, out value);
        }
        
        public static bool DrawEnumPopup(SerializedProperty sp, GUIContent label, string[] names, int[] values) {
            int selIndex = 0;
            return DrawEnumPopup(sp, label, names, values, out selIndex);
        }

        /// <summary>
        /// value is the stored integer, returned through out whether or not it changes. The stored
        /// value is mapped to a popup index, and the chosen index is mapped back to a value.
        /// Example: values {0,2,4} with stored 2 gives index 1. Picking index 2 writes 4 and
        /// returns true.
        /// </summary>
        public static bool DrawEnumPopup(SerializedProperty sp, GUIContent label, string[] names, int[] values, out int value) {
            value = (int)GetPropertyValue(sp, SerializedPropertyType.Integer);

            // Find the selected name
            int selIndex = Array.IndexOf(values, value);

            int selected = DrawPopupIndex(label, selIndex, names);

            // An out-of-range index, such as -1 when the stored value is not in values, keeps the
            // stored value, so nothing is written.
            int newValue;
            if(selected >= 0 && selected < values.Length) {
                newValue = values[selected];
            } else {
                newValue = value;
            }

            if(newValue != value) {
                SetPropertyValue(sp, newValue);
                return true;
            }
            return false;
        }

        /// <summary>
        /// This overload writes nothing to serialized data. It only reports whether the popup
        /// changed, starting from the control's own selected value.
        /// </summary>
        public static bool DrawEnumPopup(ValuePopup control, string[] names, int[] values) {
            SetEnumChoices(control, names, values);
            
            if(DrawValuePopup(control, GetSelectedValue(control))) {
                return true;
            }
            return false;
        }

        // Popup

        public static bool DrawPopup(UnityEngine.Object owner, string spPath, GUIContent label, string[] names) {
            int index = 0;
            return DrawPopup(owner, spPath, label, names, out index);
        }

        public static bool DrawPopup(UnityEngine.Object owner, string spPath, GUIContent label, string[] names, out int index) {
            index = -1;
            SerializedProperty sp = GetSerializedProperty(owner, spPath);
            if(sp == null) return false;
            return DrawPopup(sp, label, names, out index);
        }

        public static bool DrawPopup(SerializedProperty sp, GUIContent label, string[] names) {
            int index = 0;
            return DrawPopup(sp, label, names, out index);
        }

        /// <summary>
        /// The stored integer is used directly as the popup index, with no value mapping. Any
        /// different index the popup returns is written as-is.
        /// </summary>
        public static bool DrawPopup(SerializedProperty sp, GUIContent label, string[] names, out int index) {
            index = (int)GetPropertyValue(sp, SerializedPropertyType.Integer);
            int selected = DrawPopupIndex(label, index, names);
            if(selected != index) {
                SetPropertyValue(sp, selected);
                return true;
            }
            return false;
        }

        // Toggle

        public static bool DrawToggle(UnityEngine.Object owner, string spPath, LabeledToggleControl control) {
            bool value = (bool)GetSerializedValue(owner, spPath, SerializedPropertyType.Boolean);
            return DrawToggle(owner, value, spPath, control);
        }

        /// <summary>
        /// value is passed by ref, so the toggled state drawn by the control is the one written
        /// when it reports a change.
        /// </summary>
        public static bool DrawToggle(UnityEngine.Object owner, bool value, string spPath, LabeledToggleControl control) {
            SetExpanded(control, true);
            if(DrawToggleWithValue(control, ref value, 0f, null)) {
                SetSerializedValue(owner, spPath, value);
                return true;
            }
            return false;
        }

        /// <summary>
        /// With invert, the control shows the negation of the stored bool and the write negates it
        /// back. Example: stored true shows unchecked. Checking it yields true, which writes false.
        /// </summary>
        public static bool DrawToggle(UnityEngine.Object owner, bool value, string spPath, LabeledToggleControl control, bool invert) {
            if(invert) {
                value = !value;
            }
            SetExpanded(control, true);
            if(DrawToggleWithValue(control, ref value, 0f, null)) {
                SetSerializedValue(owner, spPath, (invert ? !value : value));
                return true;
            }
            return false;
        }

        public static bool DrawToggle(UnityEngine.Object owner, string spPath, GUIContent label) {
            SerializedProperty sp = GetSerializedProperty(owner, spPath);
            if(sp == null) return false;
            return DrawToggle(sp, label);
        }

        public static bool DrawToggle(SerializedProperty sp, GUIContent label) {
            bool oldValue = false;
            return DrawToggle(sp, label, out oldValue);
        }

        /// <summary>
        /// value and the return stay false when sp is null. Otherwise value is the drawn state even
        /// when nothing is written.
        /// </summary>
        public static bool DrawToggle(SerializedProperty sp, GUIContent label, out bool value) {
            bool oldValue = false;
            value = false;
            if(sp == null) return false;
            oldValue = GetBoolValue(sp);
            value = DrawToggleSimple(label, oldValue);
            if(value != oldValue) {
                SetPropertyValue(sp, value);
                return true;
            }
            return false;
        }

        // ToggleFlags

        public static bool DrawToggleFlags(UnityEngine.Object owner, int value, string spPath, MaskField2 control) {
            SetExpanded(control, true);
            int newValue = value;
            if(DrawMaskField(control, ref newValue, 0f, null)) {
                SetSerializedValue(owner, spPath, newValue);
                return true;
            }
            return false;
        }

        // TextField

        public static bool DrawTextField(UnityEngine.Object owner, string spPath, LabeledTextControl control, bool verifyName = false, string[] names = null, int thisIndex = -1) {
            string value = (string)GetSerializedValue(owner, spPath, SerializedPropertyType.String);
            return DrawTextField(owner, value, spPath, control, verifyName, names, thisIndex);
        }

        /// <summary>
        /// When verifyName is set and names is given, the entered text goes through ValidateName
        /// with thisIndex before it is saved. Without names, the text is trimmed and null becomes
        /// an empty string.
        /// </summary>
        public static bool DrawTextField(UnityEngine.Object owner, string value, string spPath, LabeledTextControl control, bool verifyName = false, string[] names = null, int thisIndex = -1) {
            SetExpanded(control, true);
            if(DrawTextFieldValue(control, ref value)) {
                if(verifyName) {
                    if(names != null) {
                        value = ValidateName(value, thisIndex, names, false);
                    } else {
                        value = value != null ? TrimText(value) : string.Empty;
                    }
                }
                SetSerializedValue(owner, spPath, value);
                return true;
            }
            return false;
        }

        /// <summary>
        /// The sanitizer is optional. When present, its result, not the raw text, is what gets
        /// written.
        /// </summary>
        public static bool DrawTextField(UnityEngine.Object owner, string value, string spPath, LabeledTextControl control, Func<string, string> sanitizeValueDelegate) {
            SetExpanded(control, true);
            if(DrawTextFieldValue(control, ref value)) {
                if(sanitizeValueDelegate != null) {
                    value = sanitizeValueDelegate(value);
                }
                SetSerializedValue(owner, spPath, value);
                return true;
            }
            return false;
        }

        /// <summary>
        /// This overload has no null check of its own and passes the resolved property straight to
        /// the SerializedProperty overload.
        /// </summary>
        public static bool DrawTextField(UnityEngine.Object owner, string spPath, GUIContent label, bool verifyName = false, string[] names = null, int thisIndex = -1) {
            SerializedProperty sp = GetSerializedProperty(owner, spPath);
            return DrawTextField(sp, label, verifyName, names, thisIndex);
        }

        public static bool DrawTextField(SerializedProperty sp, GUIContent label, bool verifyName = false, string[] names = null, int thisIndex = -1) {
            string value = (string)GetPropertyValue(sp, SerializedPropertyType.String);
            string newValue = DrawTextInput(label, value);
            // The name checks and the write happen only when IsDifferent reports that the entered
            // text differs from the stored string.
            if(IsDifferent(newValue, value)) {
                if(verifyName) {
                    if(names != null) {
                        newValue = ValidateName(newValue, thisIndex, names, false);
                    } else {
                        newValue = newValue != null ? TrimText(newValue) : string.Empty;
                    }
                }
                SetPropertyValue(sp, newValue);
                return true;
            }
            return false;
        }

        // IntField

        public static bool DrawIntField(UnityEngine.Object owner, string spPath, IntSliderField control) {
            // The property at spPath must hold an integer, which is passed on as the slider's
            // starting value.
            int value = (int)GetSerializedValue(owner, spPath, SerializedPropertyType.Integer);
            return DrawIntField(owner, value, spPath, control);
        }

        public static bool DrawIntField(UnityEngine.Object owner, int value, string spPath, IntSliderField control) {
            SetExpanded(control, true);
            if(DrawIntFieldValue(control, ref value, 0f)) {
                SetSerializedValue(owner, spPath, value);
                return true;
            }
            return false;
        }

        public static bool DrawIntField(UnityEngine.Object owner, string spPath, GUIContent label) {
            SerializedProperty sp = GetSerializedProperty(owner, spPath);
            return DrawIntField(sp, label);
        }

        /// <summary>
        /// Returns false without drawing when the property cannot be resolved.
        /// </summary>
        public static bool DrawIntField(UnityEngine.Object owner, string spPath, GUIContent label, int min, int max) {
            SerializedProperty sp = GetSerializedProperty(owner, spPath);
            if(sp == null) return false;
            return DrawIntField(sp, label, min, max);
        }

        /// <summary>
        /// The drawn value is clamped before comparison. With min 0 and max 10, typing 15 stores
        /// 10. A stored 20 that is left untouched also clamps to 10, differs from 20 and is
        /// written. Out-of-range stored values are therefore pulled into range on the first draw.
        /// </summary>
        public static bool DrawIntField(SerializedProperty sp, GUIContent label, int min, int max) {
            if(sp == null) return false;
            int oldValue = GetIntValue(sp);
            int newValue = ClampInt(DrawIntFieldSimple(label, oldValue), min, max);
            if(oldValue != newValue) {
                SetPropertyValue(sp, newValue);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Unclamped variant: any integer the field returns is written when it differs from the
        /// stored one.
        /// </summary>
        public static bool DrawIntField(SerializedProperty sp, GUIContent label) {
            int oldValue;
            int newValue;
            if(sp == null) return false;
            oldValue = GetIntValue(sp);
            newValue = DrawIntFieldSimple(label, oldValue);
            if(oldValue != newValue) {
                SetPropertyValue(sp, newValue);
                return true;
            }
            return false;
        }

        // FloatField

        public static bool DrawFloatField(UnityEngine.Object owner, string spPath, FloatSliderField control) {
            float value = (float)GetSerializedValue(owner, spPath, SerializedPropertyType.Float);
            return DrawFloatField(owner, value, spPath, control);
        }

        /// <summary>
        /// The slider control edits value by ref, and the result is written only when the control
        /// reports a change.
        /// </summary>
        public static bool DrawFloatField(UnityEngine.Object owner, float value, string spPath, FloatSliderField control) {
            SetExpanded(control, true);
            if(DrawFloatFieldValue(control, ref value, false, 0f)) {
                SetSerializedValue(owner, spPath, value);
                return true;
            }
            return false;
        }

        public static bool DrawFloatField(UnityEngine.Object owner, string spPath, GUIContent label, float min, float max) {
            SerializedProperty sp = GetSerializedProperty(owner, spPath);
            if(sp == null) return false;
            return DrawFloatField(sp, label, min, max);
        }

        /// <summary>
        /// Clamps as the integer version does, so a stored value outside [min, max] is rewritten on
        /// the first draw. The comparison is exact float inequality.
        /// </summary>
        public static bool DrawFloatField(SerializedProperty sp, GUIContent label, float min, float max) {
            if(sp == null) return false;
            float oldValue = GetFloatValue(sp);
            float newValue = ClampFloat(DrawFloatFieldSimple(label, oldValue), min, max);
            if(oldValue != newValue) {
                SetPropertyValue(sp, newValue);
                return true;
            }
            return false;
        }

        // Vector2Field

        public static bool DrawVector2Field(UnityEngine.Object owner, string spPath, GUIContent label) {
            SerializedProperty sp = GetSerializedProperty(owner, spPath);
            if(sp == null) return false;
            return DrawVector2Field(sp, label);
        }

        /// <summary>
        /// Unity's Vector2 inequality is approximate, so edits smaller than its tolerance are not
        /// written and the method returns false.
        /// </summary>
        public static bool DrawVector2Field(SerializedProperty sp, GUIContent label) {
            if(sp == null) return false;
            Vector2 oldValue = GetVector2Value(sp);
            Vector2 newValue = DrawVector2FieldSimple(label, oldValue);
            if(oldValue != newValue) {
                SetPropertyValue(sp, newValue);
                return true;
            }
            return false;
        }

        // ObjectField

        public static bool DrawObjectField(UnityEngine.Object owner, string spPath, ObjectField2 control) {
            // The value read at spPath is cast to UnityEngine.Object, so the property must be an
            // object reference.
            UnityEngine.Object obj = (UnityEngine.Object)(GetSerializedValue(owner, spPath, SerializedPropertyType.ObjectReference));
            return DrawObjectField(owner, obj, spPath, control);
        }

        public static bool DrawObjectField(UnityEngine.Object owner, UnityEngine.Object value, string spPath, ObjectField2 control) {
            SetExpanded(control, true);
            if(DrawObjectFieldValue(control, ref value)) {
                SetSerializedValue(owner, spPath, value);
                return true;
            }
            return false;
        }

        public static bool DrawObjectField(UnityEngine.Object owner, string spPath, GUIContent label, System.Type type, bool allowSceneObjects) {
            SerializedProperty sp = GetSerializedProperty(owner, spPath);
            if(sp == null) return false;
            return DrawObjectField(sp, label, type, allowSceneObjects);
        }

        public static bool DrawObjectField(SerializedProperty sp, GUIContent label, System.Type type, bool allowSceneObjects) {
            UnityEngine.Object value = null;
            return DrawObjectField(sp, label, type, allowSceneObjects, out value);
        }

        /// <summary>
        /// type limits which objects the field accepts, and allowSceneObjects controls whether
        /// scene instances may be assigned. value is null when sp is null, and otherwise it is the
        /// object shown in the field.
        /// </summary>
        public static bool DrawObjectField(SerializedProperty sp, GUIContent label, System.Type type, bool allowSceneObjects, out UnityEngine.Object value) {
            value = null;
            if(sp == null) return false;
            UnityEngine.Object oldValue = GetObjectValue(sp);
            value = DrawObjectFieldSimple(label, oldValue, type, allowSceneObjects);
            // This uses UnityEngine.Object inequality, which Unity overloads, so a destroyed
            // object compares equal to null.
            if(value != oldValue) {
                SetPropertyValue(sp, value);
                return true;
            }
            return false;
        }

        // Array Stack

        public static void DrawArrayStack(SerializedProperty baseSP, string relativeArraySPPath, GUIContent label, string itemName, System.Action<SerializedProperty, int> entryDrawDelegate, ref Vector2 scrollViewPos, float minHeight = 200f, float maxHeight = 800f, bool showNamesOnButtonRow = true, bool showIndex = true) {
            SerializedProperty sp = GetRelativeProperty(baseSP, relativeArraySPPath);
            DrawArrayStackPanel(sp, label, itemName, entryDrawDelegate, ref scrollViewPos, minHeight, maxHeight, showNamesOnButtonRow, showIndex);
        }
    }
}
