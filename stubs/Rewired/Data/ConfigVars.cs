// Replacement of the input system's core runtime (not the real library): the input manager's settings, per platform and for the editor's tools.
using System;
using System.Collections.Generic;
using UnityEngine;
using Rewired.Config;
using Rewired.Platforms;

namespace Rewired.Data {

    /// <summary>The settings page's values; the editor reaches each field by its name ("_userData.configVars.updateLoop").</summary>
    [Serializable]
    public class ConfigVars {

        public UpdateLoopSetting updateLoop = UpdateLoopSetting.Update;
        public bool alwaysUseUnityInput;
        public WindowsStandalonePrimaryInputSource windowsStandalonePrimaryInputSource = WindowsStandalonePrimaryInputSource.RawInput;
        public bool useXInput = true;
        public bool useNativeMouse = true;
        public bool useEnhancedDeviceSupport = true;
        public WindowsUWPPrimaryInputSource windowsUWP_primaryInputSource = WindowsUWPPrimaryInputSource.Native;
        public OSXStandalonePrimaryInputSource osx_primaryInputSource = OSXStandalonePrimaryInputSource.Native;
        public bool osxStandalone_useEnhancedDeviceSupport = true;
        public LinuxStandalonePrimaryInputSource linux_primaryInputSource = LinuxStandalonePrimaryInputSource.Native;
        public bool android_supportUnknownGamepads = true;
        public XboxOnePrimaryInputSource xboxOne_primaryInputSource = XboxOnePrimaryInputSource.Native;
        public PS4PrimaryInputSource ps4_primaryInputSource = PS4PrimaryInputSource.Native;
        public bool ps4_assignJoysticksByPS4JoyId;
        public DeadZone2DType defaultJoystickAxis2DDeadZoneType = DeadZone2DType.Radial;
        public bool force4WayHats;
        public bool autoAssignJoysticks = true;
        public int maxJoysticksPerPlayer = 1;
        public bool assignJoysticksToPlayingPlayersOnly;
        public bool distributeJoysticksEvenly = true;
        public bool reassignJoystickToPreviousOwnerOnReconnect = true;

        /// <summary>Applies to every platform; a true value here overrides the platform's own.</summary>
        public PlatformVars platformVars_allPlatforms = new PlatformVars();
        public PlatformVars platformVars_windows = new PlatformVars();
        public PlatformVars platformVars_windows8Store = new PlatformVars();
        public PlatformVars platformVars_windowsUWP = new PlatformVars();
        public PlatformVars platformVars_osx = new PlatformVars();
        public PlatformVars platformVars_linux = new PlatformVars();
        public PlatformVars platformVars_iOS = new PlatformVars();
        public PlatformVars platformVars_tvOS = new PlatformVars();
        public PlatformVars platformVars_android = new PlatformVars();
        public PlatformVars platformVars_xbox360 = new PlatformVars();
        public PlatformVars platformVars_xboxOne = new PlatformVars();
        public PlatformVars platformVars_ps3 = new PlatformVars();
        public PlatformVars platformVars_ps4 = new PlatformVars();
        public PlatformVars platformVars_psVita = new PlatformVars();
        public PlatformVars platformVars_wii = new PlatformVars();
        public PlatformVars platformVars_wiiU = new PlatformVars();
        public PlatformVars platformVars_webGL = new PlatformVars();

        public EditorVars editorSettings = new EditorVars();

        /// <summary>
        /// The platform vars field of each platform, by the Platform value names it answers to
        /// (aliases of one platform share a field). Built from the names, so a platform the enum
        /// does not have is simply absent.
        /// </summary>
        private static readonly Dictionary<int, KeyValuePair<string, Func<ConfigVars, PlatformVars>>> platformFields = CreatePlatformFields();

