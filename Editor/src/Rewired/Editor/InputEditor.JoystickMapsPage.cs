/*
 * Draws the Joystick Maps page of the input editor as a chain of list boxes: joystick or template,
 * then map category, then layout, then the elements of the selected map, with map and element
 * buttons below. Each list after the first returns early unless IsControlChanged reports a change
 * for the list it depends on, so each selection feeds the next list. Entries that already have a
 * map are marked with TagHasMap. Every edit registers an undo state on owner before changing
 * userData or the map, then marks owner dirty and sets the enabled flag on the list that drew the
 * buttons.
 */
namespace Rewired.Editor
{
    using System;
    using UnityEngine;
    using UnityEditor;


    using Rewired;
    using Rewired.Data;
    using Rewired.Data.Mapping;
    using Rewired.Utils;
    using Rewired.Interfaces;

    public partial class InputEditor : EditorWindow
    {
        #region Joystick Maps

        /// <summary>
        /// Shows templates and joysticks in one list: template names come first, each with a "[T] "
        /// prefix, followed by joystick names.
        /// </summary>
        void DrawJoystickMaps_Joysticks_ListBox(float colWidth)
        {
            int i;
            string[] names = GetEditorJoystickNames(controllerDataFiles);
            string[] templateNames = GetJoystickTemplateNames(controllerDataFiles);
            if(templateNames != null)
            {
                for(i = 0; i < templateNames.Length; i++)
                {
                    templateNames[i] = FormatOne("[T] {0}", templateNames[i]);
                }
            }
            // Both combines put templates before joysticks, so the name at index i and the Guid at
            // index i describe the same device.
            string[] nameValues = ArrayTools.Combine<string>(templateNames, names);

            // Create an array of values
            Guid[] values = ArrayTools.Combine<Guid>(GetJoystickTemplateGuids(controllerDataFiles), GetJoystickGuids(controllerDataFiles));
            // A null name array gives a count of zero, so the list shows its empty message.
            int nameValuesCount = nameValues == null ? 0 : nameValues.Length;
            if(values != null)
            {
                for(i = 0; i < values.Length; i++)
                {
                    // Only devices that already have a joystick map in userData get their label
                    // tagged; the rest keep their plain name.
                    if(!HasJoystickMap(userData, values[i])) continue;
                    nameValues[i] = TagHasMap(nameValues[i]);
                }
            }
            DrawLabel("Joystick:", new GUILayoutOption[0]);
            hardwareControllerList.DrawItems(nameValuesCount, values, nameValues, "No joysticks found!", true, colWidth, PageListBoxHeight, false, -1);
        }

        /// <summary>
        /// Lists map categories for the selected joystick, tagging each category that already holds
        /// a map for it.
        /// </summary>
        void DrawJoystickMaps_Categories_ListBox(float colWidth)
        {
            if(!IsControlChanged(GetParentControl(joystickMapCategoryList))) return;

            string[] categoryNames = GetMapCategoryNames(userData);
            int[] values = GetMapCategoryIds(userData);
            int count = categoryNames != null ? categoryNames.Length : 0;
            if(categoryNames != null)
            {
                for(int i = 0; i < categoryNames.Length; i++)
                {
                    // categoryNames and values come from userData as parallel arrays, so values[i]
                    // is the id of the category named at index i.
                    if(!HasJoystickMapInCategory(userData, hardwareControllerList.SelectedItem, values[i])) continue;
                    categoryNames[i] = TagHasMap(categoryNames[i]);
                }
            }
            DrawLabel("Category:", new GUILayoutOption[0]);
            joystickMapCategoryList.DrawItems(count, values, categoryNames, "Please create a category.", true, colWidth, ListBoxHeight, false, -1);

            if(DrawButton("Edit Categories", new GUILayoutOption[0]))
            {
                // Switches the window to the categories page by finding that page's position in
                // pageNames.
                selectedPageIndex = Array.IndexOf(pageNames, mapCategoriesPage);
            }
        }

        void DrawJoystickMaps_Layouts_ListBox(float colWidth)
        {
            // Runs only after IsControlChanged reports a change for the layout list's parent
            // control, which is the category selection.
            if(!IsControlChanged(GetParentControl(joystickMapLayoutList))) return;

            string[] layoutNames = GetJoystickLayoutNames(userData);
            int[] values = GetJoystickLayoutIds(userData);

            if(values != null)
            {
                for(int i = 0; i < values.Length; i++)
                {
                    // Looks up the map for the selected category, joystick and layout; a negative
                    // id means none exists, so that layout keeps its untagged name.
                    int mapId = GetJoystickMapId(userData, joystickMapCategoryList.SelectedItem, hardwareControllerList.SelectedItem, values[i]);
                    if(mapId < 0) continue;
                    layoutNames[i] = TagHasMap(layoutNames[i]);
                }
            }

            // Taken after tagging, and zero when there are no layout names.
            int count = layoutNames == null ? 0 : layoutNames.Length;
            DrawLabel("Layout:", new GUILayoutOption[0]);
            joystickMapLayoutList.DrawItems(count, values, layoutNames, "No layouts found!", true, colWidth, ListBoxHeight, false, -1);

            if(DrawButton("Edit Layouts", new GUILayoutOption[0]))
            {
                selectedPageIndex = Array.IndexOf(pageNames, joystickLayoutsPage);
            }
        }

