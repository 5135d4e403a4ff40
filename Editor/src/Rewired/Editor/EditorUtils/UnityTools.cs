/*
 * Editor helpers that rename assets in place, collect components across a transform hierarchy,
 * edit the scripting define symbols of a build target group, read the active compilation defines
 * to tell the target and editor platform, and instantiate prefabs with optional naming, parenting
 * and undo. The define-symbol methods read and rewrite the semicolon-separated string from
 * PlayerSettings. Add and Remove first ask ContainsScriptingSymbol, so they write only when the
 * symbol's presence would change. The platform lookups scan
 * EditorUserBuildSettings.activeScriptCompilationDefines in order and return the first match, and
 * GetWebplayerPlatformFromDefines builds on GetEditorPlatformFromDefines.
 */
using UnityEngine;
using UnityEditor;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System;
using System.IO;

using UnityCanvas = UnityEngine.Canvas;
using UnityComponent = UnityEngine.Component;

namespace Rewired.Editor.EditorUtils {
    [CustomClassObfuscation(renamePubIntMembers = false, renamePrivateMembers = true)]
    [CustomObfuscation(rename = false)]
    internal static partial class UnityTools {

        /// <summary>
        /// Built on the first pass of GetRuntimePlatformFromDefines that reaches a candidate
        /// define, then reused. It maps a define suffix, with "UNITY_" removed, to an index that
        /// the switch there turns into a Platform. Lookups use the default case-sensitive comparer,
        /// so only upper-case suffixes match here.
        /// </summary>
        private static Dictionary<string, int> _platformDefinesToRuntimePlatformDict;

        /// <summary>
        /// Renames an asset within its own directory, keeping the old extension. A conflicting
        /// asset at the new path either causes an exception or, with deleteConflicts, is deleted
        /// first. Any failure is reported by throwing rather than by a return value.
        /// </summary>
        public static void RenameFile(string oldFilePath, string newFileNameNoExtension, bool deleteConflicts = false) {
            if(String.IsNullOrEmpty(oldFilePath)) throw new Exception("Invalid file path!");
            string filePath = Path.GetDirectoryName(oldFilePath);
            if(!Directory.Exists(filePath)) throw new Exception("Path does not exist!");
            string ext = Path.GetExtension(oldFilePath); // preserve extension
            string newFileOnly = newFileNameNoExtension;
            if(newFileOnly.Contains(".")) newFileOnly = Path.GetFileNameWithoutExtension(newFileNameNoExtension); // make sure file name doesn't already have an extension
            // Example: old "Assets/Data/Input.asset" and new name "Settings.txt" give newFileOnly
            // "Settings" and newFilePath "Assets/Data/Settings.asset".
            string newFilePath = filePath + "/" + newFileOnly + ext;
            // Separators are normalized and case is ignored. On a case-insensitive file system, a
            // rename that only changes case finds the source itself through File.Exists, and this
            // flag stops that from counting as a conflict that would delete or reject the source.
            bool samePath = String.Equals(newFilePath.Replace('\\', '/'), oldFilePath.Replace('\\', '/'), StringComparison.OrdinalIgnoreCase);
            if(File.Exists(newFilePath) && !samePath) {
                if(deleteConflicts) {
                    // The conflicting asset is removed before RenameAsset runs, because the rename
                    // fails while the target name is taken.
                    bool success = AssetDatabase.DeleteAsset(newFilePath);
                    if(!success) throw new Exception("Error deleting file " + newFilePath);
                    Logger.LogWarning(newFilePath + " already exists! Trying to rename file to the same name. The file was deleted.");
                } else {
                    throw new Exception(newFilePath + " already exists! Trying to rename file to the same name. Failed.");
                }
            }
            // RenameAsset takes the bare name and keeps the asset in its folder. It reports
            // failure as a non-empty message, which is rethrown.
            string result = AssetDatabase.RenameAsset(oldFilePath, newFileOnly);
            if(result != "") throw new Exception(result);
        }

