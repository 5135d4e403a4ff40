/*
 * Draws the Unity inspector for a TouchPad component as collapsible sections whose open or closed
 * state is kept in EditorPrefs. OnEnable caches every SerializedProperty by field path and loads
 * the foldout states. OnInspectorGUI then draws the sections in a fixed order against those cached
 * properties. Several sections hide fields that the current axis mode, touch pad mode or tap and
 * press toggles make irrelevant. The graphic section sits between two apply and update pairs
 * because it hands drawing to the inherited OnInspectorGUIExcluding.
 */
using Rewired.ComponentControls;
using Rewired.Editor.EditorUtils;
using UnityEditor;
using UnityEngine;

namespace Rewired.Editor.ComponentControls
{
    /// <summary>
    /// CustomEditor makes Unity use this class for every TouchPad inspector, and the two browsable
    /// attributes keep the type out of code completion and property browsers.
    /// </summary>
    [UnityEditor.CustomEditor(typeof(TouchPad))]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
    [System.ComponentModel.BrowsableAttribute(false)]
    public sealed class TouchPadEditor : TouchInteractableEditor
    {
        /// <summary>
        /// Cached handles into the target's serialized data, filled once per OnEnable; each is null
        /// if its path matches no serialized field on the TouchPad.
        /// </summary>
        private SerializedProperty _interactable;
        private SerializedProperty _visible;
        private SerializedProperty _hideWhenIdle;
        private SerializedProperty _allowedMouseButtons;
        private SerializedProperty _useInertia;
        private SerializedProperty _inertiaFriction;
        private SerializedProperty _axesToUse;
        private SerializedProperty _horizontalAxisCustomControllerElement;
        private SerializedProperty _verticalAxisCustomControllerElement;
        private SerializedProperty _touchPadMode;
        private SerializedProperty _tapTimeout;
        private SerializedProperty _tapCustomControllerElement;
        private SerializedProperty _allowTap;
        private SerializedProperty _tapDistanceLimit;
        private SerializedProperty _allowPress;
        private SerializedProperty _pressStartDelay;
        private SerializedProperty _pressCustomControllerElement;
        private SerializedProperty _pressDistanceLimit;
        private SerializedProperty _valueFormat;
        private SerializedProperty _hideAtRuntime;
        private SerializedProperty _activateOnSwipeIn;
        private SerializedProperty _stayActiveOnSwipeOut;
        private SerializedProperty _onValueChanged;
        private SerializedProperty _onTap;
        private SerializedProperty _onPressDown;
        private SerializedProperty _onPressUp;
        private SerializedProperty _axis2D;
        /// <summary>
        /// These four point through nested paths into the calibration of each axis inside _axis2D,
        /// so the common settings can be drawn without expanding the whole structure.
        /// </summary>
        private SerializedProperty _xAxis_invert;
        private SerializedProperty _xAxis_sensitivity;
        private SerializedProperty _yAxis_invert;
        private SerializedProperty _yAxis_sensitivity;

        /// <summary>
        /// EditorPrefs keys under which each section's foldout state is stored, so a section's
        /// state carries across inspectors and editor sessions on this machine.
        /// </summary>
        private const string _generalFoldoutPrefKey = "Rewired.ComponentControls.TouchPad.ShowGeneralOptions";
        private const string _customControllerOptionsFoldout = "Rewired.ComponentControls.TouchPad.ShowCustomControllerOptions";
        private const string _touchPadOptionsFoldoutPrefKey = "Rewired.ComponentControls.TouchPad.ShowTouchPadOptions";
        private const string _axisOptionsFoldoutPrefKey = "Rewired.ComponentControls.TouchPad.ShowAxisOptions";
        private const string _graphicOptionsFoldoutPrefKey = "Rewired.ComponentControls.TouchPad.ShowGraphicOptions";
        private const string _miscOptionsFoldoutPrefKey = "Rewired.ComponentControls.TouchPad.ShowMiscOptions";
        private const string _eventsFoldoutPrefKey = "Rewired.ComponentControls.TouchPad.ShowEvents";

        /// <summary>
        /// Static, so every open TouchPadEditor shares one set of foldout states; each OnEnable
        /// reloads them from EditorPrefs.
        /// </summary>
        private static bool _showGeneralOptions;
        private static bool _showCustomControllerOptions;
        private static bool _showTouchPadOptions;
        private static bool _showAxisOptions;
        private static bool _showGraphicOptions;
        private static bool _showMiscOptions;
        private static bool _showEvents;

