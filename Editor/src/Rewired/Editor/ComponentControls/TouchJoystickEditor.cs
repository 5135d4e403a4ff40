/*
 * Custom Unity inspector for the TouchJoystick component. OnEnable binds a SerializedProperty to
 * each serialized field and restores which foldout sections are open from EditorPrefs.
 * OnInspectorGUI then draws the sections in a fixed order: General, Custom Controller, Joystick,
 * Axis, Graphic, Misc and Events. Dependent fields appear only when the option that governs them
 * is set. The foldout flags and header style are static, so every TouchJoystick inspector shares
 * them, and a toggle is written back to EditorPrefs at once. The Custom Controller section appears
 * only when a TouchController is found and its useCustomController is set.
 */
using UnityEngine;
using UnityEditor;
using System;
using Rewired.ComponentControls;
using Rewired.Editor.EditorUtils;
using Rewired.Utils;
using System.ComponentModel;

namespace Rewired.Editor.ComponentControls {
    /// <summary>
    /// CustomEditor makes Unity use this class whenever a TouchJoystick is inspected. The
    /// EditorBrowsable and Browsable attributes keep the type out of code completion and property
    /// browsers.
    /// </summary>
    [CustomEditor(typeof(TouchJoystick))]
    [EditorBrowsable(EditorBrowsableState.Never)]
    [Browsable(false)]
    public sealed class TouchJoystickEditor : TouchInteractableEditor {

        /// <summary>
        /// EditorPrefs keys that remember which sections are open. EditorPrefs is per user and not
        /// per object, so one toggle affects the inspector of every TouchJoystick.
        /// </summary>
        private const string showGeneralOptionsKey = "Rewired.ComponentControls.TouchJoystick.ShowGeneralOptions";
        private const string showAxisOptionsKey = "Rewired.ComponentControls.TouchJoystick.ShowAxisOptions";
        private const string showJoystickOptionsKey = "Rewired.ComponentControls.TouchJoystick.ShowJoystickOptions";
        private const string showCustomControllerOptionsKey = "Rewired.ComponentControls.TouchJoystick.ShowCustomControllerOptions";
        private const string showGraphicOptionsKey = "Rewired.ComponentControls.TouchJoystick.ShowGraphicOptions";
        private const string showMiscOptionsKey = "Rewired.ComponentControls.TouchJoystick.ShowMiscOptions";
        private const string showEventsKey = "Rewired.ComponentControls.TouchJoystick.ShowEvents";

        // Base
        SerializedProperty p_interactable;

        // Main Controls
        SerializedProperty p_visible;
        SerializedProperty p_hideWhenIdle;
        SerializedProperty p_stickTransform;

        // Axis Control
        SerializedProperty p_allowedMouseButtons;
        /// <summary>
        /// Each p_ field is bound in OnEnable by the backing field name on the component. A renamed
        /// field on TouchJoystick must be renamed in the FindProperty string too, or the property
        /// comes back null.
        /// </summary>
        SerializedProperty p_axesToUse;
        SerializedProperty p_horizontalAxisCustomControllerElement;
        SerializedProperty p_verticalAxisCustomControllerElement;
        SerializedProperty p_stickRange;
        SerializedProperty p_digitalModeDeadZone;
        SerializedProperty p_scaleStickRange;
        SerializedProperty p_axis2D;

        // Touch Control
        SerializedProperty p_tapCustomControllerElement;
        SerializedProperty p_joystickMode;
        SerializedProperty p_snapDirections;
        SerializedProperty p_snapStickToTouch;
        SerializedProperty p_centerStickOnRelease;
        SerializedProperty p_touchRegion;
        SerializedProperty p_useTouchRegionOnly;
        SerializedProperty p_activateOnSwipeIn;
        SerializedProperty p_stayActiveOnSwipeOut;
        SerializedProperty p_moveToTouchPosition;
        SerializedProperty p_followTouchPosition;
        SerializedProperty p_moveToTouchSpeed;
        SerializedProperty p_animateOnMoveToTouch;
        SerializedProperty p_returnOnRelease;
        SerializedProperty p_returnSpeed;
        SerializedProperty p_animateOnReturn;
        SerializedProperty p_tapDistanceLimit;
        SerializedProperty p_manageRaycasting;
        SerializedProperty p_allowTap;
        SerializedProperty p_tapTimeout;
        SerializedProperty p_onTap;