        /// <summary>
        /// Searches for all components of the given type in the GameObject and all nested children.
        /// </summary>
        /// <typeparam name="T">Component type to search for.</typeparam>
        /// <param name="gameObject">Root of the hierarchy.</param>
        /// <returns>Array of the found components or null if none found.</returns>
        public static T[] FindAllComponents<T>(GameObject gameObject) where T : UnityComponent {
            if(gameObject == null) return null;
            // Every GameObject has a Transform, so this hands the whole hierarchy to the Transform
            // overload.
            return FindAllComponents<T>(gameObject.GetComponent<Transform>());
        }

        /// <summary>
        /// Searches for all components of the given type in the transform hierarchy.
        /// </summary>
        /// <typeparam name="T">Component type to search for.</typeparam>
        /// <param name="transform">Root of the hierarchy.</param>
        /// <returns>Array of the found components or null if none found.</returns>
        public static T[] FindAllComponents<T>(Transform transform) where T : UnityComponent {

            if(transform == null) return null;

            // Stays null until a non-empty set is found, so a hierarchy without any match returns
            // null instead of an empty array.
            T[] results = null;

            // GetComponents on the transform returns the components on its own GameObject.
            T[] components = transform.GetComponents<T>();
            if(components != null && components.Length > 0) {
                Rewired.Utils.ArrayTools.Combine(ref results, components); // add the root results
            }

            // Recursion is depth-first in child order, so the root's components come first,
            // followed by each child's whole subtree in turn.
            foreach(Transform t in transform) {
                T[] rT = FindAllComponents<T>(t);
                if(rT != null && rT.Length > 0) {
                    Rewired.Utils.ArrayTools.Combine(ref results, rT); // add child's results
                }
            }

            return results;
        }

        public static void AddScriptingSymbol(BuildTargetGroup group, string symbol) {
            // Empty symbols are ignored, and the Contains check prevents a duplicate entry.
            if(String.IsNullOrEmpty(symbol)) return;
            if(ContainsScriptingSymbol(group, symbol)) return;

            string symbols = PlayerSettings.GetScriptingDefineSymbolsForGroup(group) ?? String.Empty; // the currently defined symbols
            // When nothing is defined yet, the stored string becomes ";SYMBOL". The empty first
            // entry is harmless because ContainsScriptingSymbol never matches an empty entry
            // against a non-empty symbol.
            PlayerSettings.SetScriptingDefineSymbolsForGroup(group, symbols + ";" + symbol);
        }

        public static void RemoveScriptingSymbol(BuildTargetGroup group, string symbol) {
            if(String.IsNullOrEmpty(symbol)) return;
            // Exits early when the symbol is absent, which avoids rewriting the settings string
            // needlessly.
            if(!ContainsScriptingSymbol(group, symbol)) return;

            string symbols = PlayerSettings.GetScriptingDefineSymbolsForGroup(group) ?? String.Empty; // the currently defined symbols
            // The symbol is escaped into a regex pattern. The pattern removes the symbol
            // together with the separator before it, so "A;B;C" without "B" becomes "A;C". The
            // pattern is anchored to whole entries, so text inside longer symbols is kept.
            PlayerSettings.SetScriptingDefineSymbolsForGroup(group, Regex.Replace(symbols, "(^|;)\\s*" + Regex.Escape(symbol) + "\\s*(?=;|$)", ""));
        }

        /// <summary>
        /// The match is exact and case-sensitive per entry after trimming, so "FOO" does not match
        /// "foo" or "FOO_BAR". Null or empty symbols always report false.
        /// </summary>
        public static bool ContainsScriptingSymbol(BuildTargetGroup group, string symbol) {
            if(String.IsNullOrEmpty(symbol)) return false;

            string symbols = PlayerSettings.GetScriptingDefineSymbolsForGroup(group) ?? String.Empty; // the currently defined symbols
            string[] array = symbols.Split(';');
            for(int i = 0; i < array.Length; i++) {
                if(array[i].Trim().Equals(symbol)) return true;
            }
            return false;
        }

