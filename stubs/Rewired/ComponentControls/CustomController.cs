// Replacement of the input system's core runtime (not the real library): the custom controller component.
using UnityEngine;
using Rewired.ComponentControls.Data;
using Rewired.Data;

namespace Rewired.ComponentControls {

    public class CustomController : MonoBehaviour {

        [SerializeField]
        private InputManager_Base _rewiredInputManager;
        [SerializeField]
        private CustomControllerSelector _customControllerSelector = new CustomControllerSelector();
        [SerializeField]
        private CreateCustomControllerSettings _createCustomControllerSettings = new CreateCustomControllerSettings();

        /// <summary>The input manager whose data defines the custom controller.</summary>
        public InputManager_Base rewiredInputManager { get { return _rewiredInputManager; } set { _rewiredInputManager = value; } }

        public CreateCustomControllerSettings createCustomControllerSettings { get { return _createCustomControllerSettings; } }

        public CustomControllerSelector customControllerSelector { get { return _customControllerSelector; } }

        /// <summary>Whether the component makes or finds a custom controller: always for a plain custom controller.</summary>
        public virtual bool GetUseCustomController() { return true; }

        /// <summary>
        /// Checks the selector against the definition this component uses (the one it creates, or
        /// the one its selector names): 1 when the definition has the element, 0 when it lacks it,
        /// -1 when there is no definition to check against (no input manager, or no definition with
        /// that id).
        /// </summary>
        public int ElementExists_Editor(CustomControllerElementSelector selector) {
            if(selector == null) return 0;
            if(_rewiredInputManager == null || _rewiredInputManager.userData == null) return -1;
            int sourceId = _createCustomControllerSettings.createCustomController
                ? _createCustomControllerSettings.customControllerSourceId
                : _customControllerSelector.sourceId;
            CustomController_Editor definition = _rewiredInputManager.userData.GetCustomControllerById(sourceId);
            if(definition == null) return -1;
            if(selector.ElementTypeValue == CustomControllerElementSelector.ElementType.Axis) {
                return ContainsElement(definition.Axes, selector.ElementIdValue) ? 1 : 0;
            }
            return ContainsElement(definition.Buttons, selector.ElementIdValue) ? 1 : 0;
        }

        private static bool ContainsElement<T>(System.Collections.Generic.IList<T> elements, int elementIdentifierId) where T : CustomController_Editor.Element {
            for(int i = 0; i < elements.Count; i++) {
                if(elements[i] != null && elements[i].elementIdentifierId == elementIdentifierId) return true;
            }
            return false;
        }
    }
}
