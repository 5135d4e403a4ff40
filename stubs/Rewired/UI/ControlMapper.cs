// Replacement of the input system's core runtime (not the real library): the control mapper component (the editor finds it by name).
using UnityEngine;

namespace Rewired.UI.ControlMapper {

    /// <summary>The in-game control remapping screen; the editor sets its input manager by reflection.</summary>
    public class ControlMapper : MonoBehaviour {

        [SerializeField]
        private InputManager_Base _rewiredInputManager;
    }
}
