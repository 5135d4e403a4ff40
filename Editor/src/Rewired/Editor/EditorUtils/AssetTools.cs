/*
 * Wraps Unity's AssetDatabase lookups between assets, their project paths and their GUIDs, turning
 * null or empty results into null so callers only test one value. LoadAssetFromGUID and GetGUID go
 * through GetAssetPathFromGUID and GetAssetPath first, so a bad input stops before the final
 * AssetDatabase call. GetAssetNames builds on LoadAssetFromGUID, loading each GUID in turn and
 * collecting the names of those that load.
 */
using System;
using System.Collections.Generic;
using Rewired.Utils;
using UnityEngine;
using UnityEditor;

#pragma warning disable 0219 // variable is assigned but its value is never used

namespace Rewired.Editor.EditorUtils {
    [CustomClassObfuscation(renamePubIntMembers = false, renamePrivateMembers = true)]
    [CustomObfuscation(rename = false)]
    internal static class AssetTools {
        /// <summary>
        /// Returns null for a null or empty GUID, for a GUID with no path, or when the asset at
        /// that path is not a T, since the as cast yields null.
        /// </summary>
        public static T LoadAssetFromGUID<T>(string guid) where T : UnityEngine.Object {
            string path = GetAssetPathFromGUID(guid);
            if(path == null) return null;
            return AssetDatabase.LoadAssetAtPath(path, typeof(T)) as T;
        }

        public static string GetGUID(UnityEngine.Object asset) {
            var path = GetAssetPath(asset);
            if(path == null) return null;
            return AssetDatabase.AssetPathToGUID(path);
        }

        /// <summary>
        /// GUIDToAssetPath gives an empty string for an unknown GUID, so both null and empty
        /// collapse to null here.
        /// </summary>
        public static string GetAssetPathFromGUID(string guid) {
            if(guid == null) return null;
            if(guid == string.Empty) return null;
            string path = AssetDatabase.GUIDToAssetPath(guid);
            if(path == null) return null;
            if(path == string.Empty) return null;
            return path;
        }

        public static string GetAssetPath(UnityEngine.Object asset) {
            if(asset == null) return null;
            string path = AssetDatabase.GetAssetPath(asset);
            if(path == null) return null;
            if(path == string.Empty) return null;
            return path;
        }

        public static void UnloadAsset(UnityEngine.Object asset) {
            // 5.4 has a bug where if you free an asset that is the asset of a preview editor, it
            // results in a crash. This does not occur in 5.5 and above.
            // To be safe, just don't unload until 5.4.1, or 5.5
            if(Rewired.Utils.UnityTools.unityVersion < Rewired.Utils.UnityTools.UnityVersion.Unity_5_4_1) return;
            Resources.UnloadAsset(asset);
        }

        /// <summary>
        /// Clears results, then adds the name of each GUID that loads as T, and returns how many
        /// were added. For example, three GUIDs where one fails to load give a count of 2. If
        /// either argument is null, returns 0 and leaves results untouched.
        /// </summary>
        public static int GetAssetNames<T>(string[] guids, List<string> results) where T : UnityEngine.Object {
            if(guids != null) {
                if(results != null) {
                    results.Clear();
                    for(int i = 0; i < guids.Length; i++) {
                        T asset = LoadAssetFromGUID<T>(guids[i]);
                        // default(T) is null for this reference type, so GUIDs that failed to load
                        // are skipped.
                        if(!EqualityComparer<T>.Default.Equals(asset, default(T))) {
                            results.Add(asset.name);
                        }
                    }
                    return results.Count;
                }
            }
            return 0;
        }
    }
}
