/*
 * Draws the custom-controller pages of the editor window. These cover the controller list with its
 * reorder, add, insert, duplicate and delete buttons, the selected controller's id and name
 * fields, its axis or button element list, and the property panel for one action element map
 * inside a custom controller map. Several SelectionList fields keep their selection between
 * repaints, and their selected indexes and items decide which controller or map is read from
 * userData. Edits are written to owner through serialized-property paths, built from
 * CustomControllersPath or CustomControllerMapsPath plus array indexes. Structural changes call
 * RegisterUndoState before the data changes and SetDirtyObject afterwards.
 */
using UnityEngine;
using UnityEditor;
using System;
using System.Collections.Generic;
using Rewired;
using Rewired.Data;
using Rewired.Data.Mapping;
using Rewired.Utils;

namespace Rewired.Editor {

    public partial class InputEditor : EditorWindow {

        #region CUSTOM CONTROLLER MAPS

        private void DrawCustomControllerMaps_ElementMapProperties(SelectionList<int> container, float colWidth) {
            // Nothing is drawn unless IsControlChanged returns true for the list and a row in it
            // is selected.
            if(!IsControlChanged(container) || container.SelectedIndex < 0) return;

            AddSpace(30f);
            DrawLabel("Element Properties:", new GUILayoutOption[0]);

            // Returns -1 when any of the three map selection lists has no selection, which ends
            // the panel here.
            int selectedControllerMapId = GetSelectedCustomControllerMapId();
            if(selectedControllerMapId < 0) return;

            int mapIndex = 0;
            // mapIndex is filled in by reference with the map's position in the serialized map
            // array, which the property path below needs.
            ControllerMap_Editor selectedControllerMap = GetCustomControllerMapByIdOut(userData, selectedControllerMapId, ref mapIndex);
            if(selectedControllerMap == null) return;

            ActionElementMap selectedElementMap = GetActionElementMapAt(selectedControllerMap, container.SelectedIndex);
            if(selectedElementMap == null) return;

            // The element choices come from the controller selected in customControllerList.
            CustomController_Editor selectedElementController = GetCustomControllerById(userData, customControllerList.SelectedItem);
            if(selectedElementController == null) return;

            // Example: mapIndex 2 and selected row 4 give
            // "<CustomControllerMapsPath>.Array.data[2].actionElementMaps.Array.data[4]."; the
            // trailing dot lets field names such as "_actionId" be appended directly.
            string pathRoot_Element = FormatThree("{0}.Array.data[{1}].actionElementMaps.Array.data[{2}].", CustomControllerMapsPath, mapIndex, container.SelectedIndex);

            // The column is split in half. With colWidth 300 the label gets 150 and the field gets
            // 150 minus ColumnSpacing.
            float labelWidth = colWidth * 0.5f;
            float fieldWidth = colWidth - labelWidth - ColumnSpacing;
            BeginWidthSection(labelWidth, fieldWidth);

            // Controller Element
            string[] elementNames = SortedElementNamesOfController(selectedElementController);
            int[] elementIds = SortedElementIdsOfController(selectedElementController);
            // "None" goes in at index 0 of the names and -1 at index 0 of the ids, so each name
            // stays at the same position as its id.
            ArrayTools.Insert<string>(ref elementNames, 0, "None");
            ArrayTools.Insert<int>(ref elementIds, 0, -1);
            PopulatePopupData(elementDrawer, elementNames, elementIds);

            // When the popup reports a change, the identifier id is read again. _elementType is
            // then set from the controller's element with that id, but only if the controller has
            // such an identifier, which leaves the -1 "None" choice alone.
            if(DrawEnumPopupField(owner, ElementIdentifierIdOf(selectedElementMap), ConcatStrings(pathRoot_Element, "_elementIdentifierId"), elementDrawer)) {
                if(ContainsElementIdentifierOfController(selectedElementController, ElementIdentifierIdOf(selectedElementMap))) {
                    SetSerializedValue(owner, ConcatStrings(pathRoot_Element, "_elementType"), ElementTypeOfIdentifier(GetControllerElementIdentifierAt(selectedElementController, ElementIdentifierIdOf(selectedElementMap))));
                }
            }

            // The remaining fields appear only while a real element is assigned. An id of -1 means
            // "None".
            if(ElementIdentifierIdOf(selectedElementMap) >= 0) {
                string[] actionCategoryNames = GetActionCategoryNames(userData);
                int[] actionCategoryIds = GetActionCategoryIds(userData);

                ControllerElementType selectedElementType = ElementTypeOf(selectedElementMap);
                AxisType axisType = AxisTypeOf(selectedElementMap);

                // A button shows axis contribution. An axis shows its range, then invert for
                // Normal axes or contribution for Split axes. Any other axis type shows the range
                // alone.
                if(selectedElementType == ControllerElementType.Button) {
                    DrawEnumPopupField(owner, (int)AxisContributionOf(selectedElementMap), ConcatStrings(pathRoot_Element, "_axisContribution"), axisContributionDrawer);
                } else if(selectedElementType == ControllerElementType.Axis) {
                    // Axis Range
                    DrawEnumPopupField(owner, (int)AxisRangeOf(selectedElementMap), ConcatStrings(pathRoot_Element, "_axisRange"), axisRangeDrawer);
                    if(axisType == AxisType.Normal) {
                        DrawToggleField(owner, IsInverted(selectedElementMap), ConcatStrings(pathRoot_Element, "_invert"), invertDrawer);
                    } else if(axisType == AxisType.Split) {
                        DrawEnumPopupField(owner, (int)AxisContributionOf(selectedElementMap), ConcatStrings(pathRoot_Element, "_axisContribution"), axisContributionDrawer);
                    }
                }

                // Action Category
                DrawActionCategoryPopup(categoryDrawer, selectedElementMap, actionCategoryNames, actionCategoryIds);
                // The category is read back from the popup drawer after it is drawn, so the action
                // list below follows the current category choice.
                int categoryId = GetPopupSelectedValue(categoryDrawer);

                // Action
                string[] actionNames = null;
                int[] actionIds = null;
                // The action arrays are loaded only for a category id of 0 or above; otherwise
                // they stay null here.
                if(categoryId >= 0) {
                    actionNames = GetSortedActionNames(userData, categoryId);
                    actionIds = GetSortedActionIds(userData, categoryId);
                }
                ArrayTools.Insert<string>(ref actionNames, 0, "None");
                ArrayTools.Insert<int>(ref actionIds, 0, -1);

                // The chosen id is written to _actionId. "Please create an action." is the text
                // shown when the list has nothing to show.
                DrawIdIntListBox(owner, NewLabeledContent("Action:", "The action assigned to this element."), actionIds, actionNames, ActionIdOf(selectedElementMap), customControllerMapActionList, ConcatStrings(pathRoot_Element, "_actionId"), colWidth, "Please create an action.", ActionColumnWidth);
            }

            EndWidthSection();
        }

