/*
 * Installs and upgrades the input system's editor-side content in a Unity project, mostly by
 * extracting bundled zip archives into project folders and then refreshing the AssetDatabase.
 * Install creates the editor settings asset if it is missing. When the settings already exist and
 * the run is automatic, it hands over to ShowUpdateDialogsIfApplicable; otherwise it walks the
 * user through dialogs for script execution order, Unity Input Manager axes, extras and
 * documentation. The upgrade path reads the version numbers stored in the settings asset, deletes
 * files that older installs left behind, and silently re-extracts any platform, integration or
 * extras packs it finds already present. Most helpers report -1 for failure and 0 for success or a
 * deliberate skip, and they log errors rather than throw.
 */
using UnityEngine;
using UnityEditor;
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using Rewired.Utils;
using Rewired.Editor.EditorUtils;
using Rewired.Editor.Libraries.Ionic.Zip;
using UnityTools = Rewired.Utils.UnityTools;
using ZipFile = Ionic.Zip.ZipFile;
using ZipEntry = Ionic.Zip.ZipEntry;
using ExtractExistingFileAction = Ionic.Zip.ExtractExistingFileAction;

namespace Rewired.Editor {
	using UnityEditorInternal;

    [CustomObfuscation(rename = false)]
    [CustomClassObfuscation(renamePubIntMembers = false, renamePrivateMembers = true)]
    static internal partial class Installer {
        private const string inputManagerSettings2012 = "InputManager.asset.backup";
        private const string inputManagerSettings2012Zip = "UnityInputManagerSettings.zip";
        private const string inputManagerSettings2012Asset = "InputManager.asset";

        private const string win8ZipV4_0 = "Rewired_Win8.0.zip";
        private const string win8ZipV4_1 = "Rewired_Win8.1.zip";
        private const string winPhone8ZipV3_0 = "Rewired_WinPhone8.0.zip";
        private const string win10UniversalZip = "Rewired_UWP_NET.zip";
        private const string win10UniversalIL2CPPZip = "Rewired_UWP_IL2CPP.zip";
        private const string win8StorePluginFolderName = "Windows8Store";
        private const string win81StorePluginFolderName = "Windows81Store";
        private const string win8PhonePluginFolderName = "Windows8Phone";
        private const string win10UniversalPluginFolderName = "UWP";

        private const string documentationZip = "Documentation.zip";

        private const string controlMapperZip = "ControlMapper.zip";
        private const string touchControlsZip = "TouchControls.zip";

        private const string unityInputOverrideZip = "UnityInputOverride.zip";

        private const string ouyaFolderName = "Ouya";

        private const string ouyaZip = "Ouya.zip";

        private const string integrationFolderName = "Integration";

        private const string ufpsZip = "UFPS.zip";
        private const string unityUIZip = "UnityUI.zip";
        private const string behaviorDesignerZip = "BehaviorDesigner.zip";
        private const string playMakerZip = "PlayMaker.zip";
        private const string ufsZip = "UFS.zip";

        private const string extrasFolderName = "Extras";
        private const string libsFolderName = "Libs";

        private const string sdl2Zip = "SDL2.zip";

        private const string ufpsFolderName = "UFPS";
        private const string playMakerFolderName = "PlayMaker";
        private const string behaviorDesignerFolderName = "BehaviorDesigner";
        private const string ufsFolderName = "UFS";

        private const string controlMapperFolderName = "ControlMapper";
        private const string touchControlsFolderName = "TouchControls";

        /// <summary>
        /// Each of these folder properties marks an installed pack: ShowUpdateDialogsIfApplicable
        /// re-extracts a pack only when its folder already exists under
        /// EditorManager.IntegrationPath or EditorManager.ExtrasPath.
        /// </summary>
        private static string absIntegrationUFPSInstallFolder { get { return EditorManager.IntegrationPath + "/" + ufpsFolderName; } }
        private static string absIntegrationPlayMakerInstallFolder { get { return EditorManager.IntegrationPath + "/" + playMakerFolderName; } }
        private static string absIntegrationBehaviorDesignerInstallFolder { get { return EditorManager.IntegrationPath + "/" + behaviorDesignerFolderName; } }
        private static string absIntegrationUFSInstallFolder { get { return EditorManager.IntegrationPath + "/" + ufsFolderName; } }

        private static string absExtrasControlMapperFolder { get { return EditorManager.ExtrasPath + "/" + controlMapperFolderName; } }
        private static string absExtrasTouchControlsFolder { get { return EditorManager.ExtrasPath + "/" + touchControlsFolderName; } }

        // Installation

        private static string inputManagerPath { get { return EditorManager.ProjectSettingsPath + "/InputManager.asset"; } }
        /// <summary>
        /// The backup path is fixed, so each backup made by BackupInputManagerAssetFile overwrites
        /// the previous one and only the most recent copy of the Input Manager file is kept.
        /// </summary>
        private static string backupFilePath { get { return EditorManager.RewiredBackupPath + "/InputManager.asset.backup"; } }

        /// <summary>
        /// Installs Rewired.
        /// </summary>
        /// <param name="manualInstall">If true, this installation is running via a menu command rather than automatically on package install.</param>
        public static void Install(bool manualInstall) {
            // Tracks whether any step failed, not whether the user backed out. It only changes
            // which final dialog is shown, and every later step still runs after a failure.
            bool canceled = false;

            // Runs before any dialog. Because the settings asset survives a canceled install,
            // later automatic runs take the update path below, and only a manual run
            // (manualInstall true) reaches the full dialog flow again.
            bool newInstall = CreateEditorSettingsIfMissing();

            // An automatic run in a project that already has settings is treated as an upgrade. In
            // that case only the version-based cleanup and the pack refresh run.
            if(!manualInstall && !newInstall) {
                ShowUpdateDialogsIfApplicable();
                return;
            }

            #region First confirmation screen

            if(!EditorUtility.DisplayDialog("Installing Rewired", "Thank you for installing Rewired!\n\nAre you ready to begin installation? If you have already installed Rewired before in this project, you can cancel this installation now. If you are reinstalling Rewired, this will not overwrite or destroy any of your existing Rewired Input Manager data.", "Proceed", "Cancel")) {
                EditorUtility.DisplayDialog("Rewired Installation Canceled", "You have canceled the installation. If you need to run the installer again, you can do so from the Window menu:\nRewired -> Setup -> Run Installer", "Okay");
                Logger.LogWarning("Installation canceled.");
                // Called on this cancel path as well as at the end of the method, so the core
                // library's platform settings are applied even when the user backs out of the
                // first dialog.
                EditorManager.SetCoreDllPlatformCompatibility();
                return;
            }

            #endregion

            #region Script execution order

            // SetScriptExecutionOrder returns -1 if the type lookup, the script lookup or the
            // helper-script update fails. The dialog text covers the manual fix for the main
            // script only.
            if(SetScriptExecutionOrder() < 0) {
                canceled = true;
                EditorUtility.DisplayDialog("Rewired Installation Error", "There was an error setting the script execution order. You must manually set the script execution order in the menu:\nEdit -> Project -> Settings -> Script Execution Order.\n\nDrag the InputManager script from Rewired/Internal/Scripts into the inspector and set the order to the lowest number available so InputManager runs before any other script. (-32000 recommended)", "Okay");
            }

            #endregion

            #region Input Manager settings

            // A negative result means a missing settings asset, a failed backup or a failed axis
            // merge. If the user skips the Input Manager step, the result is 0 and does not count
            // as an error.
            if(CheckInputManagerSettings() < 0) {
                canceled = true;
            }

            #endregion

            #region Install UnityUI

            // The UI integration pack is installed without asking the user, but only when the
            // Unity version supports Unity UI. InstallIntegration repeats this check itself.
            if(UnityTools.supportsUnityUI) {
                Installer.InstallIntegration("UnityUI", false);
            }

            #endregion

            #region Extras and documentation

            // Each extras dialog returns at once when its feature is unsupported, so on older
            // Unity versions some of these prompts never appear.
            ShowControlMapperInstallDialog();
            ShowTouchControlsInstallDialog();
            ShowDocumentationInstallDialog();

            #endregion

            #region Installation result

            // Only the dialog text depends on canceled. Both branches offer to open the web
            // documentation.
            if(!canceled) {
                if(EditorUtility.DisplayDialog("Rewired Installation Successful", "To begin using Rewired, create an Input Manager in the scene from the menu:\nWindow -> Rewired -> Create -> Input Manager.\n\nSelect the \"Rewired Input Manager\" object from the scene hierarchy, then in the inspector click \"Launch Rewired Editor\".\n\nHappy gaming! :)", "Open Documentation", "Done")) {
                    Application.OpenURL("http://docs.example/rewired/docs");
                }
            } else {
                if(EditorUtility.DisplayDialog("Rewired Installation Finished", "There were errors during the install process. Rewired may not function correct." +
                            "You can re-run the installer from the menu:\nWindow/Rewired/Setup/Run Installer.\n\n", "Open Documentation", "Done")) {
                    Application.OpenURL("http://docs.example/rewired/docs");
                }
            }

            #endregion

            EditorManager.SetCoreDllPlatformCompatibility();
        }

