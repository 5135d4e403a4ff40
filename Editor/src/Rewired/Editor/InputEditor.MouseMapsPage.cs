using UnityEngine;
using UnityEditor;
using Rewired.Data;
using Rewired.Data.Mapping;
using System;
using System.Reflection;

namespace Rewired.Editor {

    public partial class InputEditor : EditorWindow {

        /// <summary>
        /// Builds one label per action element map of the selected mouse map, then draws the
        /// element list and its button row; nothing is drawn when IsControlChanged reports false
        /// for the layout list or no layout is selected.
        /// </summary>
        private void DrawMouseMaps_Elements_ListBox(float colWidth) {
            if(!IsControlChanged(mouseMapLayoutList)) return;
            if(mouseMapLayoutList.SelectedIndex < 0) return;

            // The creation buttons are drawn before the map check, so a layout that has no map
            // still offers a way to create one.
            DrawMouseMaps_MapCreationButtons(mouseMapLayoutList, colWidth);
            // A negative id means either list has no selection or no map exists for the selected
            // category and layout pair.
            if(GetSelectedMouseMapId() < 0) {
                AddSpace(10f);
                DrawLabel("Please create a map for this layout.", new GUILayoutOption[0]);
                return;
            }

            // With no map or a null actionElementMaps list, the count stays zero and both arrays
            // stay null, and the element list is drawn empty.
            int itemCount = 0;
            string[] elementNames = null;
            int[] ids = null;

            var selectedMouseMap = GetSelectedMouseMap();
            if(selectedMouseMap != null && selectedMouseMap.actionElementMaps != null) {

                // The array is sized from Count but filled in enumeration order, with index moving
                // forward one slot for each map that is yielded.
                elementNames = new string[selectedMouseMap.actionElementMaps.Count];

                int index = 0;
                foreach(var aem in EnumerateActionElementMaps(selectedMouseMap)) {

                    // actionName
                    string actionName = string.Empty;
                    // The identifier id is looked up in the id table, and the position found
                    // indexes the parallel name table; an id not in the table gives -1 and the
                    // name "None".
                    int elementIndex = Consts.unityMouseElementIdentifierIds.IndexOf(ElementIdentifierIdOf(aem));
                    string elementName = elementIndex < 0 ? "None" : Consts.unityMouseElementNames[elementIndex];
                    InputAction action = GetActionItem(userData, ActionIdOf(aem));
                    bool isButton = ElementTypeOf(aem) == ControllerElementType.Button;
                    bool isAxis = ElementTypeOf(aem) == ControllerElementType.Axis;
                    // isSplit is checked apart from the element type, so any map whose axis type
                    // is Split takes the signed branch below, whatever its element type.
                    bool isSplit = AxisTypeOf(aem) == AxisType.Split;

                    // Buttons and split axes get a signed label. A custom descriptive
                    // name is used when one is set, otherwise the action name with " +" or " -" is
                    // used. Any contribution other than Positive counts as negative.
                    if(isButton || isSplit) {
                        if(action != null) {
                            if(AxisContributionOf(aem) != Pole.Positive) {
                                // actionName is still empty here, so the concatenation yields only
                                // the chosen name. For example, an action named Jump with no
                                // negative name and a Negative contribution gives "Jump -".
                                if(StringsDiffer(NegativeDescriptiveNameOf(action), string.Empty)) actionName = ConcatStrings(actionName, NegativeDescriptiveNameOf(action));
                                else actionName = ConcatThree(actionName, InputActionName(action), " -");
                            } else {
                                if(StringsDiffer(PositiveDescriptiveNameOf(action), string.Empty)) actionName = ConcatStrings(actionName, PositiveDescriptiveNameOf(action));
                                else actionName = ConcatThree(actionName, InputActionName(action), " +");
                            }
                        }
                        // For a split axis, the sign comes from its range, so "+" appears
                        // only when the range is Positive.
                        if(isSplit) {
                            // For example, element E on a split axis with range Positive and a
                            // Positive contribution on Jump becomes "E +", and the row reads "E +
                            // (Jump +)".
                            if(AxisRangeOf(aem) == AxisRange.Positive) elementName = ConcatStrings(elementName, " +");
                            else elementName = ConcatStrings(elementName, " -");
                        }
                    } else if(isAxis && action != null) {
                        // Whole axes show the plain action name with no sign.
                        actionName = InputActionName(action);
                    }

                    // When no action is found for the id, actionName stays empty and the row shows
                    // only the element name; otherwise the element comes first, then two spaces,
                    // then the action in parentheses.
                    if(!AreStringsEqual(actionName, string.Empty)) elementNames[index] = FormatTwo("{0}  ({1})", elementName, actionName);
                    else elementNames[index] = elementName;

                    index++;
                }
            }

            if(elementNames != null) {
                itemCount = elementNames.Length;
                ids = new int[itemCount];
                // The ids are simply the row indices 0 to count-1, matching the order of
                // elementNames.
                for(int i = 0; i < itemCount; i++) {
                    ids[i] = i;
                }
            }

            DrawLabel("Element:", new GUILayoutOption[0]);
            // itemCount, ids and elementNames stay parallel, so a list row index is also the
            // position of the element map inside the mouse map.
            mouseMapElementList.DrawItems(itemCount, ids, elementNames, "Please add an element.", true, colWidth, ElementListHeight, false, -1);
            // selectedMouseMap may be null here; the button method then returns before drawing
            // anything.
            DrawMouseMaps_Elements_ListBoxButtons(mouseMapElementList, itemCount, selectedMouseMap, colWidth, "Element");
        }

