// Stand-in for the Unity Editor API: asset database, undo, selection, prefabs and game object tools, build settings.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using UnityEngine;
using Object = UnityEngine.Object;

namespace UnityEditor {

    /// <summary>Asset paths are relative to the project folder (Application.projectFolder), with forward slashes
    /// ("Assets/Data/Pad.asset"). Assets created or loaded in this run are kept in memory by path; each has a .meta file
    /// with its GUID on disk beside the asset file, which holds its type and serialized values as last saved. GUIDs of
    /// other assets are read from the .meta files on disk.</summary>
    public static partial class AssetDatabase {
        private static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();
        private static readonly HashSet<string> readFromDisk = new HashSet<string>();
        private static readonly Dictionary<string, string> guidToPath = new Dictionary<string, string>();
        private static readonly Regex guidLine = new Regex(@"^guid:\s*([0-9a-fA-F]{32})\s*$");
        private static string scannedFolder;

        /// <summary>Keeps the object as the asset at path (a game object leaves the scene), writes the asset file
        /// and a .meta file with a new GUID (the GUID already in a .meta file there is kept). Missing folders are created.</summary>
        public static void CreateAsset(Object asset, string path) {
            if(asset == null) throw new ArgumentNullException("asset");
            path = Normalize(path);
            if(path == null || !path.StartsWith("Assets/") || Path.GetExtension(path) == "") {
                throw new ArgumentException("Creating asset at path " + path + " failed.");
            }
            if(GetAssetPath(asset) != "") throw new ArgumentException("Couldn't add object to asset file because it is already an asset.");
            string file = FullPath(path);
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            string guid = ReadGuid(file + ".meta");
            if(guid == null) {
                guid = Guid.NewGuid().ToString("N");
                File.WriteAllText(file + ".meta", "fileFormatVersion: 2\nguid: " + guid + "\n");
            }
            Object old;
            if(assets.TryGetValue(path, out old) && !ReferenceEquals(old, asset)) Object.DestroyImmediate(old);
            assets[path] = asset;
            guidToPath[guid] = path;
            asset.name = Path.GetFileNameWithoutExtension(path);
            var go = asset as GameObject;
            if(go != null) go.Detach();
            File.WriteAllText(file, Describe(asset));
        }

        /// <summary>The in-memory asset at path if it is of the type (for a game object asset and a component type: that
        /// component of the game object), else null.</summary>
        public static Object LoadAssetAtPath(string assetPath, Type type) {
            Object asset = Find(Normalize(assetPath));
            if(asset == null) return null;
            if(type == null || type.IsInstanceOfType(asset)) return asset;
            var go = asset as GameObject;
            if(go != null && typeof(Component).IsAssignableFrom(type)) return go.GetComponent(type);
            return null;
        }

        /// <summary>The path of an asset created in this run (a component: that of its game object asset), else "".</summary>
        public static string GetAssetPath(Object assetObject) {
            if(assetObject == null) return "";
            var component = assetObject as Component;
            if(component != null && !ReferenceEquals(component.gameObject, null)) assetObject = component.gameObject.root;
            foreach(var pair in assets) if(ReferenceEquals(pair.Value, assetObject)) return pair.Key;
            return "";
        }

        /// <summary>The GUID in the .meta file beside the path, else "".</summary>
        public static string AssetPathToGUID(string path) {
            path = Normalize(path);
            if(string.IsNullOrEmpty(path)) return "";
            return ReadGuid(FullPath(path) + ".meta") ?? "";
        }

        /// <summary>The path of the asset whose .meta file holds the GUID, else "". The project folder's .meta files are
        /// read again when the GUID is unknown or its .meta file has gone.</summary>
        public static string GUIDToAssetPath(string guid) {
            if(string.IsNullOrEmpty(guid)) return "";
            guid = guid.ToLowerInvariant();
            string path;
            if(scannedFolder != Application.projectFolder || !guidToPath.TryGetValue(guid, out path) || !File.Exists(FullPath(path) + ".meta")) {
                ScanMetaFiles();
                guidToPath.TryGetValue(guid, out path);
            }
            return path ?? "";
        }

