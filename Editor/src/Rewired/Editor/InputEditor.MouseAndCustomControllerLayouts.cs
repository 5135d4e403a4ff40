/*
 * Draws editor panels for the layout lists and for the joystick map columns, built from nested
 * boxes that open with a Get...Rect call and close with a Reset... call. Each list box holds a
 * SelectionList<int> of ids and names from userData, with a row of buttons under it. Each button
 * records an undo state on owner before it changes userData, then updates the list's selection to
 * match. When a panel's changed flag is true, every list it owns has its enabled flag set. The
 * properties pane reads the list's current index, so the list must be drawn before the pane in
 * each frame.
 */
using UnityEngine;
using UnityEditor;
using Rewired.Editor.EditorUtils;

namespace Rewired.Editor {
    public partial class InputEditor : EditorWindow {

        #region MouseInput Tab

        /// <summary>
        /// Draws the UP/DN/New/Ins/Dup/DEL row under the mouse layout list. Index 0 is held fixed:
        /// it cannot be moved, inserted before, deleted or renamed, though it can be duplicated.
        /// Each Reorder/Insert/Duplicate/Delete call takes the list index sel as the position in
        /// userData. So the list and the data must stay aligned, which is why every change also
        /// adjusts or removes the selection.
        /// </summary>
        private void DrawMouseLayoutsListBoxButtons(SelectionList<int> container, float colWidth, string objectName = "item") {
            // Opens the button row at the list column's width. ResetLayoutCache near the end of
            // the method is its closing counterpart, so keep the two balanced when adding buttons.
            GetRectForStyle(buttonStyle, new GUILayoutOption[] { WidthOption(colWidth), HeightOption(ButtonRowHeight) });

            bool contentChanged = false;

            bool hasSelection = false;
            // Both checks are needed, because HasSelection alone does not rule out a negative
            // SelectedIndex.
            if(container.HasSelection && container.SelectedIndex >= 0) {
                hasSelection = true;
            }
            int sel = container.SelectedIndex;
            bool selIsNone = container.SelectedIndex == 0;
            bool copyMaps;
            bool delete;
            int controllerMapCount;

            GUIContent content;

            // Move up
            SetGuiEnabled(hasSelection && ReorderMouseLayout(userData, sel, false, false) && !selIsNone && container.SelectedIndex > 1);
            content = NewLabeledContent("UP", ConcatThree("Move selected ", objectName, " up"));
            if(DrawButtonContent(content, new GUILayoutOption[0])) {
                RegisterUndoState(owner, ConcatStrings("Reorder ", objectName));
                ReorderMouseLayout(userData, sel, false, true);
                // The selection follows the moved item, so a layout at index 3 that moves up stays
                // selected at index 2.
                container.SelectIndex(sel - 1, false);
                contentChanged = true;
            }

            // Move down
            SetGuiEnabled(hasSelection && ReorderMouseLayout(userData, sel, true, false) && !selIsNone);
            content = NewLabeledContent("DN", ConcatThree("Move selected ", objectName, " down"));
            if(DrawButtonContent(content, new GUILayoutOption[0])) {
                RegisterUndoState(owner, ConcatStrings("Reorder ", objectName));
                ReorderMouseLayout(userData, sel, true, true);
                // This mirrors the move-up branch: the item moved from sel to sel + 1, so the
                // selection goes with it.
                container.SelectIndex(sel + 1, false);
                contentChanged = true;
            }

            AddSpace(10f);

            // New
            SetGuiEnabled(true);
            content = NewLabeledContent("New", ConcatStrings("Add new ", objectName));
            if(DrawButtonContent(content, new GUILayoutOption[0])) {
                RegisterUndoState(owner, ConcatStrings("Add ", objectName));
                // Add is always enabled and needs no selection, so an empty list can still gain
                // its first layout.
                AddMouseLayout(userData);
                contentChanged = true;
            }

            // Insert
            SetGuiEnabled(hasSelection && !selIsNone);
            content = NewLabeledContent("Ins", ConcatStrings("Insert new ", objectName));
            if(DrawButtonContent(content, new GUILayoutOption[0])) {
                RegisterUndoState(owner, ConcatStrings("Insert ", objectName));
                // Insert needs a selection that is not entry 0, so nothing can be placed ahead of
                // the fixed first entry.
                InsertMouseLayout(userData, sel);
                contentChanged = true;
            }

            // Duplicate
            SetGuiEnabled(hasSelection);
            content = NewLabeledContent("Dup", ConcatStrings("Duplicate ", objectName));
            if(DrawButtonContent(content, new GUILayoutOption[0])) {
                // The count is keyed by the layout's id, not its list index. The dialog then opens
                // only when at least one map exists. With zero maps, copyMaps stays false and no
                // question is asked.
                controllerMapCount = CountMouseLayoutMaps(userData, GetLayoutId(GetMouseLayout(userData, sel)));
                copyMaps = false;
                if(controllerMapCount > 0 && ShowDialog(
                    ConcatStrings("Duplicate ", objectName),
                    JoinObjects(new object[] { "This ", objectName, " contains ", controllerMapCount, " controller maps. Do you want to copy these controller maps to the new ", objectName }),
                    "Yes",
                    "No"
                    )) {
                    copyMaps = true;
                }
                // The undo state is recorded after the dialog and just before the data changes, so
                // the recorded state is the one from before the duplicate.
                RegisterUndoState(owner, ConcatStrings("Duplicate ", objectName));
                DuplicateMouseLayout(userData, sel, copyMaps);
                contentChanged = true;
            }

            AddSpace(10f);

            // Delete
            SetGuiEnabled(hasSelection && !selIsNone);
            content = NewLabeledContent("DEL", ConcatStrings("Delete ", objectName));
            if(DrawButtonContent(content, new GUILayoutOption[0])) {
                delete = false;
                controllerMapCount = CountMouseLayoutMaps(userData, GetLayoutId(GetMouseLayout(userData, sel)));
                // Deleting takes two confirmations when maps exist. A layout with 0 maps needs one
                // Delete click, while a layout with 4 maps also needs the warning dialog. Cancel
                // at either step leaves delete false, so nothing is recorded or changed.
                if(ShowDialog(ConcatStrings("Delete ", objectName), ConcatThree("Are you sure you want to delete this ", objectName, "?"), "Delete", "Cancel")) {
                    if(controllerMapCount > 0) {
                        if(ShowDialog(
                            ConcatStrings("Delete ", objectName),
                            JoinObjects(new object[] { "** WARNING ** This ", objectName, " contains ", controllerMapCount, " controller maps! These maps will be lost if you delete this ", objectName, "!" }),
                            "Delete",
                            "Cancel"
                            )) {
                            delete = true;
                        }
                    } else delete = true;
                }

                if(delete) {
                    RegisterUndoState(owner, ConcatStrings("Delete ", objectName));
                    DeleteMouseLayout(userData, sel);
                    // Removing the list entry right after the data entry keeps list indices equal
                    // to data indices for the next frame.
                    container.RemoveSelectedItem();
                    contentChanged = true;
                }
            }

            // Turns the GUI back on, so controls drawn after this row are not left disabled by the
            // last button's condition.
            if(!IsGuiEnabled()) SetGuiEnabled(true);
            ResetLayoutCache();

            // Changes mark owner dirty and set the list's enabled flag. This is the same flag the
            // panels set when their changed argument is true.
            if(contentChanged) {
                SetDirtyObject(owner);
                SetEnabledFlag(container, true);
            }
        }