        /// <summary>
        /// Gets the Platform as defined in Unity platform defines.
        /// </summary>
        /// <returns>The runtime platform from defines.</returns>
        public static Rewired.Platforms.Platform GetRuntimePlatformFromDefines() {
            // Returns the first define in array order that names a target platform. Example:
            // "UNITY_STANDALONE_WIN" becomes "STANDALONE_WIN", looks up index 0 and returns
            // Windows. A define like "unity_android" misses the case-sensitive table but parses
            // through the Enum.Parse fallback.
            string[] array = EditorUserBuildSettings.activeScriptCompilationDefines;
            if(array == null) return Rewired.Platforms.Platform.Unknown;
            for(int i = 0; i < array.Length; i++) {
                var s = array[i];
                if(String.IsNullOrEmpty(s)) continue;
                // The prefix test ignores case, but the table lookup below does not.
                if(!s.StartsWith("UNITY_", StringComparison.OrdinalIgnoreCase)) continue;
                s = s.Substring("UNITY_".Length);

                if(String.IsNullOrEmpty(s)) continue;
                // Editor defines such as "UNITY_EDITOR_WIN" describe the editor host, not the
                // build target. They are left to GetEditorPlatformFromDefines.
                if(s.StartsWith("EDITOR", StringComparison.OrdinalIgnoreCase)) continue;

                if(_platformDefinesToRuntimePlatformDict == null) {
                    // The capacity of 34 equals the number of entries, indices 0 to 33, each of
                    // which has a case in the switch.
                    _platformDefinesToRuntimePlatformDict = new Dictionary<string, int>(34);

                    // Standalone
                    _platformDefinesToRuntimePlatformDict.Add("STANDALONE_WIN", 0);
                    _platformDefinesToRuntimePlatformDict.Add("STANDALONE_OSX", 1);
                    _platformDefinesToRuntimePlatformDict.Add("STANDALONE_LINUX", 2);

                    // Store
                    _platformDefinesToRuntimePlatformDict.Add("METRO_8_0", 3);
                    _platformDefinesToRuntimePlatformDict.Add("METRO_8_1", 4);
                    _platformDefinesToRuntimePlatformDict.Add("WINRT", 5);
                    _platformDefinesToRuntimePlatformDict.Add("METRO", 6);

                    // Webplayer
                    _platformDefinesToRuntimePlatformDict.Add("WEBPLAYER", 7);

                    // iOS
                    _platformDefinesToRuntimePlatformDict.Add("IOS", 8);
                    _platformDefinesToRuntimePlatformDict.Add("IPHONE", 9);
                    _platformDefinesToRuntimePlatformDict.Add("TVOS", 10);

                    // Android
                    _platformDefinesToRuntimePlatformDict.Add("ANDROID", 11);

                    // Windows Phone
                    _platformDefinesToRuntimePlatformDict.Add("WP8", 12);
                    _platformDefinesToRuntimePlatformDict.Add("WP_8_1", 13);

                    // BlackBerry
                    _platformDefinesToRuntimePlatformDict.Add("BLACKBERRY", 14);
                    _platformDefinesToRuntimePlatformDict.Add("BB10", 15);

                    // PlayStation
                    _platformDefinesToRuntimePlatformDict.Add("PS3", 16);
                    _platformDefinesToRuntimePlatformDict.Add("PS4", 17);
                    _platformDefinesToRuntimePlatformDict.Add("PSP2", 18);
                    _platformDefinesToRuntimePlatformDict.Add("PSM", 19);

                    // Xbox
                    _platformDefinesToRuntimePlatformDict.Add("XBOX360", 20);
                    _platformDefinesToRuntimePlatformDict.Add("XBOXONE", 21);

                    // Wii
                    _platformDefinesToRuntimePlatformDict.Add("WII", 22);
                    _platformDefinesToRuntimePlatformDict.Add("WIIU", 23);

                    // Flash
                    _platformDefinesToRuntimePlatformDict.Add("FLASH", 24);

                    // SmartTV
                    _platformDefinesToRuntimePlatformDict.Add("STV", 25);
                    _platformDefinesToRuntimePlatformDict.Add("TIZEN", 26);
                    _platformDefinesToRuntimePlatformDict.Add("SAMSUNGTV", 27);

                    // Other
                    _platformDefinesToRuntimePlatformDict.Add("XENON", 28);
                    _platformDefinesToRuntimePlatformDict.Add("NACL", 29);
                    _platformDefinesToRuntimePlatformDict.Add("NACL_WEBPLAYER", 30);
                    _platformDefinesToRuntimePlatformDict.Add("NACL_CHROME", 31);
                    _platformDefinesToRuntimePlatformDict.Add("PEPPER", 32);
                    _platformDefinesToRuntimePlatformDict.Add("WEBGL", 33);
                }

                int index;
                // Several defines share one Platform. For example, indices 3 to 6 all return
                // WindowsAppStore, and IOS and IPHONE both return iOS.
                if(_platformDefinesToRuntimePlatformDict.TryGetValue(s, out index)) {
                    switch(index) {
                        case 0: return Rewired.Platforms.Platform.Windows;
                        case 1: return Rewired.Platforms.Platform.Mac;
                        case 2: return Rewired.Platforms.Platform.Linux;

                        // Store
                        case 3:
                        case 4:
                        case 5:
                        case 6: return Rewired.Platforms.Platform.WindowsAppStore;
                        case 7: return Rewired.Platforms.Platform.Web;
                        case 8:
                        case 9: return Rewired.Platforms.Platform.iOS;
                        case 10: return Rewired.Platforms.Platform.tvOS;
                        case 11: return Rewired.Platforms.Platform.Android;
                        case 12:
                        case 13: return Rewired.Platforms.Platform.WindowsPhone;
                        case 14:
                        case 15: return Rewired.Platforms.Platform.BlackBerry;
                        case 16: return Rewired.Platforms.Platform.PS3;
                        case 17: return Rewired.Platforms.Platform.PS4;
                        case 18: return Rewired.Platforms.Platform.PSVita;
                        case 19: return Rewired.Platforms.Platform.PSMobile;
                        case 20: return Rewired.Platforms.Platform.Xbox360;
                        case 21: return Rewired.Platforms.Platform.XboxOne;
                        case 22: return Rewired.Platforms.Platform.Wii;
                        case 23: return Rewired.Platforms.Platform.WiiU;
                        case 24: return Rewired.Platforms.Platform.Flash;
                        case 25: return Rewired.Platforms.Platform.SmartTV;
                        case 26: return Rewired.Platforms.Platform.Tizen;
                        case 27: return Rewired.Platforms.Platform.SamsungTV;
                        case 28: return Rewired.Platforms.Platform.Xenon;
                        case 29: return Rewired.Platforms.Platform.NaCl;
                        case 30: return Rewired.Platforms.Platform.NaClWebPlayer;
                        case 31: return Rewired.Platforms.Platform.NaClChrome;
                        case 32: return Rewired.Platforms.Platform.Pepper;
                        case 33: return Rewired.Platforms.Platform.WebGL;
                    }
                }

                // Fallback for defines missing from the table. A suffix that parses
                // case-insensitively as a Platform name is accepted. Enum.Parse also accepts
                // numeric strings and comma-separated lists; suffixes starting with a digit, such as
                // version defines, are skipped. Defines that fail to parse throw, are swallowed, and
                // the scan continues.
                if(Char.IsDigit(s[0])) continue;
                try {
                    return (Rewired.Platforms.Platform)Enum.Parse(typeof(Rewired.Platforms.Platform), s, true);
                } catch {
                    // not a platform define
                }
            }
            // Reached when the array is empty or no define maps to a platform.
            return Rewired.Platforms.Platform.Unknown;
        }