        /// <summary>Deletes the file or folder under Assets with its .meta file; the in-memory assets there are destroyed.</summary>
        public static bool DeleteAsset(string path) {
            path = Normalize(path);
            if(path == null || !path.StartsWith("Assets/")) return false;
            string file = FullPath(path);
            bool onDisk = File.Exists(file) || Directory.Exists(file);
            var inMemory = Under(assets.Keys, path);
            if(!onDisk && inMemory.Count == 0) return false;
            if(File.Exists(file)) File.Delete(file);
            else if(Directory.Exists(file)) Directory.Delete(file, true);
            if(File.Exists(file + ".meta")) File.Delete(file + ".meta");
            foreach(var p in inMemory) {
                Object.DestroyImmediate(assets[p]);
                assets.Remove(p);
            }
            foreach(var pair in new List<KeyValuePair<string, string>>(guidToPath)) {
                if(IsUnder(pair.Value, path)) guidToPath.Remove(pair.Key);
            }
            return true;
        }

        /// <summary>Renames the file or folder (newName has no extension; a file keeps its own) with its .meta file.
        /// Returns "" on success, else the error.</summary>
        public static string RenameAsset(string pathName, string newName) {
            string path = Normalize(pathName);
            if(path == null || !path.StartsWith("Assets/")) return "Invalid asset path: " + pathName;
            if(string.IsNullOrEmpty(newName) || newName.IndexOfAny(new[] { '/', '\\' }) >= 0) return "Invalid new name: " + newName;
            string file = FullPath(path);
            bool isFolder = Directory.Exists(file);
            if(!isFolder && !File.Exists(file) && !assets.ContainsKey(path)) return "Asset does not exist: " + pathName;
            string newPath = path.Substring(0, path.LastIndexOf('/') + 1) + newName + (isFolder ? "" : Path.GetExtension(path));
            if(newPath == path) return "";
            string newFile = FullPath(newPath);
            if(File.Exists(newFile) || Directory.Exists(newFile) || assets.ContainsKey(newPath)) return "Destination path name does already exist: " + newPath;
            if(isFolder) Directory.Move(file, newFile);
            else if(File.Exists(file)) File.Move(file, newFile);
            if(File.Exists(file + ".meta")) File.Move(file + ".meta", newFile + ".meta");
            foreach(var p in Under(assets.Keys, path)) {
                var asset = assets[p];
                assets.Remove(p);
                assets[newPath + p.Substring(path.Length)] = asset;
                if(p == path) asset.name = newName;
            }
            foreach(var pair in new List<KeyValuePair<string, string>>(guidToPath)) {
                if(IsUnder(pair.Value, path)) guidToPath[pair.Key] = newPath + pair.Value.Substring(path.Length);
            }
            return "";
        }

        /// <summary>The assets at path: for a script library, a script for each MonoBehaviour and ScriptableObject class
        /// of the loaded assembly of that name; else the one asset there.</summary>
        public static Object[] LoadAllAssetsAtPath(string assetPath) {
            string path = Normalize(assetPath);
            if(path != null && path.EndsWith(".dll") && File.Exists(FullPath(path))) {
                var scripts = new List<Object>();
                foreach(var type in StandInTypes.All()) {
                    if(type.Assembly.GetName().Name != Path.GetFileNameWithoutExtension(path)) continue;
                    if(typeof(MonoBehaviour).IsAssignableFrom(type) || typeof(ScriptableObject).IsAssignableFrom(type)) scripts.Add(new MonoScript(type));
                }
                return scripts.ToArray();
            }
            Object asset = Find(path);
            return asset != null ? new[] { asset } : new Object[0];
        }

        /// <summary>The path, or with " 1", " 2"... before the extension when an asset is there already.</summary>
        public static string GenerateUniqueAssetPath(string path) {
            path = Normalize(path);
            string stem = path.Substring(0, path.Length - Path.GetExtension(path).Length), candidate = path;
            for(int i = 1; File.Exists(FullPath(candidate)) || Directory.Exists(FullPath(candidate)) || assets.ContainsKey(candidate); i++) {
                candidate = stem + " " + i + Path.GetExtension(path);
            }
            return candidate;
        }

        /// <summary>Writes the file of every asset created or loaded in this run (Unity writes the dirty ones; here every
        /// asset counts as dirty). An asset whose file has gone is not written again.</summary>
        public static void SaveAssets() {
            foreach(var pair in assets) {
                if(pair.Value == null || !(pair.Value is ScriptableObject || pair.Value is GameObject)) continue;
                string file = FullPath(pair.Key);
                if(File.Exists(file)) File.WriteAllText(file, Describe(pair.Value));
            }
        }

