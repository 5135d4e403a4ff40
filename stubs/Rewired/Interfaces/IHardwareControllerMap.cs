// Replacement of the input system's core runtime (not the real library): the hardware controller map interface.
namespace Rewired.Interfaces {

    /// <summary>A map of a hardware controller's element identifiers (a joystick map or a template).</summary>
    public interface IHardwareControllerMap {
        string[] GetElementIdentifierNames();
        int[] GetElementIdentifierIds();
        bool ContainsElementIdentifier(int id);
        int GetMappableElementIdentifierInfo(out string[] names, out int[] ids);
        ControllerElementIdentifier GetElementIdentifier(int id);
    }
}
