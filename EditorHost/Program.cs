// The start: a console program that plays the host's part for the editor extension and the Bolt
// units. It loads their assemblies and runs a script, one command a line (see README.md).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Bolt;
using Rewired;
using UnityEditor;
using UnityEngine;

namespace EditorHost {

    /// <summary>
    /// Checks for the two arguments, then runs the whole script through one Host and returns its
    /// exit code: 0 when every command worked, 1 when any failed, and 2 on bad usage.
    /// </summary>
    public static class Program {

        public static int Main(string[] args) {
            if(args.Length < 2) {
                Console.Error.WriteLine("usage: EditorHost <unity-project-folder> <script-file or ->");
                return 2;
            }
            // A script argument of "-" reads the commands from standard input, so they can be
            // piped in.
            using(TextReader script = args[1] == "-" ? Console.In : File.OpenText(args[1])) {
                return new Host(args[0], Console.Out).Run(script);
            }
        }
    }

    /// <summary>
    /// Holds the state that lasts across a script's commands: the units that are listening with
    /// their graph stacks, the number given to each graph stack, the inspectors of the current
    /// selection and the keys that wait for the next drawn frame.
    /// </summary>
    public sealed class Host {

        /// <summary>
        /// Each assembly is found from a type it contains, so units and editor classes can then be
        /// looked up by simple name through reflection.
        /// </summary>
        private static readonly Assembly unitsAssembly = typeof(Rewired.Integration.Bolt.Units.GlobalEvent).Assembly;

        private static readonly Assembly editorAssembly = typeof(Rewired.Editor.EnumBitMaskPropertyDrawer).Assembly;
        /// <summary>
        /// Static, so the editor assembly's load hooks run at most once per process even when
        /// several Hosts are made; later Hosts only move to their project folder.
        /// </summary>
        private static bool loaded;

        private readonly TextWriter output;
        /// <summary>
        /// One entry per unit and graph stack pair, so a unit that listens on two graphs appears
        /// twice, with different stacks.
        /// </summary>
        private readonly List<KeyValuePair<Unit, GraphStack>> units = new List<KeyValuePair<Unit, GraphStack>>();
        /// <summary>
        /// The number given to each graph stack, printed as "(graph n)" when a unit starts
        /// listening or fires; new units get 1.
        /// </summary>
        private readonly Dictionary<GraphStack, int> graphs = new Dictionary<GraphStack, int>();
        private readonly List<UnityEditor.Editor> inspectors = new List<UnityEditor.Editor>();
        /// <summary>
        /// Filled by the key command and emptied one key per frame by Frame, so a key reaches only
        /// the first window or inspector drawn after it.
        /// </summary>
        private readonly Queue<KeyCode> keys = new Queue<KeyCode>();

        /// <summary>Opens the Unity project folder and loads the editor assembly, running its load hooks once.</summary>
        public Host(string projectFolder, TextWriter output) {
            this.output = output;
            Application.projectFolder = projectFolder;
            Directory.CreateDirectory(projectFolder);
            // The folder is created if missing and made the working directory, so relative asset
            // paths resolve inside the project.
            Directory.SetCurrentDirectory(Application.projectFolder);
            if(loaded) return;
            loaded = true;
            EditorApplication.RunLoadHooks(editorAssembly);
        }

        /// <summary>Runs each command of the script, one editor step (EditorApplication.update) before each but those
        /// that queue input (which so reaches what comes next); at the end, as when the editor quits, every unit stops listening and the assets are saved.</summary>
        public int Run(TextReader script) {
            int failures = 0;
            string line;
            while((line = script.ReadLine()) != null) {
                line = line.Trim();
                // Blank lines and lines starting with # are skipped before the echo, so they cause
                // no editor step.
                if(line.Length == 0 || line.StartsWith("#")) continue;
                output.WriteLine("> " + line);
                try {
                    // Runs of spaces count as one separator, and the blank-line check above
                    // guarantees at least one word.
                    string[] words = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                    if(!new[] { "click", "type", "choose", "answer", "key" }.Contains(words[0])) EditorApplication.Step();
                    Execute(words);
                } catch(Exception e) {
                    failures++;
                    output.WriteLine("  error: " + (e is TargetInvocationException ? e.InnerException : e).Message);
                }
                // Notices gathered while the command ran are printed after it, whether it failed
                // or not.
                foreach(var notice in StandInInput.TakeNotices()) output.WriteLine("  " + notice);
            }
            // Each unit and graph stack still listening is stopped before the assets are saved.
            foreach(var u in units.ToArray()) StopListening(u.Key, u.Value);
            units.Clear();
            AssetDatabase.SaveAssets();
            // Any failed command makes the whole run return 1.
            return failures == 0 ? 0 : 1;
        }