        /// <summary>
        /// Draws Create Map and Delete Map for the current category, joystick and layout. Create is
        /// disabled while a map exists, and Delete is disabled while none exists. The GUI enabled
        /// state is saved first and restored after each button.
        /// </summary>
        void DrawJoystickMaps_MapCreationButtons(SelectionList<int> container, float colWidth)
        {
            // Requests a rect of colWidth by ButtonRowHeight in buttonStyle for the button row.
            GetRectForStyle(buttonStyle, new GUILayoutOption[] { WidthOption(colWidth), HeightOption(ButtonRowHeight) });

            bool changed = false;
            bool guiEnabled = IsGuiEnabled();
            // Evaluated once before either button, so a map created by a click in this pass does
            // not enable Delete until the next draw.
            bool mapExists = GetSelectedJoystickMapId() >= 0;

            if(mapExists) SetGuiEnabled(false);
            if(DrawButton("Create Map", new GUILayoutOption[0]))
            {
                RegisterUndoState(owner, "Create Joystick Map");
                CreateJoystickMap(userData, joystickMapCategoryList.SelectedItem, hardwareControllerList.SelectedItem, joystickMapLayoutList.SelectedItem);
                changed = true;
            }
            if(IsGuiEnabled() != guiEnabled) SetGuiEnabled(guiEnabled);

            AddSpace(15f);

            if(!mapExists) SetGuiEnabled(false);
            if(DrawButton("Delete Map", new GUILayoutOption[0]))
            {
                // The map is deleted and the undo state recorded only if the dialog is confirmed;
                // Cancel changes nothing.
                if(ShowDialog("Delete Map", "Are you sure you want to delete the map for this layout?", "Delete", "Cancel"))
                {
                    RegisterUndoState(owner, "Delete Joystick Map");
                    DeleteJoystickMap(userData, GetSelectedJoystickMapId());
                    changed = true;
                }
            }
            if(IsGuiEnabled() != guiEnabled) SetGuiEnabled(guiEnabled);

            // Runs on every draw, not only after a change.
            ResetLayoutCache();

            // After a create or delete, owner is marked dirty, the container's enabled flag is
            // set, and child refresh is enabled from the root control so the lists that depend on
            // it are drawn again.
            if(changed)
            {
                SetDirtyObject(owner);
                SetEnabledFlag(container, true);
                SetChildRefreshEnabled(GetRootControl(container), true);
            }
        }