        private ControllerMap_Editor GetSelectedCustomControllerMap() {
            // A map is located by the selected category, controller and layout items. Without all
            // three selections there is no map to return.
            if(customControllerMapCategoryList.SelectedIndex < 0 || customControllerList.SelectedIndex < 0 || customControllerMapLayoutList.SelectedIndex < 0) return null;
            return GetCustomControllerMapAt(userData, customControllerMapCategoryList.SelectedItem, customControllerList.SelectedItem, customControllerMapLayoutList.SelectedItem);
        }
        private int GetSelectedCustomControllerMapId() {
            // Gives -1 under the same condition where GetSelectedCustomControllerMap returns null.
            if(customControllerMapCategoryList.SelectedIndex < 0 || customControllerList.SelectedIndex < 0 || customControllerMapLayoutList.SelectedIndex < 0) return -1;
            return GetCustomControllerMapIdOf(userData, customControllerMapCategoryList.SelectedItem, customControllerList.SelectedItem, customControllerMapLayoutList.SelectedItem);
        }
        #endregion
        #region CONTROLLER EDITOR
        #region CUSTOM CONTROLLER

        void EditCustomControllers(bool changed) {
            // Flags controllerList with SetEnabledFlag when the caller reports a change.
            if(changed) {
                SetEnabledFlag(controllerList, true);
            }

            DrawLabel("Custom Controllers:", new GUILayoutOption[0]);

            // Custom Controller List box
            GetDefaultRect();
            {
                // Three boxed columns are laid out in order: the list, then properties and
                // elements, then element properties. ResetLayoutState runs after each box.
                GetStyleRect(boxStyle, new GUILayoutOption[] { WidthOption(ListColumnWidth) }); {

                    DrawCustomControllersListBox(ListColumnWidth);
                }
                ResetLayoutState();
                GetStyleRect(boxStyle, new GUILayoutOption[] { WidthOption(EditorPanelWidth) }); {

                    DrawCustomControllerProperties(controllerList);
                    DrawCustomControllerElementListBox(EditorPanelWidth);
                }
                ResetLayoutState();
                GetStyleRect(boxStyle, new GUILayoutOption[] { WidthOption(300f) }); {

                    DrawCustomControllerElementProperties();
                }
                ResetLayoutState();
            }
            ResetLayoutCache();
        }

