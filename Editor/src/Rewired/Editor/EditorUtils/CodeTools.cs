using System;
using System.CodeDom.Compiler;

namespace Rewired.Editor.EditorUtils {
    using System.Text.RegularExpressions;

    [CustomClassObfuscation(renamePubIntMembers = false, renamePrivateMembers = true)]
    [CustomObfuscation(rename = false)]
    internal static class CodeTools {

        /// <summary>
        /// Determines if the given string is a valid class or variable (which are subset of features).
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public static bool IsValidClassOrVariableName(string name) {
            if(string.IsNullOrEmpty(name)) return false;
            return CodeGenerator.IsValidLanguageIndependentIdentifier(name);
        }

        /// <summary>
        /// Determines if the given string is a valid namespace name.
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public static bool IsValidNamespace(string name) {
            if(string.IsNullOrEmpty(name)) return false;

            // Check for invalid characters and an invalid first character
            if(Regex.IsMatch(name, @"[^0-9a-zA-Z@_\.]")) return false;
            // The first character may not be a digit, space or dot. "1Game" and ".Game" fail,
            // "Game.Input" passes. A trailing dot is rejected next.
            if(Regex.IsMatch(name, @"^([0-9 \.])")) return false;

            if(name.EndsWith(".")) return false;

            return true;
        }

        /// <summary>
        /// Converts the given class or variable name to a valid class or variable name.
        /// </summary>
        public static string SanitizeClassOrVariableName(string name) {
            if(string.IsNullOrEmpty(name)) return string.Empty;

            // Replace all bad characters
            name = Regex.Replace(name, "[^0-9a-zA-Z@_]", "_");

            // Fix first character
            name = Regex.Replace(name, "^([0-9])", "_$1");

            // Example: "2D Pad" becomes "2D_Pad", then "_2D_Pad". Only a leading digit is
            // prefixed; '@' is kept wherever it appears.
            return name;
        }

        /// <summary>
        /// Converts the given namespace name to a valid namespace name.
        /// </summary>
        public static string SanitizeNamespace(string name) {
            if(string.IsNullOrEmpty(name)) return string.Empty;

            // Replace all bad characters
            name = Regex.Replace(name, "[^0-9a-zA-Z@_\\.]", "_");

            // Fix first character
            name = Regex.Replace(name, "^([0-9])", "_$1");

            // Dots are kept here, so "My.Game 2" becomes "My.Game_2". A leading dot is not
            // altered.
            return name;
        }

        /// <summary>
        /// Converts the given friendly name (like a variable or property name) to a valid subset up for generation.
        /// </summary>
        public static string SanitizeFriendlyName(string name) {
            if(string.IsNullOrEmpty(name)) return string.Empty;

            // Replace slashes and quotes with spaces
            name = Regex.Replace(name, @"[/\\""\']", " ");

            // Collapse multiple spaces
            name = Regex.Replace(name, @"[ ]+", " ");

            // The trim runs after the collapse, so "/a//b/" ends as "a b" with single inner spaces
            // and none at the ends.
            name = name.Trim();

            return name;
        }

        /// <summary>
        /// Renames the given variable name if it conflicts with a class name.
        /// </summary>
        /// <param name="className"></param>
        /// <param name="variableName"></param>
        /// <returns></returns>
        public static string CompareToClassName(string className, string variableName) {
            // The comparison is ordinal and case-sensitive, so "Foo" and "foo" do not conflict.
            // Only one underscore is added.
            if(className != variableName) return variableName;
            // Variable naming conflicts with class name. Rename the variable.
            variableName = "_" + variableName;
            Logger.LogWarning("A variable name cannot be the same as its parent class. Const has been renamed to \"" + variableName + "\"");
            return variableName;
        }

        /// <summary>
        /// Converts a variable name to a friendlier display name.
        /// </summary>
        /// <param name="fieldName"></param>
        /// <returns></returns>
        public static string VariableNameToDisplayName(string fieldName) {
            if(string.IsNullOrEmpty(fieldName)) return fieldName;

            // Remove bad characters
            fieldName = Regex.Replace(fieldName, "[^a-zA-Z0-9_]", "");
            // Underscore runs are collapsed before the "m_" check, so "m__speed" becomes "m_speed"
            // and then "speed".
            fieldName = Regex.Replace(fieldName, "[_]{2,}", "_");

            // Remove m_ if found, as it's just the unity convention for local class members. If this is actually a field, it's best to do away with it.
            if(fieldName.StartsWith("m_") && fieldName.Length > 2) {
                // The length check keeps a bare "m_" from becoming empty; it turns into a single
                // space and is trimmed away.
                fieldName = fieldName.Substring(2);
            }

            // Replace underscores with spaces
            fieldName = Regex.Replace(fieldName, @"[_]", " ");

            fieldName = fieldName.Trim();

            // Uppercase first letters
            MatchCollection matches = Regex.Matches(fieldName, @"\b([a-z])");
            // Upper-casing one a-z letter keeps the string length, so match indexes stay valid in
            // the char array.
            char[] cs = fieldName.ToCharArray();
            for(int i = 0; i < matches.Count; i++) {
                int index = matches[i].Index;
                cs[index] = cs[index].ToString().ToUpper()[0];
            }
            fieldName = Rewired.Utils.StringTools.AddSpacesToSentence(new string(cs), false);

            // Letters followed by digits are split, e.g. "Axis2" becomes "Axis 2".
            return Regex.Replace(fieldName, @"([a-zA-Z_]+)([0-9]+)", "$1 $2");
        }
    }
}
