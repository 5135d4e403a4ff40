/*
 * Shows a delayed tooltip below whichever GUI rect the mouse is over, and wraps GUILayout labels
 * and buttons so they can report their tooltips. During a Repaint event, each control calls
 * ShowTooltip or ShowTooltipAt, which stores the hovered rect and text and sets isHovered.
 * DrawTooltip must be called on the same Repaint after every control has reported, because it
 * moves the hover, ready and fade flags forward and then clears isHovered for the next frame. A
 * stack of anchors built by PushAnchor and PopAnchor holds summed offsets, which are subtracted
 * from the mouse and rect positions.
 */
using System;
using UnityEditor;
using System.Linq;
using UnityEngine;

#pragma warning disable 0649

namespace Rewired.Editor.EditorUtils {
    internal static partial class GUITools {

        public static partial class EditorStyles2 {

            /// <summary>
            /// Jumps straight back to the root and drops every pushed anchor without walking the
            /// Previous chain.
            /// </summary>
            public static void ResetAnchor() {
                currentAnchor = rootAnchor;
            }

            public static void DrawTooltip() {
                // Only Repaint events move the state forward, since SetTooltipRect sets isHovered
                // only during Repaint.
                if(Event.current.type == EventType.Repaint) UpdateTooltipState();
            }

            private static void UpdateTooltipState() {
                bool lastGUIState = GUI.enabled;
                if(!lastGUIState) GUI.enabled = true;

                // With a show delay of 0.5 and a hover that starts at t=10, isReady is set on the
                // first repaint at or after t=10.5.
                if(isHovered) {
                    if(Time.realtimeSinceStartup >= hoverStartTime + ShowDelay) isReady = true;
                } else if(wasHovered) {
                    isFading = true;
                    fadeStartTime = Time.realtimeSinceStartup;
                } else if(isFading) {
                    // isReady stays true during the fade, so the tooltip keeps drawing until
                    // HoverDelay has passed.
                    if(Time.realtimeSinceStartup >= fadeStartTime + HoverDelay) ClearTooltipState();
                }

                if(isReady) DrawTooltipLabel();
                // Each control must report its hover again on every repaint, or the tooltip starts
                // to fade on the next one.
                wasHovered = isHovered;
                isHovered = false;

                if(GUI.enabled != lastGUIState) GUI.enabled = lastGUIState;
            }

            private static void DrawTooltipLabel() {

                Vector2 minmax = new Vector2();
                float width;
                float height;

                // The max width is the text's unwrapped width; it is clamped to MaxWidth, and the
                // height is then measured with wrapping at that width.
                tooltipStyle.CalcMinMaxWidth(tooltipContent, out minmax.x, out minmax.y);

                width = minmax.y > MaxWidth ? MaxWidth : minmax.y;
                height = tooltipStyle.CalcHeight(tooltipContent, width);
                // The region sits Spacing below the hovered rect and is moved OffsetX to the left.
                Rect tooltipRegion = new Rect(hoveredRect.x - OffsetX, hoveredRect.y + hoveredRect.height + Spacing, width, height);

                // Pulls the region back inside the right edge, e.g. x=700, width 200, screen 800
                // gives xMax 900, so x becomes 600.
                if(tooltipRegion.xMax > Screen.width) {
                    tooltipRegion.x -= tooltipRegion.xMax - Screen.width;
                }

                // Adding -x to a negative x sets it to 0 and pins the region to the left edge.
                if(tooltipRegion.x < 0) tooltipRegion.x += tooltipRegion.x * -1;

                if(tooltipRegion.xMin < 0) {
                    tooltipRegion.y += tooltipRegion.xMin * -1f;
                }

                // The group draws the style's background, and the label fills the whole group.
                GUI.BeginGroup(tooltipRegion, tooltipStyle);
                GUI.Label(new Rect(0, 0, tooltipRegion.width, tooltipRegion.height), tooltipContent.text, tooltipStyle);
                GUI.EndGroup();
            }