        /// <summary>
        /// Installs the Windows 8.0/8.1 Store files first and then the phone files. A Store failure
        /// returns before the phone step, but a phone failure is only passed back to the caller
        /// after the refresh.
        /// </summary>
        public static int InstallWin8StoreFilesNow(bool silent) {

            // force is false here, so when the Store platform is unsupported, silent decides
            // between a quiet skip returning 0 and asking the user to install anyway.
            int result = InstallWin8Store(silent, false);
            if(result < 0) return result;
            
            // force is true because the Store step has already passed or skipped the availability
            // check. If the Store step skipped with 0, the phone files are still installed.
            result = InstallWinPhone8(silent, true);
            
            // The AssetDatabase is refreshed once for both extractions, so Unity imports the new
            // plugin files.
            AssetDatabase.Refresh();
            
            return result;
        }

        /// <summary>
        /// Extracts the 8.0 and 8.1 Store plugin archives into their separate plugin folders. It
        /// returns -1 on the first missing archive, folder that cannot be created, or extraction
        /// error, so a late failure can leave the 8.0 files extracted without the 8.1 files.
        /// </summary>
        static int InstallWin8Store(bool silent, bool force) {

            // force bypasses the support check completely. Without force, a silent call on an
            // unsupported editor returns 0 as a skip, while an interactive call goes on only if
            // the user picks "Install Anyway".
            if(!UnityTools.supportsWindowsAppStore && !force) {
                if(silent) {
                    return 0; // skip
                }
                if(!WindowsAppStoreUnavailable()) {
                    return -1;
                }
            }

            // Clean up obsolete plugin files
            if(File.Exists(EditorManager.MetroPath + "/Rewired_Core.dll")) {
                // The existence check goes through EditorManager.MetroPath on disk, while the
                // deletion uses a fixed Assets-relative path, because AssetDatabase.DeleteAsset
                // also removes the file's import data.
                const string oldFile = "Assets/Plugins/Metro/Rewired_Core.dll";
                Logger.Log("Deleted obsolete plugin file " + oldFile);
                AssetDatabase.DeleteAsset(oldFile);
            }

            if(File.Exists(EditorManager.MetroPath + "/Rewired_Windows8Store.dll")) {
                const string oldStoreFile = "Assets/Plugins/Metro/Rewired_Windows8Store.dll";
                Logger.Log("Deleted obsolete plugin file " + oldStoreFile);
                AssetDatabase.DeleteAsset(oldStoreFile);
            }

            // Both archives are checked before any folder is created or any file is extracted. A
            // missing archive therefore leaves the plugin folders untouched.
            string win8ZipPath = EditorManager.ProjectInternalAssetsPath + "/Windows8Store/" + win8ZipV4_0;
            string win81ZipPath = EditorManager.ProjectInternalAssetsPath + "/Windows81Store/" + win8ZipV4_1;

            if(!File.Exists(win8ZipPath)) {
                Logger.LogError(win8ZipV4_0 + " is missing! Cannot install Windows Store Apps support! Please reinstall Rewired.", false);
                return -1;
            }

            if(!File.Exists(win81ZipPath)) {
                Logger.LogError(win8ZipV4_1 + " is missing! Cannot install Windows Store Apps support! Please reinstall Rewired.", false);
                return -1;
            }

            // create plugin folder if it doesn't exist
            if(!Directory.Exists(EditorManager.Win80Path)) {
                // Creation is wrapped so that a file-system error becomes a logged -1 instead of
                // an exception escaping into the installer dialogs.
                try {
                    Directory.CreateDirectory(EditorManager.Win80Path);
                } catch {
                    Logger.LogError("Failed to create Plugins/Metro/" + EditorManager.Win80Path + " folder! Cannot install Windows Store Apps support!", false);
                    return -1;
                }
            }

            if(!Directory.Exists(EditorManager.Win81Path)) {
                try {
                    Directory.CreateDirectory(EditorManager.Win81Path);
                } catch {
                    Logger.LogError("Failed to create " + EditorManager.Win81Path + " folder! Cannot install Windows Store Apps support!", false);
                    return -1;
                }
            }

            // Unzip files
            try {
                // Existing plugin files are overwritten without a prompt (see UnzipContents), so
                // re-running this method is how an upgrade refreshes them.
                UnzipContents(win8ZipPath, EditorManager.Win80Path);
            } catch {
                Logger.LogError("An error occurred unzipping " + win8ZipPath, false);
                return -1;
            }

            try {
                UnzipContents(win81ZipPath, EditorManager.Win81Path);
            } catch {
                Logger.LogError("An error occurred unzipping " + win81ZipPath, false);
                return -1;
            }

            Logger.Log("Windows Store Apps support installed.");
            
            return 0;
        }

        /// <summary>
        /// Same gate and return values as InstallWin8Store, for a single phone archive extracted
        /// into EditorManager.WindowsPhone81Path.
        /// </summary>
        static int InstallWinPhone8(bool silent, bool force) {

            // With force true, as InstallWin8StoreFilesNow passes it, this check and its dialog
            // are skipped.
            if(!UnityTools.supportsWindowsAppStore && !force) {
                if(silent) {
                    return 0; // skip
                }
                if(!WindowsAppStoreUnavailable()) {
                    return -1;
                }
            }

            // The archive is checked first, so a missing file fails before the target folder is
            // created.
            string zipPath = EditorManager.ProjectInternalAssetsPath + "/Windows8Phone/" + winPhone8ZipV3_0;
            if(!File.Exists(zipPath)) {
                Logger.LogError(winPhone8ZipV3_0 + " is missing! Cannot install Windows Phone 8 support! Please reinstall Rewired.", false);
                return -1;
            }

            // create plugin folder if it doesn't exist
            if(!Directory.Exists(EditorManager.WindowsPhone81Path)) {
                try {
                    Directory.CreateDirectory(EditorManager.WindowsPhone81Path);
                } catch {
                    Logger.LogError("Failed to create Plugins/Metro/WindowsPhone81 folder! Cannot install Windows Phone 8 support!", false);
                    return -1;
                }
            }

            // Unzip file
            try {
                UnzipContents(zipPath, EditorManager.WindowsPhone81Path);
            } catch {
                Logger.LogError("An error occurred unzipping " + zipPath, false);
                return -1;
            }

            Logger.Log("Windows Phone 8 support installed.");

            return 0;
        }

