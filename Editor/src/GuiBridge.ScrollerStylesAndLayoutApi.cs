/*
 * Builds the list-item styles for ItemScroller and supplies thin static wrappers over Unity's GUI,
 * event, skin and logging calls. EditorLayoutHelpers keeps static layout state: an init flag,
 * scope and group depth counters, a phase, and label and default widths. Initialize3 must run
 * before Update, which resets per-frame state. Rect requests are forwarded to horizontal-begin
 * helpers, SetLayoutSize and EndGroup toggle the phase, and CalculateRect derives a single-line
 * height from the label style's padding and margins.
 */
using UnityEngine;
using UnityEditor;

internal static partial class GuiBridge
{
	public partial class GuiStyleHost<T> : GuiBridge.GuiNode
	{
		private partial class ItemScroller
		{
			private void InitializeStyles()
			{
				// The flag is set before any lookup, so it stays true even if a later step throws.
				stylesInitialized = true;
				GUISkin currentSkin = GetSkin();
				// Unity's FindStyle returns null when the name is absent, which selects the label
				// fallback below.
				measureStyle = FindStyle(skin, "listbox");

				if (measureStyle != null)
				{
					itemStyle = CloneStyle(measureStyle);
				}
				else
				{
					LogMessage("No \"listbox\" style found in GUI skin! Substituting label style...");
					itemStyle = CloneStyle(GetLabelStyle(currentSkin));
				}

				// Only text colors come from the skin's button style, for the four plain states;
				// backgrounds stay those of the listbox or label style that was cloned.
				SetTextColor(GetNormalState(itemStyle), GetTextColor(GetNormalState(GetButtonStyle(currentSkin))));
				SetTextColor(GetHoverState(itemStyle), GetTextColor(GetHoverState(GetButtonStyle(currentSkin))));
				SetTextColor(GetActiveState(itemStyle), GetTextColor(GetActiveState(GetButtonStyle(currentSkin))));
				SetTextColor(GetFocusedState(itemStyle), GetTextColor(GetFocusedState(GetButtonStyle(currentSkin))));

				// Each plain state of the selected style takes the matching on-state background
				// and text color, so a selected item shows its "on" look without the style's on
				// flag being set. The clone is taken after the button colors were applied, so
				// those colors carry over wherever an on-state is not copied.
				selectedItemStyle = CloneStyle(itemStyle);
				SetBackground(GetNormalState(selectedItemStyle), GetBackground(GetOnNormalState(itemStyle)));
				SetTextColor(GetNormalState(selectedItemStyle), GetTextColor(GetOnNormalState(itemStyle)));
				SetBackground(GetHoverState(selectedItemStyle), GetBackground(GetOnHoverState(itemStyle)));
				SetTextColor(GetHoverState(selectedItemStyle), GetTextColor(GetOnHoverState(itemStyle)));
				SetBackground(GetActiveState(selectedItemStyle), GetBackground(GetOnActiveState(itemStyle)));
				SetTextColor(GetActiveState(selectedItemStyle), GetTextColor(GetOnActiveState(itemStyle)));
				SetBackground(GetFocusedState(selectedItemStyle), GetBackground(GetOnFocusedState(itemStyle)));
				SetTextColor(GetFocusedState(selectedItemStyle), GetTextColor(GetOnFocusedState(itemStyle)));
			}

			internal static void DrawBox(Rect position, string text)
			{
				GUI.Box(position, text);
			}

			internal static Event GetCurrentEvent()
			{
				return Event.current;
			}

			internal static EventType GetEventType(Event evt)
			{
				return evt.type;
			}

			internal static int GetEventButton(Event evt)
			{
				return evt.button;
			}

			internal static GUIContent CreateContent(string text)
			{
				return new GUIContent(text);
			}

			internal static Vector2 CalcSize(GUIStyle style, GUIContent content)
			{
				return style.CalcSize(content);
			}

			internal static GUISkin GetSkin()
			{
				return GUI.skin;
			}

			internal static GUIStyle FindStyle(GUISkin guiSkin, string styleName)
			{
				return guiSkin.FindStyle(styleName);
			}

			internal static void LogMessage(object message)
			{
				Rewired.Logger.Log(message);
			}

			internal static GUIStyle GetLabelStyle(GUISkin guiSkin)
			{
				return guiSkin.label;
			}

			/// <summary>
			/// The copy constructor gives a separate GUIStyle, so later state edits leave the
			/// skin's own style unchanged.
			/// </summary>
			internal static GUIStyle CloneStyle(GUIStyle style)
			{
				return new GUIStyle(style);
			}

			internal static GUIStyleState GetNormalState(GUIStyle style)
			{
				return style.normal;
			}

			internal static GUIStyle GetButtonStyle(GUISkin guiSkin)
			{
				return guiSkin.button;
			}

			internal static Color GetTextColor(GUIStyleState state)
			{
				return state.textColor;
			}

