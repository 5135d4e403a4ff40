/*
 * Drives the template map editor window through command scripts and checks the template asset's
 * serialized values afterwards. Each test starts from Launch, which makes a new selected folder
 * with a template map and returns the script that opens the window from the template's inspector;
 * the test appends page edits and a show of the asset. One test fills a joystick map asset through
 * SerializedObject before the run so the Maps page has real elements to pick. Another checks that
 * switching the selected template leaves the window with a single undo handler.
 */
using System;
using System.IO;
using Rewired.Data.Mapping;
using Rewired.Editor;
using UnityEditor;
using Xunit;

namespace Tests {

    /// <summary>The Hardware Joystick Template Map Editor, launched from the template's inspector, as EditorHost joins them.</summary>
    public class TemplateMapEditorTests {

        /// <summary>
        /// A new folder under Assets, selected, with a template map made by its menu item (called directly: in the test
        /// process `menu` also scans the test runner's assemblies, not all of whose attributes load); the script that
        /// selects the template and launches its editor from the inspector.
        /// </summary>
        private static string Launch(out string folder) {
            // The creation call must follow NewFolder, since the returned script names the asset
            // New HardwareJoystickTemplateMap.asset inside that folder.
            folder = NewFolder();
            MenuItems.CreateAssetHardwareJoystickTemplateMap();
            return "select " + folder + "/New HardwareJoystickTemplateMap.asset\ndraw\nclick Launch Hardware Joystick Template Map Editor\ndraw\n";
        }

        internal static string NewFolder() {
            // Eight hex digits of a new guid make a distinct folder such as Assets/T plus those
            // digits; the path is relative, so Directory.CreateDirectory resolves it against the
            // working directory.
            string folder = "Assets/T" + Guid.NewGuid().ToString("N").Substring(0, 8);
            Directory.CreateDirectory(folder);
            BoltUnitsTests.Run("select " + folder);
            return folder;
        }

        private static string Show(string folder) { return "show " + folder + "/New HardwareJoystickTemplateMap.asset\n"; }

