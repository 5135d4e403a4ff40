/*
 * Draws the input editor's settings page: the update-loop flags, per-platform options picked from
 * a selection grid, global options and joystick auto-assignment. The two top-level draw methods
 * read the current ConfigVars from userData and build serialized property paths by appending field
 * names to ConfigVarsPath plus a dot. Those paths go to field-drawing helpers together with owner.
 * Each section opens a width section and vertical groups and closes them in reverse order.
 * Controls that depend on another setting are greyed out by saving the GUI enabled state,
 * disabling it and restoring it afterwards.
 */
using UnityEngine;
using UnityEngine.Serialization;
using UnityEditor;
using Rewired;
using Rewired.Utils;
using Rewired.Data;
using Rewired.Platforms;

namespace Rewired.Editor {
    public partial class InputEditor : EditorWindow {

        /// <summary>
        /// Draws the update-loop, platform and global sections in one width section. The label
        /// column takes 70% of colWidth and the field column the rest, so a colWidth of 400 gives
        /// 280 for labels and 120 for fields.
        /// </summary>
        private void DrawSettingsProperties(float colWidth) {
            // Nothing is drawn when there is no config data. This also skips EndWidthSection at
            // the end.
            ConfigVars configVars = GetConfigVars(userData);
            if(configVars == null) return;

            // Every property name below is appended to this prefix, so "updateLoop" becomes the
            // ConfigVarsPath value followed by ".updateLoop".
            string basePath = FormatOne("{0}.", ConfigVarsPath);
            float labelColWidth = colWidth * 0.7f;
            BeginWidthSection(labelColWidth, colWidth - labelColWidth);

            // Update Loop
            DrawContentTitle(NewLabeledContent("Update Loop:", "Updates input in one or more game loops.\n\nUpdate - Updates input only in the Update loop. If you try to get input from the FixedUpdate loop, you will miss some input data. Ex: GetButtonDown and GetKeyDown will not always return correctly.\n\nFixedUpdate - Updates input only in the FixedUpdate loop. If you try to get input from the Update loop, you will miss some input data. Ex: GetButtonDown and GetKeyDown will not always return correctly.\n\nOnGUI - Updates input only in the OnGUI loop. Only necessary if you need GetButtonDown to work within the Unity GUI.\n\nWARNING: Enabling this will cause a 300-500 byte memory allocation per frame due to the way OnGUI works. This will contribute to garbage collection overhead.\n\nMutliple - Updates input in each loop chosen. Each loop is updated and tracked independently so all input calls will work in either loop. Select multiple if you need to be able to get input, for example, from both Update and FixedUpdate."));
            // Closed by EndVerticalGroup below. Returning between these two calls would leave the
            // layout group open.
            BeginVerticalGroup(headerStyle, new GUILayoutOption[0]);
            DrawFlagsToggle(owner, (int)configVars.updateLoop, basePath + "updateLoop", updateLoopSetting);
            // Checks the mask held by updateLoopSetting after the toggle is drawn. If the lowest
            // bit (Update) is clear, it is written back with that bit set. For example, a mask of
            // 6 is stored as 7, so Update can never be switched off.
            if((updateLoopSetting.MaskValue & 1) == 0) {
                // Force Update loop to be enabled
                SetSerializedValue(owner, basePath + "updateLoop", updateLoopSetting.MaskValue | 1);
            }
            EndVerticalGroup();
            AddSpace(10f);

            // Platform Settings
            DrawLabel("Platform Settings:", new GUILayoutOption[0]);
            BeginVerticalGroup(headerStyle, new GUILayoutOption[0]);
            AddSpace(5f);
            // Draws the platform grid and the settings of whichever platform is selected inside
            // this group, so the group's spacing frames them.
            DrawPerPlatformSettings(basePath, configVars);
            AddSpace(10f);
            EndVerticalGroup();

            // Global Settings
            AddSpace(5f);
            DrawLabel("Global Settings:", new GUILayoutOption[0]);
            BeginVerticalGroup(headerStyle, new GUILayoutOption[0]);
            AddSpace(5f);
            DrawEnumPopupField(owner, (int)configVars.defaultJoystickAxis2DDeadZoneType, basePath + "defaultJoystickAxis2DDeadZoneType", joystickDeadZoneType);
            // Unlike the other fields, this toggle is drawn straight from the serialized property
            // found by path, not through a helper that takes the current value.
            DrawPropertyToggle(GetSerializedProperty(owner, basePath + "force4WayHats"), NewLabeledContent("Force 4-Way Hats", "Force all 8-way hats on recognized joysticks to be treated as 4-way hats. If enabled, the corner directions on all hats will activate the adjacent 2 cardinal direction buttons instead of the corner button. This is useful if you need joystick hats to behave like D-Pads instead of 8-way hats."));
            AddSpace(5f);
            EndVerticalGroup();

            // This runs after every group is closed, so the panel state set up by BeginWidthSection
            // does not carry over into other panels.
            EndWidthSection();
        }

