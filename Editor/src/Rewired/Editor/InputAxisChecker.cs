/*
 * Treats the Unity Input Manager asset as plain text lines and adds YAML axis entries for the axes
 * listed in a JSON settings asset. Both public methods rely on GetAxisNames, which collects names
 * from "m_Name:" lines, to decide whether an axis already exists. AddInputAxes builds all new
 * entries in one buffer, inserts them after the existing entries under "m_Axes:", and writes the
 * file only when at least one axis was added.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.Json;
using UnityEngine;

namespace Rewired.Editor {

    /// <summary>
    /// Checks and adds the axes of the Unity Input Manager (ProjectSettings/InputManager.asset). The
    /// settings text asset lists the axes to add as JSON: { "axes": [ { "name": "Joy1Axis1",
    /// "type": 2, "axis": 0, "joyNum": 1, ... } ] }, with the Input Manager's axis fields.
    /// </summary>
    internal static class InputAxisChecker {

        private static readonly string[] stringFields = { "descriptiveName", "descriptiveNegativeName", "negativeButton", "positiveButton", "altNegativeButton", "altPositiveButton" };
        private static readonly string[] numberFields = { "gravity", "dead", "sensitivity", "snap", "invert", "type", "axis", "joyNum" };

        private static string InputManagerAssetPath { get { return EditorManager.ProjectSettingsPath + "/InputManager.asset"; } }

        public static bool IsAxisDefined(string axisName) {
            if(!File.Exists(InputManagerAssetPath)) return false;
            // The name must match exactly, after trimming. A missing asset file counts as no axes
            // defined.
            return GetAxisNames(File.ReadAllLines(InputManagerAssetPath)).Contains(axisName);
        }

        /// <summary>
        /// Appends the settings' axes that the Input Manager does not define yet. Returns how many were
        /// added, or -1 when the settings cannot be read or the file cannot be written (it is then left as it was).
        /// </summary>
        public static int AddInputAxes(TextAsset settings) {
            try {
                // When the asset file is missing, the code starts from a minimal header whose last
                // line is an empty "m_Axes:" key.
                List<string> lines = File.Exists(InputManagerAssetPath)
                    ? new List<string>(File.ReadAllLines(InputManagerAssetPath))
                    : new List<string> { "%YAML 1.1", "%TAG !u! tag:unity3d.com,2011:", "--- !u!13 &1", "InputManager:", "  m_ObjectHideFlags: 0", "  serializedVersion: 2", "  m_Axes:" };
                // An empty list written on one line is rewritten as a bare key, so that entries
                // can be inserted on the lines below it.
                int empty = lines.FindIndex(l => l.Trim() == "m_Axes: []"); // an empty list, as Unity writes it
                if(empty >= 0) lines[empty] = lines[empty].Replace("m_Axes: []", "m_Axes:");
                // Without an "m_Axes:" line there is no place to insert, so the method returns -1
                // and writes nothing.
                if(!lines.Exists(l => l.Trim() == "m_Axes:")) return -1;
                List<string> defined = GetAxisNames(lines.ToArray());
                var added = new StringBuilder();
                int count = 0;
                using(JsonDocument json = JsonDocument.Parse(settings.text)) {
                    foreach(JsonElement axis in json.RootElement.GetProperty("axes").EnumerateArray()) {
                        string name = axis.GetProperty("name").GetString();
                        if(defined.Contains(name)) continue;
                        // Recording the name here also skips a second axis with the same name
                        // later in the settings.
                        defined.Add(name);
                        added.Append("  - serializedVersion: 3\n    m_Name: ").Append(name).Append('\n');
                        foreach(string field in stringFields) {
                            JsonElement value;
                            added.Append("    ").Append(field).Append(": ").Append(axis.TryGetProperty(field, out value) ? value.GetString() : "").Append('\n');
                        }
                        foreach(string field in numberFields) {
                            JsonElement value;
                            // Booleans become 1 or 0 through ToNumber, and a missing field is
                            // written as 0.
                            added.Append("    ").Append(field).Append(": ").Append(axis.TryGetProperty(field, out value) ? ToNumber(value) : "0").Append('\n');
                        }
                        count++;
                    }
                }
                // The scan starts on the line after the key and skips lines indented by two
                // spaces, stopping at the next "  m_" key. For example, with the key at index 6
                // and entries on 7 to 40, end becomes 41.
                int end = lines.FindIndex(l => l.Trim() == "m_Axes:") + 1;
                while(end < lines.Count && lines[end].StartsWith("  ") && !lines[end].StartsWith("  m_")) end++;
                // The trailing newline is trimmed because the lines are joined with "\n" when the
                // file is written.
                lines.Insert(end, added.ToString().TrimEnd('\n'));
                if(count > 0) File.WriteAllText(InputManagerAssetPath, string.Join("\n", lines) + "\n");
                return count;
            } catch(Exception ex) {
                Logger.LogError("Unable to add the Input Manager axes: " + ex.Message, false);
                return -1;
            }
        }

        private static List<string> GetAxisNames(string[] lines) {
            var names = new List<string>();
            foreach(string line in lines) {
                string trimmed = line.Trim();
                // Any trimmed line that starts with "m_Name:" is counted, wherever it sits in the
                // file.
                if(trimmed.StartsWith("m_Name:")) names.Add(trimmed.Substring("m_Name:".Length).Trim());
            }
            return names;
        }

        private static string ToNumber(JsonElement value) {
            if(value.ValueKind == JsonValueKind.True) return "1";
            if(value.ValueKind == JsonValueKind.False) return "0";
            return value.GetRawText();
        }
    }
}