            private static void ClearTooltipState() {
                isFading = false;
                isReady = false;
                pendingAnchor = null;
            }

            /// <summary>
            /// The new anchor's Position is its parent's Position plus this offset.
            /// </summary>
            public static void PushAnchor(Vector2 offset) {
                TooltipAnchor profile = new TooltipAnchor(offset);
                profile.Previous = currentAnchor;
                currentAnchor = profile;
            }

            public static void PopAnchor() {
                currentAnchor = currentAnchor.Previous;
                // When the stack runs out, the root is used again, so currentAnchor is not null
                // after a pop.
                if(currentAnchor == null) currentAnchor = rootAnchor;
            }

            public static void ShowTooltip(string tooltip) {
                if(!ShouldShowTooltip(tooltip)) return;
                // Uses the last GUILayout rect, so it must be called right after the control it
                // describes.
                SetTooltipRect(GUILayoutUtility.GetLastRect(), tooltip);
            }

            public static void ShowTooltipAt(Rect r, string tooltip) {
                if(!ShouldShowTooltip(tooltip)) return;
                SetTooltipRect(r, tooltip);
            }

            private static bool ShouldShowTooltip(string tooltip) {
                // Moving the mouse before the tooltip is ready resets the whole state, including
                // the anchor, so the show delay starts over.
                if(!isReady && Event.current.type == EventType.MouseMove) {
                    Vector2 delta = Event.current.delta;
                    if(delta.x != 0 || delta.y != 0) {
                        ResetTooltip();
                        return false;
                    }
                }

                Event current = Event.current;
                // Only Repaint events record hovers; a null or empty tooltip records nothing.
                if(current.type != EventType.Repaint) return false;
                if(tooltip == null || tooltip == "") return false;

                // The mouse position, after the anchor offset is subtracted, must fall within the
                // screen bounds.
                Vector2 position = GetOffsetPosition(current.mousePosition);
                if(position.x < 0 || position.x > Screen.width) return false;
                if(position.y < 0 || position.y > Screen.height) return false;
                return true;
            }

            private static void SetTooltipRect(Rect r, string tooltip) {
                // The hit test uses the raw rect, but the stored hoveredRect has the anchor offset
                // subtracted.
                if(!r.Contains(Event.current.mousePosition)) return;

                Vector2 offsettedPosition = GetOffsetPosition(new Vector2(r.x, r.y));
                hoveredRect.x = offsettedPosition.x;
                hoveredRect.y = offsettedPosition.y;
                hoveredRect.width = r.width;
                hoveredRect.height = r.height;
                tooltipContent.text = tooltip;

                // Only a fresh hover resets the timer. Hovering again during a fade clears
                // isFading and keeps isReady, so the tooltip stays visible.
                if(!isHovered && !wasHovered && !isFading) {
                    hoverStartTime = Time.realtimeSinceStartup;
                    pendingAnchor = currentAnchor;
                }
                isHovered = true;
                isFading = false;
            }

            private static Vector2 GetOffsetPosition(Vector2 position) {
                if(currentAnchor == null) {
                    // With no anchor, a zero vector is returned, not the input position.
                    return default(Vector2);
                }
                Vector2 total = currentAnchor.Position;
                return new Vector2(position.x - total.x, position.y - total.y);
            }

            /// <summary>
            /// Clears more than ClearTooltipState does: it also clears both hover flags and returns
            /// to the root anchor.
            /// </summary>
            private static void ResetTooltip() {
                isHovered = false;
                wasHovered = false;
                isFading = false;
                isReady = false;
                pendingAnchor = null;
                currentAnchor = rootAnchor;
            }