        /// <summary>Assets read from disk are read again on their next load.</summary>
        public static void Refresh() {
            foreach(var path in readFromDisk) assets.Remove(path);
            readFromDisk.Clear();
        }

        /// <summary>An asset created in this run, else what is on disk there: a folder, a script or a text file.</summary>
        private static Object Find(string path) {
            Object asset;
            if(path != null && assets.TryGetValue(path, out asset)) {
                if(asset != null) return asset;
                assets.Remove(path); // destroyed meanwhile
            }
            asset = path != null ? ReadFromDisk(path) : null;
            if(asset == null) return null;
            asset.name = Path.GetFileNameWithoutExtension(path);
            assets[path] = asset;
            readFromDisk.Add(path);
            if(asset is ScriptableObject) {
                ReadValues(asset, File.ReadAllLines(FullPath(path)));  // once known by path, so a reference back to it finds it
                StandIn.SendMessage(asset, "OnEnable");
            }
            return asset;
        }

        private static Object ReadFromDisk(string path) {
            string file = FullPath(path);
            if(Directory.Exists(file)) return new DefaultAsset();
            if(!File.Exists(file)) return null;
            switch(Path.GetExtension(path)) {
                case ".cs":
                    Type type = null;
                    foreach(var t in StandInTypes.All()) if(t.Name == Path.GetFileNameWithoutExtension(path)) { type = t; break; }
                    return new MonoScript(type);
                case ".json":
                case ".txt":
                case ".bytes": return new TextAsset(File.ReadAllText(file));
                case ".asset":
                case ".prefab": return Read(File.ReadAllLines(file));
                default: return null;
            }
        }

        // The stand-in's asset file: the asset's type ("StandInAsset: <type>"), and for a game object the full names of
        // its components' types ("component: <type>"); for a scriptable object one line a serialized value
        // ("<property path> = <value>") in Unity's order, an array's size before its elements. A string is quoted with
        // \\, \n and \r escaped; an object reference is the referenced asset's GUID, or None. A game object's
        // component values stay in memory only.
        private static string Describe(Object asset) {
            var text = new System.Text.StringBuilder("StandInAsset: " + asset.GetType().FullName + "\n");
            var go = asset as GameObject;
            if(go != null) foreach(var c in go.GetComponents<Component>()) if(!(c is Transform)) text.Append("component: " + c.GetType().FullName + "\n");
            if(!(asset is ScriptableObject)) return text.ToString();
            SerializedProperty p = new SerializedObject(asset).GetIterator();
            string value = null;
            for(bool more = p.Next(true); more; more = p.Next(value == null)) {
                value = ValueText(p);
                if(value != null) text.Append(p.propertyPath + " = " + value + "\n");
            }
            return text.ToString();
        }

        /// <summary>The value as the asset file holds it; null for a value with children (and a curve or gradient, not kept).</summary>
        private static string ValueText(SerializedProperty p) {
            switch(p.propertyType) {
                case SerializedPropertyType.Integer:
                case SerializedPropertyType.Enum:
                case SerializedPropertyType.ArraySize:
                case SerializedPropertyType.LayerMask:
                case SerializedPropertyType.Character: return p.intValue.ToString(CultureInfo.InvariantCulture);
                case SerializedPropertyType.Boolean: return p.boolValue ? "true" : "false";
                case SerializedPropertyType.Float: return p.floatValue.ToString("R", CultureInfo.InvariantCulture);
                case SerializedPropertyType.String: return "\"" + p.stringValue.Replace("\\", "\\\\").Replace("\n", "\\n").Replace("\r", "\\r") + "\"";
                case SerializedPropertyType.ObjectReference: {
                    string guid = AssetPathToGUID(GetAssetPath(p.objectReferenceValue));
                    return guid != "" ? guid : "None";
                }
                default: return null;
            }
        }

