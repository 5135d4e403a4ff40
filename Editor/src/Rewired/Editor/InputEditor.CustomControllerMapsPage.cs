/*
 * Draws the custom controller maps page of the input editor window: a category list box and a
 * layout list box that, together with the selection in customControllerList, pick one map of the
 * selected custom controller. Below them come the buttons that create or delete that map, then a
 * list of the map's action element entries with buttons to edit it. Each list box method returns
 * early when IsControlChanged is false for the control it checks. Every edit registers an undo
 * state on owner before it changes userData, and marks owner dirty afterwards.
 */
namespace Rewired.Editor {

    using System;
    using UnityEngine;
    using UnityEditor;
    using Rewired;
    using Rewired.Data;
    using Rewired.Data.Mapping;

    public partial class InputEditor : EditorWindow {

        /// <summary>
        /// Tags the names of categories that already hold a map for the selected custom controller.
        /// The loop runs over names but indexes ids, so both arrays must have the same length and
        /// order.
        /// </summary>
        void DrawCustomControllerMaps_Categories_ListBox(float colWidth) {
            if(!IsControlChanged(GetParentControl(customControllerMapCategoryList))) return;

            string[] names = GetMapCategoryNames(userData);
            int[] ids = GetMapCategoryIds(userData);
            
            int catLength = names == null ? 0 : names.Length;
            for(int i = 0; i < catLength; i++) {
                if(HasCustomControllerMapInCategory(userData, customControllerList.SelectedItem, ids[i])) names[i] = TagHasMap(names[i]);
            }

            DrawLabel("Category:", new GUILayoutOption[0]);
            customControllerMapCategoryList.DrawItems(catLength, ids, names, "Please create a category.", true, colWidth, ListBoxHeight, false, -1);
            // Switches the window to the page whose entry in pageNames equals mapCategoriesPage.
            if(DrawButton("Edit Categories", new GUILayoutOption[0])) selectedPageIndex = System.Array.IndexOf(pageNames, mapCategoriesPage);
        }

        /// <summary>
        /// A layout is tagged when GetCustomControllerMapIdOf returns an id of zero or more for the
        /// selected category, controller and that layout. The tagging loop runs over ids, but the
        /// drawn item count comes from names.
        /// </summary>
        void DrawCustomControllerMaps_Layouts_ListBox(float colWidth) {
            if(!IsControlChanged(GetParentControl(customControllerMapLayoutList))) return;

            string[] names = GetCustomControllerLayoutNames(userData);
            int[] ids = GetCustomControllerLayoutIds(userData);
            if(ids != null) {
                for(int i = 0; i < ids.Length; i++) {
                    int mapId = GetCustomControllerMapIdOf(userData, customControllerMapCategoryList.SelectedItem, customControllerList.SelectedItem, ids[i]);
                    if(mapId >= 0) names[i] = TagHasMap(names[i]);
                }
            }
            int length = names == null ? 0 : names.Length;

            DrawLabel("Layout:", new GUILayoutOption[0]);
            customControllerMapLayoutList.DrawItems(length, ids, names, "No layouts found!", true, colWidth, ListBoxHeight, false, -1);
            if(DrawButton("Edit Layouts", new GUILayoutOption[0])) selectedPageIndex = System.Array.IndexOf(pageNames, customControllerLayoutsPage);
        }

        /// <summary>
        /// hasMap is read once, before either button is drawn, so Create is enabled only when no
        /// map exists and Delete only when one does. Each button restores the GUI enabled state it
        /// found. Any change marks owner dirty and re-enables child refresh from the container's
        /// root control, so the other lists redraw against the new map.
        /// </summary>
        void DrawCustomControllerMaps_MapCreationButtons(SelectionList<int> container, float colWidth) {
            GetRectForStyle(buttonStyle, new GUILayoutOption[] { WidthOption(colWidth), HeightOption(ButtonRowHeight) });
            bool changed = false;
            bool guiEnabled = IsGuiEnabled();
            bool hasMap = GetSelectedCustomControllerMapId() >= 0;

            // Create Map
            if(hasMap) SetGuiEnabled(false);
            if(DrawButton("Create Map", new GUILayoutOption[0])) {
                RegisterUndoState(owner, "Create CustomController Map");
                CreateCustomControllerMap(userData, customControllerMapCategoryList.SelectedItem, customControllerList.SelectedItem, customControllerMapLayoutList.SelectedItem);
                changed = true;
            }
            if(IsGuiEnabled() != guiEnabled) SetGuiEnabled(guiEnabled);

            AddSpace(15.0f);

            // Delete Map
            if(!hasMap) SetGuiEnabled(false);
            if(DrawButton("Delete Map", new GUILayoutOption[0])) {
                if(ShowDialog("Delete Map", "Are you sure you want to delete the map for this layout?", "Delete", "Cancel")) {
                    RegisterUndoState(owner, "Delete CustomController Map");
                    // The map id is read again here rather than reused from hasMap, because Delete
                    // needs the id and not just whether a map exists.
                    DeleteCustomControllerMap(userData, GetSelectedCustomControllerMapId());
                    changed = true;
                }
            }
            if(IsGuiEnabled() != guiEnabled) SetGuiEnabled(guiEnabled);

            ResetLayoutCache();
            if(changed) {
                SetDirtyObject(owner);
                SetEnabledFlag(container, true);
                SetChildRefreshEnabled(GetRootControl(container), true);
            }
        }

