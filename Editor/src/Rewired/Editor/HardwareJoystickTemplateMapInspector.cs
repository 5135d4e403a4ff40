using UnityEditor;

namespace Rewired.Editor {

    /// <summary>
    /// The Unity-side inspector of a hardware joystick template map: it hands itself to the internal
    /// inspector as its proxy and forwards the calls.
    /// </summary>
    [CustomEditor(typeof(Rewired.Data.Mapping.HardwareJoystickTemplateMap))]
    internal sealed class HardwareJoystickTemplateMapInspector : UnityEditor.Editor {

        private HardwareJoystickTemplateMapInspector_Internal inspector;

        void OnEnable() {
            inspector = new HardwareJoystickTemplateMapInspector_Internal(this);
            inspector.OnEnable();
        }

        public override void OnInspectorGUI() {
            inspector.OnInspectorGUI();
        }
    }
}
