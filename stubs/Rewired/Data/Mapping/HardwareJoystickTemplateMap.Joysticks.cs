// Replacement of the input system's core runtime (not the real library): a template map's description, id counters and
// the joysticks it covers, each with the hardware joystick map file it reads and its template-element mappings.
using System;
using UnityEngine;

namespace Rewired.Data.Mapping {

    public sealed partial class HardwareJoystickTemplateMap {
        [SerializeField] private string description = "";
        [SerializeField] private int elementIdentifierIdCounter;
        [SerializeField] private int joystickIdCounter;
        [SerializeField] private Joystick[] joysticks = new Joystick[0];

        public string[] GetJoystickNames() { return Array.ConvertAll(Joysticks(), j => j.name); }

        public int[] GetJoystickIds() { return Array.ConvertAll(Joysticks(), j => j.id); }

        /// <summary>The asset GUID of the hardware joystick map file of the joystick with that id, else "".</summary>
        public string GetJoystickFileGuidString(int id) {
            Joystick joystick = Array.Find(Joysticks(), j => j.id == id);
            return joystick != null ? joystick.fileGuid : "";
        }

        private Joystick[] Joysticks() { return Array.FindAll(joysticks, j => j != null); }

        /// <summary>A joystick the template covers: its hardware GUID, the GUID of its hardware joystick map file, its mappings.</summary>
        [Serializable]
        private sealed class Joystick {
            public int id;
            public string name = "";
            public string joystickGuid = "";
            public string fileGuid = "";
            public ElementIdentifierMapping[] elementIdentifierMappings = new ElementIdentifierMapping[0];
        }

        /// <summary>A template element and the joystick element(s) it stands for (two for a split axis: positive, negative).</summary>
        [Serializable]
        private sealed class ElementIdentifierMapping {
            public int templateId;
            public bool splitAxis;
            public int joystickId;
            public int joystickId2;
        }
    }
}
