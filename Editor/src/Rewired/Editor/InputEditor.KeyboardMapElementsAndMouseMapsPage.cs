/*
 * Draws part of the input editor window: the button row and property panel for the action element
 * maps of the selected keyboard map, and the mouse map page with its category, layout and
 * map-creation controls. The selected keyboard or mouse map is resolved from two selection lists,
 * one for map category and one for layout. The button methods register an undo state on owner
 * before each edit, then mark owner dirty and raise the list container's enabled flag. Field edits
 * in the property panel write through serialized property paths built from the keyboard map's
 * index and the selected element index.
 */
using System;
using Rewired.Utils;
using Rewired.Data.Mapping;
using UnityEditor;
using UnityEngine;

namespace Rewired.Editor {

    public partial class InputEditor : EditorWindow {

        /// <summary>
        /// Draws the Up, Dn, New, Ins, Dup and DEL buttons for a keyboard map's element list.
        /// ReorderActionElementMapAt is called with a final false only to decide whether the Up or
        /// Dn button is enabled, and with true to perform the move after a click. Returns at once
        /// when keyboardMap is null.
        /// </summary>
        private void DrawKeyboardMaps_Elements_ListBoxButtons(SelectionList<int> container, int itemCount, ControllerMap_Editor keyboardMap, float colWidth, string objectName = "item") {
            if(keyboardMap == null) return;
            bool guiEnabled = IsGuiEnabled();
            bool changed = false;
            bool hasSelectedItem = false;
            // Both checks are needed: a list can report a selection while its index is still
            // negative. When either fails, selIndex may be -1, and every button that uses it stays
            // disabled.
            if(container.HasSelection && container.SelectedIndex >= 0) {
                hasSelectedItem = true;
            }
            int selIndex = container.SelectedIndex;
            GUIContent label;

            // Reserves one row of width colWidth and height ButtonRowHeight for the buttons drawn
            // below.
            GetRectForStyle(buttonStyle, new GUILayoutOption[] {
                WidthOption(colWidth),
                HeightOption(ButtonRowHeight)
            });
            {
                // Up
                SetGuiEnabled(guiEnabled && hasSelectedItem && ReorderActionElementMapAt(keyboardMap, selIndex, false, false));
                label = NewLabeledContent("UP", ConcatThree("Move selected ", objectName, " up"));
                if(DrawButtonContent(label, new GUILayoutOption[0])) {
                    // Count WILL NOT change as entry is just moved
                    RegisterUndoState(owner, ConcatStrings("Reorder ", objectName));
                    ReorderActionElementMapAt(keyboardMap, selIndex, false, true);
                    // The selection follows the moved entry. For example, an entry at index 3
                    // moves to 2 and index 2 becomes selected. The false argument is passed
                    // through unchanged.
                    container.SelectIndex(selIndex - 1, false);
                    changed = true;
                }
                // Down
                SetGuiEnabled(guiEnabled && hasSelectedItem && ReorderActionElementMapAt(keyboardMap, selIndex, true, false));
                label = NewLabeledContent("DN", ConcatThree("Move selected ", objectName, " down"));
                if(DrawButtonContent(label, new GUILayoutOption[0])) {
                    // Count WILL NOT change as entry is just moved
                    RegisterUndoState(owner, ConcatStrings("Reorder ", objectName));
                    ReorderActionElementMapAt(keyboardMap, selIndex, true, true);
                    container.SelectIndex(selIndex + 1, false);
                    changed = true;
                }

                AddSpace(10f);

                // New
                SetGuiEnabled(guiEnabled);
                label = NewLabeledContent("New", ConcatStrings("Add new ", objectName));
                if(DrawButtonContent(label, new GUILayoutOption[0])) {
                    RegisterUndoState(owner, ConcatStrings("Add ", objectName));
                    // This is the only edit button enabled without a selection, and it leaves the
                    // selection as it is.
                    AddActionElementMapEntry(keyboardMap);
                    changed = true;
                }
                // NewAfter
                SetGuiEnabled(guiEnabled && hasSelectedItem);
                label = NewLabeledContent("Ins", ConcatStrings("Insert new ", objectName));
                if(DrawButtonContent(label, new GUILayoutOption[0])) {
                    RegisterUndoState(owner, "Insert Element");
                    // This reads the selection live rather than using selIndex. Both are equal
                    // here, because earlier buttons only change the selection after a click that
                    // also sets changed.
                    InsertActionElementMapAt(keyboardMap, container.SelectedIndex);
                    changed = true;
                }
                // Duplicate
                SetGuiEnabled(guiEnabled && hasSelectedItem);
                label = NewLabeledContent("Dup", ConcatStrings("Duplicate ", objectName));
                if(DrawButtonContent(label, new GUILayoutOption[0])) {
                    RegisterUndoState(owner, ConcatStrings("Duplicate ", objectName));
                    DuplicateActionElementMapAt(keyboardMap, selIndex);
                    changed = true;
                }

                AddSpace(10f);

                // Delete
                SetGuiEnabled(guiEnabled && hasSelectedItem);
                label = NewLabeledContent("DEL", ConcatStrings("Delete ", objectName));
                if(DrawButtonContent(label, new GUILayoutOption[0])) {
                    // The map is changed only after the dialog returns true. Cancel leaves both
                    // the map and the selection untouched.
                    bool confirm = false;
                    if(ShowDialog(ConcatStrings("Delete ", objectName), ConcatThree("Are you sure you want to delete this ", objectName, "?"), "Delete", "Cancel")) {
                        confirm = true;
                    }
                    if(confirm) {
                        RegisterUndoState(owner, ConcatStrings("Delete ", objectName));
                        DeleteActionElementMapAt(keyboardMap, selIndex);
                        // The list's selection is removed along with the element, so it cannot
                        // keep pointing at the deleted index.
                        container.RemoveSelectedItem();
                        changed = true;
                    }
                }
            }
            // Each button set its own enabled state, so the state saved on entry is restored here.
            // Without this, the GUI drawn after this row could stay disabled.
            if(IsGuiEnabled() != guiEnabled) SetGuiEnabled(guiEnabled);
            ResetLayoutCache();

            // Only a completed edit marks owner dirty and flags the container. Just drawing the
            // buttons does neither.
            if(changed) {
                SetDirtyObject(owner);
                SetEnabledFlag(container, true);
            }

        }