        private void Execute(string[] words) {
            switch(words[0]) {
                case "unit": CreateUnit(words); break;
                case "stop":
                    // "stop Name" stops every listening unit of that type on every graph, and
                    // "stop Name graph=n" stops it only on graph n. The matches are copied first
                    // because the list is changed inside the loop.
                    foreach(var u in units.Where(u => u.Key.GetType().Name == words[1] && (words.Length < 3 || words[2] == "graph=" + graphs[u.Value])).ToArray()) {
                        StopListening(u.Key, u.Value);
                        units.Remove(u);
                    }
                    break;
                case "device": Device(words); break;
                // The menu path may contain spaces, so it is the rest of the line; an item that is
                // not found is printed, not counted as a failure.
                case "menu": if(!EditorApplication.ExecuteMenuItem(Rest(words, 1))) output.WriteLine("  no menu item " + Rest(words, 1)); break;
                case "call": Call(words[1]); break;
                // the editor's Play button; the editor loop runs on as the mode changes
                case "play": EditorApplication.isPlaying = words[1] == "on"; EditorApplication.Step(); break;
                // The name must match a BuildTarget member exactly, because this Enum.Parse
                // overload is case sensitive; otherwise the command fails.
                case "target": EditorUserBuildSettings.SwitchActiveBuildTarget(EditorUserBuildSettings.selectedBuildTargetGroup, (BuildTarget)Enum.Parse(typeof(BuildTarget), words[1])); break;
                // Takes the form "build <target> <path...>": no scenes are passed, and the output
                // path is every word after the target.
                case "build": BuildPipeline.BuildPlayer(new string[0], Rest(words, 2), (BuildTarget)Enum.Parse(typeof(BuildTarget), words[1]), BuildOptions.None); break;
                case "add": AddComponent(words[1], words[2]); break;
                case "select": Select(Rest(words, 1)); break;
                case "click": StandInInput.Click(Rest(words, 1)); break;
                // In "type label = value", the text after = goes to the control labelled with the
                // text before it; Assignment splits the same line for both calls.
                case "type": StandInInput.Type(Assignment(words)[0], Assignment(words)[1]); break;
                case "choose": StandInInput.Choose(Assignment(words)[0], Assignment(words)[1]); break;
                case "answer": StandInInput.Answer(Rest(words, 1)); break;
                // The name is parsed as a KeyboardKeyCode and converted through its number, so it
                // becomes the KeyCode with the same value; the key waits for the next draw.
                case "key": keys.Enqueue((KeyCode)(int)(KeyboardKeyCode)Enum.Parse(typeof(KeyboardKeyCode), words[1])); break;
                case "draw": Draw(); break;
                case "show": Show(Find(Rest(words, 1))); break;
                default: throw new ArgumentException("unknown command " + words[0]);
            }
        }

        /// <summary>
        /// Joins the words from index from onward with single spaces, so runs of spaces in the
        /// script collapse to one; an index past the end gives an empty string.
        /// </summary>
        private static string Rest(string[] words, int from) { return string.Join(" ", words.Skip(from)); }

        /// <summary>"label = value" after the command word, trimmed.</summary>
        private static string[] Assignment(string[] words) { return Rest(words, 1).Split(new[] { '=' }, 2).Select(p => p.Trim()).ToArray(); }

        // ---- the Unity Editor: selection, inspectors, drawing ----

        private static UnityEngine.Object Find(string pathOrName) {
            UnityEngine.Object obj = StandInObjects.Find(pathOrName, null);
            // A failed lookup becomes an ArgumentException that names the object, and Run prints
            // it as the command's error.
            if(obj == null) throw new ArgumentException("no asset or scene object " + pathOrName);
            return obj;
        }

