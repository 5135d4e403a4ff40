/*
 * Draws the layout pages of the input editor window. For keyboard and mouse layouts it shows a
 * list column of layout names with reorder, add, insert, duplicate and delete buttons, next to a
 * panel that edits the selected layout's id, name and descriptive name; joystick layouts get the
 * same property panel. Each page runs from its Edit method to the list box, then the buttons, then
 * the property panel, and all of them share userData, owner and a SelectionList whose selected
 * index picks the layout. Index 0 is the default layout: it cannot be renamed, moved, deleted or
 * have a layout inserted at its position. Each button edit registers an undo state before changing
 * userData, and the owner is marked dirty at the end of the row.
 */
using UnityEngine;
using UnityEditor;
using Rewired;
using Rewired.Data;
using Rewired.Utils;
using Rewired.Utils.Interfaces;
using Rewired.Editor;

namespace Rewired.Editor {
    public partial class InputEditor : EditorWindow {

        #region Joystick Layouts

		/// <summary>
		/// Returns early when there is no list, no selection or no layout at the selected index;
		/// otherwise it shows the id, name and descriptive name of the selected joystick layout.
		/// </summary>
		private void DrawJoystickLayoutProperties(SelectionList<int> container) {
            if (container == null) return;
            if (container.SelectedIndex < 0) return;

            // Index 0 holds the default layout, whose name field is drawn read-only below.
            bool isDefaultLayout = container.SelectedIndex == 0;
            InputLayout layout = GetJoystickLayout(userData, container.SelectedIndex);
            if (layout == null) return;
            // Builds the serialized property prefix for the selected element. With index 2 it
            // yields the layouts path followed by ".Array.data[2].", and field names such as
            // "_name" are appended to it.
            string path = FormatTwo("{0}.Array.data[{1}].", JoystickLayoutsPath, container.SelectedIndex);

            // Layout Id
            EditorUtils.GUITools.DragFieldTools.Label(NewLabeledContent("Layout Id:", "Can be used to get the layout via scripting."), new UnityEngine.GUIContent(GetLayoutId(layout).ToString()));

            // Name
            if (isDefaultLayout) UnityEngine.GUI.enabled = false;
            // The name field also receives every joystick layout name and this layout's own index.
            // A true return marks the list for refresh, so the changed name appears in the list
            // column.
            if (EditorUtils.GUITools.DrawTextField(owner, layout.name, path + "_name", joystickNameField, true, userData.GetJoystickLayoutNames(), container.SelectedIndex)) {
                container.NeedsRefresh = true;
            }
            // Turns GUI editing back on so the descriptive name and later controls stay editable
            // when the default layout is shown.
            if (isDefaultLayout) UnityEngine.GUI.enabled = true;

            // Descriptive Name
            if (EditorUtils.GUITools.DrawTextField(owner, layout.descriptiveName, path + "_descriptiveName", joystickDescriptionField, true, null, -1)) {
                container.NeedsRefresh = true;
            }
        }

        #endregion

        #region Keyboard Layouts

        private void EditKeyboardLayouts(bool changed) {
            // When the caller reports a change, the list is flagged enabled again before it is
            // drawn.
            if(changed) SetEnabledFlag(keyboardLayoutList, true);
            DrawLabel("Keyboard Layouts:", new UnityEngine.GUILayoutOption[0]);
            GetDefaultRect();
            GetStyleRect(boxStyle, new UnityEngine.GUILayoutOption[]{WidthOption(ListColumnWidth)});
            DrawKeyboardLayoutsListBox(ListColumnWidth);
            ResetLayoutState();
            GetStyleRect(boxStyle, new UnityEngine.GUILayoutOption[]{WidthOption(EditorPanelWidth)});
            {
                DrawKeyboardLayoutProperties(keyboardLayoutList);
            }
            ResetLayoutState();
            ResetLayoutCache();
        }

        private void DrawKeyboardLayoutsListBox(float colWidth) {
            string[] items = GetKeyboardLayoutNames(userData);
            int[] ids = GetKeyboardLayoutIds(userData);
            // The item count falls back to 0 when no name array is returned, and the list is given
            // the "Please create a Layout." prompt for that case.
            keyboardLayoutList.DrawItems(items != null ? items.Length : 0, ids, items, "Please create a Layout.", true, colWidth, PageListBoxHeight, false, -1);
            DrawKeyboardLayoutsListBoxButtons(keyboardLayoutList, colWidth, "Layout");
        }

