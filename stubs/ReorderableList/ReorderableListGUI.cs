// Replacement of the reorderable list library's list field (called members only): a titled list over a
// SerializedProperty array. Title(text) shows the title and names the next list; ListField draws each element as a
// property field labelled "<title> <index>" with the buttons "Up <title> <index>", "Down <title> <index>" (not on
// the first / last row) and "Remove <title> <index>", then the button "Add to <title>" (a new last element: None for an object field).
using System;
using UnityEditor;
using UnityEngine;

namespace Rewired.Editor.Libraries.Rotorz.ReorderableList {

    public static class ReorderableListGUI {
        private static string title;

        public static void Title(string title) {
            GUILayout.Label(title);
            ReorderableListGUI.title = title;
        }

        /// <summary>Edits the array through the property; the change is made after the rows are drawn.</summary>
        public static void ListField(SerializedProperty arrayProperty) {
            string name = title ?? arrayProperty.name;
            title = null;
            int size = arrayProperty.arraySize;
            Action edit = null;
            for(int i = 0; i < size; i++) {
                int index = i;
                string row = name + " " + i;
                EditorGUILayout.PropertyField(arrayProperty.GetArrayElementAtIndex(i), new GUIContent(row));
                GUILayout.BeginHorizontal();
                if(i > 0 && GUILayout.Button("Up " + row)) edit = () => arrayProperty.MoveArrayElement(index, index - 1);
                if(i < size - 1 && GUILayout.Button("Down " + row)) edit = () => arrayProperty.MoveArrayElement(index, index + 1);
                if(GUILayout.Button("Remove " + row)) edit = () => arrayProperty.DeleteArrayElementAtIndex(index);
                GUILayout.EndHorizontal();
            }
            if(GUILayout.Button("Add to " + name)) {
                edit = () => {
                    arrayProperty.InsertArrayElementAtIndex(size);
                    SerializedProperty added = arrayProperty.GetArrayElementAtIndex(size);
                    if(added.propertyType == SerializedPropertyType.ObjectReference) added.objectReferenceValue = null;
                };
            }
            if(edit != null) edit();
        }
    }
}