        /// <summary>
        /// Draws the reorder, add, insert, duplicate and delete buttons for the element list. Each
        /// action records an undo state on owner before it changes the map, and any change marks
        /// owner dirty and calls SetEnabledFlag on the list.
        /// </summary>
        private void DrawMouseMaps_Elements_ListBoxButtons(SelectionList<int> container, int itemCount, ControllerMap_Editor mouseMap, float colWidth, string objectName = "item") {
            if(mouseMap == null) return;

            GUIContent content;

            bool changed = false;

            // Having a selection also requires a non-negative index, because the edit calls below
            // use the index directly.
            bool hasSelection = container.HasSelection && container.SelectedIndex >= 0;

            // The index is read before any edit, so the selection can be moved or removed relative
            // to where it was.
            int index = container.SelectedIndex;

            GetRectForStyle(buttonStyle, new GUILayoutOption[] { WidthOption(colWidth), HeightOption(ButtonRowHeight) });

            // Up 
            {
                // With its last argument false, ReorderActionElementMapAt is called here only to
                // decide whether the button is enabled; the click repeats the call with true to
                // apply the move.
                bool valid = hasSelection && ReorderActionElementMapAt(mouseMap, index, false, false);
                SetGuiEnabled(valid);
                content = NewLabeledContent("UP", ConcatThree("Move selected ", objectName, " up"));
                if(DrawButtonContent(content, new GUILayoutOption[0])) {
                    RegisterUndoState(owner, ConcatStrings("Reorder ", objectName));

                    ReorderActionElementMapAt(mouseMap, index, false, true);
                    // The selection follows the moved element to its new row, one above.
                    container.SelectIndex(index - 1, false);
                    changed = true;
                }
            }

            // Down
            {
                bool valid = hasSelection && ReorderActionElementMapAt(mouseMap, index, true, false);
                SetGuiEnabled(valid);
                content = NewLabeledContent("DN", ConcatThree("Move selected ", objectName, " down"));
                if(DrawButtonContent(content, new GUILayoutOption[0])) {
                    RegisterUndoState(owner, ConcatStrings("Reorder ", objectName));

                    ReorderActionElementMapAt(mouseMap, index, true, true);
                    // The selection follows the moved element down one row.
                    container.SelectIndex(index + 1, false);
                    changed = true;
                }
            }
            AddSpace(10f);

            // New
            {
                SetGuiEnabled(true);
                content = NewLabeledContent("New", ConcatStrings("Add new ", objectName));
                if(DrawButtonContent(content, new GUILayoutOption[0])) {
                    RegisterUndoState(owner, ConcatStrings("Add ", objectName));

                    // New appends to the map and leaves the current selection unchanged.
                    AddActionElementMapEntry(mouseMap);
                    changed = true;
                }
            }

            // Insert
            {
                SetGuiEnabled(hasSelection);
                content = NewLabeledContent("Ins", ConcatStrings("Insert new ", objectName));
                if(DrawButtonContent(content, new GUILayoutOption[0])) {
                    RegisterUndoState(owner, "Insert Element");

                    // The new entry is inserted at the selected position, the same value held in
                    // index.
                    InsertActionElementMapAt(mouseMap, container.SelectedIndex);
                    changed = true;
                }
            }

            // Duplicate
            {
                SetGuiEnabled(hasSelection);
                content = NewLabeledContent("Dup", ConcatStrings("Duplicate ", objectName));
                if(DrawButtonContent(content, new GUILayoutOption[0])) {
                    RegisterUndoState(owner, ConcatStrings("Duplicate ", objectName));

                    DuplicateActionElementMapAt(mouseMap, index);
                    changed = true;
                }
            }
            AddSpace(10f);

            // Delete
            {
                // confirmDelete only becomes true when the dialog is accepted, so Cancel leaves
                // both the map and the list untouched.
                bool confirmDelete = false;
                SetGuiEnabled(hasSelection);
                content = NewLabeledContent("DEL", ConcatStrings("Delete ", objectName));
                if(DrawButtonContent(content, new GUILayoutOption[0])) {
                    confirmDelete = ShowDialog(ConcatStrings("Delete ", objectName), ConcatThree("Are you sure you want to delete this ", objectName, "?"), "Delete", "Cancel");
                }
                if(confirmDelete) {
                    RegisterUndoState(owner, ConcatStrings("Delete ", objectName));

                    DeleteActionElementMapAt(mouseMap, index);
                    // The row is also removed from the selection list so the selection no longer
                    // points at the deleted position.
                    container.RemoveSelectedItem();
                    changed = true;
                }
            }

            // The buttons above may leave the GUI disabled; turning it back on keeps later
            // controls in the window usable.
            if(!IsGuiEnabled()) SetGuiEnabled(true);

            ResetLayoutCache();

            if(changed) {
                // Marks owner as changed so the edit is kept, then calls SetEnabledFlag on the
                // list so its contents are drawn again from the edited map.
                SetDirtyObject(owner);
                SetEnabledFlag(container, true);
            }
        }

