// Replacement of the input system's core runtime (not the real library): string helpers.
using System.Text;

namespace Rewired.Utils {

    public static class StringTools {

        /// <summary>
        /// The name to store for the entry at ownIndex of names: trimmed (null gives an empty
        /// string) and, when another entry already has it, made unique with the first free number:
        /// "Jump 2", "Jump 3"... (with numberInParentheses: "Jump (2)").
        /// </summary>
        public static string VerifyName(string name, int ownIndex, string[] names, bool numberInParentheses) {
            name = name == null ? string.Empty : name.Trim();
            if(names == null || !IsTaken(name, ownIndex, names)) return name;
            for(int number = 2; ; number++) {
                string candidate = numberInParentheses ? name + " (" + number + ")" : name + " " + number;
                if(!IsTaken(candidate, ownIndex, names)) return candidate;
            }
        }

        private static bool IsTaken(string name, int ownIndex, string[] names) {
            for(int i = 0; i < names.Length; i++) {
                if(i == ownIndex) continue;
                if(names[i] != null && names[i].Trim() == name) return true;
            }
            return false;
        }

        /// <summary>
        /// Puts a space before each capital that follows a lower-case letter or digit ("MoveSpeed"
        /// becomes "Move Speed"). With preserveAcronyms a run of capitals stays together and is
        /// split from a following word ("HTMLParser" becomes "HTML Parser").
        /// </summary>
        public static string AddSpacesToSentence(string text, bool preserveAcronyms) {
            if(string.IsNullOrEmpty(text)) return text;
            var result = new StringBuilder(text.Length * 2);
            result.Append(text[0]);
            for(int i = 1; i < text.Length; i++) {
                char c = text[i];
                char previous = text[i - 1];
                if(char.IsUpper(c) && previous != ' ') {
                    bool afterWord = char.IsLower(previous) || char.IsDigit(previous);
                    bool endOfAcronym = preserveAcronyms && char.IsUpper(previous) && i + 1 < text.Length && char.IsLower(text[i + 1]);
                    if(afterWord || endOfAcronym) result.Append(' ');
                }
                result.Append(c);
            }
            return result.ToString();
        }
    }
}