        // Events
        SerializedProperty p_onValueChanged;
        SerializedProperty p_onStickPositionChanged;
        SerializedProperty p_onTouchStarted;
        SerializedProperty p_onTouchEnded;

        // Special cases
        SerializedProperty p_xAxisInvert;
        SerializedProperty p_yAxisInvert;

        /// <summary>
        /// The static foldout flags are reloaded from EditorPrefs in every OnEnable and saved
        /// whenever their foldout changes.
        /// </summary>
        [NonSerialized]
        private static bool showGeneralOptions;
        [NonSerialized]
        private static bool showCustomControllerOptions;
        [NonSerialized]
        private static bool showJoystickOptions;
        [NonSerialized]
        private static bool showAxisOptions;
        [NonSerialized]
        private static bool showGraphicOptions;
        [NonSerialized]
        private static bool showMiscOptions;
        [NonSerialized]
        private static bool showEvents;

        /// <summary>
        /// Fields that this editor draws itself in the General, Joystick and Misc sections. They
        /// are passed to OnInspectorGUIExcluding in the Graphic Options section.
        /// </summary>
        private static string[] excludedFields = new string[] { "_interactable", "_visible", "_hideWhenIdle", "_allowedMouseButtons" };

        /// <summary>
        /// Built lazily by InitializeStyles on the first OnInspectorGUI, then reused by every
        /// instance for the rest of the editor session.
        /// </summary>
        private static bool _stylesInitialized;
        private static GUIStyle _headerStyle;

        /// <summary>
        /// The base class is set up first, then every property is looked up by its serialized path.
        /// </summary>
        protected override void OnEnable() {
            base.DoOnEnable(this.serializedObject);

            p_interactable = this.serializedObject.FindProperty("_interactable");

            p_visible = this.serializedObject.FindProperty("_visible");
            p_hideWhenIdle = this.serializedObject.FindProperty("_hideWhenIdle");
            p_allowedMouseButtons = this.serializedObject.FindProperty("_allowedMouseButtons");

            p_stickTransform = this.serializedObject.FindProperty("_stickTransform");

            p_axesToUse = this.serializedObject.FindProperty("_axesToUse");
            p_horizontalAxisCustomControllerElement = this.serializedObject.FindProperty("_horizontalAxisCustomControllerElement");
            p_verticalAxisCustomControllerElement = this.serializedObject.FindProperty("_verticalAxisCustomControllerElement");
            p_stickRange = this.serializedObject.FindProperty("_stickRange");
            p_digitalModeDeadZone = this.serializedObject.FindProperty("_digitalModeDeadZone");
            p_scaleStickRange = this.serializedObject.FindProperty("_scaleStickRange");
            p_axis2D = this.serializedObject.FindProperty("_axis2D");

            p_tapCustomControllerElement = this.serializedObject.FindProperty("_tapCustomControllerElement");
            p_joystickMode = this.serializedObject.FindProperty("_joystickMode");
            p_snapDirections = this.serializedObject.FindProperty("_snapDirections");
            p_snapStickToTouch = this.serializedObject.FindProperty("_snapStickToTouch");
            p_centerStickOnRelease = this.serializedObject.FindProperty("_centerStickOnRelease");
            p_touchRegion = this.serializedObject.FindProperty("_touchRegion");
            p_useTouchRegionOnly = this.serializedObject.FindProperty("_useTouchRegionOnly");
            p_activateOnSwipeIn = this.serializedObject.FindProperty("_activateOnSwipeIn");
            p_stayActiveOnSwipeOut = this.serializedObject.FindProperty("_stayActiveOnSwipeOut");
            p_moveToTouchPosition = this.serializedObject.FindProperty("_moveToTouchPosition");
            p_followTouchPosition = this.serializedObject.FindProperty("_followTouchPosition");
            p_moveToTouchSpeed = this.serializedObject.FindProperty("_moveToTouchSpeed");
            p_animateOnMoveToTouch = this.serializedObject.FindProperty("_animateOnMoveToTouch");
            p_returnOnRelease = this.serializedObject.FindProperty("_returnOnRelease");
            p_returnSpeed = this.serializedObject.FindProperty("_returnSpeed");
            p_animateOnReturn = this.serializedObject.FindProperty("_animateOnReturn");
            p_tapDistanceLimit = this.serializedObject.FindProperty("_tapDistanceLimit");
            p_manageRaycasting = this.serializedObject.FindProperty("_manageRaycasting");
            p_allowTap = this.serializedObject.FindProperty("_allowTap");
            p_tapTimeout = this.serializedObject.FindProperty("_tapTimeout");
            p_onTap = this.serializedObject.FindProperty("_onTap");

            p_onValueChanged = this.serializedObject.FindProperty("_onValueChanged");
            p_onStickPositionChanged = this.serializedObject.FindProperty("_onStickPositionChanged");
            p_onTouchStarted = this.serializedObject.FindProperty("_onTouchStarted");
            p_onTouchEnded = this.serializedObject.FindProperty("_onTouchEnded");

            p_xAxisInvert = this.serializedObject.FindProperty("_axis2D._xAxis._calibration._invert");
            p_yAxisInvert = this.serializedObject.FindProperty("_axis2D._yAxis._calibration._invert");

            // EditorPrefs
            showGeneralOptions = EditorPrefs.GetBool(showGeneralOptionsKey, true);
            showCustomControllerOptions = EditorPrefs.GetBool(showCustomControllerOptionsKey, true);
            showJoystickOptions = EditorPrefs.GetBool(showJoystickOptionsKey, true);
            showAxisOptions = EditorPrefs.GetBool(showAxisOptionsKey, true);
            showGraphicOptions = EditorPrefs.GetBool(showGraphicOptionsKey, true);
            showMiscOptions = EditorPrefs.GetBool(showMiscOptionsKey, true);
            showEvents = EditorPrefs.GetBool(showEventsKey, false);
        }

