/*
 * Shows a hover tooltip popup for editor IMGUI controls and wraps several Unity editor and GUI
 * calls used by that code and by the layout and label helpers. During each Repaint, ShowTooltip or
 * ShowTooltipAt records the hovered rect and text. DrawOnRepaint then runs the show/hide state
 * machine once and draws the popup. Mouse positions are checked relative to a chain of pushed
 * offsets (PushNode/PopNode) held in static fields. InitializeStyles must run before any tooltip
 * call, because it creates the style and content objects the other methods write into.
 */
using Rewired;
using System;
using UnityEditor;
using UnityEngine;

internal static partial class GuiBridge
{
    public static partial class EditorLayoutHelpers
    {
        private static partial class EditorLayoutBridge
        {
            #region Methods

            /// <summary>
            /// Returns the rect from EditorGUILayout.BeginVertical; each Begin call here needs a
            /// matching EndVerticalLayout later in the same GUI pass.
            /// </summary>
            internal static UnityEngine.Rect BeginVerticalWithOptions(UnityEngine.GUILayoutOption[] options)
            {
                return UnityEditor.EditorGUILayout.BeginVertical(options);
            }

            internal static UnityEngine.Rect BeginVerticalWithStyle(UnityEngine.GUIStyle style, UnityEngine.GUILayoutOption[] options)
            {
                return UnityEditor.EditorGUILayout.BeginVertical(style, options);
            }
            
            internal static void EndVerticalLayout()
            {
                UnityEditor.EditorGUILayout.EndVertical();
            }

            /// <summary>
            /// Reads LayoutEntry.ParentLayoutId, so an entry with no parent yields -1 instead of a
            /// null access.
            /// </summary>
            private static int GetParentLayoutId(GuiBridge.EditorLayoutHelpers.EditorLayoutBridge.LayoutEntry entry)
            {
                return entry.ParentLayoutId;
            }

            #endregion Methods

            #region Classes
            
            /// <summary>
            /// Links one layout entry to its enclosing entry, giving a parent chain; LayoutIndex
            /// identifies the entry and is what a child reports as its parent id.
            /// </summary>
            private class LayoutEntry
            {
                #region Properties

                /// <summary>
                /// -1 marks a top-level entry; otherwise it is the parent's LayoutIndex, not the
                /// parent's own ParentLayoutId.
                /// </summary>
                public int ParentLayoutId
                {
                    get
                    {
                        if (Parent == null)
                        {
                            return -1;
                        }

                        return Parent.LayoutIndex;
                    }
                }
                
                #endregion Properties

                /// <summary>
                /// Initializes a new instance of the <see cref="LayoutEntry" /> class.
                /// </summary>
                /// <param name="parent">Parent.</param>
                /// <param name="layoutId">Layout identifier.</param>
                /// <param name="style">Style.</param>
                public LayoutEntry(LayoutEntry parent, int layoutId, UnityEngine.GUIStyle style)
                {
                    Parent = parent;
                    LayoutIndex = layoutId;
                    LayoutStyle = style;
                }

                public LayoutEntry Parent;

                public int LayoutIndex;

                public UnityEngine.GUIStyle LayoutStyle;
            }
            
            #endregion Classes
        }

        #region Enums

        public enum GuiPhase
        {
            Disabled,

            Enabled,
        }
        
        #endregion Enums
    }

    public static class EditorSupport
    {
        #region Fields

        /// <summary>
        /// Upper bound on popup width; longer text wraps onto more lines instead of widening the
        /// box.
        /// </summary>
        private const float MaxPopupWidth = 300f;

        private const float PopupOffsetX = 25f;

        private const float PopupGapY = 5f;

        /// <summary>
        /// Seconds the pointer must stay on a target before the popup is first drawn.
        /// </summary>
        private const float ShowDelaySeconds = 0.5f;

        /// <summary>
        /// Grace period after the pointer leaves a target before the popup state is cleared, so the
        /// popup keeps drawing briefly.
        /// </summary>
        private const float ReappearDelay = 0.25f;

        /// <summary>
        /// Set by SetTooltipRect when a target is hovered during the current Repaint;
        /// UpdatePopupState resets it to false every Repaint.
        /// </summary>
        private static bool isPopupVisible;

