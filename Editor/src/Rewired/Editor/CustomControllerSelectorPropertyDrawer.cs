/*
 * Draws a serialized CustomControllerSelector in the inspector as a label row followed by three
 * boolean toggles, each revealing its matching value field (source id, tag, player id) only while
 * it is on. OnGUI and GetPropertyHeight visit the same fields in the same order under the same
 * conditions, so the space Unity reserves matches what gets drawn. Both fill a name-keyed table of
 * child properties before reading any of them. Drawing moves one shared Rect down by each row's
 * height plus a fixed gap.
 */
#pragma warning disable 0219
namespace Rewired.Editor
{
    using System.Collections.Generic;
    using UnityEngine;
    using UnityEditor;

    /// <summary>
    /// Custom inspector layout for ComponentControls.Data.CustomControllerSelector.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    [CustomPropertyDrawer(typeof(Rewired.ComponentControls.Data.CustomControllerSelector))]
    [System.ComponentModel.Browsable(false)]
    public class CustomControllerSelectorPropertyDrawer : PropertyDrawer {

        /// <summary>
        /// Gap added after every row, both when measuring and when drawing, so the two paths stay
        /// in step.
        /// </summary>
        private const float verticalSpacing = 2f;

        /// <summary>
        /// These strings must equal the serialized field names inside CustomControllerSelector;
        /// FindPropertyRelative returns null for an unknown name, and reading or drawing that entry
        /// then fails.
        /// </summary>
        private const string p_findUsingSourceId = "_findUsingSourceId";
        private const string p_sourceId = "_sourceId";
        private const string p_findUsingTag = "_findUsingTag";
        private const string p_tag = "_tag";
        private const string p_findInPlayer = "_findInPlayer";
        private const string p_playerId = "_playerId";

        /// <summary>
        /// Filled by the static constructor; InitializeSerializedProperties looks the names up in
        /// this order.
        /// </summary>
        private static readonly string[] allSerializedPropertyNames;

        // Cached serialized properties
        private Dictionary<string, SerializedProperty> serializedProperties;
        /// <summary>
        /// Read by OnGUI and GetPropertyHeight to decide whether to build the property table from
        /// the incoming property first.
        /// </summary>
        private bool serializedPropertiesInitialized;

        static CustomControllerSelectorPropertyDrawer() {
            allSerializedPropertyNames = new string[] {
                p_findUsingSourceId,
                p_sourceId,
                p_findUsingTag,
                p_tag,
                p_findInPlayer,
                p_playerId
            };
        }

        /// <summary>
        /// OnGUI
        /// </summary>
        /// <param name="position"></param>
        /// <param name="property"></param>
        /// <param name="label"></param>
        public override void OnGUI(Rect position, SerializedProperty property, GUIContent label) {
            // The table must be filled before the lookups below, because indexing a missing key
            // throws KeyNotFoundException.
            if(!serializedPropertiesInitialized) {
                InitializeSerializedProperties(property);
            }

            // Draw the property controls
            DrawLabel(ref position, property, label);
            // Each toggle is always drawn, and its dependent field follows only when the toggle is
            // true; any change here must be mirrored in GetPropertyHeight or rows will overlap or
            // leave gaps.
            DrawPropertyField(ref position, serializedProperties[p_findUsingSourceId]);
            if(GetBoolValue(serializedProperties[p_findUsingSourceId])) {
                DrawPropertyField(ref position, serializedProperties[p_sourceId]);
            }
            DrawPropertyField(ref position, serializedProperties[p_findUsingTag]);
            if(GetBoolValue(serializedProperties[p_findUsingTag])) {
                DrawPropertyField(ref position, serializedProperties[p_tag]);
            }
            DrawPropertyField(ref position, serializedProperties[p_findInPlayer]);
            if(GetBoolValue(serializedProperties[p_findInPlayer])) {
                DrawPropertyField(ref position, serializedProperties[p_playerId]);
            }
        }