        /// <summary>
        /// Each button that changes userData sets changed. The owner is then marked dirty and the
        /// list re-enabled once, after the whole row is drawn.
        /// </summary>
        private void DrawKeyboardLayoutsListBoxButtons(SelectionList<int> container, float colWidth, string objectName = "item") {
            UnityEngine.GUIContent buttonGUIContent;

            GetRectForStyle(buttonStyle, new UnityEngine.GUILayoutOption[]{WidthOption(colWidth), HeightOption(ButtonRowHeight)});
            bool changed = false;
            {
                // The selection, the index and the default flag are read once before any button
                // runs. Buttons later in the row therefore still use the selection from the start
                // of this draw.
                bool hasValidSelection = container.HasSelection && container.SelectedIndex >= 0;
                int selectedIndex = container.SelectedIndex;
                bool isDefaultLayout = container.SelectedIndex == 0;

                // Up
                buttonGUIContent = NewLabeledContent("UP", ConcatThree("Move selected ", objectName, " up"));
                // Here the reorder call with a false last argument only feeds the enabled test. Up
                // also requires an index above 1, so the layout at index 1 never moves into the
                // default slot 0. On click the call repeats with true, and the selection follows
                // the layout to selectedIndex - 1.
                SetGuiEnabled(hasValidSelection && ReorderKeyboardLayout(userData, selectedIndex, false, false) && !isDefaultLayout && container.SelectedIndex > 1);
                if(DrawButtonContent(buttonGUIContent, new UnityEngine.GUILayoutOption[0])) {
                    RegisterUndoState(owner, ConcatStrings("Reorder ", objectName));
                    ReorderKeyboardLayout(userData, selectedIndex, false, true);
                    container.SelectIndex(selectedIndex - 1, false);
                    changed = true;
                }

                // Down
                buttonGUIContent = NewLabeledContent("DN", ConcatThree("Move selected ", objectName, " down"));
                // The default layout at index 0 never moves down. Clicking moves the selection to
                // selectedIndex + 1.
                SetGuiEnabled(hasValidSelection && ReorderKeyboardLayout(userData, selectedIndex, true, false) && !isDefaultLayout);
                if(DrawButtonContent(buttonGUIContent, new UnityEngine.GUILayoutOption[0])) {
                    RegisterUndoState(owner, ConcatStrings("Reorder ", objectName));
                    ReorderKeyboardLayout(userData, selectedIndex, true, true);
                    container.SelectIndex(selectedIndex + 1, false);
                    changed = true;
                }

                AddSpace(10f);

                // New
                buttonGUIContent = NewLabeledContent("New", ConcatStrings("Add new ", objectName));
                // New stays available even when nothing is selected.
                SetGuiEnabled(true);
                if(DrawButtonContent(buttonGUIContent, new UnityEngine.GUILayoutOption[0])) {
                    RegisterUndoState(owner, ConcatStrings("Add ", objectName));
                    AddKeyboardLayout(userData);
                    changed = true;
                }

                // Insert
                buttonGUIContent = NewLabeledContent("Ins", ConcatStrings("Insert new ", objectName));
                // Insert is blocked on the default layout, so nothing is placed at index 0.
                SetGuiEnabled(hasValidSelection && !isDefaultLayout);
                if(DrawButtonContent(buttonGUIContent, new UnityEngine.GUILayoutOption[0])) {
                    RegisterUndoState(owner, ConcatStrings("Insert ", objectName));
                    InsertKeyboardLayout(userData, selectedIndex);
                    changed = true;
                }

                // Duplicate
                buttonGUIContent = NewLabeledContent("Dup", ConcatStrings("Duplicate ", objectName));
                SetGuiEnabled(hasValidSelection);
                if(DrawButtonContent(buttonGUIContent, new UnityEngine.GUILayoutOption[0])) {
                    // Counts the controller maps tied to the selected layout's id. The user is
                    // asked about copying them only when there is at least one map; otherwise
                    // copyMaps stays false.
                    int numMaps = CountKeyboardLayoutMaps(userData, GetLayoutId(GetKeyboardLayout(userData, selectedIndex)));
                    bool copyMaps = false;
                    if (numMaps > 0) {
                        if(ShowDialog(ConcatStrings("Duplicate ", objectName), JoinObjects(new object[]{"This ", objectName, " contains ", numMaps, " controller maps. Do you want to copy these controller maps to the new ", objectName}), "Yes", "No")) {
                            copyMaps = true;
                        }
                    }
                    RegisterUndoState(owner, ConcatStrings("Duplicate ", objectName));
                    DuplicateKeyboardLayout(userData, selectedIndex, copyMaps);
                    changed = true;
                }

                AddSpace(10f);

                // Delete
                buttonGUIContent = NewLabeledContent("DEL", ConcatStrings("Delete ", objectName));
                SetGuiEnabled(hasValidSelection && !isDefaultLayout);
                if(DrawButtonContent(buttonGUIContent, new UnityEngine.GUILayoutOption[0])) {
                    bool delete = false;
                    // Deleting needs one confirmation. When the layout has maps (for example
                    // numMaps = 3), a second warning naming that count follows. Cancelling either
                    // dialog leaves delete false, and nothing changes.
                    int numMaps = CountKeyboardLayoutMaps(userData, GetLayoutId(GetKeyboardLayout(userData, selectedIndex)));
                    if(ShowDialog(ConcatStrings("Delete ", objectName), ConcatThree("Are you sure you want to delete this ", objectName, "?"), "Delete", "Cancel")) {
                        if(numMaps > 0) {
                            if(ShowDialog(ConcatStrings("Delete ", objectName), JoinObjects(new object[]{"** WARNING ** This ", objectName, " contains ", numMaps, " controller maps! These maps will be lost if you delete this ", objectName, "!"}), "Delete", "Cancel")) {
                                delete = true;
                            }
                        } else {
                            delete = true;
                        }
                    }
                    if(delete) {
                        RegisterUndoState(owner, ConcatStrings("Delete ", objectName));
                        DeleteKeyboardLayout(userData, selectedIndex);
                        // The item is also removed from the selection list so that its indices
                        // keep matching userData after the delete.
                        container.RemoveSelectedItem();
                        changed = true;
                    }
                }

            }
            // Restores GUI editing, since the last button drawn may have left it disabled for
            // controls drawn after this row.
            if(!IsGuiEnabled()) SetGuiEnabled(true);
            ResetLayoutCache();
            if(changed) {
                SetDirtyObject(owner);
                SetEnabledFlag(container, true);
            }
        }

