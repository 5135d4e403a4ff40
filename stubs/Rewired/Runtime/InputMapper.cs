// Replacement of the input system's core runtime (not the real library): the input mapper, which
// waits for a controller element and maps it to a player's action. Members marked "stand-in only"
// play the game's calls for EditorHost.
using System;

namespace Rewired {

    public sealed class InputMapper {

        private static readonly InputMapper _default = new InputMapper();

        private Player player;
        private int actionId;
        private float timeLeft;

        public static InputMapper Default { get { return _default; } }

        public bool isRunning { get; private set; }

        public event Action<InputMappedEventData> InputMappedEvent;
        public event Action<ErrorEventData> ErrorEvent;
        public event Action<CanceledEventData> CanceledEvent;
        public event Action<TimedOutEventData> TimedOutEvent;
        public event Action<StartedEventData> StartedEvent;
        public event Action<StoppedEventData> StoppedEvent;
        public event Action<ConflictFoundEventData> ConflictFoundEvent;

        /// <summary>Stand-in only: starts listening for an element to map to the player's action, for at most timeout seconds.</summary>
        public void Start(Player player, string actionName, float timeout) {
            if(isRunning) Stop();
            string error = !ReInput.isReady ? "The input system is not ready."
                : player == null ? "No player was given."
                : player.GetActionId(actionName) < 0 ? "No action named " + actionName + "."
                : null;
            if(error != null) {
                if(ErrorEvent != null) ErrorEvent(new ErrorEventData(error));
                return;
            }
            this.player = player;
            actionId = player.GetActionId(actionName);
            timeLeft = timeout;
            isRunning = true;
            if(StartedEvent != null) StartedEvent(new StartedEventData());
        }

        /// <summary>Stand-in only.</summary>
        public void Stop() {
            if(!isRunning) return;
            isRunning = false;
            player = null;
            if(StoppedEvent != null) StoppedEvent(new StoppedEventData());
        }

        /// <summary>Stand-in only: the user cancels the mapping.</summary>
        public void Cancel() {
            if(!isRunning) return;
            if(CanceledEvent != null) CanceledEvent(new CanceledEventData());
            Stop();
        }

        /// <summary>
        /// Stand-in only: the user activates an element of a controller while the mapper listens. An element
        /// already mapped to another action of the player is a conflict: nothing is mapped and the mapper
        /// keeps listening.
        /// </summary>
        public void MapInput(Controller controller, string elementName) {
            if(!isRunning || controller == null) return;
            string key = controller.id + ":" + elementName;
            int mappedActionId;
            if(player.mappedElements.TryGetValue(key, out mappedActionId) && mappedActionId != actionId) {
                if(ConflictFoundEvent != null) ConflictFoundEvent(new ConflictFoundEventData(player.GetActionName(mappedActionId), elementName));
                return;
            }
            player.mappedElements[key] = actionId;
            if(InputMappedEvent != null) InputMappedEvent(new InputMappedEventData(player.GetActionName(actionId), controller.name, elementName));
            Stop();
        }

        internal void Update(float deltaTime) {
            if(!isRunning) return;
            timeLeft -= deltaTime;
            if(timeLeft > 0f) return;
            if(TimedOutEvent != null) TimedOutEvent(new TimedOutEventData());
            Stop();
        }

        internal void Reset() {
            isRunning = false;
            player = null;
        }

        public sealed class InputMappedEventData {
            internal InputMappedEventData(string actionName, string controllerName, string elementName) {
                this.actionName = actionName;
                this.controllerName = controllerName;
                this.elementName = elementName;
            }
            public string actionName { get; private set; }
            public string controllerName { get; private set; }
            public string elementName { get; private set; }
        }

        public sealed class ErrorEventData {
            internal ErrorEventData(string message) { this.message = message; }
            public string message { get; private set; }
        }

        public sealed class CanceledEventData {}

        public sealed class TimedOutEventData {}

        public sealed class StartedEventData {}

        public sealed class StoppedEventData {}

        public sealed class ConflictFoundEventData {
            internal ConflictFoundEventData(string conflictingActionName, string elementName) {
                this.conflictingActionName = conflictingActionName;
                this.elementName = elementName;
            }
            public string conflictingActionName { get; private set; }
            public string elementName { get; private set; }
        }
    }
}