        /// <summary>
        /// Draws the read-only id and the editable name and description for the selected mouse
        /// layout. It returns early when there is no list, no selection, or no layout at that
        /// index.
        /// </summary>
        private void DrawMouseLayoutProperties(SelectionList<int> container) {
            if(container == null) return;
            if(container.SelectedIndex < 0) return;

            bool selIsNone = container.SelectedIndex == 0;
            InputLayout layout = GetMouseLayout(userData, container.SelectedIndex);
            if(layout == null) return;
            // Builds an array-element path prefix, so MouseLayoutsPath "P" at index 3 gives
            // "P.Array.data[3]." and the fields append "_name" or "_descriptiveName".
            string path = FormatTwo("{0}.Array.data[{1}].", MouseLayoutsPath, container.SelectedIndex);

            // Display Id
            GUITools.DragFieldTools.Label(NewLabeledContent("Layout Id:", "Can be used to get the layout via scripting."), new GUIContent(GetLayoutId(layout).ToString()));

            // Disables the GUI only around the name field, so entry 0 keeps its name. The
            // re-enable below lets the description stay editable.
            if(selIsNone)
                GUI.enabled = false;
            // Passes the mouse layout names with this entry's index. A true return sets
            // NeedsRefresh, so the list redraws with the new label.
            if(GUITools.DrawTextField(owner, layout.name, path + "_name", mouseNameField, true, userData.GetMouseLayoutNames(), container.SelectedIndex))
                container.NeedsRefresh = true;
            if(selIsNone)
                GUI.enabled = true; // re-enable
            if(GUITools.DrawTextField(owner, layout.descriptiveName, path + "_descriptiveName", mouseDescriptionField, true, null, -1))
                container.NeedsRefresh = true;
        }

