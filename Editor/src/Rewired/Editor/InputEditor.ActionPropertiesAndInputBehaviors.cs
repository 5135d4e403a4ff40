/*
 * Draws three pieces of the Rewired input editor window: the property panel for the selected
 * Action, the Input Behaviors page, and the Map Categories page. On both pages a list box sits
 * beside a property panel. Category changes and list-button actions register an undo state on
 * owner, change userData, then mark owner dirty and set a flag on the list. Property fields are
 * bound by path strings of the form "<array path>.Array.data[index]." plus a field name. The
 * behavior at list index 0 is treated as the default: its name cannot be edited, and the buttons
 * never move it, delete it or insert anything before it.
 */
using UnityEngine;
using UnityEditor;

using Rewired;
using Rewired.Data.Mapping;
using Rewired.Utils;
using Rewired.Editor.EditorUtils;

namespace Rewired.Editor {
    public partial class InputEditor : EditorWindow {

        private void DrawActions_Actions_Properties(SelectionList<int> container) {
            if(container.SelectedIndex < 0) return; // nothing selected

            // The list's selected item is passed to GetActionItem, and the resulting action's id
            // is then turned back into a position in the actions array by IndexOfActionAt. Only
            // that array position may be used in the path, because the list's own index need not
            // match it.
            InputAction action = GetActionItem(userData, container.SelectedItem);
            if(action == null) return;
            int actionIndex = IndexOfActionAt(userData, GetActionId(action));
            // For an array position of 3, the path becomes UserDataActionsPath followed by
            // ".Array.data[3].". Each field below appends its own name, such as "_name".
            string path = FormatTwo("{0}.Array.data[{1}].", UserDataActionsPath, actionIndex);
            DrawLabel("Properties:", new GUILayoutOption[0]);
            string[] catNames = GetActionCategoryNames(userData);
            int[] catIds = GetActionCategoryIds(userData);
            // The popup works with positions in catIds, so the action's category id is first
            // turned into a position here. The chosen position is mapped back to an id with
            // catIds[newCatIndex] before ChangeCategoryOf is called.
            int selCatIndex = IndexOfInt(catIds, GetActionCategoryId(action));
            int newCatIndex = DrawPopupIndex(NewLabeledContent("Category", "The current Action Category that contains this Action. Change this to move the Action to a different category."), selCatIndex, catNames);
            if(selCatIndex != newCatIndex) {
                // The undo state is recorded before the category change and the dirty mark after
                // it, so the move can be undone and is saved with owner.
                RegisterUndoState(owner, "Change Action Category");
                ChangeCategoryOf(userData, GetActionId(action), catIds[newCatIndex]);
                SetDirtyObject(owner);
                SetEnabledFlag(container, true);
            }
            GUITools.DragFieldTools.Label(NewLabeledContent("Action Id:", "Can be used to get the value of the action via scripting."), new GUIContent(GetActionId(action).ToString()));
            // The name field receives every action name along with this action's own index. When
            // it reports a change, the list is told to refresh so it shows the new name.
            if(GUITools.DrawTextField(owner, action.name, path + "_name", actionName, true, userData.GetActionNames(), userData.IndexOfAction(action.id))) {
                container.NeedsRefresh = true;
            }
            GUITools.DrawTextField(owner, action.descriptiveName, path + "_descriptiveName", actionDescriptiveName, false, null, -1);
            GUITools.DrawEnumPopup(owner, (int)action.type, path + "_type", actionTypeField);
            // This condition tests the type popup's selected value, not action.type. The positive
            // and negative name fields appear only while that value is 0.
            if(actionTypeField.SelectedValue == 0) {
                GUITools.DrawTextField(owner, action.positiveDescriptiveName, path + "_positiveDescriptiveName", positiveName, false, null, -1);
                GUITools.DrawTextField(owner, action.negativeDescriptiveName, path + "_negativeDescriptiveName", negativeName, false, null, -1);
            }
            // This popup shows behavior names but stores ids, so the action's behaviorId selects
            // an entry by id rather than by list position.
            GUITools.DrawEnumPopup(owner, action.behaviorId, path + "_behaviorId", actionBehaviorField, userData.GetInputBehaviorNames(), userData.GetInputBehaviorIds());
            GUITools.DrawToggle(owner, action.userAssignable, path + "_userAssignable", userAssignable);
        }

