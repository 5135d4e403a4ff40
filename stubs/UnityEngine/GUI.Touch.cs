// Stand-in for the Unity engine API: font styles of GUI styles, and the selection grid (immediate-mode GUI).
namespace UnityEngine {

    public enum FontStyle { Normal, Bold, Italic, BoldAndItalic }

    public partial class GUIStyle {
        public FontStyle fontStyle { get; set; }
    }

    public static partial class GUILayout {

        /// <summary>A grid of buttons, shown as one line; returns the index of the cell clicked (Click with its text), else selected.</summary>
        public static int SelectionGrid(int selected, GUIContent[] contents, int xCount, params GUILayoutOption[] options) {
            Rect rect = GUILayoutUtility.GetRect(0f, 18f, options);
            var texts = System.Array.ConvertAll(contents, c => StandInInput.Text(c));
            StandInInput.Write("[Grid] " + string.Join(" | ", texts));
            if(!GUI.enabled) return selected;
            for(int i = 0; i < texts.Length; i++) {
                if(StandInInput.TakeClick(texts[i], rect)) {
                    GUI.changed = true;
                    return i;
                }
            }
            return selected;
        }
    }
}