        /// <summary>
        /// The four names match the fields drawn explicitly by the General, Touch Pad and Misc
        /// sections; the list is passed to OnInspectorGUIExcluding when the graphic section is
        /// drawn.
        /// </summary>
        private static readonly string[] excluded = new string[] {
            "_interactable",
            "_visible",
            "_hideWhenIdle",
            "_allowedMouseButtons"
        };

        /// <summary>
        /// Built lazily on the first GUI pass instead of in OnEnable, and static so one bold
        /// foldout style serves all instances.
        /// </summary>
        private static bool _didStyles;
        private static GUIStyle _foldoutBold;

        /// <summary>
        /// The base class's DoOnEnable runs first with the same serializedObject, then every
        /// property handle and foldout state is refreshed for the newly selected target.
        /// </summary>
        protected override void OnEnable() {
            DoOnEnable(this.serializedObject);

            // General
            _interactable = this.serializedObject.FindProperty("_interactable");
            _visible = this.serializedObject.FindProperty("_visible");
            _hideWhenIdle = this.serializedObject.FindProperty("_hideWhenIdle");
            _allowedMouseButtons = this.serializedObject.FindProperty("_allowedMouseButtons");

            // Touch Pad
            _useInertia = this.serializedObject.FindProperty("_useInertia");
            _inertiaFriction = this.serializedObject.FindProperty("_inertiaFriction");
            _axesToUse = this.serializedObject.FindProperty("_axesToUse");
            _horizontalAxisCustomControllerElement = this.serializedObject.FindProperty("_horizontalAxisCustomControllerElement");
            _verticalAxisCustomControllerElement = this.serializedObject.FindProperty("_verticalAxisCustomControllerElement");
            _touchPadMode = this.serializedObject.FindProperty("_touchPadMode");
            _tapTimeout = this.serializedObject.FindProperty("_tapTimeout");
            _tapCustomControllerElement = this.serializedObject.FindProperty("_tapCustomControllerElement");
            _allowTap = this.serializedObject.FindProperty("_allowTap");
            _tapDistanceLimit = this.serializedObject.FindProperty("_tapDistanceLimit");
            _allowPress = this.serializedObject.FindProperty("_allowPress");
            _pressStartDelay = this.serializedObject.FindProperty("_pressStartDelay");
            _pressCustomControllerElement = this.serializedObject.FindProperty("_pressCustomControllerElement");
            _pressDistanceLimit = this.serializedObject.FindProperty("_pressDistanceLimit");

            _valueFormat = this.serializedObject.FindProperty("_valueFormat");

            _hideAtRuntime = this.serializedObject.FindProperty("_hideAtRuntime");

            // Misc
            _activateOnSwipeIn = this.serializedObject.FindProperty("_activateOnSwipeIn");
            _stayActiveOnSwipeOut = this.serializedObject.FindProperty("_stayActiveOnSwipeOut");

            // Events
            _onValueChanged = this.serializedObject.FindProperty("_onValueChanged");
            _onTap = this.serializedObject.FindProperty("_onTap");
            _onPressDown = this.serializedObject.FindProperty("_onPressDown");
            _onPressUp = this.serializedObject.FindProperty("_onPressUp");

            // Axis
            _axis2D = this.serializedObject.FindProperty("_axis2D");
            // Dotted paths reach the invert and sensitivity fields of each axis's calibration
            // inside the _axis2D structure.
            _xAxis_invert = this.serializedObject.FindProperty("_axis2D._xAxis._calibration._invert");
            _xAxis_sensitivity = this.serializedObject.FindProperty("_axis2D._xAxis._calibration._sensitivity");
            _yAxis_invert = this.serializedObject.FindProperty("_axis2D._yAxis._calibration._invert");
            _yAxis_sensitivity = this.serializedObject.FindProperty("_axis2D._yAxis._calibration._sensitivity");

            // General
            _showGeneralOptions = EditorPrefs.GetBool(_generalFoldoutPrefKey, true);
            _showCustomControllerOptions = EditorPrefs.GetBool(_customControllerOptionsFoldout, true);
            _showTouchPadOptions = EditorPrefs.GetBool(_touchPadOptionsFoldoutPrefKey, true);
            _showAxisOptions = EditorPrefs.GetBool(_axisOptionsFoldoutPrefKey, true);
            _showGraphicOptions = EditorPrefs.GetBool(_graphicOptionsFoldoutPrefKey, true);
            _showMiscOptions = EditorPrefs.GetBool(_miscOptionsFoldoutPrefKey, true);
            // Missing keys fall back to open for every section except Events, which starts
            // collapsed.
            _showEvents = EditorPrefs.GetBool(_eventsFoldoutPrefKey, false);
        }

