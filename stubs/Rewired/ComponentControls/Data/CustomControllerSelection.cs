// Replacement of the input system's core runtime (not the real library): how a component finds, creates and addresses a custom controller.
using System;
using UnityEngine;

namespace Rewired.ComponentControls.Data {

    [Serializable]
    public class CreateCustomControllerSettings {

        [SerializeField]
        private bool _createCustomController;
        [SerializeField]
        private int _customControllerSourceId;

        public bool createCustomController { get { return _createCustomController; } }

        public int customControllerSourceId { get { return _customControllerSourceId; } }
    }

    [Serializable]
    public class CustomControllerSelector {

        [SerializeField]
        private int _sourceId;

        public int sourceId { get { return _sourceId; } }
    }

    /// <summary>Names one element of a custom controller: its type and its element identifier id (-1: none).</summary>
    [Serializable]
    public class CustomControllerElementSelector {

        [SerializeField]
        private ElementType _elementType;
        [SerializeField]
        private int _elementId = -1;

        internal ElementType ElementTypeValue { get { return _elementType; } }
        internal int ElementIdValue { get { return _elementId; } }

        public enum ElementType {
            Axis = 0,
            Button = 1
        }
    }
}