        private void DrawCustomControllersListBox(float colWidth) {
            string[] names = GetCustomControllerNames(userData);
            int[] ids = GetCustomControllerIds(userData);
            // A null names array counts as zero items.
            int count = names == null ? 0 : names.Length;
            controllerList.DrawItems(count, ids, names, "Please create a controller.", true, colWidth, PageListBoxHeight, false, -1);
            DrawCustomControllersListBoxButtons(controllerList, colWidth, "Controller");
        }

        private void DrawCustomControllersListBoxButtons(SelectionList<int> container, float colWidth, string objectName = "item") {
            GetRectForStyle(buttonStyle, new GUILayoutOption[] { WidthOption(colWidth), HeightOption(ButtonRowHeight) });

            bool changed = false;
            GUIContent content;
            // There is a usable selection only when the list reports one and its index is not
            // negative.
            bool hasSelection = container.HasSelection && container.SelectedIndex >= 0;
            int index = container.SelectedIndex;

            // Up
            SetGuiEnabled(hasSelection && ReorderCustomController(userData, index, false, false));
            content = NewLabeledContent("UP", ConcatThree("Move selected ", objectName, " up"));
            if(DrawButtonContent(content, new GUILayoutOption[0])) {
                RegisterUndoState(owner, ConcatStrings("Reorder ", objectName));
                ReorderCustomController(userData, index, false, true);
                // The selection follows the moved controller, so moving index 3 up selects index
                // 2.
                container.SelectIndex(index - 1, false);
                changed = true;
            }

            // Down
            SetGuiEnabled(hasSelection && ReorderCustomController(userData, index, true, false));
            content = NewLabeledContent("DN", ConcatThree("Move selected ", objectName, " down"));
            if(DrawButtonContent(content, new GUILayoutOption[0])) {
                RegisterUndoState(owner, ConcatStrings("Reorder ", objectName));
                ReorderCustomController(userData, index, true, true);
                container.SelectIndex(index + 1, false);
                changed = true;
            }

            AddSpace(10f);

            // New
            SetGuiEnabled(true);
            content = NewLabeledContent("New", ConcatStrings("Add new ", objectName));
            if(DrawButtonContent(content, new GUILayoutOption[0])) {
                RegisterUndoState(owner, ConcatStrings("Add ", objectName));
                AddCustomController(userData);
                changed = true;
            }

            // Insert
            SetGuiEnabled(hasSelection);
            content = NewLabeledContent("Ins", ConcatStrings("Insert new ", objectName));
            if(DrawButtonContent(content, new GUILayoutOption[0])) {
                RegisterUndoState(owner, ConcatStrings("Insert ", objectName));
                // Insert passes the selected index to InsertCustomController.
                InsertCustomController(userData, index);
                changed = true;
            }

            // Duplicate
            SetGuiEnabled(hasSelection);
            content = NewLabeledContent("Dup", ConcatStrings("Duplicate ", objectName));
            if(DrawButtonContent(content, new GUILayoutOption[0])) {
                // The map count is taken from the id of the controller at the selected index. The
                // copy question is asked only when that count is above zero.
                int mapCount = CountCustomControllerMaps(userData, CustomControllerIdOf(GetCustomControllerAt(userData, index)));
                bool duplicateMaps = false;
                if(mapCount > 0 && ShowDialog(ConcatStrings("Duplicate ", objectName), JoinObjects(new object[] { "This ", objectName, " contains ", mapCount, " controller maps. Do you want to copy these controller maps to the new ", objectName }), "Yes", "No")) {
                    duplicateMaps = true;
                }
                // Answering No still duplicates the controller, just without its maps. Undo is
                // registered only once the dialog has been answered.
                RegisterUndoState(owner, ConcatStrings("Duplicate ", objectName));
                DuplicateCustomController(userData, index, duplicateMaps);
                changed = true;
            }

            AddSpace(10f);

            // Delete
            SetGuiEnabled(hasSelection);
            content = NewLabeledContent("DEL", ConcatStrings("Delete ", objectName));
            if(DrawButtonContent(content, new GUILayoutOption[0])) {
                bool deleteConfirmed = false;
                // Deleting needs a general confirmation first. A second warning follows only when
                // the controller owns maps. Cancelling at either step changes nothing.
                int mapCount = CountCustomControllerMaps(userData, CustomControllerIdOf(GetCustomControllerAt(userData, index)));
                if(ShowDialog(ConcatStrings("Delete ", objectName), ConcatThree("Are you sure you want to delete this ", objectName, "?"), "Delete", "Cancel")) {
                    if(mapCount <= 0 || ShowDialog(ConcatStrings("Delete ", objectName), JoinObjects(new object[] { "** WARNING ** This ", objectName, " contains ", mapCount, " controller maps! These maps will be lost if you delete this ", objectName, "!" }), "Delete", "Cancel")) {
                        deleteConfirmed = true;
                    }
                }
                if(deleteConfirmed) {
                    RegisterUndoState(owner, ConcatStrings("Delete ", objectName));
                    DeleteCustomController(userData, index);
                    // After deleting, the list's selected entry is removed as well.
                    container.RemoveSelectedItem();
                    changed = true;
                }
            }

            // Re-enables the GUI so that a disabled button above does not grey out later controls.
            if(!IsGuiEnabled()) SetGuiEnabled(true);

            ResetLayoutCache();

            // Any change marks owner dirty and flags the list with SetEnabledFlag.
            if(changed) {
                SetDirtyObject(owner);
                SetEnabledFlag(container, true);
            }
        }

