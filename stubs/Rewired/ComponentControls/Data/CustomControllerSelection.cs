// Replacement of the input system's core runtime (not the real library): how a component finds, creates and addresses a custom controller.
using System;
using UnityEngine;

namespace Rewired.ComponentControls.Data {

    /// <summary>Whether the component makes its own custom controller: from which definition (source id), for which
    /// player, destroyed with the component or not.</summary>
    [Serializable]
    public class CreateCustomControllerSettings {

        [SerializeField]
        private bool _createCustomController;
        [SerializeField]
        private int _customControllerSourceId = -1;
        [SerializeField]
        private int _assignToPlayerId = -1;
        [SerializeField]
        private bool _destroyCustomController = true;

        public bool createCustomController { get { return _createCustomController; } }

        public int customControllerSourceId { get { return _customControllerSourceId; } }
    }

    /// <summary>How a component finds an existing custom controller: by its definition (source id), by tag, in a
    /// player; each test is used when switched on.</summary>
    [Serializable]
    public class CustomControllerSelector {

        [SerializeField]
        private bool _findUsingSourceId;
        [SerializeField]
        private int _sourceId = -1;
        [SerializeField]
        private bool _findUsingTag;
        [SerializeField]
        private string _tag = "";
        [SerializeField]
        private bool _findInPlayer;
        [SerializeField]
        private int _playerId;

        public int sourceId { get { return _sourceId; } }
    }

    /// <summary>Names one element of a custom controller: its type, then the element by index, name or element
    /// identifier id (-1: none), as the selector type says.</summary>
    [Serializable]
    public class CustomControllerElementSelector {

        [SerializeField]
        private ElementType _elementType;
        [SerializeField]
        private SelectorType _selectorType = SelectorType.ElementId;
        [SerializeField]
        private int _elementId = -1;
        [SerializeField]
        private int _elementIndex;
        [SerializeField]
        private string _elementName = "";

        internal ElementType ElementTypeValue { get { return _elementType; } }
        internal int ElementIdValue { get { return _elementId; } }

        public enum ElementType {
            Axis = 0,
            Button = 1
        }

        public enum SelectorType {
            ElementIndex = 0,
            ElementName = 1,
            ElementId = 2
        }
    }
}
