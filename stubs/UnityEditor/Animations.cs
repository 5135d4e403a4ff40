// Stand-in for the Unity Editor API: animator controllers (UnityEditor.Animations) as plain objects holding their
// layers, states, any-state transitions and parameters; animated bools (UnityEditor.AnimatedValues), which reach
// their target at once.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

namespace UnityEditor.Animations {

    public enum AnimatorConditionMode { If = 1, IfNot = 2, Greater = 3, Less = 4, Equals = 6, NotEqual = 7 }

    public class AnimatorController : RuntimeAnimatorController {
        [SerializeField] private List<AnimatorControllerParameter> m_AnimatorParameters = new List<AnimatorControllerParameter>();
        [SerializeField] private AnimatorControllerLayer[] m_AnimatorLayers = { new AnimatorControllerLayer() };

        public AnimatorControllerLayer[] layers { get { return m_AnimatorLayers; } }

        /// <summary>A new controller with one base layer, kept as the asset at path.</summary>
        public static AnimatorController CreateAnimatorControllerAtPath(string path) {
            var controller = new AnimatorController();
            AssetDatabase.CreateAsset(controller, path);
            return controller;
        }

        public static AnimationClip AllocateAnimatorClip(string clipName) { return new AnimationClip { name = clipName }; }

        public static void SetAnimatorController(Animator animator, AnimatorController controller) { animator.runtimeAnimatorController = controller; }

        /// <summary>A state named after the clip, playing it, in the first layer.</summary>
        public AnimatorState AddMotion(AnimationClip motion) { return m_AnimatorLayers[0].stateMachine.AddState(motion.name, motion); }

        public void AddParameter(string name, AnimatorControllerParameterType type) {
            m_AnimatorParameters.Add(new AnimatorControllerParameter { m_Name = name, m_Type = type });
        }
    }

    [Serializable]
    public class AnimatorControllerParameter {
        public string m_Name;
        public AnimatorControllerParameterType m_Type;
    }

    [Serializable]
    public class AnimatorControllerLayer {
        [SerializeField] private string m_Name = "Base Layer";
        [SerializeField] private AnimatorStateMachine m_StateMachine = new AnimatorStateMachine();

        public AnimatorStateMachine stateMachine { get { return m_StateMachine; } }
    }

    [Serializable]
    public class AnimatorStateMachine {
        [SerializeField] private List<AnimatorState> m_ChildStates = new List<AnimatorState>();
        [SerializeField] private List<AnimatorStateTransition> m_AnyStateTransitions = new List<AnimatorStateTransition>();

        internal AnimatorState AddState(string name, AnimationClip motion) {
            var state = new AnimatorState { m_Name = name, m_Motion = motion };
            m_ChildStates.Add(state);
            return state;
        }

        /// <summary>A transition from any state to destinationState, taken when its conditions hold.</summary>
        public AnimatorStateTransition AddAnyStateTransition(AnimatorState destinationState) {
            var transition = new AnimatorStateTransition { m_DstState = destinationState.m_Name };
            m_AnyStateTransitions.Add(transition);
            return transition;
        }
    }

    [Serializable]
    public class AnimatorState {
        public string m_Name;
        public AnimationClip m_Motion;
    }

    [Serializable]
    public class AnimatorStateTransition {
        public string m_DstState;
        [SerializeField] private List<AnimatorCondition> m_Conditions = new List<AnimatorCondition>();

        public void AddCondition(AnimatorConditionMode mode, float threshold, string parameter) {
            m_Conditions.Add(new AnimatorCondition { m_ConditionMode = mode, m_ConditionEvent = parameter, m_EventTreshold = threshold });
        }
    }

    [Serializable]
    public class AnimatorCondition {
        public AnimatorConditionMode m_ConditionMode;
        public string m_ConditionEvent;
        public float m_EventTreshold;
    }
}

namespace UnityEditor.AnimatedValues {

    /// <summary>A bool that fades between false (0) and true (1); here the fade ends at once.</summary>
    public class AnimBool {
        private bool _target;

        /// <summary>Called when the value changes.</summary>
        public UnityEvent valueChanged = new UnityEvent();

        public AnimBool() {}

        public bool target {
            get { return _target; }
            set {
                if(_target == value) return;
                _target = value;
                valueChanged.Invoke();
            }
        }

        /// <summary>Sets the target, without a fade (there is none here anyway).</summary>
        public bool value { get { return _target; } set { target = value; } }

        public float faded { get { return _target ? 1f : 0f; } }
    }
}
