/*
 * Editor helpers that rename assets through the AssetDatabase, gather components down a Transform
 * hierarchy, and read or edit the scripting define symbols of a build target group.
 * GetCurrentPlatform and GetEditorPlatform both scan the active script compilation defines, strip
 * the UNITY_ prefix and return on the first suffix they recognise, and ToWebplayerPlatform builds
 * on GetEditorPlatform. The define-symbol methods share one rule: entries are split on semicolons,
 * trimmed and compared case-sensitively. The nested UndoUtility picks between the RecordObject and
 * snapshot undo APIs by comparing UnityTools.unityVersion with a threshold.
 */
#pragma warning disable 0219

using System;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEditor;
using Rewired.Utils;
using Rewired.Platforms;

internal static class AssetFileUtility {

    /// <summary>
    /// This prefix is matched case-insensitively on each define, and the rest of the define selects
    /// the platform, such as STANDALONE_WIN from UNITY_STANDALONE_WIN.
    /// </summary>
    private const string UnityEngineDefine = "UNITY_";

    /// <summary>
    /// Renames the asset at path to filename and keeps the extension of path. It throws on an empty
    /// path, a missing directory, an existing target it may not or could not delete, or any error
    /// RenameAsset reports.
    /// </summary>
    public static void RenameAssetFile(string path, string filename, bool allowDeleteExisting = false) {
        if(string.IsNullOrEmpty(path)) throw new Exception("Invalid file path!");
        string dir = System.IO.Path.GetDirectoryName(path);
        if(!System.IO.Directory.Exists(dir)) throw new Exception("Path does not exist!");

        string ext = System.IO.Path.GetExtension(path);

        // For example, path "Assets/Data/old.asset" with filename "new" gives
        // "Assets/Data/new.asset".
        string newFilePath = dir + "/" + filename + ext;

        // Separators are normalised and case is ignored, so renaming a file onto its own path,
        // such as changing only its letter case, is not treated as a clash.
        bool samePath = string.Equals(newFilePath.Replace('\\', '/'), path.Replace('\\', '/'), StringComparison.OrdinalIgnoreCase);
        if(System.IO.File.Exists(newFilePath) && !samePath) {
            if(allowDeleteExisting) {
                // Deleting through AssetDatabase removes the asset's meta file and database entry
                // along with the file.
                bool deleteSuccess = AssetDatabase.DeleteAsset(newFilePath);
                if(!deleteSuccess) throw new Exception("Error deleting file " + newFilePath);
                Rewired.Logger.LogWarning(newFilePath + " already exists! Trying to rename file to the same name. The file was deleted.");
            } else {
                throw new Exception(newFilePath + " already exists! Trying to rename file to the same name. Failed.");
            }
        }

        // Remove extension if it is there so we can use the original file's extension
        if(filename.Contains(".")) filename = System.IO.Path.GetFileNameWithoutExtension(filename);

        // RenameAsset takes the new name without an extension and returns an empty string on
        // success, or an error message otherwise.
        string errorMsg = AssetDatabase.RenameAsset(path, filename);
        if(errorMsg != string.Empty) throw new Exception(errorMsg);
    }

    ///<summary>
    /// Gets all components of specified type in all children of the given GameObject.
    ///</summary>
    public static T[] GetComponentsRecursive<T>(GameObject obj) where T : Component {
        if(obj == null) return null;
        // The walk starts at the object's own Transform, so the object's own components are
        // included in the result.
        Transform tr = obj.GetComponent<Transform>();
        return GetComponentsRecursive<T>(tr);
    }

    ///<summary>
    /// Gets all components of specified type in all children of the given Transform.
    ///</summary>
    public static T[] GetComponentsRecursive<T>(Transform tr) where T : Component {
        if(tr == null) return null;
        // This stays null while nothing is found, so a hierarchy without any T returns null rather
        // than an empty array.
        T[] comps = null;
        var others = tr.GetComponents<T>();
        if(others != null && others.Length > 0) ArrayTools.Combine(ref comps, others);
        // The walk is depth-first: this node's components come first, then each child's whole
        // subtree in child order. For example, a parent A with children B and C yields A's
        // components, then B's subtree, then C's subtree.
        foreach(Transform t in tr) {
            others = GetComponentsRecursive<T>(t);
            if(others != null && others.Length > 0) ArrayTools.Combine(ref comps, others);
        }
        return comps;
    }