        /// <summary>Calls a static method of an editor class (Class.Method) as other code would, with a MenuCommand on the selected object.</summary>
        private static void Call(string classAndMethod) {
            string[] parts = classAndMethod.Split('.');
            // The class is matched by simple name only, and the first match wins; the method must
            // be public and static and take the one MenuCommand argument.
            Type type = editorAssembly.GetTypes().First(t => t.Name == parts[0]);
            // The MenuCommand carries the current selection, so a select command normally comes
            // first.
            StandInTypes.Invoke(type.GetMethod(parts[1], BindingFlags.Static | BindingFlags.Public), null, new object[] { new MenuCommand(Selection.activeObject) });
        }

        /// <summary>Adds a component (by class name, from the loaded assemblies) to the scene object of that name, made if missing.</summary>
        private void AddComponent(string objectName, string typeName) {
            // Searches every loaded type, not only the editor assembly, so a user script such as
            // ExampleComponent is found; only Component types count.
            Type type = StandInTypes.All().FirstOrDefault(t => t.Name == typeName && typeof(Component).IsAssignableFrom(t));
            if(type == null) throw new ArgumentException("no component " + typeName);
            // An existing object with that name is reused, so repeated add commands stack
            // components on one object.
            GameObject gameObject = StandIn.FindInScene(objectName) ?? new GameObject(objectName);
            gameObject.AddComponent(type);
        }

        /// <summary>Selects the object (open windows hear of it) and opens its inspector: one editor per component of a GameObject.</summary>
        private void Select(string pathOrName) {
            UnityEngine.Object obj = Find(pathOrName);
            Selection.activeObject = obj;
            // Windows are told of the change before the inspectors are rebuilt; the loop walks a
            // copy so that the window list can change while a window handles the message.
            foreach(var window in EditorWindow.openWindows.ToArray()) StandIn.SendMessage(window, "OnSelectionChange");
            // Each select replaces the previous selection's inspectors, so draw only shows the
            // current selection.
            inspectors.Clear();
            var gameObject = obj as GameObject;
            // Transforms get no inspector; an asset or a single component gets one inspector of
            // its own.
            IEnumerable<UnityEngine.Object> targets = gameObject != null ? gameObject.GetComponents<Component>().Where(c => !(c is Transform)).Cast<UnityEngine.Object>() : new[] { obj };
            foreach(var target in targets) inspectors.Add(UnityEditor.Editor.CreateEditor(target));
        }

        /// <summary>
        /// The events of a frame to every open window and inspector: Layout; when input is
        /// queued, the input event (a MouseDown at the clicked control, as drawn in the Layout) and
        /// Layout again; a queued key (a KeyDown away from the mouse, to the first frame only) and Layout again;
        /// then Repaint, whose screen lines are printed.
        /// </summary>
        private void Draw() {
            foreach(var window in EditorWindow.openWindows.ToArray()) {
                output.WriteLine("  == " + window.title + " window");
                Frame(() => StandIn.SendMessage(window, "OnGUI"));
            }
            foreach(var inspector in inspectors) {
                output.WriteLine("  == " + inspector.target.GetType().Name + " inspector");
                Frame(inspector.OnInspectorGUI);
            }
            // Inputs that no control took during any of the frames are listed once and then
            // cleared, so they do not carry over into the next draw.
            foreach(var unused in StandInInput.Unused) output.WriteLine("  (not taken: " + unused + ")");
            StandInInput.ClearUnused();
        }

        internal void Frame(Action onGUI) {
            Pass(new Event { type = EventType.Layout }, onGUI);
            if(StandInInput.HasPending) {
                Rect? target = StandInInput.ClickTarget;
                // The mouse goes to the centre of the target control; for example, a rect at x 10,
                // y 20, 100 wide and 18 high gives (60, 29). With no target, the mouse is placed
                // far off screen so that no control takes the click.
                var mouse = target.HasValue ? new Vector2(target.Value.x + target.Value.width / 2f, target.Value.y + target.Value.height / 2f) : new Vector2(-10000f, -10000f);
                // InputPass is reset in finally, so an exception thrown by OnGUI does not leave
                // later passes flagged as input passes.
                StandInInput.InputPass = true;
                try {
                    Pass(new Event { type = EventType.MouseDown, mousePosition = mouse }, onGUI);
                } finally {
                    StandInInput.InputPass = false;
                }
                // Layout runs again because handling the input can change what is drawn, and the
                // following pass needs a matching layout.
                Pass(new Event { type = EventType.Layout }, onGUI);
            }
            if(keys.Count > 0) {
                // The mouse is placed far off screen so that the key event cannot also count as a
                // click on a control.
                Pass(new Event { type = EventType.KeyDown, keyCode = keys.Dequeue(), mousePosition = new Vector2(-10000f, -10000f) }, onGUI);
                Pass(new Event { type = EventType.Layout }, onGUI);
            }
            Pass(new Event { type = EventType.Repaint }, onGUI);
            // The screen lines are printed after Repaint, the last pass of the frame.
            foreach(var line in StandInInput.Screen) output.WriteLine("  " + line);
        }