        /// <summary>
        /// Draws the fields of the selected element map. It runs only when the container reports a
        /// change and has a selection. The keyboard map is looked up by id, and that lookup also
        /// returns mapIndex, its position in the array, which the serialized path needs.
        /// </summary>
        private void DrawKeyboardMaps_ElementMapProperties(SelectionList<int> container, float colWidth) {

            if(!IsControlChanged(container)) return;
            if(container.SelectedIndex < 0) return;

            AddSpace(27f);

            int keyboardMapId = GetSelectedKeyboardMapId();
            if(keyboardMapId < 0) return;
            int mapIndex = 0;
            var keyboardMap = GetKeyboardMapByIdOut(userData, keyboardMapId, ref mapIndex);
            if(keyboardMap == null) return;

            // Get the selected element
            ActionElementMap elementMap = GetActionElementMapAt(keyboardMap, container.SelectedIndex);
            if(elementMap == null) return;

            // The path uses the array position, not the map id. With mapIndex 2 and selected index
            // 5 it becomes
            // "<UserDataKeyboardMapsPath>.Array.data[2].actionElementMaps.Array.data[5].", and
            // field names such as "_keyboardKeyCode" are appended to it.
            string propertyPath = FormatThree("{0}.Array.data[{1}].actionElementMaps.Array.data[{2}].", UserDataKeyboardMapsPath, mapIndex, container.SelectedIndex);

            // Splits the column in half. With colWidth 300, labels get 150 and fields get 150
            // minus ColumnSpacing.
            float lblWidth = colWidth * 0.5f;
            float fieldWidth = colWidth - lblWidth - ColumnSpacing;
            BeginWidthSection(lblWidth, fieldWidth);

            // Key
            if(PolledKeyboardKey != KeyboardKeyCode.None) {
                SetSerializedValue(owner, ConcatStrings(propertyPath, "_keyboardKeyCode"), PolledKeyboardKey);
                SetEnabledFlag(GetParentControl(keyCodeSelector), true);
                PolledKeyboardKey = KeyboardKeyCode.None;
            }
            DrawIdIntListBox(owner, NewLabeledContent("Key:", "The keyboard key assigned to this element."), keyCodeValues, keyCodeLabels, (int)KeyboardKeyCodeOf(elementMap), keyCodeSelector, ConcatStrings(propertyPath, "_keyboardKeyCode"), colWidth, "No keys.", 126f);
            AddSpace(4f);
            // Poll for key press
            if(DrawButton("Poll for Key Press", new GUILayoutOption[0])) {
                OpenPopupWindow(InputEditor.PopupWindowType.KeyboardKeyPressPolling);
            }
            AddSpace(10f);

            // Modifier Key 1
            SetEnabledFlag(modifierKey1Field, true);
            ModifierKey modifierKey = ModifierKey1Of(elementMap);
            // DrawValuePopup returns true only on a change. The selected int is cast back to
            // ModifierKey before it is written, and the field is marked for refresh. The same
            // pattern repeats for modifier keys 2 and 3.
            if(DrawValuePopup(modifierKey1Field, (int)modifierKey)) {
                SetSerializedValue(owner, ConcatStrings(propertyPath, "_modifierKey1"), (ModifierKey)GetPopupSelectedValue(modifierKey1Field));
                SetNeedsRefresh(modifierKey1Field, true);
            }

            // Modifier Key 2
            SetEnabledFlag(modifierKey2Field, true);
            modifierKey = ModifierKey2Of(elementMap);
            if(DrawValuePopup(modifierKey2Field, (int)modifierKey)) {
                SetSerializedValue(owner, ConcatStrings(propertyPath, "_modifierKey2"), (ModifierKey)GetPopupSelectedValue(modifierKey2Field));
                SetNeedsRefresh(modifierKey2Field, true);
            }

            // Modifier Key 3
            SetEnabledFlag(modifierKey3Field, true);
            modifierKey = ModifierKey3Of(elementMap);
            if(DrawValuePopup(modifierKey3Field, (int)modifierKey)) {
                SetSerializedValue(owner, ConcatStrings(propertyPath, "_modifierKey3"), (ModifierKey)GetPopupSelectedValue(modifierKey3Field));
                SetNeedsRefresh(modifierKey3Field, true);
            }

            DrawEnumPopupField(owner, (int)AxisContributionOf(elementMap), ConcatStrings(propertyPath, "_axisContribution"), keyboardAxisContributionField);

            // Action category
            string[] categoryNames = GetActionCategoryNames(userData);
            int[] categoryIds = GetActionCategoryIds(userData);
            DrawActionCategoryPopup(keyboardActionCategoryField, elementMap, categoryNames, categoryIds);
            // A negative category id leaves both action arrays null, so only the "None" entry is
            // listed.
            int categoryId = GetPopupSelectedValue(keyboardActionCategoryField);

            // Actions in the category
            string[] actionLabels = null;
            int[] actionIds = null;
            if(categoryId >= 0) {
                actionLabels = GetSortedActionNames(userData, categoryId);
                actionIds = GetSortedActionIds(userData, categoryId);
            }
            // The label and id arrays receive their inserts at index 0 together, so they stay
            // aligned: "None" pairs with id -1 and every other label keeps its id.
            ArrayTools.Insert<string>(ref actionLabels, 0, "None");
            ArrayTools.Insert<int>(ref actionIds, 0, -1);
            AddSpace(5f);

            DrawIdIntListBox(owner, NewLabeledContent("Action:", "The action assigned to this element."), actionIds, actionLabels, ActionIdOf(elementMap), actionSelector, ConcatStrings(propertyPath, "_actionId"), colWidth, "Please create an action.", 94f);

            EndWidthSection();
        }

