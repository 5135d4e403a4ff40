// Replacement of the input system's core runtime (not the real library): the component that shows a touch control's state transitions on another graphic.
using UnityEngine;
using UnityEngine.UI;

namespace Rewired.ComponentControls.Effects {

    public class TouchInteractableTransitioner : MonoBehaviour {

        [SerializeField]
        private bool _visible = true;
        [SerializeField]
        private TouchInteractable.TransitionTypeFlags _transitionType = TouchInteractable.TransitionTypeFlags.ColorTint;
        [SerializeField]
        private ColorBlock _transitionColorTint = TouchInteractable.DefaultColorTint();
        [SerializeField]
        private SpriteState _transitionSpriteState;
        [SerializeField]
        private AnimationTriggers _transitionAnimationTriggers = new AnimationTriggers();
        [SerializeField]
        private Graphic _targetGraphic;
        [SerializeField]
        private bool _syncFadeDurationWithTransitionEvent;
        [SerializeField]
        private bool _syncColorTintWithTransitionEvent;

        public TouchInteractable.TransitionTypeFlags transitionType { get { return _transitionType; } set { _transitionType = value; } }

        public ColorBlock transitionColorTint { get { return _transitionColorTint; } set { _transitionColorTint = value; } }

        /// <summary>The animator triggers of the four states (Animation transition).</summary>
        public AnimationTriggers transitionAnimationTriggers { get { return _transitionAnimationTriggers; } set { _transitionAnimationTriggers = value; } }

        public Graphic targetGraphic { get { return _targetGraphic; } set { _targetGraphic = value; } }

        /// <summary>Whether the fade takes the duration of the control's transition event.</summary>
        public bool syncFadeDurationWithTransitionEvent { get { return _syncFadeDurationWithTransitionEvent; } set { _syncFadeDurationWithTransitionEvent = value; } }

        /// <summary>Whether the tint takes the colors of the control's transition event.</summary>
        public bool syncColorTintWithTransitionEvent { get { return _syncColorTintWithTransitionEvent; } set { _syncColorTintWithTransitionEvent = value; } }
    }
}