        private void Pass(Event e, Action onGUI) {
            // Every pass sets the current event and resets the layout groups, the GUI groups and
            // GUI.changed, so state left by the previous event does not leak into this one.
            Event.current = e;
            GUILayoutUtility.BeginPass();
            GUILayout.ClearGroups();
            GUI.ClearGroups();
            GUI.changed = false;
            StandInInput.BeginPass();
            try {
                onGUI();
                // An unbalanced layout group is printed rather than thrown, so the remaining
                // passes and windows still draw.
                if(GUILayout.OpenGroups != 0) output.WriteLine("  error: " + GUILayout.OpenGroups + " layout groups left open");
            } finally {
                // EndPass runs even when OnGUI throws; the exception then travels up to Run, which
                // reports it.
                StandInInput.EndPass();
            }
        }

        /// <summary>Prints the object's serialized properties, one line a value, through SerializedObject.</summary>
        private void Show(UnityEngine.Object obj) {
            var gameObject = obj as GameObject;
            if(gameObject != null) {
                Transform parent = gameObject.transform.parent;
                output.WriteLine("  GameObject " + gameObject.name + " (parent: " + (parent != null ? parent.gameObject.name : "none") + ", children: "
                    + string.Join(", ", gameObject.transform.Cast<Transform>().Select(c => c.gameObject.name)) + ")");
                // A GameObject prints a header line and then each of its non-Transform components,
                // each through the serialized-property path below.
                foreach(var component in gameObject.GetComponents<Component>().Where(c => !(c is Transform))) Show(component);
                return;
            }
            output.WriteLine("  " + obj.GetType().Name + " " + obj.name + ":");
            SerializedProperty property = new SerializedObject(obj).GetIterator();
            string value = null;
            // Next(true) enters a property's children. After a property whose value was printed,
            // Next(false) skips its children, so a Vector3 prints once as a whole and not again as
            // x, y and z; properties that Value cannot print are entered so that their fields are
            // reached.
            for(bool more = property.Next(true); more; more = property.Next(value == null)) {
                value = Value(property);
                if(value != null) output.WriteLine("    " + property.propertyPath + " = " + value);
            }
        }

        private static string Value(SerializedProperty p) {
            switch(p.propertyType) {
                case SerializedPropertyType.Integer:
                case SerializedPropertyType.ArraySize:
                case SerializedPropertyType.LayerMask:
                // A Character property reads intValue, so a char prints as its code number, not as
                // the letter.
                case SerializedPropertyType.Character: return p.intValue.ToString();
                case SerializedPropertyType.Boolean: return p.boolValue ? "true" : "false";
                // The invariant culture keeps the decimal separator a point, whatever the
                // machine's locale.
                case SerializedPropertyType.Float: return p.floatValue.ToString(System.Globalization.CultureInfo.InvariantCulture);
                case SerializedPropertyType.String: return "\"" + p.stringValue + "\"";
                // An index outside enumNames falls back to printing the stored integer.
                case SerializedPropertyType.Enum: return p.enumValueIndex >= 0 && p.enumValueIndex < p.enumNames.Length ? p.enumNames[p.enumValueIndex] : p.intValue.ToString();
                case SerializedPropertyType.ObjectReference: return p.objectReferenceValue != null ? p.objectReferenceValue.name : "None";
                case SerializedPropertyType.Color: return p.colorValue.ToString();
                case SerializedPropertyType.Vector2: return p.vector2Value.ToString();
                case SerializedPropertyType.Vector3: return p.vector3Value.ToString();
                // Null means the value is not printed and its children are visited instead.
                default: return null;
            }
        }

        // ---- Bolt: units ----