        /// <summary>
        /// Holds whether a target was hovered on the previous Repaint, copied from isPopupVisible
        /// at the end of UpdatePopupState.
        /// </summary>
        private static bool isMouseOver;

        /// <summary>
        /// Once true the popup is drawn on each Repaint until ClearPopupState or ResetTooltipState
        /// clears it.
        /// </summary>
        private static bool isRepaintPending;

        private static UnityEngine.GUIContent tooltipContent;

        private static UnityEngine.Rect popupRect;

        private static UnityEngine.GUIStyle popupStyle;

        private static bool isDelayRunning;

        /// <summary>
        /// Time at which the current hover began; it is set only when no hover, previous hover or
        /// leave delay is active.
        /// </summary>
        private static float lastHoverTime;

        private static float showStartTime;

        private static ChainedOffset pendingNode;

        private static ChainedOffset currentNode;

        /// <summary>
        /// Base of the offset chain; PopNode falls back to it and ResetToRoot restores it, but it
        /// stays null until InitializeStyles runs.
        /// </summary>
        private static ChainedOffset rootNode;

        #endregion Fields

        #region Methods

        /// <summary>
        /// Copies the inspector text-area style instead of editing the shared skin style, then adds
        /// word wrap and 5-pixel padding. Calling it again discards any tooltip in progress and
        /// leaves currentNode null until ResetToRoot.
        /// </summary>
        public static void InitializeStyles()
        {
            UnityEngine.GUISkin inspectorSkin = GetBuiltinSkin(UnityEditor.EditorSkin.Inspector);
            popupStyle = CloneStyle(GetTextAreaStyle(inspectorSkin));
            SetWordWrap(popupStyle, true);
            SetPadding(popupStyle, CreatePadding(5, 5, 5, 5));
            tooltipContent = CreateContent();
            rootNode = CreateRootNode();
            isPopupVisible = false;
            isMouseOver = false;
            isRepaintPending = false;
            popupRect = default(UnityEngine.Rect);
            isDelayRunning = false;
            lastHoverTime = 0.0f;
            showStartTime = 0.0f;
            pendingNode = null;
            currentNode = null;
        }

        public static void ResetToRoot()
        {
            currentNode = rootNode;
        }

        /// <summary>
        /// Only acts on Repaint events; call it after every ShowTooltip of the pass, since it
        /// consumes and resets the hover flag those calls set.
        /// </summary>
        public static void DrawOnRepaint()
        {
            if (GetEventType(GetCurrentEvent()) != UnityEngine.EventType.Repaint)
                return;

            UpdatePopupState();
        }

        /// <summary>
        /// GUI.enabled is forced on while drawing so a disabled region does not dim the popup, then
        /// restored. Example: hover starts at t=10.0, so the Repaint at t&gt;=10.5 sets
        /// isRepaintPending. If the pointer leaves at t=12.0, that Repaint starts the delay, and
        /// the first Repaint at t&gt;=12.25 clears the state.
        /// </summary>
        private static void UpdatePopupState()
        {
            bool wasEnabled = IsGuiEnabled();
            if (wasEnabled == false)
            {
                SetGuiEnabled(true);
            }
            // The target is still hovered this frame, so only the show delay is checked.
            if (isPopupVisible)
            {
                if (GetTime() >= lastHoverTime + ShowDelaySeconds)
                {
                    isRepaintPending = true;
                }
            }
            else if (isMouseOver)
            {
                isDelayRunning = true;
                showStartTime = GetTime();
            }
            else if (isDelayRunning && GetTime() >= showStartTime + ReappearDelay)
            {
                ClearPopupState();
            }
            if (isRepaintPending)
            {
                DrawPopup();
            }
            // Carries this frame's hover into the next frame and clears it so the next ShowTooltip
            // calls must set it again.
            isMouseOver = isPopupVisible;
            isPopupVisible = false;
            if (IsGuiEnabled() != wasEnabled)
            {
                SetGuiEnabled(wasEnabled);
            }
        }

