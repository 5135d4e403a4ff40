// Stand-in for the Unity engine API: immediate-mode GUI (GUI, GUILayout, styles, contents, events).
// A control returns the value passed in unless scripted input (StandInInput) targets it, and writes
// one screen line; rectangles are simple (a running y); Begin/End pairs keep a stack.
using System;
using System.Collections.Generic;

namespace UnityEngine {

    public enum EventType { MouseDown, MouseUp, MouseMove, MouseDrag, KeyDown, KeyUp, ScrollWheel, Repaint, Layout, DragUpdated, DragPerform, Ignore, Used, ValidateCommand, ExecuteCommand }

    /// <summary>The engine's key codes (the keyboard keys of the input system have the same numbers).</summary>
    public enum KeyCode { None = 0, UpArrow = 273, DownArrow = 274 }

    public enum FocusType { Passive, Keyboard }

    public enum ScaleMode { StretchToFill, ScaleAndCrop, ScaleToFit }

    public enum FontStyle { Normal, Bold, Italic, BoldAndItalic }

    public sealed partial class Event {
        private static Event _current = new Event { type = EventType.Layout };

        public static Event current {
            get { return _current; }
            set { _current = value ?? new Event { type = EventType.Layout }; }
        }

        public EventType type { get; set; }
        public Vector2 mousePosition { get; set; }
        public Vector2 delta { get; set; }
        public int button { get; set; }
        public KeyCode keyCode { get; set; }
        public string commandName { get; set; }
        public bool isKey { get { return type == EventType.KeyDown || type == EventType.KeyUp; } }

        public void Use() { type = EventType.Used; }
    }

    public class Texture : Object {
        public int width { get; protected set; }
        public int height { get; protected set; }
    }

    public class Texture2D : Texture {
        private readonly Color[] pixels;

        public Texture2D(int width, int height) {
            this.width = width;
            this.height = height;
            pixels = new Color[width * height];
        }

        public void SetPixel(int x, int y, Color color) { pixels[y * width + x] = color; }

        /// <summary>Nothing is uploaded anywhere here.</summary>
        public void Apply() {}
    }

    public partial class GUIContent {
        public GUIContent() : this("", null, "") {}
        public GUIContent(string text) : this(text, null, "") {}
        public GUIContent(string text, string tooltip) : this(text, null, tooltip) {}
        public GUIContent(string text, Texture image) : this(text, image, "") {}
        public GUIContent(string text, Texture image, string tooltip) { this.text = text; this.image = image; this.tooltip = tooltip; }
        public GUIContent(GUIContent src) : this(src.text, src.image, src.tooltip) {}

        public static GUIContent none { get { return new GUIContent(""); } }

        public string text { get; set; }
        public string tooltip { get; set; }
        public Texture image { get; set; }
    }

    public class GUIStyleState {
        public Color textColor { get; set; }
        public Texture2D background { get; set; }
    }

    public partial class GUIStyle {
        public GUIStyle() {
            name = "";
            normal = new GUIStyleState(); hover = new GUIStyleState(); active = new GUIStyleState(); focused = new GUIStyleState();
            onNormal = new GUIStyleState(); onHover = new GUIStyleState(); onActive = new GUIStyleState(); onFocused = new GUIStyleState();
            margin = new RectOffset(); padding = new RectOffset();
            // Line height is fixed at 16 pixels in this stub for every style, whereas Unity takes
            // it from the style's font.
            lineHeight = 16f;
        }

        /// <summary>
        /// The copy leaves fontStyle and alignment at their defaults in this stub, unlike Unity's
        /// copy constructor, which copies every setting of the other style.
        /// </summary>
        public GUIStyle(GUIStyle other) : this() {
            if(other == null) return;
            name = other.name;
            normal = Copy(other.normal); hover = Copy(other.hover); active = Copy(other.active); focused = Copy(other.focused);
            onNormal = Copy(other.onNormal); onHover = Copy(other.onHover); onActive = Copy(other.onActive); onFocused = Copy(other.onFocused);
            margin = new RectOffset(other.margin.left, other.margin.right, other.margin.top, other.margin.bottom);
            padding = new RectOffset(other.padding.left, other.padding.right, other.padding.top, other.padding.bottom);
            wordWrap = other.wordWrap;
        }