        private static Dictionary<int, KeyValuePair<string, Func<ConfigVars, PlatformVars>>> CreatePlatformFields() {
            var fields = new Dictionary<int, KeyValuePair<string, Func<ConfigVars, PlatformVars>>>();
            Action<string, Func<ConfigVars, PlatformVars>, string[]> add = (path, get, names) => {
                foreach(string name in names) {
                    if(!Enum.IsDefined(typeof(Platform), name)) continue;
                    int value = (int)Enum.Parse(typeof(Platform), name);
                    if(!fields.ContainsKey(value)) fields.Add(value, new KeyValuePair<string, Func<ConfigVars, PlatformVars>>(path, get));
                }
            };
            add("platformVars_windows", c => c.platformVars_windows, new[] { "Windows" });
            add("platformVars_windows8Store", c => c.platformVars_windows8Store, new[] { "Windows8Store", "WindowsAppStore", "Metro" });
            add("platformVars_windowsUWP", c => c.platformVars_windowsUWP, new[] { "WindowsUWP" });
            add("platformVars_osx", c => c.platformVars_osx, new[] { "OSX", "Mac" });
            add("platformVars_linux", c => c.platformVars_linux, new[] { "Linux" });
            add("platformVars_iOS", c => c.platformVars_iOS, new[] { "iOS" });
            add("platformVars_tvOS", c => c.platformVars_tvOS, new[] { "tvOS" });
            add("platformVars_android", c => c.platformVars_android, new[] { "Android" });
            add("platformVars_xbox360", c => c.platformVars_xbox360, new[] { "Xbox360" });
            add("platformVars_xboxOne", c => c.platformVars_xboxOne, new[] { "XboxOne" });
            add("platformVars_ps3", c => c.platformVars_ps3, new[] { "PS3" });
            add("platformVars_ps4", c => c.platformVars_ps4, new[] { "PS4" });
            add("platformVars_psVita", c => c.platformVars_psVita, new[] { "PSVita" });
            add("platformVars_wii", c => c.platformVars_wii, new[] { "Wii" });
            add("platformVars_wiiU", c => c.platformVars_wiiU, new[] { "WiiU" });
            add("platformVars_webGL", c => c.platformVars_webGL, new[] { "WebGL" });
            return fields;
        }

        public PlatformVars GetAllPlatformVars() { return platformVars_allPlatforms; }

        /// <summary>The vars of that platform, or null for a platform the settings page does not offer.</summary>
        public PlatformVars GetPlatformVars(Platform platform) {
            KeyValuePair<string, Func<ConfigVars, PlatformVars>> field;
            return platformFields.TryGetValue((int)platform, out field) ? field.Value(this) : null;
        }

        /// <summary>The serialized path of that platform's vars relative to the config vars ("platformVars_osx"), or null.</summary>
        public string GetPlatformVarsRelPath(Platform platform) {
            KeyValuePair<string, Func<ConfigVars, PlatformVars>> field;
            return platformFields.TryGetValue((int)platform, out field) ? field.Key : null;
        }

        [Serializable]
        public class PlatformVars {
            public bool disableKeyboard;
            public bool ignoreInputWhenAppNotInFocus = true;
        }

        /// <summary>The Tools page's export-constants options.</summary>
        [Serializable]
        public class EditorVars {
            public bool exportConsts_useNamespace;
            public string exportConsts_namespace = "";
            public bool exportConsts_useParentClass;
            public string exportConsts_parentClassName = "InputConsts";
            public bool exportConsts_players = true;
            public string exportConsts_playersClassName = "Player";
            public bool exportConsts_actions = true;
            public string exportConsts_actionsClassName = "Action";
            public bool exportConsts_actionsIncludeActionCategory;
            public bool exportConsts_mapCategories = true;
            public string exportConsts_mapCategoriesClassName = "Category";
            public bool exportConsts_layouts = true;
            public string exportConsts_layoutsClassName = "Layout";
            public bool exportConsts_customControllers = true;
            public string exportConsts_customControllersClassName = "CustomController";
            public string exportConsts_customControllersAxesClassName = "Axis";
            public string exportConsts_customControllersButtonsClassName = "Button";
        }
    }
}
