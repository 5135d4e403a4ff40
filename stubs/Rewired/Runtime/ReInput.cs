// Replacement of the input system's core runtime (not the real library): the static entry point with
// its players, controllers and events. Members marked "stand-in only" play the game and the devices
// for EditorHost; nothing in the project calls them.
using System;
using System.Collections.Generic;

namespace Rewired {

    public static class ReInput {

        private static readonly PlayerHelper _players = new PlayerHelper();
        private static readonly ControllerHelper _controllers = new ControllerHelper();
        private static int nextControllerId;

        public static bool isReady { get; private set; }
        public static string programVersion { get { return "1.1.2.0"; } }
        public static PlayerHelper players { get { return _players; } }
        public static ControllerHelper controllers { get { return _controllers; } }

        internal static float time { get; private set; }

        public static event Action<ControllerStatusChangedEventArgs> ControllerConnectedEvent;
        public static event Action<ControllerStatusChangedEventArgs> ControllerPreDisconnectEvent;
        public static event Action<ControllerStatusChangedEventArgs> ControllerDisconnectedEvent;
        public static event Action InputSourceUpdateEvent;
        public static event Action EditorRecompileEvent;
        public static event Action PreShutDownEvent;
        public static event Action ShutDownEvent;

        /// <summary>Stand-in only: starts the runtime with these players, each with these actions (ids by position).</summary>
        public static void Initialize(IList<string> playerNames, IList<string> actionNames) {
            _players.list.Clear();
            _controllers.Reset();
            InputMapper.Default.Reset();
            nextControllerId = 0;
            time = 0f;
            for(int i = 0; i < playerNames.Count; i++) _players.list.Add(new Player(i, playerNames[i], actionNames));
            isReady = true;
        }

        /// <summary>Stand-in only: a joystick is plugged in.</summary>
        public static Joystick ConnectJoystick(string name) {
            if(!isReady) return null;
            var joystick = new Joystick(nextControllerId++, name);
            _controllers.list.Add(joystick);
            if(ControllerConnectedEvent != null) ControllerConnectedEvent(new ControllerStatusChangedEventArgs(joystick));
            return joystick;
        }

        /// <summary>Stand-in only: a controller is unplugged; it leaves every player first.</summary>
        public static void DisconnectController(Controller controller) {
            if(!isReady || !_controllers.list.Contains(controller)) return;
            var args = new ControllerStatusChangedEventArgs(controller);
            if(ControllerPreDisconnectEvent != null) ControllerPreDisconnectEvent(args);
            foreach(var player in _players.list) player.controllers.RemoveController(controller);
            _controllers.list.Remove(controller);
            if(ControllerDisconnectedEvent != null) ControllerDisconnectedEvent(args);
        }

        /// <summary>
        /// Stand-in only: one input update of the given loop, deltaTime seconds after the last one.
        /// Input sources update first, then the last active controllers, then each player's action events.
        /// </summary>
        public static void UpdateInput(UpdateLoopType updateLoop, float deltaTime) {
            if(!isReady) return;
            time += deltaTime;
            if(InputSourceUpdateEvent != null) InputSourceUpdateEvent();
            foreach(var player in _players.list) {
                Controller active = player.TakeActiveController();
                if(active == null) continue;
                player.controllers.SetLastActiveController(active);
                _controllers.SetLastActiveController(active);
            }
            foreach(var player in _players.list) player.UpdateActions(updateLoop, time);
            if(updateLoop == UpdateLoopType.Update) InputMapper.Default.Update(deltaTime);
        }

        /// <summary>Stand-in only: the editor recompiled scripts while playing.</summary>
        public static void EditorRecompile() {
            if(isReady && EditorRecompileEvent != null) EditorRecompileEvent();
        }

        /// <summary>Stand-in only: the runtime shuts down.</summary>
        public static void ShutDown() {
            if(!isReady) return;
            if(PreShutDownEvent != null) PreShutDownEvent();
            isReady = false;
            _players.list.Clear();
            _controllers.Reset();
            if(ShutDownEvent != null) ShutDownEvent();
        }

        public sealed class PlayerHelper {
            internal readonly List<Player> list = new List<Player>();

            public Player GetPlayer(int playerId) {
                return playerId >= 0 && playerId < list.Count ? list[playerId] : null;
            }
        }

        public sealed class ControllerHelper {
            internal readonly List<Controller> list = new List<Controller>();
            private readonly LastActiveControllerDelegates<ActiveControllerChangedDelegate> delegates = new LastActiveControllerDelegates<ActiveControllerChangedDelegate>();
            private Controller lastActiveController;

            public void AddLastActiveControllerChangedDelegate(ActiveControllerChangedDelegate d, ControllerType controllerType) {
                delegates.Add(d, controllerType);
            }

            public void AddLastActiveControllerChangedDelegate(ActiveControllerChangedDelegate d) {
                delegates.Add(d, null);
            }

            public void RemoveLastActiveControllerChangedDelegate(ActiveControllerChangedDelegate d) {
                delegates.Remove(d);
            }

            /// <summary>Stand-in only: the controller in the player's hands by id.</summary>
            public Controller GetController(int controllerId) {
                return list.Find(c => c.id == controllerId);
            }

            internal void SetLastActiveController(Controller controller) {
                if(controller == lastActiveController) return;
                lastActiveController = controller;
                foreach(var d in delegates.For(controller)) d(controller);
            }

            internal void Reset() {
                list.Clear();
                lastActiveController = null;
            }
        }
    }

    /// <summary>Last-active-controller delegates, each with an optional controller type filter, matched by value on removal.</summary>
    internal sealed class LastActiveControllerDelegates<TDelegate> where TDelegate : class {
        private readonly List<KeyValuePair<TDelegate, ControllerType?>> entries = new List<KeyValuePair<TDelegate, ControllerType?>>();

        public void Add(TDelegate d, ControllerType? controllerType) {
            if(d != null) entries.Add(new KeyValuePair<TDelegate, ControllerType?>(d, controllerType));
        }

        public void Remove(TDelegate d) {
            entries.RemoveAll(e => e.Key.Equals(d));
        }

        public List<TDelegate> For(Controller controller) {
            return entries.FindAll(e => e.Value == null || e.Value == controller.type).ConvertAll(e => e.Key);
        }
    }
}