        /// <summary>
        /// Lays out the custom controller layout list and its properties pane side by side. Each
        /// box is opened with GetStyleRect and closed with ResetLayoutState, and the whole row is
        /// closed with ResetLayoutCache.
        /// </summary>
        private void EditCustomControllerLayouts(bool changed) {
            if(changed) {
                SetEnabledFlag(customControllerLayoutList, true);
            }
            DrawLabel("Custom Controller Layouts:", new GUILayoutOption[0]);
            GetDefaultRect();
            {
                GetStyleRect(boxStyle, new GUILayoutOption[] { WidthOption(ListColumnWidth) });
                {
                    DrawCustomControllerLayoutsListBox(ListColumnWidth);
                }
                ResetLayoutState();
                GetStyleRect(boxStyle, new GUILayoutOption[] { WidthOption(EditorPanelWidth) });
                {
                    // The pane reads customControllerLayoutList's selection, which the list box
                    // drawn just before has already updated this frame.
                    DrawCustomControllerLayoutProperties(customControllerLayoutList);
                }
                ResetLayoutState();
            }
            ResetLayoutCache();
        }

        private void DrawCustomControllerLayoutsListBox(float colWidth) {
            // Names and ids are parallel arrays, so position i in each describes the same layout.
            string[] names = GetCustomControllerLayoutNames(userData);
            int[] ids = GetCustomControllerLayoutIds(userData);
            // A null names array counts as empty, so the list shows the "Please create a Layout."
            // message instead of failing on Length.
            int count = names != null ? names.Length : 0;
            this.customControllerLayoutList.DrawItems(count, ids, names, "Please create a Layout.", true, colWidth, PageListBoxHeight, false, -1);
            DrawCustomControllerLayoutsListBoxButtons(this.customControllerLayoutList, colWidth, "Layout");
        }