        private static GUIStyleState Copy(GUIStyleState s) { return new GUIStyleState { textColor = s.textColor, background = s.background }; }

        public string name { get; set; }
        public GUIStyleState normal { get; set; }
        public GUIStyleState hover { get; set; }
        public GUIStyleState active { get; set; }
        public GUIStyleState focused { get; set; }
        public GUIStyleState onNormal { get; set; }
        public GUIStyleState onHover { get; set; }
        public GUIStyleState onActive { get; set; }
        public GUIStyleState onFocused { get; set; }
        public RectOffset margin { get; set; }
        public RectOffset padding { get; set; }
        public float lineHeight { get; private set; }
        public bool wordWrap { get; set; }
        public FontStyle fontStyle { get; set; }
        public TextAnchor alignment { get; set; }

        /// <summary>Text size at 7 pixels a character, one line high, plus padding.</summary>
        public Vector2 CalcSize(GUIContent content) {
            return new Vector2(StandInInput.Text(content).Length * 7f + padding.horizontal, lineHeight + padding.vertical);
        }

        /// <summary>
        /// Width and wordWrap are ignored, so every text is one line high in this stub, unlike
        /// Unity, where a word-wrapped style grows taller as the width shrinks.
        /// </summary>
        public float CalcHeight(GUIContent content, float width) { return CalcSize(content).y; }

        public void CalcMinMaxWidth(GUIContent content, out float minWidth, out float maxWidth) {
            minWidth = maxWidth = CalcSize(content).x;
        }

        public void Draw(Rect position, GUIContent content, bool isHover, bool isActive, bool on, bool hasKeyboardFocus) {
            if(StandInInput.Text(content).Length > 0) StandInInput.Write(StandInInput.Text(content));
        }

        public static implicit operator GUIStyle(string name) { return GUI.skin.FindStyle(name) ?? new GUIStyle { name = name }; }
    }

    public sealed partial class GUISkin : ScriptableObject {
        private readonly Dictionary<string, GUIStyle> styles = new Dictionary<string, GUIStyle>();

        /// <summary>
        /// A name the skin lacks is created and kept on first lookup, so FindStyle never gives null
        /// in this stub, unlike Unity, where FindStyle gives null for an unknown style.
        /// </summary>
        private GUIStyle Get(string name) {
            GUIStyle style;
            if(!styles.TryGetValue(name, out style)) styles[name] = style = new GUIStyle { name = name };
            return style;
        }

        public GUIStyle label { get { return Get("label"); } set { styles["label"] = value; } }
        public GUIStyle button { get { return Get("button"); } set { styles["button"] = value; } }
        public GUIStyle box { get { return Get("box"); } set { styles["box"] = value; } }
        public GUIStyle toggle { get { return Get("toggle"); } set { styles["toggle"] = value; } }
        public GUIStyle textField { get { return Get("textfield"); } set { styles["textfield"] = value; } }
        public GUIStyle textArea { get { return Get("textarea"); } set { styles["textarea"] = value; } }
        public GUIStyle horizontalScrollbar { get { return Get("horizontalscrollbar"); } set { styles["horizontalscrollbar"] = value; } }
        public GUIStyle verticalScrollbar { get { return Get("verticalscrollbar"); } set { styles["verticalscrollbar"] = value; } }
        public GUIStyle scrollView { get { return Get("scrollview"); } set { styles["scrollview"] = value; } }
        public GUIStyle window { get { return Get("window"); } set { styles["window"] = value; } }

        /// <summary>Styles added by name; FindStyle finds them.</summary>
        public GUIStyle[] customStyles {
            get { return customs; }
            set {
                customs = value ?? new GUIStyle[0];
                foreach(var style in customs) styles[style.name.ToLowerInvariant()] = style;
            }
        }

