/*
 * Drives the touch and custom controller inspectors and the property drawers through text scripts
 * of editor commands (add, select, click, choose, type, draw, show, menu, call), then checks the
 * printed output for drawn controls, messages and serialized field paths. Each test builds a
 * script and hands it to Run (a fresh temporary project), to EditorStartTests.Run with a project
 * it prepares, or to BoltUnitsTests.Run. Scripts put a draw between a click or choice and typing
 * into the field it reveals, and a later draw shows the result. Assertions look at the whole
 * output or, through After, at the text from the last run of a command onward. One test also
 * measures drawer heights directly with EditorGUI.GetPropertyHeight.
 */
using System;
using System.IO;
using Rewired.ComponentControls;
using UnityEditor;
using UnityEngine;
using Xunit;

namespace Tests {

    /// <summary>
    /// The inspectors of the touch and custom controller components and the property drawers, as EditorHost joins
    /// them: controls built by the touch-control creation calls run in their own EditorHost process (a fresh scene
    /// and fresh foldout preferences); the user's script (ExampleComponent) runs in-process.
    /// </summary>
    public class ComponentInspectorTests {

        /// <summary>
        /// Builds a unique project folder under the system temp path and creates an empty Assets
        /// directory in it, so no two calls share scene or asset state; the "N" format gives a guid
        /// of 32 hex digits with no hyphens.
        /// </summary>
        private static string Run(string script) {
            string project = Path.Combine(Path.GetTempPath(), "inspectors-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(project, "Assets"));
            return EditorStartTests.Run(project, script);
        }

        /// <summary>The output from the last time the command ran.</summary>
        private static string After(string output, string command) { return output.Substring(output.LastIndexOf("> " + command)); }

        // ---- the component inspectors ----

        [Fact]
        public void CustomControllerFindsItsControllerOrCreatesOneFromTheInputManager() {
            // The first draw happens before any input manager exists, so the popups show None; the
            // input manager is only created from the menu later, after which Find and Create
            // Custom Controller are clicked with Pad selected again.
            string output = Run(@"
add Pad CustomController
select Pad
click Find Using Source Id
click Find In Player
draw
type Source Id = 3
type Player Id = 1
draw
menu Window/Rewired/Create/Input Manager
select Pad
click Find Rewired Input Manager
click Create Custom Controller
draw
show Pad");
            Assert.Contains("[Popup] Custom Controller: None", output);
            Assert.Contains("[Popup] Assign to Player: None", output);
            Assert.Contains("[Button] Edit Custom Controllers", output);
            // The serialized paths show where each inspector edit lands: the two typed ids in
            // _customControllerSelector and the create flag in _createCustomControllerSettings.
            Assert.Contains("_rewiredInputManager = Rewired Input Manager", output);
            Assert.Contains("_customControllerSelector._sourceId = 3", output);
            Assert.Contains("_customControllerSelector._playerId = 1", output);
            Assert.Contains("_createCustomControllerSettings._createCustomController = true", output);
        }

        /// <summary>A user's control of a custom controller, with no inspector of its own.</summary>
        public class LoneControl : CustomControllerControl { public int speed = 3; }

        /// <summary>
        /// Uses BoltUnitsTests.Run, not Run, because LoneControl is declared in this test class and
        /// is added by name.
        /// </summary>
        [Fact]
        public void AUsersControlShowsItsFieldsAndAnErrorWhileItsControllerIsMissing() {
            string output = BoltUnitsTests.Run(@"
add Lone LoneControl
select Lone
draw
add Lone CustomController
select Lone
draw");
            // The error has to appear in the first draw and be gone after the last draw, once a
            // CustomController sits on the same object; Speed: 3 is the field's initializer, drawn
            // with no custom inspector.
            string error = "[Error] CustomController could not be found. You must have a component that implements CustomController on this or a parent GameObject.";
            Assert.Contains(error, output);
            Assert.Contains("Speed: 3", After(output, "draw"));
            Assert.DoesNotContain(error, After(output, "draw"));
        }

        /// <summary>
        /// Prepares its own project instead of calling Run: the prefab and its meta file are
        /// written before the editor starts so the toolbar can offer Touch Joystick Fixed.
        /// </summary>
        [Fact]
        public void TouchControllerAddsChildControlsWhenAsked() {
            string project = Path.Combine(Path.GetTempPath(), "inspectors-" + Guid.NewGuid().ToString("N"));
            EditorStartTests.Write(Path.Combine(project, "Assets/Prefabs/TouchJoystickFixed.prefab"), "StandInAsset: UnityEngine.GameObject\ncomponent: Rewired.ComponentControls.TouchJoystick");
            EditorStartTests.Write(Path.Combine(project, "Assets/Prefabs/TouchJoystickFixed.prefab.meta"), "guid: f68923a9dd2b9cc488a21461e114fa87");
            // Worked example: the creation call makes Touch Controller with a Touch Button child;
            // the toolbar click adds Touch Joystick, the next click a second button named Touch
            // Button (1), and Add Touch Pad adds Touch Pad, giving the four children asserted
            // below.
            string output = EditorStartTests.Run(project, @"
call MenuItems.CreateTouchButton
select Touch Controller
draw
draw
click Touch Joystick Fixed
click Touch Button
click Add Touch Pad
click Use Custom Controller
draw
show Touch Controller");
            Assert.Contains("[Toolbar] Touch Joystick Fixed", output);
            Assert.Contains("(parent: Rewired Touch Control Canvas, children: Touch Button, Touch Joystick, Touch Button (1), Touch Pad)", output);
            // A single click leaves _useCustomController false, so the default was true, and the
            // last draw no longer has the Custom Controller Options section.
            Assert.DoesNotContain("Custom Controller Options", After(output, "draw"));
            Assert.Contains("_useCustomController = false", output);
        }

        [Fact]
        public void TouchControlSectionsWriteTheirFields() {
            // Reselects Touch Controller before each creation call, then edits fields on each of
            // the five controls and shows them all.
            string output = Run(@"
call MenuItems.CreateTouchButton
select Touch Controller
call MenuItems.CreateTouchJoystick
select Touch Controller
call MenuItems.CreateTouchPad
select Touch Controller
call MenuItems.CreateTouchRegion
select Touch Controller
call MenuItems.CreateTiltControl
select Touch Button
choose Button Type = ToggleSwitch
click Follow Touch Position
type Digital Axis Sensitivity = 5
draw
select Touch Joystick
choose Joystick Mode = Digital
click Allow Tap
draw
type Digital Mode Dead Zone = 0.2
type Tap Timeout = 0.5
draw
select Touch Pad
choose Axes To Use = Horizontal
click Allow Press
draw
select Touch Region
click Hide At Runtime
draw
select Tilt Control
choose Allowed Tilt Directions = Forward
draw
show Touch Button
show Touch Joystick
show Touch Pad
show Touch Region
show Tilt Control");
            Assert.Contains("[Toggle] Return On Release: on", output);
            Assert.Contains("Tap Custom Controller Element", output);
            Assert.Contains("Press Start Delay: 0.5", output);
            // Cuts the output from the Touch Pad selection up to the Touch Region selection, so
            // the check sees only Touch Pad's draws, where Axes To Use is Horizontal.
            string pad = After(output, "select Touch Pad");
            Assert.DoesNotContain("Vertical Axis", pad.Substring(0, pad.IndexOf("> select Touch Region")));
            // The slice ends at the first show command, so only the Tilt Control draws after
            // choosing Forward are checked for missing horizontal entries.
            string tilt = After(output, "select Tilt Control");
            Assert.DoesNotContain("Horizontal Tilt Custom Controller Element", tilt.Substring(0, tilt.IndexOf("> show")));
            Assert.DoesNotContain("Invert Horizontal Tilt", tilt.Substring(0, tilt.IndexOf("> show")));
            // The single Hide At Runtime click leaves _hideAtRuntime false, so its default was
            // true.
            foreach(string line in new[] { "_buttonType = ToggleSwitch", "_stayActiveOnSwipeOut = true", "_digitalAxisSensitivity = 5", "_joystickMode = Digital",
                "_digitalModeDeadZone = 0.2", "_tapTimeout = 0.5", "_axesToUse = Horizontal", "_allowPress = true", "_hideAtRuntime = false", "_allowedTiltDirections = Forward" }) {
                Assert.Contains(line, output);
            }
        }

        [Fact]
        public void ControlsWithoutAControllerOrCustomControllerUseHideThatSection() {
            // Lone gets a TouchButton with no TouchController above it, which gives the error; a
            // created button whose controller has Use Custom Controller clicked off is drawn after
            // it.
            string output = Run(@"
add Lone TouchButton
select Lone
draw
call MenuItems.CreateTouchButton
select Touch Controller
click Use Custom Controller
draw
select Touch Button
draw");
            Assert.Contains("[Error] TouchController component could not be found. You must have a TouchController component on this or a parent GameObject.", output);
            // Limits the check to the text between selecting Lone and the creation call, so only
            // the lone button's draw is tested.
            Assert.DoesNotContain("Custom Controller Options", After(output, "select Lone").Substring(0, After(output, "select Lone").IndexOf("> call")));
            Assert.Contains("[Foldout] Button Options: on", After(output, "select Touch Button"));
            Assert.DoesNotContain("Custom Controller Options", After(output, "select Touch Button"));
        }

        [Fact]
        public void TransitionTypesShowTheirSectionsAndAutoGenerateAnimationWritesAController() {
            // The first Auto Generate Animation click has no typed path, so the save prompt
            // reports canceled; "Assets/Button" without an extension is shown later as
            // Assets/Button.controller, while Fill's path is typed with the extension. The label
            // spelling "Contoller" is matched as the inspector prints it.
            string output = Run(@"
call MenuItems.CreateTouchButton
select Touch Button
choose Transition Type = Animation
draw
click Auto Generate Animation
draw
click Auto Generate Animation
type New Animation Contoller = Assets/Button
draw
select Fill
choose Transition Type = Animation
draw
click Auto Generate Animation
type New Animation Contoller = Assets/Fill.controller
draw
select Text
choose Transition Type = SpriteSwap
draw
show Touch Button
show Fill
show Assets/Button.controller");
            Assert.Contains("[Save] New Animation Contoller: Create a new animator for the game object 'Touch Button': (canceled)", output);
            Assert.Contains("== TouchInteractableTransitioner inspector\n  [Object] Script:", output);
            Assert.DoesNotContain("Sync Color Tint With Transition Event: on\n  [Toggle] Sync Color Tint With Transition Event", output);
            // Carriage returns are stripped so the two-line match holds whatever line endings the
            // output uses.
            Assert.Contains("Animator Touch Button:\n    m_Controller = Button", output.Replace("\r", ""));
            Assert.Contains("Animator Fill:\n    m_Controller = Fill", output.Replace("\r", ""));
            // Text has no Image target, so choosing SpriteSwap on it draws this warning.
            Assert.Contains("[Warning] You must have a Image target in order to use a Sprite Swap transition.", output);
            // The generated states and parameters follow AnimationTriggers' order Normal,
            // Highlighted, Pressed, Disabled at indices 0 to 3, so data[3] is Disabled and data[2]
            // is Pressed.
            Assert.Contains("m_ChildStates.Array.data[3].m_Name = \"Disabled\"", output);
            Assert.Contains("m_AnyStateTransitions.Array.data[2].m_Conditions.Array.data[0].m_ConditionEvent = \"Pressed\"", output);
            Assert.Contains("m_AnimatorParameters.Array.data[1].m_Type = Trigger", output);
        }

        [Fact]
        public void TouchButtonTakesATouchRegionAndStoresItsOptions() {
            string output = Run(@"
call MenuItems.CreateTouchButton
select Touch Controller
call MenuItems.CreateTouchRegion
select Touch Button
choose Touch Region = Touch Region
draw
click Use Touch Region Only
draw
show Touch Button");
            Assert.Contains("[Object] Touch Region: Touch Region", output);
            Assert.Contains("[Toggle] Use Touch Region Only: on", output);
            // The object field picked by choose and the toggle clicked once are both checked in
            // the drawn text and in the stored fields.
            Assert.Contains("_touchRegion = Touch Region", output);
            Assert.Contains("_useTouchRegionOnly = true", output);
        }

        [Fact]
        public void RenamedTriggerGoesIntoTheGeneratedAnimator() {
            string output = Run(@"
call MenuItems.CreateTouchButton
select Touch Button
choose Transition Type = Animation
draw
type Pressed Trigger = Push
click Auto Generate Animation
type New Animation Contoller = Assets/Button
draw
show Assets/Button.controller");
            // Pressed sits at index 2 in the default trigger order, so the renamed trigger Push
            // takes index 2 among both the parameters and the child states.
            Assert.Contains("Pressed Trigger: Push", output);
            Assert.Contains("m_AnimatorParameters.Array.data[2].m_Name = \"Push\"", output);
            Assert.Contains("m_ChildStates.Array.data[2].m_Name = \"Push\"", output);
        }

        [Fact]
        public void JoystickIndicatorsWriteTheirFields() {
            // Both indicators share one object. Each toggle is clicked once, and _fadeWithAngle
            // and _preserveSpriteAspectRatio end false, so both start true; after the two fade
            // clicks the last draw has no Fade Range.
            string output = BoltUnitsTests.Run(@"
add Indicators TouchJoystickAngleIndicator
add Indicators TouchJoystickRadialIndicator
select Indicators
click Target Angle From Rotation
click Preserve Sprite Aspect Ratio
draw
type Target Angle = 45
type Aspect Ratio X = 2
click Fade With Value
click Fade With Angle
draw
show Indicators");
            Assert.DoesNotContain("Fade Range", After(output, "draw"));
            foreach(string line in new[] { "_targetAngle = 45", "_fadeWithAngle = false", "_preserveSpriteAspectRatio = false", "_aspectRatioX = 2" }) Assert.Contains(line, output);
        }

        // ---- the property drawers ----

        [Fact]
        public void ActionIdPopupStoresTheChosenConstant() {
            // The first draw shows None; after the choice the popup shows the constant's name
            // while the field stores its integer value, 2.
            string output = BoltUnitsTests.Run(@"
add ActionExample ExampleComponent
select ActionExample
draw
choose Action = Menu/Open Menu
draw
show ActionExample");
            Assert.Contains("[Popup] Action: None", output);
            Assert.Contains("[Popup] Action: Menu/Open Menu", output);
            Assert.Contains("action = 2", output);
        }

        [Fact]
        public void PlayerIdPopupStoresTheChosenConstant() {
            string output = BoltUnitsTests.Run(@"
add PlayerExample ExampleComponent
select PlayerExample
choose Player = System
draw
show PlayerExample");
            // The popup shows System while the field holds 9999999.
            Assert.Contains("[Popup] Player: System", output);
            Assert.Contains("player = 9999999", output);
        }

        [Fact]
        public void IdDrawersShowAWrongUseFromTheirFirstDraw() {
            // Action Name and Owner errors are drawn from the first draw on; the Owner error still
            // shows after the last draw, and choosing Player 1 stores 0.
            string output = BoltUnitsTests.Run(@"
add WrongIds ExampleComponent
select WrongIds
draw
choose Player = Player 1
draw
show WrongIds");
            Assert.Contains("Action Name: Property must be an integer.", output);
            Assert.Contains("Owner: No constants found in EditorHost.ExampleConsts.", After(output, "draw"));
            Assert.Contains("player = 0", output);
        }

        [Fact]
        public void AxisCalibrationShowsTheFieldsOfItsChoicesAndItsHeightFollowsTheFoldout() {
            // Sets the calibration foldout preference to open before the run so the drawer starts
            // expanded.
            EditorPrefs.SetBool("Rewired.Editor.AxisCalibrationPropertyDrawer.Show", true);
            string output = BoltUnitsTests.Run(@"
add Calibrated TouchButton
select Calibrated
click Advanced
draw
choose Sensitivity Type = Curve
click Apply Range Calibration
draw
show Calibrated");
            string last = After(output, "draw");
            Assert.Contains("[Foldout] Sensitivity Curve: off", last);
            Assert.DoesNotContain("Sensitivity: 1", last);
            Assert.Contains("Calibrated Max: 1", last);
            Assert.Contains("_axis._calibration._sensitivityType = Curve", output);
            Assert.Contains("_axis._calibration._applyRangeCalibration = true", output);
            // Reads the same component in-process to measure the drawer: 180 is ten lines of 18
            // while open, and after clicking the Calibration foldout closed the height falls to
            // the single 18-unit line.
            SerializedProperty calibration = new SerializedObject(StandIn.FindInScene("Calibrated").GetComponent<TouchButton>()).FindProperty("_axis._calibration");
            float open = EditorGUI.GetPropertyHeight(calibration);
            BoltUnitsTests.Run("select Calibrated\nclick Calibration\ndraw");
            Assert.Equal(18f, EditorGUI.GetPropertyHeight(calibration));
            Assert.Equal(18f * 10, open);
        }

        [Fact]
        public void CustomControllerSelectorShowsTheFieldOfEachFindMethod() {
            // With Source Id and Tag chosen as find methods, both fields are drawn and Player Id
            // never is.
            string output = BoltUnitsTests.Run(@"
add SelectorExample ExampleComponent
select SelectorExample
click Find Using Source Id
click Find Using Tag
draw
type Source Id = 4
type Tag = Pad
draw
show SelectorExample");
            Assert.DoesNotContain("Player Id", output);
            foreach(string line in new[] { "Source Id: 4", "Tag: Pad", "controller._sourceId = 4", "controller._tag = \"Pad\"" }) Assert.Contains(line, output);
        }

        [Fact]
        public void ElementSelectorShowsTheFieldOfTheChosenSelectorType() {
            // Choosing ElementName swaps the Id field (default -1) for Name; with Element Type
            // Button, the last draw has no Invert toggle.
            string output = Run(@"
call MenuItems.CreateTouchButton
select Touch Button
choose Find Element By = ElementName
draw
type Name = Fire
choose Element Type = Button
draw
show Touch Button");
            string last = After(output, "draw");
            Assert.Contains("Name: Fire", last);
            Assert.DoesNotContain("Id: -1", last);
            Assert.DoesNotContain("[Toggle] Invert: ", last);
            Assert.Contains("_targetCustomControllerElement._target._element._elementName = \"Fire\"", output);
            Assert.Contains("_targetCustomControllerElement._target._element._elementType = Button", output);
        }

        [Fact]
        public void TargetSetShowsOneTargetOrSplitPositiveAndNegativeTargets() {
            // The first draw shows one Target foldout; after Split Value the last draw replaces it
            // with Positive Target and Negative Target.
            string output = BoltUnitsTests.Run(@"
add TargetExample ExampleComponent
select TargetExample
draw
click Split Value
draw
show TargetExample");
            Assert.Contains("[Foldout] Target: off", output);
            Assert.DoesNotContain("[Foldout] Target: off", After(output, "draw"));
            Assert.Contains("[Foldout] Positive Target: off", output);
            Assert.Contains("[Foldout] Negative Target: off", output);
            Assert.Contains("target._splitValue = true", output);
        }
    }
}
