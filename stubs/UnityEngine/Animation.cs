// Stand-in for the Unity engine API: the animator component and the objects it plays (controllers, clips), as plain stored values.
namespace UnityEngine {

    /// <summary>A controller an animator plays (the editor's AnimatorController).</summary>
    public class RuntimeAnimatorController : Object {}

    public class AnimationClip : Object {}

    public class Animator : Behaviour {
        [SerializeField] private RuntimeAnimatorController m_Controller;

        public RuntimeAnimatorController runtimeAnimatorController { get { return m_Controller; } set { m_Controller = value; } }
    }

    public enum AnimatorControllerParameterType {
        Float = 1,
        Int = 3,
        Bool = 4,
        Trigger = 9
    }
}
