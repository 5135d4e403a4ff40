// Replacement of the input system's core runtime (not the real library): action categories, map categories and layouts of the input data.
using System;
using System.Collections.Generic;
using UnityEngine;
using Rewired.Utils.Interfaces;

namespace Rewired {

    /// <summary>An action category (and, as InputMapCategory, a map category).</summary>
    [Serializable]
    public class InputCategory : IListEntry {

        [SerializeField] private int _id;
        [SerializeField] private string _name = "";
        [SerializeField] private string _descriptiveName = "";
        [SerializeField] private string _tag = "";
        [SerializeField] private bool _userAssignable = true;

        public int id { get { return _id; } }
        public string name { get { return _name; } }
        public string descriptiveName { get { return _descriptiveName; } }
        public string tag { get { return _tag; } }
        public bool userAssignable { get { return _userAssignable; } }

        internal void SetDescriptiveName(string descriptiveName) { _descriptiveName = descriptiveName; }

        internal virtual InputCategory CopyEntry() { return (InputCategory)MemberwiseClone(); }

        void IListEntry.SetIdentity(int id, string name) { _id = id; _name = name; }
        IListEntry IListEntry.Copy() { return CopyEntry(); }
    }

    /// <summary>A map category; when it does not check conflicts with all categories, it checks those whose ids it lists.</summary>
    [Serializable]
    public class InputMapCategory : InputCategory {

        [SerializeField] private bool _checkConflictsWithAllCategories = true;
        [SerializeField] private List<int> _checkConflictsCategoryIds = new List<int>();

        public bool checkConflictsWithAllCategories { get { return _checkConflictsWithAllCategories; } }
        internal List<int> checkConflictsCategoryIds { get { return _checkConflictsCategoryIds; } }

        internal override InputCategory CopyEntry() {
            var copy = (InputMapCategory)base.CopyEntry();
            copy._checkConflictsCategoryIds = new List<int>(_checkConflictsCategoryIds);
            return copy;
        }
    }

    /// <summary>A joystick, keyboard, mouse or custom controller layout.</summary>
    [Serializable]
    public class InputLayout : IListEntry {

        [SerializeField] private int _id;
        [SerializeField] private string _name = "";
        [SerializeField] private string _descriptiveName = "";

        public int id { get { return _id; } }
        public string name { get { return _name; } }
        public string descriptiveName { get { return _descriptiveName; } }

        internal void SetDescriptiveName(string descriptiveName) { _descriptiveName = descriptiveName; }

        void IListEntry.SetIdentity(int id, string name) { _id = id; _name = name; }
        IListEntry IListEntry.Copy() { return (InputLayout)MemberwiseClone(); }
    }
}
