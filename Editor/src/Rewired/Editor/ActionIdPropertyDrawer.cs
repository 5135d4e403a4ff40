/*
 * Shows an integer serialized field in the Unity inspector as a popup of named action ids, taken
 * from the type given in the ActionIdPropertyAttribute. On the first OnGUI call, Process checks
 * the property and that type. It then builds parallel label and value arrays from either an enum's
 * names and values or a class's public static int constants, and later calls reuse these arrays.
 * Any failure stores an error message, after which OnGUI draws that message instead of the popup.
 * DoGUI hands the current int to IntPopup and writes back only a changed selection.
 */
using UnityEditor;
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Reflection;
using Rewired.Dev;

namespace Rewired.Editor {

    [CustomPropertyDrawer(typeof(ActionIdPropertyAttribute))]
    public class ActionIdPropertyDrawer : PropertyDrawer {
        /// <summary>
        /// Index i of items is the label for index i of itemValues; both are cached per drawer
        /// instance and are not saved with the asset.
        /// </summary>
        [NonSerialized]
        private GUIContent[] items;
        [NonSerialized]
        private int[] itemValues;
        [NonSerialized]
        private string errorMessage;

        private bool error { get { return !string.IsNullOrEmpty(errorMessage); } }
        /// <summary>
        /// Every Process path either sets errorMessage or fills itemValues, so Process runs at most
        /// once per drawer.
        /// </summary>
        private bool processed { get { return error || itemValues != null; } }

        public override void OnGUI(Rect position, SerializedProperty property, GUIContent label) {
            if (error) EditorGUI.LabelField(position, label.text, errorMessage);
            else {
                if (!processed) Process(property);
                // Checked again because the Process call just above may have set an error.
                if (!error) DoGUI(ref position, property, label);
            }
        }

        private void Process(SerializedProperty property) {
            if (property.propertyType != SerializedPropertyType.Integer) {
                errorMessage = "Property must be an integer.";
                return;
            }

            // Get the type attribute
            var propertyAttribute = attribute as ActionIdPropertyAttribute;
            Type type = (propertyAttribute != null) ? propertyAttribute.Type : null;
            if (type == null) {
                errorMessage = "Type cannot be null.";
                return;
            }

            if (!type.IsEnum && !type.IsClass) {
                errorMessage = "Type must be an enum or a class containing integer constants.";
                return;
            }

            if (type.IsEnum) ProcessAsEnum(type);
            else ProcessAsClass(type);
        }

        private void DoGUI(ref Rect position, SerializedProperty property, GUIContent label) {
            var propertyAttribute = attribute as ActionIdPropertyAttribute;
            Type type = (propertyAttribute != null) ? propertyAttribute.Type : null;
            if (type == null) {
                errorMessage = "Type cannot be null.";
                return;
            }

            if (!type.IsEnum && !type.IsClass) {
                errorMessage = "Type " + type.FullName + " is not supported.";
                return;
            }

            // If the stored int matches none of itemValues, IntPopup shows no selection until the
            // user picks an entry.
            int value = EditorGUI.IntPopup(position, label, property.intValue, items, itemValues);
            // Assigning only on a real change avoids writing to the property on every repaint.
            if (value != property.intValue) property.intValue = value;
        }

        private void ProcessAsClass(Type type) {
            var fields = type.GetFields(BindingFlags.Public | BindingFlags.Static | BindingFlags.FlattenHierarchy);
            if (fields == null || fields.Length == 0) {
                errorMessage = "No constants found in " + type.FullName + ".";
                return;
            }

            List<NameValuePair> nameValues = new List<NameValuePair>();

            for (int i = 0; i < fields.Length; i++) {
                var field = fields[i];
                // A const field is literal and not init-only, so static readonly fields are
                // skipped.
                if (!field.IsLiteral || field.IsInitOnly) continue; // skip non constants
                if (field.FieldType != typeof(int)) continue; // only allow int constants
                string name = field.Name;
                // Unity popups treat "/" as a submenu separator; friendlyName "Jump" with
                // categoryName "Moves" shows as the entry Jump under a Moves submenu.
                var friendlyNameAttributes = (ActionIdFieldInfoAttribute[])field.GetCustomAttributes(typeof(ActionIdFieldInfoAttribute), false);
                if (friendlyNameAttributes != null) {
                    for (int k = 0; k < friendlyNameAttributes.Length; k++) {
                        var friendlyNameAttribute = friendlyNameAttributes[k];
                        if (!string.IsNullOrEmpty(friendlyNameAttribute.friendlyName)) name = friendlyNameAttribute.friendlyName;
                        if (!string.IsNullOrEmpty(friendlyNameAttribute.categoryName)) name = friendlyNameAttribute.categoryName + "/" + name;
                    }
                }
                // The argument is ignored for a static field; the value read is the constant
                // itself.
                int actionId = (int)field.GetValue(field);
                // Negative constants are dropped, which keeps -1 free for the "None" entry added
                // below.
                if (actionId < 0) continue;
                nameValues.Add(new NameValuePair(name, actionId));
            }

            if (nameValues.Count == 0) { // no values - don't show popup
                errorMessage = "No integer constants found in " + type.FullName + ".";
                return;
            }

            // Sorting by display name puts entries that share a category prefix next to each
            // other.
            nameValues.Sort((a, b) => string.Compare(a.Name, b.Name));

            // Inserted after the sort so that "None" (-1) always stays first.
            nameValues.Insert(0, new NameValuePair("None", -1));

            items = NameValuePair.ToGUIContents(nameValues);
            itemValues = NameValuePair.ToIntArray(nameValues);
        }

        private void ProcessAsEnum(Type type) {
            Type underlyingType = Enum.GetUnderlyingType(type);
            if (underlyingType != typeof(int)) {
                errorMessage = "Underlying enum type must be an integer.";
                return;
            }
            // The enum path keeps the enum's own order and adds no "None" entry. GetValues and
            // GetNames return matching orders, so index i pairs a name with its value.
            var actionIds = (int[])(Enum.GetValues(type));
            var actionNames = Enum.GetNames(type);
            var items = new GUIContent[actionNames.Length];
            for (int i = 0; i < actionNames.Length; i++) {
                items[i] = new GUIContent(actionNames[i]);
            }
            this.itemValues = actionIds;
            this.items = items;
        }

        private struct NameValuePair {
            public string Name;
            public int Value;

            public NameValuePair(string name, int value) {
                Name = name;
                Value = value;
            }

            /// <summary>
            /// The output keeps the list's order, so it stays index-aligned with ToIntArray's
            /// output for the same list.
            /// </summary>
            public static GUIContent[] ToGUIContents(List<NameValuePair> list) {
                if (list == null) return null;
                GUIContent[] contents = new GUIContent[list.Count];
                for (int i = 0; i < contents.Length; i++) {
                    contents[i] = new GUIContent(list[i].Name);
                }
                return contents;
            }

            public static int[] ToIntArray(List<NameValuePair> list) {
                if (list == null) return null;
                int[] values = new int[list.Count];
                for (int i = 0; i < values.Length; i++) {
                    values[i] = list[i].Value;
                }
                return values;
            }
        }
    }
}