        /// <summary>
        /// Gives a platform only for Web targets, taken from the editor host OS. Every other
        /// platform, and any host other than Windows, Mac or Linux, yields Unknown.
        /// </summary>
        public static Rewired.Platforms.WebplayerPlatform GetWebplayerPlatformFromDefines(Rewired.Platforms.Platform platform) {
            string[] array = EditorUserBuildSettings.activeScriptCompilationDefines;
            // The defines array here serves only this null check. The actual platform comes from
            // GetEditorPlatformFromDefines, which reads the defines again.
            if(array == null) return Rewired.Platforms.WebplayerPlatform.Unknown;
            if(platform == Rewired.Platforms.Platform.Web) {
                Rewired.Platforms.EditorPlatform editorPlatform = GetEditorPlatformFromDefines();
                if(editorPlatform == Rewired.Platforms.EditorPlatform.Windows) return Rewired.Platforms.WebplayerPlatform.Windows;
                if(editorPlatform == Rewired.Platforms.EditorPlatform.Mac) return Rewired.Platforms.WebplayerPlatform.Mac;
                if(editorPlatform == Rewired.Platforms.EditorPlatform.Linux) return Rewired.Platforms.WebplayerPlatform.Linux;
            }
            return Rewired.Platforms.WebplayerPlatform.Unknown;
        }