        /// <summary>
        /// Extracts the UWP archives. The .NET archive is required, and the IL2CPP archive is
        /// required only when the editor supports that backend.
        /// </summary>
        public static int InstallUWPFilesNow(bool silent) {
            
            // Returns 0, not -1, when UWP is unsupported, so callers treat it as a skip. The
            // explanation dialog appears only on interactive calls.
            if(!UnityTools.supportsWindowsUWP) {
                if(!silent) {
                    ShowUWPUnavailable();
                }
                return 0;
            }

            // Every archive path is validated before the folder is created or anything is
            // extracted. A missing IL2CPP archive therefore stops the whole install before the
            // .NET files are written.
            List<string> zipPaths = new List<string>();

            string netZipPath = EditorManager.ProjectInternalAssetsPath + "/UWP/" + win10UniversalZip;
            if(!File.Exists(netZipPath)) {
                Logger.LogError(win10UniversalZip + " is missing! Cannot install Windows 10 Universal support! Please reinstall Rewired.", false);
                return -1;
            }
            zipPaths.Add(netZipPath);

            if(UnityTools.supportsWindowsUWP_IL2CPP) {
                string il2cppZipPath = EditorManager.ProjectInternalAssetsPath + "/UWP/" + win10UniversalIL2CPPZip;
                if(!File.Exists(il2cppZipPath)) {
                    Logger.LogError(win10UniversalIL2CPPZip + " is missing! Cannot install Windows 10 Universal support! Please reinstall Rewired.", false);
                    return -1;
                }
                zipPaths.Add(il2cppZipPath);
            }

            // create plugin folder if it doesn't exist

            if(!Directory.Exists(EditorManager.UwpRuntimePath)) {
                try {
                    Directory.CreateDirectory(EditorManager.UwpRuntimePath);
                } catch {
                    Logger.LogError("Failed to create Plugins/UWP folder! Cannot install Windows 10 Universal support!", false);
                    return -1;
                }
            }

            // Unzip files
            int index = 0;
            // index counts only completed extractions, so it points at the archive that threw. For
            // example, if the first archive extracts and the second fails, index is 1 and the
            // second path is logged.
            try {
                foreach(string zipPath in zipPaths) {
                    UnzipContents(zipPath, EditorManager.UwpRuntimePath);
                    index++;
                }
            } catch {
                Logger.LogError("An error occurred unzipping " + zipPaths[index], false);
                return -1;
            }

            Logger.Log("Windows 10 Universal support installed.");

            // The refresh runs only on success, so a failed extraction leaves partly written files
            // until the next refresh.
            AssetDatabase.Refresh();

            return 0;
        }

        /// <summary>
        /// Installs one integration pack into EditorManager.IntegrationPath, chosen by name. An
        /// unknown name leaves install false and returns without a message, and the completion
        /// dialog appears only when the pack defines extra instructions.
        /// </summary>
        public static void InstallIntegration(string packName, bool silent = false) {

            string targetFolder = EditorManager.IntegrationPath;
            string zipPath = string.Empty;
            string extraMessage = string.Empty;
            bool install = false;

            // Most case labels are the folder-name constants, so callers pass the same string that
            // names the pack's install folder. The last case uses a literal that differs in case
            // from ufsFolderName, and callers must pass that exact literal, as
            // ShowUpdateDialogsIfApplicable does.
            switch(packName) {
                case "UnityUI":
                    {
                        if(!UnityTools.supportsUnityUI) {
                            if(!silent) {
                                Logger.Log("Cannot install Unity UI integration pack! Requires Unity 4.6+!");
                            }
                            return;
                        }

                        zipPath = EditorManager.ProjectInternalAssetsPath + "/Integration/UnityUI.zip";
                        install = true;
                        break;
                    }
                // This pack needs at least Unity 4.5. On older versions the method returns without
                // installing, and shows a dialog only when not silent.
                case ufpsFolderName:
                    {
                        if(UnityTools.unityVersion < UnityTools.UnityVersion.Unity_4_5) {
                            if(!silent) {
                                EditorUtility.DisplayDialog("Cannot Install UFPS Integration Pack", "UFPS integration requires Unity 4.5 or higher.", "Okay");
                            }
                            return;
                        }

                        // The confirmation appears only when not silent. Silent calls from the
                        // upgrade path reinstall the pack without asking.
                        if(!silent) {
                            if(!EditorUtility.DisplayDialog("Install UFPS Integration Pack", "You must have UFPS installed before you install this integration pack otherwise Unity will throw errors. Do you want to proceed?", "Install", "Cancel")) {
                                Logger.Log(packName + " integration pack installation canceled.");
                                return;
                            }
                        }
                        zipPath = EditorManager.ProjectInternalAssetsPath + "/Integration/UFPS.zip";
                        extraMessage = "To begin, you must add a Rewired UFPS Input Manager to your scene from the menu:\n\nWindow -> Rewired -> Integration -> UFPS -> Create Rewired UFPS Input Manager.\n\nThis contains default control mappings for UFPS.";
                        install = true;
                        break;
                    }
                case playMakerFolderName:
                    {
                        if(!silent) {
                            if(!EditorUtility.DisplayDialog("Install PlayMaker Integration Pack", "You must have PlayMaker installed before you install this integration pack otherwise Unity will throw errors. Do you want to proceed?", "Install", "Cancel")) {
                                Logger.Log(packName + " integration pack installation canceled.");
                                return;
                            }
                        }

                        zipPath = EditorManager.ProjectInternalAssetsPath + "/Integration/PlayMaker.zip";
                        install = true;
                        break;
                    }
                case behaviorDesignerFolderName:
                    {
                        if(!silent) {
                            if(!EditorUtility.DisplayDialog("Install Behavior Designer Integration Pack", "You must have Behavior Designer installed before you install this integration pack otherwise Unity will throw errors. Do you want to proceed?", "Install", "Cancel")) {
                                Logger.Log(packName + " integration pack installation canceled.");
                                return;
                            }
                        }
                        zipPath = EditorManager.ProjectInternalAssetsPath + "/Integration/BehaviorDesigner.zip";
                        install = true;
                        break;
                    }
                case "uFS":
                    {
                        if(!silent) {
                            if(!EditorUtility.DisplayDialog("Install uFS Integration Pack", "Do you want to proceed?", "Install", "Cancel")) {
                                Logger.Log(packName + " integration pack installation canceled.");
                                return;
                            }
                        }
                        zipPath = EditorManager.ProjectInternalAssetsPath + "/Integration/UFS.zip";
                        install = true;
                        extraMessage = "In order to make uFS work with Rewired, you must install the Unity Input Override package from the menu:\n\nWindow -> Rewired -> Extras -> Unity Input Override -> Install\n\n";
                        extraMessage = extraMessage + "You can create a uFS Rewired Input Manager from the menu:\n\nWindow -> Rewired -> Integration -> uFS -> Create Rewired uFS Input Manager";
                        break;
                    }
            }

            // Reached for unknown pack names. Every known case either sets install to true or
            // returns early.
            if(!install) return;

            // The pack's zip is checked for existence inside InstallPackFromZip, so a missing
            // archive logs an error and lands in the warning branch below.
            int result = Installer.InstallPackFromZip(packName, zipPath, targetFolder, silent);
            if(result < 0) {
                Logger.LogWarning("Error installing " + packName + " Integration Pack!");
                return;
            }

            // extraMessage stays empty for the packs that set no instructions, so those installs
            // end with just the log line from InstallPackFromZip.
            if(!silent) {
                if(!string.Equals(extraMessage, string.Empty)) {
                    EditorUtility.DisplayDialog(packName + " Integration Pack Installed", extraMessage, "Okay");
                }
            }
        }

