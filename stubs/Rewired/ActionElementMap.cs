// Replacement of the input system's core runtime (not the real library): element maps (an action bound to a controller element) and element identifiers.
using System;
using UnityEngine;

namespace Rewired {

    /// <summary>
    /// Binds an action (by id, -1: none) to one element of a controller map's controller: an element
    /// identifier (-1: none) for joysticks, mice and custom controllers, a key and modifier keys for
    /// the keyboard.
    /// </summary>
    [Serializable]
    public class ActionElementMap {

        [SerializeField] private int _actionId = -1;
        [SerializeField] private ControllerElementType _elementType;
        [SerializeField] private int _elementIdentifierId = -1;
        [SerializeField] private AxisRange _axisRange = AxisRange.Full;
        [SerializeField] private bool _invert;
        [SerializeField] private Pole _axisContribution = Pole.Positive;
        [SerializeField] private KeyboardKeyCode _keyboardKeyCode = KeyboardKeyCode.None;
        [SerializeField] private ModifierKey _modifierKey1 = ModifierKey.None;
        [SerializeField] private ModifierKey _modifierKey2 = ModifierKey.None;
        [SerializeField] private ModifierKey _modifierKey3 = ModifierKey.None;

        public ActionElementMap() {}

        internal ActionElementMap(ControllerElementType elementType, int elementIdentifierId) {
            _elementType = elementType;
            _elementIdentifierId = elementIdentifierId;
        }

        public int actionId { get { return _actionId; } internal set { _actionId = value; } }
        public ControllerElementType elementType { get { return _elementType; } }
        public int elementIdentifierId { get { return _elementIdentifierId; } }
        public AxisRange axisRange { get { return _axisRange; } }
        public bool invert { get { return _invert; } }
        public Pole axisContribution { get { return _axisContribution; } }
        public KeyboardKeyCode keyboardKeyCode { get { return _keyboardKeyCode; } }
        public ModifierKey modifierKey1 { get { return _modifierKey1; } }
        public ModifierKey modifierKey2 { get { return _modifierKey2; } }
        public ModifierKey modifierKey3 { get { return _modifierKey3; } }

        /// <summary>None for a button (or any non-axis element), Normal for a full axis, Split for one half of an axis.</summary>
        public AxisType axisType {
            get {
                if(_elementType != ControllerElementType.Axis) return AxisType.None;
                return _axisRange == AxisRange.Full ? AxisType.Normal : AxisType.Split;
            }
        }

        /// <summary>The three modifier keys as flags.</summary>
        public ModifierKeyFlags modifierKeyFlags { get { return ToFlag(_modifierKey1) | ToFlag(_modifierKey2) | ToFlag(_modifierKey3); } }

        private static ModifierKeyFlags ToFlag(ModifierKey key) {
            return key == ModifierKey.None ? ModifierKeyFlags.None : (ModifierKeyFlags)(1 << ((int)key - 1));
        }

        internal ActionElementMap Copy() { return (ActionElementMap)MemberwiseClone(); }
    }

    /// <summary>One element of a controller definition: its id, name and type.</summary>
    [Serializable]
    public partial class ControllerElementIdentifier {

        [SerializeField] private int _id;
        [SerializeField] private string _name = "";
        [SerializeField] private ControllerElementType _elementType;

        public ControllerElementIdentifier() {}

        internal ControllerElementIdentifier(int id, string name, ControllerElementType elementType) {
            _id = id;
            _name = name;
            _elementType = elementType;
        }

        internal int id { get { return _id; } }
        internal string name { get { return _name; } }
        public ControllerElementType elementType { get { return _elementType; } }

        internal ControllerElementIdentifier Copy() { return (ControllerElementIdentifier)MemberwiseClone(); }
    }
}
