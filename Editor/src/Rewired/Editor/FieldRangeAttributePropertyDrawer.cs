/*
 * Clamps a Float or Integer property into its FieldRangeAttribute range before drawing the default
 * field; any other property type also gets an error box.
 */
using UnityEngine;
using UnityEditor;
using Rewired.Utils.Attributes;

namespace Rewired.Editor {
    
	using EditorUtils;

	[CustomPropertyDrawer(typeof(FieldRangeAttribute))]
	public class FieldRangeAttributePropertyDrawer : PropertyDrawer {
        
		#region OnGUI
		
		public override void OnGUI(Rect position, SerializedProperty prop, GUIContent label) {
            
			FieldRangeAttribute attr = this.attribute as FieldRangeAttribute;

            if(prop.propertyType == SerializedPropertyType.Float) {
                float val = Mathf.Clamp(prop.floatValue, attr.minFloat, attr.maxFloat);
                // Writes back only when clamping changed the value. For example, with min 0 and
                // max 1, a stored 1.5 becomes 1 and an in-range 0.5 is left untouched.
                if(val != prop.floatValue) {
                    prop.floatValue = val;
                }
            } else if(prop.propertyType == SerializedPropertyType.Integer) {
                int val = Mathf.Clamp(prop.intValue, attr.minInt, attr.maxInt);
                if(val != prop.intValue) {
                    prop.intValue = val;
                }
            } else {
                EditorGUI.HelpBox( position, "Property must be an Integer or Float.", MessageType.Error );
            }

            // Runs for every property type, so an unsupported one is drawn in the same rect as the
            // help box.
            EditorGUI.PropertyField(position, prop, label);
		}

        #endregion OnGUI
	}
}
