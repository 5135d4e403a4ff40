// Stand-in for the Unity engine's input and screen (the host's part): scripted input that the next
// matching IMGUI control takes, and the lines each drawn control wrote in the last pass.
using System;
using System.Collections.Generic;

namespace UnityEngine {

    public static class StandInInput {

        private enum Kind { Click, Type, Choose, Answer }

        private sealed class Pending {
            public Kind kind;
            public string target, value;
            public override string ToString() { return kind.ToString().ToLowerInvariant() + " " + target + (value != null ? " = " + value : ""); }
        }

        private static readonly List<Pending> pending = new List<Pending>();
        private static List<string> lines = new List<string>();
        private static List<string> lastLines = new List<string>();
        private static readonly Dictionary<string, Rect> clickRects = new Dictionary<string, Rect>();

        /// <summary>
        /// Stand-in only: set by the host for the input event of a frame (a MouseDown at the clicked
        /// control); controls take scripted input only then, never on Layout or Repaint.
        /// </summary>
        public static bool InputPass { get; set; }

        /// <summary>Stand-in only: where the control that the first queued click targets was drawn in the last pass.</summary>
        public static Rect? ClickTarget {
            get {
                Pending p = pending.Find(x => x.kind == Kind.Click);
                Rect rect;
                return p != null && clickRects.TryGetValue(Norm(p.target), out rect) ? rect : (Rect?)null;
            }
        }

        /// <summary>Whether any queued input waits for a control.</summary>
        public static bool HasPending { get { return pending.Exists(p => p.kind != Kind.Answer); } }

        /// <summary>The next button, toggle, foldout, toolbar or popup item whose shown text equals text reports a click once.</summary>
        public static void Click(string text) { pending.Add(new Pending { kind = Kind.Click, target = text }); }

        /// <summary>The next text, int or float field with that label returns value once.</summary>
        public static void Type(string label, string value) { pending.Add(new Pending { kind = Kind.Type, target = label, value = value }); }

        /// <summary>The next popup or enum popup with that label returns that option once.</summary>
        public static void Choose(string label, string option) { pending.Add(new Pending { kind = Kind.Choose, target = label, value = option }); }

        /// <summary>The next dialog returns as if that button were pressed.</summary>
        public static void Answer(string button) { pending.Add(new Pending { kind = Kind.Answer, target = button }); }

        /// <summary>The lines the controls wrote in the last finished pass.</summary>
        public static IList<string> Screen { get { return lastLines; } }

        /// <summary>Input queued and not taken by any control yet.</summary>
        public static IList<string> Unused { get { return pending.ConvertAll(p => p.ToString()); } }

        public static void ClearUnused() { pending.Clear(); }

        public static void BeginPass() {
            lines = new List<string>();
            prefixLabel = null;
            prefixLine = -1;
            clickRects.Clear();
        }

        public static void EndPass() { lastLines = lines; }

        private static readonly List<string> notices = new List<string>();

        /// <summary>Lines shown outside any window pass (dialogs), until the host takes them.</summary>
        public static List<string> TakeNotices() {
            var taken = new List<string>(notices);
            notices.Clear();
            return taken;
        }

        public static void Notice(string line) { notices.Add(line); }

        /// <summary>Writes one screen line for a control.</summary>
        public static void Write(string line) { lines.Add(line); }

        internal static bool TakeClick(string text, Rect rect) {
            if(!clickRects.ContainsKey(Norm(text))) clickRects[Norm(text)] = new Rect(rect.x + GUI.offset.x, rect.y + GUI.offset.y, rect.width, rect.height);
            return InputPass && Take(Kind.Click, text) != null;
        }

        internal static string TakeTyped(string label) {
            Pending p = Take(Kind.Type, label);
            return p != null ? p.value : null;
        }

        internal static string TakeChosen(string label) {
            Pending p = Take(Kind.Choose, label);
            return p != null ? p.value : null;
        }

        internal static string TakeAnswer() {
            Pending p = pending.Find(x => x.kind == Kind.Answer);
            if(p != null) pending.Remove(p);
            return p != null ? p.target : null;
        }

        private static Pending Take(Kind kind, string target) {
            if(target == null || !InputPass) return null;
            Pending p = pending.Find(x => x.kind == kind && Norm(x.target) == Norm(target));
            if(p != null) pending.Remove(p);
            return p;
        }

