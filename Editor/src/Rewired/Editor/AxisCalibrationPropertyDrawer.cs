/*
 * Draws an AxisCalibration in the inspector as a foldout. Its open state lives in EditorPrefs
 * under one constant key, so every AxisCalibration field shares it. Each OnGUI and
 * GetPropertyHeight call first runs Init to rebuild the map of child properties, so the drawer
 * reads current serialized values. OnGUI draws rows top to bottom, moving the rect down by each
 * row's height plus a fixed gap. GetPropertyHeight applies the same visibility rules and sums the
 * same heights, so both must change together when a row is added or hidden.
 */
using UnityEditor;
using UnityEngine;
using System.Collections.Generic;

namespace Rewired.Editor {
    using EditorUtils;

    /// <summary>
    /// Custom property drawer for AxisCalibration.
    /// </summary>
    [CustomPropertyDrawer(typeof(AxisCalibration))]
    [System.ComponentModel.Browsable(false)]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)] // never shows
    public class AxisCalibrationPropertyDrawer : PropertyDrawer {

        #region Private Consts
        
        private const string showFoldoutOutKey = "Rewired.Editor.AxisCalibrationPropertyDrawer.Show";

        /// <summary>
        /// Gap added below every row, both when drawing and when summing the height, so changing it
        /// keeps the two in step.
        /// </summary>
        private const float altRowHeight = 2f;

        private const string _Enabled = "_enabled";
        private const string _DeadZone = "_deadZone";
        private const string _CalibratedZero = "_calibratedZero";
        private const string _CalibratedMin = "_calibratedMin";
        private const string _CalibratedMax = "_calibratedMax";
        private const string _Invert = "_invert";
        private const string _SensitivityType = "_sensitivityType";
        private const string _Sensitivity = "_sensitivity";
        private const string _SensitivityCurve = "_sensitivityCurve";
        private const string _ApplyRangeCalibration = "_applyRangeCalibration";

        /// <summary>
        /// GetPropertyHeight walks this list and indexes _visibilities by each name. Any name here
        /// must also get an entry in SetupPropertyVisibilities, or that lookup throws
        /// KeyNotFoundException.
        /// </summary>
        private static readonly string[] propNames = new string[] {
            _Enabled,
            _DeadZone,
            _CalibratedZero,
            _CalibratedMin,
            _CalibratedMax,
            _Invert,
            _SensitivityType,
            _Sensitivity,
            _SensitivityCurve,
            _ApplyRangeCalibration
        };

        #endregion Private Consts

        #region Private Fields

        /// <summary>
        /// Filled from the property being drawn or measured; Unity may reuse one drawer instance across
        /// several properties, so these cached references are refreshed on each call.
        /// </summary>
        private Dictionary<string, SerializedProperty> _properties;
        private Dictionary<string, bool> _visibilities;
        /// <summary>
        /// Local copy of the persisted foldout state, reloaded from EditorPrefs on every Init.
        /// </summary>
        private bool _show;
        /// <summary>
        /// Set by Init and never cleared; the show* getters return false until the first Init.
        /// </summary>
        private bool _initialized;

        // GUI

        private static GUIStyle _boldFoldoutStyle;

        #endregion Private Fields
        
        #region Public OnGUI
        
        public override void OnGUI(Rect position, SerializedProperty property, GUIContent label) {
            Init(property);
            
            var toggleLabel = new GUIContent(CodeTools.VariableNameToDisplayName(property.name), property.tooltip);
            
            // Foldout returns the state after this frame's input, so a difference from _show means
            // the header was clicked; the new state is saved at once.
            if(EditorGUIToggleFoldout(ref position, property, toggleLabel, _show, true) != _show) {
                _show = !_show;
                EditorPrefs.SetBool(showFoldoutOutKey, _show);
            }

            if(_show) {
                // Indents the child rows under the foldout header; restored before returning.
                EditorGUI.indentLevel++;

                DrawPropertyField(ref position, _properties[_Enabled]);
                DrawPropertyField(ref position, _properties[_Invert]);
            
                DrawPropertyField(ref position, _properties[_SensitivityType]);
                if(showSensitivity) DrawPropertyField(ref position, _properties[_Sensitivity]);
                if(showSensitivityCurve) DrawPropertyField(ref position, _properties[_SensitivityCurve]);

                DrawPropertyField(ref position, _properties[_DeadZone]);
                DrawPropertyField(ref position, _properties[_ApplyRangeCalibration]);

                if(showRangeCalibrationProperties) {
                    DrawPropertyField(ref position, _properties[_CalibratedZero]);
                    DrawPropertyField(ref position, _properties[_CalibratedMin]);
                    DrawPropertyField(ref position, _properties[_CalibratedMax]);
                }

                // Rebuilds the visibility map from the values just drawn; GetPropertyHeight
                // replaces the dictionaries through Init and fills it again itself.
                SetupPropertyVisibilities();

                EditorGUI.indentLevel--;
            }
        }

        /// <summary>
        /// Replaces both dictionaries on every call, so _visibilities stays empty until
        /// SetupPropertyVisibilities fills it.
        /// </summary>
        private void Init(SerializedProperty property) {

            _properties = new Dictionary<string, SerializedProperty>();
            _visibilities = new Dictionary<string, bool>();

            for(int i = 0; i < propNames.Length; i++) {
                string s = propNames[i];
                _properties.Add(s, property.FindPropertyRelative(s));
            }

            // Defaults to true when the key has never been saved, so the foldout starts open.
            _show = EditorPrefs.GetBool(showFoldoutOutKey, true);

            _initialized = true;
        }

        #endregion Public OnGUI

        #region Property Visibility
        
        /// <summary>
        /// Every entry is ANDed with _show, so a collapsed foldout contributes no child rows to the
        /// height, only the header.
        /// </summary>
        private void SetupPropertyVisibilities() {
            _visibilities[_Enabled] = _show;
            _visibilities[_Invert] = _show;
            _visibilities[_SensitivityType] = _show;
            _visibilities[_Sensitivity] = _show & showSensitivity;
            _visibilities[_DeadZone] = _show;
            _visibilities[_ApplyRangeCalibration] = _show;
            _visibilities[_CalibratedZero] = _show & showRangeCalibrationProperties;
            _visibilities[_SensitivityCurve] = _show & showSensitivityCurve;
            _visibilities[_CalibratedMin] = _show & showRangeCalibrationProperties;
            _visibilities[_CalibratedMax] = _show & showRangeCalibrationProperties;
        }

        /// <summary>
        /// Range calibration rows (zero, min, max) show only while the apply-range flag is ticked.
        /// </summary>
        private bool showRangeCalibrationProperties {
            get {
                if(!_initialized) return false;
                return _properties[_ApplyRangeCalibration].boolValue;
            }
        }

        private bool showSensitivity {
            get {
                if(!_initialized) return false;
                
                // The stored int is cast to the enum. Multiplier or Power shows the scalar field;
                // any other value hides it. For example, Curve hides the scalar, while
                // showSensitivityCurve returns true and shows the curve instead.
                var sensitivityType = (AxisSensitivityType)(_properties[_SensitivityType].intValue);
                switch(sensitivityType) {
                    case AxisSensitivityType.Multiplier: return true;
                    case AxisSensitivityType.Power: return true;
                    default: return false;
                }
            }
        }

        private bool showSensitivityCurve {
            get {
                if(!_initialized) return false;
                var sensitivityType = (AxisSensitivityType)_properties[_SensitivityType].intValue;
                return sensitivityType == AxisSensitivityType.Curve;
            }
        }

        #endregion Property Visibility

        #region Property Height

        /// <summary>
        /// Example: collapsed gives header + 2. Expanded with Multiplier and range calibration off
        /// adds six rows (enabled, invert, type, sensitivity, dead zone, apply range), each at its
        /// own height + 2.
        /// </summary>
        public override float GetPropertyHeight(SerializedProperty property, GUIContent label) {
            Init(property);

            SetupPropertyVisibilities();

            var height = 0f;

            // Header row height taken from the base drawer, matching the height
            // EditorGUIToggleFoldout uses when drawing.
            height += base.GetPropertyHeight(property, label) + altRowHeight;

            for(int i = 0; i < propNames.Length; i++) {
                string propName = propNames[i];
                var prop = _properties[propName];
                if(!_visibilities[propName]) continue;
                height += EditorGUI.GetPropertyHeight(prop) + altRowHeight;
            }
 
            return height;
        }
        #endregion Property Height

        #region Rect Helpers

        /// <summary>
        /// Sizes the rect to the property's own height, so multi-line fields such as the curve fit.
        /// With no label, the property's default label is used.
        /// </summary>
        void DrawPropertyField(ref Rect rect, SerializedProperty property, GUIContent label = null) {
            rect.height = EditorGUI.GetPropertyHeight(property);
            if(label == null) {
                EditorGUI.PropertyField(rect, property);
            } else {
                EditorGUI.PropertyField(rect, property, label);
            }
            MoveRectDown(ref rect, property);
        }

        /// <summary>
        /// Draws a plain label row at the base drawer's height and moves the rect below it.
        /// </summary>
        void DrawPropertyLabel(ref Rect rect, SerializedProperty property, GUIContent label) {
            rect.height = base.GetPropertyHeight(property, label);
            EditorGUI.LabelField(rect, label);
            MoveRectDown(ref rect, rect.height);
        }

        /// <summary>
        /// Draws the header foldout at the base height and returns the state after input. The rect
        /// advances whether the foldout is open or not.
        /// </summary>
        bool EditorGUIToggleFoldout(ref Rect rect, SerializedProperty property, GUIContent label, bool foldoutLevel, bool boldLabel) {

            rect.height = base.GetPropertyHeight(property, label);
            bool foldout = EditorGUI.Foldout(rect, foldoutLevel, label, boldLabel);
            MoveRectDown(ref rect, rect.height);
            return foldout;
        }

        /// <summary>
        /// Moves down by the property's full height plus the gap, matching what DrawPropertyField
        /// just drew.
        /// </summary>
        void MoveRectDown(ref Rect rect, SerializedProperty property) {
            MoveRectDown(ref rect, EditorGUI.GetPropertyHeight(property));
        }

        void MoveRectDown(ref Rect rect, float height) {
            rect.y += height + altRowHeight;
        }

        #endregion Rect Helpers
    }
}