        /// <summary>
        /// Draws the auto-assignment toggle and the four options that apply only when
        /// auto-assignment is on. It uses the same 70/30 column split and the same early return
        /// when there is no config data.
        /// </summary>
        private void DrawJoystickAutoAssignSettings(float colWidth) {
            ConfigVars configVars = GetConfigVars(userData);
            if(configVars == null) return;

            string basePath = FormatOne("{0}.", ConfigVarsPath);
            float labelColWidth = colWidth * 0.7f;
            BeginWidthSection(labelColWidth, colWidth - labelColWidth);

            bool guiWasEnabled;

            DrawLabel("Joystick Auto-Assignment:", new GUILayoutOption[0]);
            BeginVerticalGroup(headerStyle, new GUILayoutOption[0]);
            DrawToggleField(owner, configVars.autoAssignJoysticks, basePath + "autoAssignJoysticks", autoAssignJoysticks);
            // The enabled state is saved before greying out the dependent fields. This keeps a
            // window that was already disabled disabled after the restore below.
            guiWasEnabled = IsGuiEnabled();
            // The dependent fields are still drawn when auto-assignment is off, only non-editable,
            // so their stored values stay visible.
            if(!configVars.autoAssignJoysticks) SetGuiEnabled(false);
            DrawIntFieldControl(owner, configVars.maxJoysticksPerPlayer, basePath + "maxJoysticksPerPlayer", maxJoysticksPerPlayer);
            DrawToggleField(owner, configVars.assignJoysticksToPlayingPlayersOnly, basePath + "assignJoysticksToPlayingPlayersOnly", assignToPlayingPlayersOnly);
            DrawToggleField(owner, configVars.distributeJoysticksEvenly, basePath + "distributeJoysticksEvenly", distributeJoysticksEvenly);
            DrawToggleField(owner, configVars.reassignJoystickToPreviousOwnerOnReconnect, basePath + "reassignJoystickToPreviousOwnerOnReconnect", reassignJoystickToPreviousOwner);
            // Restores the saved state before the group closes, so controls drawn after this
            // section are not left disabled.
            SetGuiEnabled(guiWasEnabled);
            EndVerticalGroup();

            EndWidthSection();
        }

        private void DrawPerPlatformSettings(string basePath, ConfigVars configVars) {

            // Lays the platform buttons out three per row. The returned index is kept in a field,
            // so the selection survives between repaints.
            selectedPlatformIndex = DrawSelectionGrid(selectedPlatformIndex, platformContents, 3, new GUILayoutOption[0]);
            // An index outside platformNames, such as -1, draws only the grid and no platform
            // settings.
            if(selectedPlatformIndex < 0 || selectedPlatformIndex >= platformNames.Length) return;

            string platformName = platformNames[selectedPlatformIndex];

            AddSpace(10f);
            ShowLabelField("Platform: " + platformName, new GUILayoutOption[0]);

            // Dispatches by platform name. A name in platformNames with no case here throws
            // NewNotImplemented, so adding a platform name needs a matching case.
            switch(platformName) {
                case PlatformAll: DrawPlatformSettings_All(basePath, configVars); break;
                case PlatformAndroid: DrawPlatformSettings_Android(basePath, configVars); break;
                case PlatformIOS: DrawPlatformSettings_iOS(basePath, configVars); break;
                case PlatformLinux: DrawPlatformSettings_Linux(basePath, configVars); break;
                case PlatformOSX: DrawPlatformSettings_OSX(basePath, configVars); break;
                case PlatformPS3: DrawPlatformSettings_PS3(basePath, configVars); break;
                case PlatformPS4: DrawPlatformSettings_PS4(basePath, configVars); break;
                case PlatformPSVita: DrawPlatformSettings_PSVita(basePath, configVars); break;
                case PlatformTvOS: DrawPlatformSettings_tvOS(basePath, configVars); break;
                case PlatformWii: DrawPlatformSettings_Wii(basePath, configVars); break;
                case PlatformWiiU: DrawPlatformSettings_WiiU(basePath, configVars); break;
                case PlatformWebGL: DrawPlatformSettings_WebGL(basePath, configVars); break;
                case PlatformWindows: DrawPlatformSettings_Windows(basePath, configVars); break;
                case PlatformWin8Store: DrawPlatformSettings_Windows8Store(basePath, configVars); break;
                case PlatformWindowsUWP: DrawPlatformSettings_WindowsUWP(basePath, configVars); break;
                case PlatformXbox360: DrawPlatformSettings_Xbox360(basePath, configVars); break;
                case PlatformXboxOne: DrawPlatformSettings_XboxOne(basePath, configVars); break;
                default: throw NewNotImplemented();
            }
        }

