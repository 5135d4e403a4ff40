/*
 * Draws a custom Unity inspector for the TouchButton component and groups its serialized fields
 * into collapsible sections. OnEnable first runs the base class's DoOnEnable, then caches each
 * SerializedProperty by field name and restores each section's expanded state from EditorPrefs.
 * OnInspectorGUI refreshes the serialized object, draws the sections in a fixed order and writes
 * the edits back. Which nested fields appear depends on the live component rather than its
 * serialized copy, so a toggle's dependent fields show up on the repaint after its change is
 * applied. The foldout flags and the bold foldout style are static, so every open instance of this
 * editor shares them.
 */
using UnityEngine;
using UnityEditor;
using Rewired;
using Rewired.ComponentControls;
using Rewired.Utils;
using Rewired.Editor.EditorUtils;

namespace Rewired.Editor.ComponentControls {
	using UInput = Rewired.InputManager;
	
    /// <summary>
    /// Makes this class the inspector Unity uses for TouchButton; the two browsable attributes hide
    /// it from IDE completion and property grids.
    /// </summary>
    [CustomEditor(typeof(TouchButton))]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
    [System.ComponentModel.Browsable(false)]
	public sealed class TouchButtonEditor : TouchInteractableEditor {

        /// <summary>
        /// EditorPrefs keys that store each section's expanded state across editor sessions, one
        /// key for each static foldout flag below.
        /// </summary>
        private const string showGeneralOptionsKey = "Rewired.ComponentControls.TouchButton.ShowGeneralOptions";
        private const string showCustomControllerOptionsKey = "Rewired.ComponentControls.TouchButton.ShowCustomControllerOptions";
        private const string showButtonOptionsKey = "Rewired.ComponentControls.TouchButton.ShowButtonOptions";
        private const string showAxisOptionsKey = "Rewired.ComponentControls.TouchButton.ShowAxisOptions";
        private const string showGraphicOptionsKey = "Rewired.ComponentControls.TouchButton.ShowGraphicOptions";
        private const string showMiscOptionsKey = "Rewired.ComponentControls.TouchButton.ShowMiscOptions";
        private const string showEventsKey = "Rewired.ComponentControls.TouchButton.ShowEvents";
    	
        /// <summary>
        /// Handles to the target's serialized fields, resolved by name in OnEnable; if a field on
        /// TouchButton is renamed, its string here must change with it.
        /// </summary>
        private SerializedProperty property_interactable;
        private SerializedProperty property_visible;
        private SerializedProperty property_hideWhenIdle;
        private SerializedProperty property_allowedMouseButtons;
        private SerializedProperty property_targetCustomControllerElement;

        private SerializedProperty property_buttonType;
        private SerializedProperty property_activateOnSwipeIn;
        private SerializedProperty property_stayActiveOnSwipeOut;
        private SerializedProperty property_axis;

        private SerializedProperty property_useDigitalAxisSimulation;
        private SerializedProperty property_digitalAxisSensitivity;
        private SerializedProperty property_digitalAxisGravity;
        private SerializedProperty property_touchRegion;
        private SerializedProperty property_useTouchRegionOnly;
        private SerializedProperty property_moveToTouchPosition;
        private SerializedProperty property_animateOnMoveToTouch;
        private SerializedProperty property_moveToTouchSpeed;
        private SerializedProperty property_returnOnRelease;
        private SerializedProperty property_animateOnReturn;
        private SerializedProperty property_returnSpeed;
        private SerializedProperty property_manageRaycasting;
        private SerializedProperty property_followTouchPosition;

        private SerializedProperty property_onButtonValueChanged;
        private SerializedProperty property_onAxisValueChanged;
        private SerializedProperty property_onButtonDown;
        private SerializedProperty property_onButtonUp;

        /// <summary>
        /// Points at a leaf nested inside the _axis field, so the invert flag can be shown on its
        /// own, outside the Advanced block that draws the whole axis.
        /// </summary>
        private SerializedProperty property_axis_calibration_invert;