        /// <summary>
        /// Width is the content's natural width capped at MaxPopupWidth, and the height is measured
        /// at that width so wrapped lines are counted. The box sits 25 px left of the target and 5
        /// px below its bottom edge.
        /// </summary>
        private static void DrawPopup()
        {
            float minWidth = 0.0f, maxWidth = 0.0f, width, height;
            CalcMinMaxWidth(popupStyle, tooltipContent, ref minWidth, ref maxWidth);
            width = (maxWidth > MaxPopupWidth) ? MaxPopupWidth : maxWidth;
            height = CalcHeight(popupStyle, tooltipContent, width);
            UnityEngine.Rect rect = new UnityEngine.Rect(popupRect.x - PopupOffsetX, popupRect.y + popupRect.height + PopupGapY, width, height);
            // Shifts the box left when it overruns the screen; e.g. xMax 1050 on a 1000-wide
            // screen moves x left by 50.
            if (rect.xMax > UnityEngine.Screen.width)
            {
                rect.x -= (rect.xMax - UnityEngine.Screen.width);
            }

            if (rect.xMin < 0.0f)
            {
                rect.x += (rect.x * -1.0f);
            }
            if (rect.xMin < 0.0f)
            {
                rect.y += (rect.xMin * -1.0f);
            }
            UnityEngine.GUI.BeginGroup(rect, popupStyle);
            UnityEngine.GUI.Label(new UnityEngine.Rect(0, 0, rect.width, rect.height), tooltipContent.text, popupStyle);
            UnityEngine.GUI.EndGroup();
        }

        /// <summary>
        /// Stops drawing and the leave timer but keeps the last text and rect, so a later hover
        /// rewrites them.
        /// </summary>
        private static void ClearPopupState()
        {
            isDelayRunning = false;
            isRepaintPending = false;
            pendingNode = null;
        }

        /// <summary>
        /// The new offset is relative to the current node; ResolvedOffset later sums it with every
        /// ancestor.
        /// </summary>
        public static void PushNode(UnityEngine.Vector2 offset)
        {
            ChainedOffset node = CreateNode(offset);
            node.parentNode = currentNode;
            currentNode = node;
        }

        /// <summary>
        /// A pop past the outermost pushed node lands on rootNode instead of leaving currentNode
        /// null.
        /// </summary>
        public static void PopNode()
        {
            currentNode = currentNode.parentNode;
            if (currentNode == null)
            {
                currentNode = rootNode;
            }
        }

        /// <summary>
        /// Uses GUILayoutUtility.GetLastRect, so it must come right after the layout control the
        /// tooltip describes.
        /// </summary>
        public static void ShowTooltip(string text)
        {
            if (!ShouldShowTooltip(text))
                return;

            SetTooltipRect(GetLastRect(), text);
        }

        public static void ShowTooltipAt(UnityEngine.Rect rect, string text)
        {
            if (!ShouldShowTooltip(text))
                return;

            SetTooltipRect(rect, text);
        }

