/*
 * Shows an IMGUI list of named rows for editor windows and tracks which element of a
 * caller-supplied array is selected. DrawItems is called on every GUI pass with the array and its
 * display names. It rebuilds the nested ListDrawer's rows when Enabled or scrollToSelected is set,
 * then draws them in a scroll view. It then reconciles the drawer's row index with the outer
 * selection and SelectedItem, firing SelectionChangedHandler with (false, old) and then (true,
 * new). ListDrawer holds clicks and arrow-key moves until the next Layout event, so the outer
 * selection follows them one pass later.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Rewired.Utils;

    class SelectionList<T> : EditorControl {
        private ListDrawer treeView;
        GUISkin skin;
        /// <summary>
        /// Outer selected row index, with -1 meaning none. The field starts at 0, but the
        /// constructor's Refresh runs ClearSelection, which sets it to -1.
        /// </summary>
        private int selection;
        /// <summary>
        /// Element of the last array given to DrawItems at the selected row. SelectIndex,
        /// SelectPrevious and SelectNext reset it to default until the next DrawItems fills it
        /// again.
        /// </summary>
        public T SelectedItem;
        /// <summary>
        /// Last array passed to DrawItems. RemoveSelectedItem shrinks it, and ClearSelection reads
        /// it to auto-select the first element.
        /// </summary>
        T[] cachedNodes;
        /// <summary>
        /// Result of the last ProcessEvents, forced to true after a scroll-to-selection or
        /// auto-select. It is exposed as Changed.
        /// </summary>
        private bool layoutFinished = false;
        /// <summary>
        /// One-shot request that makes the next DrawItems rebuild the rows even when Enabled is
        /// false. It is cleared once the rows are rebuilt.
        /// </summary>
        private bool scrollToSelected = false;
        private bool autoSelectFirstEntry;
        private SelectionChangedHandler selectionChangeDelegate;
        public bool HasSelection
        {
            // Any negative index counts as no selection.
            get { return SelectedIndex > -1; }
        }
        public int SelectedIndex
        {
            get
            {
                return selection;
            }
            set
            {
                // Negative values are stored without setting IsChanged.
                selection = value;
                if (selection >= 0)
                {
                    IsChanged = true;
                }
            }
        }
        public bool Changed
        {
            get
            {
                return layoutFinished;
            }
        }

        public bool ScrollToSelected { set { scrollToSelected = value; } }

        /// <summary>
        /// Counts the drawer's rows rather than cachedNodes, so it can differ from the array length
        /// when DrawItems got a listCount below list.Length.
        /// </summary>
        public int ItemCount
        {
            get
            {
                if (treeView == null)
                    return 0;
                return treeView.Count;
            }
        }

        /// <summary>
        /// Refresh creates treeView here, so DrawItems never sees it null. The delegate is still
        /// unassigned at this point, so the initial clear fires no callback.
        /// </summary>
        public SelectionList(GUISkin inSkin, bool inAutoSelectFirstEntry, bool clearChildrenOnRefresh) : base(clearChildrenOnRefresh) {
            skin = inSkin;
            autoSelectFirstEntry = inAutoSelectFirstEntry;
            Refresh();
        }

        public SelectionList(GUISkin inSkin, SelectionChangedHandler selectionChangeDelegate, bool inAutoSelectFirstEntry, bool clearChildrenOnRefresh) : this(inSkin, inAutoSelectFirstEntry, clearChildrenOnRefresh)
        {
            this.selectionChangeDelegate = selectionChangeDelegate;
        }

        /// <summary>
        /// Draws the list into a layout rect of the given size and updates the selection. Only the
        /// first listCount names are shown, so itemTypeNames needs at least that many. When
        /// setSelection is true, newSelection is applied if it is in range; otherwise any current
        /// selection is cleared.
        /// </summary>
        public void DrawItems(int listCount, T[] list, string[] itemTypeNames, string inLabel, bool showInternalNodes, float inWindowWidth, float newMaxHeight, bool setSelection, int newSelection)
        {
            ResetRefreshState();
            if (layoutFinished)
                layoutFinished = false;
            cachedNodes = list;

            // With no rows, a single label is drawn in the same sized rect and the selection is
            // dropped.
            if (listCount == 0)
            {
                treeView.ClearItems();
                treeView.DrawScrollLabel(GUILayoutUtility.GetRect(inWindowWidth, newMaxHeight), inLabel);
                ClearSelection();
                return;
            }

            // Rows are rebuilt only while dirty, so changed names do not appear until something
            // sets Enabled or ScrollToSelected.
            if (Enabled || scrollToSelected)
            {
                treeView.ClearItems();
                for (int i = 0; i < listCount; i++)
                {
                    string tempNodeName = itemTypeNames[i];
                    if (showInternalNodes)
                    {
                        // For example, row 3 named Foo is shown as "3 : Foo".
                        tempNodeName = i + " : " + tempNodeName;
                    }
                    treeView.AddItem(tempNodeName);
                }
                if (Enabled)
                    Enabled = false;
                if (scrollToSelected)
                    ScrollToSelected = false;
            }

            // Drops a stale index, e.g. index 4 after the list shrank from 5 rows to 3.
            if (treeView.Count <= 0 || SelectedIndex >= treeView.Count)
                ClearSelection();

            // With an unchanged parent, the method returns before ProcessEvents, so the list is
            // neither drawn nor reconciled on this pass.
            if (Parent != null && !Parent.IsChanged)
                return;

            bool scrollToSelection = false;
            if (setSelection)
            {
                if (newSelection >= 0 && newSelection < treeView.Count)
                {
                    SelectedIndex = newSelection;
                    scrollToSelection = true;
                }
                else if (HasSelection)
                {
                    ClearSelection();
                    treeView.SetSelectedIndex(-1);
                    Enabled = true;
                }
            }

            // A mismatch means the outer selection moved, e.g. through SelectIndex or SelectNext,
            // so the view scrolls to it.
            if (treeView.GetSelectedIndex() != selection)
                scrollToSelection = true;

            bool autoSelected = false;
            if (autoSelectFirstEntry && selection == -1)
            {
                SelectedIndex = 0;
                autoSelected = true;
            }

            T previousItem = SelectedItem;
            // Pushes the outer index into the drawer before processing, so the drawer highlights
            // it. The drawer ignores indexes at or beyond its row count.
            treeView.SetSelectedIndex(selection);
            Rect rect = GUILayoutUtility.GetRect(inWindowWidth, newMaxHeight);
            // GetRect may hand back a different size, so the requested width and height are
            // forced.
            rect.width = inWindowWidth;
            rect.height = newMaxHeight;
            layoutFinished = treeView.ProcessEvents(rect, scrollToSelection);
            int index = treeView.GetSelectedIndex();
            // A drawer index past listCount, left from an earlier, longer list, is treated as
            // none.
            if (index >= listCount)
                index = -1;

            // If the drawer reports no change and SelectedItem already matches its index, nothing
            // is notified. This keeps callbacks from firing on every repaint. After SelectIndex
            // resets SelectedItem to default, the match fails and SelectedItem is filled from the
            // list below.
            if (!layoutFinished)
            {
                if (index == -1 && EqualityComparer<T>.Default.Equals(SelectedItem, default(T)))
                    return;
                if (index >= 0 && EqualityComparer<T>.Default.Equals(SelectedItem, list[index]))
                    return;
            }

            // The deselect callback fires first, even when the previous item is default, and then
            // the select callback fires for the new item.
            Enabled = true;
            if (selectionChangeDelegate != null)
                selectionChangeDelegate(false, previousItem);
            SelectedIndex = index;
            if (SelectedIndex >= 0)
            {
                SelectedItem = list[SelectedIndex];
                if (selectionChangeDelegate != null)
                    selectionChangeDelegate(true, SelectedItem);
            }
            else
            {
                SelectedItem = default(T);
            }

            // After scrolling to the selection or auto-selecting, Changed reports true for this
            // pass.
            if (scrollToSelection || autoSelected)
            {
                layoutFinished = true;
                return;
            }
            if (SelectedIndex < 0)
                ClearSelection();
        }

        /// <summary>
        /// Removes the selected element from both cachedNodes and the drawer, then selects whatever
        /// now sits at that index, or the last row. For example, with 4 rows and index 3 selected,
        /// 3 rows remain and index 2 becomes selected. No callback fires except through Clear or
        /// ClearSelection.
        /// </summary>
        public void RemoveSelectedItem()
        {
            // A single row empties the whole list, including the cached array.
            if (treeView.Count == 1)
            {
                Clear();
                return;
            }
            if (cachedNodes != null && SelectedIndex >= 0 && SelectedIndex < cachedNodes.Length)
            {
                // cachedNodes is passed by ref so the call can replace the array.
                ArrayTools.RemoveAt<T>(ref cachedNodes, SelectedIndex);
                treeView.RemoveItemAt(SelectedIndex);
            }
            if (SelectedIndex >= treeView.Count)
                SelectedIndex = treeView.Count - 1;
            if (cachedNodes != null && SelectedIndex >= 0 && SelectedIndex < treeView.Count)
            {
                SelectedItem = cachedNodes[SelectedIndex];
                treeView.SetSelectedIndex(SelectedIndex);
                return;
            }
            ClearSelection();
        }

        public void Refresh()
        {
            Clear();
        }

        /// <summary>
        /// Drops the cached array, clears the selection and swaps in a new drawer, which also
        /// resets scroll position and styles. cachedNodes is nulled first, so ClearSelection's
        /// auto-select step finds nothing. Enabled forces the next DrawItems to rebuild the rows.
        /// </summary>
        public override void Clear()
        {
            cachedNodes = null;
            ClearSelection();
            treeView = new ListDrawer(skin);
            Enabled = true;
        }

        /// <summary>
        /// Returns early when nothing is selected, so the deselect callback fires once per
        /// selection. With autoSelectFirstEntry set and cached items present, it immediately
        /// reselects index 0 and fires the select callback, so the list can end with row 0
        /// selected.
        /// </summary>
        public void ClearSelection()
        {
            if (selection == -1)
                return;
            if (selectionChangeDelegate != null)
                selectionChangeDelegate(false, SelectedItem);
            selection = -1;
            SelectedItem = default(T);
            IsChanged = false;
            Enabled = true;
            if (!autoSelectFirstEntry || treeView == null || treeView.Count <= 0)
                return;
            if (cachedNodes == null || cachedNodes.Length <= 0)
                return;
            SelectedIndex = 0;
            SelectedItem = cachedNodes[SelectedIndex];
            treeView.SetSelectedIndex(SelectedIndex);
            if (selectionChangeDelegate != null)
                selectionChangeDelegate(true, SelectedItem);
        }

        /// <summary>
        /// Records the new index and fires the deselect callback at once. The select callback and
        /// SelectedItem come later from DrawItems, which sees the drawer index differ and scrolls
        /// to the row. An index past the last row is ignored, and a negative one clears the
        /// selection. force re-notifies even when the index is unchanged.
        /// </summary>
        public void SelectIndex(int index, bool force = false)
        {
            if (index < 0)
            {
                ClearSelection();
                return;
            }
            if (index >= treeView.Count)
                return;
            if (force == false && index == selection)
                return;

            if (selectionChangeDelegate != null)
                selectionChangeDelegate(false, SelectedItem);
            selection = index;
            SelectedItem = default(T);
            Enabled = true;
        }

        /// <summary>
        /// Moves up one row without firing callbacks or setting Enabled; DrawItems resolves the
        /// item later. At the top, wrap jumps to the last row, e.g. index 0 with 5 rows becomes 4.
        /// From -1 it wraps to the last row or stays put.
        /// </summary>
        public void SelectPrevious(bool wrap = false)
        {
            if (treeView.Count == 0)
                return;
            int index = selection - 1;
            if (index < 0)
            {
                if (!wrap)
                    return;
                index = treeView.Count - 1;
            }
            selection = index;
            SelectedItem = default(T);
        }

        /// <summary>
        /// Moves down one row without callbacks; from -1 it selects row 0. At the last row, wrap
        /// returns to 0.
        /// </summary>
        public void SelectNext(bool wrap = false)
        {
            if (treeView.Count == 0)
                return;
            int index = selection + 1;
            if (index >= treeView.Count)
            {
                if (!wrap)
                    return;
                index = 0;
            }
            selection = index;
            SelectedItem = default(T);
        }

        /// <summary>
        /// Draws rows as buttons inside a scroll view and keeps its own row index, which the outer
        /// list reads and overwrites on each DrawItems pass.
        /// </summary>
        private class ListDrawer
        {
            /// <summary>
            /// Scrollbar thickness is taken as a fixed 15 pixels when computing the visible area.
            /// </summary>
            private const int scrollBarWidth = 15;
            private const int scrollBarHeight = 15;
            private Vector2 scrollPosition;
            /// <summary>
            /// Width of the widest row text, so long names get a horizontal scrollbar. ClearItems
            /// resets it, and RemoveItemAt does not shrink it.
            /// </summary>
            private float contentsWidth;
            private GUISkin skin;
            private GUIStyle listboxStyle;
            private GUIStyle itemStyle;
            private GUIStyle selectedItemStyle;

            private bool stylesLoaded = false;
            private ItemState itemState;
            /// <summary>
            /// Set by a click or arrow key; the chosen index is applied on the next Layout event.
            /// </summary>
            private bool pendingSelection;
            private int pendingSelectionIndex;

            public int Count {
                get {
                    if (items == null)
                        return 0;
                    return items.Count;
                }
            }

            /// <summary>
            /// Every row has this fixed height, so row i starts at y = i * itemHeight.
            /// </summary>
            private float itemHeight = 18.0f;
            List<ListItem> items = new List<ListItem>();
            int selection = -1;

            public ListDrawer(GUISkin inSkin)
            {
                skin = inSkin;
            }
            public ListDrawer(float inItemHeight, GUISkin inSkin)
            {
                itemHeight = inItemHeight;
                skin = inSkin;
            }
            public void AddItem(string text)
            {
                items.Add(new ListItem(text));
                ExpandWidth(text);
            }

            /// <summary>
            /// Does not adjust the selection or contentsWidth.
            /// </summary>
            public void RemoveItemAt(int index)
            {
                if (index < 0 || index >= Count)
                    return;
                items.RemoveAt(index);
            }

            public int GetSelectedIndex()
            {
                return selection;
            }

            /// <summary>
            /// Values at or past the row count and values below -1 are ignored; -1 is accepted as
            /// none.
            /// </summary>
            public void SetSelectedIndex(int value)
            {
                if (value >= items.Count)
                    return;
                if (value >= -1)
                    selection = value;
            }

            /// <summary>
            /// Scrolls only if the selected row is not visible, putting its top at the top of the
            /// view. With height 18 and row 10, scroll y becomes 180, and x returns to 0.
            /// </summary>
            public void EnsureVisible(Rect rect)
            {
                if (selection < 0 || selection >= Count)
                    return;
                if (IsItemVisible(rect))
                    return;
                scrollPosition.y = selection * itemHeight;
                scrollPosition.x = 0.0f;
            }

            /// <summary>
            /// Tests only the row's bottom edge against the scroll range. For example, with a view
            /// height of 100 and scroll y of 0, row 5 ends at 108 and counts as not visible.
            /// </summary>
            public bool IsItemVisible(Rect rect)
            {
                float itemBottom;
                if (selection < 0)
                    return false;
                float contentsHeight, viewWidth, viewHeight;
                bool hasVertical, hasHorizontal;
                ObtainScrollBarInformation(rect, contentsWidth, out contentsHeight, out viewWidth, out viewHeight, out hasVertical, out hasHorizontal);
                Rect viewRect = rect;
                viewRect.x = scrollPosition.x;
                viewRect.y = scrollPosition.y;
                if (hasVertical)
                    viewRect.width -= scrollBarWidth;
                if (hasHorizontal)
                    viewRect.height -= scrollBarHeight;
                itemBottom = (selection + 1) * itemHeight;
                if (itemBottom < viewRect.y)
                    return false;
                if (itemBottom > viewRect.y + viewHeight)
                    return false;
                return true;
            }

            public void ClearItems()
            {
                items.Clear();
                contentsWidth = 0.0f;
                pendingSelection = false;
            }

            /// <summary>
            /// Shows a single message line in a one-row scroll view in place of the rows.
            /// </summary>
            public void DrawScrollLabel(Rect rect, string text)
            {
                if (!stylesLoaded)
                    LoadGUISkinStyles();
                GUI.Box(rect, string.Empty);
                Rect labelRect = new Rect(0.0f, 0.0f, rect.width, itemHeight);
                scrollPosition = GUI.BeginScrollView(rect, scrollPosition, labelRect);
                GUI.Label(labelRect, text);
                GUI.EndScrollView();
            }

            /// <summary>
            /// Draws the rows and handles clicks and arrow keys. It returns true when a held
            /// selection is applied during Layout, and false otherwise.
            /// </summary>
            public bool ProcessEvents(Rect rect, bool scrollToSelection)
            {
                if (!stylesLoaded)
                    LoadGUISkinStyles();

                float currentItemY = 0.0f;
                string text = "";
                int newSelection = selection;
                Event currentEvent = Event.current;
                bool clicked = false;
                bool keyPressed = false;
                bool isLayout = false;
                float width = contentsWidth;

                // Only the left mouse button selects.
                if (currentEvent.type == EventType.MouseDown && Event.current.button == 0)
                    clicked = true;
                else if (currentEvent.type == EventType.Layout)
                    isLayout = true;

                float contentsHeight, viewWidth, viewHeight;
                bool hasVertical, hasHorizontal;
                ObtainScrollBarInformation(rect, width, out contentsHeight, out viewWidth, out viewHeight, out hasVertical, out hasHorizontal);
                // Content is widened to the view width so each row button spans the full view.
                if (width < viewWidth)
                    width = viewWidth;

                GUI.Box(rect, string.Empty);
                Rect contentsRect = new Rect(0.0f, 0.0f, width, contentsHeight);
                scrollPosition = GUI.BeginScrollView(rect, scrollPosition, contentsRect);

                Rect visibleRect = rect;
                visibleRect.x = scrollPosition.x;
                visibleRect.y = scrollPosition.y;
                if (hasVertical)
                    visibleRect.width -= scrollBarWidth;
                if (hasHorizontal)
                    visibleRect.height -= scrollBarHeight;

                Vector2 mousePosition = currentEvent.mousePosition;
                for (int idx = 0; idx < items.Count; idx++)
                {
                    // Rows outside the scrolled range are skipped, but y still advances so later
                    // rows keep their positions.
                    if (currentItemY > scrollPosition.y + rect.height || currentItemY + itemHeight < scrollPosition.y)
                    {
                        currentItemY += itemHeight;
                        continue;
                    }

                    text = items[idx].Name;
                    Rect itemRect = new Rect(0.0f, currentItemY, width, itemHeight);
                    // Inside the scroll view the mouse is in content coordinates. The visibleRect
                    // check keeps clicks on the scrollbars from selecting a row.
                    if (itemRect.Contains(mousePosition) && visibleRect.Contains(mousePosition) && clicked)
                    {
                        newSelection = idx;
                        itemState = ItemState.Active;
                    }

                    // Highlights the clicked row right away, although the drawer index changes
                    // only on the next Layout.
                    GUIStyle style = newSelection == idx ? selectedItemStyle : itemStyle;
                    if (GUI.Button(itemRect, text, style))
                    {
                        // The button's return only drops keyboard focus; the selection comes from
                        // the MouseDown test above.
                        GUIUtility.keyboardControl = 0;
                    }
                    currentItemY += itemHeight;
                }
                GUI.EndScrollView();

                // Arrow keys work only while the mouse is over the list, and they stop at the
                // first and last rows without wrapping.
                if (rect.Contains(Event.current.mousePosition) && Event.current.isKey && Event.current.type == EventType.KeyDown)
                {
                    if (Event.current.keyCode == KeyCode.UpArrow)
                    {
                        if (selection > 0)
                        {
                            newSelection = selection - 1;
                            keyPressed = true;
                            itemState = ItemState.Selected;
                        }
                    }
                    else if (Event.current.keyCode == KeyCode.DownArrow && selection < Count - 1)
                    {
                        newSelection = selection + 1;
                        keyPressed = true;
                        itemState = ItemState.Selected;
                    }
                }

                bool selectionChanged = false;
                // While a selection is held, non-Layout events return false, and any newer click
                // or key is dropped.
                if (pendingSelection)
                {
                    if (isLayout)
                    {
                        SetSelectedIndex(pendingSelectionIndex);
                        selectionChanged = true;
                        pendingSelection = false;
                        if (itemState == ItemState.Selected)
                            EnsureVisible(rect);
                    }
                    return selectionChanged;
                }

                if (newSelection != selection)
                {
                    // A click or key is held rather than applied, so the row changes during the
                    // Layout event.
                    if (clicked || keyPressed)
                    {
                        pendingSelection = true;
                        pendingSelectionIndex = newSelection;
                        return selectionChanged;
                    }
                    SetSelectedIndex(newSelection);
                    itemState = ItemState.Normal;
                    selectionChanged = true;
                    return selectionChanged;
                }

                if (scrollToSelection)
                    EnsureVisible(rect);
                return selectionChanged;
            }

            /// <summary>
            /// Decides which scrollbars appear and how much view is left. A horizontal bar can
            /// force a vertical one: for a 200x100 rect with five 18-pixel rows, content is 90 high
            /// and fits, but a width of 250 adds a horizontal bar. That leaves a view height of 85,
            /// which then needs a vertical bar, giving a view width of 185.
            /// </summary>
            void ObtainScrollBarInformation(Rect rect, float width, out float contentsHeight, out float viewWidth, out float viewHeight, out bool hasVertical, out bool hasHorizontal)
            {
                contentsHeight = itemHeight * items.Count;
                viewWidth = rect.width;
                viewHeight = rect.height;
                hasVertical = false;
                hasHorizontal = false;

                if (contentsHeight > viewHeight)
                {
                    hasVertical = true;
                    viewWidth -= scrollBarWidth;
                }

                if (width > viewWidth)
                {
                    hasHorizontal = true;
                    viewHeight -= scrollBarHeight;
                }

                if (hasHorizontal && !hasVertical && contentsHeight > viewHeight)
                {
                    hasVertical = true;
                    viewWidth -= scrollBarWidth;
                }
            }

            void ExpandWidth(string t)
            {
                if (!stylesLoaded)
                    LoadGUISkinStyles();
                // Text is measured with the listbox style when the skin has one, otherwise with
                // the substitute item style.
                Vector2 vector = (listboxStyle ?? itemStyle).CalcSize(new GUIContent(t));
                if (vector.x > contentsWidth)
                    contentsWidth = vector.x;
            }

            /// <summary>
            /// Takes the listbox style from the supplied skin and text colours from the active
            /// GUI.skin. The selected style copies the on-state backgrounds and colours into the
            /// plain states, so a selected row looks toggled without being a toggle. stylesLoaded
            /// is set first, so a failure here is not retried.
            /// </summary>
            void LoadGUISkinStyles()
            {
                GUISkin guiSkin;
                stylesLoaded = true;
                guiSkin = GUI.skin;
                listboxStyle = skin.FindStyle("listbox");
                if (listboxStyle != null)
                {
                    itemStyle = new GUIStyle(listboxStyle);
                }
                else
                {
                    Rewired.Logger.Log("No \"listbox\" style found in GUI skin! Substituting label style...");
                    itemStyle = new GUIStyle(guiSkin.label);
                }

                itemStyle.normal.textColor = guiSkin.button.normal.textColor;
                itemStyle.hover.textColor = itemStyle.hover.textColor;
                itemStyle.active.textColor = guiSkin.button.active.textColor;
                itemStyle.focused.textColor = guiSkin.button.focused.textColor;

                selectedItemStyle = new GUIStyle(itemStyle);
                selectedItemStyle.normal.background = itemStyle.onNormal.background;
                selectedItemStyle.normal.textColor = itemStyle.onNormal.textColor;
                selectedItemStyle.hover.background = itemStyle.onHover.background;
                selectedItemStyle.hover.textColor = itemStyle.onHover.textColor;
                selectedItemStyle.active.background = itemStyle.onActive.background;
                selectedItemStyle.active.textColor = itemStyle.onActive.textColor;
                selectedItemStyle.focused.background = itemStyle.onFocused.background;
                selectedItemStyle.focused.textColor = itemStyle.onFocused.textColor;
            }

            private class ListItem
            {
                public string Name = "";
                public ListItem(string inName)
                {
                    Name = inName;
                }
            }

            private enum ItemState
            {
                Normal = 0,
                Hovered = 1,
                Selected = 2,
                Active = 3
            }
        }

        /// <summary>
        /// Called with false and the old item when a selection ends, and with true and the new item
        /// when one begins.
        /// </summary>
        public delegate void SelectionChangedHandler(bool selected, T selectedObject);
    }