        /// <summary>
        /// Runs only when the layout list reports a change and has a selection. A missing map stops
        /// after the hint label. Otherwise every action element map is turned into one display
        /// string.
        /// </summary>
        void DrawCustomControllerMaps_Elements_ListBox(float colWidth) {
            if(!IsControlChanged(customControllerMapLayoutList)) return;
            if(customControllerMapLayoutList.SelectedIndex < 0) return;

            // Buttons
            DrawCustomControllerMaps_MapCreationButtons(customControllerMapLayoutList, colWidth);

            if(GetSelectedCustomControllerMapId() < 0) {
                AddSpace(10.0f);
                DrawLabel("Please create a map for this layout.", new GUILayoutOption[0]);
                return;
            }

            CustomController_Editor customController = GetCustomControllerById(userData, customControllerList.SelectedItem);
            if(customController == null) return;

            int count = 0;
            string[] elements = null;
            int[] ids = null;

            ControllerMap_Editor selectedMap = GetSelectedCustomControllerMap();
            if(selectedMap != null && selectedMap.actionElementMaps != null) {
                // The array is sized by actionElementMaps.Count, and every loop pass, Undefined
                // included, fills one slot. Display position i therefore matches entry i of the
                // map.
                elements = new string[selectedMap.actionElementMaps.Count];
                string[] elementNames = ElementNamesOfController(customController);
                int[] elementIds = ElementIdsOfController(customController);

                int i = 0;
                foreach(ActionElementMap actionElementMap in EnumerateActionElementMaps(selectedMap)) {
                    // An entry whose element identifier is not on this controller is shown as
                    // "Undefined" before elementNames is indexed, because IndexOfInt would find no
                    // match for it.
                    if(!ContainsElementIdentifierOfController(customController, ElementIdentifierIdOf(actionElementMap))) {
                        elements[i] = "Undefined";
                        i++;
                        continue;
                    }

                    string actionName = string.Empty;
                    string elementName = elementNames[IndexOfInt(elementIds, ElementIdentifierIdOf(actionElementMap))];
                    InputAction action = GetActionItem(userData, ActionIdOf(actionElementMap));

                    bool isButton = ElementTypeOf(actionElementMap) == ControllerElementType.Button;
                    bool isAxis = ElementTypeOf(actionElementMap) == ControllerElementType.Axis;
                    bool isSplit = AxisTypeOf(actionElementMap) == AxisType.Split;

                    // Buttons and split axes show which pole of the action they drive. Example: a
                    // positive button on action Jump with an empty positive descriptive name gives
                    // "Jump +", shown as "Button 0  (Jump +)". A split axis also adds its range to
                    // the element name, giving "Stick X +". actionName starts empty, so
                    // ConcatStrings only yields the chosen name.
                    if(isButton || isSplit) {
                        if(action != null) {
                            if(AxisContributionOf(actionElementMap) == Pole.Positive) {
                                if(StringsDiffer(PositiveDescriptiveNameOf(action), string.Empty)) actionName = ConcatStrings(actionName, PositiveDescriptiveNameOf(action));
                                else actionName = ConcatThree(actionName, InputActionName(action), " +");
                            }
                            else {
                                if(StringsDiffer(NegativeDescriptiveNameOf(action), string.Empty)) actionName = ConcatStrings(actionName, NegativeDescriptiveNameOf(action));
                                else actionName = ConcatThree(actionName, InputActionName(action), " -");
                            }
                        }

                        if(isSplit) {
                            if(AxisRangeOf(actionElementMap) == AxisRange.Positive) elementName = ConcatStrings(elementName, " +");
                            else elementName = ConcatStrings(elementName, " -");
                        }
                    }
                    else if(isAxis && action != null) {
                        // A full axis drives the whole action, so only the plain action name is
                        // shown, with no pole suffix.
                        actionName = InputActionName(action);
                    }

                    // When there is no action, actionName stays empty and only the element name is
                    // listed.
                    if(AreStringsEqual(actionName, string.Empty)) elements[i] = elementName;
                    else elements[i] = FormatTwo("{0}  ({1})", elementName, actionName);
                    i++;
                }
            }

            // Item ids are just positions 0 to count-1, so the element list's selection is an
            // index into actionElementMaps. The reorder, insert, duplicate and delete buttons rely
            // on this.
            if(elements != null) {
                count = elements.Length;
                ids = new int[count];
                for(int j = 0; j < count; j++) {
                    ids[j] = j;
                }
            }

            DrawLabel("Element:", new GUILayoutOption[0]);
            customControllerMapElementList.DrawItems(count, ids, elements, "Please add an element.", true, colWidth, ElementListHeight, false, -1);
            DrawCustomControllerMaps_Elements_ListBoxButtons(customControllerMapElementList, count, selectedMap, customController, colWidth, "Element");
        }

