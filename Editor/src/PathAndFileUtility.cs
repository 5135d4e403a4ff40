/*
 * Static path and file helpers that convert separators, passing null and empty strings through
 * unchanged, and write bytes to a file, reporting failure as false instead of throwing.
 */
using System;
using System.IO;

///<summary>
/// General file utility methods
///</summary>
internal static class PathAndFileUtility {
    public static string ToForwardSlashes(string path) {
        if(path == null || path == "") return path;
        return path.Replace('\\', '/');
    }

    public static string ToNativeSeparators(string path) {
        if(path == null || path == "") return path;
        return path.Replace('/', Path.DirectorySeparatorChar);
    }

    public static bool WriteBytesToFile(string path, byte[] bytes) {
        try {
            // FileMode.Create truncates an existing file, and Write(byte[]) stores the raw bytes
            // with no length prefix.
            using(FileStream fs = new FileStream(path, FileMode.Create)) {
                using(BinaryWriter w = new BinaryWriter(fs)) w.Write(bytes);
            }
            return true;
        } catch { // something went wrong
            return false;
        }
    }
}