        /// <summary>Sets each value of the file's lines, in order, through SerializedObject (a size line resizes the array
        /// before its elements are set). Paths the type no longer has are skipped.</summary>
        private static void ReadValues(Object asset, string[] lines) {
            var so = new SerializedObject(asset);
            foreach(var line in lines) {
                int at = line.IndexOf(" = ", StringComparison.Ordinal);
                SerializedProperty p = at > 0 ? so.FindProperty(line.Substring(0, at)) : null;
                if(p == null) continue;
                string value = line.Substring(at + 3);
                switch(p.propertyType) {
                    case SerializedPropertyType.Integer:
                    case SerializedPropertyType.Enum:
                    case SerializedPropertyType.ArraySize:
                    case SerializedPropertyType.LayerMask:
                    case SerializedPropertyType.Character: p.intValue = int.Parse(value, CultureInfo.InvariantCulture); break;
                    case SerializedPropertyType.Boolean: p.boolValue = value == "true"; break;
                    case SerializedPropertyType.Float: p.floatValue = float.Parse(value, CultureInfo.InvariantCulture); break;
                    case SerializedPropertyType.String:
                        p.stringValue = Regex.Replace(value.Substring(1, value.Length - 2), @"\\(.)", m => m.Groups[1].Value == "n" ? "\n" : m.Groups[1].Value == "r" ? "\r" : m.Groups[1].Value);
                        break;
                    case SerializedPropertyType.ObjectReference:
                        p.objectReferenceValue = value == "None" ? null : LoadAssetAtPath(GUIDToAssetPath(value), typeof(Object));
                        break;
                }
            }
        }

        private static Object Read(string[] lines) {
            Func<string, Type> type = name => { foreach(var t in StandInTypes.All()) if(t.FullName == name) return t; return null; };
            if(lines.Length == 0 || !lines[0].StartsWith("StandInAsset: ")) return null;
            Type assetType = type(lines[0].Substring("StandInAsset: ".Length).Trim());
            if(assetType == typeof(GameObject)) {
                var go = new GameObject("");
                go.Detach();
                foreach(var line in lines) if(line.StartsWith("component: ") && type(line.Substring(11).Trim()) != null) go.AddComponent(type(line.Substring(11).Trim()));
                return go;
            }
            // OnEnable comes after the values are read, as when Unity loads an asset.
            return assetType != null && typeof(ScriptableObject).IsAssignableFrom(assetType) ? (Object)Activator.CreateInstance(assetType, true) : null;
        }

        private static void ScanMetaFiles() {
            string root = Application.projectFolder;
            scannedFolder = root;
            guidToPath.Clear();
            var options = new EnumerationOptions { RecurseSubdirectories = true, IgnoreInaccessible = true };
            foreach(var meta in Directory.EnumerateFiles(root, "*.meta", options)) {
                string guid = ReadGuid(meta);
                if(guid != null) guidToPath[guid] = Path.GetRelativePath(root, meta.Substring(0, meta.Length - 5)).Replace('\\', '/');
            }
        }

        private static string ReadGuid(string metaFile) {
            if(!File.Exists(metaFile)) return null;
            foreach(var line in File.ReadLines(metaFile)) {
                var m = guidLine.Match(line);
                if(m.Success) return m.Groups[1].Value.ToLowerInvariant();
            }
            return null;
        }

        private static string Normalize(string path) {
            return string.IsNullOrEmpty(path) ? null : Regex.Replace(path.Replace('\\', '/').Trim(), "/+", "/").TrimEnd('/');
        }

        private static string FullPath(string assetPath) { return Path.Combine(Application.projectFolder, assetPath); }

        private static bool IsUnder(string path, string folder) { return path == folder || path.StartsWith(folder + "/"); }

        private static List<string> Under(IEnumerable<string> paths, string folder) {
            var found = new List<string>();
            foreach(var p in paths) if(IsUnder(p, folder)) found.Add(p);
            return found;
        }
    }

    /// <summary>Records the names of the undo steps, nothing more.</summary>
    public static partial class Undo {
        public delegate void UndoRedoCallback();

        /// <summary>Called after an undo or redo; nothing is ever undone here.</summary>
        public static UndoRedoCallback undoRedoPerformed;

        private static readonly List<string> recorded = new List<string>();

        public static void RecordObject(Object objectToUndo, string name) { recorded.Add(name); }

        public static void RegisterCreatedObjectUndo(Object objectToUndo, string name) { recorded.Add(name); }

        public static void RegisterCompleteObjectUndo(Object objectToUndo, string name) { recorded.Add(name); }

        /// <summary>Parents the transform (recorded under the name).</summary>
        public static void SetTransformParent(Transform transform, Transform newParent, string name) {
            recorded.Add(name);
            transform.SetParent(newParent, true);
        }

        /// <summary>Destroys the object (recorded as "Destroy " and its name).</summary>
        public static void DestroyObjectImmediate(Object objectToUndo) {
            recorded.Add("Destroy " + (objectToUndo == null ? "" : objectToUndo.name));
            Object.DestroyImmediate(objectToUndo);
        }
    }

