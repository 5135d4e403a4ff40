/*
 * Draws the keyboard maps page of the input editor, along with the element property panel used for
 * joystick maps. EditKeyboardMaps lays out three boxed columns: category and layout lists, the
 * element list with map create and delete buttons, and the property panel. The layout and element
 * columns return early unless the list they depend on reports a change, so later columns follow
 * earlier selections. Property edits go through serialized paths built from the map's array index
 * and the element's index. Structural map changes register an undo state first and mark the owner
 * dirty afterwards.
 */
using System;
using Rewired;
using Rewired.Data;
using Rewired.Data.Mapping;
using Rewired.Interfaces;
using Rewired.Utils;
using UnityEngine;

namespace Rewired.Editor {

    public partial class InputEditor {

        /// <summary>
        /// Edits one action element map of the selected joystick map. It stops quietly at the first
        /// missing piece: the selection, the map id, the map, the element map, then the hardware
        /// map. The hardware map supplies which element identifiers can be chosen.
        /// </summary>
        private void DrawJoystickMaps_ElementMapProperties(SelectionList<int> container, float colWidth) {
            if (!IsControlChanged(container)) return;
            if (container.SelectedIndex < 0) return;

            AddSpace(30f);
            DrawLabel("Element Properties:", new GUILayoutOption[0]);

            int mapId = GetSelectedJoystickMapId();
            if (mapId < 0) return;

            int mapIndex = 0;
            ControllerMap_Editor map = GetJoystickMapByIdOut(userData, mapId, ref mapIndex);
            if (map == null) return;

            ActionElementMap aem = GetActionElementMapAt(map, container.SelectedIndex);
            if (aem == null) return;

            IHardwareControllerMap hardwareMap = GetHardwareJoystickOrTemplateMap(controllerDataFiles, hardwareControllerList.SelectedItem);
            if (hardwareMap == null) return;

            // The path addresses the element map inside the serialized joystick map array, for
            // example mapIndex 2 and selected element 5 give a path ending in
            // Array.data[2].actionElementMaps.Array.data[5]. The trailing dot lets field names be
            // appended directly.
            string path = FormatThree("{0}.Array.data[{1}].actionElementMaps.Array.data[{2}].", joystickMapsPath, mapIndex, container.SelectedIndex);
            float labelWidth = colWidth * 0.5f;
            // With colWidth 300 the label gets 150 and the field gets 150 minus ColumnSpacing.
            float fieldWidth = colWidth - labelWidth - ColumnSpacing;
            BeginWidthSection(labelWidth, fieldWidth);

            // Element identifier
            string[] elementNames = null;
            int[] elementIds = null;
            GetMappableElementInfo(hardwareMap, ref elementNames, ref elementIds);
            // Prepending None with id -1 to both arrays keeps names and ids aligned by position;
            // -1 is the unassigned value tested below.
            ArrayTools.Insert<string>(ref elementNames, 0, "None");
            ArrayTools.Insert<int>(ref elementIds, 0, -1);
            PopulatePopupData(elementIdentifierPopup, elementNames, elementIds);

            // When the popup call returns true, the stored element type is re-derived from the
            // hardware element with that identifier. This keeps the type in step with the chosen
            // element. If the identifier is not in the hardware map, the type is left as it was.
            if (DrawEnumPopupField(owner, ElementIdentifierIdOf(aem), ConcatStrings(path, "_elementIdentifierId"), elementIdentifierPopup)) {
                if (ContainsElementIdentifierOf(hardwareMap, ElementIdentifierIdOf(aem))) {
                    SetSerializedValue(owner, ConcatStrings(path, "_elementType"), ElementTypeOfIdentifier(GetElementIdentifierAt(hardwareMap, ElementIdentifierIdOf(aem))));
                }
            }

            // With no element assigned the remaining fields are skipped, but EndWidthSection must
            // still run to close the section opened above.
            if (ElementIdentifierIdOf(aem) < 0) {
                EndWidthSection();
                return;
            }

            string[] categoryNames = GetActionCategoryNames(userData);
            int[] categoryIds = GetActionCategoryIds(userData);
            ControllerElementType elementType = ElementTypeOf(aem);
            AxisType axisType = AxisTypeOf(aem);

            // Buttons show only axis contribution. Axes show range, plus invert for normal axes or
            // contribution for split axes. Any other element type gets no element-specific fields.
            if (elementType == ControllerElementType.Button) {
                DrawEnumPopupField(owner, (int)AxisContributionOf(aem), ConcatStrings(path, "_axisContribution"), axisContributionField);
            } else if (elementType == ControllerElementType.Axis) {
                DrawEnumPopupField(owner, (int)AxisRangeOf(aem), ConcatStrings(path, "_axisRange"), axisRangeField);
                if (axisType == AxisType.Normal) {
                    DrawToggleField(owner, IsInverted(aem), ConcatStrings(path, "_invert"), invertToggle);
                } else if (axisType == AxisType.Split) {
                    DrawEnumPopupField(owner, (int)AxisContributionOf(aem), ConcatStrings(path, "_axisContribution"), axisContributionField);
                }
            }

            // Action
            DrawActionCategoryPopup(joystickActionCategoryField, aem, categoryNames, categoryIds);
            int categoryId = GetPopupSelectedValue(joystickActionCategoryField);
            string[] actionNames = null;
            int[] actionIds = null;
            // A negative category id means none is selected; the arrays then stay null before None
            // is prepended.
            if (categoryId >= 0) {
                actionNames = GetSortedActionNames(userData, categoryId);
                actionIds = GetSortedActionIds(userData, categoryId);
            }
            ArrayTools.Insert<string>(ref actionNames, 0, "None");
            ArrayTools.Insert<int>(ref actionIds, 0, -1);
            DrawIdIntListBox(owner, NewLabeledContent("Action:", "The action assigned to this element."), actionIds, actionNames, ActionIdOf(aem), joystickMapActionList, ConcatStrings(path, "_actionId"), colWidth, "Please create an action.", ActionColumnWidth);

            EndWidthSection();
        }