        /// <summary>
        /// Returns null when either the category or the layout list has no selection.
        /// </summary>
        private ControllerMap_Editor GetSelectedKeyboardMap() {
            if(keyboardMapCategoryList.SelectedIndex < 0) return null;
            if(keyboardMapLayoutList.SelectedIndex < 0) return null;
            return GetKeyboardMapAt(userData, keyboardMapCategoryList.SelectedItem, keyboardMapLayoutList.SelectedItem);
        }

        /// <summary>
        /// Uses the same two selections and returns -1 when either is empty. The property panel
        /// treats -1 as "no map".
        /// </summary>
        private int GetSelectedKeyboardMapId() {
            if(keyboardMapCategoryList.SelectedIndex < 0 || keyboardMapLayoutList.SelectedIndex < 0) return -1;
            return GetKeyboardMapIdOf(userData, keyboardMapCategoryList.SelectedItem, keyboardMapLayoutList.SelectedItem);
        }

        /// <summary>
        /// Lays out three boxed columns: category and layout lists, the element list, and the
        /// element properties. When changed is true, all three mouse lists are flagged.
        /// </summary>
        private void EditMouseMaps(bool changed) {

            if(changed) {
                SetEnabledFlag(mouseMapCategoryList, true);
                SetEnabledFlag(mouseMapLayoutList, true);
                SetEnabledFlag(mouseMapElementList, true);
            }

            DrawLabel("Mouse Maps:", new GUILayoutOption[0]);
            GetDefaultRect();

            GetStyleRect(boxStyle, new GUILayoutOption[] { WidthOption(CategoryListWidth) });
            DrawMouseMaps_Categories_ListBox(CategoryListWidth);
            AddSpace(17f);
            DrawMouseMaps_Layouts_ListBox(CategoryListWidth);
            ResetLayoutState();

            GetStyleRect(boxStyle, new GUILayoutOption[] { WidthOption(ListColumnWidth) });
            DrawMouseMaps_Elements_ListBox(ListColumnWidth);
            ResetLayoutState();

            GetStyleRect(boxStyle, new GUILayoutOption[] { WidthOption(PropertyColumnWidth) });
            DrawMouseMaps_ElementMapProperties(mouseMapElementList, PropertyColumnWidth);
            ResetLayoutState();

            ResetLayoutCache();

        }

