/*
 * Makes the assets in a fresh folder by calling the menu items directly. It then edits the
 * Controller Data Files asset through its inspector in a Host script and reads the result back
 * with show. The script writes "F/" for the folder, and that prefix is replaced with the real path
 * before it runs.
 */
using System;
using Rewired.Editor;
using Xunit;

namespace Tests {

    /// <summary>The Controller Data Files inspector as EditorHost joins it, on assets made by the menu items (called directly, see TemplateMapEditorTests.Launch).</summary>
    public class ControllerDataFilesTests {

        [Fact]
        public void InspectorSetsTheDefaultMapAndAddsRemovesAndReordersListEntries() {
            string folder = TemplateMapEditorTests.NewFolder();
            MenuItems.CreateAssetHardwareJoystickMap();
            // The second call yields an asset whose name ends in " 1", which the script chooses as
            // map 1.
            MenuItems.CreateAssetHardwareJoystickMap();
            MenuItems.CreateAssetHardwareJoystickTemplateMap();
            MenuItems.CreateAssetControllerDataFiles();
            string output = BoltUnitsTests.Run(@"
select F/New ControllerDataFiles.asset
choose Default Hardware Joystick Map = F/New HardwareJoystickMap.asset
click Add to Hardware Joystick Maps
click Add to Joystick Templates
draw
choose Hardware Joystick Maps 0 = F/New HardwareJoystickMap.asset
choose Joystick Templates 0 = F/New HardwareJoystickTemplateMap.asset
click Add to Hardware Joystick Maps
draw
choose Hardware Joystick Maps 1 = F/New HardwareJoystickMap 1.asset
click Add to Joystick Templates
draw
click Up Hardware Joystick Maps 1
click Remove Joystick Templates 1
draw
show F/New ControllerDataFiles.asset".Replace("F/", folder + "/"));
            // Up on map 1 swaps the two entries, so the " 1" asset ends up first.
            Assert.Contains("[Object] Hardware Joystick Maps 0: New HardwareJoystickMap 1", output);
            // The trailing NewLine keeps this check, and the one for data[1], from also matching
            // the name with " 1".
            Assert.Contains("defaultHardwareJoystickMap = New HardwareJoystickMap" + Environment.NewLine, output);
            Assert.Contains("hardwareJoystickMaps.Array.data[0] = New HardwareJoystickMap 1", output);
            Assert.Contains("hardwareJoystickMaps.Array.data[1] = New HardwareJoystickMap" + Environment.NewLine, output);
            // Removing template 1 leaves only the entry chosen first.
            Assert.Contains("joystickTemplates.Array.size = 1", output);
            Assert.Contains("joystickTemplates.Array.data[0] = New HardwareJoystickTemplateMap", output);
        }
    }
}
