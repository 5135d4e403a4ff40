// Replacement of the input system's core runtime (not the real library): the hardware controller map interface (its members come with their callers).
namespace Rewired.Interfaces {

    public interface IHardwareControllerMap {
    }
}
