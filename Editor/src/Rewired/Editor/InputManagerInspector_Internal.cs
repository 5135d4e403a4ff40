/*
 * Draws the inspector for the input manager through a proxy editor. It offers a launch button for
 * the main editor, which is disabled while no data files asset is assigned, plus a Don't Destroy
 * On Load toggle and the data files field. A warning appears when the selection is a prefab
 * instance. Edits are applied, and the target marked dirty, only when a drawing helper reports a
 * change. The view is repainted on every pass.
 */
using Rewired.Data;
using Rewired.Editor.EditorUtils;
using System.Collections.Generic;
using System.ComponentModel;
using UnityEditor;
using UnityEngine;

namespace Rewired.Editor {

    [EditorBrowsable(EditorBrowsableState.Never)]
    [CustomObfuscation(rename = false)]
    public sealed class InputManagerInspector_Internal : CustomInspector_Internal {
        
        private InputEditor editor;

        SerializedProperty _dontDestroyOnLoad;
        SerializedProperty _controllerDataFiles;
        /// <summary>
        /// Collapse state handed to PropertyDrawerTools. It is created once and kept across later
        /// OnEnable calls.
        /// </summary>
        Dictionary<string, bool> guiState;

        public InputManagerInspector_Internal(UnityEditor.Editor proxy) : base(proxy) {
        }

        public override void OnEnable() {
            base.OnEnable();
            _dontDestroyOnLoad = serializedObject.FindProperty("_dontDestroyOnLoad");
            _controllerDataFiles = serializedObject.FindProperty("_controllerDataFiles");
            if(guiState == null) guiState = new Dictionary<string, bool>();
        }

        public override void OnInspectorGUI() {

            bool modified = false;

            // Get SerializedProperties
            serializedObject.Update();

            GUILayout.Space(20f);

            // The editor cannot be launched without data files
            if(_controllerDataFiles.objectReferenceValue == null) GUI.enabled = false;

            if (GUILayout.Button("Launch Rewired Editor", GUILayout.Height(40f))) {
                InputEditor.LaunchEditor((InputManager_Base)proxy.target);
            }

            // Turns GUI back on so the fields below stay editable.
            if(!GUI.enabled) GUI.enabled = true;
                
            GUILayout.Space(20f);
            
            // The helpers return whether their field changed; |= keeps modified true if either one
            // did.
            modified |= InspectorTools.DrawToggle(_dontDestroyOnLoad, new GUIContent("Don't Destroy On Load"));
            
            modified |= InspectorTools.DrawObjectField(_controllerDataFiles, typeof(ControllerDataFiles), false, new GUIContent("Data Files"));
            
            // Warn when editing a prefab instance
            UnityEngine.Object prefabParent = PrefabUtility.GetPrefabParent(proxy.target);
            // Only an object whose prefab parent exists and is not the object itself, such as a
            // scene instance, triggers the warning.
            if(prefabParent != null && prefabParent != proxy.target) {
                GUILayout.Space(10f);
                EditorGUILayout.HelpBox("You are editing a prefab instance of the Rewired Input Manager. Changes made to this prefab instance will not automatically be applied to other instances of the parent prefab. If you want all prefab instances to inherit the changed data, you must click \"Apply\" at the top of the inspector to commit the changes to the parent prefab.\n\nTo avoid this warning, edit the parent prefab from the Project pane instead of the prefab instance in the scene hierarchy. You can click the \"Select\" button at the top of the inspector window to select the prefab parent.", MessageType.Warning);
            }

            // With no reported change, nothing is applied and the target is not marked dirty.
            if(modified) {
                // Apply modified properties
                serializedObject.ApplyModifiedProperties();
                EditorUtility.SetDirty(proxy.target);
            }

            PropertyDrawerTools.CollapseAll(guiState);

            GUILayout.Space(10f);

            // Repaint is requested on every GUI pass, so the inspector keeps redrawing while
            // shown.
            proxy.Repaint();
        }

    }
}
