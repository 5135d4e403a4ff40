/*
 * Editor GUI for two reorderable lists, map categories and joystick layouts, each drawn as a list
 * box with a row of Up, Down, New, Insert, Duplicate and Delete buttons plus a property panel for
 * the selected entry. Each button first records an undo state, then edits userData, then moves the
 * list selection to match. Entry 0 of each list is protected: it cannot be moved, inserted before,
 * renamed (for categories) or deleted, though it can be duplicated. When any button changes the
 * data, the owner object is marked dirty and the list's enabled flag is set so the list is
 * redrawn.
 */
namespace Rewired.Editor {
    using System;
    using UnityEngine;
    using UnityEditor;
    using Rewired;
    using Rewired.Data;
    using Rewired.Editor.EditorUtils;

    public partial class InputEditor : EditorWindow {

        #region Map Category GUI Methods

        /// <summary>
        /// Draws the button row under the map category list and applies the chosen edit to userData
        /// at the list's current selection index. objectName only changes the button tooltips and
        /// dialog text.
        /// </summary>
        private void DrawMapCategoriesListBoxButtons(SelectionList<int> container, float colWidth, string objectName = "item") {
            GUIContent content;

            bool changed = false;
            bool hasSelection = false;
            bool isFirst;
            int index;

            // Opens the layout area for the button row; ResetLayoutCache after the block closes
            // it, so both calls must stay paired.
            GetRectForStyle(buttonStyle, new GUILayoutOption[] { WidthOption(colWidth), HeightOption(ButtonRowHeight) });
            {
                // A selection only counts when the list reports one and the index is non-negative,
                // so an empty list disables every selection-based button.
                if(container.HasSelection && container.SelectedIndex >= 0) hasSelection = true;
                index = container.SelectedIndex;
                // Slot 0 is the default category, and isFirst is what locks it in place in the
                // enable checks below.
                isFirst = container.SelectedIndex == 0;

                // MOVE SELECTED ITEM UP

                SetGuiEnabled(hasSelection && ReorderMapCategoryAt(userData, index, false, false) && !isFirst && container.SelectedIndex > 1);
                // Up is enabled only from index 2 onward, so nothing can be moved into slot 0.
                // ReorderMapCategoryAt is called with its last argument false only to test whether
                // the move is allowed; the click handler repeats the call with true.
                content = NewLabeledContent("UP", ConcatThree("Move selected ", objectName, " up"));
                if(DrawButtonContent(content, new GUILayoutOption[0])) {
                    RegisterUndoState(owner, ConcatStrings("Reorder ", objectName));
                    ReorderMapCategoryAt(userData, index, false, true);
                    // The selection follows the moved item, e.g. moving index 3 up selects index
                    // 2.
                    container.SelectIndex(index - 1, false);
                    changed = true;
                }

                // MOVE SELECTED ITEM DOWN

                SetGuiEnabled(hasSelection && ReorderMapCategoryAt(userData, index, true, false) && !isFirst);
                // Down is refused for slot 0 but allowed from index 1 onward, as long as the test
                // call reports the move is possible.
                content = NewLabeledContent("DN", ConcatThree("Move selected ", objectName, " down"));
                if(DrawButtonContent(content, new GUILayoutOption[0])) {
                    RegisterUndoState(owner, ConcatStrings("Reorder ", objectName));
                    ReorderMapCategoryAt(userData, index, true, true);
                    // The selection follows the item down, e.g. index 1 becomes index 2.
                    container.SelectIndex(index + 1, false);
                    changed = true;
                }

                AddSpace(10f);

                // ADD

                SetGuiEnabled(true);
                // New needs no selection, so it stays usable on an empty list.
                content = NewLabeledContent("New", ConcatStrings("Add new ", objectName));
                if(DrawButtonContent(content, new GUILayoutOption[0])) {
                    RegisterUndoState(owner, ConcatStrings("Add ", objectName));
                    AddMapCategory(userData);
                    changed = true;
                }

                // INSERT

                SetGuiEnabled(hasSelection && !isFirst);
                // Insert uses the selected index as the position, and it is disabled on slot 0 so
                // nothing can be placed ahead of the default category.
                content = NewLabeledContent("Ins", ConcatStrings("Insert new ", objectName));
                if(DrawButtonContent(content, new GUILayoutOption[0])) {
                    RegisterUndoState(owner, ConcatStrings("Insert ", objectName));
                    InsertMapCategory(userData, index);
                    changed = true;
                }

                // DUPLICATE

                SetGuiEnabled(hasSelection);
                content = NewLabeledContent("Dup", ConcatStrings("Duplicate ", objectName));
                if(DrawButtonContent(content, new GUILayoutOption[0])) {
                    // Maps are counted by the category's id rather than by its index. The copy
                    // prompt only appears when that count is above zero. Answering No still
                    // duplicates the category, just without its maps.
                    int mapCount = CountMapCategoryMaps(userData, GetCategoryId(GetMapCategoryItem(userData, index)));
                    bool copyMaps = false;
                    if(mapCount > 0) {
                        if(ShowDialog(ConcatStrings("Duplicate ", objectName), JoinObjects(new object[] { "This ", objectName, " contains ", mapCount, " controller maps. Do you want to copy these controller maps to the new ", objectName }), "Yes", "No")) {
                            copyMaps = true;
                        }
                    }
                    // The undo state is recorded after the dialog, so the undo step covers only
                    // the duplication itself.
                    RegisterUndoState(owner, ConcatStrings("Duplicate ", objectName));
                    DuplicateMapCategory(userData, index, copyMaps);
                    changed = true;
                }

                AddSpace(10f);

                // DELETE

                SetGuiEnabled(hasSelection && !isFirst);
                // Slot 0 can never be deleted.
                content = NewLabeledContent("DEL", ConcatStrings("Delete ", objectName));
                if(DrawButtonContent(content, new GUILayoutOption[0])) {
                    bool doDelete = false;

                    // Warn about data loss
                    int mapCount = CountMapCategoryMaps(userData, GetCategoryId(GetMapCategoryItem(userData, index)));
                    // Deletion takes one confirmation, plus a second data-loss warning only when
                    // the category owns maps. Cancelling either dialog leaves doDelete false.
                    if(ShowDialog(ConcatStrings("Delete ", objectName), ConcatThree("Are you sure you want to delete this ", objectName, "?"), "Delete", "Cancel")) {
                        if(mapCount > 0) {
                            // WARNING: Controller maps in AMs in this category will be deleted!
                            if(ShowDialog(ConcatStrings("Delete ", objectName), JoinObjects(new object[] { "** WARNING ** This ", objectName, " contains ", mapCount, " controller maps! These maps will be lost if you delete this ", objectName, "!" }), "Delete", "Cancel")) {
                                doDelete = true;
                            }
                        } else {
                            doDelete = true;
                        }
                    }

                    if(doDelete) {
                        RegisterUndoState(owner, ConcatStrings("Delete ", objectName));
                        // The data entry is removed first, and then the selected list item, so the
                        // list and userData stay the same length.
                        DeleteMapCategory(userData, index);
                        container.RemoveSelectedItem();
                        changed = true;
                    }
                }
                // Enabled state is restored so that GUI drawn after this row is not left greyed
                // out by the last button's check.
                if(!IsGuiEnabled()) SetGuiEnabled(true);
            }
            ResetLayoutCache();

            // Dirtying and refreshing happen once after all buttons, even if more than one change
            // was applied in this pass.
            if(changed) {
                SetDirtyObject(owner);
                SetEnabledFlag(container, true);
            }
        }