			/// <summary>
			/// GUIStyleState is a class, so writing to a state returned by the getters changes the
			/// style that owns it.
			/// </summary>
			internal static void SetTextColor(GUIStyleState state, Color color)
			{
				state.textColor = color;
			}

			internal static GUIStyleState GetHoverState(GUIStyle style)
			{
				return style.hover;
			}

			internal static GUIStyleState GetActiveState(GUIStyle style)
			{
				return style.active;
			}

			internal static GUIStyleState GetFocusedState(GUIStyle style)
			{
				return style.focused;
			}

			internal static GUIStyleState GetOnNormalState(GUIStyle style)
			{
				return style.onNormal;
			}

			internal static Texture2D GetBackground(GUIStyleState state)
			{
				return state.background;
			}

			internal static void SetBackground(GUIStyleState state, Texture2D texture)
			{
				state.background = texture;
			}

			internal static GUIStyleState GetOnHoverState(GUIStyle style)
			{
				return style.onHover;
			}

			internal static GUIStyleState GetOnActiveState(GUIStyle style)
			{
				return style.onActive;
			}

			internal static GUIStyleState GetOnFocusedState(GUIStyle style)
			{
				return style.onFocused;
			}

			/// <summary>
			/// Name starts as an empty string and the constructor replaces it with the given value
			/// as passed.
			/// </summary>
			private class ListItem
			{
				public string Name = "";

				public ListItem(string inName)
				{
					Name = inName;
				}
			}
		}
	}

	public static partial class EditorLayoutHelpers
	{
		/// <summary>
		/// Set only by Initialize3; Update logs an error and does nothing while it is false.
		/// </summary>
		private static bool isInitialized;

		private static GUIContent titleContent;

		private static bool hasContent;
		private static GUIContent content;
		private static string caption;

		private static GUIStyle buttonStyle;

		/// <summary>
		/// Disabled after Reset and EndGroup, Enabled after SetLayoutSize; SetLayoutSize reads it
		/// to decide whether to deepen the group count.
		/// </summary>
		private static GuiPhase currentState;
		public static GuiPhase State
		{
			get
			{
				return currentState;
			}
		}

		private static float labelWidth;
		private static float defaultWidth;
		/// <summary>
		/// Incremented by BeginScrollView and decremented by EndScrollView, so the calls must be
		/// paired.
		/// </summary>
		private static int scopeDepth;

		/// <summary>
		/// Counts SetLayoutSize calls made from the Disabled phase, minus EndGroup calls.
		/// </summary>
		private static int groupDepth;

		public static bool IsVisible
		{
			get
			{
				return hasContent;
			}
		}

		public static GUIContent HeaderContent
		{
			get
			{
				return content;
			}
		}

		public static string Caption
		{
			get
			{
				return caption;
			}
		}

		public static GUIStyle ContentStyle
		{
			get
			{
				return buttonStyle;
			}
		}

		/// <summary>
		/// The flag is raised first, then shared state is reset before the editor, layout, label
		/// and drag-field helpers are initialized.
		/// </summary>
		public static void Initialize3()
		{
			isInitialized = true;
			titleContent = CreateContent("X");

			CallReset();
			InitializeEditorSupport();
			InitializeLayoutBridge();

			InitializeLabelHelpers();
			InitializeDragFieldControls();
		}

		/// <summary>
		/// Per-frame entry point; without a prior Initialize3 it returns before any reset runs.
		/// </summary>
		public static void Update()
		{
			if (!isInitialized)
			{
				LogError("Engine has not been initialized and you are calling Update! Call Initialize() first in OnEnable().");
				return;
			}

			ResetFrame();
			CallReset();

			ResetLayoutBridge();
			ResetDragFieldControls();
		}

		private static void ResetFrame()
		{
		}

		/// <summary>
		/// Zeroes both depth counters and widths and returns the phase to Disabled before
		/// delegating further reset.
		/// </summary>
		public static void Reset()
		{
			scopeDepth = 0;
			groupDepth = 0;
			currentState = GuiPhase.Disabled;
			labelWidth = 0f;
			defaultWidth = 0f;
			CallResetState();
		}

		/// <summary>
		/// Each GetRect overload returns the Rect from a horizontal-begin helper; EndArea closes it
		/// through CallEndHorizontal.
		/// </summary>
		public static Rect GetRect()
		{
			return BeginHorizontalDefault();
		}

		public static Rect GetRect(GUIStyle style)
		{
			return BeginHorizontalWithStyle(style);
		}

		public static Rect GetRect(GUIStyle style, params GUILayoutOption[] options)
		{
			return BeginHorizontalWithStyleAndOptions(style, options);
		}

		public static Rect GetRect(params GUILayoutOption[] options)
		{
			return BeginHorizontalWithOptions(options);
		}

		public static void EndArea()
		{
			CallEndHorizontal();
		}