        void DrawCustomControllerProperties(SelectionList<int> container) {
            if(container == null || container.SelectedIndex < 0) return;
            CustomController_Editor controller = GetCustomControllerAt(userData, container.SelectedIndex);
            if(controller == null) return;
            // The path uses the list index, for example "<CustomControllersPath>.Array.data[1]."
            // for the second controller.
            string pathRoot = FormatTwo("{0}.Array.data[{1}].", CustomControllersPath, container.SelectedIndex);

            // Draw controller properties
            {
                DrawLabel("Controller Properties:", new GUILayoutOption[0]);
                AddSpace(5f);

                // Draw property controls; make sure to set this data's IsDirty flag upon change!
                EditorUtils.GUITools.DragFieldTools.Label(NewLabeledContent("Id:", "The source id of the controller.\n\nNote: This does not correspond to the unique id that will be assigned to the controller when it is instantiated, so it can't be used to get the instantiated controller. However, this can be used to instantiate a Custom Controller of this type manually via scripting."), new GUIContent(CustomControllerIdOf(controller).ToString()));
                // The name field receives the existing controller names and this controller's own
                // index. Any edit to either field sets NeedsRefresh so the list redraws its text.
                if(EditorUtils.GUITools.DrawTextField(owner, controller.name, pathRoot + "_name", nameDrawer, true, userData.GetCustomControllerNames(), container.SelectedIndex)) container.NeedsRefresh = true;
                // The descriptive-name field gets null and -1 where the name field gets the name
                // list and index.
                if(EditorUtils.GUITools.DrawTextField(owner, controller.descriptiveName, pathRoot + "_descriptiveName", descriptionDrawer, true, null, -1)) container.NeedsRefresh = true;
            }
        }

        void DrawCustomControllerElementListBox(float colWidth) {
            // Get element list data
            CustomController_Editor controller = GetCustomControllerById(userData, controllerList.SelectedItem);
            if(controller == null) return;

            AddSpace(ButtonRowHeight);
            GetDefaultRect();
            // currentPageMode 0 selects axes and 1 selects buttons. A mode is set only when its
            // toggle turns on, so clicking the active toggle leaves the mode unchanged.
            bool isSelected = currentPageMode == 0;
            bool toggled = DrawToggleButton(isSelected, "Axes", CastToStyle("Button"), new GUILayoutOption[0]);
            if(toggled != isSelected && toggled) currentPageMode = 0;
            isSelected = currentPageMode == 1;
            toggled = DrawToggleButton(isSelected, "Buttons", CastToStyle("Button"), new GUILayoutOption[0]);
            if(toggled != isSelected && toggled) currentPageMode = 1;
            ResetLayoutCache();

            string[] elementNames;
            int[] elementIds;
            ControllerElementType elementType;
            string article;
            // Any mode other than 1 falls back to the axis list.
            if(currentPageMode == 1) {
                elementNames = ButtonNamesOf(controller);
                elementIds = ButtonElementIdsOf(controller);
                elementType = ControllerElementType.Button;
                article = "a ";
            } else {
                elementNames = AxisNamesOf(controller);
                elementIds = AxisElementIdsOf(controller);
                elementType = ControllerElementType.Axis;
                article = "an ";
            }

            string itemType = ObjectToText(elementType);
            // The article is joined with the element type text to form the empty-list prompt, for
            // example "Please create an " followed by the axis type text.
            article = ConcatStrings(article, itemType);
            int slotCount = elementNames == null ? 0 : elementNames.Length;

            AddSpace(10f);
            // The element list uses a fixed height of 269 and the same column width as the
            // properties above it.
            customControllerElementList.DrawItems(slotCount, elementIds, elementNames, FormatOne("Please create {0}.", article), true, colWidth, 269f, false, -1);
            // The button row receives the controller and element type, so its actions apply to the
            // list shown in the current mode.
            DrawCustomControllerElementsListBoxButtons(customControllerElementList, controller, elementType, colWidth, itemType);
        }

        #endregion
        #endregion
    }
}