            /// <summary>
            /// The anchors form a linked stack, and Position adds up the offsets recursively, e.g.
            /// root (0,0), then (10,5), then (3,2) gives (13,7).
            /// </summary>
            private class TooltipAnchor {
                public TooltipAnchor Previous;
                public Vector2 Offset;
                public Vector2 Position {
                    get {
                        if(Previous == null) return Offset;
                        return Previous.Position + Offset;
                    }
                }

                public TooltipAnchor() { }
                public TooltipAnchor(Vector2 offset) {
                    this.Offset.x = offset.x;
                    this.Offset.y = offset.y;
                }
            }
        }

        public static partial class TooltipGUILayout {

            public static void __NoObfuscationAttributesPlaceholder() {
            }

            /// <summary>
            /// Each public overload resets ButtonDrawer, sets content and any style, then calls the
            /// shared private Label.
            /// </summary>
            public static void Label(GUIContent content) {
                ButtonDrawer.Reset();
                ButtonDrawer.SetContent(content);
                Label((GUILayoutOption[])null);
            }

            public static void Label(GUIContent content, GUIStyle style) {
                ButtonDrawer.Reset();
                ButtonDrawer.SetContent(content);
                ButtonDrawer.SetStyle(style);
                Label((GUILayoutOption[])null);
            }

            public static void Label(GUIContent content, params GUILayoutOption[] options) {
                ButtonDrawer.Reset();
                ButtonDrawer.SetContent(content);
                Label(options);
            }

            public static void Label(string content) {
                ButtonDrawer.Reset();
                ButtonDrawer.SetContent(content);
                Label((GUILayoutOption[])null);
            }

            public static void Label(string content, params GUILayoutOption[] options) {
                ButtonDrawer.Reset();
                ButtonDrawer.SetContent(content);
                Label(options);
            }

            public static void Label(string content, GUIStyle style, params GUILayoutOption[] options) {
                ButtonDrawer.Reset();
                ButtonDrawer.SetContent(content);
                ButtonDrawer.SetStyle(style);
                Label(options);
            }

            /// <summary>
            /// With no style set, the default label style is used, and the tooltip is reported
            /// after the label has been laid out.
            /// </summary>
            private static void Label(GUILayoutOption[] options = null) {
                if(ButtonDrawer.LabelStyle == null) {
                    GUILayout.Label(ButtonDrawer.LabelContent, options);
                } else {
                    GUILayout.Label(ButtonDrawer.LabelContent, ButtonDrawer.LabelStyle, options);
                }
                ButtonDrawer.ShowTooltip();
            }

            public static bool Button(GUIContent content) {
                ButtonDrawer.Reset();
                ButtonDrawer.SetContent(content);
                return Button();
            }

            public static bool Button(string content) {
                ButtonDrawer.Reset();
                ButtonDrawer.SetContent(content);
                return Button();
            }

            private static bool Button() {

                bool result;
                float offset;
                GUIStyle style;

                // In the Selected state, the button is drawn through DrawButton in a rect taken
                // from the skin's button style and returns early, so no tooltip is reported.
                if(ButtonDrawer.CurrentDirection == ButtonDrawer.ControlState.Selected) {
                    style = GUI.skin.button;
                    Rect r = ButtonDrawer.GetStyledRectWithOffset(style, out offset);
                    return ButtonDrawer.DrawButton(r, offset);
                }

                // When the label is hidden, the button is drawn with empty text but still uses any
                // style that was set.
                if(ButtonDrawer.IsLabelShown) {
                    if(ButtonDrawer.LabelStyle != null) result = GUILayout.Button(ButtonDrawer.LabelContent, ButtonDrawer.LabelStyle);
                    else result = GUILayout.Button(ButtonDrawer.LabelContent);
                } else {
                    if(ButtonDrawer.LabelStyle != null) result = GUILayout.Button("", ButtonDrawer.LabelStyle);
                    else result = GUILayout.Button("");
                }

                // The tooltip is reported after the button has been laid out, and the click result
                // is returned unchanged.
                ButtonDrawer.ShowTooltip();
                return result;
            }
        }
    }
}