        // ---- the controls' common behaviour, used by GUI, GUILayout, EditorGUI and EditorGUILayout ----

        internal static string Text(GUIContent content) { return content != null ? content.text ?? "" : ""; }

        private static GUIContent prefixLabel;
        private static int prefixLine = -1;

        /// <summary>A prefix label belongs to the next control, as in Unity.</summary>
        public static void PrefixLabel(GUIContent label) {
            prefixLabel = label;
            prefixLine = -1;
        }

        /// <summary>A plain label; drawn just before a control without a label of its own, it labels that control.</summary>
        public static void WriteLabel(GUIContent label) {
            if(Text(label).Length == 0) return;
            Write(Text(label));
            prefixLabel = label;
            prefixLine = lines.Count - 1;
        }

        /// <summary>The control's own label, else the prefix label or the plain label drawn just before it (whose line it takes over).</summary>
        public static GUIContent Label(GUIContent label) {
            GUIContent prefix = prefixLabel;
            int line = prefixLine;
            prefixLabel = null;
            prefixLine = -1;
            if(Text(label).Length > 0 || prefix == null) return label;
            if(line >= 0) {
                if(line != lines.Count - 1) return label;
                lines.RemoveAt(line);
            }
            return prefix;
        }

        /// <summary>Labels match with or without a closing colon.</summary>
        internal static string Norm(string text) { return text == null ? null : text.Trim().TrimEnd(':').Trim(); }

        /// <summary>A button: Click(text) with its text, or with its tooltip (telling apart buttons of the same text).</summary>
        public static bool Button(Rect rect, GUIContent content) {
            string text = Text(content);
            Write("[Button] " + text);
            return GUI.enabled && (TakeClick(text, rect) || (content != null && !string.IsNullOrEmpty(content.tooltip) && TakeClick(content.tooltip, rect))) && Changed();
        }

        public static bool Toggle(Rect rect, GUIContent label, bool value, string kind) {
            string text = Text(Label(label));
            Write("[" + kind + "] " + Norm(text) + ": " + (value ? "on" : "off"));
            if(GUI.enabled && TakeClick(text, rect)) {
                Changed();
                return !value;
            }
            return value;
        }

        public static string TextField(GUIContent label, string value) {
            string text = Text(Label(label));
            Write((text.Length > 0 ? Norm(text) + ": " : "[Text] ") + value);
            string typed = GUI.enabled ? TakeTyped(text) : null;
            if(typed == null || typed == value) return value;
            Changed();
            return typed;
        }

        public static int IntField(GUIContent label, int value) {
            string typed = TextField(label, value.ToString(System.Globalization.CultureInfo.InvariantCulture));
            int result;
            return int.TryParse(typed, System.Globalization.NumberStyles.Integer, System.Globalization.CultureInfo.InvariantCulture, out result) ? result : value;
        }

        public static float FloatField(GUIContent label, float value) {
            string typed = TextField(label, value.ToString(System.Globalization.CultureInfo.InvariantCulture));
            float result;
            return float.TryParse(typed, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out result) ? result : value;
        }

        /// <summary>A popup: Choose(label, option) or Click(option) picks that option.</summary>
        public static int Popup(Rect rect, GUIContent label, int selected, string[] options) {
            string text = Text(Label(label));
            Write("[Popup] " + (text.Length > 0 ? Norm(text) + ": " : "") + (selected >= 0 && selected < options.Length ? options[selected] : ""));
            if(!GUI.enabled) return selected;
            string chosen = TakeChosen(text);
            int index = chosen != null ? Array.IndexOf(options, chosen) : -1;
            if(index < 0) {
                for(int i = 0; i < options.Length; i++) if(TakeClick(options[i], rect)) { index = i; break; }
            }
            if(index < 0 || index == selected) return selected;
            Changed();
            return index;
        }

        /// <summary>A row of buttons of which one is selected: Click(item) selects it.</summary>
        public static int Toolbar(Rect rect, int selected, string[] items) {
            Write("[Toolbar] " + string.Join(" | ", Array.ConvertAll(items, i => Array.IndexOf(items, i) == selected ? "*" + i + "*" : i)));
            if(!GUI.enabled) return selected;
            for(int i = 0; i < items.Length; i++) {
                if(TakeClick(items[i], rect)) {
                    if(i != selected) Changed();
                    return i;
                }
            }
            return selected;
        }

        private static bool Changed() {
            GUI.changed = true;
            return true;
        }
    }
}