        private void CreateUnit(string[] words) {
            // Only concrete Unit types from the units assembly are matched, by simple name, and
            // the first match wins.
            Type type = unitsAssembly.GetTypes().FirstOrDefault(t => t.Name == words[1] && typeof(Unit).IsAssignableFrom(t) && !t.IsAbstract);
            if(type == null) throw new ArgumentException("no unit " + words[1]);
            // "unit Name graph=n" makes no new unit: it adds a graph stack to an existing one, and
            // no other options are read in that form.
            if(words.Length == 3 && words[2].StartsWith("graph=")) {
                // the last unit of that type (one macro) also listens on another graph stack
                Unit existing = units.Last(u => u.Key.GetType() == type).Key;
                // The number after "graph=" is only a label for the new stack; the dictionary is
                // keyed by stack, so two stacks may share a number.
                Listen(existing, int.Parse(words[2].Substring(6)));
                return;
            }
            var unit = (Unit)Activator.CreateInstance(type);
            var portValues = new List<string[]>();
            // Each "name=value" option sets a public writable property of the unit when it has
            // one; every other option is kept and set on an input port of the same key after
            // Define.
            foreach(var option in words.Skip(2).Select(w => w.Split(new[] { '=' }, 2))) {
                PropertyInfo property = type.GetProperty(option[0]);
                if(property != null && property.CanWrite && property.GetSetMethod() != null) property.SetValue(unit, Parse(option[1], property.PropertyType));
                else portValues.Add(option);
            }
            // Define runs after the properties are set because it builds the ports from the unit's
            // current options, and the port options need those ports to exist.
            unit.Define();
            foreach(var option in portValues) {
                ValueInput port = unit.valueInputs.FirstOrDefault(p => p.key == option[0]);
                if(port == null) throw new ArgumentException(words[1] + " has no option or input " + option[0]);
                // The port's declared type decides how the text is parsed; an option that names
                // neither a property nor a port has already failed above.
                port.SetDefaultValue(Parse(option[1], port.type));
            }
            var recorder = new Recorder(unit, output, graphs);
            recorder.Define();
            ControlOutput trigger = unit.controlOutputs.First(p => p.key == "trigger");
            // Every Trigger of the unit then runs the recorder, which prints a "fired" line; a
            // unit with no "trigger" output makes First throw.
            trigger.ConnectTo(recorder.enter);
            Listen(unit, 1);
        }

        private void Listen(Unit unit, int graph) {
            // Each Listen call makes a fresh GraphStack, so one unit keeps separate element data
            // for each graph it listens on.
            var stack = new GraphStack();
            graphs[stack] = graph;
            // The GraphStack parameter type selects the EventUnit overload of StartListening, not
            // GlobalEvent's parameterless one; the line below prints the input values as the
            // options left them.
            unit.GetType().GetMethod("StartListening", new[] { typeof(GraphStack) }).Invoke(unit, new object[] { stack });
            units.Add(new KeyValuePair<Unit, GraphStack>(unit, stack));
            output.WriteLine("  listening: " + unit.GetType().Name + OnGraph(graph) + " ("
                + string.Join(", ", unit.valueInputs.Select(p => p.key + " = " + Format(p.GetValue()))) + ")");
        }

        /// <summary>" (graph n)" for a graph stack other than the first.</summary>
        private static string OnGraph(int graph) { return graph != 1 ? " (graph " + graph + ")" : ""; }

        private static void StopListening(Unit unit, GraphStack stack) {
            // As in Listen, the GraphStack parameter type selects the per-graph overload; for a
            // GlobalEvent, leaving the last graph ends its own listening.
            unit.GetType().GetMethod("StopListening", new[] { typeof(GraphStack) }).Invoke(unit, new object[] { stack });
        }

        /// <summary>
        /// Converts option text to the target type: a player by id through the runtime, an
        /// InputMapper only for "Default" (any other text gives null), enums case-insensitively,
        /// and everything else through Convert with the invariant culture, so "0.5" becomes 0.5f
        /// for a float.
        /// </summary>
        private static object Parse(string text, Type type) {
            if(type == typeof(string)) return text;
            if(type == typeof(Player)) return ReInput.players.GetPlayer(int.Parse(text));
            if(type == typeof(InputMapper)) return text == "Default" ? InputMapper.Default : null;
            if(type.IsEnum) return Enum.Parse(type, text, true);
            return Convert.ChangeType(text, type, System.Globalization.CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Prints a value for the log: null, players by name, controllers by type and name, and
        /// primitives, enums and strings as text; any other object becomes {name: value, ...} over
        /// its public instance fields and then its properties, each formatted the same way in turn.
        /// </summary>
        internal static string Format(object value) {
            if(value == null) return "null";
            if(value is Player) return "Player " + ((Player)value).name;
            if(value is Controller) return ((Controller)value).type + " " + ((Controller)value).name;
            Type type = value.GetType();
            if(type.IsPrimitive || type.IsEnum || value is string) return Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture);
            var members = type.GetFields(BindingFlags.Public | BindingFlags.Instance).Select(f => f.Name + ": " + Format(f.GetValue(value)))
                .Concat(type.GetProperties(BindingFlags.Public | BindingFlags.Instance).Select(p => p.Name + ": " + Format(p.GetValue(value))));
            return "{" + string.Join(", ", members) + "}";
        }

