/*
 * Shows the inspector for the controller data asset, which is built around a proxy editor passed
 * to the constructor. OnEnable finds three serialized fields by name: a default hardware joystick
 * map and two lists, one of hardware joystick maps and one of joystick templates. OnInspectorGUI
 * reads the object, draws the default map as a plain field and each list as a titled Rotorz
 * reorderable list, then applies the edits.
 */
using Rewired.Data;
using Rewired.Data.Mapping;
using Rewired.Editor.EditorUtils;
using Rewired.Editor.Libraries.Rotorz.ReorderableList;
using System.ComponentModel;
using UnityEditor;
using UnityEngine;

namespace Rewired.Editor {

    [EditorBrowsable(EditorBrowsableState.Never)]
    [CustomObfuscation(rename = false)]
    public sealed class ControllerDataFilesInspector_Internal : CustomInspector_Internal {
        
        private HardwareJoystickMapEditor editor;

        SerializedProperty defaultHardwareJoystickMap;
        SerializedProperty hardwareJoystickMaps;
        SerializedProperty joystickTemplates;

        public ControllerDataFilesInspector_Internal(UnityEditor.Editor proxy) : base(proxy) {
        }
        
        public override void OnEnable() {
            base.OnEnable();
            
            // Get SerializedProperties
            defaultHardwareJoystickMap = serializedObject.FindProperty("defaultHardwareJoystickMap");
            hardwareJoystickMaps = serializedObject.FindProperty("hardwareJoystickMaps");
            joystickTemplates = serializedObject.FindProperty("joystickTemplates");
        }

        public override void OnInspectorGUI() {

            // Get SerializedProperties
            serializedObject.Update();

            EditorGUILayout.PropertyField(defaultHardwareJoystickMap);

            ReorderableListGUI.Title("Hardware Joystick Maps");
            // The reorderable list lets entries be added, removed and dragged into a new order,
            // all through the serialized property.
            ReorderableListGUI.ListField(hardwareJoystickMaps);

            ReorderableListGUI.Title("Joystick Templates");
            ReorderableListGUI.ListField(joystickTemplates);

            // Apply modified properties
            serializedObject.ApplyModifiedProperties();
        }

    }
}