        public override void OnInspectorGUI() {

            // Must run before the first Foldout call, because every section header passes
            // _headerStyle.
            this.InitializeStyles();

            TouchJoystick component = this.target as TouchJoystick;
            TouchController controller = null; // cache the attached controller if one is found

            EditorGUILayout.Space();

            // The controller found here is kept for the Custom Controller section below. When it
            // is null, only an error box is added and the rest of the inspector is still drawn.
            controller = component.FindController() as TouchController;
            if(controller == null) {
                EditorGUILayout.HelpBox(component.GetRequiredControllerType().Name + " component could not be found. You must have a " + component.GetRequiredControllerType().Name + " component on this or a parent GameObject.", MessageType.Error);
                EditorGUILayout.Space();
            }

            // Pulls the component's current values into the serialized object before any field is
            // drawn. This pairs with ApplyModifiedProperties after the Axis section.
            serializedObject.Update();

            // General Options

            EditorGUI.BeginChangeCheck();
            // Each section uses this pattern: the change check saves the flag only when the
            // foldout is actually clicked, and SceneView.RepaintAll refreshes the scene views
            // afterward.
            showGeneralOptions = EditorGUILayout.Foldout(showGeneralOptions, "General Options", _headerStyle);
            if(EditorGUI.EndChangeCheck()) {
                EditorPrefs.SetBool(showGeneralOptionsKey, showGeneralOptions);
                SceneView.RepaintAll();
            }
            if(showGeneralOptions) {

                // Interactable field
                EditorGUILayout.PropertyField(p_interactable);

                // Visible field
                EditorGUILayout.PropertyField(p_visible);

                EditorGUILayout.Space();

            }

            // Controller

            if(controller != null && controller.useCustomController) {

                // This block runs only when a TouchController is present and set to use a custom
                // controller.
                EditorGUI.BeginChangeCheck();
                showCustomControllerOptions = EditorGUILayout.Foldout(showCustomControllerOptions, "Custom Controller Options", _headerStyle);
                if(EditorGUI.EndChangeCheck()) {
                    EditorPrefs.SetBool(showCustomControllerOptionsKey, showCustomControllerOptions);
                    SceneView.RepaintAll();
                }
                if(showCustomControllerOptions) {

                    SerializedProperty sp_rewiredInputManager = null;
                    // Reads the controller's private _rewiredInputManager field through its
                    // serialized form. If the lookup finds nothing, the element drawers below get
                    // a null input manager.
                    SerializedObjectTools.TryGetSerializedProperty(controller, "_rewiredInputManager", out sp_rewiredInputManager);
                    Rewired.InputManager_Base inputManager = sp_rewiredInputManager != null ? sp_rewiredInputManager.objectReferenceValue as Rewired.InputManager_Base : null;

                    // Element targets follow the axes in use. With Axes.Both, the horizontal and
                    // vertical targets are both drawn; with OnlyHorizontal, only the horizontal
                    // one is.
                    if(p_axesToUse.intValue == (int)TouchJoystick.Axes.Both || p_axesToUse.intValue == (int)TouchJoystick.Axes.OnlyHorizontal) {
                        InspectorTools.DrawCustomControllerElementTargetForFloatProperty(inputManager, controller, p_horizontalAxisCustomControllerElement);
                    }
                    if(p_axesToUse.intValue == (int)TouchJoystick.Axes.Both || p_axesToUse.intValue == (int)TouchJoystick.Axes.OnlyVertical) {
                        InspectorTools.DrawCustomControllerElementTargetForFloatProperty(inputManager, controller, p_verticalAxisCustomControllerElement);
                    }

                    // The tap target reads p_allowTap directly, so it appears in the same pass in
                    // which Allow Tap is ticked.
                    if(p_allowTap.boolValue) {
                        InspectorTools.DrawCustomControllerElementTargetForBoolProperty(inputManager, controller, p_tapCustomControllerElement);
                    }

                    EditorGUILayout.Space();
                }
            }

            // Joystick Options

            EditorGUI.BeginChangeCheck();
            showJoystickOptions = EditorGUILayout.Foldout(showJoystickOptions, "Joystick Options", _headerStyle);
            if(EditorGUI.EndChangeCheck()) {
                EditorPrefs.SetBool(showJoystickOptionsKey, showJoystickOptions);
                SceneView.RepaintAll();
            }
            if(showJoystickOptions) {

                // Stick Transform field
                EditorGUILayout.PropertyField(p_stickTransform);

                EditorGUILayout.PropertyField(p_allowedMouseButtons);

                // Axes to Use field
                EditorGUILayout.PropertyField(p_axesToUse);

                EditorGUILayout.PropertyField(p_stickRange);
                EditorGUILayout.PropertyField(p_scaleStickRange);

                // Joystick Mode

                EditorGUILayout.PropertyField(p_joystickMode);
                // Reads the live component rather than p_joystickMode. A mode change made in this
                // pass is only applied at ApplyModifiedProperties, so the dead zone field appears
                // or disappears on the next repaint. The same holds for the component reads below.
                if(component.joystickMode == TouchJoystick.JoystickMode.Digital) {
                    EditorGUILayout.PropertyField(p_digitalModeDeadZone);
                }
                EditorGUILayout.PropertyField(p_snapDirections);
                EditorGUILayout.PropertyField(p_snapStickToTouch);
                EditorGUILayout.PropertyField(p_centerStickOnRelease);
                EditorGUILayout.PropertyField(p_activateOnSwipeIn);
                // The toggle is greyed out whenever IsStayActiveOnSwipeOutForced reports that the
                // value is forced. The forced value itself is written further down.
                EditorGUI.BeginDisabledGroup(IsStayActiveOnSwipeOutForced(component));
                EditorGUILayout.PropertyField(p_stayActiveOnSwipeOut);
                EditorGUI.EndDisabledGroup();

                EditorGUI.BeginChangeCheck();

                // Follow Touch Position
                EditorGUILayout.PropertyField(p_followTouchPosition);
                // Following the touch exposes Return On Release, then Animate On Return, then
                // Return Speed, each nested under the one before.
                if(component.followTouchPosition) {
                    EditorGUI.indentLevel++;
                    EditorGUILayout.PropertyField(p_returnOnRelease);
                    if(component.returnOnRelease) {
                        EditorGUILayout.PropertyField(p_animateOnReturn);
                        if(component.animateOnReturn) {
                            EditorGUILayout.PropertyField(p_returnSpeed);
                        }
                    }
                    EditorGUI.indentLevel--;
                }

                // Touch Region
                EditorGUILayout.PropertyField(p_touchRegion);
                // The touch region options need an assigned region. Move To Touch Position is
                // offered only when the stick does not follow the touch. That also means Return On
                // Release, which appears in both branches, is drawn at most once per pass.
                if(component.touchRegion != null) {
                    EditorGUI.indentLevel++;
                    EditorGUILayout.PropertyField(p_useTouchRegionOnly);

                    // Move To Touch Position
                    if(!component.followTouchPosition) {
                        EditorGUILayout.PropertyField(p_moveToTouchPosition);
                        if(component.moveToTouchPosition) {
                            EditorGUILayout.PropertyField(p_animateOnMoveToTouch);
                            if(component.animateOnMoveToTouch) {
                                EditorGUILayout.PropertyField(p_moveToTouchSpeed);
                            }

                            // Return On Release
                            EditorGUILayout.PropertyField(p_returnOnRelease);
                            if(component.returnOnRelease) {
                                EditorGUILayout.PropertyField(p_animateOnReturn);
                                if(component.animateOnReturn) {
                                    EditorGUILayout.PropertyField(p_returnSpeed);
                                }
                            }
                        }
                    }
                    EditorGUI.indentLevel--;
                }

                // Allow Tap
                EditorGUILayout.PropertyField(p_allowTap);
                // Tap timeout and distance limit matter only when tapping is allowed. Using the
                // property value here reacts immediately, unlike the component reads above.
                if(p_allowTap.boolValue) {
                    EditorGUI.indentLevel++;
                    EditorGUILayout.PropertyField(p_tapTimeout);
                    EditorGUILayout.PropertyField(p_tapDistanceLimit);
                    EditorGUI.indentLevel--;
                }

                // Writes the forced value after all fields are drawn, so it holds even when the
                // user tries to clear it. ApplyModifiedProperties commits it.
                if(IsStayActiveOnSwipeOutForced(component)) {
                    p_stayActiveOnSwipeOut.boolValue = true;
                }

                EditorGUILayout.Space();

            }

            // Axis Options

            EditorGUI.BeginChangeCheck();
            showAxisOptions = EditorGUILayout.Foldout(showAxisOptions, "Axis Options", _headerStyle);
            if(EditorGUI.EndChangeCheck()) {
                EditorPrefs.SetBool(showAxisOptionsKey, showAxisOptions);
                SceneView.RepaintAll();
            }
            if(showAxisOptions) {

                // Invert toggles are shown only for axes that Axes To Use enables. For example,
                // OnlyVertical shows only Invert Vertical Axis.
                if(p_axesToUse.intValue == (int)TouchJoystick.Axes.Both || p_axesToUse.intValue == (int)TouchJoystick.Axes.OnlyHorizontal) {
                    EditorGUILayout.PropertyField(p_xAxisInvert, new GUIContent("Invert Horizontal Axis", "Inverts the X axis value."));
                }
                if(p_axesToUse.intValue == (int)TouchJoystick.Axes.Both || p_axesToUse.intValue == (int)TouchJoystick.Axes.OnlyVertical) {
                    EditorGUILayout.PropertyField(p_yAxisInvert, new GUIContent("Invert Vertical Axis", "Inverts the Y axis value."));
                }

                // Advanced
                EditorGUILayout.PropertyField(p_axis2D, new GUIContent("Advanced", "Advanced configuration options for the axes."), true);

                EditorGUILayout.Space();

            }

            // Commits every edit made so far before the Graphic section is handed to
            // OnInspectorGUIExcluding. The Update that follows that section reloads the serialized
            // object so the later sections draw current values.
            serializedObject.ApplyModifiedProperties();

            // Graphic Options

            EditorGUI.BeginChangeCheck();
            showGraphicOptions = EditorGUILayout.Foldout(showGraphicOptions, "Graphic Options", _headerStyle);
            if(EditorGUI.EndChangeCheck()) {
                EditorPrefs.SetBool(showGraphicOptionsKey, showGraphicOptions);
                SceneView.RepaintAll();
            }
            if(showGraphicOptions) {

                // Draws the component's remaining serialized fields, leaving out the names in
                // excludedFields.
                this.OnInspectorGUIExcluding(excludedFields, true);

                EditorGUILayout.Space();

            }

            serializedObject.Update();

            // Misc Options

            EditorGUI.BeginChangeCheck();
            showMiscOptions = EditorGUILayout.Foldout(showMiscOptions, "Misc Options", _headerStyle);
            if(EditorGUI.EndChangeCheck()) {
                EditorPrefs.SetBool(showMiscOptionsKey, showMiscOptions);
                SceneView.RepaintAll();
            }
            if(showMiscOptions) {

                // Hide When Idle field
                EditorGUILayout.PropertyField(p_hideWhenIdle);

                // Manage Raycasting
                EditorGUILayout.PropertyField(p_manageRaycasting);

                // Some features toggle Graphic.raycastTarget, so on editor versions without it the
                // user gets a warning instead of silent misbehaviour.
                if(!Utils.UnityTools.supportsUnityUIGraphicRaycastTarget) {
                    EditorGUILayout.HelpBox("You are using Unity " + Application.unityVersion + " which does not support Graphic.raycastTarget. Certain features that require toggling of the raycast target state will not work correctly. Upgrade to Unity 5.3+ for full support.", MessageType.Warning);
                }

                EditorGUILayout.Space();

            }

            // Events

            EditorGUI.BeginChangeCheck();
            showEvents = EditorGUILayout.Foldout(showEvents, "Events", _headerStyle);
            if(EditorGUI.EndChangeCheck()) {
                EditorPrefs.SetBool(showEventsKey, showEvents);
                SceneView.RepaintAll();
            }
            if(showEvents) {

                EditorGUILayout.PropertyField(p_onValueChanged);
                EditorGUILayout.PropertyField(p_onStickPositionChanged);
                EditorGUILayout.PropertyField(p_onTap);
                EditorGUILayout.PropertyField(p_onTouchStarted);
                EditorGUILayout.PropertyField(p_onTouchEnded);
                // The five joystick events are drawn first, then the base class's DrawEvents adds
                // whatever events it handles.
                this.DrawEvents();

            }

            EditorGUILayout.Space();
            // Commits edits from the Misc and Events sections, which come after the earlier apply.
            serializedObject.ApplyModifiedProperties();
        }

        /// <summary>
        /// Swipe-out must stay active when the stick follows the touch and is not confined to a
        /// touch region. Traced: not following gives false; following with no region gives true;
        /// following with a region and useTouchRegionOnly set gives false; following with a region
        /// and useTouchRegionOnly unset gives true.
        /// </summary>
        private bool IsStayActiveOnSwipeOutForced(TouchJoystick component) {
            if(!component.followTouchPosition) return false;
            if(component.touchRegion == null) return true;
            return !component.useTouchRegionOnly;
        }

        /// <summary>
        /// Builds the bold foldout header once by copying EditorStyles.foldout. After that, the
        /// flag makes every later call return at once.
        /// </summary>
        private void InitializeStyles() {
            if(_stylesInitialized) return;
            if(_headerStyle == null) {
                _headerStyle = new GUIStyle(EditorStyles.foldout);
                _headerStyle.fontStyle = FontStyle.Bold;
            }
            _stylesInitialized = true;
        }
    }

}