        /// <summary>
        /// Same shape as InstallIntegration, for the extras packs. Each pack extracts into
        /// EditorManager.ExtrasPath, except the input override pack, which uses its own target
        /// folder.
        /// </summary>
        public static void InstallExtras(string packName, bool silent = false) {

            string targetFolder = EditorManager.ExtrasPath;
            string zipPath = string.Empty;
            string extraMessage = string.Empty;
            bool install = false;

            switch(packName) {
                case "UnityInputOverride":
                    {
                        zipPath = EditorManager.ProjectInternalAssetsPath + "/Extras/UnityInputOverride.zip";
                        // The override pack goes under the plugins folder instead of the extras
                        // folder, so it is not found by the extras-folder checks in
                        // ShowUpdateDialogsIfApplicable.
                        targetFolder = EditorManager.PluginsPath + "/Rewired/";
                        install = true;
                        break;
                    }
                // Control Mapper needs Unity UI support and Touch Controls need touch support.
                // When the check fails, the method returns without installing.
                case controlMapperFolderName:
                    {
                        if(!UnityTools.supportsUnityUI) {
                            if(!silent) {
                                Logger.Log("Cannot install Control Mapper! Requires Unity 4.6+!");
                            }
                            return;
                        }

                        zipPath = EditorManager.ProjectInternalAssetsPath + "/Extras/ControlMapper.zip";
                        install = true;
                        break;
                    }
                case touchControlsFolderName:
                    {
                        if(!UnityTools.supportsTouchControls) {
                            if(!silent) {
                                Logger.Log("Cannot install Touch Controls! Requires Unity 5.0+!");
                            }
                            return;
                        }

                        zipPath = EditorManager.ProjectInternalAssetsPath + "/Extras/TouchControls.zip";
                        install = true;
                        break;
                    }
            }

            // An unknown pack name leaves install false and returns without logging anything.
            if(!install) return;

            // Any negative result from InstallPackFromZip only logs a warning here. Nothing is
            // rolled back.
            int result = Installer.InstallPackFromZip(packName, zipPath, targetFolder, silent);
            if(result < 0) {
                Logger.LogWarning("Error installing " + packName + " Pack!");
                return;
            }

            if(!silent) {
                if(!string.Equals(extraMessage, string.Empty)) {
                    EditorUtility.DisplayDialog(packName + " Pack Installed", extraMessage, "Okay");
                }
            }
        }

        /// <summary>
        /// Installs support for one platform by name. The two Windows cases run their own
        /// confirmation and file installers and return directly. Any other known platform goes
        /// through the shared confirmation and InstallSupportFromZip.
        /// </summary>
        public static void InstallPlatformSupport(string platformName, bool silent = false) {

            string zipPath = string.Empty;
            string targetFolder = EditorManager.PlatformsPath;
            string extraMessage = string.Empty;
            string msg = "This will install support for the " + platformName + " platform.";
            bool install = false;
            // Starts true and is cleared for unknown names and for the unsupported UWP case, both
            // of which skip the shared confirmation and end without installing.
            bool knownPlatform = true;

            switch(platformName) {
                case "Windows 8 App Store":
                    {
                        msg = msg + "\n\nDo you want to proceed?";
                        if(!silent) {
                            if(!EditorUtility.DisplayDialog("Install " + platformName + " Support", msg, "Install", "Cancel")) {
                                Logger.Log(platformName + " support installation canceled.");
                                return;
                            }
                        }
                        // The Store file installer is called with silent false, so an unsupported
                        // editor still gets the "Install Anyway" prompt. The success dialog
                        // appears only when the result is exactly 0.
                        int result = InstallWin8StoreFilesNow(false);
                        if(!silent && result == 0) {
                            extraMessage = "Please see Special Platform Support section of the documentation for additional steps required when building to this platform.";
                            EditorUtility.DisplayDialog(platformName + " Support Installed", extraMessage, "Okay");
                        }
                        return;
                    }
                case "Windows 10 Universal":
                    {
                        // On an editor without UWP support, the explanation dialog is shown even
                        // when silent is true, and the method then ends without installing.
                        if(!UnityTools.supportsWindowsUWP) {
                            Installer.ShowUWPUnavailable();
                            knownPlatform = false;
                            break;
                        }
                        msg = msg + "\n\nDo you want to proceed?";
                        if(!silent) {
                            if(!EditorUtility.DisplayDialog("Install " + platformName + " Support", msg, "Install", "Cancel")) {
                                Logger.Log(platformName + " support installation canceled.");
                                return;
                            }
                        }
                        int result = InstallUWPFilesNow(false);
                        if(!silent && result == 0) {
                            extraMessage = "Please see Special Platform Support section of the documentation for additional steps required when building to this platform.";
                            EditorUtility.DisplayDialog(platformName + " Support Installed", extraMessage, "Okay");
                        }
                        return;
                    }
                // This case only sets the archive path and extends the message. Confirmation and
                // extraction into EditorManager.PlatformsPath happen after the switch.
                case ouyaFolderName:
                    msg = msg + "\nNOTE: You must also install the official OuyaEverywhereSDK Unity plugin for Ouya support. See the documentation for instructions.";
                    zipPath = EditorManager.ProjectInternalAssetsPath + "/Ouya/Ouya.zip";
                    break;
                default:
                    knownPlatform = false;
                    break;
            }

            // Silent calls skip the confirmation dialog and install directly. A refusal only logs,
            // and the method returns at the install check below.
            if(knownPlatform) {
                msg = msg + "\n\nDo you want to proceed?";

                if(silent || EditorUtility.DisplayDialog("Install " + platformName + " Support", msg, "Install", "Cancel")) {
                    install = true;
                } else {
                    Logger.Log(platformName + " support installation canceled.");
                }
            }

            if(!install) return;

            // On failure, only a warning is logged. extraMessage is never set on this path, so the
            // completion dialog below does not appear after a zip-based platform install.
            int ret = Installer.InstallSupportFromZip(platformName, zipPath, targetFolder, silent);
            if(ret < 0) {
                Logger.LogWarning("Error installing " + platformName + " support!");
                return;
            }

            if(!silent) {
                if(!string.Equals(extraMessage, string.Empty)) {
                    EditorUtility.DisplayDialog(platformName + " Support Installed", extraMessage, "Okay");
                }
            }
        }

        /// <summary>
        /// Installs a native library pack into the plugins folder. Unlike the other installers, its
        /// completion message is preset, so every interactive success ends with the
        /// restart-the-editor dialog.
        /// </summary>
        public static void InstallLibraries(string libraryName, bool silent = false) {

            string targetFolder = EditorManager.PluginsPath;
            string zipPath = string.Empty;
            // Native libraries are only picked up after an editor restart, which is why this
            // message is set before the library is chosen.
            string extraMessage = "Please quit and restart the Unity Editor for the changes to take effect.";
            string msg = "This will install the " + libraryName + " libraries.";
            bool install = false;
            bool knownLibrary = true;

            // The warning runs before the name check, so even an unknown library name shows this
            // dialog on affected editors before the method returns without installing.
            if(UnityTools.unityVersion < UnityTools.UnityVersion.Unity_5_0 && !InternalEditorUtility.HasPro()) {
                if(!EditorUtility.DisplayDialog("Unity 4.x Free", "Unity 4.x free cannot include native libraries in the project due to restrictions by Unity, but there are methods to get around this restriction. Please contact support for more information. Do you still want to install the libraries?", "Yes", "No")) {
                    return;
                }
            }

            // Only one library name is known. Any other name clears knownLibrary, which skips the
            // confirmation and the install.
            switch(libraryName) {
                case "SDL2":
                    {
                        zipPath = EditorManager.ProjectInternalAssetsPath + "/Libs/SDL2.zip";
                        break;
                    }
                default:
                    knownLibrary = false;
                    break;
            }

            if(knownLibrary) {
                msg = msg + "\n\nDo you want to proceed?";
                
                if(silent || EditorUtility.DisplayDialog("Install " + libraryName + " Libraries", msg, "Install", "Cancel")) {
                    install = true;
                } else {
                    Logger.Log(libraryName + " libraries installation canceled.");
                }
            }

            if(!install) return;

            // Uses the support-style extractor, which logs "support installed" on success. The
            // failure warning likewise speaks of support.
            int result = Installer.InstallSupportFromZip(libraryName, zipPath, targetFolder, silent);
            if(result < 0) {
                Logger.LogWarning("Error installing " + libraryName + " support!");
                return;
            }

            if(!silent) {
                if(!string.Equals(extraMessage, string.Empty)) {
                    EditorUtility.DisplayDialog(libraryName + " Support Installed", extraMessage, "Okay");
                }
            }
        }

