// Replacement of the input system's core runtime (not the real library): a custom controller definition and its elements.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Rewired.Data {

    [Serializable]
    public class CustomController_Editor {

        [SerializeField]
        private int _id;
        [SerializeField]
        private List<Axis> axes = new List<Axis>();
        [SerializeField]
        private List<Button> buttons = new List<Button>();

        internal int Id { get { return _id; } }
        internal IList<Axis> Axes { get { return axes; } }
        internal IList<Button> Buttons { get { return buttons; } }

        /// <summary>The axes' names, in list order (parallel to GetAxisElementIdentifierIds).</summary>
        public string[] GetAxisNames() { return GetNames(axes); }

        public int[] GetAxisElementIdentifierIds() { return GetElementIdentifierIds(axes); }

        /// <summary>The buttons' names, in list order (parallel to GetButtonElementIdentifierIds).</summary>
        public string[] GetButtonNames() { return GetNames(buttons); }

        public int[] GetButtonElementIdentifierIds() { return GetElementIdentifierIds(buttons); }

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

        [Serializable]
        public class Element {
            public string name;
            public int elementIdentifierId;
        }

        [Serializable]
        public class Axis : Element {}

        [Serializable]
        public class Button : Element {}
    }
}