		/// <summary>
		/// Expanded state of each section. Because these are static, toggling a section in one
		/// inspector changes it for all of them, and OnEnable reloads them from EditorPrefs each
		/// time an editor instance is enabled.
		/// </summary>
		private static bool showGeneralOptions;
        private static bool showCustomControllerOptions;
        private static bool showButtonOptions;
        private static bool showAxisOptions;
        private static bool showGraphicOptions;
        private static bool showMiscOptions;
        private static bool showEvents;

        /// <summary>
        /// Field names passed to OnInspectorGUIExcluding in Graphic Options. This editor draws each
        /// of them itself: the first two under General Options, _allowedMouseButtons under Button
        /// Options and _hideWhenIdle under Misc Options.
        /// </summary>
        private static string[] lateProperties = new string[] {
            "_interactable",
            "_visible",
            "_hideWhenIdle",
            "_allowedMouseButtons"
        };

        /// <summary>
        /// stylesSetup guards SetupStyles, so the bold foldout style is built once and then reused
        /// by every section header.
        /// </summary>
        private static bool stylesSetup;
        private static GUIStyle _LargeFoldoutStyle;

#region Setup

	    /// <summary>
	    /// Base setup runs first through DoOnEnable, then the property handles are cached. When no
	    /// preference is stored yet, Events starts collapsed and every other section starts
	    /// expanded.
	    /// </summary>
	    protected override void OnEnable() {
            DoOnEnable(this.serializedObject);

            this.property_interactable = this.serializedObject.FindProperty("_interactable");
            this.property_visible = this.serializedObject.FindProperty("_visible");
            this.property_hideWhenIdle = this.serializedObject.FindProperty("_hideWhenIdle");
            this.property_allowedMouseButtons = this.serializedObject.FindProperty("_allowedMouseButtons");
            this.property_targetCustomControllerElement = this.serializedObject.FindProperty("_targetCustomControllerElement");

            this.property_buttonType = this.serializedObject.FindProperty("_buttonType");
            this.property_activateOnSwipeIn = this.serializedObject.FindProperty("_activateOnSwipeIn");
            this.property_stayActiveOnSwipeOut = this.serializedObject.FindProperty("_stayActiveOnSwipeOut");
            this.property_axis = this.serializedObject.FindProperty("_axis");

            this.property_useDigitalAxisSimulation = this.serializedObject.FindProperty("_useDigitalAxisSimulation");
            this.property_digitalAxisSensitivity = this.serializedObject.FindProperty("_digitalAxisSensitivity");
            this.property_digitalAxisGravity = this.serializedObject.FindProperty("_digitalAxisGravity");
            this.property_touchRegion = this.serializedObject.FindProperty("_touchRegion");
            this.property_useTouchRegionOnly = this.serializedObject.FindProperty("_useTouchRegionOnly");
            this.property_moveToTouchPosition = this.serializedObject.FindProperty("_moveToTouchPosition");
            this.property_animateOnMoveToTouch = this.serializedObject.FindProperty("_animateOnMoveToTouch");
            this.property_moveToTouchSpeed = this.serializedObject.FindProperty("_moveToTouchSpeed");
            this.property_returnOnRelease = this.serializedObject.FindProperty("_returnOnRelease");
            this.property_animateOnReturn = this.serializedObject.FindProperty("_animateOnReturn");
            this.property_returnSpeed = this.serializedObject.FindProperty("_returnSpeed");
            this.property_manageRaycasting = this.serializedObject.FindProperty("_manageRaycasting");
            this.property_followTouchPosition = this.serializedObject.FindProperty("_followTouchPosition");

            this.property_onButtonValueChanged = this.serializedObject.FindProperty("_onButtonValueChanged");
            this.property_onAxisValueChanged = this.serializedObject.FindProperty("_onAxisValueChanged");
            this.property_onButtonDown = this.serializedObject.FindProperty("_onButtonDown");
            this.property_onButtonUp = this.serializedObject.FindProperty("_onButtonUp");

            // The dotted path walks from _axis into its _calibration child and then down to
            // _invert.
            this.property_axis_calibration_invert = this.serializedObject.FindProperty("_axis._calibration._invert");

			showGeneralOptions = EditorPrefs.GetBool(showGeneralOptionsKey, true);
			showCustomControllerOptions = EditorPrefs.GetBool(showCustomControllerOptionsKey, true);
			showButtonOptions = EditorPrefs.GetBool(showButtonOptionsKey, true);
			showAxisOptions = EditorPrefs.GetBool(showAxisOptionsKey, true);
			showGraphicOptions = EditorPrefs.GetBool(showGraphicOptionsKey, true);
			showMiscOptions = EditorPrefs.GetBool(showMiscOptionsKey, true);
			showEvents = EditorPrefs.GetBool(showEventsKey, false);
	    }
	    