        /// <summary>
        /// Returns null unless category, controller and layout are all selected.
        /// </summary>
        private ControllerMap_Editor GetSelectedJoystickMap() {
            if (joystickMapCategoryList.SelectedIndex < 0) return null;
            if (hardwareControllerList.SelectedIndex < 0) return null;
            if (joystickMapLayoutList.SelectedIndex < 0) return null;
            return GetJoystickMapAt(userData, joystickMapCategoryList.SelectedItem, hardwareControllerList.SelectedItem, joystickMapLayoutList.SelectedItem);
        }

        /// <summary>
        /// Same selection rule as GetSelectedJoystickMap, but returns -1 instead of null so callers
        /// can test the id without fetching the map.
        /// </summary>
        private int GetSelectedJoystickMapId() {
            if (joystickMapCategoryList.SelectedIndex < 0) return -1;
            if (hardwareControllerList.SelectedIndex < 0) return -1;
            if (joystickMapLayoutList.SelectedIndex < 0) return -1;
            return GetJoystickMapId(userData, joystickMapCategoryList.SelectedItem, hardwareControllerList.SelectedItem, joystickMapLayoutList.SelectedItem);
        }

        /// <summary>
        /// When changed is true, the three keyboard lists are re-enabled so they redraw. Each boxed
        /// column is closed with ResetLayoutState before the next one starts, and the layout cache
        /// is reset at the end.
        /// </summary>
        private void EditKeyboardMaps(bool changed) {
            if (changed) {
                SetEnabledFlag(keyboardMapCategoryList, true);
                SetEnabledFlag(keyboardMapLayoutList, true);
                SetEnabledFlag(keyboardElementList, true);
            }

            DrawLabel("Keyboard Maps:", new GUILayoutOption[0]);
            GetDefaultRect();

            GetStyleRect(boxStyle, new GUILayoutOption[] { WidthOption(CategoryListWidth) });
            DrawKeyboardMaps_Categories_ListBox(CategoryListWidth);
            AddSpace(17f);
            DrawKeyboardMaps_Layouts_ListBox(CategoryListWidth);
            ResetLayoutState();

            GetStyleRect(boxStyle, new GUILayoutOption[] { WidthOption(ListColumnWidth) });
            DrawKeyboardMaps_Elements_ListBox(ListColumnWidth);
            ResetLayoutState();

            GetStyleRect(boxStyle, new GUILayoutOption[] { WidthOption(PropertyColumnWidth) });
            DrawKeyboardMaps_ElementMapProperties(keyboardElementList, PropertyColumnWidth);
            ResetLayoutState();

            ResetLayoutCache();
        }

