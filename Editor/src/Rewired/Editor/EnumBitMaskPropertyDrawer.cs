/*
 * Draws an int property marked with BitmaskAttribute as a bit-mask field for the attribute's
 * propType and writes the chosen mask back to intValue.
 */
using UnityEngine;
using UnityEditor;
using Rewired.Utils.Attributes;

namespace Rewired.Editor {
	using EditorUtils;

	[CustomPropertyDrawer(typeof(BitmaskAttribute))]
	public class EnumBitMaskPropertyDrawer : PropertyDrawer {

		#region OnGUI
		
		public override void OnGUI(Rect position, SerializedProperty prop, GUIContent label) {
			BitmaskAttribute bitmaskAttribute = this.attribute as BitmaskAttribute;
			prop.intValue = InspectorTools.DrawBitMaskField(position, prop.intValue, bitmaskAttribute.propType, label);
		}

		#endregion OnGUI
	}
}
