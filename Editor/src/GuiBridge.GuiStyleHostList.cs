internal static partial class GuiBridge
{
    public partial class GuiStyleHost<T> : GuiNode
    {
		/// <summary>
		/// Rebuilds the scroller rows when a redraw is pending (the node's IsVisible flag) or the
		/// host is dirty, draws them, and syncs SelectedIndex and CurrentItem from the scroller.
		/// With showIndex, label "Foo" at position 2 becomes "2 : Foo". An empty list draws only
		/// the header and resets the selection.
		/// </summary>
		public void DrawList(int count, T[] values, string[] labels, string header, bool showIndex, float width, float height, bool selectFirst = false)
        {
            ResetExpansion();
            selectionChangedByClick = false;
            if (count == 0)
            {
                innerState.DrawHeader(LayoutRect(width, height), header);
                ResetState();
                return;
            }
            if (IsRedrawPending(this) || isDirty)
            {
                innerState.ClearItems();
                for (int i = 0; i < count; i++)
                {
                    string text = labels[i];
                    if (showIndex)
                    {
                        text = ConcatText(i, " : ", text);
                    }
                    innerState.AddItem(text);
                }
                if (IsRedrawPending(this))
                {
                    SetRedrawPending(this, false);
                }
                if (isDirty)
                {
                    IsDirty = false;
                }
            }
            // ResetState sets the redraw flag again, so the rows are rebuilt on the next call as
            // well.
            if (innerState.ItemCount <= 0 || SelectedIndex >= innerState.ItemCount)
            {
                ResetState();
            }
            // Returning here, before LayoutRect, reserves no layout space while the parent is
            // inactive.
            if (GetParent(this) != null && !HasValue(GetParent(this)))
            {
                return;
            }
            if (selectFirst && SelectedIndex == -1)
            {
                SelectedIndex = 0;
            }
            innerState.SelectIndex(SelectedIndex);
            // GetRect may return a size other than the one asked for, so width and height are
            // forced afterwards.
            UnityEngine.Rect rect = LayoutRect(width, height);
            rect.width = width;
            rect.height = height;
            selectionChangedByClick = innerState.DrawItems(rect);
            int index = innerState.GetSelectedIndex();
            // Without a click, the method returns early when nothing differs: no row and no
            // CurrentItem, or a row whose value already equals CurrentItem. An index at or beyond
            // count (more rows than values) is treated as no selection.
            if (!selectionChangedByClick)
            {
                if (index == -1)
                {
                    if (System.Collections.Generic.EqualityComparer<T>.Default.Equals(CurrentItem, default(T)))
                    {
                        return;
                    }
                }
                else if (index >= count)
                {
                    index = -1;
                }
                else if (index >= 0 && System.Collections.Generic.EqualityComparer<T>.Default.Equals(CurrentItem, values[index]))
                {
                    return;
                }
            }
            if (index >= count)
            {
                index = -1;
            }
            // Setting the redraw flag makes the next DrawList rebuild its rows.
            IsVisible = true;
            SelectedIndex = index;
            if (SelectedIndex >= 0)
            {
                CurrentItem = values[SelectedIndex];
            }
        }

        /// <summary>
        /// Clears the selection when the selected row is the last row, for example 4 of 5 rows.
        /// </summary>
        public void ResetIfLast()
		{
			if (SelectedIndex == innerState.ItemCount - 1)
			{
				ResetState();
			}
		}

        public void ResetBase()
        {
            ClearView(this);
        }

        /// <summary>
        /// A new ItemScroller drops the rows, the scroll position and the cached styles, and the
        /// flag forces the next DrawList to refill it.
        /// </summary>
        public override void Clear()
		{
			ResetState();
			innerState = new ItemScroller(skin);
			SetRedrawPending(this, true);
		}

		public void ResetState()
		{
			currentIndex = -1;
            CurrentItem = default(T);
            IsActive = false;
            SetRedrawPending(this, true);
		}

		/// <summary>
		/// A negative index clears the selection. An index past the rows, or the current index, is
		/// ignored. Clearing CurrentItem makes DrawList's equality check fail, unless the value at
		/// that index equals default(T), so it assigns the new value.
		/// </summary>
		public void SetSelectedIndex(int index)
		{
			if (index < 0)
			{
				ResetState();
				return;
			}
			if (index >= innerState.ItemCount || index == currentIndex)
			{
				return;
			}
			currentIndex = index;
            CurrentItem = default(T);
			SetRedrawPending(this, true);
		}

        internal static UnityEngine.Rect LayoutRect(float width, float height)
        {
            return UnityEngine.GUILayoutUtility.GetRect(width, height);
        }

        /// <summary>
        /// Reuses the node's IsVisible flag as the redraw-pending marker read by DrawList.
        /// SetRedrawPending writes the same flag.
        /// </summary>
        internal static bool IsRedrawPending(GuiNode node)
        {
            return node.IsVisible;
        }

        internal static string ConcatText(object first, object second, object third)
        {
            return string.Concat(first, second, third);
        }

        internal static void SetRedrawPending(GuiNode node, bool value)
        {
            node.IsVisible = value;
        }

        internal static GuiNode GetParent(GuiNode node)
        {
            return node.Parent;
        }

        internal static bool HasValue(GuiNode node)
        {
            return node.IsActive;
        }

        internal static void ClearView(GuiNode node)
        {
            node.Clear();
        }

        private partial class ItemScroller
        {
            /// <summary>
            /// Holds the row labels, the scroll state and the styles for one scrollable list, and
            /// reports clicks to DrawList.
            /// </summary>
            public int ItemCount => items.Count;

            private UnityEngine.Vector2 scrollPosition;

            /// <summary>
            /// Widest measured label, kept by UpdateMaxWidth and reset by ClearItems. It sets the
            /// content width and decides the horizontal scrollbar.
            /// </summary>
            private float maxItemWidth;

            private UnityEngine.GUISkin skin;

            private UnityEngine.GUIStyle measureStyle;

            private UnityEngine.GUIStyle itemStyle;

            private UnityEngine.GUIStyle selectedItemStyle;

            private bool stylesInitialized;

            private System.Collections.Generic.List<ListItem> items = new System.Collections.Generic.List<ListItem>();

            /// <summary>
            /// -1 means no row is selected.
            /// </summary>
            private int selectedIndex = -1;

            private float itemHeight = 18f;

            private const float ScrollbarSize = 15f;

            public ItemScroller(UnityEngine.GUISkin inSkin)
            {
                skin = inSkin;
            }

            public ItemScroller(float inItemHeight, UnityEngine.GUISkin inSkin)
            {
                itemHeight = inItemHeight;
                skin = inSkin;
			}

			public void AddItem(string name)
			{
				items.Add(new ListItem(name));
				UpdateMaxWidth(name);
			}

			public int GetSelectedIndex()
			{
				return selectedIndex;
			}

			/// <summary>
			/// Accepts -1 through Count-1. Other values leave the current selection unchanged.
			/// </summary>
			public void SelectIndex(int index)
			{
				if (index >= items.Count || index < -1)
				{
					return;
				}
				selectedIndex = index;
			}

			/// <summary>
			/// Puts the selected row at the top of the view: row 4 with height 18 scrolls to y 72.
			/// </summary>
			public void ScrollToSelected()
			{
				if (selectedIndex >= 0)
				{
					scrollPosition.y = selectedIndex * itemHeight;
					scrollPosition.x = 0f;
				}
			}

			public void ClearItems()
			{
				items.Clear();
				maxItemWidth = 0f;
			}

			public void DrawHeader(UnityEngine.Rect area, string header)
			{
				if (!stylesInitialized)
				{
					InitializeStyles();
				}
				DrawBox(area, string.Empty);
				// The content is a single row holding the header text.
				UnityEngine.Rect viewRect = new UnityEngine.Rect(0f, 0f, area.width, itemHeight);
				scrollPosition = UnityEngine.GUI.BeginScrollView(area, scrollPosition, viewRect);
				UnityEngine.GUI.Label(viewRect, header);
				UnityEngine.GUI.EndScrollView();
			}

			/// <summary>
			/// Returns true and stores the new index only when a left click selects a different
			/// row.
			/// </summary>
			public bool DrawItems(UnityEngine.Rect area)
			{
				if (!stylesInitialized)
				{
					InitializeStyles();
				}
				float itemY = 0f;
				string text = "";
				// Starts from the current selection, so the selected style stays when there is no
				// click.
				int clickedIndex = selectedIndex;
				UnityEngine.Event current = GetCurrentEvent();
				bool mouseDown = false;
				float contentHeight = itemHeight * items.Count;
				float contentWidth = maxItemWidth;
				if (GetEventType(current) == UnityEngine.EventType.MouseDown && GetEventButton(GetCurrentEvent()) == 0)
				{
					mouseDown = true;
				}
				float width = area.width;
				float height = area.height;
				bool hasVerticalBar = false;
				bool hasHorizontalBar = false;
				// Each bar takes 15 from the other axis. Example: area 200x100, five rows (90
				// high) and a widest label of 250. No vertical bar at first, but the horizontal
				// bar cuts the height to 85, so a vertical bar follows and the width becomes 185.
				if (contentHeight > height)
				{
					hasVerticalBar = true;
					width -= ScrollbarSize;
				}
				if (contentWidth > width)
				{
					hasHorizontalBar = true;
					height -= ScrollbarSize;
				}
				if (hasHorizontalBar && !hasVerticalBar && contentHeight > height)
				{
					hasVerticalBar = true;
					width -= ScrollbarSize;
				}
				// Narrow content is stretched so that rows fill the visible width.
				if (contentWidth < width)
				{
					contentWidth = width;
				}
				UnityEngine.GUI.Box(area, string.Empty);
				UnityEngine.Rect contentRect = new UnityEngine.Rect(0f, 0f, contentWidth, contentHeight);
				scrollPosition = UnityEngine.GUI.BeginScrollView(area, scrollPosition, contentRect);
				// Visible part in content coordinates, minus the bars, so clicks on a scrollbar
				// select no row.
				UnityEngine.Rect visibleRect = area;
				visibleRect.x = scrollPosition.x;
				visibleRect.y = scrollPosition.y;
				if (hasVerticalBar)
				{
					visibleRect.width -= ScrollbarSize;
				}
				if (hasHorizontalBar)
				{
					visibleRect.height -= ScrollbarSize;
				}
				UnityEngine.Vector2 mousePosition = current.mousePosition;
				for (int i = 0; i < items.Count; i++)
				{
					// Draws only rows that overlap the scrolled viewport. The loop still advances
					// itemY for every row.
					if (itemY <= scrollPosition.y + area.height && itemY + itemHeight >= scrollPosition.y)
					{
						text = items[i].Name;
						UnityEngine.Rect itemRect = new UnityEngine.Rect(0f, itemY, contentWidth, itemHeight);
						if (itemRect.Contains(mousePosition) && visibleRect.Contains(mousePosition) && mouseDown)
						{
							clickedIndex = i;
						}
						UnityEngine.GUIStyle style = itemStyle;
						if (clickedIndex == i)
						{
							style = selectedItemStyle;
						}
						if (UnityEngine.GUI.Button(itemRect, text, style))
						{
							// Clears keyboard focus when a row is clicked.
							UnityEngine.GUIUtility.keyboardControl = 0;
						}
					}
					itemY += itemHeight;
				}
				UnityEngine.GUI.EndScrollView();
				if (selectedIndex == clickedIndex)
				{
					return false;
				}
				SelectIndex(clickedIndex);
				return true;
			}

			private void UpdateMaxWidth(string name)
			{
				if (!stylesInitialized)
				{
					InitializeStyles();
				}
				// Uses measureStyle, so the width follows that style's font and padding.
				UnityEngine.Vector2 vector = CalcSize(measureStyle, CreateContent(name));
				if (vector.x > maxItemWidth)
				{
					maxItemWidth = vector.x;
				}
			}
		}
    }

}
