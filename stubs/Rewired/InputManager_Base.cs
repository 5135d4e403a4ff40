// Replacement of the input system's core runtime (not the real library): the input manager component and its data.
using UnityEngine;
using Rewired.Data;

namespace Rewired {

    public class InputManager_Base : MonoBehaviour {

        [SerializeField]
        private UserData _userData = new UserData();

        public UserData userData { get { return _userData; } }
    }
}