    /// <summary>
    /// Appends the compile symbol to the build target if it is not already defined.
    /// </summary>
    public static void RemoveDefineSymbol(BuildTargetGroup targetGroup, string symbolsToAdd) {
        // Appends symbolsToAdd only when ContainsDefineSymbol does not find it. For example, "A;B"
        // with "C" becomes "A;B;C", and a second call with "C" changes nothing.
        if(string.IsNullOrEmpty(symbolsToAdd)) return;
        if(ContainsDefineSymbol(targetGroup, symbolsToAdd)) return;

        string symbols = PlayerSettings.GetScriptingDefineSymbolsForGroup(targetGroup) ?? string.Empty;
        // A null symbol string is treated as empty, in which case the stored result begins with a
        // semicolon.
        PlayerSettings.SetScriptingDefineSymbolsForGroup(targetGroup, symbols + ";" + symbolsToAdd);
    }

    /// <summary>
    /// Removes the compile symbol from the build target.
    /// </summary>
    public static void RemoveDefineSymbolPattern(BuildTargetGroup targetGroup, string symbolToRemove) {
        if(string.IsNullOrEmpty(symbolToRemove)) return;
        // Returns before any settings write when the symbol is absent, so a call that removes
        // nothing leaves the settings untouched.
        if(!ContainsDefineSymbol(targetGroup, symbolToRemove)) return;
        
        string symbols = PlayerSettings.GetScriptingDefineSymbolsForGroup(targetGroup) ?? string.Empty;

        // Every whole entry equal to the symbol after trimming is removed, and the rest are joined
        // with semicolons. For example, "A;B;C" with "B" gives "A;C".
        PlayerSettings.SetScriptingDefineSymbolsForGroup(targetGroup, string.Join(";", Array.FindAll(symbols.Split(';'), s => !s.Trim().Equals(symbolToRemove))));
    }

    ///<summary>
    /// Tests if the specified compile symbol is defined on the given build target.
    ///</summary>
    public static bool ContainsDefineSymbol(BuildTargetGroup targetGroup, string symbolToCheck) {
        if(string.IsNullOrEmpty(symbolToCheck)) return false;

        string symbols = PlayerSettings.GetScriptingDefineSymbolsForGroup(targetGroup);
        if(symbols == null) return false;
        // Each entry is trimmed, then compared exactly and case-sensitively, so "A; B" contains
        // "B" but not "b" or "BB".
        string[] split = symbols.Split(';');
        for(int i = 0; i < split.Length; i++) {
            if(split[i].Trim().Equals(symbolToCheck)) return true;
        }
        return false;

    }

