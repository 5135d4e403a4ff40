/*
 * Normalizes path separators and writes byte arrays to disk. Both conversion methods return null
 * and empty input as is, and otherwise replace every matching separator in one pass. For example,
 * "Assets\Data\x.bin" becomes "Assets/Data/x.bin". WriteBinaryFile reports failure as false
 * instead of throwing.
 */
using UnityEngine;
using UnityEditor;
using UnityEngine.Events;
using System;
using System.IO;
using Rewired;

#pragma warning disable 0219 // variable is assigned but its value is never used
#pragma warning disable CS1591

namespace Rewired.Editor.EditorUtils {
    [CustomObfuscation(rename = false)]
    [CustomClassObfuscation(renamePubIntMembers = false, renamePrivateMembers = true)]
    internal static class FileTools {

        /// <summary>
        /// Converts back slashes to forward slashes. Only replaces if needed.
        /// </summary>
        public static string ConvertBackslashes(string path) {
            if(path == null) return path;
            if(path == string.Empty) return string.Empty;
            return path.Replace('\\', '/');
        }

        /// <summary>
        /// Converts forward slashes to the platform's directory separator character. Only replaces if needed.
        /// </summary>
        public static string ConvertSlashesToDirectorySeparatorChar(string path) {
            if(path == null) return path;
            if(path == string.Empty) return string.Empty;
            // On platforms where the separator is already '/', the string comes back unchanged.
            return path.Replace('/', System.IO.Path.DirectorySeparatorChar);
        }

        public static bool WriteBinaryFile(string pathAndFileName, byte[] bytes) {
            try {
                // FileMode.Create overwrites an existing file or creates a new one. The using
                // blocks close the writer and the stream before returning.
                using(var stream = new System.IO.FileStream(pathAndFileName, System.IO.FileMode.Create))
                using(var writer = new System.IO.BinaryWriter(stream)) {
                    writer.Write(bytes);
                }
            } catch {
                // Any exception, such as a missing directory or denied access, gives false, and
                // the exception itself is discarded.
                return false;
            }
            return true;
        }
    }
}