        public override void OnInspectorGUI() {
            // The flag lets later passes skip style setup once the bold foldout style exists.
            if(!_didStyles) CheckStyles();

            TouchPad comp = target as TouchPad;
            EditorGUILayout.Space();
            // The "as" cast yields null both when no controller is found and when the found one is
            // not a TouchController, and drawing goes on in either case; the custom controller
            // section then skips itself.
            Rewired.ComponentControls.TouchController cont = comp.FindController() as TouchController;

            // Check required component
            if(cont == null) {
                // The error text names the type the TouchPad reports it needs, so the message
                // follows that type rather than a fixed name.
                var cc = comp.GetRequiredControllerType();
                EditorGUILayout.HelpBox(cc.Name + " component could not be found. You must have a " + cc.Name + " component on this or a parent GameObject.", MessageType.Error);
                EditorGUILayout.Space();
            }

            // Update the serializedProperty - always do this in the beginning of OnInspectorGUI.
            serializedObject.Update();

            // The custom controller section reads _axesToUse, _allowTap and _allowPress before the
            // Touch Pad section can change them. A toggle made below shows up there on the next
            // GUI pass.
            DrawGeneralOptions();
            DrawCustomControllerOptions(cont);
            DrawTouchPadOptions();
            DrawAxisOptions();

            // Edits from the first four sections are written to the target here, so none are still
            // pending while the inherited graphic drawing runs.
            serializedObject.ApplyModifiedProperties();

            DrawGraphicOptions();

            // Re-reads the target so the Misc and Events sections start from whatever the graphic
            // section wrote.
            serializedObject.Update();

            DrawMiscOptions();
            DrawEventOptions();
            EditorGUILayout.Space();

            // Apply changes to the serializedProperty - always do this in the end of OnInspectorGUI.
            serializedObject.ApplyModifiedProperties();
        }

        /// <summary>
        /// Each section follows the same pattern. The change check wraps only the foldout, so
        /// EditorPrefs is written and scene views repainted only when the section is toggled, and a
        /// collapsed section draws nothing else.
        /// </summary>
        private void DrawGeneralOptions() {
            EditorGUI.BeginChangeCheck();
            _showGeneralOptions = EditorGUILayout.Foldout(_showGeneralOptions, "General Options", _foldoutBold);
            if(EditorGUI.EndChangeCheck()) {
                EditorPrefs.SetBool(_generalFoldoutPrefKey, _showGeneralOptions);
                SceneView.RepaintAll();
            }
            if(!_showGeneralOptions) return;

            EditorGUILayout.PropertyField(_interactable);
            EditorGUILayout.PropertyField(_visible);
            EditorGUILayout.Space();
        }