        /// <summary>
        /// Shows the action element maps of the selected joystick map as labeled rows. It runs only
        /// when the layout list changed and a layout is selected.
        /// </summary>
        void DrawJoystickMaps_Elements_ListBox(float colWidth)
        {
            if(!IsControlChanged(joystickMapLayoutList)) return;
            if(joystickMapLayoutList.SelectedIndex < 0) return;

            DrawJoystickMaps_MapCreationButtons(joystickMapLayoutList, colWidth);
            // Checked again after the creation buttons, because Create Map may have just added a
            // map in this same pass.
            if(GetSelectedJoystickMapId() < 0)
            {
                AddSpace(10f);
                DrawLabel("Please create a map for this layout.", new GUILayoutOption[0]);
                return;
            }

            // Gives the element names and ids of the selected joystick or template; without it
            // nothing more is drawn.
            IHardwareControllerMap hardwareMap = GetHardwareJoystickOrTemplateMap(controllerDataFiles, hardwareControllerList.SelectedItem);
            if(hardwareMap == null) return;

            int itemCount = 0;
            string[] names = null;
            int[] values = null;
            ControllerMap_Editor map = GetSelectedJoystickMap();
            // Builds one label per action element map, in the map's own order.
            if(map != null && map.actionElementMaps != null)
            {
                names = new string[map.actionElementMaps.Count];
                string[] elementNames = ElementNamesOf(hardwareMap);
                int[] elementIds = ElementIdsOf(hardwareMap);
                int arrayIndex = 0;
                foreach(ActionElementMap elementMap in EnumerateActionElementMaps(map))
                {
                    // An entry whose element id is not in the hardware map is labeled "Undefined".
                    // arrayIndex still advances so that label positions keep matching entry
                    // positions.
                    if(!ContainsElementIdentifierOf(hardwareMap, ElementIdentifierIdOf(elementMap)))
                    {
                        names[arrayIndex] = "Undefined";
                        arrayIndex++;
                        continue;
                    }

                    string actionName = String.Empty;
                    // Get element identifier info
                    string elementName = elementNames[IndexOfInt(elementIds, ElementIdentifierIdOf(elementMap))];
                    InputAction action = GetActionItem(userData, ActionIdOf(elementMap));
                    bool isButton = ElementTypeOf(elementMap) == ControllerElementType.Button;
                    bool isAxis = ElementTypeOf(elementMap) == ControllerElementType.Axis;
                    bool isSplit = AxisTypeOf(elementMap) == AxisType.Split;

                    // For buttons and split axes the action part depends on the pole: the action's
                    // positive or negative descriptive name if it is set, otherwise the action
                    // name plus " +" or " -". For example, a positive contribution to an action
                    // with no positive descriptive name becomes "<action> +".
                    if(isButton || isSplit)
                    {
                        if(action != null)
                        {
                            if(AxisContributionOf(elementMap) == Pole.Positive)
                            {
                                if(StringsDiffer(PositiveDescriptiveNameOf(action), String.Empty))
                                {
                                    actionName = ConcatStrings(actionName, PositiveDescriptiveNameOf(action));
                                }
                                else
                                {
                                    actionName = ConcatThree(actionName, InputActionName(action), " +");
                                }
                            }
                            else
                            {
                                if(StringsDiffer(NegativeDescriptiveNameOf(action), String.Empty))
                                {
                                    actionName = ConcatStrings(actionName, NegativeDescriptiveNameOf(action));
                                }
                                else
                                {
                                    actionName = ConcatThree(actionName, InputActionName(action), " -");
                                }
                            }
                        }
                        // Split axes also mark the element half by range: a positive range appends
                        // " +" to the element name, and any other range appends " -".
                        if(isSplit)
                        {
                            if(AxisRangeOf(elementMap) == AxisRange.Positive)
                            {
                                elementName = ConcatStrings(elementName, " +");
                            }
                            else
                            {
                                elementName = ConcatStrings(elementName, " -");
                            }
                        }
                    }
                    else if(isAxis && action != null)
                    {
                        // A full axis shows the plain action name, with no sign.
                        actionName = InputActionName(action);
                    }

                    // Produces "element  (action)" with two spaces before the parenthesis. When no
                    // action was found, actionName stays empty and only the element name is shown.
                    if(!AreStringsEqual(actionName, String.Empty))
                    {
                        names[arrayIndex] = FormatTwo("{0}  ({1})", elementName, actionName);
                    }
                    else
                    {
                        names[arrayIndex] = elementName;
                    }
                    arrayIndex++;
                }
            }

            // Each value is the row's position, so the selection index in the element list is also
            // the index into the map's action element maps, which the buttons below rely on.
            if(names != null)
            {
                itemCount = names.Length;
                values = new int[itemCount];
                for(int i = 0; i < itemCount; i++)
                {
                    values[i] = i;
                }
            }

            DrawLabel("Element:", new GUILayoutOption[0]);
            joystickMapElementList.DrawItems(itemCount, values, names, "Please add an element.", true, colWidth, ElementListHeight, false, -1);
            // map may be null here, in which case itemCount is zero and the buttons method returns
            // without drawing.
            DrawJoystickMaps_Elements_ListBoxButtons(joystickMapElementList, itemCount, map, hardwareMap, colWidth, "Element");
        }

