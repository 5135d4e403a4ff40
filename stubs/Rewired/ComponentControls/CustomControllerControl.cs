// Replacement of the input system's core runtime (not the real library): the base of the components that drive an element of a custom controller.
using UnityEngine;

namespace Rewired.ComponentControls {

    public abstract class CustomControllerControl : MonoBehaviour {}
}
