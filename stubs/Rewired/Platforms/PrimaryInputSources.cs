// Replacement of the input system's core runtime (not the real library): the primary input source of each platform the settings page offers.
namespace Rewired.Platforms {

    public enum WindowsStandalonePrimaryInputSource { RawInput = 0, DirectInput = 1, XInput = 2, SDL2 = 3, Unity = 4 }

    public enum OSXStandalonePrimaryInputSource { Native = 0, SDL2 = 1, Unity = 2 }

    public enum LinuxStandalonePrimaryInputSource { Native = 0, SDL2 = 1, Unity = 2 }

    public enum WindowsUWPPrimaryInputSource { Native = 0, Unity = 1 }

    public enum XboxOnePrimaryInputSource { Native = 0, Unity = 1 }

    public enum PS4PrimaryInputSource { Native = 0, Unity = 1 }
}
