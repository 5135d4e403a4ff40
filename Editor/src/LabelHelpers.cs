/*
 * Draws labels and buttons from content held in EditorLayoutHelpers. ShowButton first clears that
 * state, stores the caller's content or text, then lets ShowButtonCore choose a path from the
 * current GuiPhase. In the Enabled phase the button is drawn from a measured rect by
 * DrawTooltipButton; otherwise it is laid out with GUILayout. The one-line internal methods each
 * wrap a single EditorLayoutHelpers, GUI or GUILayout call used by the drawing methods.
 */
using UnityEngine;

internal static partial class GuiBridge {
    public static partial class LabelHelpers {
        /// <summary>
        /// Uses the stored ContentStyle when one is set and the default label style otherwise, then
        /// calls ResetGuiLayout, which runs EditorLayoutHelpers.ShowTooltip.
        /// </summary>
        private static void DrawDefaultLabel(GUILayoutOption[] options = null) {
            if (GetLabelStyle() != null) {
                LayoutStyledLabel(GetLabelContent(), GetLabelStyle(), options);
            }
            else {
                LayoutLabel(GetLabelContent(), options);
            }
            ResetGuiLayout();
        }
        /// <summary>
        /// ResetGuiState runs before RenderContent, so ClearState cannot wipe the content that was
        /// just stored.
        /// </summary>
        public static bool ShowButton(GUIContent content) {
            ResetGuiState();
            RenderContent(content);
            return ShowButtonCore();
        }
        public static bool ShowButton(string text) {
            ResetGuiState();
            RenderText(text);
            return ShowButtonCore();
        }
        private static bool ShowButtonCore() {
            bool result = default(bool);
            GUIStyle style = default(GUIStyle);
            float height = default(float);
            // Enabled phase: the skin's button style is measured into a rect and height, and
            // DrawTooltipButton's result is returned directly, so ResetGuiLayout is skipped.
            if (GetGuiPhase() == GuiBridge.EditorLayoutHelpers.GuiPhase.Enabled) {
                style = GetButtonStyle(GetSkin());
                Rect rect = MeasureRect(style, ref height);
                return HitTestRect(rect, height);
            }
            // When IsVisible is true the button shows the header content; otherwise a text button
            // without the header is drawn, so a clickable button is still laid out. In both cases
            // a non-null ContentStyle selects the styled overload.
            if (IsPassActive()) {
                if (GetLabelStyle() != null) {
                    result = LayoutStyledButton(GetLabelContent(), GetLabelStyle(), new GUILayoutOption[] {});
                }
                else {
                    result = LayoutButton(GetLabelContent(), new GUILayoutOption[] {});
                }
            }
            else {
                if (GetLabelStyle() != null) {
                    result = LayoutStyledTextButton("", GetLabelStyle(), new GUILayoutOption[] {});
                }
                else {
                    result = LayoutTextButton("", new GUILayoutOption[] {});
                }
            }
            // Runs ShowTooltip after the layout button; the Enabled branch never reaches this
            // line.
            ResetGuiLayout();
            return result;
        }
        internal static void ResetGuiState() { GuiBridge.EditorLayoutHelpers.ClearState(); }
        internal static void RenderContent(GUIContent content) { GuiBridge.EditorLayoutHelpers.SetContent(content); }
        internal static void ApplyGuiStyle(GUIStyle style) { GuiBridge.EditorLayoutHelpers.SetButtonStyle(style); }
        internal static void RenderText(string text) { GuiBridge.EditorLayoutHelpers.SetContent(text); }
        internal static GUIStyle GetLabelStyle() { return GuiBridge.EditorLayoutHelpers.ContentStyle; }
        internal static GUIContent GetLabelContent() { return GuiBridge.EditorLayoutHelpers.HeaderContent; }
        internal static void LayoutLabel(GUIContent content, GUILayoutOption[] options) { GUILayout.Label(content, options); }
        internal static void LayoutStyledLabel(GUIContent content, GUIStyle style, GUILayoutOption[] options) { GUILayout.Label(content, style, options); }
        internal static void ResetGuiLayout() { GuiBridge.EditorLayoutHelpers.ShowTooltip(); }
        internal static GuiBridge.EditorLayoutHelpers.GuiPhase GetGuiPhase() { return GuiBridge.EditorLayoutHelpers.State; }
        internal static GUISkin GetSkin() { return GUI.skin; }
        internal static GUIStyle GetButtonStyle(GUISkin skin) { return skin.button; }
        /// <summary>
        /// Passes the ref argument on as MeasureStyledRect's out parameter, so the caller's height
        /// is always overwritten.
        /// </summary>
        internal static Rect MeasureRect(GUIStyle style, ref float height) { return GuiBridge.EditorLayoutHelpers.MeasureStyledRect(style, out height); }
        internal static bool HitTestRect(Rect rect, float height) { return GuiBridge.EditorLayoutHelpers.DrawTooltipButton(rect, height); }
        internal static bool IsPassActive() { return GuiBridge.EditorLayoutHelpers.IsVisible; }
        internal static bool LayoutButton(GUIContent content, GUILayoutOption[] options) { return GUILayout.Button(content, options); }
        internal static bool LayoutStyledButton(GUIContent content, GUIStyle style, GUILayoutOption[] options) { return GUILayout.Button(content, style, options); }
        internal static bool LayoutTextButton(string text, GUILayoutOption[] options) { return GUILayout.Button(text, options); }
        internal static bool LayoutStyledTextButton(string text, GUIStyle style, GUILayoutOption[] options) { return GUILayout.Button(text, style, options); }
    }
}
