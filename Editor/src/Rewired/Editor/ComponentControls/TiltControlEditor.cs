/*
 * Draws a custom Unity inspector for Rewired TiltControl components. OnEnable binds the serialized
 * fields and loads each foldout's open state from EditorPrefs. OnInspectorGUI then runs Init once
 * to build a bold foldout style and looks up the required controller on this or a parent
 * GameObject. It draws up to three collapsible sections between serializedObject.Update and
 * ApplyModifiedProperties. The foldout flags are static, so every instance of this editor shares
 * them, and each toggle is saved back to EditorPrefs so it persists between editor sessions.
 */
using UnityEditor;
using UnityEngine;

namespace Rewired.Editor.ComponentControls {
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    [System.ComponentModel.Browsable(false)]
    [CustomEditor(typeof(Rewired.ComponentControls.TiltControl))]
    public sealed class TiltControlEditor : UnityEditor.Editor {

        /// <summary>
        /// Its intValue decides which per-axis fields appear. 0 shows both the horizontal and
        /// forward fields, 1 shows only horizontal, and 2 shows only forward. Any other value hides
        /// both, while the generic tilt fields stay visible.
        /// </summary>
        private SerializedProperty allowedTiltDirections;

        /// <summary>
        /// Each key names the EditorPrefs entry for one foldout's open state. OnEnable reads these
        /// entries with the same strings written as literals, so a key changed here must also
        /// change there, or reads and writes go to different entries.
        /// </summary>
        private const string showGeneralOptionsKey = "Rewired.ComponentControls.TiltControl.ShowGeneralOptions";
        private SerializedProperty horizontalTiltCustomControllerElement = null;
        private SerializedProperty forwardTiltCustomControllerElement = null;
        /// <summary>
        /// Static, so opening or closing a section affects every TiltControl inspector at once, and
        /// the state outlives a single editor instance.
        /// </summary>
        private static bool showGeneralOptions;
        private SerializedProperty horizontalTiltLimit = null;
        private SerializedProperty horizontalRestAngle = null;

        private const string showCustomControllerOptionsKey = "Rewired.ComponentControls.TiltControl.ShowCustomControllerOptions";
        private static bool showCustomControllerOptions;
        private SerializedProperty forwardTiltLimit = null;
        private SerializedProperty forwardRestAngle = null;
        private const string showControlOptionsKey = "Rewired.ComponentControls.TiltControl.ShowControlOptions";
        private static bool showControlOptions;
        private const string showAxisOptionsKey = "Rewired.ComponentControls.TiltControl.ShowAxisOptions";
        private const string showGraphicOptionsKey = "Rewired.ComponentControls.TiltControl.ShowGraphicOptions";
        private const string showMiscOptionsKey = "Rewired.ComponentControls.TiltControl.ShowMiscOptions";
        private SerializedProperty axis2D;
        private static bool showAxisOptions;
        private static bool showGraphicOptions;
        private static bool showMiscOptions;
        private const string showEventsKey = "Rewired.ComponentControls.TiltControl.ShowEvents";
        private static bool showEvents;
        private SerializedProperty InvertHorizontalTilt;
        private SerializedProperty InvertForwardTilt;
        /// <summary>
        /// Also static: the style is built on the first draw of any instance, and later instances
        /// reuse it.
        /// </summary>
        private static bool hasInit;
        private static GUIStyle boldFoldout;
        [CustomObfuscation(rename = false)]
        private void OnEnable() {
            // FindProperty returns null when no serialized field has this path, so these strings
            // must match the component's serialized field names.
            this.allowedTiltDirections = this.serializedObject.FindProperty("_allowedTiltDirections");
            this.horizontalTiltLimit = this.serializedObject.FindProperty("_horizontalTiltLimit");
            this.horizontalRestAngle = this.serializedObject.FindProperty("_horizontalRestAngle");
            this.horizontalTiltCustomControllerElement = this.serializedObject.FindProperty("_horizontalTiltCustomControllerElement");
            this.forwardTiltLimit = this.serializedObject.FindProperty("_forwardTiltLimit");
            this.forwardRestAngle = this.serializedObject.FindProperty("_forwardRestAngle");
            this.forwardTiltCustomControllerElement = this.serializedObject.FindProperty("_forwardTiltCustomControllerElement");
            this.axis2D = this.serializedObject.FindProperty("_axis2D");
            // The nested path reaches the invert flag inside the X axis calibration of _axis2D.
            // The toggle therefore edits the same value that also appears inside the Advanced tree
            // drawn below.
            this.InvertHorizontalTilt = this.serializedObject.FindProperty("_axis2D._xAxis._calibration._invert");
            this.InvertForwardTilt = this.serializedObject.FindProperty("_axis2D._yAxis._calibration._invert");
            // Every section defaults to open on first use except events, which defaults to
            // collapsed.
            TiltControlEditor.showGeneralOptions = EditorPrefs.GetBool("Rewired.ComponentControls.TiltControl.ShowGeneralOptions", true);
            TiltControlEditor.showCustomControllerOptions = EditorPrefs.GetBool("Rewired.ComponentControls.TiltControl.ShowCustomControllerOptions", true);
            TiltControlEditor.showControlOptions = EditorPrefs.GetBool("Rewired.ComponentControls.TiltControl.ShowControlOptions", true);
            TiltControlEditor.showAxisOptions = EditorPrefs.GetBool("Rewired.ComponentControls.TiltControl.ShowAxisOptions", true);
            TiltControlEditor.showGraphicOptions = EditorPrefs.GetBool("Rewired.ComponentControls.TiltControl.ShowGraphicOptions", true);
            TiltControlEditor.showMiscOptions = EditorPrefs.GetBool("Rewired.ComponentControls.TiltControl.ShowMiscOptions", true);
            TiltControlEditor.showEvents = EditorPrefs.GetBool("Rewired.ComponentControls.TiltControl.ShowEvents", false);
        }

