// Stand-in for the Unity engine API: the selection grid of plain texts (a toolbar: Click(text) selects that item).
namespace UnityEngine {

    public static partial class GUILayout {
        public static int SelectionGrid(int selected, string[] texts, int xCount, params GUILayoutOption[] options) {
            return StandInInput.Toolbar(GUILayoutUtility.GetRect(0f, 18f, options), selected, texts);
        }
    }
}