        /// <summary>
        /// Loops until the user installs or skips. Choosing the information button opens the web
        /// page and shows the same dialog again.
        /// </summary>
        static void ShowTouchControlsInstallDialog() {
            if(!UnityTools.supportsTouchControls) return;

            // DisplayDialogComplex returns 0 for the first button, 1 for the second and 2 for the
            // third. That makes "Get More Information" case 1, the only result that repeats the
            // loop.
            while(true) {
                int result = EditorUtility.DisplayDialogComplex("Touch Controls",
                                "Rewired includes a pack of on-screen touch controls you can use in your games. If you are making a game for a mobile platform, it's recommended you install this pack." +
                                "You can install them any time from the menu\n\nWindow -> Rewired -> Extras -> Touch Controls -> Install\n\n" + 
                                "Would you like to install Touch Controls?",
                                "Install", "Get More Information", "Skip");
                switch(result) {
                    case 0:
                        InstallExtras(Installer.touchControlsFolderName, false);
                        return;
                    case 1:
                        Application.OpenURL("http://docs.example/projects/rewired/docs/TouchControls.html");
                        break;
                    case 2:
                        return;
                }
            }
        }

        /// <summary>
        /// Same loop as ShowTouchControlsInstallDialog, gated on Unity UI support instead of touch
        /// support.
        /// </summary>
        static void ShowControlMapperInstallDialog() {
            if(!UnityTools.supportsUnityUI) return;

            while(true) {
                int result = EditorUtility.DisplayDialogComplex("Control Mapper",
                                "Control Mapper is a customizable, Unity UI-based control remapping system which you can use directly in your games to allow your players to be able to configure and remap their controls."
                                    + "\n\nYou can install it any time from the menu\n\nWindow -> Rewired -> Extras -> Control Mapper -> Install\n\n" +
                                "Would you like to install Control Mapper?",
                                "Install", "Get More Information", "Skip");
                switch(result) {
                    case 0:
                        InstallExtras(Installer.controlMapperFolderName, false);
                        return;
                    case 1:
                        Application.OpenURL("http://docs.example/projects/rewired/docs/ControlMapper.html");
                        break;
                    case 2:
                        return;
                }
            }
        }

        /// <summary>
        /// Moves the main input script to the front of Unity's script execution order and places
        /// the GUI helper just after it. Every failure inside the try, including a missing runtime
        /// type, becomes -1.
        /// </summary>
        static int SetScriptExecutionOrder() {
            try {
                // Get type
                Type type = ReflectionTools.GetTypeInUnityBuildAssembly("Rewired.InputManager", false);
                // The runtime type must be loadable before the script's import settings are
                // changed. An empty exception is thrown so that the catch below reports -1.
                if(type == null) throw new System.Exception();

                // Get path to InputManager script
                string path = AssetDatabase.GUIDToAssetPath(EditorManager.InputManagerScriptGuid);
                // Get MonoScript for the script
                MonoScript script = (MonoScript)AssetDatabase.LoadAssetAtPath(path, typeof(MonoScript));
                // The script is found by its asset GUID, not by file name, so it still resolves if
                // the folder has been moved inside the project.
                if(script == null) {
                    Logger.LogError("InputManager script not found at expected GUID! Please reinstall Rewired.", false);
                    return -1;
                }

                // Get the execution order for the script and only set it if it's greater
                int order = MonoImporter.GetExecutionOrder(script);
                // The order is only lowered, never raised. An order already set to -32000 or
                // below, for example -32500, is left unchanged.
                if(order > -32000) {
                    MonoImporter.SetExecutionOrder(script, -32000);
                    Logger.Log("Script execution order set to " + (-32000));
                }

                // The helper script must end up at -31990 as well. If it cannot be found, the
                // whole step counts as failed, even though the main script's order has already
                // been changed.
                if(UpdateOnGUIHelperScriptExecutionOrder() < 0) throw new System.Exception();

            } catch {

                // The catch hides the exception details. Callers only learn that the step failed
                // and show the manual instructions.
                return -1;
            }
            return 0;
        }

        /// <summary>
        /// Finds the OnGUIHelper script among the assets in the compiled core library and sets its
        /// execution order to -31990. That places it right after the main input script at -32000
        /// and ahead of scripts with higher order values.
        /// </summary>
        static int UpdateOnGUIHelperScriptExecutionOrder() {

            // Search for OnGUIHelper in all objects

            UnityEngine.Object[] objects = AssetDatabase.LoadAllAssetsAtPath(EditorManager.RewiredPath + "/Internal/Libraries/Runtime/Rewired_Core.dll");
            // A null or empty result means the core library was not found at the expected path
            // inside the package folder.
            if(objects == null || objects.Length == 0) {
                Logger.LogError("Error! Unable to load Rewired_Core.dll! Please reinstall Rewired.", false);
                return -1;
            }

            bool set = false;
            MonoScript sc = null;
            // A compiled library yields one MonoScript per script class along with other assets,
            // so each entry is checked by type and then matched by class, and the loop stops at
            // the first match.
            for(int i = 0; i < objects.Length; i++) {
                if(objects[i] == null) continue;
                MonoScript script = objects[i] as MonoScript;
                if(script == null) continue;
                if(script.GetClass() != typeof(Rewired.Internal.OnGUIHelper)) continue;
                sc = script;
                set = true;
                break;
            }

            if(!set || sc == null) {
                Logger.LogError("Unable to locate OnGUIHelper! Please reinstall Rewired.", false);
                return -1;
            }

            // Unlike the main script's order, this one is set unconditionally, so a user-chosen
            // order for the helper is replaced on each run.
            MonoImporter.SetExecutionOrder(sc, -31990);
            return 0;
        }

        /// <summary>
        /// Merges the package's required axes into the project's Unity Input Manager file after
        /// backing it up. The user can skip, in which case the method returns 0 so that skipping is
        /// not reported as an installation error.
        /// </summary>
        static int CheckInputManagerSettings() {

            // Looks up the settings asset by GUID first and falls back to the expected asset path
            // only if that lookup returns null. The method fails with -1 only when both lookups
            // fail.
            TextAsset settingsAsset = AssetTools.LoadAssetFromGUID<TextAsset>("bcea3028aba255e42b05f81f46156fc9");
            if(settingsAsset == null) {
                settingsAsset = (TextAsset)AssetDatabase.LoadAssetAtPath(EditorManager.RewiredPath + "/Internal/Assets/InputManagerSettings.json", typeof(TextAsset));
                if(settingsAsset == null) {
                    Logger.LogError("A required file for installation is missing! Please reinstall Rewired from the Unitypackage or the Unity Asset Store.", false);
                    return -1;
                }
            }

            // The first dialog names both the file that will change and the backup location,
            // before anything is touched on disk.
            bool doInstall = EditorUtility.DisplayDialog("Installing Rewired: Input Manager",
                    string.Concat("To support all platforms, Rewired must add entries to the Unity Input Manager file:\n",
                                                inputManagerPath, "\n",
                                "This file contains settings for Unity's Input Manager.\n\n",
                                "Your current Input Manager settings will not be replaced, but new entries will be added. " +
                                "Your current file will be backed up to:\n", backupFilePath),
                    "Add Settings",
                    "Skip");

            // Skipping asks a second time. Only a second skip returns without changes, and on this
            // dialog the first button means install.
            if(!doInstall) {
                doInstall = EditorUtility.DisplayDialog("Installing Rewired: Input Manager",
                    "If you do not install the Input Manager settings, you will not be able to use Rewired for input on some platforms and will not be able to map mouse input on most platforms.Are you sure you want to skip installation?",
                    "Go ahead and install it",
                    "Skip");
            }

            if(!doInstall) {
                return 0;
            }

            // Backup current InputManager.asset
            int created = Installer.BackupInputManagerAssetFile();
            // Any nonzero backup result is returned as is, so the Input Manager file is never
            // changed without a backup attempt that reported success. A missing source file also
            // counts as success.
            if(created != 0) return created;

            // InputAxisChecker reads the axis definitions from the settings asset and adds them.
            // Its negative result is passed back to the caller.
            int result = InputAxisChecker.AddInputAxes(settingsAsset);
            if(result < 0) {
                Logger.LogError("Failed to add entries to Unity Inpug Manager! Input Manager was not modified. Input may not work correctly. Please reinstall Rewired.", false);
                return result;
            }

            return 0;
        }

