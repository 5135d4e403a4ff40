using UnityEditor;

namespace Rewired.Editor {

    /// <summary>
    /// The Unity-side inspector of the input manager: it hands itself to the internal inspector as
    /// its proxy and forwards the calls.
    /// </summary>
    [CustomEditor(typeof(InputManager_Base), true)]
    internal sealed class InputManagerInspector : UnityEditor.Editor {

        private InputManagerInspector_Internal inspector;

        void OnEnable() {
            inspector = new InputManagerInspector_Internal(this);
            inspector.OnEnable();
        }

        public override void OnInspectorGUI() {
            inspector.OnInspectorGUI();
        }
    }
}