        private GUIStyle[] customs = new GUIStyle[0];

        /// <summary>The skin's style of that name; every style asked for exists once.</summary>
        public GUIStyle FindStyle(string styleName) { return Get(styleName.ToLowerInvariant()); }
    }

    public sealed class GUILayoutOption {
        internal GUILayoutOption(string kind, float value) { this.kind = kind; this.value = value; }
        internal readonly string kind;
        internal readonly float value;
    }

    public static partial class GUI {
        public delegate void WindowFunction(int id);

        private static GUISkin _skin;
        private static readonly Stack<Vector2> groups = new Stack<Vector2>();

        public static GUISkin skin {
            get { return _skin ?? (_skin = ScriptableObject.CreateInstance<GUISkin>()); }
            set { _skin = value; }
        }

        public static bool enabled { get; set; } = true;
        public static bool changed { get; set; }

        public static void Label(Rect position, string text) { Label(position, new GUIContent(text), null); }
        public static void Label(Rect position, GUIContent content) { Label(position, content, null); }
        public static void Label(Rect position, string text, GUIStyle style) { Label(position, new GUIContent(text), style); }
        public static void Label(Rect position, GUIContent content, GUIStyle style) { StandInInput.WriteLabel(content); }

        public static bool Button(Rect position, string text) { return StandInInput.Button(position, new GUIContent(text)); }
        public static bool Button(Rect position, GUIContent content) { return StandInInput.Button(position, content); }
        public static bool Button(Rect position, string text, GUIStyle style) { return StandInInput.Button(position, new GUIContent(text)); }
        public static bool Button(Rect position, GUIContent content, GUIStyle style) { return StandInInput.Button(position, content); }

        public static void Box(Rect position, string text) { Label(position, text); }
        public static void Box(Rect position, GUIContent content) { Label(position, content); }
        public static void Box(Rect position, GUIContent content, GUIStyle style) { Label(position, content); }

        public static void FocusWindow(int windowID) {}

        /// <summary>
        /// Draws nothing and writes no screen line in this stub, whereas Unity draws the texture in
        /// the rectangle.
        /// </summary>
        public static void DrawTexture(Rect position, Texture image) {}
        public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode) {}

        /// <summary>Controls inside a group use its coordinates; the mouse position is moved into them too, as in Unity.</summary>
        public static void BeginGroup(Rect position) { PushOrigin(new Vector2(position.x, position.y)); }
        public static void BeginGroup(Rect position, GUIStyle style) { BeginGroup(position); }
        public static void EndGroup() {
            if(groups.Count == 0) return;
            Vector2 origin = groups.Pop();
            offset -= origin;
            Event.current.mousePosition += origin;
        }

