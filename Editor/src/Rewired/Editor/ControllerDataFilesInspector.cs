using UnityEditor;

namespace Rewired.Editor {

    /// <summary>
    /// The Unity-side inspector of a controller data files asset: it hands itself to the internal
    /// inspector as its proxy and forwards the calls.
    /// </summary>
    [CustomEditor(typeof(Rewired.Data.ControllerDataFiles))]
    internal sealed class ControllerDataFilesInspector : UnityEditor.Editor {

        private ControllerDataFilesInspector_Internal inspector;

        void OnEnable() {
            inspector = new ControllerDataFilesInspector_Internal(this);
            inspector.OnEnable();
        }

        public override void OnInspectorGUI() {
            inspector.OnInspectorGUI();
        }
    }
}
