using System.Collections.Generic;

namespace Rewired.Editor.EditorUtils {

    internal static class PropertyDrawerTools {

        /// <summary>Collapses every foldout whose open state the dictionary keeps.</summary>
        public static void CollapseAll(Dictionary<string, bool> guiState) {
            if(guiState == null) return;
            foreach(string key in new List<string>(guiState.Keys)) guiState[key] = false;
        }
    }
}
