// Replacement of the input system's core runtime (not the real library): the data assets the editor creates.
using UnityEngine;

namespace Rewired.Data {

    /// <summary>The controller definitions the input manager loads.</summary>
    public sealed class ControllerDataFiles : ScriptableObject {}

    /// <summary>The installed version of the editor's data, for upgrades.</summary>
    public sealed class EditorSettings : ScriptableObject {
        public int dataVersion;
        public int programVersion1;
        public int programVersion2;
        public int programVersion3;
        public int programVersion4;
    }
}

namespace Rewired.Data.Mapping {

    /// <summary>The map of one hardware joystick's elements.</summary>
    public sealed class HardwareJoystickMap : ScriptableObject {
        [SerializeField]
        private string controllerGuid = "";
    }

    /// <summary>A template of elements that hardware joystick maps share.</summary>
    public sealed class HardwareJoystickTemplateMap : ScriptableObject {
        [SerializeField]
        private string templateGuid = "";
    }
}