        /// <summary>
        /// GetPropertyHeight
        /// </summary>
        /// <param name="property"></param>
        /// <param name="label"></param>
        public override float GetPropertyHeight(SerializedProperty property, GUIContent label) {
            float height;
            if(!serializedPropertiesInitialized) {
                InitializeSerializedProperties(property);
            }

            height = 0f;
            // Worked example, assuming every row is 18 units tall: all three toggles on gives 7
            // rows × (18 + 2) = 140, and all off gives 4 × 20 = 80.
            height += GetBaseHeight(property, label) + verticalSpacing;
            height += GetSerializedHeight(serializedProperties[p_findUsingSourceId]) + verticalSpacing;
            if(GetBoolValue(serializedProperties[p_findUsingSourceId])) {
                height += GetSerializedHeight(serializedProperties[p_sourceId]) + verticalSpacing;
            }
            height += GetSerializedHeight(serializedProperties[p_findUsingTag]) + verticalSpacing;
            if(GetBoolValue(serializedProperties[p_findUsingTag])) {
                height += GetSerializedHeight(serializedProperties[p_tag]) + verticalSpacing;
            }
            height += GetSerializedHeight(serializedProperties[p_findInPlayer]) + verticalSpacing;
            if(GetBoolValue(serializedProperties[p_findInPlayer])) {
                height += GetSerializedHeight(serializedProperties[p_playerId]) + verticalSpacing;
            }
            return height;
        }

        /// <summary>
        /// Initializes the serialized properties.
        /// </summary>
        /// <param name="property">Property.</param>
        private void InitializeSerializedProperties(SerializedProperty property) {
            // Clear cached properties in preparation of adding new ones
            serializedProperties = new Dictionary<string, SerializedProperty>();
            // The six names are distinct; Dictionary.Add throws ArgumentException on a duplicate
            // key.
            for(int i = 0; i < allSerializedPropertyNames.Length; i++) {
                var name = allSerializedPropertyNames[i];
                serializedProperties.Add(name, FindRelativeProperty(property, name));
            }        
        }

        /// <summary>
        /// DrawLabel
        /// </summary>
        /// <param name="position"></param>
        /// <param name="property"></param>
        /// <param name="label"></param>
        private void DrawLabel(ref Rect position, SerializedProperty property, GUIContent label) {
            // Uses the base drawer height, the same value GetPropertyHeight counts for the label
            // row.
            var labelHeight = GetBaseHeight(property, label);
            position.height = labelHeight;

            // Draw Label
            EditorGUI.LabelField(position, label);
            // Moves down by the label height plus verticalSpacing, matching the label term in
            // GetPropertyHeight.
            AdvanceRectY(ref position, labelHeight);
        }

        private SerializedProperty DrawPropertyField(ref Rect position, SerializedProperty property, GUIContent label = null) {
            // EditorGUI.GetPropertyHeight gives multi-line or expanded fields their full height.
            position.height = GetSerializedHeight(property);
            // With no label supplied, the caption is built from the field name and keeps the
            // field's tooltip.
            if(label == null) label = new GUIContent(EditorUtils.CodeTools.VariableNameToDisplayName(property.name), property.tooltip);
            EditorGUI.PropertyField(position, property, label);
            // Advances by the same height used to draw, so the next row starts just below this
            // one.
            AdvanceRectY(ref position, property);
            return property;
        }

        private void AdvanceRectY(ref Rect r, SerializedProperty p) {
            AdvanceRectY(ref r, GetSerializedHeight(p));
        }

        private void AdvanceRectY(ref Rect r, float height) {
            // For example, y = 40 with height 18 becomes 40 + 18 + 2 = 60.
            r.y += height + verticalSpacing;
        }

        internal static bool GetBoolValue(SerializedProperty p) {
            // boolValue is only meaningful for boolean properties, so only the three toggle
            // entries are passed here.
            return p.boolValue;
        }

        internal float GetBaseHeight(SerializedProperty property, GUIContent label) {
            return base.GetPropertyHeight(property, label);
        }

        internal static float GetSerializedHeight(SerializedProperty property) {
            return EditorGUI.GetPropertyHeight(property);
        }

        internal static SerializedProperty FindRelativeProperty(SerializedProperty property, string name) {
            return property.FindPropertyRelative(name);
        }
    }
}
