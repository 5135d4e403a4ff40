/*
 * Draws a custom Unity inspector for TouchInteractable components and any subclass of them. When
 * the editor is enabled it caches serialized properties and records their paths in an exclusion
 * list. Each inspector pass then draws the base fields in a fixed order, skipping any path a
 * caller excluded. It also animates the open and close of the color tint, sprite swap and
 * animation sections according to the transition flags. Derived editors reuse it through
 * OnInspectorGUIExcluding and DrawEvents, while the base editor itself also draws any extra fields
 * a subclass component adds. The animation section can generate an Animator Controller asset with
 * one trigger-driven state per interaction state.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using UnityEditor;
using UnityEditor.Animations;
using UnityEditor.AnimatedValues;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Rewired.ComponentControls;
using Rewired.Utils;

namespace Rewired.Editor.ComponentControls {

    [CustomEditor(typeof(TouchInteractable), true)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    [Browsable(false)]
    public class TouchInteractableEditor : UnityEditor.Editor {

        /// <summary>
        /// Each of the three AnimBools drives one fade group in DrawInspector, and its value eases
        /// toward the target set there on every pass.
        /// </summary>
        private AnimBool _showColorTint = new AnimBool();
        private AnimBool _showSpriteTrasition = new AnimBool();
        private AnimBool _showAnimTransition = new AnimBool();

        private SerializedProperty _scriptProperty;
        private SerializedProperty _interactableProperty;
        private SerializedProperty _visibleProperty;
        private SerializedProperty _hideWhenIdleProperty;
        private SerializedProperty _allowedMouseButtonsProperty;

        private SerializedProperty _transitionTypeProperty;
        private SerializedProperty _transitionColorTintProperty;
        private SerializedProperty _transitionSpriteStateProperty;
        private SerializedProperty _transitionAnimationTriggersProperty;
        private SerializedProperty _targetGraphicProperty;
        private SerializedProperty _transitionColorTint_fadeDurationProperty;

        private SerializedProperty _onInteractionStateTransitionProperty;
        private SerializedProperty _onVisibilityChangedProperty;
        private SerializedProperty _onInteractionStateChangedToNormalProperty;
        private SerializedProperty _onInteractionStateChangedToHighlightedProperty;
        private SerializedProperty _onInteractionStateChangedToPressedProperty;
        private SerializedProperty _onInteractionStateChangedToDisabledProperty;

        /// <summary>
        /// Holds the paths of every field this editor draws itself, so the generic pass over a
        /// subclass component shows only the fields that remain.
        /// </summary>
        private string[] m_PropertyPathToExcludeForChildClasses;
        /// <summary>
        /// Set only by OnInspectorGUIExcluding, and the array stays stored, so later plain
        /// OnInspectorGUI passes keep skipping the same paths.
        /// </summary>
        private string[] _propertiesToExclude;

        /// <summary>
        /// Hides the base serializedObject so that a derived editor can hand in a different
        /// SerializedObject through DoOnEnable(SerializedObject).
        /// </summary>
        private new SerializedObject serializedObject;

        /// <summary>
        /// Each enable appends this instance and each OnDisable removes it.
        /// </summary>
        private static List<TouchInteractableEditor> s_editors = new List<TouchInteractableEditor>();

        /// <summary>
        /// Stores the given object first, so the parameterless DoOnEnable sees a non-null value and
        /// does not fall back to base.serializedObject.
        /// </summary>
        protected virtual void DoOnEnable(SerializedObject serializedObject) {
            this.serializedObject = serializedObject;

            DoOnEnable();
        }

        protected virtual void OnEnable() {
            DoOnEnable();
        }

        private void DoOnEnable() {
            // Falls back to the editor's own object only when no SerializedObject was supplied.
            if (serializedObject == null) serializedObject = base.serializedObject;

            //Utility Properties
            _scriptProperty = serializedObject.FindProperty("m_Script");
            // Every path looked up here must exist on the serialized type, because propertyPath is
            // read from each result when the exclusion list is built below.
            _interactableProperty = serializedObject.FindProperty("_interactable");
            _visibleProperty = serializedObject.FindProperty("_visible");
            _hideWhenIdleProperty = serializedObject.FindProperty("_hideWhenIdle");
            _allowedMouseButtonsProperty = serializedObject.FindProperty("_allowedMouseButtons");

            //Button related properties
            _transitionTypeProperty = serializedObject.FindProperty("_transitionType");
            _transitionColorTintProperty = serializedObject.FindProperty("_transitionColorTint");
            _transitionSpriteStateProperty = serializedObject.FindProperty("_transitionSpriteState");
            _transitionAnimationTriggersProperty = serializedObject.FindProperty("_transitionAnimationTriggers");
            _targetGraphicProperty = serializedObject.FindProperty("_targetGraphic");
            // A nested path, so the fade duration can be drawn on its own even though it belongs
            // to the color tint value.
            _transitionColorTint_fadeDurationProperty = serializedObject.FindProperty("_transitionColorTint.m_FadeDuration");

            _onVisibilityChangedProperty = serializedObject.FindProperty("_onVisibilityChanged");
            _onInteractionStateTransitionProperty = serializedObject.FindProperty("_onInteractionStateTransition");
            _onInteractionStateChangedToNormalProperty = serializedObject.FindProperty("_onInteractionStateChangedToNormal");
            _onInteractionStateChangedToHighlightedProperty = serializedObject.FindProperty("_onInteractionStateChangedToHighlighted");
            _onInteractionStateChangedToPressedProperty = serializedObject.FindProperty("_onInteractionStateChangedToPressed");
            _onInteractionStateChangedToDisabledProperty = serializedObject.FindProperty("_onInteractionStateChangedToDisabled");

            // generate a list here of all base class properties to filter out from the child class
            m_PropertyPathToExcludeForChildClasses = new[]
            {
                _scriptProperty.propertyPath,
                _visibleProperty.propertyPath,
                _hideWhenIdleProperty.propertyPath,
                _interactableProperty.propertyPath,
                _allowedMouseButtonsProperty.propertyPath,

                _transitionTypeProperty.propertyPath,
                _transitionColorTintProperty.propertyPath,
                _transitionSpriteStateProperty.propertyPath,
                _transitionAnimationTriggersProperty.propertyPath,
                _targetGraphicProperty.propertyPath,
                _transitionColorTint_fadeDurationProperty.propertyPath,

                _onInteractionStateTransitionProperty.propertyPath,
                _onVisibilityChangedProperty.propertyPath,
                _onInteractionStateChangedToNormalProperty.propertyPath,
                _onInteractionStateChangedToHighlightedProperty.propertyPath,
                _onInteractionStateChangedToPressedProperty.propertyPath,
                _onInteractionStateChangedToDisabledProperty.propertyPath
            };

            //Show/Hide Animation Properties
            var transition = GetTransition(_transitionTypeProperty);
            // Assigning value instead of target opens or closes each group at once, so the
            // inspector does not animate on its first draw. For example, flags ColorTint|Animation
            // start the tint and animation groups open and the sprite group closed.
            _showColorTint.value = (transition & TouchInteractable.TransitionTypeFlags.ColorTint) != 0;
            _showSpriteTrasition.value = (transition & TouchInteractable.TransitionTypeFlags.SpriteSwap) != 0;
            _showAnimTransition.value = (transition & TouchInteractable.TransitionTypeFlags.Animation) != 0;
            // Repaint keeps the inspector redrawing while the fade is in progress.
            _showColorTint.valueChanged.AddListener(base.Repaint);
            _showSpriteTrasition.valueChanged.AddListener(base.Repaint);

            // Registers this instance, and OnDisable removes it again.
            s_editors.Add(this);
        }

        /// <summary>
        /// Detaches the same Repaint handlers added on enable and unregisters the instance.
        /// </summary>
        protected virtual void OnDisable() {
            _showColorTint.valueChanged.RemoveListener(base.Repaint);
            _showSpriteTrasition.valueChanged.RemoveListener(base.Repaint);
            s_editors.Remove(this);
        }

        public override void OnInspectorGUI() {
            DrawInspector(false);
        }

        /// <summary>
        /// Entry point for derived editors, which can pass the paths they draw themselves and
        /// choose whether the event fields are drawn here.
        /// </summary>
        public virtual void OnInspectorGUIExcluding(string[] excludedProperties, bool excludeEvents) {
            _propertiesToExclude = excludedProperties;
            DrawInspector(excludeEvents);
        }

        /// <summary>
        /// Update pulls current values before drawing, and ApplyModifiedProperties at the end
        /// writes any edits made during the pass back to the targets.
        /// </summary>
        private void DrawInspector(bool excludeEvents) {
            //reload inspector
            serializedObject.Update();

            // Derived editors skip the script field, so the script reference of a subclass
            // component cannot be changed here.
            if (!IsDerivedInteractableEditor()) {
                // Don't allow changing script for sub classes to Rewired.ComponentControls.TouchInteractable
                if (!IsExcluded(_scriptProperty)) {
                    EditorGUILayout.PropertyField(_scriptProperty);
                }
            }
            if (!IsExcluded(_allowedMouseButtonsProperty))
                EditorGUILayout.PropertyField(_allowedMouseButtonsProperty);

            var transition = GetTransition(_transitionTypeProperty);

            // The warnings below test the explicit target graphic first, and when it is unset they
            // test a Graphic on the same GameObject.
            var graphic = _targetGraphicProperty.objectReferenceValue as Graphic;
            if (graphic == null) {
                graphic = (target as TouchInteractable).GetComponent<Graphic>();
            }
            var animator = (target as TouchInteractable).GetComponent<Animator>();

            //_interactableProperty
            if (!IsExcluded(_interactableProperty))
                EditorGUILayout.PropertyField(_interactableProperty);

            //Visibility Properties
            if (!IsExcluded(_visibleProperty))
                EditorGUILayout.PropertyField(_visibleProperty);
            if (!IsExcluded(_hideWhenIdleProperty))
                EditorGUILayout.PropertyField(_hideWhenIdleProperty);

            // When several selected objects differ in transition type, all three sections close,
            // because the flags read from the property are not meaningful for every object.
            _showColorTint.target = !_transitionTypeProperty.hasMultipleDifferentValues && (transition & TouchInteractable.TransitionTypeFlags.ColorTint) != 0;
            _showSpriteTrasition.target = !_transitionTypeProperty.hasMultipleDifferentValues && (transition & TouchInteractable.TransitionTypeFlags.SpriteSwap) != 0;
            _showAnimTransition.target = !_transitionTypeProperty.hasMultipleDifferentValues && (transition & TouchInteractable.TransitionTypeFlags.Animation) != 0;

            if (!IsExcluded(_targetGraphicProperty)) {
                EditorGUILayout.PropertyField(_targetGraphicProperty);

                // Color tint needs a Graphic and sprite swap needs an Image specifically, so a
                // non-Image Graphic passes the first check but still triggers the second warning.
                if ((transition & TouchInteractable.TransitionTypeFlags.ColorTint) != 0 && graphic == null)
                    EditorGUILayout.HelpBox("You must have a Graphic target in order to use a Color Tint transition.", MessageType.Warning);
                if ((transition & TouchInteractable.TransitionTypeFlags.SpriteSwap) != 0 && (graphic as Image) == null)
                    EditorGUILayout.HelpBox("You must have a Image target in order to use a Sprite Swap transition.", MessageType.Warning);
            }

            if (!IsExcluded(_transitionTypeProperty)) {
                EditorGUILayout.PropertyField(_transitionTypeProperty);

                // Indents the three transition sections beneath the transition type field and is
                // restored after them.
                EditorGUI.indentLevel++;

                //Color Tint
                if (!IsExcluded(_transitionColorTintProperty)) {
                    // BeginFadeGroup returns false when fully closed, so the content is skipped,
                    // yet EndFadeGroup must still be called to balance it.
                    if (EditorGUILayout.BeginFadeGroup(_showColorTint.faded)) {
                        EditorGUILayout.Space();
                        EditorGUILayout.LabelField("Color Tint:");
                        EditorGUILayout.PropertyField(_transitionColorTintProperty);
                    }
                    EditorGUILayout.EndFadeGroup();
                }

                //Sprite Swap
                if (!IsExcluded(_transitionSpriteStateProperty)) {
                    if (EditorGUILayout.BeginFadeGroup(_showSpriteTrasition.faded)) {
                        EditorGUILayout.Space();
                        EditorGUILayout.LabelField("Sprite Swap:");
                        EditorGUILayout.PropertyField(_transitionSpriteStateProperty);
                    }
                    EditorGUILayout.EndFadeGroup();
                }

                //Animations
                if (!IsExcluded(_transitionAnimationTriggersProperty)) {
                    if (EditorGUILayout.BeginFadeGroup(_showAnimTransition.faded)) {
                        EditorGUILayout.Space();
                        EditorGUILayout.LabelField("Animation:");
                        EditorGUILayout.PropertyField(_transitionAnimationTriggersProperty);

                        // The generate button appears only when there is no Animator or the
                        // Animator has no controller assigned.
                        if (animator == null || animator.runtimeAnimatorController == null) {
                            var setupRect = EditorGUILayout.GetControlRect();
                            setupRect.xMin += EditorGUIUtility.labelWidth;
                            if (GUI.Button(setupRect, "Auto Generate Animation", EditorStyles.miniButton)) {
                                var animTriggers = (target as TouchInteractable).transitionAnimationTriggers;
                                var controller = GenerateInteractableAnimatorContoller(animTriggers, target as TouchInteractable);
                                // A null controller means the save dialog was cancelled or the
                                // target was missing, and in that case no Animator is added to the
                                // GameObject.
                                if (controller != null) {
                                    if (animator == null) animator = (target as TouchInteractable).gameObject.AddComponent<Animator>();
                                    AnimatorController.SetAnimatorController(animator, controller);
                                }
                            }
                        }
                    }
                    EditorGUILayout.EndFadeGroup();
                }

                EditorGUI.indentLevel--;
            }

            // Reads transitionType from the target component rather than the property. When
            // ColorTint is off, the duration inside _transitionColorTint is shown alone and
            // relabelled as the visibility fade time.
            if (!IsExcluded(_transitionColorTint_fadeDurationProperty) &&
                ((target as TouchInteractable).transitionType & TouchInteractable.TransitionTypeFlags.ColorTint) == 0)
                EditorGUILayout.PropertyField(_transitionColorTint_fadeDurationProperty, new GUIContent("Visibility Fade Duration", "The fade duration of visibility changes. 0 = instant."));

            // Passing true lets the caller's exclusion list filter individual event fields.
            if (!excludeEvents) DrawEventsNow(true);

            //Child class properties and framing stuff
            ChildClassPropertiesGUI();
            serializedObject.ApplyModifiedProperties();
        }

        /// <summary>
        /// With allowExclusion false every event field is drawn, whatever the exclusion list holds.
        /// </summary>
        private void DrawEventsNow(bool allowExclusion) {
            if (!allowExclusion || !IsExcluded(_onVisibilityChangedProperty))
                EditorGUILayout.PropertyField(_onVisibilityChangedProperty);
            if (!allowExclusion || !IsExcluded(_onInteractionStateTransitionProperty))
                EditorGUILayout.PropertyField(_onInteractionStateTransitionProperty);
            if (!allowExclusion || !IsExcluded(_onInteractionStateChangedToNormalProperty))
                EditorGUILayout.PropertyField(_onInteractionStateChangedToNormalProperty);
            if (!allowExclusion || !IsExcluded(_onInteractionStateChangedToHighlightedProperty))
                EditorGUILayout.PropertyField(_onInteractionStateChangedToHighlightedProperty);
            if (!allowExclusion || !IsExcluded(_onInteractionStateChangedToPressedProperty))
                EditorGUILayout.PropertyField(_onInteractionStateChangedToPressedProperty);
            if (!allowExclusion || !IsExcluded(_onInteractionStateChangedToDisabledProperty))
                EditorGUILayout.PropertyField(_onInteractionStateChangedToDisabledProperty);
        }

        /// <summary>
        /// Lets a derived editor that passed excludeEvents as true draw all event fields at a
        /// position of its own choosing.
        /// </summary>
        protected void DrawEvents() {
            DrawEventsNow(false);
        }

        /// <summary>
        /// Draw the child class properties, if there are any.
        /// </summary>
        private void ChildClassPropertiesGUI() {
            // Derived editors are expected to draw their own extra fields, so only the base editor
            // runs this generic pass over a subclass component.
            if (IsDerivedInteractableEditor()) return;
            DrawPropertiesExcluding(serializedObject, m_PropertyPathToExcludeForChildClasses);
        }

        private bool IsDerivedInteractableEditor() {
            // Compares the exact runtime type, so any subclass of this editor counts as derived.
            return GetType() != typeof(TouchInteractableEditor);
        }

        private static TouchInteractable.TransitionTypeFlags GetTransition(SerializedProperty transition) {
            // The enum is treated as bit flags, so the int value is cast directly and later tested
            // with bitwise AND.
            TouchInteractable.TransitionTypeFlags result = (TouchInteractable.TransitionTypeFlags)transition.intValue;

            return result;
        }

        private static AnimatorController GenerateInteractableAnimatorContoller(AnimationTriggers animationTriggers, TouchInteractable target) {
            if (target == null) return null;

            // Where should the controller be created
            var editorCurrentScenePath = GetSaveControllerPath(target);

            // An empty path means the user cancelled the save dialog, and nothing is created.
            if (string.IsNullOrEmpty(editorCurrentScenePath)) return null;

            // Create the controller
            string normalStateName;
            // Each state name is the configured trigger name or a default. For example, an empty
            // pressedTrigger yields a state and trigger named "Pressed".
            if (!string.IsNullOrEmpty(animationTriggers.normalTrigger))
                normalStateName = animationTriggers.normalTrigger;
            else
                normalStateName = "Normal";

            string highlightedStateName;
            if (!string.IsNullOrEmpty(animationTriggers.highlightedTrigger))
                highlightedStateName = animationTriggers.highlightedTrigger;
            else
                highlightedStateName = "Highlighted";

            string pressedStateName;
            if (!string.IsNullOrEmpty(animationTriggers.pressedTrigger))
                pressedStateName = animationTriggers.pressedTrigger;
            else
                pressedStateName = "Pressed";

            string disabledStateName;
            if (!string.IsNullOrEmpty(animationTriggers.disabledTrigger))
                disabledStateName = animationTriggers.disabledTrigger;
            else
                disabledStateName = "Disabled";

            // Creates the controller asset first, because each generated clip is stored inside it
            // as a sub-asset.
            var controller = AnimatorController.CreateAnimatorControllerAtPath(editorCurrentScenePath);

            GenerateTriggerableTransition(normalStateName, controller);
            GenerateTriggerableTransition(highlightedStateName, controller);
            GenerateTriggerableTransition(pressedStateName, controller);
            GenerateTriggerableTransition(disabledStateName, controller);

            // Reimports the asset so that the sub-assets added after creation appear in the
            // project.
            AssetDatabase.ImportAsset(editorCurrentScenePath);

            return controller;
        }

        /// <summary>
        /// Uses the GameObject name as the suggested file name, and the returned path lies inside
        /// the project or is empty on cancel.
        /// </summary>
        private static string GetSaveControllerPath(TouchInteractable target) {
            var name = target.gameObject.name;
            var message = string.Format("Create a new animator for the game object '{0}':", name);
            return EditorUtility.SaveFilePanelInProject("New Animation Contoller", name, "controller", message);
        }

        /// <summary>
        /// Adds a clip, a state that plays it, a trigger parameter of the same name and an Any
        /// State transition fired by that trigger to the first layer of the controller.
        /// </summary>
        private static AnimationClip GenerateTriggerableTransition(string name, AnimatorController controller) {
            AnimationClip clip = AnimatorController.AllocateAnimatorClip(name);

            AssetDatabase.AddObjectToAsset(clip, controller);

            AnimatorState state = controller.AddMotion(clip);

            controller.AddParameter(name, UnityEngine.AnimatorControllerParameterType.Trigger);

            AnimatorStateMachine stateMachine = controller.layers[0].stateMachine;
            AnimatorStateTransition trans = stateMachine.AddAnyStateTransition(state);
            // The If mode fires when the trigger is set, and the threshold argument plays no part
            // for a trigger condition.
            trans.AddCondition(AnimatorConditionMode.If, 0, name);

            return clip;
        }

        /// <summary>
        /// Matches by property path, so a caller excludes a field by passing its serialized path
        /// string.
        /// </summary>
        private bool IsExcluded(SerializedProperty property) {
            return ArrayTools.Contains(_propertiesToExclude, property.propertyPath);
        }

    }

}
