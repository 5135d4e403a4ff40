/*
 * Tests for the Hardware Joystick Map Editor window. Run builds a fresh project, creates a map
 * through the create menu, opens the window from the map's inspector, runs the given script and
 * prints the map asset, so each test checks serialized fields in the returned transcript. Every
 * scripted click or choice is followed by a draw so the window handles it on the next frame, and
 * fields that appear only after a choice are typed after a draw. Scripts that type the same label
 * several times reach the matching fields in the order the window draws them, as the assertions
 * show.
 */
using System;
using System.IO;
using System.Text;
using Xunit;

namespace Tests {

    /// <summary>
    /// The Hardware Joystick Map Editor window as EditorHost joins it: a map made with its menu item, the window
    /// opened from the map's inspector, driven by scripted input, the asset read back with show. Each test runs in
    /// its own EditorHost process on a new project (no window of another test is open).
    /// </summary>
    public class HardwareJoystickMapEditorTests {

        /// <summary>
        /// The name the create menu gives the first new map in Assets/Data; a second map gets the
        /// same name with " 1" added.
        /// </summary>
        private const string Map = "Assets/Data/New HardwareJoystickMap.asset";

        /// <summary>
        /// The page buttons the window draws in its list; the first test visits each one and
        /// expects its heading in the output.
        /// </summary>
        private static readonly string[] Pages = ("Settings|Element Identifiers|Compound Elements|Win Direct Input|Win Raw Input|Win XInput|OSX Native|"
            + "Linux Native|UWP Native|Windows Fallback|UWP Fallback|OSX Fallback|Linux Fallback|Linux FB (pre-config)|Android Fallback|iOS Fallback|"
            + "Windows Phone 8 Fallback|Blackberry Fallback|PS3 Fallback|PS4 Fallback|PSM Fallback|PSVita Fallback|XBox 360 Fallback|XBox One Fallback|"
            + "Wii Fallback|WiiU Fallback|Amazon Fire TV|Razer Forge TV|Ouya|XBox One|PS4|Switch|Internal Driver|Linux (SDL2)|Windows (SDL2)|OSX (SDL2)").Split('|');