        /// <summary>
        /// A MouseMove with nonzero delta, seen while no popup is being drawn, cancels the whole
        /// tooltip state. Otherwise only Repaint events with non-null, non-empty text pass, and
        /// only when the mouse, shifted into node space, lies within 0 to screen width and 0 to
        /// screen height.
        /// </summary>
        private static bool ShouldShowTooltip(string text)
        {
            if (!isRepaintPending && GetEventType(GetCurrentEvent()) == UnityEngine.EventType.MouseMove)
            {
                UnityEngine.Vector2 delta = GetDelta(GetCurrentEvent());
                if (delta.x != 0.0f || delta.y != 0.0f)
                {
                    ResetTooltipState();
                    return false;
                }
            }

            UnityEngine.Event currentEvent = GetCurrentEvent();
            if (GetEventType(currentEvent) != UnityEngine.EventType.Repaint)
            {
                return false;
            }

            if (text == null)
            {
                return false;
            }

            if (IsEqual(text, ""))
            {
                return false;
            }

            UnityEngine.Vector2 mousePosition = GetMousePosition(currentEvent);
            UnityEngine.Vector2 position = ToNodeSpace(mousePosition);
            if (position.x < 0.0f || position.x > GetScreenWidth())
            {
                return false;
            }

            if (position.y < 0.0f || position.y > GetScreenHeight())
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// The containment test uses the raw mouse position against the given rect, while the
        /// stored popup position is moved into node space.
        /// </summary>
        private static void SetTooltipRect(UnityEngine.Rect rect, string text)
        {
            if (!rect.Contains(GetMousePosition(GetCurrentEvent())))
                return;

            popupRect.width = rect.width;
            popupRect.height = rect.height;
            UnityEngine.Vector2 position = ToNodeSpace(new UnityEngine.Vector2(rect.x, rect.y));
            popupRect.x = position.x;
            popupRect.y = position.y;
            tooltipContent.text = text;
            // Only a fresh hover, with nothing visible, hovered last frame or in the leave delay,
            // restarts the show timer, so moving between targets keeps the popup up.
            if (!isPopupVisible && !isMouseOver && !isDelayRunning)
            {
                lastHoverTime = UnityEngine.Time.realtimeSinceStartup;
                pendingNode = currentNode;
            }
            isPopupVisible = true;
            // Hovering again during the leave grace period cancels the pending clear.
            if (isDelayRunning)
            {
                isDelayRunning = false;
            }
        }

        /// <summary>
        /// Subtracts the resolved offset of the current node; with no current node it returns the
        /// zero vector, not the input.
        /// </summary>
        private static UnityEngine.Vector2 ToNodeSpace(UnityEngine.Vector2 position)
        {
            if (currentNode == null)
            {
                return default(UnityEngine.Vector2);
            }
            UnityEngine.Vector2 offset = GetNodeOffset(currentNode);
            return new UnityEngine.Vector2(position.x - offset.x, position.y - offset.y);
        }

        /// <summary>
        /// Full reset used on real mouse movement; unlike ClearPopupState it also drops the hover
        /// flags and rewinds the offset chain to rootNode.
        /// </summary>
        private static void ResetTooltipState()
        {
            isRepaintPending = false;
            isPopupVisible = false;
            isMouseOver = false;
            pendingNode = null;
            isDelayRunning = false;
            currentNode = rootNode;
        }

        internal static UnityEngine.GUISkin GetBuiltinSkin(UnityEditor.EditorSkin skin)
        {
            return UnityEditor.EditorGUIUtility.GetBuiltinSkin(skin);
        }

        internal static UnityEngine.GUIStyle GetTextAreaStyle(UnityEngine.GUISkin skin)
        {
            return skin.textArea;
        }

        internal static UnityEngine.GUIStyle CloneStyle(UnityEngine.GUIStyle style)
        {
            return new UnityEngine.GUIStyle(style);
        }

        internal static void SetWordWrap(UnityEngine.GUIStyle style, bool wordWrap)
        {
            style.wordWrap = wordWrap;
        }

        internal static UnityEngine.RectOffset CreatePadding(int left, int right, int top, int bottom)
        {
            return new UnityEngine.RectOffset(left, right, top, bottom);
        }

        internal static void SetPadding(UnityEngine.GUIStyle style, UnityEngine.RectOffset padding)
        {
            style.padding = padding;
        }

        internal static UnityEngine.GUIContent CreateContent()
        {
            return new UnityEngine.GUIContent();
        }

        private static ChainedOffset CreateRootNode()
        {
            return new ChainedOffset();
        }

        internal static UnityEngine.Event GetCurrentEvent()
        {
            return UnityEngine.Event.current;
        }

        internal static UnityEngine.EventType GetEventType(UnityEngine.Event evt)
        {
            return evt.type;
        }

        internal static bool IsGuiEnabled()
        {
            return UnityEngine.GUI.enabled;
        }

        internal static void SetGuiEnabled(bool enabled)
        {
            UnityEngine.GUI.enabled = enabled;
        }

        /// <summary>
        /// realtimeSinceStartup keeps advancing while the game is paused, so the delays also work
        /// in the editor without play mode.
        /// </summary>
        internal static float GetTime()
        {
            return UnityEngine.Time.realtimeSinceStartup;
        }

        /// <summary>
        /// Adapts GUIStyle.CalcMinMaxWidth's out parameters to ref so callers pass preinitialized
        /// locals.
        /// </summary>
        internal static void CalcMinMaxWidth(UnityEngine.GUIStyle style, UnityEngine.GUIContent content, ref float minWidth, ref float maxWidth)
        {
            style.CalcMinMaxWidth(content, out minWidth, out maxWidth);
        }

        internal static float CalcHeight(UnityEngine.GUIStyle style, UnityEngine.GUIContent content, float width)
        {
            return style.CalcHeight(content, width);
        }

        private static ChainedOffset CreateNode(UnityEngine.Vector2 offset)
        {
            return new ChainedOffset(offset);
        }

        internal static UnityEngine.Rect GetLastRect()
        {
            return UnityEngine.GUILayoutUtility.GetLastRect();
        }

        internal static UnityEngine.Vector2 GetDelta(UnityEngine.Event evt)
        {
            return evt.delta;
        }

        /// <summary>
        /// Plain string equality, so an empty string matches only an empty string.
        /// </summary>
        internal static bool IsEqual(string first, string second)
        {
            return first == second;
        }

        internal static UnityEngine.Vector2 GetMousePosition(UnityEngine.Event evt)
        {
            return evt.mousePosition;
        }

        internal static int GetScreenWidth()
        {
            return UnityEngine.Screen.width;
        }

        internal static int GetScreenHeight()
        {
            return UnityEngine.Screen.height;
        }

        private static UnityEngine.Vector2 GetNodeOffset(ChainedOffset node)
        {
            return node.ResolvedOffset;
        }
        
        #endregion Methods

        /// <summary>
        /// Node in a singly linked chain of 2D offsets, where each node points to its enclosing
        /// node.
        /// </summary>
        private class ChainedOffset
        {
            #region Properties
            
            /// <summary>
            /// Recursively sums offsets from this node up to the topmost node; e.g. root (0,0),
            /// then pushes (10,20) and (5,5), resolve to (15,25).
            /// </summary>
            public UnityEngine.Vector2 ResolvedOffset
            {
                get
                {
                    if (parentNode == null)
                    {
                        return offset;
                    }

                    return ComputeOffset(parentNode) + offset;
                }
            }
            
            #endregion Properties
            
            public ChainedOffset()
            {
            }

            public ChainedOffset(UnityEngine.Vector2 offset)
            {
                this.offset.x = offset.x;
                this.offset.y = offset.y;
            }

            private static UnityEngine.Vector2 ComputeOffset(ChainedOffset node)
            {
                return node.ResolvedOffset;
            }
            
            public ChainedOffset parentNode;

            public UnityEngine.Vector2 offset;
        }
    }

