/*
 * Runs Bolt event units through EditorHost scripts and checks which of them fired. In each script,
 * `device` lines set up players, actions and controllers and then play input, `unit` lines start a
 * unit listening with its ports and options, and `stop` lines end that listening. Run executes the
 * script on a new Host and returns the printed text, where each firing is a "fired <unit>" line
 * that the asserts search or Count tallies. The assembly attribute turns off parallel test runs
 * for every test class in this assembly.
 */
using System.IO;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests {

    /// <summary>The Bolt units as EditorHost joins them: define, listen, play the device, read what fired.</summary>
    public class BoltUnitsTests {

        /// <summary>
        /// Creates a Host on the working folder that writes into an in-memory writer, passes it the
        /// whole script as one reader and returns all that was written. ControllerDataFilesTests
        /// calls it too, so a change here affects both.
        /// </summary>
        internal static string Run(string script) {
            var output = new StringWriter();
            new EditorHost.Host(".", output).Run(new StringReader(script));
            return output.ToString();
        }

        /// <summary>
        /// Counts non-overlapping occurrences by how much the text shrinks once every occurrence is
        /// removed. For "a fired b fired" and "fired" that is (15 - 5) / 5 = 2. part must not be
        /// empty, as its length is the divisor.
        /// </summary>
        private static int Count(string text, string part) {
            return (text.Length - text.Replace(part, "").Length) / part.Length;
        }

        [Fact]
        public void InputEventFiresForTheActionByNameOrId() {
            // Jump and Move are listed in that order, so Jump is action 0 and Move is action 1.
            // The first unit picks Jump for P0 by name; the second picks action id 1 for P1 and
            // waits for a negative press.
            string output = Run(@"
device init P0,P1 Jump,Move
unit Player_InputEvent_Unified playerId=0 actionName=Jump param_eventType=ButtonJustPressed
unit Player_InputEvent_Unified option_useActionId=true playerId=1 actionId=1 param_eventType=NegativeButtonPressed
device set 0 Jump 1
device set 0 Move -1
device set 1 Move -0.5
device update
device update");
            Assert.Contains("fired Player_InputEvent_Unified: output = {playerId: 0, actionId: 0, actionName: Jump, eventType: ButtonJustPressed, updateLoop: Update, value: 1}", output);
            // Move stays at -0.5 across both updates, so NegativeButtonPressed fires on each: two
            // lines. P0's Move at -1 matches that unit's action, but the unit listens to player 1
            // only.
            Assert.Equal(2, Count(output, "playerId: 1, actionId: 1, actionName: Move, eventType: NegativeButtonPressed"));
            Assert.DoesNotContain("playerId: 0, actionId: 1", output);
        }

        [Fact]
        public void InputEventWithoutActionListensToEveryAction() {
            // Neither unit names an action (the second passes actionId=-1), so both react to Fire,
            // the only action that changes; Jump is never set.
            string output = Run(@"
device init P0 Jump,Fire
unit Player_InputEvent_Unified playerId=0 param_eventType=ButtonJustPressed
unit Player_InputEvent_Unified option_useActionId=true playerId=0 actionId=-1 param_eventType=ButtonJustReleased
device set 0 Fire 1
device update
device set 0 Fire 0
device update");
            Assert.Contains("actionName: Fire, eventType: ButtonJustPressed", output);
            Assert.Contains("actionName: Fire, eventType: ButtonJustReleased", output);
            Assert.DoesNotContain("actionName: Jump", output);
        }

        [Fact]
        public void PressedForTimeUsesTimeAndExpireInPorts() {
            // The last sample is held for 0.9, which equals time + expireIn exactly, so the
            // window's upper end is open.
            string output = Run(@"
device init P0 Jump
unit Player_InputEvent_Unified playerId=0 actionName=Jump param_eventType=ButtonPressedForTime time=0.5 expireIn=0.4
device set 0 Jump 1
device update 0.1
device update 0.3
device update 0.3
device update 0.3");
            // held 0, 0.3, 0.6, 0.9: only 0.6 lies in [time, time + expireIn)
            Assert.Equal(1, Count(output, "fired Player_InputEvent_Unified"));
        }

        [Fact]
        public void DoublePressUsesTheSpeedPort() {
            // The two presses are one update apart from a release, so they come 0.2 apart. {0} is
            // swapped in with Replace, not string formatting.
            string script = @"
device init P0 Jump
unit Player_InputEvent_Unified playerId=0 actionName=Jump param_eventType=ButtonJustDoublePressed speed={0}
device set 0 Jump 1
device update 0.1
device set 0 Jump 0
device update 0.1
device set 0 Jump 1
device update 0.1";
            // A speed of 0.5 covers the 0.2 gap and the double press fires; 0.1 does not cover it,
            // so nothing fires at all.
            Assert.Contains("eventType: ButtonJustDoublePressed", Run(script.Replace("{0}", "0.5")));
            Assert.DoesNotContain("fired", Run(script.Replace("{0}", "0.1")));
        }

        [Fact]
        public void ControllerAddedAndRemovedFireForTheGivenPlayer() {
            // Both units listen to P0 only. The first assign gives the Pad to P1 and must not
            // fire; the second gives it to P0, and the unassign takes it back from P0.
            string output = Run(@"
device init P0,P1 Jump
unit Player_ControllerAddedEvent input_player=0
unit Player_ControllerRemovedEvent input_player=0
device connect Pad
device assign 0 1
device assign 0 0
device unassign 0 0");
            Assert.Equal(1, Count(output, "fired Player_ControllerAddedEvent: output = {player: Player P0, controller: Joystick Pad, assigned: True}"));
            Assert.Contains("fired Player_ControllerRemovedEvent: output = {player: Player P0, controller: Joystick Pad, assigned: False}", output);
        }

        [Fact]
        public void LastActiveControllerChangedFiresOnAnotherController() {
            // Pad A and Pad B are controllers 0 and 1. The last argument of `device set` names the
            // controller behind the input, so P0 first acts on A, updates twice, and then acts on
            // B.
            string output = Run(@"
device init P0 Jump
unit Player_PlayerHelper_LastActiveControllerChangedEvent_Unified playerId=0
unit ReInput_ControllerHelper_LastActiveControllerChangedEvent_Unified
unit ReInput_ControllerHelper_LastActiveControllerChangedEvent_Unified option_useControllerType=true param_controllerType=Keyboard
device connect Pad A
device connect Pad B
device set 0 Jump 1 0
device update
device update
device set 0 Jump 1 1
device update");
            Assert.Contains("fired Player_PlayerHelper_LastActiveControllerChangedEvent_Unified: output_player = Player P0, output_controller = Joystick Pad A", output);
            Assert.Contains("fired Player_PlayerHelper_LastActiveControllerChangedEvent_Unified: output_player = Player P0, output_controller = Joystick Pad B", output);
            // Both ReInput units print the same name. Two lines mean the unfiltered unit fired for
            // A and for B, and the repeated update on A added nothing. The Keyboard-filtered unit
            // never fired, since only joysticks were used.
            Assert.Equal(2, Count(output, "fired ReInput_ControllerHelper_LastActiveControllerChangedEvent_Unified"));
        }

        [Fact]
        public void ControllerConnectionEventsFireWithTheStatus() {
            // Connecting gives the Pad controller id 0, which the disconnect then names; the
            // pre-disconnect line must come before the disconnected one.
            string output = Run(@"
device init P0 Jump
unit ReInput_ControllerConnectedEvent
unit ReInput_ControllerPreDisconnectEvent
unit ReInput_ControllerDisconnectedEvent
device connect Pad
device disconnect 0");
            Assert.Contains("fired ReInput_ControllerConnectedEvent: output = {controllerName: Pad, controllerId: 0, controllerType: Joystick}", output);
            Assert.True(output.IndexOf("fired ReInput_ControllerPreDisconnectEvent") < output.IndexOf("fired ReInput_ControllerDisconnectedEvent"));
        }

        [Fact]
        public void LifeCycleEventsFire() {
            // Each command fires its own units once: update fires the input source unit, recompile
            // fires the editor unit, and shutdown fires both shutdown units.
            string output = Run(@"
device init P0 Jump
unit ReInput_InputSourceUpdateEvent
unit ReInput_EditorRecompileEvent
unit ReInput_PreShutDownEvent
unit ReInput_ShutDownEvent
device update
device recompile
device shutdown");
            foreach(string unit in new[] { "InputSourceUpdate", "EditorRecompile", "PreShutDown", "ShutDown" })
                Assert.Equal(1, Count(output, "fired ReInput_" + unit + "Event"));
        }

        [Fact]
        public void InputMapperEventsFireWithTheirData() {
            // All seven mapper units listen to the mapper named Default, one line each, ahead of
            // the rest of the script.
            string units = "";
            foreach(string e in new[] { "Started", "Stopped", "InputMapped", "ConflictFound", "Error", "Canceled", "TimedOut" })
                units += "unit InputMapper_" + e + "Event input_inputMapper=Default\n";
            // Four sessions follow. Jump is mapped to Button0. Fire is tried on Button0, which
            // Jump already holds, and is then cancelled. Fire is started with a trailing 1 and
            // left past that by the 1.5 update. Nope fails with only an error.
            string output = Run("device init P0 Jump,Fire\n" + units + @"
device connect Pad
device mapper start 0 Jump
device mapper map 0 Button0
device mapper start 0 Fire
device mapper map 0 Button0
device mapper cancel
device mapper start 0 Fire 1
device update 1.5
device mapper start 0 Nope");
            // Three starts and three stops: Nope never starts, and the conflict alone does not end
            // the second session.
            Assert.Equal(3, Count(output, "fired InputMapper_StartedEvent"));
            Assert.Equal(3, Count(output, "fired InputMapper_StoppedEvent"));
            Assert.Contains("fired InputMapper_InputMappedEvent: output = {actionName: Jump, controllerName: Pad, elementName: Button0}", output);
            Assert.Contains("fired InputMapper_ConflictFoundEvent: output = {conflictingActionName: Jump, elementName: Button0}", output);
            Assert.Contains("fired InputMapper_CanceledEvent", output);
            Assert.Contains("fired InputMapper_TimedOutEvent", output);
            Assert.Contains("fired InputMapper_ErrorEvent: output = {message: No action named Nope.}", output);
        }

        [Fact]
        public void NothingFiresWithoutPlayerMapperOrReadyRuntime() {
            // Three units must stay silent while init, connect, assign, update and a mapper start
            // all follow: a unit started after shutdown, one whose player id has no player, and a
            // mapper unit with no input_inputMapper.
            string output = Run(@"
device shutdown
unit Player_InputEvent_Unified playerId=0 actionName=Jump param_eventType=Update
unit Player_ControllerAddedEvent input_player=0
device init P0 Jump
unit Player_InputEvent_Unified playerId=5 param_eventType=Update
unit InputMapper_StartedEvent
device connect Pad
device assign 0 0
device update
device mapper start 0 Jump");
            Assert.DoesNotContain("fired", output);
        }

        [Fact]
        public void GlobalEventFiresOnEachListeningGraph() {
            // One unit listens in the default graph and one in graph 2. Graph 2 lines carry a
            // "(graph 2)" suffix, so the first count matches only the default graph.
            string output = Run(@"
device init P0 Jump
unit ReInput_ControllerConnectedEvent
unit ReInput_ControllerConnectedEvent graph=2
device connect Pad A
stop ReInput_ControllerConnectedEvent graph=1
device connect Pad B
stop ReInput_ControllerConnectedEvent graph=2
device connect Pad C");
            Assert.Equal(1, Count(output, "fired ReInput_ControllerConnectedEvent: output = {controllerName: Pad A"));
            Assert.Equal(1, Count(output, "fired ReInput_ControllerConnectedEvent (graph 2): output = {controllerName: Pad A"));
            Assert.Equal(1, Count(output, "fired ReInput_ControllerConnectedEvent (graph 2): output = {controllerName: Pad B"));
            // Pad A fires in both graphs, Pad B only in graph 2, and Pad C in none: three lines.
            Assert.Equal(3, Count(output, "fired"));
        }

        [Fact]
        public void UnitsStopFiringAfterStopListening() {
            // Every unit is stopped before any event it could react to happens.
            string output = Run(@"
device init P0 Jump
unit Player_InputEvent_Unified playerId=0 param_eventType=Update
unit ReInput_ControllerConnectedEvent
unit Player_ControllerAddedEvent input_player=0
unit InputMapper_StartedEvent input_inputMapper=Default
stop Player_InputEvent_Unified
stop ReInput_ControllerConnectedEvent
stop Player_ControllerAddedEvent
stop InputMapper_StartedEvent
device connect Pad
device assign 0 0
device update
device mapper start 0 Jump");
            Assert.DoesNotContain("fired", output);
        }
    }
}
