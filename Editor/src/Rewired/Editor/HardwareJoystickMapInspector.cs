using Rewired.Data.Mapping;
using UnityEditor;

namespace Rewired.Editor {

    /// <summary>
    /// The Unity-side inspector of a hardware joystick map: it hands itself to the internal
    /// inspector as its proxy and forwards the calls.
    /// </summary>
    [CustomEditor(typeof(HardwareJoystickMap))]
    internal sealed class HardwareJoystickMapInspector : UnityEditor.Editor {

        private HardwareJoystickMapInspector_Internal inspector;

        void OnEnable() {
            inspector = new HardwareJoystickMapInspector_Internal(this);
            inspector.OnEnable();
        }

        public override void OnInspectorGUI() {
            inspector.OnInspectorGUI();
        }
    }
}