		/// <summary>
		/// Same overload set as GetRect, routed to the horizontal-group helpers instead.
		/// </summary>
		public static Rect ReserveRect()
		{
			return BeginHorizontalGroupDefault();
		}

		public static Rect ReserveRect(GUIStyle style)
		{
			return BeginHorizontalGroupWithStyle(style);
		}

		public static Rect ReserveRect(GUIStyle style, params GUILayoutOption[] options)
		{
			return BeginHorizontalGroupWithStyleAndOptions(style, options);
		}

		public static Rect ReserveRect(params GUILayoutOption[] options)
		{
			return BeginHorizontalGroupWithOptions(options);
		}

		public static void BeginVertical()
		{
			CallClearStack();
		}

		public static void DrawBox(GUIStyle style = null)
		{
			CallSyncStyle(style);
		}

		public static void EndVertical()
		{
			CallRefreshIndex();
		}

		public static void BeginScrollView(Vector2 scrollPosition)
		{
			scopeDepth++;
			PushEditorNode(scrollPosition);
		}

		public static void EndScrollView()
		{
			scopeDepth--;
			PopEditorNode();
		}

		/// <summary>
		/// The group depth grows only on entry from Disabled. For example, SetLayoutSize(120)
		/// followed by SetLayoutSize(80) leaves groupDepth at 1 and labelWidth at 80, and one
		/// EndGroup brings the depth back to 0.
		/// </summary>
		public static void SetLayoutSize(float labelSize, float defaultSize = 50f)
		{
			if (currentState == GuiPhase.Disabled)
			{
				groupDepth++;
			}

			currentState = GuiPhase.Enabled;
			LookLikeControls(labelSize, defaultSize);
			labelWidth = labelSize;
			defaultWidth = defaultSize;
		}

		/// <summary>
		/// Decrements regardless of the current phase, then restores the default control look.
		/// </summary>
		public static void EndGroup()
		{
			groupDepth--;
			currentState = GuiPhase.Disabled;
			LookLikeControlsDefault();
		}

		/// <summary>
		/// The top padding found while reserving the rect is passed to DrawIndentedLabel, and the
		/// trailing offset it returns is applied by CallOffsetRect.
		/// </summary>
		public static Rect CalculateRect(float size, GUIStyle style)
		{
			float leadingOffset;
			Rect rect = CalculateRectWithMargins(size, style, out leadingOffset);
			float trailingOffset;
			Rect adjustedRect = DrawIndentedLabel(rect, leadingOffset, out trailingOffset);
			return CallOffsetRect(adjustedRect, trailingOffset);
		}

		public static Rect CalculateRectWithMargins(float size, GUIStyle style, out float leadingOffset)
		{
			float baseSize;
			float trailingOffset;
			float leadingMargin;
			float trailingMargin;

			GUIStyle baseStyle = GetLabelStyle(GetSkin());

			baseSize = GetLineHeight(baseStyle);

			// Without a style, the label's values are used; otherwise each side takes the larger
			// of style and label, so the height is never below the label's. For example, with line
			// height 16, label padding 2/2, margins 4/4 and style top padding 5, the height is
			// 16+5+2+4+4=31.
			if (style == null)
			{
				leadingOffset = GetTop(GetPadding(baseStyle));
				trailingOffset = GetBottom(GetPadding(baseStyle));
				leadingMargin = GetTop(GetMargin(baseStyle));
				trailingMargin = GetBottom(GetMargin(baseStyle));
			}
			else
			{
				leadingOffset = Mathf.Max(GetTop(GetPadding(style)), GetTop(GetPadding(baseStyle)));
				trailingOffset = Mathf.Max(GetBottom(GetPadding(style)), GetBottom(GetPadding(baseStyle)));
				leadingMargin = Mathf.Max(GetTop(GetMargin(style)), GetTop(GetMargin(baseStyle)));
				trailingMargin = Mathf.Max(GetBottom(GetMargin(style)), GetBottom(GetMargin(baseStyle)));
			}

			// Width is the requested size and ExpandWidth(false) keeps the layout from stretching
			// it.
			return GetLayoutRect(size, baseSize + leadingOffset + trailingOffset + trailingMargin + leadingMargin, ExpandWidth(false));
		}

		/// <summary>
		/// Width is the labelWidth last set by SetLayoutSize, which is 0 after Reset. Margins are
		/// not added, so a line height of 16 with padding 2/2 gives a height of 20.
		/// </summary>
		public static Rect CalculateLabelRect(out float leadingOffset)
		{
			float baseSize;
			float width;
			float trailingOffset;
			GUIStyle baseStyle;

			baseStyle = GetLabelStyle(GetSkin());

			baseSize = GetLineHeight(baseStyle);

			leadingOffset = GetTop(GetPadding(baseStyle));
			width = labelWidth;
			trailingOffset = GetBottom(GetPadding(baseStyle));
			return GetLayoutRect(width, baseSize + leadingOffset + trailingOffset, ExpandWidth(false));
		}

	}
}