        /// <summary>
        /// The list column is laid out first and the property panel second. Each is followed by
        /// ResetLayoutState, so the panel's layout does not inherit state from the list.
        /// </summary>
        private void EditInputBehaviors(bool changed) {
            if(changed) {
                SetEnabledFlag(inputBehaviorList, true);
            }
            DrawLabel("Input Behaviors:", new GUILayoutOption[0]);
            GetDefaultRect();
            GetStyleRect(boxStyle, new GUILayoutOption[] { WidthOption(ListColumnWidth) });
            DrawInputBehaviorsListBox(ListColumnWidth);
            ResetLayoutState();
            // draw input behavior properties
            GetStyleRect(boxStyle, new GUILayoutOption[] { WidthOption(EditorPanelWidth) });
            DrawInputBehaviorProperties(inputBehaviorList, EditorPanelWidth);
            ResetLayoutState();
            ResetLayoutCache();
        }

        private void DrawInputBehaviorsListBox(float colWidth) {
            string[] itemNames = GetInputBehaviorNames(userData);
            int[] itemIds = GetInputBehaviorIds(userData);
            // If no names come back, the count is 0 and the list shows its "Please create" message
            // instead of items.
            int itemCount = itemNames != null ? itemNames.Length : 0;
            inputBehaviorList.DrawItems(itemCount, itemIds, itemNames, "Please create an Input Behavior.", true, colWidth, PageListBoxHeight, false, -1);
            DrawInputBehaviorsListBoxButtons(inputBehaviorList, colWidth, "Input Behavior");
        }

        private void DrawInputBehaviorsListBoxButtons(SelectionList<int> container, float colWidth, string objectName = "item") {
            GUIContent guiContent;
            bool changed = false;
            bool hasSelection = false;

            // selectedIndex is read once here and reused by every button below, so all buttons in
            // one pass act on the same row.
            GetRectForStyle(buttonStyle, new GUILayoutOption[] { WidthOption(colWidth), HeightOption(ButtonRowHeight) });

            if(container.HasSelection && container.SelectedIndex >= 0) {
                hasSelection = true;
            }
            int selectedIndex = container.SelectedIndex;
            // isTop marks the default behavior at index 0, which the Up, Down, Insert and Delete
            // buttons all refuse to touch.
            bool isTop = container.SelectedIndex == 0;

            // Up button
            bool buttonEnabled;
            // The call with a final argument of false is used here only as a condition, and the
            // click below repeats it with true. Up also needs an index above 1, so index 1 can
            // never swap with the default. For example, index 2 may move up but index 1 may not.
            if(hasSelection && ReorderBehaviorAt(userData, selectedIndex, false, false)) {
                buttonEnabled = !isTop && container.SelectedIndex > 1;
            } else {
                buttonEnabled = false;
            }
            SetGuiEnabled(buttonEnabled);
            guiContent = NewLabeledContent("UP", "Move selected " + objectName + " up");
            if(DrawButtonContent(guiContent, new GUILayoutOption[0])) {
                RegisterUndoState(owner, "Reorder " + objectName);
                ReorderBehaviorAt(userData, selectedIndex, false, true);
                // After a move the selection follows the item, so a behavior at index 3 moved up
                // stays selected at index 2.
                container.SelectIndex(selectedIndex - 1, false);
                changed = true;
            }

            // Down button
            if(hasSelection && ReorderBehaviorAt(userData, selectedIndex, true, false))
                buttonEnabled = !isTop;
            else
                buttonEnabled = false;
            // Down is refused at index 0 only, so the default never moves while every other row
            // may still be tested.
            SetGuiEnabled(buttonEnabled);
            guiContent = NewLabeledContent("DN", "Move selected " + objectName + " down");
            if(DrawButtonContent(guiContent, new GUILayoutOption[0])) {
                RegisterUndoState(owner, "Reorder " + objectName);
                ReorderBehaviorAt(userData, selectedIndex, true, true);
                container.SelectIndex(selectedIndex + 1, false);
                changed = true;
            }
            AddSpace(10f);
            // Enabling is reset here so the New button is always active, even when nothing is
            // selected.
            SetGuiEnabled(true);

            // New Input Behavior
            guiContent = NewLabeledContent("New", "Add new " + objectName);
            if(DrawButtonContent(guiContent, new GUILayoutOption[0])) {
                RegisterUndoState(owner, "Add " + objectName);
                // AddBehavior takes no index, unlike Insert, so it does not depend on the
                // selection.
                AddBehavior(userData);
                changed = true;
            }

            // Insert Input Behavior
            SetGuiEnabled(hasSelection && !isTop);
            // Insert is disabled at index 0, so a new behavior is never placed ahead of the
            // default.
            guiContent = NewLabeledContent("Ins", "Insert new " + objectName);
            if(DrawButtonContent(guiContent, new GUILayoutOption[0])) {
                RegisterUndoState(owner, "Insert " + objectName);
                InsertBehaviorAt(userData, selectedIndex);
                changed = true;
            }
            // Duplicate needs only a selection, so the default behavior at index 0 may be copied.
            SetGuiEnabled(hasSelection);

            // Dup button
            guiContent = NewLabeledContent("Dup", "Duplicate " + objectName);
            if(DrawButtonContent(guiContent, new GUILayoutOption[0])) {
                RegisterUndoState(owner, "Duplicate " + objectName);
                DuplicateBehavior(userData, selectedIndex);
                changed = true;
            }
            AddSpace(10f);

            // Delete button
            SetGuiEnabled(hasSelection && !isTop);
            // Delete is disabled for the default at index 0.
            guiContent = NewLabeledContent("DEL", "Delete " + objectName);
            if(DrawButtonContent(guiContent, new GUILayoutOption[0])) {
                bool ok = false;
                // Nothing is changed and no undo state is recorded unless the dialog is confirmed.
                if(ShowDialog("Delete " + objectName, "Are you sure you want to delete this " + objectName + "?", "Delete", "Cancel")) {
                    ok = true;
                }
                if(ok) {
                    RegisterUndoState(owner, "Delete " + objectName);
                    // The data entry is deleted before the list selection is removed, so both use
                    // the same selectedIndex, which was read before any button was drawn this frame.
                    DeleteBehaviorAt(userData, selectedIndex);
                    container.RemoveSelectedItem();
                    changed = true;
                }
            }
            // Enabling is restored so that controls drawn after these buttons are not left
            // disabled.
            if(!IsGuiEnabled()) SetGuiEnabled(true);
            ResetLayoutCache();

            // Dirty marking and the list flag run once, after all buttons, however many of them
            // were clicked.
            if(changed) {
                SetDirtyObject(owner);
                SetEnabledFlag(container, true);
            }
        }

