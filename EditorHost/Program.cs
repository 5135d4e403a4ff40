// The start: a console program that plays the host's part for the editor extension and the Bolt
// units. It loads their assemblies and runs a script, one command a line (see README.md).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Bolt;
using Rewired;

namespace EditorHost {

    public static class Program {

        public static int Main(string[] args) {
            if(args.Length < 2) {
                Console.Error.WriteLine("usage: EditorHost <unity-project-folder> <script-file or ->");
                return 2;
            }
            using(TextReader script = args[1] == "-" ? Console.In : File.OpenText(args[1])) {
                return new Host(args[0], Console.Out).Run(script);
            }
        }
    }

    public sealed class Host {

        private static readonly Assembly unitsAssembly = typeof(Rewired.Integration.Bolt.Units.GlobalEvent).Assembly;

        private readonly TextWriter output;
        private readonly List<KeyValuePair<Unit, GraphStack>> units = new List<KeyValuePair<Unit, GraphStack>>();

        public Host(string projectFolder, TextWriter output) {
            this.projectFolder = projectFolder;
            this.output = output;
        }

        public string projectFolder { get; private set; }

        /// <summary>Runs each command of the script; at the end every unit stops listening, as when the graph is disabled.</summary>
        public int Run(TextReader script) {
            int failures = 0;
            string line;
            while((line = script.ReadLine()) != null) {
                line = line.Trim();
                if(line.Length == 0 || line.StartsWith("#")) continue;
                output.WriteLine("> " + line);
                try {
                    Execute(line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries));
                } catch(Exception e) {
                    failures++;
                    output.WriteLine("  error: " + (e is TargetInvocationException ? e.InnerException : e).Message);
                }
            }
            foreach(var u in units.ToArray()) StopListening(u.Key, u.Value);
            units.Clear();
            return failures == 0 ? 0 : 1;
        }

        private void Execute(string[] words) {
            switch(words[0]) {
                case "unit": CreateUnit(words); break;
                case "stop":
                    foreach(var u in units.Where(u => u.Key.GetType().Name == words[1]).ToArray()) {
                        StopListening(u.Key, u.Value);
                        units.Remove(u);
                    }
                    break;
                case "device": Device(words); break;
                default: throw new ArgumentException("unknown command " + words[0]);
            }
        }

        // ---- Bolt: units ----

        private void CreateUnit(string[] words) {
            Type type = unitsAssembly.GetTypes().FirstOrDefault(t => t.Name == words[1] && typeof(Unit).IsAssignableFrom(t) && !t.IsAbstract);
            if(type == null) throw new ArgumentException("no unit " + words[1]);
            var unit = (Unit)Activator.CreateInstance(type);
            var portValues = new List<string[]>();
            foreach(var option in words.Skip(2).Select(w => w.Split(new[] { '=' }, 2))) {
                PropertyInfo property = type.GetProperty(option[0]);
                if(property != null && property.CanWrite && property.GetSetMethod() != null) property.SetValue(unit, Parse(option[1], property.PropertyType));
                else portValues.Add(option);
            }
            unit.Define();
            foreach(var option in portValues) {
                ValueInput port = unit.valueInputs.FirstOrDefault(p => p.key == option[0]);
                if(port == null) throw new ArgumentException(words[1] + " has no option or input " + option[0]);
                port.SetDefaultValue(Parse(option[1], port.type));
            }
            var recorder = new Recorder(unit, output);
            recorder.Define();
            ControlOutput trigger = unit.controlOutputs.First(p => p.key == "trigger");
            trigger.ConnectTo(recorder.enter);
            var stack = new GraphStack();
            type.GetMethod("StartListening", new[] { typeof(GraphStack) }).Invoke(unit, new object[] { stack });
            units.Add(new KeyValuePair<Unit, GraphStack>(unit, stack));
            output.WriteLine("  listening: " + type.Name + " (" + string.Join(", ", unit.valueInputs.Select(p => p.key + " = " + Format(p.GetValue()))) + ")");
        }

        private static void StopListening(Unit unit, GraphStack stack) {
            unit.GetType().GetMethod("StopListening", new[] { typeof(GraphStack) }).Invoke(unit, new object[] { stack });
        }

        private static object Parse(string text, Type type) {
            if(type == typeof(string)) return text;
            if(type == typeof(Player)) return ReInput.players.GetPlayer(int.Parse(text));
            if(type == typeof(InputMapper)) return text == "Default" ? InputMapper.Default : null;
            if(type.IsEnum) return Enum.Parse(type, text, true);
            return Convert.ChangeType(text, type, System.Globalization.CultureInfo.InvariantCulture);
        }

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

        /// <summary>The unit connected to an event unit's trigger: prints which unit fired and its outputs.</summary>
        private sealed class Recorder : Unit {
            private readonly Unit source;
            private readonly TextWriter output;

            public Recorder(Unit source, TextWriter output) {
                this.source = source;
                this.output = output;
            }

            public ControlInput enter { get; private set; }

            protected override void Definition() {
                enter = ControlInput("enter", flow => output.WriteLine("  fired " + source.GetType().Name + ": "
                    + string.Join(", ", source.valueOutputs.Select(p => p.key + " = " + Format(flow.GetValue(p))))));
            }
        }

        // ---- the game and the devices, through the core runtime ----

        private void Device(string[] words) {
            Func<int, Controller> controller = i => ReInput.controllers.GetController(int.Parse(words[i]));
            Func<int, Player> player = i => ReInput.players.GetPlayer(int.Parse(words[i]));
            switch(words[1]) {
                case "init": ReInput.Initialize(words[2].Split(','), words[3].Split(',')); break;
                case "connect":
                    Joystick joystick = ReInput.ConnectJoystick(string.Join(" ", words.Skip(2)));
                    output.WriteLine("  joystick id " + (joystick != null ? joystick.id.ToString() : "none: not ready"));
                    break;
                case "disconnect": ReInput.DisconnectController(controller(2)); break;
                case "assign": player(3).controllers.AddController(controller(2)); break;
                case "unassign": player(3).controllers.RemoveController(controller(2)); break;
                case "set": player(2).SetActionValue(words[3], float.Parse(words[4], System.Globalization.CultureInfo.InvariantCulture), words.Length > 5 ? controller(5) : null); break;
                case "update":
                    ReInput.UpdateInput(words.Length > 3 ? (UpdateLoopType)Enum.Parse(typeof(UpdateLoopType), words[3], true) : UpdateLoopType.Update,
                        words.Length > 2 ? float.Parse(words[2], System.Globalization.CultureInfo.InvariantCulture) : 0.0166f);
                    break;
                case "mapper":
                    switch(words[2]) {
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