	    /// <summary>
	    /// Copies the stock foldout style and makes it bold. The null check keeps a style that
	    /// already exists, and stylesSetup is set in either case, so OnInspectorGUI stops calling
	    /// this.
	    /// </summary>
	    private static void SetupStyles() {
            if(_LargeFoldoutStyle == null) {
	            _LargeFoldoutStyle = new GUIStyle(EditorStyles.foldout);
                _LargeFoldoutStyle.fontStyle = FontStyle.Bold;
            }
            stylesSetup = true;
	    }

#endregion

		/// <summary>
		/// Draws General, Custom Controller, Button, Axis, Graphic, Misc and Events in that order.
		/// Each section header uses the same pattern: a change check wraps the foldout, and when it
		/// changes, the new state is saved to EditorPrefs and all scene views are repainted.
		/// </summary>
		public override void OnInspectorGUI() {
			#region Setup Variables
            if(!stylesSetup) SetupStyles();

            // The inspected component. Its plain properties, read below to decide what to show,
            // lag behind this pass's serialized edits until ApplyModifiedProperties writes them
            // back.
            var target = this.target as Rewired.ComponentControls.TouchButton;
            EditorGUILayout.Space();

            // Null both when no controller is found and when the one found is not a
            // TouchController. The error box does not stop drawing; it only means the Custom
            // Controller section is skipped.
            var controller = target.FindController() as Rewired.ComponentControls.TouchController;
            if(controller == null) {
                EditorGUILayout.HelpBox(target.GetRequiredControllerType().Name + " component could not be found. You must have a " + target.GetRequiredControllerType().Name + " component on this or a parent GameObject.", MessageType.Error);
                EditorGUILayout.Space();
            }

            // Loads the component's current values into the serialized object before any field is
            // drawn.
            serializedObject.Update();

            #endregion
			
            #region General Options

            EditorGUI.BeginChangeCheck();
            showGeneralOptions = EditorGUILayout.Foldout(showGeneralOptions, "General Options", _LargeFoldoutStyle);
            if(EditorGUI.EndChangeCheck()) {
                EditorPrefs.SetBool(showGeneralOptionsKey, showGeneralOptions);
                SceneView.RepaintAll();
            }
            if(showGeneralOptions) {
                EditorGUILayout.PropertyField(property_interactable);
                EditorGUILayout.PropertyField(property_visible);
                EditorGUILayout.Space();
            }

            #endregion

            #region Custom Controller Options

            // Shown only when a TouchController exists and is set to use a custom controller;
            // otherwise there is no element target to choose.
            if(controller != null && controller.useCustomController) {
                EditorGUI.BeginChangeCheck();
                showCustomControllerOptions = EditorGUILayout.Foldout(showCustomControllerOptions, "Custom Controller Options", _LargeFoldoutStyle);
                if(EditorGUI.EndChangeCheck()) {
                    EditorPrefs.SetBool(showCustomControllerOptionsKey, showCustomControllerOptions);
                    SceneView.RepaintAll();
                }
                if(showCustomControllerOptions) {
                    // The input manager is read from the controller's _rewiredInputManager field
                    // through its serialized form; if no property comes back, the picker is still
                    // drawn, with a null manager.
                    SerializedProperty rewiredInputManagerProp = null;
                    SerializedObjectTools.TryGetSerializedProperty(controller, "_rewiredInputManager", out rewiredInputManagerProp);
                    InputManager_Base inputManager = rewiredInputManagerProp != null ? rewiredInputManagerProp.objectReferenceValue as InputManager_Base : null;
                    InspectorTools.DrawCustomControllerElementTargetForFloatProperty(inputManager, controller, property_targetCustomControllerElement);
                    EditorGUILayout.Space();
                }
            }

            #endregion

			#region Button Options			

            EditorGUI.BeginChangeCheck();
			showButtonOptions = EditorGUILayout.Foldout(showButtonOptions, "Button Options", _LargeFoldoutStyle);
            if(EditorGUI.EndChangeCheck()) {
                EditorPrefs.SetBool(showButtonOptionsKey, showButtonOptions);
                SceneView.RepaintAll();
            }
            if(showButtonOptions) {
                EditorGUILayout.PropertyField(property_allowedMouseButtons);
                EditorGUILayout.PropertyField(property_buttonType);
                EditorGUILayout.PropertyField(property_activateOnSwipeIn);

                // The swipe-out toggle is greyed out whenever the button's settings force it on;
                // the stored value itself is forced at the end of this section.
                EditorGUI.BeginDisabledGroup(ForcesStayActiveOnSwipeOut(target));
                EditorGUILayout.PropertyField(property_stayActiveOnSwipeOut);
                EditorGUI.EndDisabledGroup();

                EditorGUI.BeginChangeCheck();
                EditorGUILayout.PropertyField(property_followTouchPosition);
                // Follow-touch and move-to-touch are exclusive branches. The return settings
                // appear under followTouchPosition when it is on, and under moveToTouchPosition
                // only when following is off, so the return fields are drawn at most once per
                // pass.
                if(target.followTouchPosition) {
                    EditorGUI.indentLevel += 1;
                    EditorGUILayout.PropertyField(property_returnOnRelease);
                    if(target.returnOnRelease) {
                        EditorGUILayout.PropertyField(property_animateOnReturn);
                        if(target.animateOnReturn) {
                            EditorGUILayout.PropertyField(property_returnSpeed);
                        }
                    }
                    EditorGUI.indentLevel -= 1;
                }

                // Region options appear only once a touch region is assigned; useTouchRegionOnly
                // is shown whatever the follow mode is.
                EditorGUILayout.PropertyField(property_touchRegion);
                if(target.touchRegion != null) {
                    EditorGUI.indentLevel += 1;
                    EditorGUILayout.PropertyField(property_useTouchRegionOnly);
                    // Moving to the touch position is offered only when following is off, because
                    // the follow branch above already covers the return settings.
                    if(!target.followTouchPosition) {
                        EditorGUILayout.PropertyField(property_moveToTouchPosition);
                        if(target.moveToTouchPosition) {
                            EditorGUILayout.PropertyField(property_animateOnMoveToTouch);
                            if(target.animateOnMoveToTouch) {
                                EditorGUILayout.PropertyField(property_moveToTouchSpeed);
                            }
                            EditorGUILayout.PropertyField(property_returnOnRelease);
                            if(target.returnOnRelease) {
                                EditorGUILayout.PropertyField(property_animateOnReturn);
                                if(target.animateOnReturn) {
                                    EditorGUILayout.PropertyField(property_returnSpeed);
                                }
                            }
                        }
                    }
                    EditorGUI.indentLevel -= 1;
                }

                // Writes true into the serialized flag, which the disabled toggle cannot do. The
                // check reads the component, so a forcing change made in this pass takes effect on
                // the next pass. With following on and no touch region, the flag is forced to
                // true; with a region assigned and useTouchRegionOnly on, it keeps whatever value
                // was stored.
                if(ForcesStayActiveOnSwipeOut(target)) {
                    property_stayActiveOnSwipeOut.boolValue = true;
                }
                EditorGUILayout.Space();
            }

			#endregion

			#region Axis Options

            EditorGUI.BeginChangeCheck();
			showAxisOptions = EditorGUILayout.Foldout(showAxisOptions, "Axis Options", _LargeFoldoutStyle);
            if(EditorGUI.EndChangeCheck()) {
				EditorPrefs.SetBool(showAxisOptionsKey, showAxisOptions);
                SceneView.RepaintAll();
            }
			if(showAxisOptions) {
                EditorGUILayout.PropertyField(property_useDigitalAxisSimulation);
				// Sensitivity and gravity are shown only while digital axis simulation is on.
				if(target.useDigitalAxisSimulation) {
					EditorGUILayout.PropertyField(property_digitalAxisSensitivity);
					EditorGUILayout.PropertyField(property_digitalAxisGravity);
				}
                EditorGUILayout.PropertyField(property_axis_calibration_invert, new GUIContent("Invert Axis Value", "Inverts the axis value of the button."));
                // The final true draws the whole axis with its children, so the invert flag shown
                // above appears again inside this block.
                EditorGUILayout.PropertyField(property_axis, new GUIContent("Advanced", "Advanced configuration options for the axis."), true);
                EditorGUILayout.Space();
			}

            // Writes this pass's edits to the component before the base class draws the graphic
            // fields, so that drawing starts from current values.
            serializedObject.ApplyModifiedProperties();

			#endregion

			#region Graphic Options

            EditorGUI.BeginChangeCheck();
			showGraphicOptions = EditorGUILayout.Foldout(showGraphicOptions, "Graphic Options", _LargeFoldoutStyle);
            if(EditorGUI.EndChangeCheck()) {
				EditorPrefs.SetBool(showGraphicOptionsKey, showGraphicOptions);
                SceneView.RepaintAll();
            }
			if(showGraphicOptions) {
				// Passes the drawing of the remaining fields to the base class, along with
				// lateProperties and true.
				OnInspectorGUIExcluding(lateProperties, true);
				EditorGUILayout.Space();
			}

            // Re-reads the component after the base class has drawn, so the Misc and Events fields
            // start from its current state.
            serializedObject.Update();

			#endregion

            #region Misc Options

            EditorGUI.BeginChangeCheck();
			showMiscOptions = EditorGUILayout.Foldout(showMiscOptions, "Misc Options", _LargeFoldoutStyle);
            if(EditorGUI.EndChangeCheck()) {
                EditorPrefs.SetBool(showMiscOptionsKey, showMiscOptions);
                SceneView.RepaintAll();
            }
            if(showMiscOptions) {
                EditorGUILayout.PropertyField(property_hideWhenIdle);
                EditorGUILayout.PropertyField(property_manageRaycasting);

                // Warns when the running Unity version lacks Graphic.raycastTarget, since features
                // that toggle the raycast target will not work correctly.
                if(!Rewired.Utils.UnityTools.supportsUnityUIGraphicRaycastTarget) {
                    EditorGUILayout.HelpBox("You are using Unity " + Application.unityVersion + " which does not support Graphic.raycastTarget. Certain features that require toggling of the raycast target state will not work correctly. Upgrade to Unity 5.3+ for full support.", MessageType.Warning);
                }
                EditorGUILayout.Space();
            }

            #endregion

			#region Events

            EditorGUI.BeginChangeCheck();
			showEvents = EditorGUILayout.Foldout(showEvents, "Events", _LargeFoldoutStyle);
            if(EditorGUI.EndChangeCheck()) {
				EditorPrefs.SetBool(showEventsKey, showEvents);
                SceneView.RepaintAll();
            }
			// The four button events are drawn explicitly, then DrawEvents from the base class is
			// called.
			if(showEvents) {
                EditorGUILayout.PropertyField(property_onButtonDown);
                EditorGUILayout.PropertyField(property_onButtonUp);
                EditorGUILayout.PropertyField(property_onButtonValueChanged);
                EditorGUILayout.PropertyField(property_onAxisValueChanged);
                DrawEvents();
            }

            EditorGUILayout.Space();

			#endregion

            // Commits the edits made in Misc Options and Events, which were drawn after the
            // earlier apply.
            serializedObject.ApplyModifiedProperties();
		}

        /// <summary>
        /// True when the button follows the touch and is not confined to its touch region.
        /// Following with no region, or with a region but useTouchRegionOnly off, forces the
        /// swipe-out flag on; not following never forces it.
        /// </summary>
        private bool ForcesStayActiveOnSwipeOut(Rewired.ComponentControls.TouchButton button) {
            if(!button.followTouchPosition) return false;
            if(button.touchRegion != null && button.useTouchRegionOnly) return false;
            return true;
        }
	}
}