    /// <summary>
    /// Returns the platform of the first UNITY_ define, in the order the editor lists them, that
    /// maps to a Platform. It returns 0, the enum's default, when the defines are null or none of
    /// them match.
    /// </summary>
    public static Rewired.Platforms.Platform GetCurrentPlatform() {
        string[] defines = EditorUserBuildSettings.activeScriptCompilationDefines;
        if(defines == null) return 0;
        for(int i = 0; i < defines.Length; i++) {
            string define = defines[i];
            if(string.IsNullOrEmpty(define)) continue;
            // The prefix test ignores case, but the switch below compares the suffix
            // case-sensitively.
            if(!define.StartsWith(UnityEngineDefine, StringComparison.OrdinalIgnoreCase)) continue;
            string ued = define.Substring(UnityEngineDefine.Length);
            // Editor defines such as UNITY_EDITOR_WIN describe the editor host rather than the
            // build target, so they are left to GetEditorPlatform.
            if(string.IsNullOrEmpty(ued) || ued.StartsWith("EDITOR", StringComparison.OrdinalIgnoreCase)) continue;
            switch(ued) {
                case "STANDALONE_WIN":
                    return Rewired.Platforms.Platform.Windows;
                case "STANDALONE_OSX":
                    return Rewired.Platforms.Platform.Mac;
                case "STANDALONE_LINUX":
                    return Rewired.Platforms.Platform.Linux;
                case "METRO_8_0":
                case "METRO_8_1":
                case "WINRT":
                case "METRO":
                    return Rewired.Platforms.Platform.Metro;
                case "WEBPLAYER":
                    return Rewired.Platforms.Platform.WebPlayer;
                case "IOS":
                case "IPHONE":
                    return Rewired.Platforms.Platform.iOS;
                case "TVOS":
                    return Rewired.Platforms.Platform.tvOS;
                case "ANDROID":
                    return Rewired.Platforms.Platform.Android;
                case "WP8":
                case "WP_8_1":
                    return Rewired.Platforms.Platform.WindowsPhone;
                case "BLACKBERRY":
                case "BB10":
                    return Rewired.Platforms.Platform.BlackBerry;
                case "PS3":
                    return Rewired.Platforms.Platform.PS3;
                case "PS4":
                    return Rewired.Platforms.Platform.PS4;
                case "PSP2":
                    return Rewired.Platforms.Platform.PSVita;
                case "PSM":
                    return Rewired.Platforms.Platform.PSM;
                case "XBOX360":
                    return Rewired.Platforms.Platform.Xbox360;
                case "XBOXONE":
                    return Rewired.Platforms.Platform.XboxOne;
                case "WII":
                    return Rewired.Platforms.Platform.Wii;
                case "WIIU":
                    return Rewired.Platforms.Platform.WiiU;
                case "FLASH":
                    return Rewired.Platforms.Platform.Flash;
                case "STV":
                    return Rewired.Platforms.Platform.STV;
                case "TIZEN":
                    return Rewired.Platforms.Platform.Tizen;
                case "SAMSUNGTV":
                    return Rewired.Platforms.Platform.SamsungTV;
                case "XENON":
                    return Rewired.Platforms.Platform.XB1;
                case "NACL":
                    return Rewired.Platforms.Platform.NaCl;
                case "NACL_WEBPLAYER":
                    return Rewired.Platforms.Platform.NaCl_WebPlayer;
                case "NACL_CHROME":
                    return Rewired.Platforms.Platform.NaCl_Chrome;
                case "PEPPER":
                    return Rewired.Platforms.Platform.Pepper;
                case "WEBGL":
                    return Rewired.Platforms.Platform.WebGL;
            }
            Rewired.Platforms.Platform platform;
            // Suffixes starting with a digit, such as version defines, are skipped.
            if(Char.IsDigit(ued[0])) continue;
            try {
                // Falls back to a case-insensitive match of the suffix against the enum's member
                // names. A suffix with no such member throws, and that define is skipped.
                platform = (Rewired.Platforms.Platform)Enum.Parse(typeof(Rewired.Platforms.Platform), ued, true);
            } catch { // must not be valid
                continue;
            }
            return platform;
        }
        return 0;
    }

    ///<summary>
    /// Gets the WebplayerPlatform of the specified platform.
    ///</summary>
    public static WebplayerPlatform ToWebplayerPlatform(Rewired.Platforms.Platform platform) {
        // Returns 0 unless defines are available and platform is WebPlayer. In that case the
        // result follows the editor host, so a Windows editor gives WebplayerPlatform.Windows.
        if(EditorUserBuildSettings.activeScriptCompilationDefines == null) return 0;
        if(platform != Rewired.Platforms.Platform.WebPlayer) return 0;

        EditorPlatform editorPlatform = GetEditorPlatform();
        // GetEditorPlatform yields 0 only when defines are null, and NotWebplayer covers that case
        // as well as any unmapped host.
        if(editorPlatform == 0) return WebplayerPlatform.NotWebplayer;
        switch(editorPlatform) {
            case EditorPlatform.Windows: return WebplayerPlatform.Windows;
            case EditorPlatform.OSX: return WebplayerPlatform.OSX;
            case EditorPlatform.Linux: return WebplayerPlatform.Linux;
        }
        return WebplayerPlatform.NotWebplayer;
    }