        /// <summary>
        /// Draws the editable fields of the selected map category, bound through serialized
        /// property paths. It returns without drawing when there is no list, no selection or no
        /// category at that index.
        /// </summary>
        private void DrawMapCategoryProperties(SelectionList<int> container) {

            if(container == null) return;
            if(container.SelectedIndex < 0) return; // empty list selected

            bool isDefault;
            InputMapCategory category;
            string path;
            // Index 0 is the default category, and its name is drawn read-only below.
            isDefault = container.SelectedIndex == 0;
            category = GetMapCategoryItem(userData, container.SelectedIndex);
            if(category == null) return;
            // Builds the property prefix for this element; with index 3 it ends in
            // ".Array.data[3].", and field names are appended as "_name", "_tag" and so on.
            path = FormatTwo("{0}.Array.data[{1}].", MapCategoriesPropertyPath, container.SelectedIndex);

            GUITools.DragFieldTools.Label(NewLabeledContent("Category Id:", "Can be used to get the category via scripting."), new GUIContent(GetCategoryId(category).ToString()));
            if(isDefault) GUI.enabled = false; // do not allow renaming of slot 0
            // The name field is given the full list of category names and the current index. A
            // reported change sets NeedsRefresh because the list box shows these names.
            if(GUITools.DrawTextField(owner, category.name, path + "_name", nameFieldState, true, userData.GetMapCategoryNames(), container.SelectedIndex)) {
                container.NeedsRefresh = true;
            }
            // Re-enables the GUI only if the default branch disabled it, leaving the other fields
            // editable.
            if(isDefault) GUI.enabled = true;
            // The descriptive name also triggers a list refresh when it changes.
            if(GUITools.DrawTextField(owner, category.descriptiveName, path + "_descriptiveName", descriptiveNameFieldState, true, null, -1)) {
                container.NeedsRefresh = true;
            }
            // The tag and the two toggles do not affect the list labels, so their return values
            // are ignored.
            GUITools.DrawTextField(owner, category.tag, path + "_tag", tagFieldState, true, null, -1);
            GUITools.DrawToggle(owner, category.userAssignable, path + "_userAssignable", userAssignableToggleState);
            GUITools.DrawToggle(owner, category.checkConflictsWithAllCategories, path + "_checkConflictsWithAllCategories", checkConflictsToggleState);
            // The per-category conflict list is shown only when conflict checking against all
            // categories is switched off.
            if(!category.checkConflictsWithAllCategories) {
                GUITools.DrawArrayStack(owner, path + "_checkConflictsCategoryIds",
                    new GUIContent("Check Conflicts With Specific Categories", "When conflict checking during assignment of an element to this category, it will ignore all categories except the ones you specify here. This allows you to ignore conflict checking on certain maps."
                        + "\n\nExample: You might set up a category for Menu controls. The menu controls would only need to be active when you're displaying the menu screen. There would be no need to conflict check Menu controls with your in-game controls, so you can disable checking to the appropriate game categories and it won't warn you about control conflicts."
                        + "\n\nNote that these settings are one-way, meaning if you are assigning something to a map in THIS category, conflict checking will obey these rules specified here. However, if you are assigning to a different category, conflict checking will obey the rules assigned to that other category. This allows you to have a combination of shared and exclusive maps. Example: Shared Controls, Infantry Mode, Vehicle Mode, Airplane Mode. Shared Controls would always be active in-game, but only one of the other modes is active at a time (walk on foot, get in a tank, get in an airplane). When mapping Shared Controls, you conflict check against all game mode categories, but when assigning a control in a game mode such as Infantry Mode, you only need to check against Shared Controls and not all the other game mode categories because they would never be active simultanously."
                            ), "Category", new Action<SerializedProperty, int>(DrawCheckConflictCategoriesCallback), ref pageScrollPosition, 235f, 235f, false, false);
            }
        }

