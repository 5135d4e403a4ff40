// A user's script, as the example of the property drawers' jobs: fields with the bitmask and range
// attributes, drawn in its inspector (add it with "add <object> ExampleComponent").
using Rewired.Utils.Attributes;
using UnityEngine;

namespace EditorHost {

    public enum ExampleFlags { None = 0, Jump = 1, Fire = 2, Crouch = 4 }

    public class ExampleComponent : MonoBehaviour {
        [Bitmask(typeof(ExampleFlags))] public int flags;
        [FieldRange(0, 10)] public int count;
        [FieldRange(0f, 1f)] public float amount;
        [FieldRange(0, 10)] public string title;
    }
}
