// Stand-in for the Unity engine API: a selection grid of plain text buttons.
namespace UnityEngine {

    public static partial class GUILayout {
        public static int SelectionGrid(int selected, string[] texts, int xCount, params GUILayoutOption[] options) {
            return SelectionGrid(selected, System.Array.ConvertAll(texts, t => new GUIContent(t)), xCount, options);
        }
    }
}