        /// <summary>
        /// This function is called from the array stack element -- it redraws each category item with whatever
        /// is specified here.
        /// </summary>
        /// <param name="sp">Current array stack serialized property</param>
        /// <param name="itemNumber">The currently processed item-number within the array stack</param>
        private void DrawCheckConflictCategoriesCallback(SerializedProperty sp, int itemNumber) {
            string[] entries = null;
            int[] ids = null;

            // Per-element callback for the conflict array stack, which passes the array property
            // and the item's position. It resolves that position to its array element.
            SerializedProperty element = GetArrayElement(sp, itemNumber);
            // The label reads "2 : Category" for item 2.
            const string format = "{0} : Category";

            // Names and ids are fetched again on every call, so the popup always matches the
            // current categories, and each choice is stored by its id.
            entries = GetMapCategoryNames(userData);
            // Modified properties are applied to the element's serialized object only when the
            // popup reports a change.
            ids = GetMapCategoryIds(userData);

            // draw the category popup for this item
            bool update = DrawEnumPopupByName(element, NewContent(FormatOne(format, itemNumber)), entries, ids);

            // apply if changed
            if(update) ApplyModifiedProperties(GetSerializedObject(element));
        }

        #endregion

        #region Joystick Layout GUI Methods

        /// <summary>
        /// Draws the Joystick Layouts window.
        /// </summary>
        /// <param name="changed">If true, the layout list is flagged for refresh before drawing</param>
        private void EditJoystickLayouts(bool changed) {
            // A change reported by the caller marks the layout list for redraw before anything is
            // drawn.
            if(changed) {
                SetEnabledFlag(joystickLayoutList, true);
            }

            DrawLabel("Joystick Layouts:", new GUILayoutOption[0]);

            // Lays out two boxes: the list column on the left and the property panel on the right.
            GetDefaultRect(); {
                GetStyleRect(boxStyle, new GUILayoutOption[] { WidthOption(ListColumnWidth) }); {
                    DrawJoystickLayoutsListBox(ListColumnWidth);
                }
                // Each box's layout state is reset before the next box is drawn, and the cache is
                // reset after both.
                ResetLayoutState();

                GetStyleRect(boxStyle, new GUILayoutOption[] { WidthOption(EditorPanelWidth) }); {
                    DrawJoystickLayoutProperties(joystickLayoutList);
                }
                ResetLayoutState();
            }
            ResetLayoutCache();
        }