        /// <summary>
        /// Scans the same defines as GetRuntimePlatformFromDefines but keeps only those whose
        /// suffix starts with "EDITOR". It returns the first exact host match, or None.
        /// </summary>
        public static Rewired.Platforms.EditorPlatform GetEditorPlatformFromDefines() {
            string[] array = EditorUserBuildSettings.activeScriptCompilationDefines;
            if(array == null) return Rewired.Platforms.EditorPlatform.None;
            for(int i = 0; i < array.Length; i++) {
                var s = array[i];
                if(String.IsNullOrEmpty(s)) continue;
                if(!s.StartsWith("UNITY_", StringComparison.OrdinalIgnoreCase)) continue;
                s = s.Substring("UNITY_".Length);

                if(String.IsNullOrEmpty(s)) continue;
                if(!s.StartsWith("EDITOR", StringComparison.OrdinalIgnoreCase)) continue;

                // These comparisons are exact and case-sensitive. Plain "UNITY_EDITOR" passes the
                // prefix test but matches none of them, so the scan continues.
                if(s == "EDITOR_WIN") return Rewired.Platforms.EditorPlatform.Windows;
                if(s == "EDITOR_OSX") return Rewired.Platforms.EditorPlatform.Mac;
                if(s == "EDITOR_LINUX") return Rewired.Platforms.EditorPlatform.Linux;
            }
            return Rewired.Platforms.EditorPlatform.None;
        }

        /// <summary>
        /// Returns null for a null prefab. Otherwise the instance gets a sibling-unique name, is
        /// placed under the parent when one is given, and is optionally registered for undo, in
        /// that order.
        /// </summary>
        public static GameObject InstantiatePrefab(GameObject prefab, string name, Transform parent, bool breakPrefab, bool registerUndo) {
            if(prefab == null) return null;

            GameObject instance;
            if(!breakPrefab) {
                // Keeps the link to the prefab asset. The else branch makes an unlinked copy at
                // the origin with identity rotation.
                instance = (GameObject)PrefabUtility.InstantiatePrefab(prefab);
            } else { // break the prefab
                instance = (GameObject)UnityEngine.Object.Instantiate(prefab, Vector3.zero, Quaternion.identity);
            }

            // Uniqueness is checked against the parent's existing children before the instance is
            // attached, so the instance's own name cannot clash with itself.
            instance.name = GetUniqueNameForSibling(parent, name);
            if(parent != null) {
                SetParentAndAlign(instance, parent.gameObject);
            }
            // Registered last, so the undo label uses the final unique name.
            if(registerUndo) Undo.RegisterCreatedObjectUndo(instance, "Create " + instance.name);

            return instance;
        }

