using Rewired.Data;
using Rewired.Data.Mapping;
using Rewired.Editor.EditorUtils;
using Rewired.Editor.Libraries.Rotorz.ReorderableList;
using System.ComponentModel;
using UnityEditor;
using UnityEngine;

namespace Rewired.Editor {

    // This class is required to bypass compiler error CS0122 in a file containing an Editor definition
    [EditorBrowsable(EditorBrowsableState.Never)]
    [CustomObfuscation(rename = false)]
    public abstract class CustomInspector_Internal {
        /// <summary>
        /// Editor that owns this inspector; its serializedObject and target are what get edited.
        /// </summary>
        protected UnityEditor.Editor proxy;
        protected UnityEditor.SerializedObject serializedObject;

        /// <summary>
        /// Drawing is forwarded here from the owning editor.
        /// </summary>
        public abstract void OnInspectorGUI();

        /// <summary>
        /// The serialized object is taken from the proxy here rather than in the constructor, so
        /// OnEnable must run before OnInspectorGUI.
        /// </summary>
        public virtual void OnEnable() {
            serializedObject = proxy.serializedObject;
        }

        public CustomInspector_Internal(UnityEditor.Editor proxy) {
            this.proxy = proxy;
        }
    }

    /// <summary>
    /// Lists the default joystick map, the hardware joystick maps and the joystick templates of a
    /// data files asset.
    /// </summary>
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

        /// <summary>
        /// Update before drawing and Apply after, so list edits are written back in one step.
        /// </summary>
        public override void OnInspectorGUI() {

            // Get SerializedProperties
            serializedObject.Update();

            EditorGUILayout.PropertyField(defaultHardwareJoystickMap);

            ReorderableListGUI.Title("Hardware Joystick Maps");
            ReorderableListGUI.ListField(hardwareJoystickMaps);

            ReorderableListGUI.Title("Joystick Templates");
            ReorderableListGUI.ListField(joystickTemplates);

            // Apply modified properties
            serializedObject.ApplyModifiedProperties();
        }

    }
}