        /// <summary>The unit connected to an event unit's trigger: prints which unit fired (on which graph, when not the first) and its outputs.</summary>
        private sealed class Recorder : Unit {
            private readonly Unit source;
            private readonly TextWriter output;
            private readonly Dictionary<GraphStack, int> graphs;

            public Recorder(Unit source, TextWriter output, Dictionary<GraphStack, int> graphs) {
                this.source = source;
                this.output = output;
                this.graphs = graphs;
            }

            public ControlInput enter { get; private set; }

            protected override void Definition() {
                // Outputs are read through the flow, so the values the event assigned in this flow
                // are the ones printed; the flow's graph stack gives the graph number.
                enter = ControlInput("enter", flow => output.WriteLine("  fired " + source.GetType().Name
                    + OnGraph(graphs[flow.reference.stack]) + ": "
                    + string.Join(", ", source.valueOutputs.Select(p => p.key + " = " + Format(flow.GetValue(p))))));
            }
        }

        // ---- the game and the devices, through the core runtime ----

        private void Device(string[] words) {
            // Ids are parsed only when a case calls these lookups, so each subcommand reads just
            // its own word positions.
            Func<int, Controller> controller = i => ReInput.controllers.GetController(int.Parse(words[i]));
            Func<int, Player> player = i => ReInput.players.GetPlayer(int.Parse(words[i]));
            switch(words[1]) {
                // "device init" takes two comma-separated lists, each a single word with no
                // spaces.
                case "init": ReInput.Initialize(words[2].Split(','), words[3].Split(',')); break;
                case "connect":
                    Joystick joystick = ReInput.ConnectJoystick(string.Join(" ", words.Skip(2)));
                    // A null joystick is printed as not ready instead of failing the command.
                    output.WriteLine("  joystick id " + (joystick != null ? joystick.id.ToString() : "none: not ready"));
                    break;
                case "disconnect": ReInput.DisconnectController(controller(2)); break;
                case "assign": player(3).controllers.AddController(controller(2)); break;
                case "unassign": player(3).controllers.RemoveController(controller(2)); break;
                // Takes the form "set <player> <action> <value> [controller]"; without a
                // controller id, null is passed.
                case "set": player(2).SetActionValue(words[3], float.Parse(words[4], System.Globalization.CultureInfo.InvariantCulture), words.Length > 5 ? controller(5) : null); break;
                case "update":
                    // Takes the form "update [seconds] [loop]", defaulting to the Update loop and
                    // 0.0166 seconds; the loop name is case-insensitive, but seconds must be given
                    // for a loop to be named.
                    ReInput.UpdateInput(words.Length > 3 ? (UpdateLoopType)Enum.Parse(typeof(UpdateLoopType), words[3], true) : UpdateLoopType.Update,
                        words.Length > 2 ? float.Parse(words[2], System.Globalization.CultureInfo.InvariantCulture) : 0.0166f);
                    break;
                case "mapper":
                    switch(words[2]) {
                        // Takes the form "mapper start <player> <action> [timeout]", with a
                        // timeout of 5 seconds when none is given.
                        case "start": InputMapper.Default.Start(player(3), words[4], words.Length > 5 ? float.Parse(words[5], System.Globalization.CultureInfo.InvariantCulture) : 5f); break;
                        case "stop": InputMapper.Default.Stop(); break;
                        case "cancel": InputMapper.Default.Cancel(); break;
                        case "map": InputMapper.Default.MapInput(controller(3), words[4]); break;
                        default: throw new ArgumentException("unknown mapper command " + words[2]);
                    }
                    break;
                case "recompile": ReInput.EditorRecompile(); break;
                case "shutdown": ReInput.ShutDown(); break;
                default: throw new ArgumentException("unknown device command " + words[1]);
            }
        }
    }
}
