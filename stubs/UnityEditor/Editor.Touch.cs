// Stand-in for the Unity Editor API: the inspectors' default drawing of the remaining properties, multi-object
// editing, scene-view repaints, the save panel (answered from scripted input), sub-assets, and Unity UI's drawers
// of a selectable's transition settings (UnityEditor.UI).
using System;
using System.IO;
using UnityEngine;

namespace UnityEditor {

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class CanEditMultipleObjects : Attribute {}

    public partial class Editor {
        /// <summary>Draws every top-level serialized property (with its children) but those named.</summary>
        protected internal static void DrawPropertiesExcluding(SerializedObject obj, params string[] propertyToExclude) {
            SerializedProperty property = obj.GetIterator();
            for(bool more = property.Next(true); more; more = property.Next(false)) {
                if(Array.IndexOf(propertyToExclude, property.propertyPath) >= 0) continue;
                EditorGUILayout.PropertyField(property, null, true);
            }
        }
    }

    public partial class SceneView {
        /// <summary>No scene view is open here: nothing to repaint.</summary>
        public static void RepaintAll() {}
    }

    public static partial class EditorUtility {
        /// <summary>Shows the panel as a line; answers the path typed for its title (type title = path), the extension
        /// added when missing; with nothing typed the user cancels and the answer is "".</summary>
        public static string SaveFilePanelInProject(string title, string defaultName, string extension, string message) {
            string path = StandInInput.TakeTyped(title);
            StandInInput.Notice("[Save] " + title + ": " + message + " " + (path ?? "(canceled)"));
            if(string.IsNullOrEmpty(path)) return "";
            return Path.GetExtension(path) == "" ? path + "." + extension : path;
        }
    }

    public static partial class AssetDatabase {
        /// <summary>The sub-asset stays with the main asset's object in memory; no file holds it.</summary>
        public static void AddObjectToAsset(UnityEngine.Object objectToAdd, UnityEngine.Object assetObject) {
            if(GetAssetPath(assetObject) == "") throw new ArgumentException("AddAssetToSameFile failed because the other asset is not persistent");
        }

        /// <summary>Assets made in this run are kept in memory: there is nothing to import.</summary>
        public static void ImportAsset(string path) {}
    }
}

namespace UnityEditor.UI {

    /// <summary>Unity UI's drawers of the colour tint, sprite swap and animation settings: each field of the block on
    /// its own line under its own name, no foldout (the block's label is not shown).</summary>
    [CustomPropertyDrawer(typeof(UnityEngine.UI.ColorBlock), true)]
    [CustomPropertyDrawer(typeof(UnityEngine.UI.SpriteState), true)]
    [CustomPropertyDrawer(typeof(UnityEngine.UI.AnimationTriggers), true)]
    internal sealed class TransitionSettingsDrawer : PropertyDrawer {
        public override void OnGUI(Rect position, SerializedProperty property, GUIContent label) {
            foreach(var field in SerializedValues.SerializedFields(property.valueType)) EditorGUI.PropertyField(position, property.FindPropertyRelative(field.Name));
        }
    }
}
