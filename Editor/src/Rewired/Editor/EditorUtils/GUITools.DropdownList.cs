/*
 * Draws a scrollable list of string options in an editor GUI and maps a left-click on a row to the
 * matching entry of a parallel items array. Draw rebuilds the scroller's rows from options only
 * while the IsVisible or hidden flag is set, then draws the rows and reads the focused row back
 * from the scroller. It stores that row as Index and the matching item as SelectedItem.
 * ItemScroller keeps the rows, the widest measured text, the scroll position and the focused row,
 * and works out which scrollbars are needed.
 */
using UnityEngine;
using UnityEditor;

using System;
using System.Collections.Generic;

namespace Rewired.Editor.EditorUtils
{
	internal static partial class GUITools
	{	
		public partial class DropdownList<T> : GuiNodeBase
		{
			/// <summary>
			/// options and items must each hold at least num entries, because rows are built from
			/// options[0..num-1] and a click on row k reads items[k].
			/// </summary>
			public void Draw(int num, T[] items, string[] options, string headerText, bool indexDisplay, float width, float height, bool selectFirst = false)
			{
				ResetIfDirty();
				
				if(locked)
				{
					locked = false;
				}
				
				// With no items, only headerText is shown and any selection is cleared.
				if(num == 0)
				{
					scroller.DrawLabel(GUILayoutUtility.GetRect(width, height), headerText);
					ResetSelection();
					return;
				}
				
				// When neither flag is set, the rows from the previous call are kept; with
				// indexDisplay, option "Fire" at i = 2 becomes "2 : Fire".
				if(IsVisible || hidden)
				{
					scroller.ClearItems();
					
					for (int i = 0; i < num; i++)
					{
						string myName = options[i];
						
						if (indexDisplay)
							myName = i +" : "+myName;
						
						scroller.AddItem(myName);
					}
					
					if(IsVisible)
					{
						IsVisible = false;
					}
					
					if(hidden)
					{
						IsHidden = false;
					}
				}
				
				// This clears an Index left past the end after a rebuild with fewer options.
				if(scroller.ItemCount <= 0 || Index >= scroller.ItemCount)
				{
					ResetSelection();
				}
				
				// When there is a Parent that is not dirty, nothing is drawn in this call.
				if(Parent != null && !Parent.IsDirty)
				{
					return;
				}
				
				if(selectFirst && Index == -1)
				{
					Index = 0;
				}
				
				scroller.SetFocusedIndex(Index);
				
				Rect rect = GUILayoutUtility.GetRect(width, height);
				rect.width = width;
				rect.height = height;
				
				// DrawItems returns true only when a click moved the focus; locked keeps that
				// result until the start of the next Draw.
				locked = scroller.DrawItems(rect);
				
				int selectedNew = scroller.GetFocusedIndex();
				
				// Without a focus change, the call ends early if there is still no selection, or
				// if the focused row's item is already selected.
				if(!locked)
				{
					if(selectedNew == -1 && EqualityComparer<T>.Default.Equals(SelectedItem, default(T)))
						return;
					
					if(selectedNew >= num)
						selectedNew = -1;
					
					if(selectedNew >= 0 && EqualityComparer<T>.Default.Equals(SelectedItem, items[selectedNew]))
						return;
				}
				
				if(selectedNew >= num)
					selectedNew = -1;
				
				// Setting IsVisible makes the next Draw rebuild the rows.
				IsVisible = true;
				Index = selectedNew;
				
				if(Index < 0)
					return;
				
				SelectedItem = items[Index];
			}
			
			/// <summary>
			/// Clears the selection only when the last row is the selected one.
			/// </summary>
			public void ResetAtEnd()
			{
				if (Index == scroller.ItemCount - 1)
				{
					ResetSelection();
				}
			}
			
			public void ClearState()
			{
				Clear();
			}
			
			public override void Clear()
			{
				ResetSelection();
				
				// A new scroller drops the rows, the scroll position, the measured width and the
				// focus.
				scroller = new GUITools.DropdownList<T>.ItemScroller(skin);
				
				IsVisible = true;
			}
			
			public void ResetSelection()
			{
				index = - 1;
				SelectedItem = default(T);
				
				IsDirty = false;
				IsVisible = true;
			}
			
			/// <summary>
			/// Negative values clear the selection; values past the row count, or equal to the
			/// current index, are ignored. SelectedItem stays default until Draw assigns it from
			/// items.
			/// </summary>
			public void SetSelectedIndex(int newIndex)
			{
				if(newIndex < 0)
				{
					ResetSelection();
					return;
				}
				
				if(newIndex >= scroller.ItemCount)
					return;
				
				if(newIndex == index)
					return;
				
				index = newIndex;
				SelectedItem = default(T);
				IsVisible = true;
			}
			
			private partial class ItemScroller
			{
				private Vector2 scrollPosition;
				/// <summary>
				/// Widest measured row text; ClearItems resets it to zero.
				/// </summary>
				private float maxWidth;
				
				private GUISkin skin;
				
				private GUIStyle listboxStyle;
				private GUIStyle itemStyle;
				private GUIStyle selectedItemStyle;
				private bool initialized;
				
				public int ItemCount
				{
					get { return items.Count; }
				}
				private List<GUITools.DropdownList<T>.ItemScroller.ItemEntry> items = new List<GUITools.DropdownList<T>.ItemScroller.ItemEntry>();
				private int focusedIndex = -1;
				private float itemHeight = 18f;
				
				public ItemScroller(GUISkin inSkin)
				{
					skin = inSkin;
				}
				
