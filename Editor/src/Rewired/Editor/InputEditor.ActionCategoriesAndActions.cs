/*
 * Draws two pages of an editor window: one for editing action categories, and one for browsing and
 * editing actions grouped by category. Each page stacks a label, a list box column with its button
 * row, and a properties panel inside boxed rects, resetting layout state after each panel. Every
 * button registers an undo state on owner before it changes userData. If anything changed, the
 * handler then marks owner dirty and flags the selection list through SetEnabledFlag. The category
 * at index 0 gets special treatment: its name field is disabled, and it cannot be moved, deleted
 * or have a category inserted at its position.
 */
using UnityEngine;
using UnityEditor;
using System;
using Rewired.Editor;
using Rewired.Data.Mapping;
using Rewired.Utils;
using Rewired.Platforms;

namespace Rewired.Editor {
    public partial class InputEditor : EditorWindow {

        /// <summary>
        /// Renders the Action Categories page. A true changed flag re-flags actionCategoryList
        /// before drawing, so the list picks up edits made elsewhere.
        /// </summary>
        private void EditActionCategories(bool changed) {
            if(changed) {
                SetEnabledFlag(actionCategoryList, true);
            }
            DrawLabel("Action Categories:", new GUILayoutOption[0]);
            GetDefaultRect();

            // ListBox and Buttons
            GetStyleRect(boxStyle, new GUILayoutOption[] { WidthOption(ListColumnWidth) });
            // The list box and its button row share one box of ListColumnWidth, so the buttons
            // line up under the list.
            DrawActionCategoriesListBox(ListColumnWidth);
            ResetLayoutState();

            // Properties
            GetStyleRect(boxStyle, new GUILayoutOption[] { WidthOption(EditorPanelWidth) });
            DrawActionCategoryProperties(actionCategoryList);
            ResetLayoutState();
            // The layout cache is cleared only after both panels are drawn, so the properties
            // panel still sees the state the list left behind.
            ResetLayoutCache();
        }

        private void DrawActionCategoriesListBox(float colWidth) {

            // ListBox
            string[] categoryNames = GetActionCategoryNames(userData);
            int[] ids = GetActionCategoryIds(userData);
            // A null names array gives a count of zero. The ids array is passed alongside the
            // names, so the list's selected items are category ids.
            actionCategoryList.DrawItems(categoryNames == null ? 0 : categoryNames.Length, ids, categoryNames, "Please create an Action Category.", true, colWidth, PageListBoxHeight, false, -1);
            DrawActionCategoriesListBoxButtons(actionCategoryList, colWidth, "Action Category", "Action");
        }

