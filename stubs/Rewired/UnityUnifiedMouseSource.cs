// Replacement of the input system's core runtime (not the real library): the mouse input source (the editor asks it for element types by reflection).
namespace Rewired {

    /// <summary>The mouse as the engine reports it: three axes and seven buttons (MouseInputElement).</summary>
    public static class UnityUnifiedMouseSource {

        /// <summary>The type of the mouse element with that identifier id: Axis for the axes, Button otherwise.</summary>
        public static ControllerElementType GetHardwareElementType(int elementIdentifierId) {
            return elementIdentifierId >= (int)MouseInputElement.Axis1 && elementIdentifierId <= (int)MouseInputElement.Axis3
                ? ControllerElementType.Axis : ControllerElementType.Button;
        }
    }
}