				public ItemScroller(float inItemHeight,  GUISkin inSkin)
				{
					itemHeight = inItemHeight;
					skin = inSkin;
				}
				
				public void AddItem(string text)
				{
					items.Add(new GUITools.DropdownList<T>.ItemScroller.ItemEntry(text));
					MeasureItem(text);
				}

				public int GetFocusedIndex()
				{
					return focusedIndex;
				}
				
				public void SetFocusedIndex(int index)
				{
					// Values outside -1..Count-1 are ignored, so the old focus stays.
					if(index < items.Count && index >= -1)
					{
						focusedIndex = index;
					}
				}
				
				public void ScrollToFocused()
				{
					if(focusedIndex >= 0)
					{
						// For example, focus 5 with itemHeight 18 scrolls to y = 90.
						scrollPosition.y = focusedIndex * itemHeight;
						scrollPosition.x = 0f;
					}
				}
				
				public void ClearItems()
				{
					items.Clear();
					maxWidth = 0f;
				}
				
				public void DrawLabel(Rect rect, string text)
				{
					if(!initialized)
					{
						InitializeStyles();
					}
					
					DrawBox(rect, string.Empty);
					
					Rect view =  new Rect(0f, 0f, rect.width, itemHeight);
					scrollPosition = GUI.BeginScrollView(rect, scrollPosition, view);
					GUI.Label(view, text);
					GUI.EndScrollView();
				}
				
				public bool DrawItems(Rect rect)
				{
					if(!initialized)
					{
						InitializeStyles();
					}
					
					float startOffset = 0f;
					// newFocusedIndex starts as the current focus and changes only when a left mouse press
					// lands on a visible entry.
					int newFocusedIndex = focusedIndex;
					
					Event e = GetCurrentEvent();
					
					bool leftMousePressed = false;
					
					float height = itemHeight * items.Count;
					float width = maxWidth;
					
					if(GetEventType(e) == EventType.MouseDown && GetEventButton(GetCurrentEvent()) == 0)
					{
						leftMousePressed = true;
					}
					
					int scrollBarWidth = 15;
					int scrollBarHeight = 15;
					
					float visibleWidth = rect.width;
					float visibleHeight = rect.height;
					
					bool verticalBar = false;
					bool horizontalBar = false;
					
					// Each bar takes 15 pixels from the other axis, so one bar can make the other
					// necessary. For a 200x100 rect with 10 rows (height 180) and maxWidth 190:
					// the vertical bar leaves a visible width of 185, and 190 > 185 then adds a
					// horizontal bar, leaving a visible height of 85.
					if(height > visibleHeight)
					{
						verticalBar = true;
						visibleWidth -= scrollBarWidth;
					}
					
					if(width > visibleWidth)
					{
						horizontalBar = true;
						visibleHeight -= scrollBarWidth;
					}
					
					if(verticalBar && !horizontalBar && width > visibleWidth)
					{
						horizontalBar = true;
						visibleHeight -= scrollBarWidth;
					}
					
					if(horizontalBar && !verticalBar && height > visibleHeight)
					{
						verticalBar = true;
						visibleWidth -= scrollBarWidth;
					}
					
					// Narrow content is widened so that rows fill the visible width.
					if(width < visibleWidth)
					{
						width = visibleWidth;
					}
					
					GUI.Box(rect, string.Empty);
					
					Rect view = new Rect(0f, 0f, width, height);
					scrollPosition = GUI.BeginScrollView(rect, scrollPosition, view);
					
					// The scrolled viewport without the bars, used so that a click under a
					// scrollbar does not select a row.
					Rect viewRect = rect;
					viewRect.x = scrollPosition.x;
					viewRect.y = scrollPosition.y;
					
					if(verticalBar)
					{
						viewRect.width -= scrollBarWidth;
					}
					
					if(horizontalBar)
					{
						viewRect.height -= scrollBarHeight;
					}
					
					Vector2 mousePos = e.mousePosition;
					
					for(int i = 0; i < items.Count; i++)
					{
						// Only rows overlapping the viewport are drawn; at scroll y 36, row height
						// 18 and rect height 100, rows 1 to 7 pass.
						if(startOffset <= scrollPosition.y + rect.height && startOffset + itemHeight >= scrollPosition.y)
						{
							string name = items[i].Name;
							
							Rect viewPos = new Rect(0f, startOffset, width, itemHeight);
							
							if(viewPos.Contains(mousePos) && viewRect.Contains(mousePos) && leftMousePressed)
							{
								newFocusedIndex = i;
							}
							
							GUIStyle style;
							
							if(newFocusedIndex == i)
							{
								style = selectedItemStyle;
							}
							else
							{
								style = itemStyle;
							}
							
							// A pressed row takes keyboard focus away from other controls.
							if(GUI.Button(viewPos, name, style))
							{
								GUIUtility.keyboardControl = 0;
							}
						}
						
						startOffset += itemHeight;
					}
					
					GUI.EndScrollView();
					
					bool clicked = false;
					
					// The result is true only when a click changed the focus.
					if(focusedIndex != newFocusedIndex)
					{
						SetFocusedIndex(newFocusedIndex);
						clicked = true;
					}
					
					return clicked;
				}
				
				private void MeasureItem(string text)
				{
					if(!initialized)
					{
						InitializeStyles();
					}
					
					// Rows are measured with listboxStyle, and the widest one sets the content
					// width.
					Vector2 calcsize = CalcSize(listboxStyle, CreateContent(text));
					
					if(calcsize.x > maxWidth)
					{
						maxWidth = calcsize.x;
					}
				}
			}
		}
	}
}