        /// <summary>
        /// Custom controller twin of DrawMouseLayoutsListBoxButtons, with the same fixed entry 0,
        /// undo order, confirmation flow and selection updates. A change to one method's rules
        /// usually needs the same change in the other.
        /// </summary>
        private void DrawCustomControllerLayoutsListBoxButtons(SelectionList<int> container, float colWidth, string objectName = "item") {
            GetRectForStyle(buttonStyle, new GUILayoutOption[] { WidthOption(colWidth), HeightOption(ButtonRowHeight) });

            bool contentChanged = false;

            bool hasSelection = false;
            if(container.HasSelection && container.SelectedIndex >= 0) {
                hasSelection = true;
            }
            int sel = container.SelectedIndex;
            bool selIsNone = container.SelectedIndex == 0;
            bool copyMaps;
            bool delete;
            int controllerMapCount;

            GUIContent content;

            // Move up
            SetGuiEnabled(hasSelection && ReorderCustomControllerLayout(userData, sel, false, false) && !selIsNone && container.SelectedIndex > 1);
            content = NewLabeledContent("UP", ConcatThree("Move selected ", objectName, " up"));
            if(DrawButtonContent(content, new GUILayoutOption[0])) {
                RegisterUndoState(owner, ConcatStrings("Reorder ", objectName));
                ReorderCustomControllerLayout(userData, sel, false, true);
                container.SelectIndex(sel - 1, false);
                contentChanged = true;
            }

            // Move down
            SetGuiEnabled(hasSelection && ReorderCustomControllerLayout(userData, sel, true, false) && !selIsNone);
            content = NewLabeledContent("DN", ConcatThree("Move selected ", objectName, " down"));
            if(DrawButtonContent(content, new GUILayoutOption[0])) {
                RegisterUndoState(owner, ConcatStrings("Reorder ", objectName));
                ReorderCustomControllerLayout(userData, sel, true, true);
                container.SelectIndex(sel + 1, false);
                contentChanged = true;
            }

            AddSpace(10f);

            // New
            SetGuiEnabled(true);
            content = NewLabeledContent("New", ConcatStrings("Add new ", objectName));
            if(DrawButtonContent(content, new GUILayoutOption[0])) {
                RegisterUndoState(owner, ConcatStrings("Add ", objectName));
                AddCustomControllerLayout(userData);
                contentChanged = true;
            }

            // Insert
            SetGuiEnabled(hasSelection && !selIsNone);
            content = NewLabeledContent("Ins", ConcatStrings("Insert new ", objectName));
            if(DrawButtonContent(content, new GUILayoutOption[0])) {
                RegisterUndoState(owner, ConcatStrings("Insert ", objectName));
                InsertCustomControllerLayout(userData, sel);
                contentChanged = true;
            }

            // Duplicate
            SetGuiEnabled(hasSelection);
            content = NewLabeledContent("Dup", ConcatStrings("Duplicate ", objectName));
            if(DrawButtonContent(content, new GUILayoutOption[0])) {
                // The maps are counted by the custom controller layout's id, and the copy question
                // appears only when that count is above zero.
                controllerMapCount = CountCustomControllerLayoutMaps(userData, GetLayoutId(GetCustomControllerLayout(userData, sel)));
                copyMaps = false;
                if(controllerMapCount > 0 && ShowDialog(
                    ConcatStrings("Duplicate ", objectName),
                    JoinObjects(new object[] { "This ", objectName, " contains ", controllerMapCount, " controller maps. Do you want to copy these controller maps to the new ", objectName }),
                    "Yes",
                    "No"
                    )) {
                    copyMaps = true;
                }
                RegisterUndoState(owner, ConcatStrings("Duplicate ", objectName));
                DuplicateCustomControllerLayout(userData, sel, copyMaps);
                contentChanged = true;
            }

            AddSpace(10f);

            // Delete
            SetGuiEnabled(hasSelection && !selIsNone);
            content = NewLabeledContent("DEL", ConcatStrings("Delete ", objectName));
            if(DrawButtonContent(content, new GUILayoutOption[0])) {
                delete = false;
                controllerMapCount = CountCustomControllerLayoutMaps(userData, GetLayoutId(GetCustomControllerLayout(userData, sel)));
                // The second, warning dialog appears only when the layout owns maps. Otherwise the
                // first confirmation is enough to delete.
                if(ShowDialog(ConcatStrings("Delete ", objectName), ConcatThree("Are you sure you want to delete this ", objectName, "?"), "Delete", "Cancel")) {
                    if(controllerMapCount > 0) {
                        if(ShowDialog(
                            ConcatStrings("Delete ", objectName),
                            JoinObjects(new object[] { "** WARNING ** This ", objectName, " contains ", controllerMapCount, " controller maps! These maps will be lost if you delete this ", objectName, "!" }),
                            "Delete",
                            "Cancel"
                            )) {
                            delete = true;
                        }
                    } else delete = true;
                }

                if(delete) {
                    RegisterUndoState(owner, ConcatStrings("Delete ", objectName));
                    DeleteCustomControllerLayout(userData, sel);
                    // Drops the list row at the same index as the deleted data entry, keeping the
                    // two aligned.
                    container.RemoveSelectedItem();
                    contentChanged = true;
                }
            }

            // Restores GUI enabled so the next panel is not drawn in a disabled state.
            if(!IsGuiEnabled()) SetGuiEnabled(true);
            ResetLayoutCache();

            if(contentChanged) {
                SetDirtyObject(owner);
                SetEnabledFlag(container, true);
            }
        }