        private void DrawActionCategoriesListBoxButtons(SelectionList<int> container, float colWidth, string objectName = "item", string subObjectName = "sub item") {

            GUIContent guiContent;

            GetRectForStyle(buttonStyle, new GUILayoutOption[] { WidthOption(colWidth), HeightOption(ButtonRowHeight) });
            bool changed = false;

            // A selection counts only if the list reports one and its index is not negative. This
            // keeps index -1 out of the reorder and lookup calls below.
            bool hasSelection = container.HasSelection && container.SelectedIndex >= 0;
            int selectionIndex = container.SelectedIndex;
            bool isFirstItem = container.SelectedIndex == 0;

            // Reorder buttons
            SetGuiEnabled(hasSelection && ReorderActionCategoryAt(userData, selectionIndex, false, false) && !isFirstItem && selectionIndex > 1);
            // The enable check above uses ReorderActionCategoryAt with its last argument false
            // only for its boolean result. UP also needs an index above 1, so the item at index 1
            // cannot swap into slot 0 and index 0 never moves.
            guiContent = NewLabeledContent("UP", ConcatThree("Move selected ", objectName, " up"));
            if(DrawButtonContent(guiContent, new GUILayoutOption[0])) {
                RegisterUndoState(owner, ConcatStrings("Reorder ", objectName));
                ReorderActionCategoryAt(userData, selectionIndex, false, true);
                // The selection index follows the moved item, so the same category stays selected.
                // For example, a category at index 3 moved up is reselected at index 2.
                container.SelectIndex(selectionIndex - 1, false);
                changed = true;
            }

            // DN only excludes index 0. Whether there is room below, for example for the last
            // item, is left to the result of ReorderActionCategoryAt.
            SetGuiEnabled(hasSelection && ReorderActionCategoryAt(userData, selectionIndex, true, false) && !isFirstItem);
            guiContent = NewLabeledContent("DN", ConcatThree("Move selected ", objectName, " down"));
            if(DrawButtonContent(guiContent, new GUILayoutOption[0])) {
                RegisterUndoState(owner, ConcatStrings("Reorder ", objectName));
                ReorderActionCategoryAt(userData, selectionIndex, true, true);
                container.SelectIndex(selectionIndex + 1, false);
                changed = true;
            }
            AddSpace(10f);

            // Add button
            SetGuiEnabled(true);
            // New needs no selection, so it is always enabled and calls AddActionCategory on
            // userData.
            guiContent = NewLabeledContent("New", ConcatStrings("Add new ", objectName));
            if(DrawButtonContent(guiContent, new GUILayoutOption[0])) {
                RegisterUndoState(owner, ConcatStrings("Add ", objectName));
                AddActionCategory(userData);
                changed = true;
            }

            // Insert and Dup buttons
            SetGuiEnabled(hasSelection && !isFirstItem);
            // Insert is disabled when no category or the first category is selected.
            // InsertActionCategory then receives the selected index, so nothing is inserted at
            // slot 0.
            guiContent = NewLabeledContent("Ins", ConcatStrings("Insert new ", objectName));
            if(DrawButtonContent(guiContent, new GUILayoutOption[0])) {
                RegisterUndoState(owner, ConcatStrings("Insert ", objectName));
                InsertActionCategory(userData, selectionIndex);
                changed = true;
            }

            SetGuiEnabled(hasSelection);
            guiContent = NewLabeledContent("Dup", ConcatStrings("Duplicate ", objectName));
            if(DrawButtonContent(guiContent, new GUILayoutOption[0])) {
                // Looks up the selected category's id to count the actions in it. Only a count
                // above zero triggers the question about copying them.
                int subItemCountToCopy = GetActionCategoryCount(userData, GetCategoryId(GetActionCategoryItem(userData, selectionIndex)));
                bool copySubItems = false;
                // Declining the dialog does not cancel the duplicate. The category is still
                // copied, just without its actions.
                if(subItemCountToCopy > 0 && ShowDialog(ConcatStrings("Duplicate ", objectName), FormatThree("This {0} contains {1} {2}s. Do you want to copy these {2}s to the new {0}?", objectName, subItemCountToCopy, subObjectName), "Yes", "No")) {
                    copySubItems = true;
                }
                // Undo is registered after the dialog and right before the mutation, so the dialog
                // itself records nothing.
                RegisterUndoState(owner, ConcatStrings("Duplicate ", objectName));
                DuplicateActionCategory(userData, selectionIndex, copySubItems);
                changed = true;
            }

            AddSpace(10f);

            // Delete button
            SetGuiEnabled(hasSelection && !isFirstItem);
            // Delete is disabled for index 0 and when there is no selection.
            guiContent = NewLabeledContent("DEL", ConcatStrings("Delete ", objectName));
            if(DrawButtonContent(guiContent, new GUILayoutOption[0])) {
                bool confirmed = false;
                int subItemCount = GetActionCategoryCount(userData, GetCategoryId(GetActionCategoryItem(userData, selectionIndex)));
                // Deletion needs two confirmations when the category holds actions, and one when
                // it is empty. Cancelling either dialog leaves confirmed false and changes
                // nothing.
                if(ShowDialog(ConcatStrings("Delete ", objectName), ConcatThree("Are you sure you want to delete this ", objectName, "?"), "Delete", "Cancel")) {
                    if(subItemCount <= 0 || ShowDialog(ConcatStrings("Delete ", objectName), FormatThree("** WARNING ** This {0} contains {1} {2}s! These {2}s will be lost if you delete this {0}!", objectName, subItemCount, subObjectName), "Delete", "Cancel")) {
                        confirmed = true;
                    }
                }
                if(confirmed) {
                    RegisterUndoState(owner, ConcatStrings("Delete ", objectName));
                    DeleteActionCategory(userData, selectionIndex);
                    // The entry is removed from the selection list as well as from userData.
                    container.RemoveSelectedItem();
                    changed = true;
                }
            }

            // Restores GUI enabling so that controls drawn after the button row are not left
            // disabled by the last gate.
            if(!IsGuiEnabled())
                SetGuiEnabled(true);
            ResetLayoutCache();

            if(changed) {
                SetDirtyObject(owner);
                SetEnabledFlag(container, true);
            }
        }

