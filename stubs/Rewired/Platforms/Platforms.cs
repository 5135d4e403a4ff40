// Replacement of the input system's core runtime (not the real library): the platforms.
namespace Rewired.Platforms {

    /// <summary>The value names matter: scripting-define suffixes are parsed into them.</summary>
    public enum Platform {
        Unknown = 0,
        Windows,
        Windows8Store,
        WindowsUWP,
        OSX,
        Mac,
        Linux,
        WindowsAppStore,
        Web,
        iOS,
        tvOS,
        Android,
        WindowsPhone,
        BlackBerry,
        PS3,
        PS4,
        PSVita,
        PSMobile,
        Xbox360,
        XboxOne,
        Wii,
        WiiU,
        Flash,
        SmartTV,
        Tizen,
        SamsungTV,
        Xenon,
        NaCl,
        NaClWebPlayer,
        NaClChrome,
        Pepper,
        WebGL
    }

    public enum EditorPlatform {
        None = 0,
        Windows,
        Mac,
        Linux
    }

    public enum WebplayerPlatform {
        Unknown = 0,
        Windows,
        Mac,
        Linux
    }
}