        /// <summary>
        /// Same property pane as the mouse version, but it reads from CustomControllerLayoutsPath
        /// and the custom controller name and description fields.
        /// </summary>
        private void DrawCustomControllerLayoutProperties(SelectionList<int> container) {
            if(container == null) return;
            if(container.SelectedIndex < 0) return;

            bool selIsNone = container.SelectedIndex == 0;
            InputLayout layout = GetCustomControllerLayout(userData, container.SelectedIndex);
            if(layout == null) return;
            string path = FormatTwo("{0}.Array.data[{1}].", CustomControllerLayoutsPath, container.SelectedIndex);

            // Display Id
            GUITools.DragFieldTools.Label(NewLabeledContent("Layout Id:", "Can be used to get the layout via scripting."), new GUIContent(GetLayoutId(layout).ToString()));

            // Entry 0's name is locked by disabling the GUI for this one field, then turning it
            // back on before the description.
            if(selIsNone)
                GUI.enabled = false;
            // Gives the text field the custom controller layout names and this index. An edit that
            // returns true marks the list for refresh.
            if(GUITools.DrawTextField(owner, layout.name, path + "_name", customControllerNameField, true, userData.GetCustomControllerLayoutNames(), container.SelectedIndex))
                container.NeedsRefresh = true;
            if(selIsNone)
                GUI.enabled = true; // re-enable
            if(GUITools.DrawTextField(owner, layout.descriptiveName, path + "_descriptiveName", customControllerDescriptionField, true, null, -1))
                container.NeedsRefresh = true;
        }

        #endregion

        #region JoystickInput Tab

        /// <summary>
        /// Draws four columns: joysticks, then categories stacked above layouts, then map elements,
        /// then the selected element's properties. When changed is true, all four lists have their
        /// enabled flag set together.
        /// </summary>
        private void EditJoystickMaps(bool changed) {

            if(changed) {
                SetEnabledFlag(joystickMapCategoryList, true);
                SetEnabledFlag(hardwareControllerList, true);
                SetEnabledFlag(joystickMapLayoutList, true);
                SetEnabledFlag(joystickMapElementList, true);
            }

            DrawLabel("Joystick Maps:", new GUILayoutOption[0]);
            GetDefaultRect();
            {
                GetStyleRect(boxStyle, new GUILayoutOption[] { WidthOption(208f) });
                {
                    DrawJoystickMaps_Joysticks_ListBox(225f);
                }
                ResetLayoutState();
                GetStyleRect(boxStyle, new GUILayoutOption[] { WidthOption(CategoryListWidth) });
                {
                    DrawJoystickMaps_Categories_ListBox(CategoryListWidth);
                    AddSpace(17f);
                    // The layouts list shares the category column's width and sits 17 units below
                    // the category list.
                    DrawJoystickMaps_Layouts_ListBox(CategoryListWidth);
                }
                ResetLayoutState();
                GetStyleRect(boxStyle, new GUILayoutOption[] { WidthOption(ListColumnWidth) });
                {
                    DrawJoystickMaps_Elements_ListBox(ListColumnWidth);
                }
                ResetLayoutState();
                GetStyleRect(boxStyle, new GUILayoutOption[] { WidthOption(PropertyColumnWidth) });
                {
                    // The properties column is driven by joystickMapElementList, whose selection
                    // is drawn in the previous column of the same frame.
                    DrawJoystickMaps_ElementMapProperties(joystickMapElementList, PropertyColumnWidth);
                }
                ResetLayoutState();
            }
            ResetLayoutCache();
        }
        #endregion
    }
}