        /// <summary>
        /// itemIsSelected needs both HasSelection and a non-negative index. Each button sets the
        /// GUI enabled state for itself, replacing the state left by the one before it.
        /// </summary>
        void DrawCustomControllerMaps_Elements_ListBoxButtons(SelectionList<int> container, int itemCount, ControllerMap_Editor customControllerMap, CustomController_Editor controller, float colWidth, string objectName = "item") {
            if(controller == null) return;
            if(customControllerMap == null) return;

            bool changed = false;
            bool itemIsSelected = false;
            if(container.HasSelection && container.SelectedIndex >= 0) itemIsSelected = true;
            int selectedIndex = container.SelectedIndex;

            GUIContent content;

            // Create defaults
            SetGuiEnabled(itemCount == 0);
            // Enabled only when the map has no entries (SetGuiEnabled above).
            content = NewContent("Create Defaults");
            if(DrawButtonContent(content, new GUILayoutOption[0])) {
                RegisterUndoState(owner, "Create Defaults");
                BuildElementsFromController(customControllerMap, controller);
                changed = true;
            }

            GetRectForStyle(buttonStyle, new GUILayoutOption[] { WidthOption(colWidth), HeightOption(ButtonRowHeight) });

            // Move up
            SetGuiEnabled(itemIsSelected && ReorderActionElementMapAt(customControllerMap, selectedIndex, false, false));
            content = NewLabeledContent("UP", ConcatThree("Move selected ", objectName, " up"));
            if(DrawButtonContent(content, new GUILayoutOption[0])) {
                RegisterUndoState(owner, ConcatStrings("Reorder ", objectName));
                ReorderActionElementMapAt(customControllerMap, selectedIndex, false, true);
                // The selection follows the moved entry: an entry at index 3 moved up is selected
                // at 2.
                container.SelectIndex(selectedIndex - 1, false);
                changed = true;
            }

            // Move down
            SetGuiEnabled(itemIsSelected && ReorderActionElementMapAt(customControllerMap, selectedIndex, true, false));
            content = NewLabeledContent("DN", ConcatThree("Move selected ", objectName, " down"));
            if(DrawButtonContent(content, new GUILayoutOption[0])) {
                RegisterUndoState(owner, ConcatStrings("Reorder ", objectName));
                ReorderActionElementMapAt(customControllerMap, selectedIndex, true, true);
                container.SelectIndex(selectedIndex + 1, false);
                changed = true;
            }

            AddSpace(10.0f);
            // Add is enabled even with no selection, since it does not depend on a position.
            SetGuiEnabled(true);

            // Add Element
            content = NewLabeledContent("New", ConcatStrings("Add new ", objectName));
            if(DrawButtonContent(content, new GUILayoutOption[0])) {
                RegisterUndoState(owner, ConcatStrings("Add ", objectName));
                AddActionElementMapEntry(customControllerMap);
                changed = true;
            }

            // Insert Element
            SetGuiEnabled(itemIsSelected);
            content = NewLabeledContent("Ins", ConcatStrings("Insert new ", objectName));
            if(DrawButtonContent(content, new GUILayoutOption[0])) {
                RegisterUndoState(owner, "Insert Element");
                // Uses the selected position at click time as the place to insert.
                InsertActionElementMapAt(customControllerMap, container.SelectedIndex);
                changed = true;
            }

            // Duplicate Element
            SetGuiEnabled(itemIsSelected);
            content = NewLabeledContent("Dup", ConcatStrings("Duplicate ", objectName));
            if(DrawButtonContent(content, new GUILayoutOption[0])) {
                RegisterUndoState(owner, ConcatStrings("Duplicate ", objectName));
                DuplicateActionElementMapAt(customControllerMap, selectedIndex);
                changed = true;
            }

            AddSpace(10.0f);

            // Delete Element
            SetGuiEnabled(itemIsSelected);
            content = NewLabeledContent("DEL", ConcatStrings("Delete ", objectName));
            if(DrawButtonContent(content, new GUILayoutOption[0])) {
                string undoLabel = ConcatStrings("Delete ", objectName);

                if(ShowDialog(undoLabel, ConcatThree("Are you sure you want to delete this ", objectName, "?"), "Delete", "Cancel")) {
                    RegisterUndoState(owner, undoLabel);
                    DeleteActionElementMapAt(customControllerMap, selectedIndex);
                    // Clears the list's selection so it does not point past the removed entry.
                    container.RemoveSelectedItem();
                    changed = true;
                }
            }

            // Delete may have left the GUI disabled, and controls drawn after these buttons would
            // inherit that.
            if(!IsGuiEnabled()) SetGuiEnabled(true);
            ResetLayoutCache();
            // Unlike the map creation buttons, this only re-enables the container itself and does
            // not turn on child refresh from the root control.
            if(changed) {
                SetDirtyObject(owner);
                SetEnabledFlag(container, true);
            }
        }
    }
}