        /// <summary>
        /// Draws the property fields of the element map selected in container; every field writes
        /// through a serialized property path built from the mouse map's array index and the
        /// element's row index.
        /// </summary>
        private void DrawMouseMaps_ElementMapProperties(SelectionList<int> container, float colWidth) {
            if(!IsControlChanged(container)) return;
            if(container.SelectedIndex < 0) return;

            AddSpace(30f);
            DrawLabel("Element Properties:", new GUILayoutOption[0]);

            int mouseMapIndex = 0;
            int mouseMapId = GetSelectedMouseMapId();
            if(mouseMapId < 0) return;
            // mouseMapIndex is filled by reference with the map's position in the array, which
            // differs from its id; the property path needs that position.
            ControllerMap_Editor controllerMap = GetMouseMapByIdOut(userData, mouseMapId, ref mouseMapIndex);
            if(controllerMap == null) return;
            ActionElementMap elementMap = GetActionElementMapAt(controllerMap, container.SelectedIndex);
            if(elementMap == null) {
                return;
            }
            // For example, map position 2 and row 5 give
            // "<MouseMapsPropertyPath>.Array.data[2].actionElementMaps.Array.data[5].", to which
            // each field name is appended.
            string path = FormatThree("{0}.Array.data[{1}].actionElementMaps.Array.data[{2}].", MouseMapsPropertyPath, mouseMapIndex, container.SelectedIndex);
            // The section is split into two parts: half the column, and the rest less
            // ColumnSpacing. For example, a width of 300 gives 150 and 150 minus ColumnSpacing.
            float halfWidth = colWidth * 0.5f;
            BeginWidthSection(halfWidth, colWidth - halfWidth - ColumnSpacing);

            // Element Identifier

            if(DrawEnumPopupField(owner, ElementIdentifierIdOf(elementMap), ConcatStrings(path, "_elementIdentifierId"), identifierIdSetting)) {
                // Only when the identifier was just changed to a known mouse element is the
                // element type recomputed, so that type always matches the chosen identifier.
                if(Consts.unityMouseElementIdentifierIds.IndexOf(ElementIdentifierIdOf(elementMap)) >= 0) {

                    // Element Type

                    Type mouseSourceType = ResolveType("Rewired.UnityUnifiedMouseSource, Rewired_Core, Version=1.0.0.0, Culture=neutral, PublicKeyToken=null", true);
                    // The public static method is called through reflection with the identifier
                    // id, and its result is cast to an element type and written to "_elementType".
                    ControllerElementType hardwareType = (ControllerElementType)InvokeMemberOf(mouseSourceType, "GetHardwareElementType", BindingFlags.InvokeMethod | BindingFlags.Static | BindingFlags.Public, null, null, new object[] { ElementIdentifierIdOf(elementMap) });
                    SetSerializedValue(owner, ConcatStrings(path, "_elementType"), hardwareType);
                }
            }

            // An identifier outside the mouse table shows no further fields; the width section
            // must still be closed before returning.
            if(Consts.unityMouseElementIdentifierIds.IndexOf(ElementIdentifierIdOf(elementMap)) < 0) {
                EndWidthSection();
                return;
            }

            string[] categoryNames = GetActionCategoryNames(userData);
            int[] categoryIds = GetActionCategoryIds(userData);
            ControllerElementType elementType = ElementTypeOf(elementMap);
            AxisType axisType = AxisTypeOf(elementMap);

            // Buttons edit only the contribution. Axes edit the range, plus inversion when normal
            // or contribution when split.
            if(elementType == ControllerElementType.Button) {

                // Axis Contribution

                DrawEnumPopupField(owner, (int)AxisContributionOf(elementMap), ConcatStrings(path, "_axisContribution"), axisContributionSetting);

            } else if(elementType == ControllerElementType.Axis) {

                // Axis Range

                DrawEnumPopupField(owner, (int)AxisRangeOf(elementMap), ConcatStrings(path, "_axisRange"), axisRangeSetting);

                // Inversion is offered only for whole axes; split axes show a contribution
                // instead.
                if(axisType == AxisType.Normal) {

                    // Invert Axis

                    DrawToggleField(owner, IsInverted(elementMap), ConcatStrings(path, "_invert"), invertSetting);

                } else if(axisType == AxisType.Split) {
                    DrawEnumPopupField(owner, (int)AxisContributionOf(elementMap), ConcatStrings(path, "_axisContribution"), axisContributionSetting);
                }
            }

            // Action

            DrawActionCategoryPopup(mouseActionCategoryField, elementMap, categoryNames, categoryIds);
            // A negative category leaves both action arrays null, so the list then holds only the
            // None entry added below.
            int categoryId = GetPopupSelectedValue(mouseActionCategoryField);
            string[] actionNames = null;
            int[] actionIds = null;
            if(categoryId >= 0) {
                actionNames = GetSortedActionNames(userData, categoryId);
                actionIds = GetSortedActionIds(userData, categoryId);
            }

            // Insert None so the user can select None
            Rewired.Utils.ArrayTools.Insert(ref actionNames, 0, "None");
            // The id -1 goes in at the same position as "None", which keeps names and ids aligned;
            // choosing None writes -1 to "_actionId".
            Rewired.Utils.ArrayTools.Insert(ref actionIds, 0, -1);

            // The list writes the chosen action id to the element map's "_actionId" field through
            // the serialized path.
            DrawIdIntListBox(owner, NewLabeledContent("Action:", "The action assigned to this element."), actionIds, actionNames, ActionIdOf(elementMap), mouseMapActionList, ConcatStrings(path, "_actionId"), colWidth, "Please create an action.", ActionColumnWidth);

            // This closes the width section opened above, on the path where the identifier is
            // known.
            EndWidthSection();
        }

