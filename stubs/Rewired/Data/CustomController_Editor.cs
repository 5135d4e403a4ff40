// Replacement of the input system's core runtime (not the real library): a custom controller definition and its elements.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Rewired.Utils;
using Rewired.Utils.Interfaces;

namespace Rewired.Data {

    /// <summary>
    /// A custom controller definition: axes and buttons, each with an element identifier (in
    /// _elementIdentifiers, same id and name) whose id is unique within the controller and never reused.
    /// </summary>
    [Serializable]
    public class CustomController_Editor : IListEntry {

        [SerializeField] private int _id;
        [SerializeField] private string _name = "";
        [SerializeField] private string _descriptiveName = "";
        [SerializeField] private int _elementIdentifierIdCounter;
        [SerializeField] private List<ControllerElementIdentifier> _elementIdentifiers = new List<ControllerElementIdentifier>();
        [SerializeField] private List<Axis> _axes = new List<Axis>();
        [SerializeField] private List<Button> _buttons = new List<Button>();

        public int id { get { return _id; } }
        public string name { get { return _name; } }
        public string descriptiveName { get { return _descriptiveName; } }
        public int axisCount { get { return _axes.Count; } }
        public int buttonCount { get { return _buttons.Count; } }
        public List<Axis> axes { get { return _axes; } }
        public List<Button> buttons { get { return _buttons; } }
        internal IList<Axis> Axes { get { return _axes; } }
        internal IList<Button> Buttons { get { return _buttons; } }

        /// <summary>The axes' names, in list order (parallel to GetAxisElementIdentifierIds).</summary>
        public string[] GetAxisNames() { return GetNames(_axes); }

        public int[] GetAxisElementIdentifierIds() { return GetElementIdentifierIds(_axes); }

        /// <summary>The buttons' names, in list order (parallel to GetButtonElementIdentifierIds).</summary>
        public string[] GetButtonNames() { return GetNames(_buttons); }

        public int[] GetButtonElementIdentifierIds() { return GetElementIdentifierIds(_buttons); }

        /// <summary>The element identifiers' names, in their list order (parallel to GetElementIdentifierIds).</summary>
        public string[] GetElementIdentifierNames() { return _elementIdentifiers.ConvertAll(e => e.name).ToArray(); }

        public int[] GetElementIdentifierIds() { return _elementIdentifiers.ConvertAll(e => e.id).ToArray(); }

        /// <summary>The elements' names sorted by type: the axes, then the buttons, each in list order (parallel to GetElementIdentifierIdsTypeSorted).</summary>
        public string[] GetElementIdentifierNamesTypeSorted() {
            var names = new List<string>(GetAxisNames());
            names.AddRange(GetButtonNames());
            return names.ToArray();
        }

        public int[] GetElementIdentifierIdsTypeSorted() {
            var ids = new List<int>(GetAxisElementIdentifierIds());
            ids.AddRange(GetButtonElementIdentifierIds());
            return ids.ToArray();
        }

        /// <summary>The index in the element identifiers of the one with that id, or -1.</summary>
        public int IndexOfElementIdentifier(int elementIdentifierId) { return _elementIdentifiers.FindIndex(e => e.id == elementIdentifierId); }

        public bool ContainsElementIdentifier(int elementIdentifierId) { return IndexOfElementIdentifier(elementIdentifierId) >= 0; }

        /// <summary>The element identifier with that id, or null.</summary>
        public ControllerElementIdentifier GetElementIdentifier(int elementIdentifierId) {
            int index = IndexOfElementIdentifier(elementIdentifierId);
            return index < 0 ? null : _elementIdentifiers[index];
        }

        /// <summary>The axis (T: Axis) or button (T: Button) at that index of its list, or null.</summary>
        public T GetElement<T>(int index) where T : Element {
            IList list = typeof(Axis).IsAssignableFrom(typeof(T)) ? (IList)_axes : typeof(Button).IsAssignableFrom(typeof(T)) ? _buttons : null;
            if(list == null || index < 0 || index >= list.Count) return null;
            return list[index] as T;
        }