        /// <summary>
        /// The "All" entry shows the native-input override and the settings shared by all
        /// platforms.
        /// </summary>
        private void DrawPlatformSettings_All(string basePath, ConfigVars configVars) {
            
            // Force Use Unity Input

            DrawToggleField(owner, configVars.alwaysUseUnityInput, basePath + "alwaysUseUnityInput", disableNativeInput);
            // The warning is shown while alwaysUseUnityInput is set. The other platform pages grey
            // out their primary-source popups in that case.
            if(configVars.alwaysUseUnityInput) {
                ShowHelpBox("Native input is disabled. Special features will be unavailable on all platforms. This setting is not recommended.", MessageType.Warning);
                AddSpace(5f);
            }

            DrawGlobalPlatformSettings(basePath, configVars);

        }

        /// <summary>
        /// Windows shows a primary-source popup, then XInput, native mouse and enhanced device
        /// support toggles that depend on the chosen source, then the shared override settings.
        /// </summary>
        private void DrawPlatformSettings_Windows(string basePath, ConfigVars configVars) {
            bool guiWasEnabled = IsGuiEnabled();

            // Primary Source

            SetGuiEnabled(!configVars.alwaysUseUnityInput);
            // The popup and the source-dependent toggles after it are disabled while
            // alwaysUseUnityInput is on.
            DrawEnumPopupField(owner, (int)configVars.windowsStandalonePrimaryInputSource, basePath + "windowsStandalonePrimaryInputSource", windowsPrimaryInputSource);

            // The source is read again through GetConfigVars(userData) rather than from the
            // configVars parameter, and every branch below depends on this value.
            WindowsStandalonePrimaryInputSource primarySource = GetConfigVars(userData).windowsStandalonePrimaryInputSource;
            // Only RawInput, DirectInput and XInput count as native. Any other source skips the
            // XInput and native mouse toggles.
            bool isNativeSource = primarySource == WindowsStandalonePrimaryInputSource.RawInput ||
                primarySource == WindowsStandalonePrimaryInputSource.DirectInput ||
                primarySource == WindowsStandalonePrimaryInputSource.XInput;

            // XInput

            if(isNativeSource) {
                if(primarySource == WindowsStandalonePrimaryInputSource.XInput) {
                    // Primary source is XInput, so XInput must stay enabled
                    if(!configVars.useXInput) {
                        // Written directly on the config object, not through a serialized path, so
                        // XInput is on whenever it is the primary source.
                        configVars.useXInput = true;
                    }
                    // Greys out the XInput toggle so it cannot be turned off while XInput is the
                    // primary source.
                    SetGuiEnabled(false);
                }
                DrawToggleField(owner, configVars.useXInput, basePath + "useXInput", useXInput);
                // Restores the state saved on entry, so the native mouse toggle is not greyed out
                // by the XInput lock.
                if(guiWasEnabled != IsGuiEnabled()) SetGuiEnabled(guiWasEnabled);

                // Native Mouse

                DrawToggleField(owner, configVars.useNativeMouse, basePath + "useNativeMouse", nativeMouseHandling);
            }

            // Use Enhanced Device Support

            if(primarySource == WindowsStandalonePrimaryInputSource.RawInput) {
                // Enhanced device support is offered only when RawInput is the primary source.
                DrawToggleField(owner, configVars.useEnhancedDeviceSupport, basePath + "useEnhancedDeviceSupport", enhancedDeviceSupport);
            }
            // Restores the entry state before the override settings, so they never inherit a
            // disabled GUI from this method.
            if(guiWasEnabled != IsGuiEnabled()) SetGuiEnabled(guiWasEnabled);

            // Windows

            DrawPlatformOverrideSettings(basePath, configVars, Platform.Windows);

        }

