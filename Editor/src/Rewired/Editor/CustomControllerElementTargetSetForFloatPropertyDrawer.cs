/*
 * Draws a CustomControllerElementTargetSetForFloat as a header label followed by an indented
 * block. The block holds a _splitValue row, then either one _target row or a _positiveTarget row
 * and a _negativeTarget row. GetPropertyHeight follows the same boolean branch, so the space it
 * reserves matches what OnGUI draws. Both methods get the child properties through Initialize, and
 * the AutoAdvance helpers stack the rows downward with VSPACE between them.
 */
using UnityEngine;
using UnityEditor;
using System.Collections.Generic;
using System.ComponentModel;
using Rewired.ComponentControls.Data;

namespace Rewired.Editor {
    [CustomPropertyDrawer(typeof(CustomControllerElementTargetSetForFloat))]
    [EditorBrowsable(EditorBrowsableState.Never)]
    [Browsable(false)]
    public class CustomControllerElementTargetSetForFloatPropertyDrawer : PropertyDrawer {

        /// <summary>
        /// Child field names, used as the keys of propertyMap. Each one is fetched with
        /// FindPropertyRelative on the drawn property.
        /// </summary>
        private static readonly string[] _controlProperties = new string[] {
            "_splitValue",
            "_target",
            "_positiveTarget",
            "_negativeTarget"
        };

        private const float VSPACE = 2.0f;

        private bool initialized;
        private Dictionary<string, SerializedProperty> propertyMap;

        public override void OnGUI(Rect position, SerializedProperty property, GUIContent label) {

            if(!initialized) Initialize(property);

            // Draw the label first
            DrawLabelAutoAdvance(ref position, property, label);
            // Raises the indent for the child rows. It is lowered again at the end of OnGUI so
            // that inspector fields drawn afterwards are not left indented.
            EditorGUI.indentLevel = EditorGUI.indentLevel + 1;

            DrawPropertyAutoAdvance(ref position, propertyMap["_splitValue"], null);
            // When _splitValue is true, the positive and negative targets are drawn as two rows in
            // place of the single _target row.
            if(propertyMap["_splitValue"].boolValue) {
                DrawPropertyAutoAdvance(ref position, propertyMap["_positiveTarget"], null);
                DrawPropertyAutoAdvance(ref position, propertyMap["_negativeTarget"], null);
            } else {
                DrawPropertyAutoAdvance(ref position, propertyMap["_target"], null);
            }
            EditorGUI.indentLevel = EditorGUI.indentLevel - 1;
        }

        public override float GetPropertyHeight(SerializedProperty property, GUIContent label) {

            if(!initialized) Initialize(property);

            float height = 0.0f;

            height += base.GetPropertyHeight(property, label) + VSPACE;
            height += EditorGUI.GetPropertyHeight(propertyMap["_splitValue"]) + VSPACE;
            // Mirrors the branch in OnGUI. With rows of 16 and VSPACE 2, the unsplit case totals 3
            // × 18 = 54 and the split case 4 × 18 = 72.
            if(!propertyMap["_splitValue"].boolValue) {
                height += EditorGUI.GetPropertyHeight(propertyMap["_target"]) + VSPACE;
            } else {
                height += EditorGUI.GetPropertyHeight(propertyMap["_positiveTarget"]) + VSPACE;
                height += EditorGUI.GetPropertyHeight(propertyMap["_negativeTarget"]) + VSPACE;
            }

            return height;
        }

        private void Initialize(SerializedProperty property) {
            propertyMap = new Dictionary<string, SerializedProperty>();
            for(int i = 0; i < _controlProperties.Length; i++) {
                string name = _controlProperties[i];
                propertyMap.Add(name, property.FindPropertyRelative(name));
            }
        }
		
		private SerializedProperty DrawPropertyAutoAdvance(ref Rect position, SerializedProperty property, GUIContent label = null) {
			
			position.height = EditorGUI.GetPropertyHeight(property);
			
            // A null label is replaced by a display name that CodeTools.VariableNameToDisplayName
            // builds from the serialized field name, keeping the field's tooltip. This is why
            // OnGUI passes null for every child row.
            if(label == null) label = new GUIContent(Editor.EditorUtils.CodeTools.VariableNameToDisplayName(property.name), property.tooltip);
			EditorGUI.PropertyField(position, property, label);
			
			AdvancePos(ref position, property);
			
			return property;
		}

        private void DrawLabelAutoAdvance(ref Rect position, SerializedProperty property, GUIContent label) {

            position.height = base.GetPropertyHeight(property, label);

            EditorGUI.LabelField(position, label);

            // Moves down by the height just used for the label, plus VSPACE.
            AdvancePos(ref position, position.height);
        }

		private void AdvancePos(ref Rect position, SerializedProperty property) {
			AdvancePos(ref position, EditorGUI.GetPropertyHeight(property));
		}

		/// <summary>
		/// Every row ends with VSPACE, matching the + VSPACE terms summed in GetPropertyHeight.
		/// </summary>
		private void AdvancePos(ref Rect position, float amt) {
			position.y += (amt + VSPACE);
		}

    }
}