        /// <summary>
        /// Draws the fields of the selected category. It returns without drawing if the container
        /// is null, has no selection, or the item lookup gives null.
        /// </summary>
        private void DrawActionCategoryProperties(SelectionList<int> container) {
            if(container == null)
                return;
            if(container.SelectedIndex < 0)
                return;
            bool readOnly = container.SelectedIndex == 0;
            InputCategory item = GetActionCategoryItem(userData, container.SelectedIndex);
            if(item == null)
                return;

            // Builds the serialized property prefix for the selected element. For SelectedIndex 2
            // it yields ActionCategoriesPropertyPath followed by ".Array.data[2].", and field
            // names such as "_name" are appended to it.
            string rootPath = FormatTwo("{0}.Array.data[{1}].", ActionCategoriesPropertyPath, container.SelectedIndex);
            Rewired.Editor.EditorUtils.GUITools.DragFieldTools.Label(NewLabeledContent("Category Id:", "Can be used to get the category via scripting."), new GUIContent(GetCategoryId(item).ToString()));

            // Only the name field is locked for index 0. GUI.enabled is restored right after it,
            // so the remaining fields stay editable.
            if(readOnly)
                GUI.enabled = false;
            // A true result from the name or descriptive name field sets NeedsRefresh on the list.
            // The results of the tag and userAssignable fields are ignored.
            if(Rewired.Editor.EditorUtils.GUITools.DrawTextField(owner, item.name, rootPath + "_name", categoryName, true, userData.GetActionCategoryNames(), container.SelectedIndex)) {
                container.NeedsRefresh = true;
            }
            if(readOnly)
                GUI.enabled = true;

            if(Rewired.Editor.EditorUtils.GUITools.DrawTextField(owner, item.descriptiveName, rootPath + "_descriptiveName", categoryDescriptionField, true, null, -1)) {
                container.NeedsRefresh = true;
            }
            Rewired.Editor.EditorUtils.GUITools.DrawTextField(owner, item.tag, rootPath + "_tag", categoryTag, true, null, -1);

            Rewired.Editor.EditorUtils.GUITools.DrawToggle(owner, item.userAssignable, rootPath + "_userAssignable", categoryUserAssignable);
        }

        /// <summary>
        /// Renders the Actions page as three columns: categories, the actions in the selected
        /// category, then the selected action's properties.
        /// </summary>
        private void EditActions(bool changed) {
            if(changed) {
                SetEnabledFlag(actionsPageCategoryList, true);
            }
            DrawLabel("Actions:", new GUILayoutOption[0]);
            GetDefaultRect();

            // ListBox and Buttons
            GetStyleRect(boxStyle, new GUILayoutOption[] { WidthOption(CategoryListWidth) });
            DrawActions_Categories_ListBox(CategoryListWidth);
            ResetLayoutState();

            GetStyleRect(boxStyle, new GUILayoutOption[] { WidthOption(ListColumnWidth) });
            DrawActions_Actions_ListBox(ListColumnWidth);
            ResetLayoutState();

            // Properties
            GetStyleRect(boxStyle, new GUILayoutOption[] { WidthOption(EditorPanelWidth) });
            DrawActions_Actions_Properties(actionsPageActionList);
            ResetLayoutState();
            ResetLayoutCache();
        }

        private void DrawActions_Categories_ListBox(float colWidth) {

            // ListBox
            string[] categoryNames = GetActionCategoryNames(userData);
            int[] ids = GetActionCategoryIds(userData);
            int count = categoryNames == null ? 0 : categoryNames.Length;

            DrawLabel("Category:", new GUILayoutOption[0]);
            actionsPageCategoryList.DrawItems(count, ids, categoryNames, "Please create an Action Category.", true, colWidth, PageListBoxHeight, false, -1);

            // Switches pages by looking up actionCategoriesPage in pageNames. If it is not in the
            // array, IndexOf gives -1.
            if(DrawButton("Edit Categories", new GUILayoutOption[0])) {
                selectedPageIndex = Array.IndexOf(pageNames, actionCategoriesPage);
            }
        }

        /// <summary>
        /// Nothing is drawn until a category is selected. SelectedItem here is a category id, not a
        /// list index.
        /// </summary>
        private void DrawActions_Actions_ListBox(float colWidth) {
            if(!actionsPageCategoryList.HasSelection)
                return;
            int categoryId = actionsPageCategoryList.SelectedItem;
            // Labels and ids both come sorted and are passed together to DrawItems, so their
            // positions must correspond.
            string[] itemLabels = GetSortedActionNames(userData, categoryId);
            int[] itemIds = GetSortedActionIds(userData, categoryId);
            int count = itemLabels == null ? 0 : itemLabels.Length;

            DrawLabel("Action:", new GUILayoutOption[0]);

            actionsPageActionList.DrawItems(count, itemIds, itemLabels, "Please create an Action.", true, colWidth, PageListBoxHeight, false, -1);
            DrawActions_Actions_ListBoxButtons(actionsPageActionList, colWidth, "Action");
        }

