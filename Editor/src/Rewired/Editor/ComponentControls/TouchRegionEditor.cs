/*
 * Draws the Unity inspector for a TouchRegion component as four foldout sections (General,
 * Graphic, Misc, Events), whose open or closed state is stored in EditorPrefs so it survives
 * editor restarts. OnEnable binds the serialized fields by name and loads the saved fold states,
 * and OnInspectorGUI then draws each open section in turn. The Graphic section is drawn by the
 * inherited OnInspectorGUIExcluding, so pending edits are applied before it and the serialized
 * object is refreshed after it. This way values written by either side are not lost. The fold
 * flags and the foldout style are static, so every TouchRegion inspector shares them.
 */
using System.ComponentModel;
using Rewired.ComponentControls;
using UnityEditor;
using UnityEngine;

namespace Rewired.Editor.ComponentControls {
    [CustomEditor(typeof(TouchRegion))]
    [EditorBrowsable(EditorBrowsableState.Never)]
    [System.ComponentModel.Browsable(false)]
    public sealed class TouchRegionEditor : TouchInteractableEditor {

        /// <summary>
        /// EditorPrefs keys, one per foldout. The defaults used when a key is not yet stored are
        /// chosen in OnEnable.
        /// </summary>
        private const string showGeneralOptionsEBPrefsKey = "Rewired.ComponentControls.TouchRegion.ShowGeneralOptions";
        private const string showGraphicOptionsEBPrefsKey = "Rewired.ComponentControls.TouchRegion.ShowGraphicOptions";
        private const string showMiscOptionsEBPrefsKey = "Rewired.ComponentControls.TouchButton.ShowMiscOptions";
        private const string showEventsEBPrefsKey = "Rewired.ComponentControls.TouchRegion.ShowEvents";

        
        SerializedProperty inter;
        SerializedProperty vis;
        SerializedProperty hideWhenIdle;
        SerializedProperty mouseButtons;
        SerializedProperty hideAtRuntime;

        /// <summary>
        /// Static, so opening one section opens it in every TouchRegion inspector; the values are
        /// reloaded from EditorPrefs on each OnEnable.
        /// </summary>
        static bool showGeneralOptions;
        static bool showGraphicOptions;
        static bool showMiscOptions;
        static bool showEvents;

        // Never modify anything in this array
        static string[] excludedProperties = new string[] {
            "_interactable",
            "_visible",
            "_hideWhenIdle",
            "_allowedMouseButtons"
        };

        /// <summary>
        /// The base setup runs first, then each field is looked up by its serialized name.
        /// FindProperty returns null if a name does not match a field.
        /// </summary>
        protected override void OnEnable() {
            base.DoOnEnable(this.serializedObject);

            // Get SerializedProperties
            inter = serializedObject.FindProperty("_interactable");
            vis = serializedObject.FindProperty("_visible");
            hideAtRuntime = serializedObject.FindProperty("_hideAtRuntime");
            hideWhenIdle = serializedObject.FindProperty("_hideWhenIdle");
            mouseButtons = serializedObject.FindProperty("_allowedMouseButtons");
            
            // Get prefs
            showGeneralOptions = EditorPrefs.GetBool(showGeneralOptionsEBPrefsKey, true);
            showGraphicOptions = EditorPrefs.GetBool(showGraphicOptionsEBPrefsKey, true);
            showMiscOptions = EditorPrefs.GetBool(showMiscOptionsEBPrefsKey, true);
            // Events starts collapsed, while the other three sections start expanded.
            showEvents = EditorPrefs.GetBool(showEventsEBPrefsKey, false);
        }

        public override void OnInspectorGUI() {

            // The bold foldout style is built on the first GUI pass rather than in OnEnable;
            // because the flag is static, this happens once per domain load.
            if(!_stylesInitialized) InitializeStyles();

            var comp = (target as TouchRegion);

            EditorGUILayout.Space();

            // Check for TouchController
            TouchController controller = comp.FindController() as TouchController;
            // A missing controller only adds an error box; the rest of the inspector still draws,
            // so settings stay editable.
            if (controller == null) {
                EditorGUILayout.HelpBox(comp.GetRequiredControllerType().Name + " component could not be found. You must have a " + comp.GetRequiredControllerType().Name + " component on this or a parent GameObject.", MessageType.Error);
                EditorGUILayout.Space();
            }

            // Get SerializedProperties
            serializedObject.Update();

            // General Options
            EditorGUI.BeginChangeCheck();
            showGeneralOptions = EditorGUILayout.Foldout(showGeneralOptions, "General Options", _foldoutStyle);
            // The pref is written only when the foldout was actually clicked, and scene views are
            // repainted to match.
            if(EditorGUI.EndChangeCheck()) {
                EditorPrefs.SetBool(showGeneralOptionsEBPrefsKey, showGeneralOptions);
                SceneView.RepaintAll();
            }
            if(showGeneralOptions) {

                // Interactable
                EditorGUILayout.PropertyField(inter);

                // vis
                EditorGUILayout.PropertyField(vis);

                // mouse buttons
                EditorGUILayout.PropertyField(mouseButtons);

                EditorGUILayout.Space();
            }

            // Apply modified properties
            serializedObject.ApplyModifiedProperties();

            // Graphic Options
            EditorGUI.BeginChangeCheck();
            showGraphicOptions = EditorGUILayout.Foldout(showGraphicOptions, "Graphic Options", _foldoutStyle);
            if(EditorGUI.EndChangeCheck()) {
                EditorPrefs.SetBool(showGraphicOptionsEBPrefsKey, showGraphicOptions);
                SceneView.RepaintAll();
            }
            if(showGraphicOptions) {
                // Draws every remaining serialized field except the four named in
                // excludedProperties, which are drawn elsewhere by this editor.
                OnInspectorGUIExcluding(excludedProperties, true);
                EditorGUILayout.Space();
            }

            // Re-reads the object after the base drawing so the Misc fields show any values it
            // just wrote.
            serializedObject.Update();
                        
            // Misc Options
            EditorGUI.BeginChangeCheck();
            showMiscOptions = EditorGUILayout.Foldout(showMiscOptions, "Misc Options", _foldoutStyle);
            if(EditorGUI.EndChangeCheck()) {
                EditorPrefs.SetBool(showMiscOptionsEBPrefsKey, showMiscOptions);
                SceneView.RepaintAll();
            }
            if(showMiscOptions) {

                // idle options
                EditorGUILayout.PropertyField(hideAtRuntime);
                EditorGUILayout.PropertyField(hideWhenIdle);

                EditorGUILayout.Space();
            }

            // Events
            EditorGUI.BeginChangeCheck();
            showEvents = EditorGUILayout.Foldout(showEvents, "Events", _foldoutStyle);
            if(EditorGUI.EndChangeCheck()) {
                EditorPrefs.SetBool(showEventsEBPrefsKey, showEvents);
                SceneView.RepaintAll();
            }
            // DrawEvents is inherited and draws the component's event fields.
            if(showEvents) {
                DrawEvents();
            }
            EditorGUILayout.Space();

            // Apply modified properties
            serializedObject.ApplyModifiedProperties();
        }

        private static bool _stylesInitialized;
        private static GUIStyle _foldoutStyle;
        /// <summary>
        /// The null check keeps an existing style and only builds a new one from the default
        /// foldout style, switched to bold.
        /// </summary>
        private void InitializeStyles() {
            if(_foldoutStyle == null) {
                _foldoutStyle = new GUIStyle(EditorStyles.foldout);
                _foldoutStyle.fontStyle = FontStyle.Bold;
            }

            _stylesInitialized = true;
        }

    }
}
