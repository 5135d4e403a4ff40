/*
 * Draws a CustomControllerElementSelector in the inspector as a stack of rows: a header label, an
 * element-type row, a "Find Element By" row, and one more row whose field depends on the chosen
 * selector type. OnGUI and GetPropertyHeight both reach the child fields through Initialize, which
 * maps each serialized field name to its relative SerializedProperty. The Draw helpers set the row
 * height, draw the row, then move position.y past it plus VSPACE. Because of this, the order of
 * calls in OnGUI is the order of rows on screen.
 */
#pragma warning disable 1591

using UnityEngine;
using UnityEditor;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Rewired.ComponentControls.Data;

namespace Rewired.Editor {

    [CustomPropertyDrawer(typeof(CustomControllerElementSelector))]
    [EditorBrowsable(EditorBrowsableState.Never)]
    [Browsable(false)]
    public class CustomControllerElementSelectorPropertyDrawer : PropertyDrawer {
        
        /// <summary>
        /// Names of the serialized child fields, looked up relative to the drawn property. They are
        /// also the keys of propertyMap, so a name left out here makes the indexer in OnGUI or
        /// GetPropertyHeight throw KeyNotFoundException.
        /// </summary>
        private static readonly string[] _controlProperties = new string[] {
            "_elementType",                 // element type selector
            "_selectorType",                // selector type
            "_elementId",                   // element id
            "_elementIndex",                // element index
            "_elementName"                  // element name
        };

        /// <summary>
        /// Gap in pixels after every row. It is used both when moving the draw position and when
        /// summing the height.
        /// </summary>
        private const float VSPACE = 2.0f;

        private bool initialized;
        private Dictionary<string, SerializedProperty> propertyMap;

        public override void OnGUI(Rect position, SerializedProperty property, GUIContent label) {

            if(!initialized) Initialize(property);

            // Draw the label first
            DrawLabelAutoAdvance(ref position, property, label);
            // Draw the element type popup
            DrawPropertyAutoAdvance(ref position, propertyMap["_elementType"], new GUIContent("Element Type"));
            // Draw element selection fields based on selection type
            DrawPropertyAutoAdvance(ref position, propertyMap["_selectorType"], new GUIContent("Find Element By"));
            // The enum is read back from the int value of _selectorType. A value that matches none
            // of the three cases draws no fourth row, but GetPropertyHeight still reserves space
            // for one.
            switch((CustomControllerElementSelector.SelectorType)propertyMap["_selectorType"].intValue) {
                case CustomControllerElementSelector.SelectorType.ElementIndex:
                    DrawPropertyAutoAdvance(ref position, propertyMap["_elementIndex"], new GUIContent("Index"));
                    break;
                case CustomControllerElementSelector.SelectorType.ElementName:
                    DrawPropertyAutoAdvance(ref position, propertyMap["_elementName"], new GUIContent("Name"));
                    break;
                case CustomControllerElementSelector.SelectorType.ElementId:
                    DrawPropertyAutoAdvance(ref position, propertyMap["_elementId"], new GUIContent("Id"));
                    break;
            }
        }

        public override float GetPropertyHeight(SerializedProperty property, GUIContent label) {

            if(!initialized) Initialize(property);

            float height = 0.0f;

            // Get height for the label
            height += base.GetPropertyHeight(property, label) + VSPACE;
            // Get height for element type popup
            height += EditorGUI.GetPropertyHeight(propertyMap["_elementType"]) + VSPACE;
            // Get heights for element selector fields
            height += EditorGUI.GetPropertyHeight(propertyMap["_selectorType"]) + VSPACE;
            // One row is reserved at _elementName's height whatever the selector type, so the
            // total height does not change when the user switches between index, name and id. With
            // rows of 16, four rows give 4 × (16 + 2) = 72.
            height += EditorGUI.GetPropertyHeight(propertyMap["_elementName"]) + VSPACE;

            return height;
        }

        /// <summary>
        /// Builds a new map each time it runs. Dictionary.Add throws on a repeated key, so the
        /// names in _controlProperties must stay unique.
        /// </summary>
        private void Initialize(SerializedProperty property) {
            propertyMap = new Dictionary<string, SerializedProperty>();
            for(int i = 0; i < _controlProperties.Length; i++) {
                string name = _controlProperties[i];
                propertyMap.Add(name, property.FindPropertyRelative(name));
            }
        }
		
		/// <summary>
		/// Sizes the rect to the property's own height so taller fields are not clipped, draws the
		/// field, then moves the rect below it. It returns the same property it was given.
		/// </summary>
		private SerializedProperty DrawPropertyAutoAdvance(ref Rect position, SerializedProperty property, GUIContent label = null) {
			
			position.height = EditorGUI.GetPropertyHeight(property);
			
            // With a null label, PropertyField uses its own default label for the property.
            if(label != null) {
                EditorGUI.PropertyField(position, property, label);
            } else {
			    EditorGUI.PropertyField(position, property);
            }

			AdvancePos(ref position, property);
			
			return property;
		}

        /// <summary>
        /// The header row takes the drawer's base height for the property and draws text only, with
        /// no editable field.
        /// </summary>
        private void DrawLabelAutoAdvance(ref Rect position, SerializedProperty property, GUIContent label) {

            position.height = base.GetPropertyHeight(property, label);

            EditorGUI.LabelField(position, label);

            AdvancePos(ref position, position.height);
        }

		private void AdvancePos(ref Rect position, SerializedProperty property) {
			AdvancePos(ref position, EditorGUI.GetPropertyHeight(property));
		}

		/// <summary>
		/// Every advance goes through here, so each row is followed by exactly VSPACE. This matches
		/// the + VSPACE terms in GetPropertyHeight.
		/// </summary>
		private void AdvancePos(ref Rect position, float amt) {
			position.y += (amt + VSPACE);
		}

    }
}