        /// <summary>Makes a map in Assets/Data, opens the window on it from its inspector, runs the script and shows the map.</summary>
        private static string Run(string script) {
            // A GUID in the folder name gives every run its own empty project.
            string project = Path.Combine(Path.GetTempPath(), "hjme-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(project, "Assets/Data"));
            // The map is selected before the window is launched so the window opens on it, and
            // show prints the asset after the script has run.
            return EditorStartTests.Run(project, "select Assets/Data\nmenu Assets/Create/Rewired/Hardware Joystick Map\nselect " + Map
                + "\nclick Launch Hardware Joystick Map Editor\ndraw\n" + script + "\nshow " + Map);
        }

        /// <summary>
        /// Opens the Element Identifiers page and adds count entries, with a draw after each click;
        /// entries get ids 0, 1, 2 and so on from the map's counter.
        /// </summary>
        private static string AddEntries(int count) {
            var script = new StringBuilder("click Element Identifiers\ndraw\n");
            for(int i = 0; i < count; i++) script.Append("click Add Entry\ndraw\n");
            return script.ToString();
        }

        /// <summary>
        /// Both the window's error message and the host's indented error lines count as failures.
        /// </summary>
        private static void AssertNoError(string output) {
            Assert.DoesNotContain("An error was encountered", output);
            Assert.DoesNotContain("  error:", output);
        }

        [Fact]
        public void WindowDrawsEveryPageAndFollowsTheSelectedMap() {
            var script = new StringBuilder("type Controller Name = Pad A\ndraw\n" + AddEntries(1));
            // On every page an axis and a button are added, which draws each page's element rows
            // with one entry to choose from.
            foreach(string page in Pages) script.Append("click " + page + "\ndraw\nclick Axes\ndraw\nclick Add Axis\ndraw\nclick Buttons\ndraw\nclick Add Button\ndraw\n");
            // Creating and selecting a second map while the window is open switches the window to
            // that map.
            script.Append("select Assets/Data\nmenu Assets/Create/Rewired/Hardware Joystick Map\nselect Assets/Data/New HardwareJoystickMap 1.asset\ndraw\n");
            script.Append("type Controller Name = Pad B\ndraw\nshow Assets/Data/New HardwareJoystickMap 1.asset");
            string output = Run(script.ToString());
            AssertNoError(output);
            foreach(string page in Pages) Assert.Contains("\n  " + page + ":", output);
            // A new button row shows an empty Element Identifier choice and defaults its source
            // type to Button.
            Assert.Contains("  Button 0\n  [Popup] Element Identifier: \n  [Popup] Source Type: Button", output);
            Assert.Contains("Editing: Pad B", output);
            // The first map keeps its own name after the window moves to the second map.
            Assert.Contains("controllerName = \"Pad A\"", output);
            Assert.Contains("controllerName = \"Pad B\"", output);
        }

        [Fact]
        public void SettingsPageEditsNamesDescriptionHidingAndTemplateGuids() {
            string output = Run(@"
type Controller Name = Pad
type Editor Controller Name = My Pad
type Description = A test pad
type Guid = 0f0e0d0c-0b0a-0908-0706-050403020100
click Hide in Lists
click Add Template Guid
draw
type Guid = 0f0e0d0c-0b0a-0908-0706-050403020100
type Guid = 11111111-2222-3333-4444-555555555555
draw
play on
draw
play off
draw");
            // In play mode the window draws only this notice in place of the editor.
            Assert.Contains("> play on\n> draw\n  == Hardware Joystick Map Editor window\n  [Info] The editor is disabled in Play mode.", output);
            // The heading after play mode uses the Editor Controller Name, not the Controller
            // Name.
            Assert.Contains("> play off\n> draw\n  == Hardware Joystick Map Editor window\n  Editing: My Pad", output);
            Assert.Contains("controllerName = \"Pad\"", output);
            Assert.Contains("editorControllerName = \"My Pad\"", output);
            Assert.Contains("description = \"A test pad\"", output);
            // After a template row is added there are two Guid fields; the first one typed keeps
            // the controller GUID unchanged.
            Assert.Contains("controllerGuid = \"0f0e0d0c-0b0a-0908-0706-050403020100\"", output);
            Assert.Contains("hideInLists = true", output);
            // The second Guid typed lands in the new template row.
            Assert.Contains("templateGuids.Array.data[0] = \"11111111-2222-3333-4444-555555555555\"", output);
        }

        [Fact]
        public void ElementIdentifiersAreAddedRenamedTypedAndDeleted() {
            // Each pair of type and choose lines sets the first entry, then the second; Compound
            // Element Type appears only after a draw, on the entry made a CompoundElement.
            string output = Run(AddEntries(2) + @"
type Name = Trigger
type Name = Pov
choose Element Type = Button
choose Element Type = CompoundElement
draw
choose Compound Element Type = Hat
draw
answer Delete
click Delete Entry
draw");
            // The answer is queued before the click so the delete confirmation is accepted.
            Assert.Contains("[Dialog] Delete Entry: Are you sure you want to delete this Entry?", output);
            // The counter stays at 2 after a delete; it counts ids handed out, not entries held.
            Assert.Contains("elementIdentifierIdCounter = 2", output);
            Assert.Contains("elementIdentifiers.Array.size = 1", output);
            // The first entry, id 0, was deleted, so only id 1 with its name and types remains.
            Assert.Contains("elementIdentifiers.Array.data[0]._id = 1\n    elementIdentifiers.Array.data[0]._name = \"Pov\"\n"
                + "    elementIdentifiers.Array.data[0]._elementType = CompoundElement\n    elementIdentifiers.Array.data[0]._compoundElementType = Hat", output);
        }

        [Fact]
        public void CompoundElementsJoinAxesIntoAnAxis2DAndButtonsIntoAHat() {
            // Five entries get ids 0 to 4: X and Y as axes, Stick and DPad as compound elements,
            // Btn as a button.
            string output = Run(AddEntries(5) + @"
type Name = X
type Name = Y
type Name = Stick
type Name = Btn
type Name = DPad
choose Element Type = Axis
choose Element Type = Axis
choose Element Type = CompoundElement
choose Element Type = Button
choose Element Type = CompoundElement
draw
choose Compound Element Type = Axis2D
choose Compound Element Type = Hat
draw
click Compound Elements
draw
click Add Compound Element
draw
click Add Compound Element
draw
choose Element Identifier = Stick
choose Element Identifier = DPad
draw
choose X Axis = X
choose Y Axis = Y
choose Up = Btn
choose Right = Btn
choose Down = Btn
choose Left = Btn
draw");
            // Two compound elements are added; Stick is Axis2D with two axis slots, DPad is a Hat
            // with four button slots.
            AssertNoError(output);
            // The compound element points at Stick by id 2, and its components hold the axis ids 0
            // and 1, in X then Y order.
            Assert.Contains("compoundElements.Array.data[0].elementIdentifier = 2\n    compoundElements.Array.data[0].type = Axis2D\n"
                + "    compoundElements.Array.data[0].componentElementIdentifiers.Array.size = 2\n"
                + "    compoundElements.Array.data[0].componentElementIdentifiers.Array.data[0] = 0\n"
                + "    compoundElements.Array.data[0].componentElementIdentifiers.Array.data[1] = 1", output);
            Assert.Contains("compoundElements.Array.data[1].elementIdentifier = 4\n    compoundElements.Array.data[1].type = Hat\n"
                + "    compoundElements.Array.data[1].componentElementIdentifiers.Array.size = 4", output);
            // The Left slot, the fourth component, holds Btn's id 3.
            Assert.Contains("compoundElements.Array.data[1].componentElementIdentifiers.Array.data[3] = 3", output);
        }

        /// <summary>The same path on pages of different kinds: two variants added and the first deleted, then the
        /// remaining variant's criteria, an axis with calibration and a button from an axis.</summary>
        [Fact]
        public void PlatformPagesEditVariantsMatchingCriteriaAxesAndButtons() {
            // Each row holds the page button, the serialized field prefix for that page, the
            // criteria script for the page, and the criteria line expected for its remaining
            // variant.
            string[][] pages = {
                new[] { "Win Raw Input", "rawInput", "click Add Guid\ntype Product Guid = 0a1b", "productGUID.Array.data[0] = \"0a1b\"" },
                new[] { "OSX Native", "osx", "click Add Id\ntype Product Id = 1234", "productId.Array.data[0] = 1234" },
                new[] { "Windows Fallback", "fallback_Windows", "click Match Unity Version\ntype Minimum Version = 2019.x", "matchUnityVersion_min = \"2019.x\"" },
                new[] { "Internal Driver", "internalDriver", "click Add VID/PID\ntype Vendor Id = 1118", "vidPid.Array.data[0].vendorId = 1118" },
                new[] { "Linux (SDL2)", "sdl2_Linux", "click Add Product Name\ntype Product Name = Pad", "productName.Array.data[0] = \"Pad\"" },
            };
            var script = new StringBuilder(AddEntries(1));
            foreach(string[] page in pages) {
                // Two variants are added and the first is deleted, so the one left is again shown
                // as Variant 1.
                script.Append("click " + page[0] + "\ndraw\nclick Add Variant\ndraw\nclick Add Variant\ndraw\nclick Variant 1\ndraw\nanswer Delete\nclick Delete Variant 1\ndraw\n");
                script.Append("click Variant 1\ndraw\ntype Description = Pad variant\nclick Use Regex\n" + page[2] + "\ndraw\n");
                // Axis Min is typed after a draw because it appears only once Calibrate Axis is
                // on.
                script.Append("click Axes\ndraw\nclick Add Axis\ndraw\nchoose Source Type = Axis\ndraw\nclick Calibrate Axis\ntype Dead Zone = 0.25\ndraw\ntype Axis Min = -0.5\ndraw\n");
                // The button reads from an axis, and the script ends on the Matching Criteria tab
                // before moving to the next page.
                script.Append("click Buttons\ndraw\nclick Add Button\ndraw\nchoose Source Type = Axis\ndraw\ntype Dead Zone = 0.5\ndraw\nclick Matching Criteria\ndraw\n");
            }
            string output = Run(script.ToString());
            AssertNoError(output);
            Assert.Contains("[Dialog] Delete Variant 1?: Are you sure you want to delete Variant 1?", output);
            foreach(string[] page in pages) {
                string variant = "    " + page[1] + ".variants.Array.data[0].";
                // One variant is left on each page after the delete.
                Assert.Contains("    " + page[1] + ".variants.Array.size = 1", output);
                Assert.Contains(variant + "description = \"Pad variant\"", output);
                Assert.Contains(variant + "matchingCriteria." + page[3], output);
                Assert.Contains(variant + "elements.axes.Array.data[0].sourceType = Axis", output);
                // The dead zone and calibration flag sit next to each other in the printed asset.
                Assert.Contains(variant + "elements.axes.Array.data[0].axisDeadZone = 0.25\n" + variant + "elements.axes.Array.data[0].calibrateAxis = true", output);
                Assert.Contains(variant + "elements.axes.Array.data[0].axisMin = -0.5", output);
                Assert.Contains(variant + "elements.buttons.Array.data[0].axisDeadZone = 0.5", output);
            }
            // Use Regex on the Raw Input page sets the product name regex flag in its criteria.
            Assert.Contains("rawInput.variants.Array.data[0].matchingCriteria.productName_useRegex = true", output);
        }

        [Fact]
        public void LoweringTheRequiredButtonsCountDrawsTheRowsLeft() {
            // Required Buttons goes to 3 and back to 1 in separate frames, so rows are first added
            // and then removed.
            string output = Run(AddEntries(1) + @"
click Windows Fallback
draw
click Buttons
draw
click Add Button
draw
click Multiple Buttons
draw
type Required Buttons = 3
draw
type Required Buttons = 1
draw");
            AssertNoError(output);
            // After the count is lowered only row 0 is drawn, followed straight away by the next
            // toggle.
            Assert.Contains("Required Buttons: 1\n  [Popup] 0: Button0\n  [Toggle] Ignore If Buttons Active: off", output);
            // The stored array shrinks to match the lowered count.
            Assert.Contains("requiredButtons.Array.size = 1", output);
        }

        /// <summary>Ids come from the counter and are never reused; deleting an element identifier leaves the axes,
        /// buttons and compound elements that name it as they are.</summary>
        [Fact]
        public void DeletedElementIdentifierIdsAreNotReusedAndReferencesStay() {
            // Entry 0 is Pov, a compound element, and entry 1 is Fire, a button; a Direct Input
            // button is mapped to Fire, and a compound element takes Pov, the only compound entry.
            string output = Run(AddEntries(2) + @"
type Name = Pov
type Name = Fire
choose Element Type = CompoundElement
choose Element Type = Button
draw
click Win Direct Input
draw
click Buttons
draw
click Add Button
draw
choose Element Identifier = Fire
draw
click Compound Elements
draw
click Add Compound Element
draw
click Element Identifiers
draw
answer Delete
click Delete Entry
draw
answer Delete
click Delete Entry
draw
click Add Entry
draw
click Compound Elements
draw");
            // Two adds and one more after both deletes hand out ids 0, 1 and 2, leaving the
            // counter at 3.
            Assert.Contains("elementIdentifierIdCounter = 3", output);
            // The entry added after both deletes gets id 2, not a reused 0.
            Assert.Contains("elementIdentifiers.Array.size = 1\n    elementIdentifiers.Array.data[0]._id = 2", output);
            // The button still names id 1 though that entry was deleted.
            Assert.Contains("directInput.elements.buttons.Array.data[0].elementIdentifier = 1", output);
            Assert.Contains("compoundElements.Array.data[0].elementIdentifier = 0", output);
            // The new entry is not a compound element, so the Compound Elements page finds none to
            // offer.
            Assert.Contains("There are no Compound Element Identifiers!", output);
        }
    }
}
