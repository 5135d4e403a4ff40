// Stand-in for the Unity Editor API: editor IMGUI controls (EditorGUI, EditorGUILayout, EditorStyles,
// EditorGUIUtility). A control returns the value passed in unless scripted input targets it
// (UnityEngine.StandInInput) and writes one screen line; property fields use a property drawer when
// one is registered for the field, else the control of the property's type.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace UnityEditor {

    public enum MessageType { None, Info, Warning, Error }

    public enum MouseCursor { Arrow, SlideArrow }

    public enum EditorSkin { Game, Inspector, Scene }

    public static partial class EditorStyles {
        private static GUIStyle Style(string name) { return GUI.skin.FindStyle(name); }

        public static GUIStyle label { get { return Style("label"); } }
        public static GUIStyle textField { get { return Style("textfield"); } }
        public static GUIStyle toggle { get { return Style("toggle"); } }
        public static GUIStyle popup { get { return Style("popup"); } }
        public static GUIStyle objectField { get { return Style("objectfield"); } }
        public static GUIStyle colorField { get { return Style("colorfield"); } }
    }

    public static partial class EditorGUIUtility {
        /// <summary>
        /// Always false in this stub; in Unity it is true when the editor uses its dark (Pro) skin.
        /// </summary>
        public static bool isProSkin { get { return false; } }
        public static float labelWidth { get; set; } = 150f;

        /// <summary>
        /// Every EditorSkin value gives the current GUI.skin in this stub; Unity returns a separate
        /// built-in skin for Game, Inspector and Scene.
        /// </summary>
        public static GUISkin GetBuiltinSkin(EditorSkin skin) { return GUI.skin; }

        public static void LookLikeControls() { labelWidth = 150f; }
        /// <summary>
        /// fieldWidth is ignored in this stub, unlike Unity, where this overload also sets the
        /// field width.
        /// </summary>
        public static void LookLikeControls(float labelWidth, float fieldWidth) { EditorGUIUtility.labelWidth = labelWidth; }

        /// <summary>
        /// Does nothing in this stub; in Unity it shows the given cursor while the mouse is over
        /// position.
        /// </summary>
        public static void AddCursorRect(Rect position, MouseCursor mouse) {}
    }

    public static partial class EditorGUI {
        private static readonly Stack<bool> changeChecks = new Stack<bool>();

        public static int indentLevel { get; set; }

        public static void BeginChangeCheck() {
            changeChecks.Push(GUI.changed);
            GUI.changed = false;
        }

        /// <summary>True when a control inside the check changed in this pass.</summary>
        public static bool EndChangeCheck() {
            bool changed = GUI.changed;
            GUI.changed = (changeChecks.Count > 0 && changeChecks.Pop()) || changed;
            return changed;
        }

        public static GUIContent BeginProperty(Rect totalPosition, GUIContent label, SerializedProperty property) { return label; }
        public static void EndProperty() {}

        public static void LabelField(Rect position, GUIContent label) { GUI.Label(position, label); }
        public static void LabelField(Rect position, string label, string label2) { StandInInput.Write(StandInInput.Norm(label) + ": " + label2); }
        public static void LabelField(Rect position, GUIContent label, GUIContent label2, GUIStyle style) { LabelField(position, label.text, label2.text); }

        public static void HelpBox(Rect position, string message, MessageType type) { StandInInput.Write("[" + type + "] " + message); }

        public static bool Toggle(Rect position, bool value) { return StandInInput.Toggle(position, GUIContent.none, value, "Toggle"); }
        /// <summary>
        /// The style is ignored here and in the other styled overloads of this stub (Popup,
        /// LabelField, BeginHorizontal, BeginVertical); Unity draws the control with it.
        /// </summary>
        public static bool Toggle(Rect position, bool value, GUIStyle style) { return StandInInput.Toggle(position, GUIContent.none, value, "Toggle"); }
        public static bool Toggle(Rect position, GUIContent label, bool value) { return StandInInput.Toggle(position, label, value, "Toggle"); }

        public static bool Foldout(Rect position, bool foldout, GUIContent content, bool toggleOnLabelClick) { return StandInInput.Toggle(position, content, foldout, "Foldout"); }

        public static string TextField(Rect position, string text, GUIStyle style) { return StandInInput.TextField(GUIContent.none, text); }

        public static int IntField(Rect position, int value, GUIStyle style) { return StandInInput.IntField(GUIContent.none, value); }
        public static int IntField(Rect position, GUIContent label, int value) { return StandInInput.IntField(label, value); }

        public static float FloatField(Rect position, float value, GUIStyle style) { return StandInInput.FloatField(GUIContent.none, value); }
        public static float FloatField(Rect position, GUIContent label, float value) { return StandInInput.FloatField(label, value); }

        public static Vector2 Vector2Field(Rect position, string label, Vector2 value) {
            return new Vector2(StandInInput.FloatField(new GUIContent(label + " X"), value.x), StandInInput.FloatField(new GUIContent(label + " Y"), value.y));
        }

        public static Vector3 Vector3Field(Rect position, string label, Vector3 value) {
            return new Vector3(StandInInput.FloatField(new GUIContent(label + " X"), value.x), StandInInput.FloatField(new GUIContent(label + " Y"), value.y), StandInInput.FloatField(new GUIContent(label + " Z"), value.z));
        }

        /// <summary>A colour shows as its components; typing "r,g,b,a" sets it.</summary>
        public static Color ColorField(Rect position, Color value) { return ColorField(GUIContent.none, value); }

        internal static Color ColorField(GUIContent label, Color value) {
            label = StandInInput.Label(label);
            string shown = string.Join(",", new[] { value.r, value.g, value.b, value.a }.Select(f => f.ToString(System.Globalization.CultureInfo.InvariantCulture)));
            string typed = StandInInput.TextField(label.text.Length > 0 ? label : new GUIContent("Color"), shown);
            if(typed == shown) return value;
            float[] c = Array.ConvertAll(typed.Split(','), s => float.Parse(s, System.Globalization.CultureInfo.InvariantCulture));
            return new Color(c[0], c[1], c[2], c.Length > 3 ? c[3] : 1f);
        }

        public static UnityEngine.Object ObjectField(Rect position, UnityEngine.Object obj, Type objType, bool allowSceneObjects) { return ObjectField(position, GUIContent.none, obj, objType, allowSceneObjects); }

        /// <summary>Shows the object's name; Choose(label, asset path or scene object name) assigns another object of the
        /// field's type (a scene object's component of that type), "None" clears it; an object without one is refused.</summary>
        public static UnityEngine.Object ObjectField(Rect position, GUIContent label, UnityEngine.Object obj, Type objType, bool allowSceneObjects) {
            string text = StandInInput.Text(StandInInput.Label(label));
            StandInInput.Write("[Object] " + (text.Length > 0 ? text + ": " : "") + (obj != null ? obj.name : "None"));
            string chosen = GUI.enabled ? StandInInput.TakeChosen(text) : null;
            if(chosen == null) return obj;
            UnityEngine.Object found = chosen == "None" ? null : StandInObjects.Find(chosen, objType);
            if(found == null && chosen != "None") return obj;
            if(found != obj) GUI.changed = true;
            return found;
        }

        public static int Popup(Rect position, int selectedIndex, GUIContent[] displayedOptions) { return Popup(position, GUIContent.none, selectedIndex, displayedOptions); }
        public static int Popup(Rect position, int selectedIndex, GUIContent[] displayedOptions, GUIStyle style) { return Popup(position, GUIContent.none, selectedIndex, displayedOptions); }
        public static int Popup(Rect position, GUIContent label, int selectedIndex, GUIContent[] displayedOptions) {
            return StandInInput.Popup(position, label, selectedIndex, Array.ConvertAll(displayedOptions, o => o.text));
        }

        public static int IntPopup(Rect position, GUIContent label, int selectedValue, GUIContent[] displayedOptions, int[] optionValues) {
            int index = StandInInput.Popup(position, label, Array.IndexOf(optionValues, selectedValue), Array.ConvertAll(displayedOptions, o => o.text));
            return index >= 0 ? optionValues[index] : selectedValue;
        }

        /// <summary>A flags popup: Choose(label, option) flips that option's bit; "Nothing" and "Everything" set all.</summary>
        public static int MaskField(Rect position, GUIContent label, int mask, string[] displayedOptions) {
            label = StandInInput.Label(label);
            var shown = new List<string>();
            for(int i = 0; i < displayedOptions.Length; i++) if((mask & (1 << i)) != 0) shown.Add(displayedOptions[i]);
            StandInInput.Write("[Mask] " + label.text + ": " + (mask == 0 ? "Nothing" : mask == -1 ? "Everything" : string.Join(", ", shown)));
            string chosen = GUI.enabled ? StandInInput.TakeChosen(label.text) : null;
            if(chosen == null) return mask;
            int result = chosen == "Nothing" ? 0 : chosen == "Everything" ? -1 : mask ^ (1 << Array.IndexOf(displayedOptions, chosen));
            if(result != mask) GUI.changed = true;
            return result;
        }

        public static float GetPropertyHeight(SerializedProperty property) { return GetPropertyHeight(property, null, true); }

        internal static float GetPropertyHeight(SerializedProperty property, GUIContent label, bool includeChildren) {
            PropertyDrawer drawer = PropertyDrawer.For(property);
            // Without a drawer every property is 16 high in this stub and includeChildren is
            // ignored; Unity adds the heights of an expanded property's visible children when
            // includeChildren is true.
            return drawer != null ? drawer.GetPropertyHeight(property, label ?? new GUIContent(PropertyDrawer.DisplayName(property))) : 16f;
        }

        public static bool PropertyField(Rect position, SerializedProperty property) { return PropertyField(position, property, null, false); }
        public static bool PropertyField(Rect position, SerializedProperty property, GUIContent label) { return PropertyField(position, property, label, false); }

        /// <summary>Draws the property with its drawer, else with the control of its type; returns whether its children show.</summary>
        internal static bool PropertyField(Rect position, SerializedProperty property, GUIContent label, bool includeChildren) {
            label = label ?? new GUIContent(PropertyDrawer.DisplayName(property));
            PropertyDrawer drawer = PropertyDrawer.For(property);
            if(drawer != null) {
                drawer.OnGUI(position, property, label);
                return false;
            }
            switch(property.propertyType) {
                case SerializedPropertyType.Integer:
                case SerializedPropertyType.ArraySize:
                case SerializedPropertyType.LayerMask:
                case SerializedPropertyType.Character: property.intValue = IntField(position, label, property.intValue); break;
                case SerializedPropertyType.Boolean: property.boolValue = Toggle(position, label, property.boolValue); break;
                case SerializedPropertyType.Float: property.floatValue = FloatField(position, label, property.floatValue); break;
                case SerializedPropertyType.String: property.stringValue = StandInInput.TextField(label, property.stringValue); break;
                case SerializedPropertyType.Enum: property.enumValueIndex = StandInInput.Popup(position, label, property.enumValueIndex, property.enumNames); break;
                case SerializedPropertyType.Color: property.colorValue = ColorField(label, property.colorValue); break;
                case SerializedPropertyType.Vector2: property.vector2Value = Vector2Field(position, label.text, property.vector2Value); break;
                case SerializedPropertyType.Vector3: property.vector3Value = Vector3Field(position, label.text, property.vector3Value); break;
                case SerializedPropertyType.ObjectReference: property.objectReferenceValue = ObjectField(position, label, property.objectReferenceValue, property.valueType, true); break;
                default:
                    property.isExpanded = Foldout(position, property.isExpanded, label, true);
                    if(!property.isExpanded || !includeChildren) return property.isExpanded;
                    indentLevel++;
                    SerializedProperty child = property.serializedObject.FindProperty(property.propertyPath + (property.isArray ? ".Array" : ""));
                    for(bool more = child.Next(true); more && child.propertyPath.StartsWith(property.propertyPath + "."); more = child.Next(false)) {
                        PropertyField(position, child, null, true);
                    }
                    indentLevel--;
                    return true;
            }
            return false;
        }
    }

    public static partial class EditorGUILayout {
        private static Rect Next(params GUILayoutOption[] options) { return GUILayoutUtility.GetRect(0f, 16f, options); }

        public static void Space() { GUILayoutUtility.GetRect(0f, 6f); }

        public static void PrefixLabel(GUIContent label) { StandInInput.PrefixLabel(label); }

        public static void LabelField(string label, params GUILayoutOption[] options) { GUILayout.Label(label, options); }
        public static void LabelField(string label, GUIStyle style, params GUILayoutOption[] options) { GUILayout.Label(label, options); }
        public static void LabelField(GUIContent label, params GUILayoutOption[] options) { GUILayout.Label(label, options); }
        public static void LabelField(GUIContent label, GUIStyle style, params GUILayoutOption[] options) { GUILayout.Label(label, options); }
        public static void LabelField(string label, string label2, params GUILayoutOption[] options) { EditorGUI.LabelField(Next(options), label, label2); }
        public static void LabelField(GUIContent label, GUIContent label2, params GUILayoutOption[] options) { EditorGUI.LabelField(Next(options), label.text, label2.text); }
        public static void LabelField(GUIContent label, GUIContent label2, GUIStyle style, params GUILayoutOption[] options) { EditorGUI.LabelField(Next(options), label.text, label2.text); }

        public static void HelpBox(string message, MessageType type) { EditorGUI.HelpBox(Next(), message, type); }

        public static bool Toggle(bool value, params GUILayoutOption[] options) { return EditorGUI.Toggle(Next(options), value); }
        public static bool Toggle(GUIContent label, bool value, params GUILayoutOption[] options) { return EditorGUI.Toggle(Next(options), label, value); }

        public static string TextField(string text, params GUILayoutOption[] options) { return EditorGUI.TextField(Next(options), text, null); }
        public static int IntField(int value, params GUILayoutOption[] options) { return EditorGUI.IntField(Next(options), value, null); }
        public static float FloatField(float value, params GUILayoutOption[] options) { return EditorGUI.FloatField(Next(options), value, null); }
        public static Vector2 Vector2Field(string label, Vector2 value, params GUILayoutOption[] options) { return EditorGUI.Vector2Field(Next(options), label, value); }
        public static Color ColorField(Color value, params GUILayoutOption[] options) { return EditorGUI.ColorField(Next(options), value); }

        public static UnityEngine.Object ObjectField(UnityEngine.Object obj, Type objType, bool allowSceneObjects, params GUILayoutOption[] options) { return EditorGUI.ObjectField(Next(options), obj, objType, allowSceneObjects); }
        public static UnityEngine.Object ObjectField(GUIContent label, UnityEngine.Object obj, Type objType, bool allowSceneObjects, params GUILayoutOption[] options) { return EditorGUI.ObjectField(Next(options), label, obj, objType, allowSceneObjects); }

        public static int Popup(int selectedIndex, GUIContent[] displayedOptions, params GUILayoutOption[] options) { return EditorGUI.Popup(Next(options), selectedIndex, displayedOptions); }
        public static int Popup(int selectedIndex, GUIContent[] displayedOptions, GUIStyle style, params GUILayoutOption[] options) { return EditorGUI.Popup(Next(options), selectedIndex, displayedOptions); }

        public static int IntPopup(string label, int selectedValue, string[] displayedOptions, int[] optionValues, params GUILayoutOption[] options) {
            return EditorGUI.IntPopup(Next(options), new GUIContent(label), selectedValue, Array.ConvertAll(displayedOptions, o => new GUIContent(o)), optionValues);
        }

        /// <summary>
        /// Returns a new 16-high rect taken after the group opens, and the style is ignored; Unity
        /// returns the rect of the horizontal group itself and draws the group with that style.
        /// </summary>
        public static Rect BeginHorizontal(params GUILayoutOption[] options) { GUILayout.BeginHorizontal(options); return Next(); }
        public static Rect BeginHorizontal(GUIStyle style, params GUILayoutOption[] options) { GUILayout.BeginHorizontal(options); return Next(); }
        public static void EndHorizontal() { GUILayout.EndHorizontal(); }
        /// <summary>
        /// As with BeginHorizontal, this gives a fresh line rect and ignores the style, where Unity
        /// returns the vertical group's own rect.
        /// </summary>
        public static Rect BeginVertical(params GUILayoutOption[] options) { GUILayout.BeginVertical(options); return Next(); }
        public static Rect BeginVertical(GUIStyle style, params GUILayoutOption[] options) { GUILayout.BeginVertical(options); return Next(); }
        public static void EndVertical() { GUILayout.EndVertical(); }

        public static bool PropertyField(SerializedProperty property, params GUILayoutOption[] options) { return EditorGUI.PropertyField(Next(options), property, null, false); }
        public static bool PropertyField(SerializedProperty property, GUIContent label, params GUILayoutOption[] options) { return EditorGUI.PropertyField(Next(options), property, label, false); }
        public static bool PropertyField(SerializedProperty property, GUIContent label, bool includeChildren, params GUILayoutOption[] options) { return EditorGUI.PropertyField(Next(options), property, label, includeChildren); }
    }
}