        /// <summary>
        /// Keyboard version of the joystick panel, reading from KeyboardLayoutsPath and the
        /// keyboard name list. It does nothing when the container is null, nothing is selected or
        /// no layout exists at the index.
        /// </summary>
        private void DrawKeyboardLayoutProperties(SelectionList<int> container) {
            if(container != null) {
                if(container.SelectedIndex < 0) return;
                bool isDefaultLayout = container.SelectedIndex == 0;
                InputLayout layout = GetKeyboardLayout(userData, container.SelectedIndex);
                if(layout == null) return;
                string path = FormatTwo("{0}.Array.data[{1}].", KeyboardLayoutsPath, container.SelectedIndex);

                // Layout Id
                EditorUtils.GUITools.DragFieldTools.Label(NewLabeledContent("Layout Id:", "Can be used to get the layout via scripting."), new UnityEngine.GUIContent(GetLayoutId(layout).ToString()));

                // Name
                if(isDefaultLayout) UnityEngine.GUI.enabled = false;
                if(EditorUtils.GUITools.DrawTextField(owner, layout.name, path + "_name", keyboardNameField, true, userData.GetKeyboardLayoutNames(), container.SelectedIndex)) {
                    container.NeedsRefresh = true;
                }
                // Restores editing after the read-only name field of the default layout.
                if(isDefaultLayout) UnityEngine.GUI.enabled = true;

                // Descriptive Name
                if(EditorUtils.GUITools.DrawTextField(owner, layout.descriptiveName, path + "_descriptiveName", keyboardDescriptionField, true, null, -1)) {
                    // The descriptive name passes no name list and an index of -1, and it still
                    // refreshes the list when it changes.
                    container.NeedsRefresh = true;
                }
            }
        }

        #endregion

        #region Mouse Layouts

        /// <summary>
        /// Mouse page, laid out like the keyboard page with its own list and property panel.
        /// </summary>
        private void EditMouseLayouts(bool changed) {
            if(changed) SetEnabledFlag(mouseLayoutList, true);
            DrawLabel("Mouse Layouts:", new UnityEngine.GUILayoutOption[0]);
            GetDefaultRect();
            GetStyleRect(boxStyle, new UnityEngine.GUILayoutOption[]{WidthOption(ListColumnWidth)});
            DrawMouseLayoutsListBox(ListColumnWidth);
            ResetLayoutState();
            GetStyleRect(boxStyle, new UnityEngine.GUILayoutOption[]{WidthOption(EditorPanelWidth)});
            {
                DrawMouseLayoutProperties(mouseLayoutList);
            }
            ResetLayoutState();
            ResetLayoutCache();
        }

        private void DrawMouseLayoutsListBox(float colWidth) {
            string[] items = GetMouseLayoutNames(userData);
            int[] ids = GetMouseLayoutIds(userData);
            // Same empty-list fallback as the keyboard list: a null name array gives a count of 0.
            mouseLayoutList.DrawItems(items != null ? items.Length : 0, ids, items, "Please create a Layout.", true, colWidth, PageListBoxHeight, false, -1);
            DrawMouseLayoutsListBoxButtons(mouseLayoutList, colWidth, "Layout");
        }

        #endregion

    }
}