        /// <summary>
        /// Draws the element buttons for the selected joystick map. Create Defaults is drawn first,
        /// followed by a row of buttons: move up, move down, new, insert, duplicate and delete.
        /// Each action is recorded for undo and sets doMapSave.
        /// </summary>
        void DrawJoystickMaps_Elements_ListBoxButtons(SelectionList<int> container, int itemCount, ControllerMap_Editor joystickMap, IHardwareControllerMap hardwareMap, float colWidth, string objectName = "item")
        {
            if(hardwareMap == null) return;
            if(joystickMap == null) return;

            bool doMapSave = false;
            bool hasSelection = false;
            // A selection only counts when the list reports one and its index is non-negative.
            if(container.HasSelection && container.SelectedIndex >= 0) hasSelection = true;
            int selectedIndex = container.SelectedIndex;
            GUIContent guiContent;

            #region Load Defaults

            {
                // Create Defaults is enabled only while the map has no elements; it fills the map
                // from the hardware map's elements.
                SetGuiEnabled(itemCount == 0);
                guiContent = NewContent("Create Defaults");
                if(DrawButtonContent(guiContent, new GUILayoutOption[0]))
                {
                    RegisterUndoState(owner, "Create Defaults");
                    BuildElementsFromHardware(joystickMap, hardwareMap);
                    doMapSave = true;
                }
            }

            #endregion

            GetRectForStyle(buttonStyle, new GUILayoutOption[] { WidthOption(colWidth), HeightOption(ButtonRowHeight) });
            {
                bool guiEnabled;

                #region Move Up

                {
                    // With false as its last argument, ReorderActionElementMapAt is used here only
                    // for its result, which decides whether UP is enabled. The same call with true
                    // does the move.
                    guiEnabled = hasSelection && ReorderActionElementMapAt(joystickMap, selectedIndex, false, false);
                    SetGuiEnabled(guiEnabled);
                    guiContent = NewLabeledContent("UP", ConcatThree("Move selected ", objectName, " up"));
                    if(DrawButtonContent(guiContent, new GUILayoutOption[0]))
                    {
                        RegisterUndoState(owner, ConcatStrings("Reorder ", objectName));
                        ReorderActionElementMapAt(joystickMap, selectedIndex, false, true);
                        // The selection moves up with the item, so repeated clicks keep moving the
                        // same entry.
                        container.SelectIndex(selectedIndex - 1, false);
                        doMapSave = true;
                    }
                }

                #endregion

                #region Move Down

                {
                    SetGuiEnabled(hasSelection && ReorderActionElementMapAt(joystickMap, selectedIndex, true, false));
                    guiContent = NewLabeledContent("DN", ConcatThree("Move selected ", objectName, " down"));
                    if(DrawButtonContent(guiContent, new GUILayoutOption[0]))
                    {
                        RegisterUndoState(owner, ConcatStrings("Reorder ", objectName));
                        ReorderActionElementMapAt(joystickMap, selectedIndex, true, true);
                        // Selection likewise follows the entry down one row.
                        container.SelectIndex(selectedIndex + 1, false);
                        doMapSave = true;
                    }
                }

                #endregion

                AddSpace(10f);
                // Re-enabled so New, which needs no selection, is always clickable.
                SetGuiEnabled(true);

                #region Create

                {
                    guiContent = NewLabeledContent("New", ConcatStrings("Add new ", objectName));
                    if(DrawButtonContent(guiContent, new GUILayoutOption[0]))
                    {
                        RegisterUndoState(owner, ConcatStrings("Add ", objectName));
                        AddActionElementMapEntry(joystickMap);
                        doMapSave = true;
                    }
                }

                #endregion

                #region Insert

                {
                    SetGuiEnabled(hasSelection);
                    guiContent = NewLabeledContent("Ins", ConcatStrings("Insert new ", objectName));
                    if(DrawButtonContent(guiContent, new GUILayoutOption[0]))
                    {
                        RegisterUndoState(owner, "Insert Element");
                        // The new entry is inserted at the selected position, using the index the
                        // list reports right now.
                        InsertActionElementMapAt(joystickMap, container.SelectedIndex);
                        doMapSave = true;
                    }
                }

                #endregion

                #region Duplicate

                {
                    SetGuiEnabled(hasSelection);
                    guiContent = NewLabeledContent("Dup", ConcatStrings("Duplicate ", objectName));
                    if(DrawButtonContent(guiContent, new GUILayoutOption[0]))
                    {
                        RegisterUndoState(owner, ConcatStrings("Duplicate ", objectName));
                        DuplicateActionElementMapAt(joystickMap, selectedIndex);
                        doMapSave = true;
                    }
                }

                #endregion

                AddSpace(10f);

                #region Delete

                {
                    SetGuiEnabled(hasSelection);
                    guiContent = NewLabeledContent("DEL", ConcatStrings("Delete ", objectName));
                    if(DrawButtonContent(guiContent, new GUILayoutOption[0]))
                    {
                        bool confirmed = false;
                        // The entry is removed only on Delete; Cancel leaves both the map and the
                        // selection unchanged.
                        if(ShowDialog(ConcatStrings("Delete ", objectName), ConcatThree("Are you sure you want to delete this ", objectName, "?"), "Delete", "Cancel"))
                        {
                            confirmed = true;
                        }
                        if(confirmed)
                        {
                            RegisterUndoState(owner, ConcatStrings("Delete ", objectName));
                            DeleteActionElementMapAt(joystickMap, selectedIndex);
                            // Removes the row from the list's own selection state so that it stays
                            // in step with the map after the deletion.
                            container.RemoveSelectedItem();
                            doMapSave = true;
                        }
                    }
                }

                #endregion

                // Restores the enabled state so that controls drawn after these buttons are not
                // left disabled.
                if(!IsGuiEnabled()) SetGuiEnabled(true);
            }
            ResetLayoutCache();

            // Any element edit marks owner dirty and sets the container's enabled flag. Unlike map
            // creation and deletion, it does not enable child refresh.
            if(doMapSave)
            {
                SetDirtyObject(owner);
                SetEnabledFlag(container, true);
            }
        }
        #endregion
    }
}