        /// <summary>Moves the axis or button at index one place up or down (down); only tells whether it can unless apply.</summary>
        public bool ReorderElement(ControllerElementType elementType, int index, bool down, bool apply) {
            IList list = Elements(elementType);
            int target = down ? index + 1 : index - 1;
            if(list == null || index < 0 || index >= list.Count || target < 0 || target >= list.Count) return false;
            if(apply) {
                object item = list[index];
                list[index] = list[target];
                list[target] = item;
            }
            return true;
        }

        /// <summary>Appends a new axis or button ("Axis 2", "Button 0"...) with a new element identifier.</summary>
        public void AddElement(ControllerElementType elementType) {
            IList list = Elements(elementType);
            if(list != null) InsertElement(elementType, list.Count);
        }

        /// <summary>Inserts a new axis or button at index (clamped to the list) with a new element identifier.</summary>
        public void InsertElement(ControllerElementType elementType, int index) {
            IList list = Elements(elementType);
            if(list == null) return;
            Element element = elementType == ControllerElementType.Axis ? (Element)new Axis() : new Button();
            Identify(element, elementType, elementType + " " + list.Count);
            list.Insert(Math.Max(0, Math.Min(index, list.Count)), element);
        }

        /// <summary>Inserts after the axis or button at index a copy of it with a new element identifier and a unique name.</summary>
        public void DuplicateElement(ControllerElementType elementType, int index) {
            IList list = Elements(elementType);
            if(list == null || index < 0 || index >= list.Count) return;
            Element copy = ((Element)list[index]).Copy();
            Identify(copy, elementType, copy.name);
            list.Insert(index + 1, copy);
        }

        /// <summary>Removes the axis or button at index and its element identifier (maps that bind it then show it as undefined).</summary>
        public void DeleteElement(ControllerElementType elementType, int index) {
            IList list = Elements(elementType);
            if(list == null || index < 0 || index >= list.Count) return;
            int elementIdentifierId = ((Element)list[index]).elementIdentifierId;
            list.RemoveAt(index);
            _elementIdentifiers.RemoveAll(e => e.id == elementIdentifierId);
        }

        private IList Elements(ControllerElementType elementType) {
            switch(elementType) {
                case ControllerElementType.Axis: return _axes;
                case ControllerElementType.Button: return _buttons;
                default: return null;
            }
        }

        /// <summary>Gives the element a new element identifier id and a name unique among the identifiers, and adds its identifier.</summary>
        private void Identify(Element element, ControllerElementType elementType, string name) {
            int id = _elementIdentifierIdCounter;
            foreach(ControllerElementIdentifier e in _elementIdentifiers) if(e.id >= id) id = e.id + 1;
            _elementIdentifierIdCounter = id + 1;
            element.elementIdentifierId = id;
            element.name = StringTools.VerifyName(name, -1, GetElementIdentifierNames(), false);
            _elementIdentifiers.Add(new ControllerElementIdentifier(id, element.name, elementType));
        }

        private static string[] GetNames<T>(List<T> elements) where T : Element {
            var names = new string[elements.Count];
            for(int i = 0; i < names.Length; i++) names[i] = elements[i].name;
            return names;
        }

        private static int[] GetElementIdentifierIds<T>(List<T> elements) where T : Element {
            var ids = new int[elements.Count];
            for(int i = 0; i < ids.Length; i++) ids[i] = elements[i].elementIdentifierId;
            return ids;
        }

        void IListEntry.SetIdentity(int id, string name) { _id = id; _name = name; }

        IListEntry IListEntry.Copy() {
            var copy = (CustomController_Editor)MemberwiseClone();
            copy._elementIdentifiers = _elementIdentifiers.ConvertAll(e => e.Copy());
            copy._axes = _axes.ConvertAll(e => (Axis)e.Copy());
            copy._buttons = _buttons.ConvertAll(e => (Button)e.Copy());
            return copy;
        }

        /// <summary>An axis or button; the editor edits its fields by these names ("_axes.Array.data[0].name").</summary>
        [Serializable]
        public class Element {
            public string name = "";
            public int elementIdentifierId;

            internal Element Copy() { return (Element)MemberwiseClone(); }
        }

        [Serializable]
        public class Axis : Element {
            public AxisRange range = AxisRange.Full;
            public bool invert;
            public float deadZone;
            public float zero;
            public float min = -1f;
            public float max = 1f;
            public bool doNotCalibrateRange;
        }

        [Serializable]
        public class Button : Element {}
    }
}
