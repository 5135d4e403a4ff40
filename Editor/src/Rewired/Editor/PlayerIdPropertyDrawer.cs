/*
 * Shows an integer field in the Unity inspector as a popup of player ids drawn from the type named
 * in the attribute. On the first draw it builds parallel label and value arrays, from an enum's
 * names and values or from a class's public static const int fields. Any setup failure is stored
 * in message, and every later draw then shows that text instead of a popup. The arrays are cached
 * on the drawer instance, so this setup runs at most once per instance.
 */
using UnityEngine;
using UnityEditor;
using System;
using System.Collections.Generic;
using System.Reflection;

namespace Rewired.Editor {
    [CustomPropertyDrawer(typeof(PlayerIdPropertyAttribute))]
    public class PlayerIdPropertyDrawer : PropertyDrawer {
        [NonSerialized]
        private GUIContent[] content;
        [NonSerialized]
        private int[] values;

        // Message if an error has occurred
        [NonSerialized]
        private string message;

        private bool error { get { return !String.IsNullOrEmpty(message); } }
        /// <summary>
        /// Setup is skipped once values is built or an error has been recorded.
        /// </summary>
        private bool processed { get { return error || values != null; } }

        public override void OnGUI(Rect position, SerializedProperty property, GUIContent label) {
            if(error) { EditorGUI.LabelField(position, label.text, message); return; }

            // Only deal with the first time drawing properties
            if(!processed) {
                if(property.propertyType != SerializedPropertyType.Integer) {
                    message = "Property must be an integer."; return;
                }

                // Get property attribute
                var attr = this.attribute as PlayerIdPropertyAttribute;
                if(attr.Type == null) {
                    message = "Type cannot be null."; return;
                }
                if(!attr.Type.IsEnum && !attr.Type.IsClass) {
                    message = "Type must be an enum or a class containing integer constants."; return;
                }

                // Setup for enums
                if(attr.Type.IsEnum) {
                    if(Enum.GetUnderlyingType(attr.Type) != typeof(int)) {
                        message = "Underlying enum type must be an integer."; return;
                    }

                    // The cast holds because the underlying type was checked to be int just above.
                    // GetValues and GetNames return entries in matching order, so content[i]
                    // labels values[i].
                    values = (int[])Enum.GetValues(attr.Type);

                    // GUIContent array for use with EditorGUI.IntPopup
                    string[] names = Enum.GetNames(attr.Type);
                    content = new GUIContent[names.Length];
                    for(int i = 0; i < names.Length; i++) {
                        content[i] = new GUIContent(names[i]);
                    }
                } else {
                    // Setup for classes

                    // Find all int constants within class
                    List<PlayerIdPropertyDrawer.ConstantEntry> entries;
                    // FlattenHierarchy also picks up public static constants declared on base
                    // classes.
                    FieldInfo[] fields = attr.Type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.FlattenHierarchy);
                    if(fields != null && fields.Length > 0) {
                        entries = new List<PlayerIdPropertyDrawer.ConstantEntry>();
                        for(int i = 0; i < fields.Length; i++) {
                            var field = fields[i];
                            // IsLiteral without IsInitOnly keeps const fields and excludes static
                            // readonly ones.
                            if(!field.IsLiteral || field.IsInitOnly || field.FieldType != typeof(int)) // only const ints
                                continue;

                            var name = field.Name;
                            var attrs = (Dev.PlayerIdFieldInfoAttribute[])field.GetCustomAttributes(typeof(Dev.PlayerIdFieldInfoAttribute), false);
                            if(attrs != null) {
                                for(int j = 0; j < attrs.Length; j++) {
                                    Dev.PlayerIdFieldInfoAttribute attrib = attrs[j];
                                    // If several attributes are present, the last one with a
                                    // non-empty friendlyName decides the label.
                                    if(!String.IsNullOrEmpty(attrib.friendlyName)) {
                                        name = attrib.friendlyName;
                                    }
                                }
                            }
                            // The field is static, so the object passed to GetValue is not used to
                            // read it.
                            var id = (int)field.GetValue(field);
                            // Negative constants are dropped, so the only negative entry is the -1
                            // "None" inserted below.
                            if(id < 0) continue;
                            entries.Add(new PlayerIdPropertyDrawer.ConstantEntry(name, id));
                        }
                    } else {
                        message = "No constants found in " + attr.Type.FullName + "."; return;
                    }
                    // This case covers a class whose public static fields include no non-negative
                    // const int, such as one with only string constants.
                    if(entries.Count == 0) {
                        message = "No integer constants found in " + attr.Type.FullName + ".";
                        return;
                    }

                    // For constants A = 0 and B = 2, the labels become None, A, B and the values
                    // become -1, 0, 2.
                    entries.Insert(0, new PlayerIdPropertyDrawer.ConstantEntry("None", -1));
                    this.content = ConstantEntry.ToLabels(entries);
                    this.values = ConstantEntry.ToValues(entries);
                }
            }

            // The type is rechecked on every draw. A failure here sets message, so later draws
            // show the error label.
            var type = (this.attribute as PlayerIdPropertyAttribute).Type;
            if(type == null) {
                message = "Type cannot be null."; return;
            }
            if(!type.IsEnum && !type.IsClass) {
                message = "Type " + type.FullName + " is not supported."; return;
            }

            // Draw the popup
            // value is the Id of the constant
            int value = EditorGUI.IntPopup(position, label, property.intValue, content, values);
            // Writing back only on a change avoids assigning the serialized property on every
            // repaint.
            if(value != property.intValue) property.intValue = value;
        }

        /// <summary>
        /// Holds one popup label and its id. The list of entries is split into the parallel arrays
        /// that IntPopup takes.
        /// </summary>
        private struct ConstantEntry {
            public string Name;
            public int Value;

            public ConstantEntry(string name, int value) {
                this.Name = name;
                this.Value = value;
            }

            public static GUIContent[] ToLabels(List<ConstantEntry> list) {
                // A null list gives null arrays, and an empty list gives empty arrays. Both
                // methods keep the list order, so labels and values stay index-aligned.
                if(list == null) return null;
                var ret = new GUIContent[list.Count];
                for(int i = 0; i < ret.Length; i++) {
                    ret[i] = new GUIContent(list[i].Name);
                }
                return ret;
            }

            public static int[] ToValues(List<ConstantEntry> list) {
                if(list == null) return null;
                var ret = new int[list.Count];
                for(int i = 0; i < ret.Length; i++) {
                    ret[i] = list[i].Value;
                }
                return ret;
            }
        }
    }
}