        public override void OnInspectorGUI() {
            Rewired.ComponentControls.TiltControl target;
            Rewired.ComponentControls.CustomController customController;
            SerializedProperty rewiredInputManager;
            // Runs before any Foldout call, because each one passes boldFoldout as its style.
            if (!TiltControlEditor.hasInit) {
                this.Init();
            }
            {
                target = this.target as Rewired.ComponentControls.TiltControl;
                EditorGUILayout.Space();
                // When no controller is found, or it is not a CustomController, customController
                // stays null. The error box is then shown and the custom controller section is
                // skipped, but the tilt and axis sections still draw.
                customController = target.FindController() as Rewired.ComponentControls.CustomController;
                if (customController == null) {
                    EditorGUILayout.HelpBox(target.GetRequiredControllerType().Name + " component could not be found. You must have a " + target.GetRequiredControllerType().Name + " component on this or a parent GameObject.", MessageType.Error);
                    EditorGUILayout.Space();
                }
                // Pulls the current component values into the serialized object before any field
                // is read. This pairs with ApplyModifiedProperties at the end of the method.
                this.serializedObject.Update();
            }
            // Element targets only matter when the controller reports it uses a custom controller,
            // so the section is hidden otherwise.
            if (customController != null && customController.GetUseCustomController()) {
                EditorGUI.BeginChangeCheck();
                TiltControlEditor.showCustomControllerOptions = EditorGUILayout.Foldout(TiltControlEditor.showCustomControllerOptions, "Custom Controller Options", TiltControlEditor.boldFoldout);
                // EndChangeCheck is true only on the frame the foldout is clicked, so EditorPrefs
                // is written only then and not on every repaint.
                if (EditorGUI.EndChangeCheck()) {
                    EditorPrefs.SetBool(showCustomControllerOptionsKey, TiltControlEditor.showCustomControllerOptions);
                    SceneView.RepaintAll();
                }
                if (TiltControlEditor.showCustomControllerOptions) {
                    // Reads the controller's _rewiredInputManager field. If the field is absent,
                    // rewiredInputManager is null and a null input manager is passed to the
                    // drawing helper.
                    Rewired.Editor.EditorUtils.SerializedObjectTools.TryGetSerializedProperty(customController, "_rewiredInputManager", out rewiredInputManager);
                    // Same gate as the axis section: for example, with a value of 2 this block is
                    // skipped and only the forward element target is drawn.
                    if (this.allowedTiltDirections.intValue == 0 || this.allowedTiltDirections.intValue == 1) {
                        InputManager_Base inputManager = (rewiredInputManager == null) ? null : (rewiredInputManager.objectReferenceValue) as InputManager_Base;
                        Rewired.Editor.EditorUtils.InspectorTools.DrawCustomControllerElementTargetForFloatProperty(inputManager, customController, this.horizontalTiltCustomControllerElement);
                    }
                    if (this.allowedTiltDirections.intValue == 0 || this.allowedTiltDirections.intValue == 2) {
                        InputManager_Base inputManager0 = (rewiredInputManager == null) ? null : (rewiredInputManager.objectReferenceValue) as InputManager_Base;
                        Rewired.Editor.EditorUtils.InspectorTools.DrawCustomControllerElementTargetForFloatProperty(inputManager0, customController, this.forwardTiltCustomControllerElement);
                    }
                    EditorGUILayout.Space();
                }
            }
            {
                EditorGUI.BeginChangeCheck();
                TiltControlEditor.showControlOptions = EditorGUILayout.Foldout(TiltControlEditor.showControlOptions, "Tilt Options", TiltControlEditor.boldFoldout);
                if (EditorGUI.EndChangeCheck()) {
                    EditorPrefs.SetBool(showControlOptionsKey, TiltControlEditor.showControlOptions);
                    SceneView.RepaintAll();
                }
                if (TiltControlEditor.showControlOptions) {
                    // All five tilt fields are drawn whatever allowedTiltDirections holds, unlike
                    // the gated fields in the other sections.
                    EditorGUILayout.PropertyField(this.allowedTiltDirections, new GUILayoutOption[0]);
                    EditorGUILayout.PropertyField(this.horizontalTiltLimit, new GUILayoutOption[0]);
                    EditorGUILayout.PropertyField(this.horizontalRestAngle, new GUILayoutOption[0]);
                    EditorGUILayout.PropertyField(this.forwardTiltLimit, new GUILayoutOption[0]);
                    EditorGUILayout.PropertyField(this.forwardRestAngle, new GUILayoutOption[0]);
                    EditorGUILayout.Space();
                }
            }
            {
                EditorGUI.BeginChangeCheck();
                TiltControlEditor.showAxisOptions = EditorGUILayout.Foldout(TiltControlEditor.showAxisOptions, "Axis Options", TiltControlEditor.boldFoldout);
                if (EditorGUI.EndChangeCheck()) {
                    EditorPrefs.SetBool(showAxisOptionsKey, TiltControlEditor.showAxisOptions);
                    SceneView.RepaintAll();
                }
                if (TiltControlEditor.showAxisOptions) {
                    // A value of 0 draws both invert toggles, 1 draws only this one, and 2 draws
                    // only the forward toggle.
                    if (this.allowedTiltDirections.intValue == 0 || this.allowedTiltDirections.intValue == 1) {
                        EditorGUILayout.PropertyField(this.InvertHorizontalTilt, new GUIContent("Invert Horizontal Tilt", "Inverts the X axis value."), new GUILayoutOption[0]);
                    }

                    if (this.allowedTiltDirections.intValue == 0 || this.allowedTiltDirections.intValue == 2) {
                        EditorGUILayout.PropertyField(this.InvertForwardTilt, new GUIContent("Invert Forward Tilt", "Inverts the Y axis value."), new GUILayoutOption[0]);
                    }

                    // With includeChildren set to true, the whole _axis2D tree is drawn, including
                    // both invert flags, even when a direction is hidden above.
                    EditorGUILayout.PropertyField(this.axis2D, new GUIContent("Advanced", "Advanced configuration options for the axes."), true, new GUILayoutOption[0]);
                    EditorGUILayout.Space();
                }
            }

            // Writes edits back to the component with undo support. Without this call, changes
            // made in the fields above would be discarded on the next Update.
            this.serializedObject.ApplyModifiedProperties();
        }

        private void Init() {
            // Builds the style from the default foldout style but in bold. The null check keeps an
            // existing style instead of creating a new one.
            if (TiltControlEditor.boldFoldout == null) {
                TiltControlEditor.boldFoldout = new GUIStyle(EditorStyles.foldout);
                TiltControlEditor.boldFoldout.fontStyle = FontStyle.Bold;
            }
            TiltControlEditor.hasInit = true;
        }
    }
}
