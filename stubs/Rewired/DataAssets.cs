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
    public sealed partial class HardwareJoystickMap : ScriptableObject, IHardwareControllerMap {
        [SerializeField] internal string controllerName = "";
        [SerializeField] internal string editorControllerName = "";
        [SerializeField] internal string controllerGuid = "";
        [SerializeField] private ControllerElementIdentifier[] elementIdentifiers = new ControllerElementIdentifier[0];

        public string[] GetElementIdentifierNames() { return ElementIdentifiers.GetNames(elementIdentifiers); }
        public int[] GetElementIdentifierIds() { return ElementIdentifiers.GetIds(elementIdentifiers); }
        public bool ContainsElementIdentifier(int id) { return GetElementIdentifier(id) != null; }
        public ControllerElementIdentifier GetElementIdentifier(int id) { return Array.Find(elementIdentifiers, e => e != null && e.id == id); }
        public int GetMappableElementIdentifierInfo(out string[] names, out int[] ids) { return ElementIdentifiers.GetMappable(elementIdentifiers, out names, out ids); }
    }

    /// <summary>A template of elements that hardware joystick maps share.</summary>
    public sealed partial class HardwareJoystickTemplateMap : ScriptableObject, IHardwareControllerMap {
        [SerializeField] internal string controllerName = "";
        [SerializeField] internal string templateGuid = "";
        [SerializeField] private ControllerElementIdentifier[] elementIdentifiers = new ControllerElementIdentifier[0];

        public string[] GetElementIdentifierNames() { return ElementIdentifiers.GetNames(elementIdentifiers); }
        public int[] GetElementIdentifierIds() { return ElementIdentifiers.GetIds(elementIdentifiers); }
        public bool ContainsElementIdentifier(int id) { return GetElementIdentifier(id) != null; }
        public ControllerElementIdentifier GetElementIdentifier(int id) { return Array.Find(elementIdentifiers, e => e != null && e.id == id); }
        public int GetMappableElementIdentifierInfo(out string[] names, out int[] ids) { return ElementIdentifiers.GetMappable(elementIdentifiers, out names, out ids); }
    }

    internal static class ElementIdentifiers {
        public static string[] GetNames(ControllerElementIdentifier[] list) { return Array.ConvertAll(Array.FindAll(list, e => e != null), e => e.name); }

        public static int[] GetIds(ControllerElementIdentifier[] list) { return Array.ConvertAll(Array.FindAll(list, e => e != null), e => e.id); }

        /// <summary>The axes and buttons (compound elements are mapped through them); returns their count.</summary>
        public static int GetMappable(ControllerElementIdentifier[] list, out string[] names, out int[] ids) {
            ControllerElementIdentifier[] mappable = Array.FindAll(list, e => e != null && e.elementType != ControllerElementType.CompoundElement);
            names = Array.ConvertAll(mappable, e => e.name);
            ids = Array.ConvertAll(mappable, e => e.id);
            return mappable.Length;
        }
    }
}