        /// <summary>
        /// The scroll position comes back as passed in and nothing is clipped in this stub, whereas
        /// Unity returns the position changed by the user's scrolling.
        /// </summary>
        public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect) {
            PushOrigin(new Vector2(position.x - scrollPosition.x, position.y - scrollPosition.y));
            return scrollPosition;
        }
        public static void EndScrollView() { EndGroup(); }

        /// <summary>Where the current group's origin lies in the window.</summary>
        internal static Vector2 offset { get; private set; }

        private static void PushOrigin(Vector2 origin) {
            groups.Push(origin);
            offset += origin;
            Event.current.mousePosition -= origin;
        }

        /// <summary>Stand-in only: the host starts each pass outside any group.</summary>
        public static void ClearGroups() {
            groups.Clear();
            offset = new Vector2();
        }

        /// <summary>
        /// The value always comes back unchanged in this stub, unlike Unity, where dragging the
        /// scrollbar returns a new value.
        /// </summary>
        public static float HorizontalScrollbar(Rect position, float value, float size, float leftValue, float rightValue) { return value; }
        public static float HorizontalScrollbar(Rect position, float value, float size, float leftValue, float rightValue, GUIStyle style) { return value; }
        public static float VerticalScrollbar(Rect position, float value, float size, float topValue, float bottomValue) { return value; }
        public static float VerticalScrollbar(Rect position, float value, float size, float topValue, float bottomValue, GUIStyle style) { return value; }
    }

    public static partial class GUIUtility {
        private static int nextControlId;

        public static int keyboardControl { get; set; }

        /// <summary>
        /// The counter never resets in this stub, so the same control gets a new ID on each pass
        /// and hint and focus are ignored, unlike Unity, where the same order of calls gives the
        /// same IDs in every event.
        /// </summary>
        public static int GetControlID(int hint, FocusType focus) { return ++nextControlId; }
    }

    public static partial class GUILayoutUtility {
        private static float y;
        private static Rect last;

        /// <summary>Stand-in only: the host starts each pass at the top.</summary>
        public static void BeginPass() { y = 0f; last = new Rect(); }

        public static Rect GetRect(float width, float height) { return GetRect(width, height, null); }

        public static Rect GetRect(float width, float height, params GUILayoutOption[] options) {
            if(options != null) {
                foreach(var o in options) {
                    if(o.kind == "width") width = o.value;
                    else if(o.kind == "height") height = o.value;
                }
            }
            // Every rectangle starts at x 0 below the previous one, even inside BeginHorizontal,
            // and only width and height options count in this stub, whereas Unity lays horizontal
            // groups side by side and honours the min, max and expand options.
            last = new Rect(0f, y, width, height);
            y += height;
            return last;
        }

        public static Rect GetLastRect() { return last; }
    }

    public static partial class GUILayout {
        private static readonly Stack<string> groups = new Stack<string>();

        public static GUILayoutOption Width(float width) { return new GUILayoutOption("width", width); }
        public static GUILayoutOption Height(float height) { return new GUILayoutOption("height", height); }
        public static GUILayoutOption MinWidth(float minWidth) { return new GUILayoutOption("minwidth", minWidth); }
        public static GUILayoutOption MinHeight(float minHeight) { return new GUILayoutOption("minheight", minHeight); }
        public static GUILayoutOption MaxHeight(float maxHeight) { return new GUILayoutOption("maxheight", maxHeight); }
        public static GUILayoutOption ExpandWidth(bool expand) { return new GUILayoutOption("expandwidth", expand ? 1f : 0f); }

        public static void Space(float pixels) { GUILayoutUtility.GetRect(0f, pixels); }

        /// <summary>A window inside the editor window: its contents are drawn when the window block ends
        /// (EditorWindow.EndWindows), as in Unity, else in place.</summary>
        public static Rect Window(int id, Rect screenRect, GUI.WindowFunction func, string text, params GUILayoutOption[] options) {
            if(windows != null) windows.Add(() => func(id));
            else func(id);
            return screenRect;
        }
        public static void FlexibleSpace() {}

        public static void Label(string text, params GUILayoutOption[] options) { Label(new GUIContent(text), null, options); }
        public static void Label(GUIContent content, params GUILayoutOption[] options) { Label(content, null, options); }
        public static void Label(string text, GUIStyle style, params GUILayoutOption[] options) { Label(new GUIContent(text), style, options); }
        public static void Label(GUIContent content, GUIStyle style, params GUILayoutOption[] options) {
            GUI.Label(GUILayoutUtility.GetRect(0f, 16f, options), content, style);
        }

        public static void Box(string text, params GUILayoutOption[] options) { Label(text, options); }
        public static void Box(string text, GUIStyle style, params GUILayoutOption[] options) { Label(text, options); }
        public static void Box(GUIContent content, GUIStyle style, params GUILayoutOption[] options) { Label(content, options); }

        public static bool Button(string text, params GUILayoutOption[] options) { return Button(new GUIContent(text), null, options); }
        public static bool Button(GUIContent content, params GUILayoutOption[] options) { return Button(content, null, options); }
        public static bool Button(string text, GUIStyle style, params GUILayoutOption[] options) { return Button(new GUIContent(text), style, options); }
        public static bool Button(GUIContent content, GUIStyle style, params GUILayoutOption[] options) {
            return StandInInput.Button(GUILayoutUtility.GetRect(0f, 18f, options), content);
        }

        public static bool Toggle(bool value, GUIContent content, params GUILayoutOption[] options) { return StandInInput.Toggle(GUILayoutUtility.GetRect(0f, 16f, options), content, value, "Toggle"); }
        public static bool Toggle(bool value, string text, GUIStyle style, params GUILayoutOption[] options) { return Toggle(value, new GUIContent(text), options); }

        /// <summary>Buttons of which one is selected: Click(item) selects it.</summary>
        public static int SelectionGrid(int selected, GUIContent[] content, int xCount, params GUILayoutOption[] options) {
            return StandInInput.Toolbar(GUILayoutUtility.GetRect(0f, 18f, options), selected, Array.ConvertAll(content, c => c.text));
        }

        public static void BeginHorizontal(params GUILayoutOption[] options) { groups.Push("horizontal"); }
        public static void BeginHorizontal(GUIStyle style, params GUILayoutOption[] options) { groups.Push("horizontal"); }
        public static void EndHorizontal() { End("horizontal"); }
        public static void BeginVertical(params GUILayoutOption[] options) { groups.Push("vertical"); }
        public static void BeginVertical(GUIStyle style, params GUILayoutOption[] options) { groups.Push("vertical"); }
        public static void EndVertical() { End("vertical"); }

        /// <summary>
        /// The scroll position comes back unchanged in this stub, whereas Unity returns the
        /// position after the user scrolls.
        /// </summary>
        public static Vector2 BeginScrollView(Vector2 scrollPosition, params GUILayoutOption[] options) { groups.Push("scrollview"); return scrollPosition; }
        public static Vector2 BeginScrollView(Vector2 scrollPosition, bool alwaysShowHorizontal, bool alwaysShowVertical, params GUILayoutOption[] options) { return BeginScrollView(scrollPosition, options); }
        public static Vector2 BeginScrollView(Vector2 scrollPosition, GUIStyle style, params GUILayoutOption[] options) { return BeginScrollView(scrollPosition, options); }
        public static Vector2 BeginScrollView(Vector2 scrollPosition, GUIStyle horizontalScrollbar, GUIStyle verticalScrollbar, params GUILayoutOption[] options) { return BeginScrollView(scrollPosition, options); }
        public static Vector2 BeginScrollView(Vector2 scrollPosition, bool alwaysShowHorizontal, bool alwaysShowVertical, GUIStyle horizontalScrollbar, GUIStyle verticalScrollbar, GUIStyle background, params GUILayoutOption[] options) { return BeginScrollView(scrollPosition, options); }
        public static void EndScrollView() { End("scrollview"); }

        /// <summary>An End without its Begin is a fault in the drawing code, as in Unity.</summary>
        internal static void End(string kind) {
            if(groups.Count == 0 || groups.Peek() != kind) throw new InvalidOperationException("End" + kind + " without a matching Begin" + kind);
            groups.Pop();
        }

        /// <summary>Stand-in only: the host starts each pass with no open group and checks none stays open.</summary>
        public static int OpenGroups { get { return groups.Count; } }

        public static void ClearGroups() { groups.Clear(); }
    }

    public static class Time {
        /// <summary>
        /// The clock starts when the Time class is initialized in this stub, which can be later
        /// than program start, the point Unity measures from.
        /// </summary>
        private static readonly System.Diagnostics.Stopwatch clock = System.Diagnostics.Stopwatch.StartNew();
        public static float realtimeSinceStartup { get { return (float)clock.Elapsed.TotalSeconds; } }
    }

    public static class Screen {
        /// <summary>
        /// Fixed sizes in this stub, unlike Unity, which reports the current screen or window size.
        /// </summary>
        public static int width { get { return 1280; } }
        public static int height { get { return 720; } }
    }
}
