/*
 * Draws a custom Unity inspector for TouchInteractableTransitioner and its subclasses. OnEnable
 * looks up the serialized properties and sets three animated booleans from the transition flags.
 * Each inspector pass refreshes the serialized object and draws, in order, the target graphic, the
 * flag field with one fading section per set flag (tint, sprite swap, animation), the sync
 * toggles, the fade duration and then any remaining properties, before applying the edits. Callers
 * can hide fields by passing property paths to OnInspectorGUIExcluding. For animation transitions
 * without a controller, a button builds an AnimatorController asset with one trigger-driven state
 * per interaction state and attaches it.
 */
using UnityEditor;
using UnityEditor.Animations;
using UnityEditor.AnimatedValues;
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Rewired.ComponentControls;
using Rewired.ComponentControls.Effects;
using Rewired.Utils;

namespace Rewired.Editor.ComponentControls {

    /// <summary>
    /// The second attribute argument makes Unity also use this editor for subclasses of
    /// TouchInteractableTransitioner that have no editor of their own.
    /// </summary>
    [CustomEditor(typeof(TouchInteractableTransitioner), true)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    [Browsable(false)]
    public class TouchInteractableTransitionerEditor : UnityEditor.Editor {

        /// <summary>
        /// Holds each editor between its OnEnable and OnDisable; every instance adds itself on
        /// enable and removes itself on disable.
        /// </summary>
        private static List<TouchInteractableTransitionerEditor> Instances = new List<TouchInteractableTransitionerEditor>();

        private SerializedProperty m_Script;
        private SerializedProperty m_Visible;
        private SerializedProperty m_TransitionType;
        private SerializedProperty m_TransitionColorTint;
        private SerializedProperty m_TransitionSpriteState;
        private SerializedProperty m_TransitionAnimationTriggers;
        private SerializedProperty m_TargetGraphic;
        private SerializedProperty m_TransitionColorTintFadeDuration;
        private SerializedProperty m_SyncFadeDurationWithTransitionEvent;
        private SerializedProperty m_SyncColorTintWithTransitionEvent;

        /// <summary>
        /// Animated visibility of the three transition sections: OnEnable assigns value directly,
        /// while OnInspectorGUI sets target on each pass and faded eases toward it.
        /// </summary>
        private AnimBool m_ShowColorTint = new AnimBool();
        private AnimBool m_ShowSpriteSwap = new AnimBool();
        private AnimBool m_ShowMecanimAnim = new AnimBool();

        /// <summary>
        /// Paths a caller asked to hide. Only OnInspectorGUIExcluding sets this, and it is kept for
        /// later passes, so a plain OnInspectorGUI afterwards still hides the same paths.
        /// </summary>
        private string[] _propertyExclusions;
        /// <summary>
        /// Paths of every property this inspector draws by hand, passed to DrawPropertiesExcluding
        /// so none of them is drawn a second time.
        /// </summary>
        private string[] _defaultPropertyExclusions;

        /// <summary>
        /// Called when the editor is enabled.
        /// </summary>
        protected virtual void OnEnable() {
            m_Script = serializedObject.FindProperty("m_Script");
            m_Visible = serializedObject.FindProperty("_visible");
            m_TransitionType = serializedObject.FindProperty("_transitionType");
            m_TransitionColorTint = serializedObject.FindProperty("_transitionColorTint");
            m_TransitionSpriteState = serializedObject.FindProperty("_transitionSpriteState");
            m_TransitionAnimationTriggers = serializedObject.FindProperty("_transitionAnimationTriggers");
            m_TargetGraphic = serializedObject.FindProperty("_targetGraphic");
            // Nested path inside the color tint block; it is drawn on its own further down as the
            // visibility fade duration.
            m_TransitionColorTintFadeDuration = serializedObject.FindProperty("_transitionColorTint.m_FadeDuration");
            m_SyncFadeDurationWithTransitionEvent = serializedObject.FindProperty("_syncFadeDurationWithTransitionEvent");
            m_SyncColorTintWithTransitionEvent = serializedObject.FindProperty("_syncColorTintWithTransitionEvent");

            // Paths skipped by DrawPropertiesExcluding because this inspector draws them by hand.
            _defaultPropertyExclusions = new string[] {
                m_Script.propertyPath,
                m_Visible.propertyPath,
                m_TransitionType.propertyPath,
                m_TransitionColorTint.propertyPath,
                m_TransitionSpriteState.propertyPath,
                m_TransitionAnimationTriggers.propertyPath,
                m_TargetGraphic.propertyPath,
                m_TransitionColorTintFadeDuration.propertyPath,
                m_SyncFadeDurationWithTransitionEvent.propertyPath,
                m_SyncColorTintWithTransitionEvent.propertyPath
            };

            // Assigning value rather than target snaps each section open or closed without
            // animating. For example, flags of Tint and Animation open the tint and animation
            // sections and close sprite swap.
            var transitionFlags = GetTransitionType(m_TransitionType);
            m_ShowColorTint.value = (transitionFlags & TouchInteractable.TransitionTypeFlags.Tint) != 0;
            m_ShowSpriteSwap.value = (transitionFlags & TouchInteractable.TransitionTypeFlags.SpriteSwap) != 0;
            m_ShowMecanimAnim.value = (transitionFlags & TouchInteractable.TransitionTypeFlags.Animation) != 0;

            // Each change in these animated values calls Repaint so the fade keeps advancing
            // between GUI events; OnDisable removes the same listeners.
            m_ShowColorTint.valueChanged.AddListener(Repaint);
            m_ShowSpriteSwap.valueChanged.AddListener(Repaint);

            Instances.Add(this);
        }

        /// <summary>
        /// Called when the editor is disabled.
        /// </summary>
        protected virtual void OnDisable() {
            m_ShowColorTint.valueChanged.RemoveListener(Repaint);
            m_ShowSpriteSwap.valueChanged.RemoveListener(Repaint);

            Instances.Remove(this);
        }

        /// <summary>
        /// Implement this function to make a custom inspector.
        /// </summary>
        public override void OnInspectorGUI() {
            OnInspectorGUIExcludingDefaultExclusions();
        }

        /// <summary>
        /// Implement this function to make a custom inspector.
        /// </summary>
        public virtual void OnInspectorGUIExcluding(string[] excludedProperties) {
            // Stored in the field rather than passed along, so these exclusions also apply to
            // later passes.
            _propertyExclusions = excludedProperties;
            OnInspectorGUIExcludingDefaultExclusions();
        }

        /// <summary>
        /// Called on OnInspectorGUI/OnInspectorGUIExcluding().
        /// </summary>
        private void OnInspectorGUIExcludingDefaultExclusions() {
            TouchInteractableTransitioner transitioner = this.target as TouchInteractableTransitioner;

            // Pulls the objects' current state into serializedObject before drawing;
            // ApplyModifiedProperties at the end writes the edits back.
            serializedObject.Update();

            // The script field is drawn only when this editor is exactly the built-in type, not a
            // subclass.
            if(!FirstDerivedOccurenceFoundBeforeBuiltin()) {
                if(!DefaultPropertyExcluded(m_Script))
                    EditorGUILayout.PropertyField(m_Script);
            }

            TouchInteractable.TransitionTypeFlags transitionType = GetTransitionType(m_TransitionType);
            // The tint and sprite-swap warnings check the assigned target graphic or, when none is
            // assigned, a Graphic on the same game object.
            Graphic graphic = m_TargetGraphic.objectReferenceValue as Graphic;
            if(graphic == null)
                graphic = transitioner.GetComponent<Graphic>();

            Animator animator = transitioner.GetComponent<Animator>();

            if(!DefaultPropertyExcluded(m_Visible))
                EditorGUILayout.PropertyField(m_Visible);

            // When the selected objects disagree on the transition type, all three sections close.
            m_ShowColorTint.target = !m_TransitionType.hasMultipleDifferentValues && (transitionType & TouchInteractable.TransitionTypeFlags.Tint) != 0;
            m_ShowSpriteSwap.target = !m_TransitionType.hasMultipleDifferentValues && (transitionType & TouchInteractable.TransitionTypeFlags.SpriteSwap) != 0;
            m_ShowMecanimAnim.target = !m_TransitionType.hasMultipleDifferentValues && (transitionType & TouchInteractable.TransitionTypeFlags.Animation) != 0;

            if(!DefaultPropertyExcluded(m_TargetGraphic)) {
                EditorGUILayout.PropertyField(m_TargetGraphic);

                if((transitionType & TouchInteractable.TransitionTypeFlags.Tint) != 0 && graphic == null) {
                    EditorGUILayout.HelpBox("You must have a Graphic target in order to use a Color Tint transition.", MessageType.Warning);
                }

                // Sprite swap needs the graphic to be an Image, so any other Graphic type still
                // triggers this warning.
                if((transitionType & TouchInteractable.TransitionTypeFlags.SpriteSwap) != 0 && (graphic as Image) == null) {
                    EditorGUILayout.HelpBox("You must have a Image target in order to use a Sprite Swap transition.", MessageType.Warning);
                }
            }

            if(!DefaultPropertyExcluded(m_TransitionType)) {

                EditorGUILayout.PropertyField(m_TransitionType);
                EditorGUI.indentLevel++;

                // Color Tint
                EditorGUI.BeginDisabledGroup(m_SyncColorTintWithTransitionEvent.boolValue);
                // While the sync color tint toggle is on, the tint block stays visible but cannot
                // be edited.
                if(!DefaultPropertyExcluded(m_TransitionColorTint)) {
                    // BeginFadeGroup returns false once faded reaches zero, which skips the
                    // contents; EndFadeGroup is still called to balance it.
                    if(EditorGUILayout.BeginFadeGroup(m_ShowColorTint.faded)) {
                        EditorGUILayout.Space();
                        EditorGUILayout.LabelField("Color Tint:");
                        EditorGUILayout.PropertyField(m_TransitionColorTint);
                    }
                    EditorGUILayout.EndFadeGroup();
                }
                EditorGUI.EndDisabledGroup();

                // Sprite Swap
                if(!DefaultPropertyExcluded(m_TransitionSpriteState)) {
                    if(EditorGUILayout.BeginFadeGroup(m_ShowSpriteSwap.faded)) {
                        EditorGUILayout.Space();
                        EditorGUILayout.LabelField("Sprite Swap:");
                        EditorGUILayout.PropertyField(m_TransitionSpriteState);
                    }
                    EditorGUILayout.EndFadeGroup();
                }

                // Animation
                if(!DefaultPropertyExcluded(m_TransitionAnimationTriggers)) {
                    if(EditorGUILayout.BeginFadeGroup(m_ShowMecanimAnim.faded)) {
                        EditorGUILayout.Space();
                        EditorGUILayout.LabelField("Animation:");
                        EditorGUILayout.PropertyField(m_TransitionAnimationTriggers);

                        // The generate button appears only when there is no Animator, or when the
                        // Animator has no controller.
                        if(animator == null || animator.runtimeAnimatorController == null) {
                            Rect buttonRect = EditorGUILayout.GetControlRect();
                            // Moves the button's left edge past the label column so it lines up
                            // with the field values.
                            buttonRect.xMin += EditorGUIUtility.labelWidth;
                            if(GUI.Button(buttonRect, "Auto Generate Animation", EditorStyles.miniButton)) {
                                // Returns null if the save dialog is cancelled, which leaves the
                                // object unchanged. Otherwise an Animator is added if missing and
                                // given the new controller.
                                AnimatorController controller = WriteDefaultAnimationsAndTransitionsToAnimator(transitioner.transitionAnimationTriggers, transitioner);
                                if(controller != null) {
                                    if(animator == null)
                                        animator = ((UnityEngine.Component)transitioner).gameObject.AddComponent<Animator>();
                                    AnimatorController.SetAnimatorController(animator, controller);
                                }
                            }
                        }
                    }
                    EditorGUILayout.EndFadeGroup();
                }

                EditorGUI.indentLevel--;

            }

            if(!DefaultPropertyExcluded(m_SyncColorTintWithTransitionEvent))
                EditorGUILayout.PropertyField(m_SyncColorTintWithTransitionEvent);

            if(!DefaultPropertyExcluded(m_SyncFadeDurationWithTransitionEvent)) {
                // The fade duration sync toggle is hidden while color tint sync is on.
                if(!m_SyncColorTintWithTransitionEvent.boolValue)
                    EditorGUILayout.PropertyField(m_SyncFadeDurationWithTransitionEvent);
            }

            // Reads the target object's values instead of the serialized properties, so when
            // several objects are selected, the first one decides.
            EditorGUI.BeginDisabledGroup(transitioner.syncFadeDurationWithTransitionEvent);
            if(!DefaultPropertyExcluded(m_TransitionColorTintFadeDuration)) {
                // Shown only while the Tint flag is clear; the value lives inside the color tint
                // block, whose own section is shown when Tint is set.
                if((transitioner.transitionType & TouchInteractable.TransitionTypeFlags.Tint) == 0)
                    EditorGUILayout.PropertyField(m_TransitionColorTintFadeDuration, new GUIContent("Visibility Fade Duration", "The fade duration of visibility changes. 0 = instant."));
            }
            EditorGUI.EndDisabledGroup();

            // Draws any remaining serialized fields, such as ones a subclass adds, after the
            // hand-drawn ones.
            DrawPropertiesExcludingDefaultExclusions();
            serializedObject.ApplyModifiedProperties();
        }

        private void DrawPropertiesExcludingDefaultExclusions() {
            // Derived editors skip this step, so the leftover fields are drawn only by the
            // built-in editor type.
            if(FirstDerivedOccurenceFoundBeforeBuiltin()) return;

            DrawPropertiesExcluding(serializedObject, _defaultPropertyExclusions);
        }

        private bool FirstDerivedOccurenceFoundBeforeBuiltin() {
            // Returns true for every subclass and false only when this instance is exactly
            // TouchInteractableTransitionerEditor, so the script field and the leftover default properties are
            // drawn only by that built-in editor and never twice by a derived one.
            return this.GetType() != typeof(TouchInteractableTransitionerEditor);
        }

        /// <summary>
        /// Reinterprets the stored integer as flags; for example, a value holding Tint and
        /// SpriteSwap turns on both of those sections.
        /// </summary>
        private static TouchInteractable.TransitionTypeFlags GetTransitionType(SerializedProperty property) {
            return (TouchInteractable.TransitionTypeFlags)property.intValue;
        }

        private static AnimatorController WriteDefaultAnimationsAndTransitionsToAnimator(AnimationTriggers triggers, TouchInteractableTransitioner transitioner) {
            // Early out if no transitioner
            if(transitioner == null)
                return null;

            // Asks the user for a save path first; an empty string means the dialog was cancelled.
            string ctrlPath = CreateNewAnimatorController(transitioner);

            // No path was chosen
            if(string.IsNullOrEmpty(ctrlPath))
                return null;

            // Creates the controller asset at the chosen path; the clips, states and parameters
            // are then added into it.
            AnimatorController controller = AnimatorController.CreateAnimatorControllerAtPath(ctrlPath);
            string normalClipName, highlightedClipName, pressedClipName, disabledClipName;

            // Create clip for normal state and append it to asset file
            if(string.IsNullOrEmpty(triggers.normalTrigger))
                normalClipName = "Normal";
            else
                normalClipName = triggers.normalTrigger;
            // Each state falls back to a fixed name when its trigger is empty. For example, an
            // empty pressed trigger yields a clip, a state and a parameter all named Pressed.
            WriteDefaultColorTransitionsToController(normalClipName, controller);

            // Create clip for highlighted state and append it to asset file
            if(string.IsNullOrEmpty(triggers.highlightedTrigger))
                highlightedClipName = "Highlighted";
            else
                highlightedClipName = triggers.highlightedTrigger;
            WriteDefaultColorTransitionsToController(highlightedClipName, controller);

            // Create clip for pressed state and append it to asset file
            if(string.IsNullOrEmpty(triggers.pressedTrigger))
                pressedClipName = "Pressed";
            else
                pressedClipName = triggers.pressedTrigger;
            WriteDefaultColorTransitionsToController(pressedClipName, controller);

            // Create clip for disabled state and append it to asset file
            if(string.IsNullOrEmpty(triggers.disabledTrigger))
                disabledClipName = "Disabled";
            else
                disabledClipName = triggers.disabledTrigger;
            WriteDefaultColorTransitionsToController(disabledClipName, controller);

            // Reimports the controller asset so the editor picks up the clips added into it.
            AssetDatabase.ImportAsset(ctrlPath);
            return controller;
        }

        private static string CreateNewAnimatorController(TouchInteractableTransitioner transitioner) {
            string name = transitioner.gameObject.name;
            string message = string.Format("Create a new animator for the game object '{0}':", name);
            // Opens a project-relative save dialog that defaults to the game object's name with
            // the controller extension; cancelling returns an empty string.
            return EditorUtility.SaveFilePanelInProject("New Animation Contoller", name, "controller", message);
        }

        private static AnimationClip WriteDefaultColorTransitionsToController(string triggerName, AnimatorController controller) {
            // Creates an empty clip named after the trigger and stores it inside the controller
            // asset.
            AnimationClip clip = AnimatorController.AllocateAnimatorClip(triggerName);

            AssetDatabase.AddObjectToAsset(clip, controller);
            AnimatorState state = controller.AddMotion(clip);
            // Adds a trigger parameter with the same name, plus an Any State transition that waits
            // on it, so firing the trigger moves to this state from any other state in the first
            // layer.
            controller.AddParameter(triggerName, AnimatorControllerParameterType.Trigger);
            var stateMachine = controller.layers[0].stateMachine;
            var transition = stateMachine.AddAnyStateTransition(state);
            transition.AddCondition(AnimatorConditionMode.If, 0f, triggerName);

            return clip;
        }

        /// <summary>
        /// True when the caller's exclusion list contains this property's path; it checks only that
        /// list, not the hand-drawn default exclusions.
        /// </summary>
        private bool DefaultPropertyExcluded(SerializedProperty property) {
            return ArrayTools.Contains<string>(_propertyExclusions, property.propertyPath);
        }
    }
}