        /// <summary>
        /// Copies the project's Input Manager file into the backup folder, creating that folder if
        /// needed. A missing source file counts as success, and any I/O error becomes -1.
        /// </summary>
        static int BackupInputManagerAssetFile() {
            try {
                if(!System.IO.Directory.Exists(EditorManager.RewiredBackupPath)) {
                    System.IO.Directory.CreateDirectory(EditorManager.RewiredBackupPath);
                }

                // If inputManagerPath file doesn't exist, skip
                if(!System.IO.File.Exists(inputManagerPath)) {
                    Logger.Log(inputManagerPath + " was not found so it cannot be backed up.");
                    return 0;
                }

                // The third argument allows overwriting, so a repeated install replaces the
                // earlier backup instead of failing.
                System.IO.File.Copy(inputManagerPath, backupFilePath, true);
                Logger.Log("InputManager.asset was backed up to " + backupFilePath);
            } catch {
                Logger.LogError("An error occurred!", false);
                return -1;
            }

            return 0;
        }

        static int SetInputManagerSettingsFile() {

            int result = BackupInputManagerAssetFile();
            if(result != 0) return result;

            // Overwrite with new file contents
            string sourceFilePath = EditorManager.ProjectInternalAssetsPath + "/UnityInputManagerSettings.zip";
            if(!System.IO.File.Exists(sourceFilePath)) {
                Logger.LogError("UnityInputManagerSettings.zip is missing! Cannot install Input Manager settings! Please reinstall Rewired.", false);
                return -1;
            }

            if(!Directory.Exists(EditorManager.ProjectSettingsPath)) {
                Logger.LogError("ProjectSettings folder was not found at " + EditorManager.ProjectSettingsPath + "! Cannot install Input Manager settings!", false);
                return -1;
            }

            // Unzip file
            try {
                UnzipContents(sourceFilePath, EditorManager.ProjectSettingsPath);
            } catch {
                Logger.LogError("An error occurred unzipping " + sourceFilePath, false);
                return -1;
            }
            Logger.Log("Input Manager file installed successfully.");
            AssetDatabase.Refresh();

            return 0;
        }

        /// <summary>
        /// Creates the editor data folder and the editor settings asset if either is missing. It
        /// returns true when either was created, and Install treats that result as a fresh install.
        /// </summary>
        static bool CreateEditorSettingsIfMissing() {

            bool first = false;
            bool settingsCreated = false;

            #region Create editor data folder if it doesn't exist

            // The disk checks in this method go through EditorManager.ProjectRootPath, while the
            // asset calls go through EditorManager.RewiredPath, each joined with the same relative
            // path.
            string path = EditorManager.ProjectRootPath + "/Data";
            if(!Directory.Exists(path)) {
                Directory.CreateDirectory(path);
                first = true;
            }

            #endregion
            
            path = EditorManager.ProjectRootPath + "/Data/EditorSettings.asset";

            #region Create editor settings asset if it doesn't exist

            // Creating the settings asset also sets first, so a project that has the folder but no
            // asset still counts as a new install.
            if(!File.Exists(path)) {
                CreateAsset<Rewired.Data.EditorSettings>(EditorManager.RewiredPath + "/Data/EditorSettings.asset");
                settingsCreated = true;
                first = true;
            }

            #endregion

            // Saving and refreshing here makes the new folder and asset known to the AssetDatabase
            // before the asset is loaded back below.
            if(first) {
                AssetDatabase.SaveAssets();
                AssetDatabase.Refresh();
            }

            // A new asset is stamped with the same version numbers that
            // ShowUpdateDialogsIfApplicable treats as current. That makes a fresh install look up
            // to date, and both places must be changed together.
            if(settingsCreated) {
                Rewired.Data.EditorSettings s = (Rewired.Data.EditorSettings)AssetDatabase.LoadAssetAtPath(EditorManager.RewiredPath + "/Data/EditorSettings.asset", typeof(Rewired.Data.EditorSettings));
                s.dataVersion = 1;
                s.programVersion1 = 1;
                s.programVersion2 = 1;
                s.programVersion3 = 2;
                s.programVersion4 = 0;
                EditorUtility.SetDirty(s);
                AssetDatabase.SaveAssets();
            }

            return first;
        }

        static int AskInstallWindowsStoreSupport(bool silent) {
            if(!EditorUtility.DisplayDialog("Installing Rewired: Windows Store Apps",
                                         "Would you like to install Windows Store Apps support?\n\nIf you choose to skip installation, you can re-run this installer from the Window menu:\nRewired -> Setup -> Run Installer.",
                                         "Install", "Skip")) {
                Logger.Log("Skipped Windows Store Apps support.");
                return 0;
            }
            return InstallWin8StoreFilesNow(silent);
        }

        /// <summary>
        /// The documentation install is optional and only offered interactively. The upgrade path
        /// calls InstallDocumentation directly when local docs already exist.
        /// </summary>
        static void ShowDocumentationInstallDialog() {
            if(EditorUtility.DisplayDialog("Installing Rewired: Documentation", "Would you like to install local documentation files? Web documentation is available through the menu:\nWindow -> Rewired -> Help -> Documentation\n\nWeb documentation is always current, so it's recommended you use that instead of local documentation.", "Install Docs", "Skip")) {
                InstallDocumentation();
            }
        }

        /// <summary>
        /// Extracts the local documentation archive into EditorManager.DocumentationPath. Errors
        /// are only logged, since no caller checks a result.
        /// </summary>
        static void InstallDocumentation() {
            string zipPath = EditorManager.ProjectInternalAssetsPath + "/" + Installer.documentationZip;
            if(!File.Exists(zipPath)) {
                Logger.LogError("Documentation.zip is missing! Cannot install documentation!", false);
                return;
            }

            // create folder if it doesn't exist
            if(!Directory.Exists(EditorManager.DocumentationPath)) {
                try {
                    Directory.CreateDirectory(EditorManager.DocumentationPath);
                } catch {
                    Logger.LogError("Failed to create Documentation folder! Cannot install documentation!", false);
                    return;
                }
            }

            // Unzip file
            try {
                // Overwrites existing documentation files, which is how the upgrade path replaces
                // older local docs.
                UnzipContents(zipPath, EditorManager.DocumentationPath);
            } catch {
                Logger.LogError("An error occurred unzipping " + zipPath, false);
                return;
            }

            Logger.Log("Documentation installed.");
            // The refresh runs only after a successful extraction. Each failure above returns
            // before reaching it.
            AssetDatabase.Refresh();
        }

        /// <summary>
        /// Shared extractor for integration and extras packs. It checks the archive, creates the
        /// target folder if needed, extracts, and refreshes the AssetDatabase. It returns -1 at the
        /// first failed step and 0 on success, and silent only suppresses the success log.
        /// </summary>
        static int InstallPackFromZip(string packName, string zipPath, string targetFolder, bool silent) {
            if(!File.Exists(zipPath)) {
                Logger.LogError(zipPath + " is missing! Cannot install " + packName + "  pack! Please reinstall Rewired.", false);
                return -1;
            }

            // create target folder if it doesn't exist
            if(!Directory.Exists(targetFolder)) {
                try {
                    Directory.CreateDirectory(targetFolder);
                } catch {
                    Logger.LogError("Failed to create target folder! Cannot install " + packName + " pack!", false);
                    return -1;
                }
            }

            // Unzip file
            try {
                UnzipContents(zipPath, targetFolder);
            } catch {
                Logger.LogError("An error occurred unzipping " + zipPath, false);
                return -1;
            }

            if(!silent) {
                Logger.Log(packName + " pack installed.");
            }

            AssetDatabase.Refresh();
            return 0;
        }

