// Replacement of the input system's core runtime (not the real library): the data assets the editor creates.
using System;
using System.Collections.Generic;
using Rewired.Data.Mapping;
using Rewired.Interfaces;
using UnityEngine;

namespace Rewired.Data {

    /// <summary>The controller definitions the input manager loads: the hardware joystick maps and templates.</summary>
    public sealed class ControllerDataFiles : ScriptableObject {
        [SerializeField] private HardwareJoystickMap defaultHardwareJoystickMap;
        [SerializeField] private HardwareJoystickMap[] hardwareJoystickMaps = new HardwareJoystickMap[0];
        [SerializeField] private HardwareJoystickTemplateMap[] joystickTemplates = new HardwareJoystickTemplateMap[0];

        public string[] GetJoystickNames() { return Maps().ConvertAll(m => m.controllerName).ToArray(); }

        /// <summary>The names the editor shows: the editor name, else the controller name.</summary>
        public string[] GetEditorJoystickNames() { return Maps().ConvertAll(m => m.editorControllerName != "" ? m.editorControllerName : m.controllerName).ToArray(); }

        public Guid[] GetJoystickGuids() { return Maps().ConvertAll(m => ToGuid(m.controllerGuid)).ToArray(); }

        public string[] GetJoystickTemplateNames() { return Templates().ConvertAll(t => t.controllerName).ToArray(); }

        public Guid[] GetJoystickTemplateGuids() { return Templates().ConvertAll(t => ToGuid(t.templateGuid)).ToArray(); }

        /// <summary>The joystick map or template with that GUID, else null.</summary>
        public IHardwareControllerMap GetHardwareJoystickOrTemplateMap(Guid guid) {
            HardwareJoystickMap map = Maps().Find(m => ToGuid(m.controllerGuid) == guid);
            if(map != null) return map;
            return Templates().Find(t => ToGuid(t.templateGuid) == guid);
        }

        private List<HardwareJoystickMap> Maps() { return new List<HardwareJoystickMap>(hardwareJoystickMaps).FindAll(m => m != null); }

        private List<HardwareJoystickTemplateMap> Templates() { return new List<HardwareJoystickTemplateMap>(joystickTemplates).FindAll(t => t != null); }

        private static Guid ToGuid(string text) {
            Guid guid;
            return Guid.TryParse(text, out guid) ? guid : Guid.Empty;
        }
    }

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
    public sealed partial class HardwareJoystickMap : HardwareControllerMap {
        [SerializeField] internal string controllerName = "";
        [SerializeField] internal string editorControllerName = "";
        [SerializeField] internal string controllerGuid = "";
    }

    /// <summary>A template of elements that hardware joystick maps share.</summary>
    public sealed partial class HardwareJoystickTemplateMap : HardwareControllerMap {
        [SerializeField] internal string controllerName = "";
        [SerializeField] internal string templateGuid = "";
    }

    /// <summary>A map asset of a hardware controller's element identifiers.</summary>
    public abstract class HardwareControllerMap : ScriptableObject, IHardwareControllerMap {
        [SerializeField] private ControllerElementIdentifier[] elementIdentifiers = new ControllerElementIdentifier[0];

        public string[] GetElementIdentifierNames() { return Array.ConvertAll(Array.FindAll(elementIdentifiers, e => e != null), e => e.name); }
        public int[] GetElementIdentifierIds() { return Array.ConvertAll(Array.FindAll(elementIdentifiers, e => e != null), e => e.id); }
        public bool ContainsElementIdentifier(int id) { return GetElementIdentifier(id) != null; }
        public ControllerElementIdentifier GetElementIdentifier(int id) { return Array.Find(elementIdentifiers, e => e != null && e.id == id); }

        /// <summary>The axes and buttons (compound elements are mapped through them); returns their count.</summary>
        public int GetMappableElementIdentifierInfo(out string[] names, out int[] ids) {
            ControllerElementIdentifier[] mappable = Array.FindAll(elementIdentifiers, e => e != null && e.elementType != ControllerElementType.CompoundElement);
            names = Array.ConvertAll(mappable, e => e.name);
            ids = Array.ConvertAll(mappable, e => e.id);
            return mappable.Length;
        }
    }
}