        private void DrawMouseMaps_Categories_ListBox(float colWidth) {
            string[] categoryNames = GetMapCategoryNames(userData);
            int[] categoryIds = GetMapCategoryIds(userData);
            // A null name array counts as zero items. The loop indexes categoryIds with the same
            // i, so both arrays must have the same length.
            int count = categoryNames == null ? 0 : categoryNames.Length;
            for(int i = 0; i < count; i++) {
                if(HasMouseMapInCategory(userData, categoryIds[i])) {
                    // A category that holds at least one mouse map gets a tagged name, so the list
                    // shows where maps exist.
                    categoryNames[i] = TagHasMap(categoryNames[i]);
                }
            }
            DrawLabel("Category:", new GUILayoutOption[0]);
            mouseMapCategoryList.DrawItems(count, categoryIds, categoryNames, "Please create a category.", true, colWidth, ListBoxHeight, false, -1);

            if(DrawButton("Edit Categories", new GUILayoutOption[0])) {
                // Switches pages by looking up the page name. Array.IndexOf returns -1 when the
                // name is not in pageNames.
                selectedPageIndex = Array.IndexOf<string>(pageNames, mapCategoriesPage);
            }
        }

        private void DrawMouseMaps_Layouts_ListBox(float colWidth) {
            // The layout list is rebuilt only when its parent control reports a change.
            if(!IsControlChanged(GetParentControl(mouseMapLayoutList))) return;
            string[] names = GetMouseLayoutNames(userData);
            int[] ids = GetMouseLayoutIds(userData);
            int count = names == null ? 0 : names.Length;
            if(ids != null) {
                for(int i = 0; i < ids.Length; i++) {
                    // Each layout is checked against the currently selected category. A
                    // non-negative id means a map exists for that pair, and its name is tagged.
                    int mouseMapId = GetMouseMapIdOf(userData, mouseMapCategoryList.SelectedItem, ids[i]);
                    // Determine if exists
                    if(mouseMapId >= 0) {
                        names[i] = TagHasMap(names[i]);
                    }
                }
            }
            DrawLabel("Layout:", new GUILayoutOption[0]);
            mouseMapLayoutList.DrawItems(count, ids, names, "No layouts found!", true, colWidth, ListBoxHeight, false, -1);

            if(DrawButton("Edit Layouts", new GUILayoutOption[0])) {
                selectedPageIndex = Array.IndexOf<string>(pageNames, mouseLayoutsPage);
            }
        }

        /// <summary>
        /// Create Map is disabled when a map already exists for the selected category and layout.
        /// Delete Map is disabled when none exists, so at most one of the two is active.
        /// </summary>
        private void DrawMouseMaps_MapCreationButtons(SelectionList<int> container, float colWidth) {
            GetRectForStyle(buttonStyle, new GUILayoutOption[] {
                WidthOption(colWidth),
                HeightOption(ButtonRowHeight)
            });
            bool changed = false;
            bool guiEnabled = IsGuiEnabled();
            bool mapExists = GetSelectedMouseMapId() >= 0;

            // Create
            if(mapExists) SetGuiEnabled(false);
            if(DrawButton("Create Map", new GUILayoutOption[0])) {
                RegisterUndoState(owner, "Create Mouse Map");
                CreateMouseMap(userData, mouseMapCategoryList.SelectedItem, mouseMapLayoutList.SelectedItem);
                changed = true;
            }
            // Restores the entry state before Delete is drawn. Otherwise Create's disabling would
            // carry over to it.
            if(IsGuiEnabled() != guiEnabled) SetGuiEnabled(guiEnabled);

            AddSpace(15f);

            // Delete
            if(!mapExists) SetGuiEnabled(false);
            if(DrawButton("Delete Map", new GUILayoutOption[0])) {
                if(ShowDialog("Delete Map", "Are you sure you want to delete the map for this layout?", "Delete", "Cancel")) {
                    RegisterUndoState(owner, "Delete Mouse Map");
                    // The map id is looked up again at deletion time, after the dialog closes.
                    DeleteMouseMap(userData, GetSelectedMouseMapId());
                    changed = true;
                }
            }
            if(IsGuiEnabled() != guiEnabled) SetGuiEnabled(guiEnabled);

            ResetLayoutCache();

            if(changed) {
                SetDirtyObject(owner);
                SetEnabledFlag(container, true);
                // Beyond what the element buttons do, this also enables child refresh from the
                // root control. The category and layout lists show map tags, so they change when a
                // map is created or deleted.
                SetChildRefreshEnabled(GetRootControl(container), true);
            }

        }

    }

}