        /// <summary>
        /// Same steps and return values as InstallPackFromZip. Only the log wording differs, and it
        /// is used for platform and library installs.
        /// </summary>
        static int InstallSupportFromZip(string name, string zipPath, string targetFolder, bool silent) {
            if(!File.Exists(zipPath)) {
                Logger.LogError(zipPath + " is missing! Cannot install " + name + " support! Please reinstall Rewired.", false);
                return -1;
            }

            // create target folder if it doesn't exist
            if(!Directory.Exists(targetFolder)) {
                try {
                    Directory.CreateDirectory(targetFolder);
                } catch {
                    Logger.LogError("Failed to create target folder! Cannot install " + name + " support!", false);
                    return -1;
                }
            }

            // Unzip file
            try {
                UnzipContents(zipPath, targetFolder);
            } catch {
                Logger.LogError("An error occurred unzipping " + zipPath, false);
                return -1;
            }

            if(!silent) {
                Logger.Log(name + " support installed.");
            }

            AssetDatabase.Refresh();
            return 0;
        }

        /// <summary>
        /// Removes files that older installs left in the package folder, and then the resources
        /// folder if that leaves it without files.
        /// </summary>
        static void DeleteObsoleteRuntimeDataFiles() {
            DeleteObsoleteFile("Internal/Data/EditorData/EditorPlatformData.asset");
            DeleteObsoleteFile("Data/Resources/RuntimeData.asset");
            DeleteObsoleteDirectoryIfEmpty("Data/Resources");
            DeleteObsoleteFile("Internal/Libraries/Runtime/Rewired_Windows.bytes");
            DeleteObsoleteFile("Internal/Libraries/Runtime/Rewired_OSX.bytes");
        }

        /// <summary>
        /// Deletes the whole platforms folder recursively whenever it exists, whatever it contains,
        /// together with its sibling .meta file. This is done on disk rather than through the
        /// AssetDatabase.
        /// </summary>
        static void CheckForObsoleteOuyaFolder() {
            // Delete Ouya folder if it exists
            if(Directory.Exists(EditorManager.PlatformsPath)) {
                Directory.Delete(EditorManager.PlatformsPath, true);

                // Unity keeps a .meta file next to each asset folder, and deleting the folder does
                // not remove it, so it is deleted separately.
                string metaPath = EditorManager.PlatformsPath + ".meta";
                if(File.Exists(metaPath)) {
                    File.Delete(metaPath);
                }

                Logger.Log("Deleted obsolete folder: " + EditorManager.PlatformsPath);
            }

            // The archive sits in a different folder, so it is removed separately through
            // DeleteObsoleteFile.
            DeleteObsoleteFile("Internal/Assets/Ouya.zip");
        }

        static void DeleteObsoleteXboxOneLibrary() {
            DeleteObsoleteFile("Internal/Libraries/Runtime/Resources/Libs/Rewired_XboxOne.bytes");
        }

        static void DeleteObsoleteInputManagerSettingsZip() {
            DeleteObsoleteFile("Internal/Assets/UnityInputManagerSettings.zip");
        }

        /// <summary>
        /// Removes older native library copies from the resources folder, and then the emptied
        /// folders, child before parent, so that the parent can be found empty.
        /// </summary>
        static void DeleteObsoleteNativeLibraries() {
            // On editors older than Unity 5.0 these files are kept.
            if(UnityTools.unityVersion < UnityTools.UnityVersion.Unity_5_0) return;

            DeleteObsoleteFile("Internal/Libraries/Runtime/Resources/Libs/Rewired_Windows.bytes");
            DeleteObsoleteFile("Internal/Libraries/Runtime/Resources/Libs/Rewired_OSX.bytes");
            DeleteObsoleteFile("Internal/Libraries/Runtime/Resources/Libs/Rewired_Linux.bytes");
            DeleteObsoleteDirectoryIfEmpty("Internal/Libraries/Runtime/Resources/Libs");
            DeleteObsoleteDirectoryIfEmpty("Internal/Libraries/Runtime/Resources");
        }

        /// <summary>
        /// The relative path is joined to two roots: the project root for the disk existence check
        /// and the package asset path for the AssetDatabase deletion. The message is logged only
        /// when both the file exists and the deletion reports success.
        /// </summary>
        static void DeleteObsoleteFile(string relativePath) {
            string assetPath = EditorManager.RewiredPath + "/" + relativePath;
            string filePath = EditorManager.ProjectRootPath + "/" + relativePath;

            if(File.Exists(filePath) && AssetDatabase.DeleteAsset(assetPath)) {
                Logger.Log("Deleted obsolete file: " + assetPath);
            }
        }

        /// <summary>
        /// Deletes a folder under the project root only if it contains no files. Folders still
        /// holding something are left in place.
        /// </summary>
        static void DeleteObsoleteDirectoryIfEmpty(string relativePath) {
            string path = EditorManager.ProjectRootPath + "/" + relativePath;
            if(!Directory.Exists(path)) return;

            // GetFiles lists files but not subfolders. A folder that has only subfolders passes
            // this check, and the non-recursive Delete below then throws, which is caught and
            // ignored.
            string[] files = Directory.GetFiles(path);
            if(files != null && files.Length > 0) return;

            try {
                Directory.Delete(path);
                Logger.Log("Deleted obsolete directory: " + EditorManager.RewiredPath + "/" + relativePath);
            } catch {
            }
        }