        /// <summary>
        /// This platform has no options of its own, only the shared override settings.
        /// </summary>
        private void DrawPlatformSettings_Windows8Store(string basePath, ConfigVars configVars) {

            DrawPlatformOverrideSettings(basePath, configVars, Platform.Windows8Store);
        }

        /// <summary>
        /// UWP shows only its primary-source popup, disabled when Unity input is forced, and then
        /// the override settings.
        /// </summary>
        private void DrawPlatformSettings_WindowsUWP(string basePath, ConfigVars configVars) {
            bool guiWasEnabled = IsGuiEnabled();

            // Primary Source
            SetGuiEnabled(!configVars.alwaysUseUnityInput);
            DrawEnumPopupField(owner, (int)configVars.windowsUWP_primaryInputSource, basePath + "windowsUWP_primaryInputSource", uwpPrimaryInputSource);
            if(guiWasEnabled != IsGuiEnabled()) SetGuiEnabled(guiWasEnabled);

            // Windows

            DrawPlatformOverrideSettings(basePath, configVars, Platform.WindowsUWP);
        }

        /// <summary>
        /// The OSX enhanced device toggle appears only when the re-read primary source is Native.
        /// It is drawn under the same disabled state as the popup.
        /// </summary>
        private void DrawPlatformSettings_OSX(string basePath, ConfigVars configVars) {
            bool guiWasEnabled;

            // Primary Source
            guiWasEnabled = IsGuiEnabled();
            SetGuiEnabled(!configVars.alwaysUseUnityInput);
            DrawEnumPopupField(owner,
                (int)configVars.osx_primaryInputSource,
                basePath + "osx_primaryInputSource",
                osxPrimaryInputSource
            );
            // Reads the source through GetConfigVars(userData), as the Windows page does, rather
            // than from the parameter.
            if(GetConfigVars(userData).osx_primaryInputSource == OSXStandalonePrimaryInputSource.Native) {

                // Use Enhanced Device Support
                DrawToggleField(owner,
                    configVars.osxStandalone_useEnhancedDeviceSupport,
                    basePath + "osxStandalone_useEnhancedDeviceSupport",
                    enhancedDeviceSupport
                );
            }
            // Restores only if the state changed, so an unchanged enabled state is not set again.
            if(guiWasEnabled != IsGuiEnabled()) SetGuiEnabled(guiWasEnabled);

            DrawPlatformOverrideSettings(basePath, configVars, Platform.OSX);
        }

        /// <summary>
        /// Linux has a primary-source popup, greyed out when Unity input is forced, followed by the
        /// override settings.
        /// </summary>
        private void DrawPlatformSettings_Linux(string basePath, ConfigVars configVars) {
            bool guiWasEnabled;

            // Primary Source
            guiWasEnabled = IsGuiEnabled();
            SetGuiEnabled(!configVars.alwaysUseUnityInput);
            DrawEnumPopupField(owner,
                (int)configVars.linux_primaryInputSource,
                basePath + "linux_primaryInputSource",
                linuxPrimaryInputSource
            );
            if(guiWasEnabled != IsGuiEnabled()) SetGuiEnabled(guiWasEnabled);

            DrawPlatformOverrideSettings(basePath, configVars, Platform.Linux);
        }

        /// <summary>
        /// No iOS-specific options, only the shared override settings.
        /// </summary>
        private void DrawPlatformSettings_iOS(string basePath, ConfigVars configVars) {

            DrawPlatformOverrideSettings(basePath, configVars, Platform.iOS);

        }

        // Apple TV
        private void DrawPlatformSettings_tvOS(string basePath, ConfigVars configVars) {

            DrawPlatformOverrideSettings(basePath, configVars, Platform.tvOS);

        }

        /// <summary>
        /// The unknown-gamepad toggle stays editable even when Unity input is forced, because no
        /// enabled state is changed here.
        /// </summary>
        private void DrawPlatformSettings_Android(string basePath, ConfigVars configVars) {

            // Support Unknown Gamepads

            DrawToggleField(owner, configVars.android_supportUnknownGamepads, basePath + "android_supportUnknownGamepads", supportUnknownGamepads);

            DrawPlatformOverrideSettings(basePath, configVars, Platform.Android);
        }

