// A user's script, as the example of the property drawers' jobs: fields with the bitmask, range, action id and
// player id attributes (and a wrong use of the last three) and fields of the custom controller data types, drawn in
// its inspector (add it with "add <object> ExampleComponent"); ExampleConsts is the kind of class the Rewired
// Editor's Tools page exports.
using Rewired;
using Rewired.ComponentControls.Data;
using Rewired.Utils.Attributes;
using UnityEngine;

namespace EditorHost {

    public enum ExampleFlags { None = 0, Jump = 1, Fire = 2, Crouch = 4 }

    public class ExampleComponent : MonoBehaviour {
        [Bitmask(typeof(ExampleFlags))] public int flags;
        [FieldRange(0, 10)] public int count;
        [FieldRange(0f, 1f)] public float amount;
        [FieldRange(0, 10)] public string title;
        [ActionIdProperty(typeof(ExampleConsts.Action))] public int action = -1;
        [PlayerIdProperty(typeof(ExampleConsts.Player))] public int player = -1;
        [ActionIdProperty(typeof(ExampleConsts.Action))] public string actionName;
        [PlayerIdProperty(typeof(ExampleConsts))] public int owner = -1;
        public CustomControllerSelector controller = new CustomControllerSelector();
        public CustomControllerElementTargetSetForFloat target = new CustomControllerElementTargetSetForFloat();
    }

    public static class ExampleConsts {
        public static class Action {
            [Rewired.Dev.ActionIdFieldInfo(categoryName = "Default", friendlyName = "Jump")]
            public const int Jump = 0;
            [Rewired.Dev.ActionIdFieldInfo(categoryName = "Default", friendlyName = "Fire")]
            public const int Fire = 1;
            [Rewired.Dev.ActionIdFieldInfo(categoryName = "Menu", friendlyName = "Open Menu")]
            public const int OpenMenu = 2;
        }

        public static class Player {
            [Rewired.Dev.PlayerIdFieldInfo(friendlyName = "System")]
            public const int System = 9999999;
            [Rewired.Dev.PlayerIdFieldInfo(friendlyName = "Player 1")]
            public const int Player0 = 0;
        }
    }
}