        /// <summary>
        /// Returns null unless both the category list and the layout list have a selection;
        /// otherwise the two selected items pick the map.
        /// </summary>
        private ControllerMap_Editor GetSelectedMouseMap() {
            if(mouseMapCategoryList.SelectedIndex < 0 || mouseMapLayoutList.SelectedIndex < 0) {
                return null;
            }
            return GetMouseMapAt(userData, mouseMapCategoryList.SelectedItem, mouseMapLayoutList.SelectedItem);
        }

        /// <summary>
        /// Returns -1 under the same condition as GetSelectedMouseMap, which is the value that the
        /// callers above test for.
        /// </summary>
        private int GetSelectedMouseMapId() {
            if(mouseMapCategoryList.SelectedIndex < 0 || mouseMapLayoutList.SelectedIndex < 0) {
                return -1;
            }
            return GetMouseMapIdOf(userData, mouseMapCategoryList.SelectedItem, mouseMapLayoutList.SelectedItem);
        }

        /// <summary>
        /// Draws the custom controller map page in four boxed columns, left to right: controllers,
        /// categories with layouts, elements, then the properties of the selected element. When
        /// changed is true, SetEnabledFlag is first called on all four lists.
        /// </summary>
        private void EditCustomControllerMaps(bool changed) {
            if(changed) {
                SetEnabledFlag(customControllerMapCategoryList, true);
                SetEnabledFlag(customControllerList, true);
                SetEnabledFlag(customControllerMapLayoutList, true);
                SetEnabledFlag(customControllerMapElementList, true);
            }

            DrawLabel("CustomController Maps:", new GUILayoutOption[0]);
            GetDefaultRect();

            // Each column is opened with a style rect and closed with ResetLayoutState before the
            // next column starts.
            GetStyleRect(boxStyle, new GUILayoutOption[] { WidthOption(208f) });
            DrawCustomControllerMaps_CustomControllers_ListBox(CategoryListWidth);
            ResetLayoutState();

            GetStyleRect(boxStyle, new GUILayoutOption[] { WidthOption(CategoryListWidth) });
            DrawCustomControllerMaps_Categories_ListBox(CategoryListWidth);
            AddSpace(17f);
            DrawCustomControllerMaps_Layouts_ListBox(CategoryListWidth);
            ResetLayoutState();

            GetStyleRect(boxStyle, new GUILayoutOption[] { WidthOption(ListColumnWidth) });
            DrawCustomControllerMaps_Elements_ListBox(ListColumnWidth);
            ResetLayoutState();

            GetStyleRect(boxStyle, new GUILayoutOption[] { WidthOption(PropertyColumnWidth) });
            // The properties column reads its selection from the element list drawn in the column
            // before it.
            DrawCustomControllerMaps_ElementMapProperties(customControllerMapElementList, PropertyColumnWidth);
            ResetLayoutState();

            ResetLayoutCache();
        }

        /// <summary>
        /// Lists the custom controllers, tagging the name of each one that already has a map; names
        /// and ids are parallel arrays, so a tag goes on the matching position.
        /// </summary>
        private void DrawCustomControllerMaps_CustomControllers_ListBox(float colWidth) {
            var names = GetCustomControllerNames(userData);
            var ids = GetCustomControllerIds(userData);
            // With a null names array the count is zero and the list draws its empty message.
            int count = names != null ? names.Length : 0;
            if(ids != null) {
                for(int i = 0; i < ids.Length; i++) {
                    if(HasCustomControllerMap(userData, ids[i])) {
                        names[i] = TagHasMap(names[i]);
                    }
                }
            }

            DrawLabel("Custom Controller:", new GUILayoutOption[0]);
            customControllerList.DrawItems(count, ids, names, "No custom controllers found!", true, colWidth, PageListBoxHeight, false, -1);
        }

    }

}