        /// <summary>
        /// Upgrade path for projects that already have editor settings. It compares the stored
        /// version with the current one, runs the cleanups that apply to older 1.0.0 builds, saves
        /// the new version, and silently re-extracts packs that are already installed. It returns
        /// early if the settings asset cannot be loaded or the stored version is already current.
        /// </summary>
        static void ShowUpdateDialogsIfApplicable() {

            Rewired.Data.EditorSettings s = (Rewired.Data.EditorSettings)AssetDatabase.LoadAssetAtPath(EditorManager.RewiredPath + "/Data/EditorSettings.asset", typeof(Rewired.Data.EditorSettings));
            if(s == null) return;

            bool updateInputManager = false;

            // The four stored fields form a version a.b.c.d. The early return below checks for
            // exactly the values that CreateEditorSettingsIfMissing writes.
            int v1 = s.programVersion1;
            int v2 = s.programVersion2;
            int v3 = s.programVersion3;
            int v4 = s.programVersion4;

            // Already up to date
            if(v1 == 1 && v2 == 1 && v3 == 2 && v4 == 0) return;

            bool v1_0_0 = v1 == 1 && v2 == 0 && v3 == 0;

            if(v1_0_0 && v4 < 10) {
                updateInputManager = true;
            }

            if(v1_0_0 && v4 < 38) {
                UpdateOnGUIHelperScriptExecutionOrder();
            }

            if(v1_0_0 && v4 < 52) {
                DeleteObsoleteRuntimeDataFiles();
            }

            if(v1_0_0 && v4 < 57) {
                CheckForObsoleteOuyaFolder();
            }

            if(v1_0_0 && v4 < 62) {
                DeleteObsoleteXboxOneLibrary();
            }

            if(v1_0_0 && v4 < 65) {
                DeleteObsoleteInputManagerSettingsZip();
            }

            // These two steps depend on the editor version as well as the stored version. On older
            // editors they are skipped even for very old builds, and the version is still stamped
            // as current.
            if(UnityTools.unityVersion >= UnityTools.UnityVersion.Unity_5_0) {
                if(v1_0_0 && v4 < 76) {
                    updateInputManager = true;
                }

                if(v1_0_0 && v4 < 82) {
                    DeleteObsoleteNativeLibraries();
                }
            }

            // Several thresholds can request the Input Manager update, but the prompt runs only
            // once. It shows the same skippable dialogs as a first install.
            if(updateInputManager) {
                EditorUtility.DisplayDialog("Rewired Update Required", "This update requires the Unity InputManager.asset file be updated. When asked to update this file on the next dialog, please allow it or you may encounter errors.", "Okay");
                CheckInputManagerSettings();
            }

            // Update version numbers
            s.programVersion1 = 1;
            // The version is saved before the packs are refreshed. A refresh that only logs an
            // error does not stop later runs from taking the early up-to-date return.
            s.programVersion2 = 1;
            s.programVersion3 = 2;
            s.programVersion4 = 0;
            EditorUtility.SetDirty(s);
            AssetDatabase.SaveAssets();

            // Update platform files that are already installed
            if(File.Exists(EditorManager.MetroPath + "/Rewired_Core.dll") ||
                File.Exists(EditorManager.Win80Path + "/Rewired_Core.dll") ||
                File.Exists(EditorManager.Win81Path + "/Rewired_Core.dll")) {
                // The Store files are refreshed if the core library exists in any of the three
                // plugin folders. The call is silent, so on an unsupported editor the Store step
                // is skipped without a dialog.
                InstallWin8StoreFilesNow(true);
            }

            // The support check comes first, so the silent installer is never called when UWP is
            // unavailable.
            if(UnityTools.supportsWindowsUWP && File.Exists(EditorManager.UwpRuntimePath + "/Rewired_Core.dll")) {
                InstallUWPFilesNow(true);
            }

            // The Html subfolder marks local documentation that was installed earlier. Projects
            // without it are not offered documentation here.
            if(Directory.Exists(EditorManager.DocumentationPath + "/Html")) {
                InstallDocumentation();
            }

            // Update integration packs and extras that are already installed
            if(Directory.Exists(absIntegrationUFPSInstallFolder)) {
                // Each integration pack is refreshed only when its install folder exists, and
                // silently, so no confirmation dialogs appear during an upgrade.
                InstallIntegration(ufpsFolderName, true);
            }
            // The UI pack is refreshed unconditionally. InstallIntegration returns without doing
            // anything when Unity UI is unsupported.
            InstallIntegration("UnityUI", true);
            if(Directory.Exists(absIntegrationPlayMakerInstallFolder)) {
                InstallIntegration(playMakerFolderName, true);
            }
            if(Directory.Exists(absIntegrationBehaviorDesignerInstallFolder)) {
                InstallIntegration(behaviorDesignerFolderName, true);
            }
            // The pack is requested with the literal case label, because InstallIntegration has no
            // case for the ufsFolderName spelling.
            if(Directory.Exists(absIntegrationUFSInstallFolder)) {
                InstallIntegration("uFS", true);
            }
            if(Directory.Exists(absExtrasControlMapperFolder)) {
                InstallExtras(controlMapperFolderName, true);
            }
            // Touch Controls are refreshed if installed. Otherwise, upgrades from a version with a
            // first part of at most 1 and a second part of 0, such as 1.0.0.x, are offered the
            // install dialog, provided touch controls are supported.
            if(Directory.Exists(absExtrasTouchControlsFolder)) {
                InstallExtras(touchControlsFolderName, true);
            } else if(UnityTools.supportsTouchControls && v1 <= 1 && v2 < 1) {
                ShowTouchControlsInstallDialog();
            }

            // Reached only when the upgrade ran. The two early returns above skip this call and
            // the upgrade log.
            EditorManager.SetCoreDllPlatformCompatibility();
            Logger.Log("Rewired has been upgraded to version " + ReInput.programVersion + ".");
        }

        /// <summary>
        /// Returns true when the user picks "Install Anyway". The Store installers take that as
        /// permission to go on despite the failed support check.
        /// </summary>
        static bool WindowsAppStoreUnavailable() {
            return EditorUtility.DisplayDialog("Windows App Store Support Not Available", "Due to a bug introduced in Unity 5.0.0, Windows App Store support is broken. The bug was fixed by Unity in 5.0.1, so upgrade to Unity 5.0.1 or greater for Windows App Store support.", "Install Anyway", "Cancel");
        }

        static void ShowUWPUnavailable() {
            EditorUtility.DisplayDialog("Windows 10 Universal Support Not Available", "Requires Unity 5.2+", "Okay");
        }

        /// <summary>
        /// Creates a new ScriptableObject instance of T and saves it as an asset at the given
        /// project-relative path. The caller saves and refreshes afterwards.
        /// </summary>
        static void CreateAsset<T>(string path) where T : ScriptableObject {
            T data = ScriptableObject.CreateInstance<T>();
            AssetDatabase.CreateAsset(data, path);
        }
        
        #region Version Compare

        static int VersionCompare(int[] v1, int[] v2) {
            for(int i = 0; i < v1.Length; i++) {
                if(v1[i] < v2[i]) return -1;
                if(v1[i] > v2[i]) { return 1; }
            }
            return 0;
        }

        #endregion

        /// <summary>
        /// Reads all bytes of a file on disk.
        /// </summary>
        /// <param name="fileName">Full path to the file on disk.</param>
        /// <returns>Byte[] containing the bytes of the file.</returns>
        static byte[] ReadConfigBytesFromDisk(string fileName) {
            byte[] configBytes = null;
            using(FileStream fs = new FileStream(fileName, FileMode.Open)) {
                using(BinaryReader br = new BinaryReader(fs)) {
                    configBytes = new byte[fs.Length];
                    br.Read(configBytes, 0, (int)fs.Length);
                }
            }
            return configBytes;
        }

        static void UnzipFile(string zipPath, string targetFolder) {
            // Decrypt bytes from zip file
            byte[] zipBytes = DecryptBytesDES(ReadConfigBytesFromDisk(zipPath), DesCryptKey(), DesCryptIV());
            // Unzip bytes
            UnzipContents(zipBytes, targetFolder);
        }

        static byte[] DecryptBytesDES(byte[] inBytes, byte[] key, byte[] iv) {
            DESCryptoServiceProvider cryptoProvider = new DESCryptoServiceProvider();
            cryptoProvider.Key = key;
            cryptoProvider.IV = iv;
            ICryptoTransform transform = cryptoProvider.CreateDecryptor();

            byte[] block, retVal = null;
            using(MemoryStream inStream = new MemoryStream(inBytes)) {
                using(MemoryStream outStream = new MemoryStream()) {
                    using(CryptoStream cryptStream = new CryptoStream(inStream, transform, CryptoStreamMode.Read)) {
                        block = new byte[4096];
                        int bytesRead = cryptStream.Read(block, 0, block.Length);

                        while(bytesRead > 0) {
                            outStream.Write(block, 0, bytesRead);
                            bytesRead = cryptStream.Read(block, 0, block.Length);
                        }
                        cryptStream.Flush();
                    }
                    retVal = outStream.ToArray();
                }
            }
            return retVal;
        }

        /// <summary>
        /// Extracts every entry into targetFolder, keeping each entry's relative path and
        /// overwriting existing files without asking. Read and extraction errors propagate to the
        /// caller, which catches and logs them.
        /// </summary>
        static void UnzipContents(string zipPath, string targetFolder) {
            using(ZipFile zip = ZipFile.Read(zipPath)) {
                foreach(ZipEntry entry in zip) {
                    // Extracting entry by entry means an exception partway through leaves the
                    // entries already written on disk.
                    entry.Extract(targetFolder, ExtractExistingFileAction.OverwriteSilently);
                }
            }
        }

        /// <summary>
        /// Same extraction as the path overload, but reads the archive from memory. The stream
        /// stays open until every entry has been extracted.
        /// </summary>
        static void UnzipContents(byte[] zipBytes, string targetFolder) {
            using(MemoryStream stream = new MemoryStream(zipBytes)) {
                using(ZipFile zip = ZipFile.Read(stream)) {
                    foreach(ZipEntry entry in zip) {
                        entry.Extract(targetFolder, ExtractExistingFileAction.OverwriteSilently);
                    }
                }
            }
        }

        // The packaged resources' key and IV are not part of this source: packaged resources cannot be decrypted here.
        static byte[] DesCryptKey() {
            throw new NotSupportedException("Encrypted packages cannot be decrypted here.");
        }

        static byte[] DesCryptIV() {
            throw new NotSupportedException("Encrypted packages cannot be decrypted here.");
        }
    }
}