        private void DrawActions_Actions_ListBoxButtons(SelectionList<int> container, float colWidth, string objectName = "item") {

            GUIContent guiContent;

            GetRectForStyle(buttonStyle, new GUILayoutOption[] { WidthOption(colWidth), HeightOption(ButtonRowHeight) });
            bool changed = false;

            bool hasSelection = container.HasSelection && container.SelectedIndex >= 0;
            int selectionIndex = container.SelectedIndex;
            // categoryId falls back to -1 when no category is selected. actionId is the selected
            // action's id, and the edit calls below use it instead of the list index.
            int categoryId = actionsPageCategoryList.HasSelection ? actionsPageCategoryList.SelectedItem : -1;
            int actionId = container.SelectedItem;

            // Reorder buttons
            SetGuiEnabled(hasSelection && ReorderActionAt(userData, categoryId, actionId, false, false));
            // Unlike categories, actions have no first-item rule. UP and DN are gated only by the
            // boolean that ReorderActionAt returns with its last argument false.
            guiContent = NewLabeledContent("UP", ConcatThree("Move selected ", objectName, " up"));
            if(DrawButtonContent(guiContent, new GUILayoutOption[0])) {
                RegisterUndoState(owner, ConcatStrings("Reorder ", objectName));
                ReorderActionAt(userData, categoryId, actionId, false, true);
                // After a move, the selection index shifts by one in the same direction so the
                // moved action stays selected.
                container.SelectIndex(selectionIndex - 1, false);
                changed = true;
            }

            SetGuiEnabled(hasSelection && ReorderActionAt(userData, categoryId, actionId, true, false));
            guiContent = NewLabeledContent("DN", ConcatThree("Move selected ", objectName, " down"));
            if(DrawButtonContent(guiContent, new GUILayoutOption[0])) {
                RegisterUndoState(owner, ConcatStrings("Reorder ", objectName));
                ReorderActionAt(userData, categoryId, actionId, true, true);
                container.SelectIndex(selectionIndex + 1, false);
                changed = true;
            }
            AddSpace(10f);

            // Add button
            SetGuiEnabled(true);
            guiContent = NewLabeledContent("New", ConcatStrings("Add new ", objectName));
            if(DrawButtonContent(guiContent, new GUILayoutOption[0])) {
                RegisterUndoState(owner, ConcatStrings("Add ", objectName));
                // DrawActions_Actions_ListBox returns early without a category selection. When
                // reached from there, New therefore always adds to a real category id.
                AddActionTo(userData, categoryId);
                changed = true;
            }

            // Insert and Dup buttons
            SetGuiEnabled(hasSelection);
            guiContent = NewLabeledContent("Ins", ConcatStrings("Insert new ", objectName));
            if(DrawButtonContent(guiContent, new GUILayoutOption[0])) {
                RegisterUndoState(owner, ConcatStrings("Insert ", objectName));
                // Insert and Dup locate the target by category id and action id rather than by
                // list position.
                InsertActionAt(userData, categoryId, actionId);
                changed = true;
            }

            SetGuiEnabled(hasSelection);
            guiContent = NewLabeledContent("Dup", ConcatStrings("Duplicate ", objectName));
            if(DrawButtonContent(guiContent, new GUILayoutOption[0])) {
                RegisterUndoState(owner, ConcatStrings("Duplicate ", objectName));
                // No dialog appears here: the action is duplicated straight away through
                // DuplicateActionFromButton.
                DuplicateActionFromButton(userData, categoryId, actionId);
                changed = true;
            }

            AddSpace(10f);

            // Delete button
            SetGuiEnabled(hasSelection);
            guiContent = NewLabeledContent("DEL", ConcatStrings("Delete ", objectName));
            if(DrawButtonContent(guiContent, new GUILayoutOption[0])) {
                // Actions need only one confirmation. There is no second warning step like the one
                // used for categories.
                if(ShowDialog(ConcatStrings("Delete ", objectName), ConcatThree("Are you sure you want to delete this ", objectName, "?"), "Delete", "Cancel")) {
                    RegisterUndoState(owner, ConcatStrings("Delete ", objectName));
                    DeleteActionAt(userData, categoryId, actionId);
                    container.RemoveSelectedItem();
                    changed = true;
                }
            }

            if(!IsGuiEnabled())
                SetGuiEnabled(true);
            ResetLayoutCache();

            // Marks owner dirty and flags the action list only when some button actually changed
            // the data.
            if(changed) {
                SetDirtyObject(owner);
                SetEnabledFlag(container, true);
            }
        }
    }
}