        [Fact]
        public void SettingsElementIdentifiersAndJoysticksAreEditedInTheWindow() {
            // The window stores CompoundElement even though it prints that the type is not
            // supported.
            string folder;
            string output = BoltUnitsTests.Run(Launch(out folder) + @"
type Controller Name = Pad
type Description = Two sticks
draw
click Element Identifiers
draw
click Add Entry
draw
type Name = Combo
choose Element Type = CompoundElement
draw
click Joysticks
draw
click Add Joystick
draw
type Name = Gamepad
type Joystick Guid = 11111111-2222-3333-4444-555555555555
type File Guid = 0123456789abcdef0123456789abcdef
draw
" + Show(folder));
            Assert.Contains("== Hardware Joystick Template Map Editor window", output);
            Assert.Contains("Element type CompoundElement is not supported!", output);
            Assert.Contains("controllerName = \"Pad\"", output);
            Assert.Contains("description = \"Two sticks\"", output);
            Assert.Contains("elementIdentifiers.Array.data[0]._name = \"Combo\"", output);
            Assert.Contains("elementIdentifiers.Array.data[0]._elementType = CompoundElement", output);
            Assert.Contains("joysticks.Array.data[0].name = \"Gamepad\"", output);
            Assert.Contains("joysticks.Array.data[0].joystickGuid = \"11111111-2222-3333-4444-555555555555\"", output);
            Assert.Contains("joysticks.Array.data[0].fileGuid = \"0123456789abcdef0123456789abcdef\"", output);
        }

        [Fact]
        public void MapsPageMapsTemplateElementsToTheElementsOfTheJoysticksMapFile() {
            string folder;
            string script = Launch(out folder);
            // Adds a joystick map to the same folder and gives it three identifiers: the loop
            // inserts at index i and sets _id to 7 + i, so Stick X gets 7, Trigger 8 and Stick 9,
            // with element types 0, 1 and 100.
            MenuItems.CreateAssetHardwareJoystickMap();
            string mapPath = folder + "/New HardwareJoystickMap.asset";
            var map = new SerializedObject(AssetDatabase.LoadAssetAtPath(mapPath, typeof(HardwareJoystickMap)));
            SerializedProperty elements = map.FindProperty("elementIdentifiers");
            string[] names = { "Stick X", "Trigger", "Stick" };
            int[] types = { 0, 1, 100 };
            for(int i = 0; i < names.Length; i++) {
                elements.InsertArrayElementAtIndex(i);
                elements.GetArrayElementAtIndex(i).FindPropertyRelative("_id").intValue = 7 + i;
                elements.GetArrayElementAtIndex(i).FindPropertyRelative("_name").stringValue = names[i];
                elements.GetArrayElementAtIndex(i).FindPropertyRelative("_elementType").intValue = types[i];
            }
            // Applied before the run so the window reads the three identifiers from the asset.
            map.ApplyModifiedProperties();
            string output = BoltUnitsTests.Run(script + @"
click Element Identifiers
draw
click Add Entry
draw
type Name = Horizontal
draw
click Joysticks
draw
click Add Joystick
draw
type Name = Gamepad
type File Guid = " + AssetDatabase.AssetPathToGUID(mapPath) + @"
draw
click Maps
draw
click Add Entry
draw
click Split Axis
draw
choose (+) Joystick Element = Stick X
choose (-) Joystick Element = Trigger
draw
" + Show(folder));
            Assert.Contains("[Popup] Joystick: Gamepad", output);
            Assert.Contains("[Popup] Template Element: Horizontal", output);
            // Split Axis with (+) Stick X and (-) Trigger stores 7 as joystickId and 8 as
            // joystickId2.
            Assert.Contains(".elementIdentifierMappings.Array.data[0].splitAxis = true", output);
            Assert.Contains(".elementIdentifierMappings.Array.data[0].joystickId = 7", output);
            Assert.Contains(".elementIdentifierMappings.Array.data[0].joystickId2 = 8", output);
        }

        [Fact]
        public void SelectingAnotherTemplateKeepsOneUndoHandler() {
            string folder;
            string script = Launch(out folder);
            MenuItems.CreateAssetHardwareJoystickTemplateMap();
            // The second template gets " 1" appended to its name; selecting it and then the first
            // one again exercises the window's switch between templates.
            BoltUnitsTests.Run(script + "select " + folder + "/New HardwareJoystickTemplateMap 1.asset\nselect " + folder + "/New HardwareJoystickTemplateMap.asset\ndraw");
            EditorWindow window = EditorWindow.GetWindow(typeof(HardwareJoystickTemplateMapEditor));
            // Exactly one undoRedoPerformed handler may belong to the open window after the
            // switch.
            Assert.Single(Undo.undoRedoPerformed.GetInvocationList(), handler => handler.Target == (object)window);
        }

        [Fact]
        public void NewIdsComeFromTheCountersAndAreNotReusedAfterADelete() {
            string folder;
            // As the asserted values show, ids start at 0 and each counter holds the next id:
            // elements get 0 and 1, the delete removes 0, the third add gets 2, leaving ids 1 and
            // 2 and counter 3; the joystick gets 0, is deleted, and its replacement gets 1,
            // leaving counter 2.
            string output = BoltUnitsTests.Run(Launch(out folder) + @"
click Element Identifiers
draw
click Add Entry
draw
click Add Entry
draw
click Delete Entry
draw
click Add Entry
draw
click Joysticks
draw
click Add Joystick
draw
click Delete Joystick
draw
click Add Joystick
draw
" + Show(folder));
            Assert.Contains("elementIdentifierIdCounter = 3", output);
            Assert.Contains("elementIdentifiers.Array.data[0]._id = 1", output);
            Assert.Contains("elementIdentifiers.Array.data[1]._id = 2", output);
            Assert.Contains("joystickIdCounter = 2", output);
            Assert.Contains("joysticks.Array.data[0].id = 1", output);
        }

        [Fact]
        public void AMappingWhoseJoystickMapFileIsMissingTakesElementIds() {
            string folder;
            // The typed File Guid matches no asset, so the Maps page offers a Joystick Element Id
            // number field and stores 5 directly as joystickId.
            string output = BoltUnitsTests.Run(Launch(out folder) + @"
click Element Identifiers
draw
click Add Entry
draw
click Joysticks
draw
click Add Joystick
draw
type Name = Gamepad
type File Guid = 0123456789abcdef0123456789abcdef
draw
click Maps
draw
click Add Entry
draw
type Joystick Element Id = 5
draw
" + Show(folder));
            Assert.Contains("Joystick Element Id: 5", output);
            Assert.Contains(".elementIdentifierMappings.Array.data[0].joystickId = 5", output);
        }
    }
}
