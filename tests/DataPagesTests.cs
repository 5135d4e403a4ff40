/*
 * Runs scripts against the Rewired Editor window in a project from EditorStartTests.NewProject and
 * checks the stored data. Open appends a show of the Rewired Input Manager, so each output ends
 * with its serialized values. Shown picks one of those values out by its path under _userData, and
 * After cuts the output from a command's echo onward to check what the window drew at that point.
 * Scripts click list buttons by their "index : name" labels and queue dialog answers before the
 * click that opens the dialog. They expect the names, ids and order that New, Ins, Dup, UP, DN and
 * DEL leave behind.
 */
using System.Text.RegularExpressions;
using Xunit;

namespace Tests {

    /// <summary>
    /// The Rewired Editor window's data pages (actions, categories, input behaviors, layouts, maps, custom controllers)
    /// driven through the window's own buttons and fields, each in its own EditorHost process, read back with `show`.
    /// </summary>
    public class DataPagesTests {

        /// <summary>
        /// Each call starts from a new project, and the closing show prints the manager's fields
        /// for Shown to read.
        /// </summary>
        private static string Open(string script) { return InputEditorTests.Open(EditorStartTests.NewProject(), script + "\nshow Rewired Input Manager"); }

        /// <summary>The value `show` printed for that property path (the last one printed).</summary>
        private static string Shown(string output, string path) {
            // Matches lines indented four spaces that start with "_userData." and the path,
            // escaped so "." and "[0]" stay literal. For example, "
            // _userData.actions.Array.size = 2" gives "2" for "actions.Array.size". The last match
            // wins, so a later show overrides an earlier one. Surrounding quotes are trimmed, and
            // the result is null when nothing matches.
            MatchCollection m = Regex.Matches(output, "    _userData\\." + Regex.Escape(path) + " = (.*)");
            return m.Count == 0 ? null : m[m.Count - 1].Groups[1].Value.Trim('"');
        }

        /// <summary>
        /// Cuts from the last echo of the command; if the command was never echoed, LastIndexOf
        /// gives -1 and Substring throws.
        /// </summary>
        private static string After(string output, string command) { return output.Substring(output.LastIndexOf("> " + command)); }

        // Two actions in the Default category, for the pages that bind actions.
        private const string TwoActions = "click Actions\ndraw\nclick New\ndraw\nclick New\ndraw\n";

        // ---- 1-4: actions, action categories, input behaviors, map categories ----