        /// <summary>
        /// Category names are fetched as a parallel array to the ids. A name is tagged when a
        /// keyboard map exists in that category, so the user can see where maps are.
        /// </summary>
        private void DrawKeyboardMaps_Categories_ListBox(float colWidth) {
            string[] categoryNames = GetMapCategoryNames(userData);
            int[] categoryIds = GetMapCategoryIds(userData);
            int count = categoryNames == null ? 0 : categoryNames.Length;

            for (int i = 0; i < count; i++) {
                if (HasKeyboardMapInCategory(userData, categoryIds[i])) {
                    categoryNames[i] = TagHasMap(categoryNames[i]);
                }
            }

            DrawLabel("Category:", new GUILayoutOption[0]);
            keyboardMapCategoryList.DrawItems(count, categoryIds, categoryNames, "Please create a category.", true, colWidth, ListBoxHeight, false, -1);

            if (DrawButton("Edit Categories", new GUILayoutOption[0])) {
                // Switches the editor to the map categories page; Array.IndexOf yields -1 if that
                // page name is absent.
                selectedPageIndex = Array.IndexOf<string>(pageNames, mapCategoriesPage);
            }
        }

        /// <summary>
        /// Drawn only when the control above the layout list reports a change. Each layout is
        /// tagged if the selected category already has a keyboard map for it.
        /// </summary>
        private void DrawKeyboardMaps_Layouts_ListBox(float colWidth) {
            if (!IsControlChanged(GetParentControl(keyboardMapLayoutList))) return;

            string[] layoutNames = GetKeyboardLayoutNames(userData);
            int[] layoutIds = GetKeyboardLayoutIds(userData);
            int count = layoutNames != null ? layoutNames.Length : 0;

            if (layoutIds != null) {
                for (int i = 0; i < layoutIds.Length; i++) {
                    int mapId = GetKeyboardMapIdOf(userData, keyboardMapCategoryList.SelectedItem, layoutIds[i]);
                    if (mapId >= 0) {
                        layoutNames[i] = TagHasMap(layoutNames[i]);
                    }
                }
            }

            DrawLabel("Layout:", new GUILayoutOption[0]);
            keyboardMapLayoutList.DrawItems(count, layoutIds, layoutNames, "No layouts found!", true, colWidth, ListBoxHeight, false, -1);

            if (DrawButton("Edit Layouts", new GUILayoutOption[0])) {
                selectedPageIndex = Array.IndexOf<string>(pageNames, keyboardLayoutsPage);
            }
        }

        /// <summary>
        /// Create Map is usable only when the selected layout has no map, and Delete Map only when
        /// it has one. The GUI enabled state is saved first and restored after each button, so
        /// disabling one button does not leak into later controls.
        /// </summary>
        private void DrawKeyboardMaps_MapCreationButtons(SelectionList<int> container, float colWidth) {
            GetRectForStyle(buttonStyle, new GUILayoutOption[] { WidthOption(colWidth), HeightOption(ButtonRowHeight) });

            bool mapsChanged = false;
            bool guiEnabled = IsGuiEnabled();
            bool hasMap = GetSelectedKeyboardMapId() >= 0;

            if (hasMap) SetGuiEnabled(false);
            if (DrawButton("Create Map", new GUILayoutOption[0])) {
                RegisterUndoState(owner, "Create Keyboard Map");
                CreateKeyboardMap(userData, keyboardMapCategoryList.SelectedItem, keyboardMapLayoutList.SelectedItem);
                mapsChanged = true;
            }
            if (IsGuiEnabled() != guiEnabled) SetGuiEnabled(guiEnabled);

            AddSpace(15f);

            if (!hasMap) SetGuiEnabled(false);
            if (DrawButton("Delete Map", new GUILayoutOption[0])) {
                // Deletion needs confirmation; cancelling leaves mapsChanged false and skips the
                // dirty marking below.
                if (ShowDialog("Delete Map", "Are you sure you want to delete the map for this layout?", "Delete", "Cancel")) {
                    RegisterUndoState(owner, "Delete Keyboard Map");
                    DeleteKeyboardMap(userData, GetSelectedKeyboardMapId());
                    mapsChanged = true;
                }
            }
            if (IsGuiEnabled() != guiEnabled) SetGuiEnabled(guiEnabled);

            ResetLayoutCache();

            // After a create or delete, the owner is marked dirty and the dependent lists are
            // re-enabled. Child refresh is turned on from the root control so the element and
            // property columns rebuild.
            if (mapsChanged) {
                SetDirtyObject(owner);
                SetEnabledFlag(container, true);
                SetChildRefreshEnabled(GetRootControl(container), true);
            }
        }