        /// <summary>
        /// Unlike the overload above, this leaves the instance unparented and keeps the name Unity
        /// gives it. For the Object.Instantiate branch, that name ends in "(Clone)".
        /// </summary>
        public static GameObject InstantiatePrefab(GameObject prefab, bool breakPrefab, bool registerUndo) {
            if(prefab == null) return null;

            GameObject instance;
            if(!breakPrefab) {
                instance = (GameObject)PrefabUtility.InstantiatePrefab(prefab);
                if(registerUndo) Undo.RegisterCreatedObjectUndo(instance, "Create " + instance.name);
            } else { // break the prefab
                instance = (GameObject)UnityEngine.Object.Instantiate(prefab, Vector3.zero, Quaternion.identity);
                if(registerUndo) Undo.RegisterCreatedObjectUndo(instance, "Create " + instance.name);
            }

            return instance;
        }

        /// <summary>
        /// Returns null when no asset of type T is at the path.
        /// </summary>
        public static T InstantiatePrefab<T>(string path, bool breakPrefab) where T : UnityEngine.Object {
            // LoadAssetAtPath combined with "as T" yields null both when nothing is at the path
            // and when the asset is not a T. The null check covers both cases.
            T prefab = AssetDatabase.LoadAssetAtPath(path, typeof(T)) as T;
            if(prefab == null) return null;
            if(!breakPrefab) return (T)PrefabUtility.InstantiatePrefab(prefab);
            // break the prefab
            return (T)UnityEngine.Object.Instantiate(prefab, Vector3.zero, Quaternion.identity);
        }

        public static T InstantiatePrefabByGuid<T>(string fileGuid, bool breakPrefab) where T : UnityEngine.Object {
            // A GUID that resolves to no asset leads to a failed load in InstantiatePrefab<T>, and
            // so to null.
            string path = AssetDatabase.GUIDToAssetPath(fileGuid);
            return InstantiatePrefab<T>(path, breakPrefab);
        }

        public static GameObject InstantiatePrefabByGuid(string fileGuid, string name, Transform parent, bool breakPrefab, bool registerUndo) {
            // When the GUID resolves to no GameObject, the method returns null before any
            // instantiation.
            GameObject prefab = AssetTools.LoadAssetFromGUID<GameObject>(fileGuid);
            if(prefab == null) return null;
            return UnityTools.InstantiatePrefab(prefab, name, parent, breakPrefab, registerUndo);
        }

        public static GameObject InstantiatePrefabByGuid(string fileGuid, bool breakPrefab, bool registerUndo) {
            GameObject prefab = AssetTools.LoadAssetFromGUID<GameObject>(fileGuid);
            if(prefab == null) return null;
            return UnityTools.InstantiatePrefab(prefab, breakPrefab, registerUndo);
        }

        public static string GetUniqueNameForSibling(Transform parent, string name) {
            // Thin wrapper over the editor utility, so that callers in this class share one entry
            // point.
            return GameObjectUtility.GetUniqueNameForSibling(parent, name);
        }

        public static void SetParentAndAlign(GameObject child, GameObject parent) {
            if(child == null) return;
            if(parent == null) return;
            // Parents the child and aligns it to the parent in the way the editor does for new
            // objects.
            GameObjectUtility.SetParentAndAlign(child, parent);
            Transform t = child.transform;
            // SetParent with worldPositionStays false keeps the child's local position, rotation
            // and scale as they are relative to the new parent, rather than preserving its world
            // placement.
            t.SetParent(parent.transform, false);
        }

        /// <summary>
        /// Thin pass-throughs to UnityEditor.Undo. Callers record changes through these names
        /// instead of calling Undo directly.
        /// </summary>
        public static class UndoHelper {

            public static void RegisterCreatedObject(UnityEngine.Object obj, string name) {
                Undo.RegisterCreatedObjectUndo(obj, name);
            }

            public static void RegisterCompleteObject(UnityEngine.Object obj, string name) {
                Undo.RegisterCompleteObjectUndo(obj, name);
            }

            public static void DestroyObject(UnityEngine.Object obj) {
                // Destroys the object at once while recording it, so an undo restores it.
                Undo.DestroyObjectImmediate(obj);
            }

            public static void RecordObject(UnityEngine.Object obj, string name) {
                // Must be called before the object is modified, so that the change can be undone.
                Undo.RecordObject(obj, name);
            }
        }
    }
}