    /// <summary>
    /// Gets the current editor platform.
    /// </summary>
    public static EditorPlatform GetEditorPlatform() {
        // Mirrors the scan in GetCurrentPlatform but keeps only UNITY_EDITOR suffixes. It returns
        // NotEditor when none of EDITOR_WIN, EDITOR_OSX or EDITOR_LINUX appears, and 0 when
        // defines are null.
        string[] defines = EditorUserBuildSettings.activeScriptCompilationDefines;
        if(defines == null) return 0;
        for(int i = 0; i < defines.Length; i++) {
            string define = defines[i];
            if(string.IsNullOrEmpty(define)) continue;
            if(!define.StartsWith(UnityEngineDefine, StringComparison.OrdinalIgnoreCase)) continue;
            string ued = define.Substring(UnityEngineDefine.Length);
            if(string.IsNullOrEmpty(ued) || !ued.StartsWith("EDITOR", StringComparison.OrdinalIgnoreCase)) continue;
            switch(ued) {
                case "EDITOR_WIN": return EditorPlatform.Windows;
                case "EDITOR_OSX": return EditorPlatform.OSX;
                case "EDITOR_LINUX": return EditorPlatform.Linux;
            }
        }
        return EditorPlatform.NotEditor;
    }

    /// <summary>
    /// RecordUndoSnapshot records changes, while AddComponentWithoutUndo and DestroyImmediateObject
    /// act without recording them. GetNoUndoGroup returns -1, and the remaining public methods have
    /// empty bodies, so they record nothing.
    /// </summary>
    public static class UndoUtility {

        /// <summary>
        /// RecordUndoSnapshot compares this value with (int)UnityTools.unityVersion to choose which
        /// undo API to call.
        /// </summary>
        private const int RecordObjectMinUnityVersion = 15;

        public static void RecordUndoTarget(UnityEngine.Object objectToUndo, string label) {
        }

        public static void RecordUndoLabel(UnityEngine.Object objectToUndo, string label) {
        }

        public static Component AddComponentWithoutUndo(GameObject gameObject, Type type) {
            return gameObject.AddComponent(type);
        }

        public static void DestroyImmediateObject(UnityEngine.Object objectToUndo) {
            // Destroys the object at once with no undo entry, so it cannot be restored from the
            // editor's undo history.
            UnityEngine.Object.DestroyImmediate(objectToUndo);
        }

        public static void SetUndoGroupIndex(int group) {
        }

        public static int GetNoUndoGroup() {
            return -1;
        }

        public static void ClearUndoHistory() {
        }

        public static void RecordUndoSnapshot(UnityEngine.Object objectToUndo, string label) {
            // At or above the threshold the RecordObject call is used; below it, the snapshot API
            // records the change.
            if((int)UnityTools.unityVersion >= RecordObjectMinUnityVersion) {
                RecordObject(objectToUndo, label);
                return;
            }
            RecordWithSnapshot(objectToUndo, label);
        }

        private static void RecordWithSnapshot(UnityEngine.Object target, string name) {
            #pragma warning disable 0612, 0618
            // Obsolete-member warnings are suppressed around these calls. The target is set,
            // captured and then registered, in the order the snapshot API expects.
            UnityEditor.Undo.SetSnapshotTarget(target, name);
            UnityEditor.Undo.CreateSnapshot();
            UnityEditor.Undo.RegisterSnapshot();
            #pragma warning restore 0612, 0618
        }

        private static void RecordObject(UnityEngine.Object objectToUndo, string label) {
            // Must run before the caller modifies the object, so the prior state is captured under
            // label as one undo step.
            UnityEditor.Undo.RecordObject(objectToUndo, label);
        }
    }
}
#pragma warning restore 0219