    public static partial class Selection {
        private static Object active;

        public static Object activeObject {
            get { return active == null ? null : active; }
            set { active = value; }
        }

        public static GameObject[] gameObjects {
            get { return activeGameObject != null ? new[] { activeGameObject } : new GameObject[0]; }
        }

        public static GameObject activeGameObject {
            get { return activeObject as GameObject; }
            set { active = value; }
        }
    }

    public static class PrefabUtility {
        /// <summary>Scene objects here are never linked to a prefab.</summary>
        public static Object GetPrefabParent(Object source) { return null; }

        /// <summary>Copies the prefab like Object.Instantiate; the copy keeps the prefab's name.</summary>
        public static Object InstantiatePrefab(Object target) {
            if(target == null) throw new ArgumentException("The prefab you want to instantiate is null.");
            return Object.Copy(target, target.name);
        }
    }

    public static class GameObjectUtility {
        /// <summary>The name, or "name (1)", "name (2)"... whichever no child of parent (no scene root when parent is null) has.</summary>
        public static string GetUniqueNameForSibling(Transform parent, string name) {
            var taken = new HashSet<string>();
            if(parent == null) {
                foreach(var go in OpenScene.roots) taken.Add(go.name);
            } else {
                foreach(Transform child in parent) taken.Add(child.gameObject.name);
            }
            string unique = name;
            for(int i = 1; taken.Contains(unique); i++) unique = name + " (" + i + ")";
            return unique;
        }

        /// <summary>Makes child a child of parent, on the parent's layer, at the parent's origin.</summary>
        public static void SetParentAndAlign(GameObject child, GameObject parent) {
            if(child == null || parent == null) return;
            child.transform.SetParent(parent.transform, false);
            child.layer = parent.layer;
            child.transform.localRotation = Quaternion.identity;
            child.transform.localScale = Vector3.one;
        }
    }

    public enum BuildTargetGroup {
        Unknown = 0,
        Standalone = 1,
        Android = 7,
        XboxOne = 25,
    }

    /// <summary>A folder, as an asset.</summary>
    public sealed class DefaultAsset : Object {}

    public static partial class PlayerSettings {
        private static readonly Dictionary<BuildTargetGroup, string> symbols = new Dictionary<BuildTargetGroup, string>();

        public static string GetScriptingDefineSymbolsForGroup(BuildTargetGroup targetGroup) {
            string defines;
            return symbols.TryGetValue(targetGroup, out defines) ? defines : "";
        }

        public static void SetScriptingDefineSymbolsForGroup(BuildTargetGroup targetGroup, string defines) {
            symbols[targetGroup] = defines ?? "";
        }
    }

    public static partial class EditorUserBuildSettings {
        public static Action activeBuildTargetChanged;

        public static BuildTarget activeBuildTarget { get; private set; } = BuildTarget.StandaloneWindows;

        public static BuildTargetGroup selectedBuildTargetGroup { get; set; } = BuildTargetGroup.Standalone;

        /// <summary>Switches the build target and runs the build-target-changed callback.</summary>
        public static bool SwitchActiveBuildTarget(BuildTargetGroup targetGroup, BuildTarget target) {
            selectedBuildTargetGroup = targetGroup;
            if(activeBuildTarget == target) return true;
            activeBuildTarget = target;
            if(activeBuildTargetChanged != null) activeBuildTargetChanged();
            return true;
        }

        /// <summary>The defines of an editor on this machine building for its own standalone platform, then the
        /// scripting define symbols of the Standalone group.</summary>
        public static string[] activeScriptCompilationDefines {
            get {
                string os = RuntimeInformation.IsOSPlatform(OSPlatform.Windows) ? "WIN" : RuntimeInformation.IsOSPlatform(OSPlatform.OSX) ? "OSX" : "LINUX";
                var defines = new List<string> { "UNITY_EDITOR", "UNITY_EDITOR_" + os, "UNITY_STANDALONE_" + os, "UNITY_STANDALONE" };
                foreach(var s in PlayerSettings.GetScriptingDefineSymbolsForGroup(BuildTargetGroup.Standalone).Split(';')) {
                    if(s.Trim() != "" && !defines.Contains(s.Trim())) defines.Add(s.Trim());
                }
                return defines.ToArray();
            }
        }
    }
}
