/*
 * A Unity inspector for TouchJoystickAngleIndicator components that can edit several selected
 * objects at once. OnEnable looks up the serialized fields by name, and OnInspectorGUI then draws
 * them on each GUI pass. It hides fields that the current toggles make irrelevant.
 */
using UnityEngine;
using UnityEditor;
using System.ComponentModel;
using Obfuscation = System.Reflection.ObfuscationAttribute;
using Rewired.ComponentControls.Effects;

namespace Rewired.Editor.ComponentControls {
    [CustomEditor(typeof(TouchJoystickAngleIndicator))]
    [CanEditMultipleObjects]
    [EditorBrowsable(EditorBrowsableState.Never)]
    [Browsable(false)]
    public sealed class TouchJoystickAngleIndicatorEditor : UnityEditor.Editor {

        /// <summary>
        /// Cached handles to the component's serialized fields, filled in OnEnable before any
        /// drawing. A name that matches no field leaves its handle null.
        /// </summary>
        private SerializedProperty _visible;
        private SerializedProperty _targetAngleFromRotation;
        private SerializedProperty _targetAngle;
        private SerializedProperty _fadeWithValue;
        private SerializedProperty _fadeWithAngle;
        private SerializedProperty _fadeRange;
        private SerializedProperty _activeColor;
        private SerializedProperty _normalColor;

        [Obfuscation(Exclude = true, ApplyToMembers = false)]
        private void OnEnable() {
            this._visible = serializedObject.FindProperty("_visible");
            this._targetAngleFromRotation = serializedObject.FindProperty("_targetAngleFromRotation");
            this._targetAngle = serializedObject.FindProperty("_targetAngle");
            this._fadeWithValue = serializedObject.FindProperty("_fadeWithValue");
            this._fadeWithAngle = serializedObject.FindProperty("_fadeWithAngle");
            this._fadeRange = serializedObject.FindProperty("_fadeRange");
            this._activeColor = serializedObject.FindProperty("_activeColor");
            this._normalColor = serializedObject.FindProperty("_normalColor");
        }

        public override void OnInspectorGUI() {
            EditorGUILayout.Space();
            // Pulls current values from the targets first, so the toggles tested below reflect the
            // latest state.
            serializedObject.Update();

            EditorGUILayout.PropertyField(_visible);

            EditorGUILayout.PropertyField(_targetAngleFromRotation);
            // The explicit target angle is drawn only when the angle is not taken from rotation.
            if(!_targetAngleFromRotation.boolValue) {
                EditorGUILayout.PropertyField(_targetAngle);
            }

            EditorGUILayout.PropertyField(_fadeWithValue);
            EditorGUILayout.PropertyField(_fadeWithAngle);

            // Either fade mode needs the range, so it shows if one or both are on.
            if(_fadeWithValue.boolValue || _fadeWithAngle.boolValue) {
                EditorGUILayout.PropertyField(_fadeRange);
            }

            EditorGUILayout.PropertyField(_normalColor);
            EditorGUILayout.PropertyField(_activeColor);

            EditorGUILayout.Space();
            
            // Writes the edits back to every selected target; without this call, changes made
            // above are lost.
            serializedObject.ApplyModifiedProperties();
        }
    }
}
