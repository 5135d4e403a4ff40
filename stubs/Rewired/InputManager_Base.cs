// Replacement of the input system's core runtime (not the real library): the input manager component and its data.
using UnityEngine;
using Rewired.Data;

namespace Rewired {

    public class InputManager_Base : MonoBehaviour {

        [SerializeField]
        private UserData _userData = new UserData();

        [SerializeField]
        private ControllerDataFiles _controllerDataFiles;

        [SerializeField]
        private bool _dontDestroyOnLoad = true;

        public UserData userData { get { return _userData; } }

        public ControllerDataFiles dataFiles { get { return _controllerDataFiles; } }
    }

    /// <summary>The input manager component a scene holds.</summary>
    public sealed class InputManager : InputManager_Base {}
}

namespace Rewired.Internal {

    /// <summary>The component that runs the input system's GUI-loop updates.</summary>
    public sealed class OnGUIHelper : MonoBehaviour {}
}