        /// <summary>
        /// Unlike the Action panel, this path uses the list's selected index directly as the array
        /// position in userData.
        /// </summary>
        private void DrawInputBehaviorProperties(SelectionList<int> container, float colWidth) {
            if(container != null) {
                bool isDefault;
                InputBehavior inputBehavior;

                // Both early returns happen before BeginWidthSection, so there is never a section
                // left without its EndWidthSection.
                if(container.SelectedIndex < 0) return;
                isDefault = container.SelectedIndex == 0;
                inputBehavior = GetBehaviorItem(userData, container.SelectedIndex);
                if(inputBehavior == null) return;

                string path = FormatTwo("{0}.Array.data[{1}].", UserDataInputBehaviorsPath, container.SelectedIndex);
                float labelWidth;
                // With colWidth 400, labels get 240 and fields keep the remaining 160.
                labelWidth = colWidth * 0.6f;
                colWidth -= labelWidth;
                BeginWidthSection(labelWidth, colWidth);

                // Properties
                if(isDefault) SetGuiEnabled(false);
                // The default behavior's name field is drawn disabled, so it cannot be renamed.
                // Other names are compared against the full name list, and a change triggers a
                // list refresh.
                if(DrawTextFieldFull(owner, GetBehaviorName(inputBehavior), path + "_name", behaviorNameOptions, true, GetInputBehaviorNames(userData), container.SelectedIndex)) {
                    SetNeedsRefresh(container, true);
                }
                if(isDefault) SetGuiEnabled(true);

                DrawFloatFieldControl(owner, GetJoystickAxisSensitivity(inputBehavior), path + "_joystickAxisSensitivity", joystickAxisSensitivityOptions);
                DrawToggleField(owner, GetDigitalAxisSimulation(inputBehavior), path + "_digitalAxisSimulation", digitalAxisSimulationOptions);
                // The sub-options are shown from the stored behavior value, not from the toggle's
                // options, so they follow the digitalAxisSimulation value already on the behavior.
                if(GetDigitalAxisSimulation(inputBehavior)) {
                    DrawToggleField(owner, GetDigitalAxisSnap(inputBehavior), path + "_digitalAxisSnap", digitalAxisSnapOptions);
                    DrawToggleField(owner, GetDigitalAxisInstantReverse(inputBehavior), path + "_digitalAxisInstantReverse", digitalAxisInstantReverseOptions);
                    DrawFloatFieldControl(owner, GetDigitalAxisGravity(inputBehavior), path + "_digitalAxisGravity", digitalAxisGravityOptions);
                    DrawFloatFieldControl(owner, GetDigitalAxisSensitivity(inputBehavior), path + "_digitalAxisSensitivity", digitalAxisSensitivityOptions);
                }

                DrawEnumPopupField(owner, (int)GetMouseXYAxisMode(inputBehavior), path + "_mouseXYAxisMode", mouseXYAxisModeOptions);
                // The follow-up field depends on the popup's selected value. A value of 0 shows
                // the sensitivity field, while 3 or 4 show the delta-calculation popup, and other
                // values show neither.
                if(GetPopupSelectedValue(mouseXYAxisModeOptions) == 0) {
                    DrawFloatFieldControl(owner, GetMouseXYAxisSensitivity(inputBehavior), path + "_mouseXYAxisSensitivity", mouseXYAxisSensitivityOptions);
                } else if(GetPopupSelectedValue(mouseXYAxisModeOptions) == 4 || GetPopupSelectedValue(mouseXYAxisModeOptions) == 3) {
                    DrawEnumPopupField(owner, (int)GetMouseXYAxisDeltaCalc(inputBehavior), path + "_mouseXYAxisDeltaCalc", mouseXYAxisDeltaCalcOptions);
                }

                DrawEnumPopupField(owner, (int)GetMouseOtherAxisMode(inputBehavior), path + "_mouseOtherAxisMode", mouseOtherAxisModeOptions);
                // The other-axis sensitivity appears only when its mode popup's selected value is
                // 0.
                if(GetPopupSelectedValue(mouseOtherAxisModeOptions) == 0) {
                    DrawFloatFieldControl(owner, GetMouseOtherAxisSensitivity(inputBehavior), path + "_mouseOtherAxisSensitivity", mouseOtherAxisSensitivityOptions);
                }

                DrawFloatFieldControl(owner, GetCustomControllerAxisSensitivity(inputBehavior), path + "_customControllerAxisSensitivity", customControllerAxisSensitivityOptions);
                DrawFloatFieldControl(owner, GetButtonDoublePressSpeed(inputBehavior), path + "_buttonDoublePressSpeed", buttonDoublePressSpeedOptions);
                DrawFloatFieldControl(owner, GetButtonShortPressTime(inputBehavior), path + "_buttonShortPressTime", buttonShortPressTimeOptions);
                DrawFloatFieldControl(owner, GetButtonShortPressExpiresIn(inputBehavior), path + "_buttonShortPressExpiresIn", buttonShortPressExpiresInOptions);
                DrawFloatFieldControl(owner, GetButtonLongPressTime(inputBehavior), path + "_buttonLongPressTime", buttonLongPressTimeOptions);
                DrawFloatFieldControl(owner, GetButtonLongPressExpiresIn(inputBehavior), path + "_buttonLongPressExpiresIn", buttonLongPressExpiresInOptions);
                DrawFloatFieldControl(owner, GetButtonRepeatRate(inputBehavior), path + "_buttonRepeatRate", buttonRepeatRateOptions);
                DrawFloatFieldControl(owner, GetButtonRepeatDelay(inputBehavior), path + "_buttonRepeatDelay", buttonRepeatDelayOptions);
                DrawFloatFieldControl(owner, GetButtonDeadZone(inputBehavior), path + "_buttonDeadZone", buttonDeadZoneOptions);
                DrawFloatFieldControl(owner, GetButtonDownBuffer(inputBehavior), path + "_buttonDownBuffer", buttonDownBufferOptions);

                // EndWidthSection closes the section opened by BeginWidthSection, ending the label
                // and field widths.
                EndWidthSection();
            }
        }