        private void DrawPlatformSettings_Xbox360(string basePath, ConfigVars configVars) {

            DrawPlatformOverrideSettings(basePath, configVars, Platform.Xbox360);
        }

        /// <summary>
        /// Xbox One follows the same popup-then-overrides pattern as UWP and Linux.
        /// </summary>
        private void DrawPlatformSettings_XboxOne(string basePath, ConfigVars configVars) {
            bool guiWasEnabled = IsGuiEnabled();

            // Primary Source
            SetGuiEnabled(!configVars.alwaysUseUnityInput);
            DrawEnumPopupField(owner, (int)configVars.xboxOne_primaryInputSource, basePath + "xboxOne_primaryInputSource", xboxOnePrimaryInputSource);
            if(guiWasEnabled != IsGuiEnabled()) SetGuiEnabled(guiWasEnabled);

            DrawPlatformOverrideSettings(basePath, configVars, Platform.XboxOne);
        }

        private void DrawPlatformSettings_PS3(string basePath, ConfigVars configVars) {
            DrawPlatformOverrideSettings(basePath, configVars, Platform.PS3);
        }

        /// <summary>
        /// PS4 greys out its popup when Unity input is forced and greys out the joy-id toggle when
        /// auto-assignment is off. Each case saves and restores the enabled state separately.
        /// </summary>
        private void DrawPlatformSettings_PS4(string basePath, ConfigVars configVars) {

            bool guiWasEnabled = IsGuiEnabled();

            // Primary Source

            SetGuiEnabled(!configVars.alwaysUseUnityInput);
            DrawEnumPopupField(owner,
                (int)configVars.ps4_primaryInputSource,
                basePath + "ps4_primaryInputSource",
                ps4PrimaryInputSource
            );
            // Restores unconditionally, so the override settings are drawn with the entry state.
            SetGuiEnabled(guiWasEnabled);

            DrawPlatformOverrideSettings(basePath, configVars, Platform.PS4);

            // Saved again because the override settings drawn above may have changed the enabled
            // state.
            guiWasEnabled = IsGuiEnabled();
            // Assigning by PS4 joy id applies to auto-assignment, so the toggle is greyed out when
            // auto-assignment is disabled.
            if(!configVars.autoAssignJoysticks) SetGuiEnabled(false);
            DrawToggleField(owner, configVars.ps4_assignJoysticksByPS4JoyId, basePath + "ps4_assignJoysticksByPS4JoyId", assignJoysticksByPs4JoyId);
            if(guiWasEnabled != IsGuiEnabled()) SetGuiEnabled(guiWasEnabled);
        }

        private void DrawPlatformSettings_PSVita(string basePath, ConfigVars configVars) {
            DrawPlatformOverrideSettings(basePath, configVars, Platform.PSVita);
        }

        private void DrawPlatformSettings_Wii(string basePath, ConfigVars configVars) {
            DrawPlatformOverrideSettings(basePath, configVars, Platform.Wii);
        }

        private void DrawPlatformSettings_WiiU(string basePath, ConfigVars configVars) {
            DrawPlatformOverrideSettings(basePath, configVars, Platform.WiiU);
        }

        private void DrawPlatformSettings_WebGL(string basePath, ConfigVars configVars) {
            DrawPlatformOverrideSettings(basePath, configVars, Platform.WebGL);
        }

        /// <summary>
        /// Draws the settings stored in the all-platforms PlatformVars. Paths take the form of the
        /// ConfigVarsPath value, then ".platformVars_allPlatforms.disableKeyboard".
        /// </summary>
        private void DrawGlobalPlatformSettings(string basePath, ConfigVars configVars) {

            // Append the platformVars_allPlatforms path
            basePath = basePath + "platformVars_allPlatforms";

            // Get the PlatformVars
            ConfigVars.PlatformVars platformVars = GetAllPlatformVars(configVars);

            // Disable Keyboard

            DrawToggleField(owner, platformVars.disableKeyboard, basePath + ".disableKeyboard", disableKeyboard);

            // Ignore input when app not in focus

            DrawToggleField(owner, platformVars.ignoreInputWhenAppNotInFocus, basePath + ".ignoreInputWhenAppNotInFocus", ignoreFocusToggle);
        }
    }
}
