/*
 * Draws a scrolling, selectable list of labelled items in Unity's immediate-mode GUI and tracks
 * which item of type T is selected. The outer view owns the item array and the selection state. It
 * rebuilds its inner drawer's text entries when the element is marked changed. The nested drawer
 * draws rows, handles left clicks and arrow keys, and reports when its highlight moved. The view
 * relies on DrawList being called across successive GUI events: a click or key press is stored on
 * one event and applied only on a later Layout event, after which DrawList copies the new
 * highlight into SelectedIndex and SelectedItem and fires the change handler.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEditor;
using Rewired;
using Rewired.Utils;

internal class SelectableListView<T> : GuiElement {
	/// <summary>
	/// Called with false and the item being left, then with true and the newly chosen item;
	/// SelectIndex sends only the false call, and EnsureSelection sends the true call only when
	/// auto-selection picks row 0.
	/// </summary>
	public delegate void SelectionChangedHandler(bool selected, T selectedObject);
	private ListBoxDrawer listBox;
	private UnityEngine.GUISkin skin;
	/// <summary>
	/// -1 means no selection; the field starts at 0, but the constructor's clear resets it to -1.
	/// </summary>
	private int selectedIndex;
	/// <summary>
	/// Reset to default(T) by SelectIndex, SelectNext and SelectPrevious, so the next DrawList sees
	/// a mismatch and fills it from the item array.
	/// </summary>
	public T SelectedItem;
	private T[] items;
	/// <summary>
	/// Set from the drawer's result in DrawList; true asks the caller to repaint so a pending
	/// change or scroll shows up.
	/// </summary>
	private bool needsRedraw = false;
	/// <summary>
	/// When set, the next DrawList rebuilds entries even if the view is not dirty, then clears it.
	/// </summary>
	private bool allowSelection;
	private bool autoSelectFirstEntry;
	private SelectionChangedHandler selectionChangedHandler;

	public bool HasSelection {
		get {
			return SelectedIndex > -1;
		}
	}

	public int SelectedIndex {
		get {
			return selectedIndex;
		}
		set {
			selectedIndex = value;
			// A non-negative index also sets the base HasLabel flag, which child views read
			// through IsParentReady before drawing; EnsureSelection clears it again.
			if(selectedIndex < 0) return;
			HasLabel = true;
		}
	}

	public bool NeedsRedraw {
		get {
			return needsRedraw;
		}
	}

	public bool AllowSelection {
		set {
			allowSelection = value;
		}
	}

	public int ItemCount {
		get {
			if(listBox == null) return 0;
			return listBox.EntryCount;
		}
	}

	/// <summary>
	/// RefreshView runs the overridden Clear, so the view starts with an empty drawer, index -1 and
	/// the dirty flag set.
	/// </summary>
	public SelectableListView(UnityEngine.GUISkin inSkin, bool inAutoSelectFirstEntry, bool clearChildrenOnRefresh) : base(clearChildrenOnRefresh) {
		this.skin = inSkin;
		this.autoSelectFirstEntry = inAutoSelectFirstEntry;
		RefreshView();
	}

	/// <summary>
	/// The handler is stored after the chained constructor's clear, so that first clear notifies no
	/// one.
	/// </summary>
	public SelectableListView(UnityEngine.GUISkin inSkin, SelectionChangedHandler selectionChangeDelegate, bool inAutoSelectFirstEntry, bool clearChildrenOnRefresh) : this(inSkin, inAutoSelectFirstEntry, clearChildrenOnRefresh) {
		this.selectionChangedHandler = selectionChangeDelegate;
	}

	/// <summary>
	/// labels must hold at least count strings, and listItems must hold an item for every row below
	/// count.
	/// </summary>
	public void DrawList(int count, T[] listItems, string[] labels, string emptyLabel, bool showIndex, float width, float height, bool useDefaultSelection, int defaultIndex) {
		ConsumeDirty();
		needsRedraw = false;
		items = listItems;

		// An empty list shows emptyLabel in a one-row scroll area and drops any selection.
		if(count == 0) {
			listBox.ClearEntries();
			listBox.DrawItemLabel(GetLayoutRect(width, height), emptyLabel);
			EnsureSelection();
			return;
		}

		// Entries are rebuilt only when the view is marked changed or forced through
		// AllowSelection; with showIndex, entry 3 reads "3 : Name".
		if(IsDirty2(this) || allowSelection) {
			listBox.ClearEntries();
			string itemName = "";
			for(int i = 0; i < count; i++) {
				itemName = labels[i];
				if(showIndex) itemName = Concat(i, " : ", itemName);
				listBox.AddEntry(itemName);
			}

			if(IsDirty2(this)) SetDirty(this, false);
			if(allowSelection) AllowSelection = false;
		}

		// Drops a selection that no longer fits the entries, e.g. index 4 after the list shrank to
		// 3 rows.
		if(listBox.EntryCount <= 0 || SelectedIndex >= listBox.EntryCount) EnsureSelection();

		// A child view draws nothing while its parent has no selection, since the parent's
		// HasLabel is set only by a non-negative SelectedIndex.
		if(GetParent(this) != null && !IsParentReady(GetParent(this))) return;

		bool scrollToSelection = false;
		// A valid defaultIndex overrides the current selection and scrolls to it; an out-of-range
		// one clears any selection and the highlight instead.
		if(useDefaultSelection) {
			if(defaultIndex >= 0 && defaultIndex < listBox.EntryCount) {
				SelectedIndex = defaultIndex;
				scrollToSelection = true;
			} else if(HasSelection) {
				EnsureSelection();
				listBox.SetHighlightedIndex(-1);
				SetDirty(this, true);
			}
		}

		// Scrolling is requested whenever the drawer's highlight lags behind selectedIndex, as
		// after SelectIndex or SelectNext.
		if(listBox.GetHighlightedIndex() != selectedIndex) scrollToSelection = true;

		bool autoSelected = false;
		// Picks row 0 when nothing is selected; the pick is reported below and forces a redraw.
		if(autoSelectFirstEntry && selectedIndex == -1) {
			SelectedIndex = 0;
			autoSelected = true;
		}

		T previous = this.SelectedItem;
		listBox.SetHighlightedIndex(selectedIndex);
		UnityEngine.Rect rect = GetLayoutRect(width, height);
		rect.width = width;
		rect.height = height;

		// True when the drawer applied a pending click or key press during this Layout event.
		needsRedraw = listBox.ProcessEntries(rect, scrollToSelection);
		int highlighted = listBox.GetHighlightedIndex();
		// Discards a highlight left over from a longer list after count shrank.
		if(highlighted >= count) highlighted = -1;

		// Nothing is reported when the drawer changed nothing and SelectedItem already matches the
		// highlighted row, or is default with no highlight. Example: after SelectIndex(2),
		// SelectedItem is default, so this check fails, and the code below sets SelectedItem to
		// listItems[2] and notifies.
		if(!needsRedraw) {
			if(highlighted == -1 && EqualityComparer<T>.Default.Equals(SelectedItem, default(T))) return;
			if(highlighted >= 0 && EqualityComparer<T>.Default.Equals(SelectedItem, listItems[highlighted])) return;
		}

		// The deselect call gets the item held before this pass, which may be default if
		// SelectIndex already reported the old one.
		Changed = true;
		if(selectionChangedHandler != null) selectionChangedHandler(false, previous);
		SelectedIndex = highlighted;
		if(SelectedIndex >= 0) {
			SelectedItem = listItems[SelectedIndex];
			if(selectionChangedHandler != null) selectionChangedHandler(true, SelectedItem);
		} else {
			SelectedItem = default(T);
		}

		// Returning with needsRedraw set lets the caller repaint so the scrolled or auto-selected
		// row is drawn.
		if(scrollToSelection || autoSelected) {
			needsRedraw = true;
			return;
		}

		if(SelectedIndex < 0) EnsureSelection();
	}

	/// <summary>
	/// With one entry left, the whole view is cleared instead of removing it.
	/// </summary>
	public void RemoveSelectedItem() {
		if(listBox.EntryCount == 1) {
			ClearBase(this);
			return;
		}

		// Removes the selected item from both the item array and the drawer so their indices stay
		// aligned.
		if(items != null && SelectedIndex >= 0 && SelectedIndex < items.Length) {
			Rewired.Utils.ArrayTools.RemoveAt<T>(ref items, SelectedIndex);
			listBox.RemoveEntry(SelectedIndex);
		}

		// Clamps to the new last row: with 3 entries and index 2 removed, the index becomes 1.
		if(SelectedIndex >= listBox.EntryCount) {
			SelectedIndex = listBox.EntryCount - 1;
		}

		// Reselects the item now at that index without calling the change handler; setting
		// SelectedItem here keeps DrawList from reporting it again.
		if(items != null && SelectedIndex >= 0 && SelectedIndex < listBox.EntryCount) {
			SelectedItem = items[SelectedIndex];
			listBox.SetHighlightedIndex(SelectedIndex);
			return;
		}

		EnsureSelection();
	}

	public void RefreshView() {
		ClearBase(this);
	}

	/// <summary>
	/// Order matters: the selection is dropped while the old drawer is still in place, and because
	/// items is already null, the auto-select branch in EnsureSelection cannot fire. The new drawer
	/// starts empty, and the dirty flag forces a rebuild on the next DrawList.
	/// </summary>
	public override void Clear() {
		items = null;
		EnsureSelection();
		listBox = new ListBoxDrawer(skin);
		SetDirty(this, true);
	}

	/// <summary>
	/// Clears the selection despite its name: it reports the deselection, resets index and item,
	/// clears HasLabel and marks the view dirty. When auto-selection is on and both drawer entries
	/// and items exist, it then selects row 0 and reports it. It does nothing when no row is
	/// selected.
	/// </summary>
	public void EnsureSelection() {
		if(selectedIndex == -1) return;

		if(selectionChangedHandler != null) {
			selectionChangedHandler(false, SelectedItem);
		}

		selectedIndex = -1;
		SelectedItem = default(T);
		HasLabel = false;
		SetDirty(this, true);

		if(!autoSelectFirstEntry) return;
		if(listBox == null || listBox.EntryCount <= 0) return;
		if(items == null || items.Length <= 0) return;

		SelectedIndex = 0;
		SelectedItem = items[SelectedIndex];
		listBox.SetHighlightedIndex(SelectedIndex);
		if(selectionChangedHandler != null) {
			selectionChangedHandler(true, SelectedItem);
		}
	}

	/// <summary>
	/// Negative indices clear the selection, indices past the last entry are ignored, and
	/// reselecting the current index is skipped unless force is set. Only the index changes here;
	/// DrawList later highlights, scrolls to and reports the item.
	/// </summary>
	public void SelectIndex(int index, bool force = false) {
		if(index < 0) {
			EnsureSelection();
			return;
		}

		if(index >= listBox.EntryCount) return;
		if(!force && index == selectedIndex) return;
		if(selectionChangedHandler != null) selectionChangedHandler(false, SelectedItem);
		selectedIndex = index;
		SelectedItem = default(T);
		SetDirty(this, true);
	}

	/// <summary>
	/// Moves the index without notifying or marking dirty; the next DrawList scrolls to and reports
	/// the new row. Example with 5 entries: from 0 or from -1 it stops, unless wrap is set, which
	/// moves it to 4.
	/// </summary>
	public void SelectPrevious(bool wrap = false) {
		int index;
		if(listBox.EntryCount == 0) return;
		index = selectedIndex - 1;
		if(index < 0) {
			if(!wrap) return;
			index = listBox.EntryCount - 1;
		}

		selectedIndex = index;
		SelectedItem = default(T);
	}

	/// <summary>
	/// Example with 5 entries: from -1 it moves to 0; from 4 it stops or, with wrap, returns to 0.
	/// </summary>
	public void SelectNext(bool wrap = false) {
		int index;
		if(listBox.EntryCount == 0) return;
		index = selectedIndex + 1;
		if(index >= listBox.EntryCount) {
			if(!wrap) return;
			index = 0;
		}

		selectedIndex = index;
		SelectedItem = default(T);
	}

	/// <summary>
	/// Reserves a layout rect; DrawList then forces its width and height to the requested values.
	/// </summary>
	internal static UnityEngine.Rect GetLayoutRect(float width, float height) {
		return UnityEngine.GUILayoutUtility.GetRect(width, height);
	}

	/// <summary>
	/// These helpers are thin wrappers over base element members: Changed acts as the dirty flag
	/// and HasLabel as the parent's readiness.
	/// </summary>
	internal static bool IsDirty2(GuiElement element) {
		return element.Changed;
	}

	internal static string Concat(object first, object second, object third) {
		return string.Concat(first, second, third);
	}

	internal static void SetDirty(GuiElement element, bool value) {
		element.Changed = value;
	}

	internal static GuiElement GetParent(GuiElement element) {
		return element.Parent;
	}

	internal static bool IsParentReady(GuiElement element) {
		return element.HasLabel;
	}

	internal static void ClearBase(GuiElement element) {
		element.Clear();
	}

	/// <summary>
	/// Draws the rows in a scroll view and owns the highlight, the scroll position, the widest
	/// label width and a pending press that is applied on a later Layout event.
	/// </summary>
	private class ListBoxDrawer {
		const int VerticalScrollbarWidth = 15;
		const int HorizontalScrollbarHeight = 15;
		UnityEngine.Vector2 scrollPosition;
		float maxItemWidth;
		UnityEngine.GUISkin skin;
		UnityEngine.GUIStyle listStyle;
		UnityEngine.GUIStyle itemStyle;
		UnityEngine.GUIStyle selectedItemStyle;
		/// <summary>
		/// Styles are built lazily on the first measure or draw and then kept.
		/// </summary>
		bool stylesInitialized = false;
		/// <summary>
		/// Pressed marks keyboard navigation, which scrolls when applied; Released marks a click,
		/// which does not.
		/// </summary>
		ItemInteraction interaction;
		/// <summary>
		/// True while a click or arrow-key change waits for the next Layout event; pressedIndex
		/// holds the target row.
		/// </summary>
		bool mouseDownOnItem;
		int pressedIndex;
		enum ItemInteraction {
			Idle = 0,
			Armed = 1,
			Pressed = 2,
			Released = 3,
		}

		public int EntryCount {
			get {
				if(entries == null) 
					return 0;
				
				return entries.Count;
			}
		}

		/// <summary>
		/// Row height in pixels, used for layout, scrolling and hit tests.
		/// </summary>
		float itemHeight = 18f;
		System.Collections.Generic.List<ListEntry> entries = new System.Collections.Generic.List<ListEntry>();
		int highlightedIndex = -1;
		class ListEntry {
			public string Text = "";
			public ListEntry(string inName) {
				Text = inName;
			}
		}

		public ListBoxDrawer(UnityEngine.GUISkin inSkin) {
			this.skin = inSkin;
		}

		public ListBoxDrawer(float inItemHeight, UnityEngine.GUISkin inSkin) {
			itemHeight = inItemHeight;
			skin = inSkin;
		}

		public void AddEntry(string text) {
			entries.Add(new ListEntry(text));
			MeasureEntry(text);
		}

		public void RemoveEntry(int index) {
			if(index < 0 || index >= EntryCount) return;
			entries.RemoveAt(index);
		}

		public int GetHighlightedIndex() {
			return highlightedIndex;
		}

		/// <summary>
		/// Accepts -1 (no highlight) up to the last entry; any other value is ignored.
		/// </summary>
		public void SetHighlightedIndex(int index) {
			if(index >= entries.Count) return;
			if(index < -1) return;
			highlightedIndex = index;
		}

		/// <summary>
		/// Puts the highlighted row's top at the top of the view and resets horizontal scroll, e.g.
		/// row 5 at 18 pixels a row gives a scroll y of 90. Skipped when the row is already
		/// visible.
		/// </summary>
		public void ScrollToHighlighted(UnityEngine.Rect area) {
			if(highlightedIndex < 0) return;
			if(highlightedIndex >= EntryCount) return;
			if(IsItemVisible(area)) return;
			this.scrollPosition.y = highlightedIndex * this.itemHeight;
			this.scrollPosition.x = 0f;
		}

		/// <summary>
		/// Tests only the row's bottom edge against the scroll offset and the view height from
		/// CalcViewSize. Example: row 5 ends at 108, so with scroll y 0 and a 100-pixel view it is
		/// not visible.
		/// </summary>
		public bool IsItemVisible(UnityEngine.Rect area) {
			if(highlightedIndex < 0) return false;
			float contentHeight;
			float viewWidth;
			float viewHeight;
			bool vScroll;
			bool hScroll;
			CalcViewSize(area, maxItemWidth, out contentHeight, out viewWidth, out viewHeight, out vScroll, out hScroll);
			UnityEngine.Rect view = area;
			view.x = scrollPosition.x;
			view.y = scrollPosition.y;
			if(vScroll) {
				view.width -= 15f;
			}

			if(hScroll) {
				view.height -= 15f;
			}

			var itemBottom = (highlightedIndex + 1) * itemHeight;
			if(itemBottom < view.y) return false;
			if(itemBottom > view.y + viewHeight) return false;
			return true;
		}

		/// <summary>
		/// Also drops a pending press so it cannot be applied to rebuilt entries.
		/// </summary>
		public void ClearEntries() {
			entries.Clear();
			maxItemWidth = 0f;
			mouseDownOnItem = false;
		}

		/// <summary>
		/// Shows a single unselectable line inside the same scroll box; DrawList uses it for the
		/// empty list.
		/// </summary>
		public void DrawItemLabel(UnityEngine.Rect area, string text) {
			if(!stylesInitialized) {
				InitStyles();
			}

			DrawBox(area, string.Empty);
			UnityEngine.Rect labelRect = new UnityEngine.Rect(0f, 0f, area.width, itemHeight);
			this.scrollPosition = UnityEngine.GUI.BeginScrollView(area, this.scrollPosition, labelRect);
			UnityEngine.GUI.Label(labelRect, text);
			UnityEngine.GUI.EndScrollView();
		}

		/// <summary>
		/// Returns true only on the Layout event that applies a pending click or arrow-key change.
		/// A left mouse down on a visible row, or an arrow key with the mouse over the area, is
		/// recorded and false is returned. The next Layout event then sets the highlight, scrolling
		/// only for keyboard changes.
		/// </summary>
		public bool ProcessEntries(UnityEngine.Rect area, bool scrollToSelection) {
			if(!stylesInitialized) {
				InitStyles();
			}

			float y = 0f;
			string text = "";
			int newIndex = highlightedIndex;
			UnityEngine.Event evt = CurrentEvent();
			bool mouseDown = false;
			bool keyNavigated = false;
			bool isLayout = false;
			float contentWidth = maxItemWidth;

			if(GetEventType(evt) == UnityEngine.EventType.MouseDown && GetMouseButton(CurrentEvent()) == 0) {
				mouseDown = true;
			} else if(GetEventType(evt) == UnityEngine.EventType.Layout) {
				isLayout = true;
			}

			float contentHeight;
			float viewWidth;
			float viewHeight;
			bool vScroll;
			bool hScroll;
			CalcViewSize(area, contentWidth, out contentHeight, out viewWidth, out viewHeight, out vScroll, out hScroll);
			// Widens the content to at least the view width so the row buttons fill it.
			if(contentWidth < viewWidth) {
				contentWidth = viewWidth;
			}

			DrawBox(area, string.Empty);
			UnityEngine.Rect contentRect = new UnityEngine.Rect(0f, 0f, contentWidth, contentHeight);
			this.scrollPosition = BeginScroll(area, this.scrollPosition, contentRect);

			UnityEngine.Rect visibleRect = area;
			visibleRect.x = this.scrollPosition.x;
			visibleRect.y = this.scrollPosition.y;
			if(vScroll) {
				visibleRect.width -= 15f;
			}
			if(hScroll) {
				visibleRect.height -= 15f;
			}

			UnityEngine.Vector2 mousePosition = evt.mousePosition;
			for(int i = 0; i < entries.Count; i++) {
				// Rows fully outside the scrolled area are skipped but still advance y, so later
				// rows keep their positions.
				if(y > this.scrollPosition.y + area.height || y + itemHeight < this.scrollPosition.y) {
					y += itemHeight;
					continue;
				}

				text = entries[i].Text;
				UnityEngine.Rect itemRect = new UnityEngine.Rect(0f, y, contentWidth, itemHeight);
				// A hit must fall within both the row and the visible part of the view, so clicks
				// on scrollbars or clipped parts are ignored.
				if(mouseDown && itemRect.Contains(mousePosition) && visibleRect.Contains(mousePosition)) {
					newIndex = i;
					interaction = ItemInteraction.Released;
				}

				// A pending click already draws with the selected style on this pass.
				UnityEngine.GUIStyle style = newIndex == i ? selectedItemStyle : itemStyle;
				// A click on a row clears keyboard focus from other controls.
				if(UnityEngine.GUI.Button(itemRect, text, style)) {
					UnityEngine.GUIUtility.keyboardControl = 0;
				}

				y += itemHeight;
			}

			UnityEngine.GUI.EndScrollView();

			// Arrow keys move one row while the mouse is over the list and stop at the first and
			// last rows.
			if(area.Contains(UnityEngine.Event.current.mousePosition) && UnityEngine.Event.current.isKey && UnityEngine.Event.current.type == UnityEngine.EventType.KeyDown) {
				if(UnityEngine.Event.current.keyCode == KeyCode.UpArrow) {
					if(highlightedIndex > 0) {
						newIndex = highlightedIndex - 1;
						keyNavigated = true;
						interaction = ItemInteraction.Pressed;
					}
				} else if(UnityEngine.Event.current.keyCode == KeyCode.DownArrow) {
					if(highlightedIndex < EntryCount - 1) {
						newIndex = highlightedIndex + 1;
						keyNavigated = true;
						interaction = ItemInteraction.Pressed;
					}
				}
			}

			// Until a Layout event arrives, the pending change is held and false is returned.
			if(mouseDownOnItem) {
				if(!isLayout) return false;
				SetHighlightedIndex(pressedIndex);
				mouseDownOnItem = false;
				if(interaction == ItemInteraction.Pressed) {
					ScrollToHighlighted(area);
				}
				return true;
			}

			// With no change, only a scroll request from DrawList is honoured.
			if(newIndex == highlightedIndex) {
				if(scrollToSelection) {
					ScrollToHighlighted(area);
				}
				return false;
			}

			// A new click or key press is deferred rather than applied, so it lands on a later
			// Layout event.
			if(mouseDown || keyNavigated) {
				mouseDownOnItem = true;
				pressedIndex = newIndex;
				return false;
			}

			SetHighlightedIndex(newIndex);
			interaction = ItemInteraction.Idle;
			return true;
		}

		/// <summary>
		/// Computes the content height and the space left after scrollbars, each 15 pixels. A
		/// horizontal bar can make a vertical one necessary: a 200x100 area with 5 rows of 18 (90
		/// high) and 210-wide content needs a horizontal bar, leaving 85 in height. A vertical bar
		/// then follows, and the width drops to 185.
		/// </summary>
		void CalcViewSize(UnityEngine.Rect area, float contentWidth, out float contentHeight, out float viewWidth, out float viewHeight, out bool vScroll, out bool hScroll) {
			contentHeight = itemHeight * entries.Count;
			viewWidth = area.width;
			viewHeight = area.height;
			vScroll = false;
			hScroll = false;
			if(contentHeight > viewHeight) {
				vScroll = true;
				viewWidth -= 15f;
			}

			if(contentWidth > viewWidth) {
				hScroll = true;
				viewHeight -= 15f;
				if(!vScroll) {
					if(contentHeight > viewHeight) {
						vScroll = true;
						viewWidth -= 15f;
					}
				}
			}
		}

		/// <summary>
		/// Tracks the widest label in the list style, which sets the horizontal content width.
		/// </summary>
		void MeasureEntry(string text) {
			if(!stylesInitialized) {
				InitStyles();
			}

			UnityEngine.Vector2 size = CalcSize(listStyle, ToContent(text));
			if(size.x > maxItemWidth) {
				maxItemWidth = size.x;
			}
		}

		/// <summary>
		/// The list style comes from the skin given to the view, falling back to the current GUI
		/// skin's label style with a log message. Rows take text colours from the current button
		/// style but keep their own hover colour. The selected style copies the rows' on-state
		/// backgrounds and colours into its plain states, so a plain button draws as selected.
		/// </summary>
		void InitStyles() {
			stylesInitialized = true;
			UnityEngine.GUISkin currentSkin = GetCurrentSkin();
			listStyle = FindStyle(skin, "listbox");
			if(listStyle == null) {
				LogMessage("No \"listbox\" style found in GUI skin! Substituting label style...");
				listStyle = GetLabelStyle(currentSkin);
			}

			itemStyle = CopyStyle(listStyle);
			SetTextColor(GetNormalState(itemStyle), GetTextColor(GetNormalState(GetButtonStyle(currentSkin))));
			SetTextColor(GetHoverState(itemStyle), GetTextColor(GetHoverState(itemStyle)));
			SetTextColor(GetActiveState(itemStyle), GetTextColor(GetActiveState(GetButtonStyle(currentSkin))));
			SetTextColor(GetFocusedState(itemStyle), GetTextColor(GetFocusedState(GetButtonStyle(currentSkin))));
			selectedItemStyle = CopyStyle(itemStyle);
			SetBackground(GetNormalState(selectedItemStyle), GetBackground(GetOnNormalState(itemStyle)));
			SetTextColor(GetNormalState(selectedItemStyle), GetTextColor(GetOnNormalState(itemStyle)));
			SetBackground(GetHoverState(selectedItemStyle), GetBackground(GetOnHoverState(itemStyle)));
			SetTextColor(GetHoverState(selectedItemStyle), GetTextColor(GetOnHoverState(itemStyle)));
			SetBackground(GetActiveState(selectedItemStyle), GetBackground(GetOnActiveState(itemStyle)));
			SetTextColor(GetActiveState(selectedItemStyle), GetTextColor(GetOnActiveState(itemStyle)));
			SetBackground(GetFocusedState(selectedItemStyle), GetBackground(GetOnFocusedState(itemStyle)));
			SetTextColor(GetFocusedState(selectedItemStyle), GetTextColor(GetOnFocusedState(itemStyle)));
		}

		/// <summary>
		/// Thin wrappers over the Unity GUI and Rewired calls used above.
		/// </summary>
		internal static void DrawBox(UnityEngine.Rect area, string text)
		{
			UnityEngine.GUI.Box(area, text);
		}

		internal static UnityEngine.Event CurrentEvent()
		{
			return UnityEngine.Event.current;
		}

		internal static UnityEngine.EventType GetEventType(UnityEngine.Event evt)
		{
			return evt.type;
		}

		internal static int GetMouseButton(UnityEngine.Event evt)
		{
			return evt.button;
		}

		internal static UnityEngine.Vector2 BeginScroll(UnityEngine.Rect position, UnityEngine.Vector2 scroll, UnityEngine.Rect viewRect)
		{
			return UnityEngine.GUI.BeginScrollView(position, scroll, viewRect);
		}

		internal static UnityEngine.GUIContent ToContent(string text)
		{
			return new UnityEngine.GUIContent(text);
		}

		internal static UnityEngine.Vector2 CalcSize(UnityEngine.GUIStyle style, UnityEngine.GUIContent content)
		{
			return style.CalcSize(content);
		}

		internal static UnityEngine.GUISkin GetCurrentSkin()
		{
			return UnityEngine.GUI.skin;
		}

		internal static UnityEngine.GUIStyle FindStyle(UnityEngine.GUISkin guiSkin, string styleName)
		{
			return guiSkin.FindStyle(styleName);
		}

		internal static void LogMessage(object message)
		{
			Rewired.Logger.Log(message);
		}

		internal static UnityEngine.GUIStyle GetLabelStyle(UnityEngine.GUISkin guiSkin)
		{
			return guiSkin.label;
		}

		internal static UnityEngine.GUIStyle CopyStyle(UnityEngine.GUIStyle style)
		{
			return new UnityEngine.GUIStyle(style);
		}

		internal static UnityEngine.GUIStyleState GetNormalState(UnityEngine.GUIStyle style)
		{
			return style.normal;
		}

		internal static UnityEngine.GUIStyle GetButtonStyle(UnityEngine.GUISkin guiSkin)
		{
			return guiSkin.button;
		}

		internal static UnityEngine.Color GetTextColor(UnityEngine.GUIStyleState state)
		{
			return state.textColor;
		}

		internal static void SetTextColor(UnityEngine.GUIStyleState state, UnityEngine.Color color)
		{
			state.textColor = color;
		}

		internal static UnityEngine.GUIStyleState GetHoverState(UnityEngine.GUIStyle style)
		{
			return style.hover;
		}

		internal static UnityEngine.GUIStyleState GetActiveState(UnityEngine.GUIStyle style)
		{
			return style.active;
		}

		internal static UnityEngine.GUIStyleState GetFocusedState(UnityEngine.GUIStyle style)
		{
			return style.focused;
		}

		internal static UnityEngine.GUIStyleState GetOnNormalState(UnityEngine.GUIStyle style)
		{
			return style.onNormal;
		}

		internal static UnityEngine.Texture2D GetBackground(UnityEngine.GUIStyleState state)
		{
			return state.background;
		}

		internal static void SetBackground(UnityEngine.GUIStyleState state, UnityEngine.Texture2D texture)
		{
			state.background = texture;
		}

		internal static UnityEngine.GUIStyleState GetOnHoverState(UnityEngine.GUIStyle style)
		{
			return style.onHover;
		}

		internal static UnityEngine.GUIStyleState GetOnActiveState(UnityEngine.GUIStyle style)
		{
			return style.onActive;
		}

		internal static UnityEngine.GUIStyleState GetOnFocusedState(UnityEngine.GUIStyle style)
		{
			return style.onFocused;
		}
	}
}