        private void DrawTouchPadOptions() {
            EditorGUI.BeginChangeCheck();
            _showTouchPadOptions = EditorGUILayout.Foldout(_showTouchPadOptions, "Touch Pad Options", _foldoutBold);
            if(EditorGUI.EndChangeCheck()) {
                EditorPrefs.SetBool(_touchPadOptionsFoldoutPrefKey, _showTouchPadOptions);
                SceneView.RepaintAll();
            }
            if(!_showTouchPadOptions) return;

            // Mouse buttons are drawn here even though the handle is fetched under General in
            // OnEnable, which is why the name is in the excluded list.
            EditorGUILayout.PropertyField(_allowedMouseButtons);
            EditorGUILayout.PropertyField(_axesToUse);
            EditorGUILayout.PropertyField(_touchPadMode);
            EditorGUILayout.PropertyField(_valueFormat);

            // Inertia and its friction are offered only while the stored touch pad mode value is
            // 0; in any other mode both stay serialized but hidden.
            if(_touchPadMode.intValue == 0) {
                EditorGUILayout.PropertyField(_useInertia);
                if(_useInertia.boolValue) {
                    EditorGUI.indentLevel++;
                    EditorGUILayout.PropertyField(_inertiaFriction);
                    EditorGUI.indentLevel--;
                }
            }

            // The swipe options are fetched under Misc in OnEnable but drawn in this section.
            EditorGUILayout.PropertyField(_activateOnSwipeIn);
            EditorGUILayout.PropertyField(_stayActiveOnSwipeOut);

            // Timeout and distance limit are indented under the toggle and hidden while tapping is
            // off; their stored values are kept.
            EditorGUILayout.PropertyField(_allowTap);
            if(_allowTap.boolValue) {
                EditorGUI.indentLevel++;
                EditorGUILayout.PropertyField(_tapTimeout);
                EditorGUILayout.PropertyField(_tapDistanceLimit);
                EditorGUI.indentLevel--;
            }

            // Press fields follow the same rule as tap: visible and indented only while pressing
            // is allowed.
            EditorGUILayout.PropertyField(_allowPress);
            if(_allowPress.boolValue) {
                EditorGUI.indentLevel++;
                EditorGUILayout.PropertyField(_pressStartDelay);
                EditorGUILayout.PropertyField(_pressDistanceLimit);
                EditorGUI.indentLevel--;
            }

            EditorGUILayout.Space();
        }

        /// <summary>
        /// The quick invert and sensitivity fields follow the axes mode. The Advanced entry then
        /// draws the whole _axis2D structure with its children in every mode, so those same values
        /// can also be edited there.
        /// </summary>
        private void DrawAxisOptions() {
            EditorGUI.BeginChangeCheck();
            _showAxisOptions = EditorGUILayout.Foldout(_showAxisOptions, "Axis Options", _foldoutBold);
            if(EditorGUI.EndChangeCheck()) {
                EditorPrefs.SetBool(_axisOptionsFoldoutPrefKey, _showAxisOptions);
                SceneView.RepaintAll();
            }
            if(!_showAxisOptions) return;

            // For example, with Vertical only the Y fields appear, with Horizontal only the X
            // fields, and TwoD passes both checks and shows all four.
            if(_axesToUse.intValue == (int)TouchAxesMode.TwoD || _axesToUse.intValue == (int)TouchAxesMode.Horizontal) {
                EditorGUILayout.PropertyField(_xAxis_invert, new GUIContent("Invert Horizontal Axis", "Inverts the X axis value."));
                EditorGUILayout.PropertyField(_xAxis_sensitivity, new GUIContent("Horizontal Axis Sensitivity", "Sensitivity of the X axis."));
            }
            if(_axesToUse.intValue == (int)TouchAxesMode.TwoD || _axesToUse.intValue == (int)TouchAxesMode.Vertical) {
                EditorGUILayout.PropertyField(_yAxis_invert, new GUIContent("Invert Vertical Axis", "Inverts the Y axis value."));
                EditorGUILayout.PropertyField(_yAxis_sensitivity, new GUIContent("Vertical Axis Sensitivity", "Sensitivity of the Y axis."));
            }

            // Advanced axis options
            EditorGUILayout.PropertyField(_axis2D, new GUIContent("Advanced", "Advanced configuration options for the axes."), true);
            EditorGUILayout.Space();
        }

