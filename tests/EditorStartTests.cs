/*
 * Each test builds a throwaway Unity-style project folder in the temp directory, then drives an
 * editor host in a child process. It does so by writing a script of commands (menu, select,
 * answer, draw, show, click, target, call) to the host's standard input, then asserting on the
 * captured standard output and on files left in the project. NewProject lays out the folder and
 * Write creates parent folders before writing. Run starts a new process on every call, so running
 * twice on one folder shows what a second start reads back from disk.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Text.RegularExpressions;
using Xunit;

namespace Tests {

    /// <summary>
    /// The editor's start (menu items, load hooks, installer, Global Options, touch-control creation), each run in
    /// its own EditorHost process on a Unity project folder laid out as the installed package leaves it.
    /// </summary>
    public class EditorStartTests {

        /// <summary>A project with the runtime library, the InputManager script (with its GUID), the Input Manager
        /// settings and the Unity Input Manager's file; the packs' zips only where named.</summary>
        internal static string NewProject(params string[] zips) {
            // The "N" format gives 32 hex digits without hyphens, so every call gets its own
            // folder; nothing here deletes these folders afterwards.
            string root = Path.Combine(Path.GetTempPath(), "editor-start-" + Guid.NewGuid().ToString("N"));
            string rewired = Path.Combine(root, "Assets/Rewired/Internal");
            Write(Path.Combine(rewired, "Libraries/Runtime/Rewired_Core.dll"), "library");
            Write(Path.Combine(rewired, "Scripts/InputManager.cs"), "// script");
            // The meta file carries the GUID the editor code searches for, so the script is
            // located by GUID rather than only by its path.
            Write(Path.Combine(rewired, "Scripts/InputManager.cs.meta"), "guid: " + Rewired.Editor.EditorManager.InputManagerScriptGuid);
            // Two axes are defined, Joy1Axis1 and Horizontal, while the Unity asset written next
            // already has Horizontal. This lets the installer test check that only the missing
            // axis is added.
            Write(Path.Combine(rewired, "Assets/InputManagerSettings.json"), "{ \"axes\": [ { \"name\": \"Joy1Axis1\", \"type\": 2, \"joyNum\": 1 }, { \"name\": \"Horizontal\" } ] }");
            Write(Path.Combine(root, "ProjectSettings/InputManager.asset"), "InputManager:\n  m_Axes:\n  - serializedVersion: 3\n    m_Name: Horizontal\n");
            // Each name is relative to the Internal Assets folder, e.g. "Extras/ControlMapper.zip"
            // becomes Internal/Assets/Extras/ControlMapper.zip; the subfolder is created first
            // because it may not exist yet.
            foreach(string zip in zips) {
                string path = Path.Combine(rewired, "Assets", zip);
                Directory.CreateDirectory(Path.GetDirectoryName(path));
                using(var archive = ZipFile.Open(path, ZipArchiveMode.Create)) {
                    // The one entry sits under a folder named after the zip without its extension,
                    // e.g. "ControlMapper/Readme.txt"; the pack test looks for that file after
                    // extraction.
                    using(var writer = new StreamWriter(archive.CreateEntry(Path.GetFileNameWithoutExtension(zip) + "/Readme.txt").Open())) writer.Write("pack");
                }
            }
            return root;
        }

        /// <summary>
        /// CreateDirectory makes every missing parent and does nothing for existing ones;
        /// WriteAllText replaces an existing file, which later tests use to overwrite the axes
        /// asset.
        /// </summary>
        internal static void Write(string path, string text) {
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, text);
        }

        /// <summary>Runs the script in a new EditorHost process (a fresh editor: load hooks run once a process).</summary>
        internal static string Run(string project, string script) {
            var start = new ProcessStartInfo("dotnet") { RedirectStandardInput = true, RedirectStandardOutput = true, UseShellExecute = false };
            start.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, "EditorHost.dll"));
            start.ArgumentList.Add(project);
            // The "-" argument follows the project path; the script itself is then supplied on
            // standard input below.
            start.ArgumentList.Add("-");
            using(var process = Process.Start(start)) {
                process.StandardInput.Write(script);
                // Closing input marks the end of the script, so the host is not left waiting for
                // more commands.
                process.StandardInput.Close();
                // Output is read to its end before WaitForExit, so a full output pipe cannot block
                // the child while the parent waits.
                string output = process.StandardOutput.ReadToEnd();
                process.WaitForExit();
                return output;
            }
        }

        // The answers to the first run's install dialogs, which the first editor step (here before draw) shows.
        private static string Install = "answer Proceed\nanswer Add Settings\nanswer Skip\nanswer Skip\nanswer Skip\nanswer Done\ndraw\n";

        [Fact]
        public void AssetMenusCreateUniqueAssetsInTheSelectedFolder() {
            string project = NewProject();
            // Commands that need a selected folder are run after selecting Assets/Data; the second
            // create repeats the select so both files land there.
            Directory.CreateDirectory(Path.Combine(project, "Assets/Data"));
            string output = Run(project, @"
select Assets/Data
menu Assets/Create/Rewired/Controller Data Files
select Assets/Data
menu Assets/Create/Rewired/Controller Data Files
menu Window/Rewired/Create/Other Assets/Editor Settings
menu Assets/Create/Rewired/Hardware Joystick Map
show Assets/Data/New HardwareJoystickMap.asset
menu Assets/Create/Rewired/Hardware Joystick Template Map
show Assets/Data/New HardwareJoystickTemplateMap.asset");
            // Unique naming gives the second file a " 1" suffix. The Editor Settings asset is also
            // expected in Assets/Data even though no select precedes it.
            foreach(string file in new[] { "New ControllerDataFiles.asset", "New ControllerDataFiles 1.asset", "New EditorSettings.asset" })
                Assert.True(File.Exists(Path.Combine(project, "Assets/Data", file)), file);
            // The pattern allows 36 characters of hex digits and hyphens, the length of a
            // hyphenated GUID, so the shown maps must carry a generated GUID.
            Assert.Matches("controllerGuid = \"[0-9a-f-]{36}\"", output);
            Assert.Matches("templateGuid = \"[0-9a-f-]{36}\"", output);
        }

        [Fact]
        public void InputManagerLinksTheDataFilesFoundByGuidElseWarns() {
            string project = NewProject();
            // No data files asset exists on this first run, so only the warning is expected.
            Assert.Contains("[Warning] DataFiles not found at expected Guid!", Run(project, "menu Window/Rewired/Create/Input Manager"));
            Write(Path.Combine(project, "Assets/Rewired/Data/ControllerDataFiles.asset"), "StandInAsset: Rewired.Data.ControllerDataFiles");
            // The meta GUID is the constant the editor looks up; the second run must then link the
            // asset found by it.
            Write(Path.Combine(project, "Assets/Rewired/Data/ControllerDataFiles.asset.meta"), "guid: " + Rewired.Constants.controllerDataFilesAssetSaveGuid);
            string output = Run(project, "menu Window/Rewired/Create/Input Manager\nshow Rewired Input Manager");
            Assert.Contains("_controllerDataFiles = ControllerDataFiles", output);
        }

        [Fact]
        public void EventSystemAndControlMapperComeFromTheirPrefabsElseAnError() {
            string project = NewProject();
            // Before the prefabs exist the menu reports an error instead of creating anything.
            Assert.Contains("[Error] Rewired Event System prefab is missing!", Run(project, "menu Window/Rewired/Create/UI/Rewired Event System"));
            Write(Path.Combine(project, "Assets/Prefabs/Rewired Event System.prefab"), "StandInAsset: UnityEngine.GameObject\ncomponent: UnityEngine.EventSystems.EventSystem");
            Write(Path.Combine(project, "Assets/Prefabs/Rewired Event System.prefab.meta"), "guid: 14ee31e976b2b344fb160d8a2deffe62");
            Write(Path.Combine(project, "Assets/Prefabs/Control Mapper.prefab"), "StandInAsset: UnityEngine.GameObject\ncomponent: Rewired.UI.ControlMapper.ControlMapper");
            Write(Path.Combine(project, "Assets/Prefabs/Control Mapper.prefab.meta"), "guid: 03b9a6db219d12e4f8ec2934e0c7e721");
            string output = Run(project, @"
menu Window/Rewired/Create/UI/Rewired Event System
show Rewired Event System
menu Window/Rewired/Create/Input Manager
menu Window/Rewired/Create/UI/Control Mapper
show Control Mapper");
            Assert.Contains("EventSystem Rewired Event System:", output);
            Assert.Contains("_rewiredInputManager = Rewired Input Manager", output);
        }

        [Fact]
        public void InstallerRunsItsStepsOrStopsWhenCanceled() {
            string project = NewProject();
            // The Cancel answer follows the Install answers, so it is left for the manual
            // installer run at the end of the script.
            string output = Run(project, Install + "answer Cancel\nmenu Window/Rewired/Setup/Run Installer");
            Assert.Contains("[Log] Script execution order set to -32000", output);
            Assert.True(File.Exists(Path.Combine(project, "Assets/Rewired/Data/EditorSettings.asset")));
            Assert.True(File.Exists(Path.Combine(project, "RewiredBackup/InputManager.asset.backup")));
            string axes = File.ReadAllText(Path.Combine(project, "ProjectSettings/InputManager.asset"));
            Assert.Contains("m_Name: Joy1Axis1", axes);
            // Equal first and last positions mean Horizontal appears exactly once, so the
            // installer did not add an axis that already existed.
            Assert.Equal(axes.IndexOf("m_Name: Horizontal"), axes.LastIndexOf("m_Name: Horizontal"));
            // The output echoes each command as "> command", so cutting at the echoed installer
            // command restricts the next checks to the manual, canceled run.
            string manual = output.Substring(output.IndexOf("> menu Window/Rewired/Setup/Run Installer"));
            Assert.Contains("[Dialog] Rewired Installation Canceled", manual);
            Assert.DoesNotContain("Script execution order", manual);
            project = NewProject();
            // An empty axes list shows the installer starting the list from nothing, with
            // Joy1Axis1 as its first entry.
            Write(Path.Combine(project, "ProjectSettings/InputManager.asset"), "InputManager:\n  m_Axes: []\n");
            Run(project, Install);
            Assert.StartsWith("InputManager:\n  m_Axes:\n  - serializedVersion: 3\n    m_Name: Joy1Axis1\n", File.ReadAllText(Path.Combine(project, "ProjectSettings/InputManager.asset")));
        }

        [Fact]
        public void SecondStartReadsTheSavedAssetsAndRunsNoUpgrade() {
            string project = NewProject();
            string first = Run(project, Install + "menu Assets/Create/Rewired/Hardware Joystick Map\nshow Assets/New HardwareJoystickMap.asset");
            // The second process starts without the Install answers; any install dialog would
            // therefore show in its output and fail the next checks.
            string second = Run(project, "draw\nshow Assets/Rewired/Data/EditorSettings.asset\nshow Assets/New HardwareJoystickMap.asset");
            Assert.DoesNotContain("[Log] Rewired has been upgraded", second);
            Assert.DoesNotContain("[Dialog]", second);
            Assert.Contains("programVersion3 = 2", second);
            // The GUID generated on the first run must be read back unchanged by the second start.
            string guid = Regex.Match(first, "controllerGuid = \"[0-9a-f-]{36}\"").Value;
            Assert.Contains(guid, second);
            // An empty match would make the Contains check pass for any output, so the first run
            // must actually have printed a GUID.
            Assert.NotEqual("", guid);
        }

        [Fact]
        public void PacksInstallFromTheirZipsElseTheMissingZipMessage() {
            // Only the Control Mapper and library zips are created, so the Touch Controls install
            // has nothing to extract.
            string project = NewProject("Extras/ControlMapper.zip", "Libs/SDL2.zip");
            string output = Run(project, Install + @"
menu Window/Rewired/Extras/Control Mapper/Install
answer Install
menu Window/Rewired/Setup/Install Libraries/SDL2
menu Window/Rewired/Extras/Touch Controls/Install");
            // The extracted Readme lies in the pack's own folder, e.g. Extras/ControlMapper, as
            // named inside the zip.
            Assert.True(File.Exists(Path.Combine(project, "Assets/Rewired/Extras/ControlMapper/Readme.txt")));
            Assert.True(File.Exists(Path.Combine(project, "Assets/Plugins/SDL2/Readme.txt")));
            // The message is matched exactly as the editor prints it, spacing included.
            Assert.Contains("TouchControls.zip is missing! Cannot install TouchControls  pack!", output);
        }

        [Fact]
        public void HelpMenusOpenTheirAddressesAndTheVersion() {
            string output = Run(NewProject(), "menu Window/Rewired/Help/Documentation\nmenu Window/Rewired/Help/About");
            Assert.Contains("[OpenURL] http://vendor.example/projects/rewired/docs", output);
            // The About dialog must print the runtime's own version value.
            Assert.Contains("[Dialog] About Rewired: Rewired " + Rewired.ReInput.programVersion, output);
        }

        [Fact]
        public void GlobalOptionsToggleTheScriptingDefineSymbol() {
            // The toggle is clicked, drawn twice, clicked again and drawn once more, so on and
            // then off must each appear after a draw.
            string output = Run(NewProject(), @"
menu Window/Rewired/Global Options
click Disable UnityInputOverride LocationService Support
draw
draw
click Disable UnityInputOverride LocationService Support
draw");
            Assert.Contains("[Toggle] Disable UnityInputOverride LocationService Support: on", output);
            // The checked text runs from the last echoed draw to the next "Android:" line, so its
            // final toggle line must read off after the second click.
            Assert.EndsWith("[Toggle] Disable UnityInputOverride LocationService Support: off", output.Substring(0, output.IndexOf("Android:", output.LastIndexOf("> draw"))).Trim());
        }

        [Fact]
        public void LoadHooksScheduleTheInstallAndTheAxesWarningAndCheckBuildTargets() {
            string project = NewProject();
            // The three answers close the first-start dialogs in order. PS4 is targeted twice, yet
            // the compatibility line must print once, so switching back to it does not repeat the
            // check.
            string output = Run(project, "answer Cancel\nanswer Close\nanswer Cancel\ntarget WSAPlayer\ntarget PS4\ntarget Android\ntarget PS4");
            Assert.Contains("[Dialog] Installing Rewired: Thank you for installing Rewired!", output);
            Assert.Contains("[Dialog] Rewired Installation Issue Detected", output);
            Assert.Contains("[Dialog] Rewired Windows 8 Store: Required files are missing", output);
            Assert.Equal(1, Regex.Matches(output, "Rewired_Core.dll: compatible with PS4").Count);
        }

        [Fact]
        public void TouchControlsAreBuiltUnderACanvasAndController() {
            string output = Run(NewProject(), @"
call MenuItems.CreateTouchButton
select Touch Controller
call MenuItems.CreateTouchJoystick
select Touch Controller
call MenuItems.CreateTiltControl
show Rewired Touch Control Canvas
show Touch Controller
show Touch Button");
            Assert.Contains("GameObject Rewired Touch Control Canvas (parent: none, children: Touch Controller)", output);
            Assert.Contains("GameObject Touch Controller (parent: Rewired Touch Control Canvas, children: Touch Button, Touch Joystick, Tilt Control)", output);
            // A touch button is built with Fill, Outline and Text children, in that order.
            Assert.Contains("GameObject Touch Button (parent: Touch Controller, children: Fill, Outline, Text)", output);
        }
    }
}