        [Fact]
        public void ActionsAreAddedEditedInsertedDuplicatedMovedAndDeleted() {
            // Action1 is renamed twice, first to the taken name Action0 and then to Jump. Ins and
            // Dup then add entries, DN moves one, and Action0 is deleted after a confirmed dialog.
            string output = Open(TwoActions + @"
click 1 : Action1
draw
type Name = Action0
draw
type Name = Jump
type Descriptive Name = Jump high
choose Type = Button
click User Assignable
draw
click Ins
draw
click Dup
draw
click DN
draw
click 0 : Action0
draw
answer Delete
click DEL
draw");
            // A rename to a name already in use is shown with a " 2" suffix on the list button.
            Assert.Contains("[Button] 1 : Action0 2", After(output, "type Name = Action0"));
            Assert.Contains("[Dialog] Delete Action: Are you sure you want to delete this Action?", output);
            // New actions keep counting ids up: Ins takes 2 and its duplicate "Action2 2" takes 3.
            // Deleting Action0 leaves the others' ids untouched.
            Assert.Equal(new[] { "Action2 2", "Action2", "Jump" }, new[] { Shown(output, "actions.Array.data[0]._name"), Shown(output, "actions.Array.data[1]._name"), Shown(output, "actions.Array.data[2]._name") });
            Assert.Equal(new[] { "3", "2", "1" }, new[] { Shown(output, "actions.Array.data[0]._id"), Shown(output, "actions.Array.data[1]._id"), Shown(output, "actions.Array.data[2]._id") });
            // Jump kept the Button type and its description, and its User Assignable, clicked
            // once, reads false.
            Assert.Equal(new[] { "Button", "Jump high", "false" }, new[] { Shown(output, "actions.Array.data[2]._type"), Shown(output, "actions.Array.data[2]._descriptiveName"), Shown(output, "actions.Array.data[2]._userAssignable") });
        }

        [Fact]
        public void ActionCategoriesCarryTheirActions() {
            // Category1 (id 1) becomes Moves with tag m and takes Action0. It is duplicated with
            // its action after a Yes, the copy Moves 2 is moved up, and Ins adds Category3 (id 3).
            // Moves is then deleted with two Delete answers queued.
            string output = Open(TwoActions + @"
click Action Categories
draw
click New
draw
click 1 : Category1
draw
type Name = Moves
type Tag = m
click User Assignable
draw
click Actions
draw
choose Category = Moves
draw
click Action Categories
draw
click 1 : Moves
draw
answer Yes
click Dup
draw
click 2 : Moves 2
draw
click UP
draw
click Ins
draw
click 3 : Moves
draw
answer Delete
answer Delete
click DEL
draw");
            // The Yes answers this dialog, which is why the duplicate also copies Moves' one
            // action.
            Assert.Contains("[Dialog] Duplicate Action Category: This Action Category contains 1 Actions. Do you want to copy these Actions to the new Action Category?", output);
            Assert.Contains("[Dialog] Delete Action Category: ** WARNING ** This Action Category contains 1 Actions!", output);
            Assert.Equal(new[] { "Default", "Category3", "Moves 2" }, new[] { Shown(output, "actionCategories.Array.data[0]._name"), Shown(output, "actionCategories.Array.data[1]._name"), Shown(output, "actionCategories.Array.data[2]._name") });
            Assert.Equal(new[] { "2", "m", "false" }, new[] { Shown(output, "actionCategories.Array.data[2]._id"), Shown(output, "actionCategories.Array.data[2]._tag"), Shown(output, "actionCategories.Array.data[2]._userAssignable") });
            // Action0 went with Moves; its copy (a new id and name) stays in Moves 2.
            Assert.Equal("2", Shown(output, "actions.Array.size"));
            // The copied action takes the next free id, 2, and a " 2" suffix; its category id is
            // 2, that of Moves 2.
            Assert.Equal(new[] { "2", "Action0 2", "2" }, new[] { Shown(output, "actions.Array.data[1]._id"), Shown(output, "actions.Array.data[1]._name"), Shown(output, "actions.Array.data[1]._categoryId") });
        }

        [Fact]
        public void InputBehaviorsAreEditedAndADeletedOneLeavesItsActionsTheDefault() {
            // Behavior1 (id 1) becomes Fast with sensitivity 2.5 and its Digital Axis Simulation
            // toggled off. It is duplicated as Fast 2 and moved, Fast 2 is given to the selected
            // action, and Fast 2 is then deleted.
            string output = Open(TwoActions + @"
click Input Behaviors
draw
click New
draw
click 1 : Behavior1
draw
type Name = Fast
type Joystick Axis Sensitivity = 2.5
click Digital Axis Simulation
draw
click Dup
draw
click DN
draw
click Actions
draw
choose Input Behavior = Fast 2
draw
click Input Behaviors
draw
click 1 : Fast 2
draw
answer Delete
click DEL
draw");
            Assert.Contains("[Popup] Input Behavior: Fast 2", output);
            Assert.Equal("Fast", Shown(output, "inputBehaviors.Array.data[1]._name"));
            Assert.Equal("2.5", Shown(output, "inputBehaviors.Array.data[1]._joystickAxisSensitivity"));
            Assert.Equal("false", Shown(output, "inputBehaviors.Array.data[1]._digitalAxisSimulation"));
            Assert.Equal("2", Shown(output, "inputBehaviors.Array.size"));
            // After Fast 2 is deleted, the action that used it reads behavior id 0.
            Assert.Equal("0", Shown(output, "actions.Array.data[0]._behaviorId"));
        }

        [Fact]
        public void MapCategoriesAreEditedWithTheirSpecificConflictCategories() {
            // Category1 (id 1) becomes Menu. Its two toggles are clicked, and two entries are
            // added to its own conflict list, with entry 1 set to Category2. DN moves it after
            // Category2, and its duplicate Menu 2 is deleted.
            string output = Open(@"
click Map Categories
draw
click New
draw
click New
draw
click 1 : Category1
draw
type Name = Menu
click User Assignable
click Check Conflicts With All
draw
click Add Category
draw
click Add Category
draw
choose 1 : Category = Category2
draw
click DN
draw
click Dup
draw
click 3 : Menu 2
draw
answer Delete
click DEL
draw");
            Assert.Equal(new[] { "Default", "Category2", "Menu" }, new[] { Shown(output, "mapCategories.Array.data[0]._name"), Shown(output, "mapCategories.Array.data[1]._name"), Shown(output, "mapCategories.Array.data[2]._name") });
            Assert.Equal("1", Shown(output, "mapCategories.Array.data[2]._id"));
            Assert.Equal("false", Shown(output, "mapCategories.Array.data[2]._userAssignable"));
            Assert.Equal("false", Shown(output, "mapCategories.Array.data[2]._checkConflictsWithAllCategories"));
            // Entry 1 of the specific conflict list was chosen as Category2, whose id is 2.
            Assert.Equal("2", Shown(output, "mapCategories.Array.data[2]._checkConflictsCategoryIds.Array.data[1]"));
        }

        // ---- 5-7: joystick, keyboard, mouse and custom controller layouts ----

        [Theory]
        [InlineData("Joystick Layouts", "joystickLayouts")]
        [InlineData("Keyboard Layouts", "keyboardLayouts")]
        [InlineData("Mouse Layouts", "mouseLayouts")]
        [InlineData("Custom Controller Layouts", "customControllerLayouts")]
        public void LayoutsAreAddedRenamedInsertedDuplicatedMovedAndDeleted(string page, string list) {
            // The same script runs on each of the four layout pages and must give the same names
            // and ids there.
            string output = Open("click " + page + @"
draw
click DEL
click New
draw
click 1 : Layout1
draw
type Name = Pro
type Descriptive Name = Pro layout
draw
click Ins
draw
click DN
draw
click Dup
draw
answer Delete
click DEL
draw");
            // The first DEL, issued before any layout is added, is reported as not taken.
            Assert.Contains("(not taken: click DEL)", output);
            Assert.Contains("[Button] 1 : Pro", output);
            Assert.Equal(new[] { "Default", "Pro", "Layout2 2" }, new[] { Shown(output, list + ".Array.data[0]._name"), Shown(output, list + ".Array.data[1]._name"), Shown(output, list + ".Array.data[2]._name") });
            Assert.Equal("1", Shown(output, list + ".Array.data[1]._id"));
            Assert.Equal("Pro layout", Shown(output, list + ".Array.data[1]._descriptiveName"));
            // Ins gave Layout2 id 2, so its duplicate "Layout2 2" gets 3, while Pro keeps the id 1
            // of the Layout1 it renamed.
            Assert.Equal("3", Shown(output, list + ".Array.data[2]._id"));
        }

        // ---- 8-11: joystick, keyboard, mouse and custom controller maps ----

        [Fact]
        public void JoystickMapsBindTheHardwareMapsElements() {
            // A hardware joystick map with an axis and a button (made in its editor window), listed in the data files (through their inspector).
            string output = Open(@"
select Assets/Rewired/Data
menu Assets/Create/Rewired/Hardware Joystick Map
select Assets/Rewired/Data/New HardwareJoystickMap.asset
click Launch Hardware Joystick Map Editor
draw
type Controller Name = Pad
draw
click Element Identifiers
draw
click Add Entry
draw
click Add Entry
draw
type Name = Stick X
type Name = Fire
choose Element Type = Axis
choose Element Type = Button
draw
select Assets/Rewired/Data/ControllerDataFiles.asset
click Add to Hardware Joystick Maps
draw
choose Hardware Joystick Maps 0 = Assets/Rewired/Data/New HardwareJoystickMap.asset
draw
select Rewired Input Manager
" + TwoActions + @"
click Joystick Maps
draw
click Create Map
draw
click Create Defaults
draw
click Action1
click Invert Axis
draw
click 1 : Fire
draw
choose Axis Contribution = Negative
click Action0
draw
click Dup
draw
click New
draw
click 3 : Undefined
draw
choose Element = Stick X
draw
choose Axis Range = Positive
draw
answer Delete
click DEL
draw");
            // The list button carries Pad, the controller name typed in the hardware map editor.
            Assert.Contains("[Button] 0 : <color=#1e1eff>Pad *</color>", output);
            Assert.Contains("[Button] 3 : Stick X +", After(output, "choose Axis Range = Positive"));
            string maps = "joystickMaps.Array.data[0].actionElementMaps.Array.";
            // Create Defaults makes one entry per element identifier: Stick X (0, Axis) and Fire
            // (1, Button). Dup copies the Fire entry, and the New entry is deleted, leaving three.
            // The axis goes to Action1, inverted; both Fire entries go to Action0 with a negative
            // contribution.
            Assert.Equal("3", Shown(output, maps + "size"));
            Assert.Equal(new[] { "0", "Axis", "1", "true" }, new[] { Shown(output, maps + "data[0]._elementIdentifierId"), Shown(output, maps + "data[0]._elementType"), Shown(output, maps + "data[0]._actionId"), Shown(output, maps + "data[0]._invert") });
            foreach(string i in new[] { "1", "2" })
                Assert.Equal(new[] { "1", "Button", "0", "Negative" }, new[] { Shown(output, maps + "data[" + i + "]._elementIdentifierId"), Shown(output, maps + "data[" + i + "]._elementType"), Shown(output, maps + "data[" + i + "]._actionId"), Shown(output, maps + "data[" + i + "]._axisContribution") });
        }

        [Fact]
        public void KeyboardMapsTakeAPolledKeyAndModifiers() {
            // One entry is bound to Space with Shift and a negative contribution for Action1 and
            // is duplicated. Ins then adds an entry that is set by the D click.
            string output = Open(TwoActions + @"
click Keyboard Maps
draw
click Create Map
draw
click New
draw
click Poll for Key Press
draw
key Space
draw
choose Modifier Key 1 = Shift
choose Axis Contribution = Negative
click Action1
draw
click Dup
draw
click Ins
draw
click D
draw");
            // The prompt is drawn while the key poll waits and is gone once Space arrives.
            Assert.Contains("Press any keyboard key.", After(output, "click Poll for Key Press"));
            Assert.DoesNotContain("Press any keyboard key.", After(output, "key Space"));
            // The trailing "-" after the action name follows the negative contribution.
            Assert.Contains("[Button] 1 : Shift + Space  (Action1 -)", After(output, "click Dup"));
            string maps = "keyboardMaps.Array.data[0].actionElementMaps.Array.";
            // The inserted entry sits at index 0 with key D and no modifier, ahead of the two
            // Space entries.
            Assert.Equal(new[] { "3", "D", "None" }, new[] { Shown(output, maps + "size"), Shown(output, maps + "data[0]._keyboardKeyCode"), Shown(output, maps + "data[0]._modifierKey1") });
            foreach(string i in new[] { "1", "2" })
                Assert.Equal(new[] { "Space", "Shift", "Negative", "1" }, new[] { Shown(output, maps + "data[" + i + "]._keyboardKeyCode"), Shown(output, maps + "data[" + i + "]._modifierKey1"), Shown(output, maps + "data[" + i + "]._axisContribution"), Shown(output, maps + "data[" + i + "]._actionId") });
        }

        [Fact]
        public void MouseMapsInvertAFullAxisAndSetASplitAxisContribution() {
            // The first entry binds Mouse Horizontal to Action1, inverted, with a negative range
            // and contribution. A second entry binds the left button to Action0 and is moved up,
            // and then that selected button entry is deleted.
            string output = Open(TwoActions + @"
click Mouse Maps
draw
click Create Map
draw
click New
draw
choose Element = Mouse Horizontal
draw
click Action1
click Invert Axis
draw
choose Axis Range = Negative
draw
choose Axis Contribution = Negative
draw
click New
draw
click 1 : None
draw
choose Element = Left Mouse Button
draw
click Action0
draw
click UP
draw
answer Delete
click DEL
draw");
            Assert.Contains("[Toggle] Invert Axis: on", After(output, "click Invert Axis"));
            // The first sign shows the negative axis range and the one after the action shows the
            // negative contribution.
            Assert.Contains("[Button] 0 : Mouse Horizontal -  (Action1 -)", After(output, "choose Axis Contribution = Negative"));
            Assert.Contains("[Button] 0 : Left Mouse Button  (Action0 +)", After(output, "click UP"));
            string maps = "mouseMaps.Array.data[0].actionElementMaps.Array.";
            // Only the axis entry remains, since the button entry that UP moved to index 0 was the
            // one deleted.
            Assert.Equal("1", Shown(output, maps + "size"));
            Assert.Equal(new[] { "0", "Axis", "Negative", "true", "Negative", "1" }, new[] { Shown(output, maps + "data[0]._elementIdentifierId"), Shown(output, maps + "data[0]._elementType"),
                Shown(output, maps + "data[0]._axisRange"), Shown(output, maps + "data[0]._invert"), Shown(output, maps + "data[0]._axisContribution"), Shown(output, maps + "data[0]._actionId") });
        }

        [Fact]
        public void CustomControllerMapsBindTheControllersElements() {
            // A custom controller with one axis and one button gets a map. Create Defaults makes
            // one entry per element, those entries are edited, and an extra New entry is deleted.
            string output = Open(TwoActions + @"
click Custom Controllers
draw
click New
draw
click Add new Axis
draw
click Buttons
draw
click Add new Button
draw
click Custom Controller Maps
draw
click Create Map
draw
click Create Defaults
draw
click Action1
click Invert Axis
draw
choose Axis Range = Negative
draw
click 1 : Button 0
draw
choose Axis Contribution = Negative
click Action0
draw
click New
draw
click 2 : Undefined
draw
answer Delete
click DEL
draw");
            Assert.Contains("[Button] 2 : Undefined", After(output, "click New"));
            // Here the range is negative but the contribution is still positive, so the signs
            // differ.
            Assert.Contains("[Button] 0 : Axis 0 -  (Action1 +)", After(output, "choose Axis Range = Negative"));
            string maps = "customControllerMaps.Array.data[0].";
            // The map belongs to controller id 0 and keeps the two default entries once the New
            // one is deleted.
            Assert.Equal(new[] { "0", "2" }, new[] { Shown(output, maps + "_customControllerId"), Shown(output, maps + "actionElementMaps.Array.size") });
            Assert.Equal(new[] { "0", "1", "true", "Negative" }, new[] { Shown(output, maps + "actionElementMaps.Array.data[0]._elementIdentifierId"), Shown(output, maps + "actionElementMaps.Array.data[0]._actionId"),
                Shown(output, maps + "actionElementMaps.Array.data[0]._invert"), Shown(output, maps + "actionElementMaps.Array.data[0]._axisRange") });
            Assert.Equal(new[] { "1", "Button", "0", "Negative" }, new[] { Shown(output, maps + "actionElementMaps.Array.data[1]._elementIdentifierId"), Shown(output, maps + "actionElementMaps.Array.data[1]._elementType"),
                Shown(output, maps + "actionElementMaps.Array.data[1]._actionId"), Shown(output, maps + "actionElementMaps.Array.data[1]._axisContribution") });
        }

        // ---- 12: custom controllers ----

        [Fact]
        public void CustomControllersAndTheirAxesAndButtonsAreEdited() {
            // Two fields are labelled Name (the controller's, then the element's): the second typed value goes to the element.
            string output = Open(@"
click Custom Controllers
draw
click New
draw
type Name = Wheel
click Add new Axis
draw
type Name = Wheel
type Name = Steer
choose Range = Positive
type Min = -0.5
type Dead Zone = 0.1
click Invert
draw
click Duplicate Axis
draw
click Move selected Axis down
draw
answer Delete
click Delete Axis
draw
click Buttons
draw
click Add new Button
draw
type Name = Wheel
type Name = Horn
draw
click Dup
draw
click Ins
draw
click 2 : Wheel 2
draw
click UP
draw
click 0 : Controller2
draw
answer Delete
click DEL
draw");
            // At the end data[0] is "Wheel 2", the duplicated controller, so these checks show
            // that the copy carries the original's axes, buttons and element identifiers.
            string wheel = "customControllers.Array.data[0].";
            Assert.Equal(new[] { "2", "Wheel 2", "Wheel" }, new[] { Shown(output, "customControllers.Array.size"), Shown(output, "customControllers.Array.data[0]._name"), Shown(output, "customControllers.Array.data[1]._name") });
            // One axis remains, "Steer 2", with the range, min, dead zone and invert set on Steer
            // before it was duplicated.
            Assert.Equal(new[] { "1", "Steer 2", "Positive", "-0.5", "0.1", "true" }, new[] { Shown(output, wheel + "_axes.Array.size"), Shown(output, wheel + "_axes.Array.data[0].name"),
                Shown(output, wheel + "_axes.Array.data[0].range"), Shown(output, wheel + "_axes.Array.data[0].min"), Shown(output, wheel + "_axes.Array.data[0].deadZone"), Shown(output, wheel + "_axes.Array.data[0].invert") });
            // Horn refers to element identifier 2, found as the second entry of the element
            // identifier list.
            Assert.Equal(new[] { "Horn", "2", "2", "Horn" }, new[] { Shown(output, wheel + "_buttons.Array.data[0].name"), Shown(output, wheel + "_buttons.Array.data[0].elementIdentifierId"),
                Shown(output, wheel + "_elementIdentifiers.Array.data[1]._id"), Shown(output, wheel + "_elementIdentifiers.Array.data[1]._name") });
        }

        // ---- the rules the pages rest on ----

        [Fact]
        public void DuplicatedActionsLeaveTheBindingsAndDeletedOnesUnbindThem() {
            // Action0 is bound in a keyboard map, then duplicated, and the original is deleted.
            // The map is viewed after each step.
            string output = Open(TwoActions + @"
click Keyboard Maps
draw
click Create Map
draw
click New
draw
click Action0
draw
click Actions
draw
click Dup
draw
click Keyboard Maps
draw
click Actions
draw
answer Delete
click DEL
draw
click Keyboard Maps
draw");
            // After the duplicate, the binding still names Action0.
            Assert.Contains("[Button] 0 : None  (Action0 +)", After(output, "click Dup"));
            Assert.Equal(new[] { "2", "Action0 2" }, new[] { Shown(output, "actions.Array.data[0]._id"), Shown(output, "actions.Array.data[0]._name") });
            // Deleting Action0 leaves its binding with action id -1.
            Assert.Equal("-1", Shown(output, "keyboardMaps.Array.data[0].actionElementMaps.Array.data[0]._actionId"));
        }

        [Fact]
        public void DeletingALayoutWarnsOfItsMapsAndDeletesThem() {
            // Layout1 gets a keyboard map. A first DEL is answered Delete and then Cancel, a show
            // records the state, and a second DEL is answered Delete twice.
            string output = Open(@"
click Keyboard Layouts
draw
click New
draw
click Keyboard Maps
draw
click 1 : Layout1
draw
click Create Map
draw
click Keyboard Layouts
draw
click 1 : Layout1
draw
answer Delete
answer Cancel
click DEL
draw
show Rewired Input Manager
answer Delete
answer Delete
click DEL
draw");
            Assert.Contains("[Dialog] Delete Layout: ** WARNING ** This Layout contains 1 controller maps! These maps will be lost if you delete this Layout!", output);
            // Cutting at the last "answer Delete" echo keeps the middle show as the last one, so
            // the first attempt left both layouts and the map on Layout1 (id 1).
            string kept = output.Substring(0, output.LastIndexOf("> answer Delete"));
            Assert.Equal(new[] { "2", "1", "1" }, new[] { Shown(kept, "keyboardLayouts.Array.size"), Shown(kept, "keyboardMaps.Array.size"), Shown(kept, "keyboardMaps.Array.data[0]._layoutId") });
            // The second attempt removes the layout together with its map.
            Assert.Equal(new[] { "1", "0" }, new[] { Shown(output, "keyboardLayouts.Array.size"), Shown(output, "keyboardMaps.Array.size") });
        }
    }
}