        /// <summary>
        /// The whole section, its foldout included, is skipped unless a TouchController was found
        /// and its useCustomController flag is set.
        /// </summary>
        private void DrawCustomControllerOptions(Rewired.ComponentControls.TouchController cont) {
            if(cont == null || !cont.useCustomController) return;

            EditorGUI.BeginChangeCheck();
            _showCustomControllerOptions = EditorGUILayout.Foldout(_showCustomControllerOptions, "Custom Controller Options", _foldoutBold);
            if(EditorGUI.EndChangeCheck()) {
                EditorPrefs.SetBool(_customControllerOptionsFoldout, _showCustomControllerOptions);
                SceneView.RepaintAll();
            }
            if(!_showCustomControllerOptions) return;

            // input manager reference
            SerializedProperty rmEditorCurSerProp = null;
            // The input manager is read from the controller's own serialized field; the value
            // stays null if the property isn't found or holds something other than an
            // InputManager_Base, and it is passed on in either case.
            SerializedObjectTools.TryGetSerializedProperty(cont, "_rewiredInputManager", out rmEditorCurSerProp);
            InputManager_Base inputManager = rmEditorCurSerProp != null ? rmEditorCurSerProp.objectReferenceValue as InputManager_Base : null;

            // Element targets use the same axis rule as DrawAxisOptions. Tap and press targets
            // appear only while their toggles are on, using the values as read at the start of
            // this pass.
            if(_axesToUse.intValue == (int)TouchAxesMode.TwoD || _axesToUse.intValue == (int)TouchAxesMode.Horizontal) {
                InspectorTools.DrawCustomControllerElementTargetForFloatProperty(inputManager, cont, _horizontalAxisCustomControllerElement);
            }
            if(_axesToUse.intValue == (int)TouchAxesMode.TwoD || _axesToUse.intValue == (int)TouchAxesMode.Vertical) {
                InspectorTools.DrawCustomControllerElementTargetForFloatProperty(inputManager, cont, _verticalAxisCustomControllerElement);
            }
            if(_allowTap.boolValue) {
                InspectorTools.DrawCustomControllerElementTargetForBoolProperty(inputManager, cont, _tapCustomControllerElement);
            }
            if(_allowPress.boolValue) {
                InspectorTools.DrawCustomControllerElementTargetForBoolProperty(inputManager, cont, _pressCustomControllerElement);
            }
            EditorGUILayout.Space();
        }

        /// <summary>
        /// Drawn after the second Update, so these two fields reflect any change made by the
        /// graphic section.
        /// </summary>
        private void DrawMiscOptions() {
            EditorGUI.BeginChangeCheck();
            _showMiscOptions = EditorGUILayout.Foldout(_showMiscOptions, "Misc Options", _foldoutBold);
            if(EditorGUI.EndChangeCheck()) {
                EditorPrefs.SetBool(_miscOptionsFoldoutPrefKey, _showMiscOptions);
                SceneView.RepaintAll();
            }
            if(!_showMiscOptions) return;

            EditorGUILayout.PropertyField(_hideAtRuntime);
            EditorGUILayout.PropertyField(_hideWhenIdle);
            EditorGUILayout.Space();
        }

        /// <summary>
        /// The four UnityEvent fields are drawn first, then the inherited DrawEvents adds the base
        /// class's event fields below them.
        /// </summary>
        private void DrawEventOptions() {
            EditorGUI.BeginChangeCheck();
            _showEvents = EditorGUILayout.Foldout(_showEvents, "Events", _foldoutBold);
            if(EditorGUI.EndChangeCheck()) {
                EditorPrefs.SetBool(_eventsFoldoutPrefKey, _showEvents);
                SceneView.RepaintAll();
            }
            if(!_showEvents) return;

            EditorGUILayout.PropertyField(_onValueChanged);
            EditorGUILayout.PropertyField(_onTap);
            EditorGUILayout.PropertyField(_onPressDown);
            EditorGUILayout.PropertyField(_onPressUp);
            DrawEvents();
        }

        /// <summary>
        /// Unlike the other sections, this one runs outside an update and apply pair;
        /// OnInspectorGUI brackets it with the apply before and the Update after.
        /// </summary>
        private void DrawGraphicOptions() {
            EditorGUI.BeginChangeCheck();
            _showGraphicOptions = EditorGUILayout.Foldout(_showGraphicOptions, "Graphic Options", _foldoutBold);
            if(EditorGUI.EndChangeCheck()) {
                EditorPrefs.SetBool(_graphicOptionsFoldoutPrefKey, _showGraphicOptions);
                SceneView.RepaintAll();
            }
            if(!_showGraphicOptions) return;

            // The flag passed with the excluded names is forwarded unchanged to the inherited
            // helper.
            OnInspectorGUIExcluding(excluded, true);
            EditorGUILayout.Space();
        }

        /// <summary>
        /// Copies the editor's foldout style and makes it bold, leaving the shared
        /// EditorStyles.foldout unchanged; the flag set at the end keeps OnInspectorGUI from
        /// calling this again while the static fields persist.
        /// </summary>
        private void CheckStyles() {
            if(_foldoutBold == null) {
                _foldoutBold = new GUIStyle(EditorStyles.foldout);
                _foldoutBold.fontStyle = FontStyle.Bold;
            }
            if(_didStyles)
                return;

            _didStyles = true;
        }
    }
}
