// Replacement of the input system's core runtime (not the real library): a controller map (a map category and layout's element maps for one controller).
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Rewired.Interfaces;
using Rewired.Utils.Interfaces;

namespace Rewired.Data.Mapping {

    /// <summary>
    /// The element maps of one controller (a joystick by hardware guid, the keyboard, the mouse, or a
    /// custom controller by id) for one map category and one layout (both by id).
    /// </summary>
    [Serializable]
    public class ControllerMap_Editor : IListEntry {

        [SerializeField] private int _id;
        [SerializeField] private ControllerType _controllerType;
        [SerializeField] private int _categoryId;
        [SerializeField] private int _layoutId;
        [SerializeField] private string _hardwareGuidString = "";
        [SerializeField] private int _customControllerId = -1;

        /// <summary>The element maps; the editor edits them at "...Maps.Array.data[m].actionElementMaps.Array.data[i]._actionId".</summary>
        public List<ActionElementMap> actionElementMaps = new List<ActionElementMap>();

        public ControllerMap_Editor() {}

        internal ControllerMap_Editor(ControllerType controllerType, int categoryId, int layoutId, Guid hardwareGuid, int customControllerId) {
            _controllerType = controllerType;
            _categoryId = categoryId;
            _layoutId = layoutId;
            _hardwareGuidString = hardwareGuid == Guid.Empty ? "" : hardwareGuid.ToString();
            _customControllerId = customControllerId;
        }

        public IEnumerable<ActionElementMap> ActionElementMaps { get { return actionElementMaps; } }

        public int id { get { return _id; } }
        string IListEntry.name { get { return ""; } }
        internal int categoryId { get { return _categoryId; } set { _categoryId = value; } }
        internal int layoutId { get { return _layoutId; } set { _layoutId = value; } }
        internal int customControllerId { get { return _customControllerId; } set { _customControllerId = value; } }

        internal Guid hardwareGuid {
            get {
                Guid guid;
                return Guid.TryParse(_hardwareGuidString, out guid) ? guid : Guid.Empty;
            }
        }

        /// <summary>The element map at index, or null.</summary>
        public ActionElementMap GetActionElementMap(int index) {
            return index >= 0 && index < actionElementMaps.Count ? actionElementMaps[index] : null;
        }

        /// <summary>Moves the element map at index one place up or down (down); only tells whether it can unless apply.</summary>
        public bool ReorderActionElementMap(int index, bool down, bool apply) {
            int target = down ? index + 1 : index - 1;
            if(index < 0 || index >= actionElementMaps.Count || target < 0 || target >= actionElementMaps.Count) return false;
            if(apply) {
                ActionElementMap item = actionElementMaps[index];
                actionElementMaps[index] = actionElementMaps[target];
                actionElementMaps[target] = item;
            }
            return true;
        }

        /// <summary>Appends an element map bound to nothing (no action, no element; a key map's element is a button).</summary>
        public void AddActionElementMap() { InsertActionElementMap(actionElementMaps.Count); }

        /// <summary>Inserts an element map bound to nothing at index (clamped to the list).</summary>
        public void InsertActionElementMap(int index) {
            var elementType = _controllerType == ControllerType.Keyboard ? ControllerElementType.Button : ControllerElementType.Axis;
            actionElementMaps.Insert(Math.Max(0, Math.Min(index, actionElementMaps.Count)), new ActionElementMap(elementType, -1));
        }

        /// <summary>Inserts a copy of the element map at index after it.</summary>
        public void DuplicateActionElementMap(int index) {
            ActionElementMap source = GetActionElementMap(index);
            if(source != null) actionElementMaps.Insert(index + 1, source.Copy());
        }

        public void DeleteActionElementMap(int index) {
            if(index >= 0 && index < actionElementMaps.Count) actionElementMaps.RemoveAt(index);
        }

        /// <summary>Appends one element map (no action) for each mappable element of the hardware map, in its order.</summary>
        public void CreateElementsFromHardwareMap(IHardwareControllerMap hardwareMap) {
            if(hardwareMap == null) return;
            string[] names;
            int[] ids;
            hardwareMap.GetMappableElementIdentifierInfo(out names, out ids);
            foreach(int elementIdentifierId in ids) {
                ControllerElementIdentifier identifier = hardwareMap.GetElementIdentifier(elementIdentifierId);
                if(identifier != null) actionElementMaps.Add(new ActionElementMap(identifier.elementType, elementIdentifierId));
            }
        }

        /// <summary>Appends one element map (no action) for each axis, then each button of the custom controller.</summary>
        public void CreateElementsFromHardwareMap(CustomController_Editor customController) {
            if(customController == null) return;
            foreach(int id in customController.GetAxisElementIdentifierIds()) actionElementMaps.Add(new ActionElementMap(ControllerElementType.Axis, id));
            foreach(int id in customController.GetButtonElementIdentifierIds()) actionElementMaps.Add(new ActionElementMap(ControllerElementType.Button, id));
        }

        void IListEntry.SetIdentity(int id, string name) { _id = id; }

        IListEntry IListEntry.Copy() {
            var copy = (ControllerMap_Editor)MemberwiseClone();
            copy.actionElementMaps = actionElementMaps.ConvertAll(m => m.Copy());
            return copy;
        }
    }
}
