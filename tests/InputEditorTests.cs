/*
 * Tests for the Input Manager's inspector and the Rewired Editor window. Open writes a controller
 * data files asset and its meta file under the GUID the Input Manager looks for, creates an Input
 * Manager from the menu, selects it and launches the editor before running the rest of the script.
 * Each test then reads the transcript, the printed manager, or the files exported by the Tools
 * page.
 */
using System.IO;
using System.Text.RegularExpressions;
using Xunit;

namespace Tests {

    /// <summary>The Input Manager's inspector and the Rewired Editor window's settings, tools and players pages, each in its own EditorHost process.</summary>
    public class InputEditorTests {

        /// <summary>A project whose data files the Input Manager finds, an Input Manager, its inspector and the window open.</summary>
        internal static string Open(string project, string script) {
            // The asset and its meta file must be in place before the Input Manager is created so
            // it finds the data files.
            EditorStartTests.Write(Path.Combine(project, "Assets/Rewired/Data/ControllerDataFiles.asset"), "StandInAsset: Rewired.Data.ControllerDataFiles");
            EditorStartTests.Write(Path.Combine(project, "Assets/Rewired/Data/ControllerDataFiles.asset.meta"), "guid: " + Rewired.Constants.controllerDataFilesAssetSaveGuid);
            return EditorStartTests.Run(project, "menu Window/Rewired/Create/Input Manager\nselect Rewired Input Manager\nclick Launch Rewired Editor\ndraw\n" + script);
        }

        /// <summary>
        /// Returns the output from the last echo of the command onward; a command that never ran
        /// makes Substring throw because LastIndexOf returns -1.
        /// </summary>
        private static string After(string output, string command) { return output.Substring(output.LastIndexOf("> " + command)); }

        [Fact]
        public void WindowOpensFromTheInspectorAndDrawsEveryPage() {
            string script = "";
            foreach(string page in new[] { "Players", "Actions", "Input Behaviors", "Tools", "Map Categories", "Action Categories", "Custom Controllers", "Joystick Layouts", "Keyboard Layouts", "Mouse Layouts", "Custom Controller Layouts", "Joystick Maps", "Keyboard Maps", "Mouse Maps", "Custom Controller Maps", "Settings" })
                script += "click " + page + "\ndraw\n";
            // After Data Files is set to None the launch button is recorded as not taken.
            string output = Open(EditorStartTests.NewProject(), script + "play on\ndraw\nplay off\ndraw\nclick Don't Destroy On Load\nchoose Data Files = None\ndraw\nclick Launch Rewired Editor\ndraw\nshow Rewired Input Manager");
            Assert.DoesNotContain("error", output);
            Assert.Contains("== Rewired Editor window", output);
            Assert.Contains("Custom Controller Maps:", output);
            Assert.Contains("_dontDestroyOnLoad = false", output);
            Assert.Contains("_controllerDataFiles = None", output);
            Assert.Contains("(not taken: click Launch Rewired Editor)", output);
            Assert.Contains("> play on\n> draw\n  == Rewired Editor window\n  The editor is disabled in Play mode.", output);
            // Up to three lines may come before the Settings toggle once play mode ends.
            Assert.Matches(@"> play off\n> draw\n  == Rewired Editor window\n(  .*\n){0,3}  \[Toggle\] Settings: on", output);
        }

        [Fact]
        public void SettingsLandInTheConfigVars() {
            string output = Open(EditorStartTests.NewProject(), @"
click FixedUpdate
type Max Joysticks Per Player = 2
draw
click Windows
draw
choose Primary Input Source = DirectInput
click Auto-Assign Joysticks
draw
show Rewired Input Manager");
            // Choosing FixedUpdate stores the update loop as 3.
            Assert.Contains("_userData.configVars.updateLoop = 3", output);
            Assert.Contains("_userData.configVars.maxJoysticksPerPlayer = 2", output);
            // Auto-Assign Joysticks is on at first, so one click turns it off.
            Assert.Contains("_userData.configVars.autoAssignJoysticks = false", output);
            // The primary input source choice appears only after the Windows section is opened and
            // drawn.
            Assert.Contains("_userData.configVars.windowsStandalonePrimaryInputSource = DirectInput", output);
        }

        [Fact]
        public void ToolsExportTheConstantsOrRefuseAnInvalidClassName() {
            string project = EditorStartTests.NewProject();
            string output = Open(project, @"
click Tools
draw
click Use Namespace
draw
type Namespace = My.Game
type Actions Class Name = GameActions
draw
type Save File = Assets/Consts.cs
click Export
draw
type Players Class Name =
draw
click Export
draw");
            // The file holds the first export; the second export was refused.
            string consts = File.ReadAllText(Path.Combine(project, "Assets/Consts.cs"));
            Assert.Contains("namespace My.Game {", consts);
            Assert.Contains("public static partial class GameActions {", consts);
            // The generated actions class includes a System constant of 9999999.
            Assert.Contains("public const int System = 9999999;", consts);
            // Clearing the players class name shows this error, and the Export button is then not
            // taken.
            Assert.Contains("[Error] Players Class Name is invalid!", output);
            Assert.Contains("(not taken: click Export)", output);
        }

        [Fact]
        public void ToolsExportThePlayersAlone() {
            string project = EditorStartTests.NewProject();
            // Four export toggles are turned off, leaving only the players to export.
            Open(project, @"
click Tools
draw
click Export Actions
click Export Map Categories
click Export Layouts
click Export Custom Controllers
draw
type Save File = Assets/Players.cs
click Export
draw");
            string consts = File.ReadAllText(Path.Combine(project, "Assets/Players.cs"));
            Assert.Contains("public static partial class Player {", consts);
            Assert.DoesNotContain("class Action", consts);
        }

        [Fact]
        public void PlayersAreAddedEditedDuplicatedMovedAndDeleted() {
            string output = Open(EditorStartTests.NewProject(), @"
click Players
draw
click New
draw
click New
draw
type Name = Nobody
draw
click 1 : Player0
draw
type Name = Hero
click Is Playing on Start
click Add Joystick Map
draw
click Dup
draw
click 2 : Hero 2
draw
select Rewired Input Manager
draw
click UP
draw
answer Delete
click 2 : Hero
draw
click DEL
draw
show Rewired Input Manager");
            // Right after New no player is selected, so there is no Name field to type into.
            Assert.Contains("(not taken: type Name = Nobody)", output);
            // Dup makes "Hero 2", and UP moves it into index 1.
            Assert.Contains("players.Array.data[1]._name = \"Hero 2\"", output);
            Assert.Contains("players.Array.data[2]._name = \"Player1\"", output);
            // The copy keeps Hero's settings: Is Playing on Start turned off and the added
            // joystick map enabled.
            Assert.Contains("players.Array.data[1]._startPlaying = false", output);
            Assert.Contains("players.Array.data[1]._defaultJoystickMaps.Array.data[0]._enabled = true", output);
            // The printed ids of the three players left after the delete.
            var ids = Regex.Matches(output, @"players\.Array\.data\[\d\]\._id = (\d+)");
            Assert.Equal(3, ids.Count);
            // The duplicate gets a new id rather than copying Hero's.
            Assert.NotEqual(ids[1].Groups[1].Value, ids[2].Groups[1].Value);
        }
    }
}