    public static partial class LabelHelpers
    {
        #region Methods
        
        /// <summary>
        /// Takes no arguments and returns nothing.
        /// </summary>
        public static void Initialize2()
        {
        }
        
        /// <summary>
        /// Each overload first resets GUI state, sets the text or content, applies a style if one
        /// is given, and draws with the given layout options or none.
        /// </summary>
        public static void DrawLabel(UnityEngine.GUIContent content)
        {
            ResetGuiState();
            RenderContent(content);
            DrawDefaultLabel(null);
        }

        public static void DrawLabel(UnityEngine.GUIContent content, UnityEngine.GUIStyle style)
        {
            ResetGuiState();
            RenderContent(content);
            ApplyGuiStyle(style);
            DrawDefaultLabel(null);
        }

        public static void DrawLabel(UnityEngine.GUIContent content, params UnityEngine.GUILayoutOption[] options)
        {
            ResetGuiState();
            RenderContent(content);
            DrawDefaultLabel(options);
        }

        public static void DrawLabel(string text)
        {
            ResetGuiState();
            RenderText(text);
            DrawDefaultLabel(null);
        }

        public static void DrawLabel(string text, params UnityEngine.GUILayoutOption[] options)
        {
            ResetGuiState();
            RenderText(text);
            DrawDefaultLabel(options);
        }
        
        public static void DrawLabel(string text, UnityEngine.GUIStyle style, params UnityEngine.GUILayoutOption[] options)
        {
            ResetGuiState();
            RenderText(text);
            ApplyGuiStyle(style);
            DrawDefaultLabel(options);
        }
        
        #endregion Methods
    }
}