        /// <summary>
        /// Helper function -- queues the Joysticks list for display within the Joystick Layouts window.
        /// </summary>
        private void DrawJoystickLayoutsListBox(float colWidth) {
            // Names and ids come from userData each frame. A null name array is treated as zero
            // items, which makes the list show its placeholder text.
            string[] names = GetJoystickLayoutNames(userData);
            int[] ids = GetJoystickLayoutIds(userData);
            int count = names != null ? names.Length : 0;

            // The placeholder asks the user to create a layout when the list is empty.
            joystickLayoutList.DrawItems(count, ids, names, "Please create a Layout.", true, colWidth, PageListBoxHeight, false, -1);
            // The buttons are drawn after the items, so they act on the selection made in this
            // same pass.
            DrawJoystickLayoutsListBoxButtons(joystickLayoutList, colWidth, "Layout");
        }

        /// <summary>
        /// Helper function -- queues the buttons for the Joysticks list for display within the Joystick Layouts window.
        /// </summary>
        private void DrawJoystickLayoutsListBoxButtons(SelectionList<int> container, float colWidth, string objectName = "item") {
            // Joystick layout button row. It keeps the same rules as the category buttons: slot 0
            // cannot be moved, inserted before or deleted, and New works without a selection.
            GUIContent content;

            bool changed = false;
            bool hasSelection = false;
            bool isFirst;
            int index;

            // Opens the button row area, which the ResetLayoutCache call below closes.
            GetRectForStyle(buttonStyle, new GUILayoutOption[] { WidthOption(colWidth), HeightOption(ButtonRowHeight) });
            {
                if(container.HasSelection && container.SelectedIndex >= 0) hasSelection = true;
                index = container.SelectedIndex;
                // isFirst protects the first layout in the same way as the default category.
                isFirst = container.SelectedIndex == 0;

                // MOVE SELECTED ITEM UP

                SetGuiEnabled(hasSelection && ReorderJoystickLayout(userData, index, false, false) && !isFirst && container.SelectedIndex > 1);
                // Up needs index 2 or higher plus a positive test call to ReorderJoystickLayout
                // with its last argument false.
                content = NewLabeledContent("UP", ConcatThree("Move selected ", objectName, " up"));
                if(DrawButtonContent(content, new GUILayoutOption[0])) {
                    RegisterUndoState(owner, ConcatStrings("Reorder ", objectName));
                    ReorderJoystickLayout(userData, index, false, true);
                    // The selection moves with the item, e.g. index 4 up becomes 3.
                    container.SelectIndex(index - 1, false);
                    changed = true;
                }

                // MOVE SELECTED ITEM DOWN

                SetGuiEnabled(hasSelection && ReorderJoystickLayout(userData, index, true, false) && !isFirst);
                // Down excludes slot 0 but allows index 1, once the test call says the move is
                // possible.
                content = NewLabeledContent("DN", ConcatThree("Move selected ", objectName, " down"));
                if(DrawButtonContent(content, new GUILayoutOption[0])) {
                    RegisterUndoState(owner, ConcatStrings("Reorder ", objectName));
                    ReorderJoystickLayout(userData, index, true, true);
                    // The selection moves with the item, e.g. index 1 down becomes 2.
                    container.SelectIndex(index + 1, false);
                    changed = true;
                }

                AddSpace(10f);

                // ADD

                SetGuiEnabled(true);
                // Always enabled, so a first layout can be added to an empty list.
                content = NewLabeledContent("New", ConcatStrings("Add new ", objectName));
                if(DrawButtonContent(content, new GUILayoutOption[0])) {
                    RegisterUndoState(owner, ConcatStrings("Add ", objectName));
                    AddJoystickLayout(userData);
                    changed = true;
                }

                // INSERT

                SetGuiEnabled(hasSelection && !isFirst);
                // Insert is disabled on slot 0 and places the new layout at the selected index.
                content = NewLabeledContent("Ins", ConcatStrings("Insert new ", objectName));
                if(DrawButtonContent(content, new GUILayoutOption[0])) {
                    RegisterUndoState(owner, ConcatStrings("Insert ", objectName));
                    InsertJoystickLayout(userData, index);
                    changed = true;
                }

                // DUPLICATE

                SetGuiEnabled(hasSelection);
                content = NewLabeledContent("Dup", ConcatStrings("Duplicate ", objectName));
                if(DrawButtonContent(content, new GUILayoutOption[0])) {
                    // Maps are counted by layout id. Declining the copy prompt still creates the
                    // duplicate, just without the maps.
                    int mapCount = CountJoystickLayoutMaps(userData, GetLayoutId(GetJoystickLayout(userData, index)));
                    bool copyMaps = false;
                    if(mapCount > 0) {
                        if(ShowDialog(ConcatStrings("Duplicate ", objectName), JoinObjects(new object[] { "This ", objectName, " contains ", mapCount, " controller maps. Do you want to copy these controller maps to the new ", objectName }), "Yes", "No")) {
                            copyMaps = true;
                        }
                    }
                    RegisterUndoState(owner, ConcatStrings("Duplicate ", objectName));
                    DuplicateJoystickLayout(userData, index, copyMaps);
                    changed = true;
                }

                AddSpace(10f);

                // DELETE

                SetGuiEnabled(hasSelection && !isFirst);
                // Deleting slot 0 is never offered.
                content = NewLabeledContent("DEL", ConcatStrings("Delete ", objectName));
                if(DrawButtonContent(content, new GUILayoutOption[0])) {
                    bool doDelete = false;

                    int mapCount = CountJoystickLayoutMaps(userData, GetLayoutId(GetJoystickLayout(userData, index)));

                    // Deletion needs one confirmation, plus a second warning when the layout has
                    // maps. Either Cancel aborts it.
                    if(ShowDialog(ConcatStrings("Delete ", objectName), ConcatThree("Are you sure you want to delete this ", objectName, "?"), "Delete", "Cancel")) {
                        if(mapCount > 0) {
                            // WARNING: Joystick maps in AMs containing this layout will be deleted!
                            if(ShowDialog(ConcatStrings("Delete ", objectName), JoinObjects(new object[] { "** WARNING ** This ", objectName, " contains ", mapCount, " controller maps! These maps will be lost if you delete this ", objectName, "!" }), "Delete", "Cancel")) {
                                doDelete = true;
                            }
                        } else {
                            doDelete = true;
                        }
                    }

                    if(doDelete) {
                        RegisterUndoState(owner, ConcatStrings("Delete ", objectName));
                        // userData and the list are shrunk together so their indices stay aligned.
                        DeleteJoystickLayout(userData, index);
                        container.RemoveSelectedItem();
                        changed = true;
                    }
                }
                // Leaves the GUI enabled for whatever is drawn next.
                if(!IsGuiEnabled()) SetGuiEnabled(true);
            }
            ResetLayoutCache();

            // Any applied change marks the owner dirty and flags the list for redraw.
            if(changed) {
                SetDirtyObject(owner);
                SetEnabledFlag(container, true);
            }
        }

        #endregion
    }
}
