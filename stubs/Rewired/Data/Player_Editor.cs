// Replacement of the input system's core runtime (not the real library): a player of the input data, with its starting controllers and maps.
using System;
using System.Collections.Generic;
using UnityEngine;
using Rewired.Utils.Interfaces;

namespace Rewired.Data {

    /// <summary>A player; index 0 of the user data's players is the system player.</summary>
    [Serializable]
    public class Player_Editor : IListEntry {

        [SerializeField] private int _id;
        [SerializeField] private string _name = "";
        [SerializeField] private string _descriptiveName = "";
        [SerializeField] private bool _startPlaying = true;
        [SerializeField] private bool _assignMouseOnStart;
        [SerializeField] private bool _assignKeyboardOnStart;
        [SerializeField] private bool _excludeFromControllerAutoAssignment;
        [SerializeField] private List<CustomControllerInfo> _startingCustomControllers = new List<CustomControllerInfo>();
        [SerializeField] private List<Mapping> _defaultJoystickMaps = new List<Mapping>();
        [SerializeField] private List<Mapping> _defaultKeyboardMaps = new List<Mapping>();
        [SerializeField] private List<Mapping> _defaultMouseMaps = new List<Mapping>();
        [SerializeField] private List<Mapping> _defaultCustomControllerMaps = new List<Mapping>();

        public int id { get { return _id; } }
        public string name { get { return _name; } }
        public string descriptiveName { get { return _descriptiveName; } }
        public bool startPlaying { get { return _startPlaying; } }
        public bool assignMouseOnStart { get { return _assignMouseOnStart; } }
        public bool assignKeyboardOnStart { get { return _assignKeyboardOnStart; } }
        public bool excludeFromControllerAutoAssignment { get { return _excludeFromControllerAutoAssignment; } }
        public List<CustomControllerInfo> startingCustomControllers { get { return _startingCustomControllers; } }
        public List<Mapping> defaultJoystickMaps { get { return _defaultJoystickMaps; } }
        public List<Mapping> defaultKeyboardMaps { get { return _defaultKeyboardMaps; } }
        public List<Mapping> defaultMouseMaps { get { return _defaultMouseMaps; } }
        public List<Mapping> defaultCustomControllerMaps { get { return _defaultCustomControllerMaps; } }

        /// <summary>The system player: not playing, excluded from joystick auto-assignment.</summary>
        internal static Player_Editor CreateSystemPlayer() {
            return new Player_Editor { _startPlaying = false, _excludeFromControllerAutoAssignment = true };
        }

        /// <summary>The default maps of that controller type.</summary>
        internal List<Mapping> DefaultMaps(ControllerType type) {
            switch(type) {
                case ControllerType.Joystick: return _defaultJoystickMaps;
                case ControllerType.Keyboard: return _defaultKeyboardMaps;
                case ControllerType.Mouse: return _defaultMouseMaps;
                default: return _defaultCustomControllerMaps;
            }
        }

        void IListEntry.SetIdentity(int id, string name) { _id = id; _name = name; }

        IListEntry IListEntry.Copy() {
            var copy = (Player_Editor)MemberwiseClone();
            copy._startingCustomControllers = _startingCustomControllers.ConvertAll(c => c.Copy());
            copy._defaultJoystickMaps = _defaultJoystickMaps.ConvertAll(m => m.Copy());
            copy._defaultKeyboardMaps = _defaultKeyboardMaps.ConvertAll(m => m.Copy());
            copy._defaultMouseMaps = _defaultMouseMaps.ConvertAll(m => m.Copy());
            copy._defaultCustomControllerMaps = _defaultCustomControllerMaps.ConvertAll(m => m.Copy());
            return copy;
        }

        /// <summary>A map the player gets on start: a map category and a layout (by id), enabled or not.</summary>
        [Serializable]
        public class Mapping {

            [SerializeField] private bool _enabled = true;
            [SerializeField] private int _categoryId;
            [SerializeField] private int _layoutId;

            public int categoryId { get { return _categoryId; } }
            public int layoutId { get { return _layoutId; } }

            internal Mapping Copy() { return (Mapping)MemberwiseClone(); }
        }

        /// <summary>A custom controller the player gets on start: its definition (source id, -1: none) and a tag.</summary>
        [Serializable]
        public class CustomControllerInfo {

            [SerializeField] private int _sourceId = -1;
            [SerializeField] private string _tag = "";

            public int sourceId { get { return _sourceId; } }

            internal CustomControllerInfo Copy() { return (CustomControllerInfo)MemberwiseClone(); }
        }
    }
}