        /// <summary>
        /// This follows the same list-and-panel layout as EditInputBehaviors. A true changed
        /// argument sets the flag on mapCategoryList before drawing.
        /// </summary>
        private void EditMapCategories(bool changed) {
            if(changed) {
                SetEnabledFlag(mapCategoryList, true);
            }
            DrawLabel("Map Categories:", new GUILayoutOption[0]);
            GetDefaultRect();
            // draw categories list box
            GetStyleRect(boxStyle, new GUILayoutOption[] { WidthOption(ListColumnWidth) });
            DrawMapCategoriesListBox(ListColumnWidth);
            ResetLayoutState();
            // draw map category properties
            GetStyleRect(boxStyle, new GUILayoutOption[] { WidthOption(EditorPanelWidth) });
            // Unlike the behavior panel, no width is passed here.
            DrawMapCategoryProperties(mapCategoryList);
            ResetLayoutState();
            ResetLayoutCache();
        }

        private void DrawMapCategoriesListBox(float colWidth) {
            string[] itemNames = GetMapCategoryNames(userData);
            int[] itemIds = GetMapCategoryIds(userData);
            // If no names come back, the count is 0, so the list shows its "Please create"
            // message.
            int itemCount = itemNames == null ? 0 : itemNames.Length;
            mapCategoryList.DrawItems(itemCount, itemIds, itemNames, "Please create a Map Category.", true, colWidth, PageListBoxHeight, false, -1);
            // The list buttons are drawn directly under the list and share its column width.
            DrawMapCategoriesListBoxButtons(mapCategoryList, colWidth, "Map Category");
        }
    }
}