        /// <summary>
        /// Lists the elements of the selected keyboard map, after the create and delete buttons. If
        /// no map exists yet, it shows a prompt instead of the list.
        /// </summary>
        private void DrawKeyboardMaps_Elements_ListBox(float colWidth) {
            if (!IsControlChanged(keyboardMapLayoutList)) return;
            if (keyboardMapLayoutList.SelectedIndex < 0) return;

            DrawKeyboardMaps_MapCreationButtons(keyboardMapLayoutList, colWidth);

            if (GetSelectedKeyboardMapId() < 0) {
                AddSpace(10f);
                DrawLabel("Please create a map for this layout.", new GUILayoutOption[0]);
                return;
            }

            int count = 0;
            string[] elementNames = null;
            int[] elementIndices = null;
            ControllerMap_Editor map = GetSelectedKeyboardMap();

            if (map != null && map.actionElementMaps != null) {
                // The names array is sized from actionElementMaps.Count and filled in enumeration
                // order; index tracks the slot.
                elementNames = new string[map.actionElementMaps.Count];
                int index = 0;

                // Each label is the key text, optionally followed by the action text in
                // parentheses. For example, a button bound to an action named Jump, with positive
                // contribution and no positive descriptive name, gets action text "Jump +".
                foreach (ActionElementMap aem in EnumerateActionElementMaps(map)) {
                    string actionText = string.Empty;
                    InputAction action = GetActionItem(userData, ActionIdOf(aem));
                    bool isButton = ElementTypeOf(aem) == ControllerElementType.Button;
                    bool isAxis = ElementTypeOf(aem) == ControllerElementType.Axis;

                    if (isButton) {
                        if (action != null) {
                            // Any contribution other than Positive is treated as the negative
                            // side. A non-empty descriptive name wins over the action name with a
                            // sign suffix.
                            if (AxisContributionOf(aem) != Pole.Positive) {
                                if (StringsDiffer(NegativeDescriptiveNameOf(action), string.Empty)) {
                                    actionText = ConcatStrings(actionText, NegativeDescriptiveNameOf(action));
                                } else {
                                    actionText = ConcatThree(actionText, InputActionName(action), " -");
                                }
                            } else {
                                if (StringsDiffer(PositiveDescriptiveNameOf(action), string.Empty)) {
                                    actionText = ConcatStrings(actionText, PositiveDescriptiveNameOf(action));
                                } else {
                                    actionText = ConcatThree(actionText, InputActionName(action), " +");
                                }
                            }
                        }
                    } else if (isAxis) {
                        if (action != null) {
                            actionText = InputActionName(action);
                        }
                    }

                    // With no action, or an element type other than button or axis, the label is
                    // just the key text.
                    if (AreStringsEqual(actionText, string.Empty)) {
                        elementNames[index] = ObjectToText(KeyboardKeyCodeOf(aem));
                    } else {
                        elementNames[index] = FormatTwo("{0}  ({1})", ObjectToText(KeyboardKeyCodeOf(aem)), actionText);
                    }
                    // Modifier keys, if any, are prefixed to the label built above.
                    elementNames[index] = GetModifiedKeyName(aem, elementNames[index]);
                    index++;
                }
            }

            // The list values are the plain positions 0 to count-1, so a selected value is the
            // element's index within actionElementMaps.
            if (elementNames != null) {
                count = elementNames.Length;
                elementIndices = new int[count];
                for (int i = 0; i < count; i++) {
                    elementIndices[i] = i;
                }
            }

            DrawLabel("Element:", new GUILayoutOption[0]);
            keyboardElementList.DrawItems(count, elementIndices, elementNames, "Please add an element.", true, colWidth, ElementListHeight, false, -1);
            DrawKeyboardMaps_Elements_ListBoxButtons(keyboardElementList, count, map, colWidth, "Element");
        }

        /// <summary>
        /// Returns the name unchanged when no modifier flags are set. Otherwise it puts the
        /// modifier text and " + " in front of the name.
        /// </summary>
        private string GetModifiedKeyName(ActionElementMap elementMap, string currentName) {
            ModifierKeyFlags flags = ModifierKeyFlagsOf(elementMap);
            if (flags == ModifierKeyFlags.None) return currentName;
            return FormatTwo("{0} + {1}", ModifierFlagsToText(flags, true), currentName);
        }
    }
}
