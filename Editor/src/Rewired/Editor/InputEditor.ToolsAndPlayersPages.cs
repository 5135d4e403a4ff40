/*
 * Draws three parts of the Rewired input editor window from the user data and its config vars:
 * per-platform override toggles, the Tools page that edits and runs the constants export, and the
 * Players page with its list, toolbar buttons and property panel. Each field is drawn against the
 * window's owner object with a dotted property path built from a base path, so edits go to the
 * named setting. Methods switch controls off through the shared GUI enabled state for a field or
 * button and then set it back, so that state does not leak into later controls. The Players page
 * shares playerList's selection with the button row and resets the page's scroll positions when
 * that selection changes.
 */
using UnityEngine;
using UnityEditor;
using Rewired;
using Rewired.Platforms;
using Rewired.Data;

namespace Rewired.Editor
{
    #pragma warning disable 0414

    public partial class InputEditor : EditorWindow
    {
        /// <summary>
        /// For each of the two settings, a true all-platforms value wins: that value is drawn
        /// greyed out under the "platformVars_allPlatforms" path. Otherwise the platform's own
        /// value is drawn under basePath + platformPrefix + the setting name. The enabled state
        /// saved on entry is put back after each field, so a greyed-out first field does not grey
        /// out the second.
        /// </summary>
        private void DrawPlatformOverrideSettings(string basePath, ConfigVars configVars, Platform platform) {
            var allPlatformVars = GetAllPlatformVars(configVars);
            var platformVars = GetPlatformVarsFor(configVars, platform);
            var platformPrefix = GetPlatformRelPath(configVars, platform);

            // Captured once, before either field, so both restores return to the caller's state
            // rather than to one left by the first field.
            bool guiWasEnabled = IsGuiEnabled();

            if (allPlatformVars.disableKeyboard) {
                SetGuiEnabled(false);
                DrawToggleField(owner, allPlatformVars.disableKeyboard, ConcatStrings(basePath, "platformVars_allPlatforms.disableKeyboard"), disableKeyboard);
            } else {
                DrawToggleField(owner, platformVars.disableKeyboard, ConcatThree(basePath, platformPrefix, ".disableKeyboard"), disableKeyboard);
            }
            if (IsGuiEnabled() != guiWasEnabled) {
                SetGuiEnabled(guiWasEnabled);
            }

            if (allPlatformVars.ignoreInputWhenAppNotInFocus) {
                SetGuiEnabled(false);
                DrawToggleField(owner, allPlatformVars.ignoreInputWhenAppNotInFocus, ConcatStrings(basePath, "platformVars_allPlatforms.ignoreInputWhenAppNotInFocus"), ignoreFocusToggle);
            } else {
                DrawToggleField(owner, platformVars.ignoreInputWhenAppNotInFocus, ConcatThree(basePath, platformPrefix, ".ignoreInputWhenAppNotInFocus"), ignoreFocusToggle);
            }
            if (IsGuiEnabled() != guiWasEnabled) {
                SetGuiEnabled(guiWasEnabled);
            }
        }

        #region Tools

        /// <summary>
        /// Puts the "Tools:" label above a box EditorPanelWidth wide and fills the box with
        /// DrawToolsProperties, sized to the same width, so fields fit inside the box.
        /// </summary>
        private void EditTools(bool changed)
        {
            DrawLabel("Tools:", new GUILayoutOption[0]);

            GetDefaultRect();
            {
                GetStyleRect(boxStyle, new GUILayoutOption[] { WidthOption(EditorPanelWidth) });
                DrawToolsProperties(EditorPanelWidth);
            }
            // Both resets follow the drawing so the next page starts from a clean layout state and
            // cache.
            ResetLayoutState();
            ResetLayoutCache();

        }

        /// <summary>
        /// Draws nothing when the config vars are null. Each export section follows one pattern: a
        /// toggle, and only while it is on, a text field passed through a sanitize delegate, then a
        /// validity check that shows an error box and sets hasErrors. hasErrors only counts
        /// sections that are switched on, so an invalid name in a hidden section does not block
        /// Export.
        /// </summary>
        private void DrawToolsProperties(float colWidth) {
            ConfigVars configVars = GetConfigVars(userData);
            if (configVars == null) return;
            // Every field path is this prefix plus the setting name, e.g. EditorSettingsPath "S"
            // gives "S.exportConsts_useNamespace".
            string basePath = FormatOne("{0}.", EditorSettingsPath);

            float fieldWidth, labelWidth;

            // Halves the column for the labels and gives the rest, minus spacing, to the fields;
            // e.g. a 400 column gives 200 and 200 minus ColumnSpacing.
            labelWidth = colWidth * 0.5f;
            fieldWidth = colWidth - (labelWidth) - ColumnSpacing;
            // Paired with EndWidthSection at the end; the null return above comes before this
            // call, so no section is left open.
            BeginWidthSection(labelWidth, fieldWidth);

            bool hasErrors = false;

            DrawContentTitle(NewContent("Export Constants:"));
            BeginVerticalGroup(headerStyle, new GUILayoutOption[0]);

            // Namespace
            DrawToggleField(owner, configVars.editorSettings.exportConsts_useNamespace, ConcatStrings(basePath, "exportConsts_useNamespace"), useNamespace);
            // The namespace is checked with IsValidNamespaceName, while every class name below
            // uses IsValidIdentifier.
            if (configVars.editorSettings.exportConsts_useNamespace) {
                DrawTextFieldWithFilter(owner, configVars.editorSettings.exportConsts_namespace, ConcatStrings(basePath, "exportConsts_namespace"), namespaceName, sanitizeNamespaceDelegate);
                if (!IsValidNamespaceName(configVars.editorSettings.exportConsts_namespace)) {
                    // The message is the field label with ":" removed plus " is invalid!", e.g. a
                    // label "Namespace:" gives "Namespace is invalid!".
                    ShowHelpBox(ConcatStrings(ReplaceText(GetContentText(namespaceName.label), ":", ""), " is invalid!"), MessageType.Error);
                    hasErrors = true;
                }
                AddSpace(8f);
            }

            // Parent class
            DrawToggleField(owner, configVars.editorSettings.exportConsts_useParentClass, ConcatStrings(basePath, "exportConsts_useParentClass"), useParentClass);
            // Namespace and parent class can raise errors, but neither one alone makes Export
            // available; the button check needs one of the five content sections.
            if (configVars.editorSettings.exportConsts_useParentClass) {
                DrawTextFieldWithFilter(owner, configVars.editorSettings.exportConsts_parentClassName, ConcatStrings(basePath, "exportConsts_parentClassName"), parentClassName, sanitizeClassOrVariableNameDelegate);
                if (!IsValidIdentifier(configVars.editorSettings.exportConsts_parentClassName)) {
                    ShowHelpBox(ConcatStrings(ReplaceText(GetContentText(parentClassName.label), ":", ""), " is invalid!"), MessageType.Error);
                    hasErrors = true;
                }
                AddSpace(8f);
            }

            // Players
            DrawToggleField(owner, configVars.editorSettings.exportConsts_players, ConcatStrings(basePath, "exportConsts_players"), exportPlayers);
            if (configVars.editorSettings.exportConsts_players) {
                DrawTextFieldWithFilter(owner, configVars.editorSettings.exportConsts_playersClassName, ConcatStrings(basePath, "exportConsts_playersClassName"), playersClassName, sanitizeClassOrVariableNameDelegate);
                if (!IsValidIdentifier(configVars.editorSettings.exportConsts_playersClassName)) {
                    ShowHelpBox(ConcatStrings(ReplaceText(GetContentText(playersClassName.label), ":", ""), " is invalid!"), MessageType.Error);
                    hasErrors = true;
                }
                AddSpace(8f);
            }

            // Actions
            DrawToggleField(owner, configVars.editorSettings.exportConsts_actions, ConcatStrings(basePath, "exportConsts_actions"), actionsToggle);
            if (configVars.editorSettings.exportConsts_actions) {
                DrawTextFieldWithFilter(owner, configVars.editorSettings.exportConsts_actionsClassName, ConcatStrings(basePath, "exportConsts_actionsClassName"), actionsClassName, sanitizeClassOrVariableNameDelegate);
                if (!IsValidIdentifier(configVars.editorSettings.exportConsts_actionsClassName)) {
                    ShowHelpBox(ConcatStrings(ReplaceText(GetContentText(actionsClassName.label), ":", ""), " is invalid!"), MessageType.Error);
                    hasErrors = true;
                }
                // The action category toggle is only shown, and so only editable, while action
                // export is on.
                DrawToggleField(owner, configVars.editorSettings.exportConsts_actionsIncludeActionCategory, ConcatStrings(basePath, "exportConsts_actionsIncludeActionCategory"), includeActionCategory);
                AddSpace(8f);
            }

            // Map categories
            DrawToggleField(owner, configVars.editorSettings.exportConsts_mapCategories, ConcatStrings(basePath, "exportConsts_mapCategories"), exportMapCategories);
            if (configVars.editorSettings.exportConsts_mapCategories) {
                DrawTextFieldWithFilter(owner, configVars.editorSettings.exportConsts_mapCategoriesClassName, ConcatStrings(basePath, "exportConsts_mapCategoriesClassName"), mapCategoriesClassName, sanitizeClassOrVariableNameDelegate);
                if (!IsValidIdentifier(configVars.editorSettings.exportConsts_mapCategoriesClassName)) {
                    ShowHelpBox(ConcatStrings(ReplaceText(GetContentText(mapCategoriesClassName.label), ":", ""), " is invalid!"), MessageType.Error);
                    hasErrors = true;
                }
                AddSpace(8f);
            }

            // Layouts
            DrawToggleField(owner, configVars.editorSettings.exportConsts_layouts, ConcatStrings(basePath, "exportConsts_layouts"), exportLayouts);
            if (configVars.editorSettings.exportConsts_layouts) {
                DrawTextFieldWithFilter(owner, configVars.editorSettings.exportConsts_layoutsClassName, ConcatStrings(basePath, "exportConsts_layoutsClassName"), layoutsClassName, sanitizeClassOrVariableNameDelegate);
                if (!IsValidIdentifier(configVars.editorSettings.exportConsts_layoutsClassName)) {
                    ShowHelpBox(ConcatStrings(ReplaceText(GetContentText(layoutsClassName.label), ":", ""), " is invalid!"), MessageType.Error);
                    hasErrors = true;
                }
                AddSpace(8f);
            }

            // Custom controllers
            DrawToggleField(owner, configVars.editorSettings.exportConsts_customControllers, ConcatStrings(basePath, "exportConsts_customControllers"), customControllersToggle);
            // Custom controllers need three names, checked one by one, so any single invalid name
            // sets hasErrors and blocks Export.
            if (configVars.editorSettings.exportConsts_customControllers) {
                DrawTextFieldWithFilter(owner, configVars.editorSettings.exportConsts_customControllersClassName, ConcatStrings(basePath, "exportConsts_customControllersClassName"), ccClassName, sanitizeClassOrVariableNameDelegate);
                if (!IsValidIdentifier(configVars.editorSettings.exportConsts_customControllersClassName)) {
                    ShowHelpBox(ConcatStrings(ReplaceText(GetContentText(ccClassName.label), ":", ""), " is invalid!"), MessageType.Error);
                    hasErrors = true;
                }
                DrawTextFieldWithFilter(owner, configVars.editorSettings.exportConsts_customControllersAxesClassName, ConcatStrings(basePath, "exportConsts_customControllersAxesClassName"), ccAxesClassName, sanitizeClassOrVariableNameDelegate);
                if (!IsValidIdentifier(configVars.editorSettings.exportConsts_customControllersAxesClassName)) {
                    ShowHelpBox(ConcatStrings(ReplaceText(GetContentText(ccAxesClassName.label), ":", ""), " is invalid!"), MessageType.Error);
                    hasErrors = true;
                }
                DrawTextFieldWithFilter(owner, configVars.editorSettings.exportConsts_customControllersButtonsClassName, ConcatStrings(basePath, "exportConsts_customControllersButtonsClassName"), ccButtonsClassName, sanitizeClassOrVariableNameDelegate);
                if (!IsValidIdentifier(configVars.editorSettings.exportConsts_customControllersButtonsClassName)) {
                    ShowHelpBox(ConcatStrings(ReplaceText(GetContentText(ccButtonsClassName.label), ":", ""), " is invalid!"), MessageType.Error);
                    hasErrors = true;
                }
                AddSpace(8f);
            }

            // Spacing between the last section and the Export button.
            AddSpace(5f);

            // Export button
            bool prevEnabled = IsGuiEnabled();
            // Export stays disabled while any shown name is invalid, or when none of players,
            // actions, map categories, layouts or custom controllers is chosen.
            if (hasErrors ||
                !(configVars.editorSettings.exportConsts_players ||
                  configVars.editorSettings.exportConsts_actions ||
                  configVars.editorSettings.exportConsts_mapCategories ||
                  configVars.editorSettings.exportConsts_layouts ||
                  configVars.editorSettings.exportConsts_customControllers)) {
                SetGuiEnabled(false);
            }
            if (DrawButton("Export", new GUILayoutOption[0])) {
                // Runs only on a click, which the disabled state above prevents while names are
                // invalid or no content section is chosen.
                GenerateConsts();
            }
            // Restores the state from before the check so the rest of the group and later pages
            // are not left disabled.
            SetGuiEnabled(prevEnabled);
            AddSpace(5f);
            EndVerticalGroup();
            EndWidthSection();
        }
                        
            #endregion

            #region Players

            /// <summary>
            /// When changed is true, the list's enabled flag is set before drawing. The left box
            /// holds the list and its buttons at ListColumnWidth; the right box is 600 wide, with
            /// player properties drawn in two 300 columns for the selected entry.
            /// </summary>
            private void EditPlayers(bool changed)
            {
                if (changed) {
                    SetEnabledFlag(playerList, true);
                }
                DrawLabel("Players:", new GUILayoutOption[0]);

                // Left side buttons/list
                GetDefaultRect();
                GetStyleRect(boxStyle, new GUILayoutOption[] { WidthOption(ListColumnWidth) });
                DrawPlayersListBox(ListColumnWidth);
                ResetLayoutState();

                // Right side fields
                GetStyleRect(boxStyle, new GUILayoutOption[] { WidthOption(600f) });
                DrawPlayerProperties(playerList, 300f, 300f);
                ResetLayoutState();
                ResetLayoutCache();
            }

            private void DrawPlayersListBox(float colWidth)
            {
                string[] playerNames = GetPlayerNames(userData);
                int[] playerIds = GetPlayerIds(userData);
                // A null name array counts as zero players, so the list gets 0 as its item count
                // instead of a null dereference.
                int playerCount = playerNames == null ? 0 : playerNames.Length;
                // Read before the list and buttons are drawn, so a selection changed by either one
                // is caught below.
                int prevSelected = playerList.SelectedIndex;
                playerList.DrawItems(playerCount, playerIds, playerNames, "Please create a Player.", true, colWidth, PageListBoxHeight, false, -1);

                DrawPlayersListBoxButtons(playerList, colWidth, "Player");

                // A new selection resets the default maps, custom controllers and last scroll
                // positions to the top left, so the new player's panels do not open at the
                // previous player's offsets.
                if (playerList.SelectedIndex != prevSelected)
                {
                    defaultMapsScrollPos.x = 0f;
                    defaultMapsScrollPos.y = 0f;
                    customControllersScrollPos.x = 0f;
                    customControllersScrollPos.y = 0f;
                    lastScrollPosition.x = 0f;
                    lastScrollPosition.y = 0f;
                }
            }

            #endregion

            /// <summary>
            /// Each button sets the enabled state just before it is drawn. ReorderPlayerAt is
            /// called with its last argument false inside the enabled checks and with true when Up
            /// or Down is clicked. Undo is registered before each data change, so undoing returns
            /// to the state before the change.
            /// </summary>
            private void DrawPlayersListBoxButtons(SelectionList<int> container, float colWidth, string objectName = "item")
            {
                GUIContent content;
                bool changed = false;
                GetRectForStyle(buttonStyle, new GUILayoutOption[] { WidthOption(colWidth), HeightOption(ButtonRowHeight) });
                {
                    bool itemSelected = false;
                    // A selection counts only when the list has one and its index is not negative.
                    if (container.HasSelection && container.SelectedIndex >= 0)
                    {
                        itemSelected = true;
                    }
                    int itemIndex = container.SelectedIndex;
                    // Index 0 is held in place: Up, Down, Insert and Delete are off for it. Up
                    // also needs an index above 1, so entry 1 can never move into slot 0. E.g.
                    // selected 3: Up moves it to 2 and the selection goes to 2; selected 1: Up is
                    // off.
                    bool isFirst = container.SelectedIndex == 0;

                    // Move Up
                    SetGuiEnabled(itemSelected && ReorderPlayerAt(userData, itemIndex, false, false) && !isFirst && container.SelectedIndex > 1);
                    content = NewLabeledContent("UP", ConcatThree("Move selected ", objectName, " up"));
                    if (DrawButtonContent(content, new GUILayoutOption[0])) {
                        RegisterUndoState(owner, ConcatStrings("Reorder ", objectName));
                        // Move up
                        ReorderPlayerAt(userData, itemIndex, false, true);
                        // The selection follows the moved player to its new index.
                        container.SelectIndex(itemIndex - 1, false);
                        changed = true;
                    }

                    // Move Down
                    SetGuiEnabled(itemSelected && ReorderPlayerAt(userData, itemIndex, true, false) && !isFirst);
                    content = NewLabeledContent("DN", ConcatThree("Move selected ", objectName, " down"));
                    if (DrawButtonContent(content, new GUILayoutOption[0]))
                    {
                        RegisterUndoState(owner, ConcatStrings("Reorder ", objectName));
                        // Move down
                        ReorderPlayerAt(userData, itemIndex, true, true);

                        // The selection follows the moved player one slot down.
                        container.SelectIndex(itemIndex + 1, false);
                        changed = true;
                    }
                    AddSpace(10f);

                    // Create new 
                    SetGuiEnabled(true);
                    // New is always enabled, with or without a selection, because the state was
                    // forced to true just above.
                    content = NewLabeledContent("New", ConcatStrings("Add new ", objectName));
                    if (DrawButtonContent(content, new GUILayoutOption[0]))
                    {
                        RegisterUndoState(owner, ConcatStrings("Add ", objectName));
                        // Adding does not change the list selection.
                        AddPlayer(userData);
                        changed = true;
                    }

                    // Insert 
                    SetGuiEnabled(itemSelected && !isFirst);
                    content = NewLabeledContent("Ins", ConcatStrings("Insert new ", objectName));
                    // Inserts at the selected index; since index 0 is excluded, nothing is
                    // inserted ahead of the first entry.
                    if (DrawButtonContent(content, new GUILayoutOption[0]))
                    {
                        RegisterUndoState(owner, ConcatStrings("Insert ", objectName));
                        // Insert an item
                        InsertPlayer(userData, itemIndex);
                        changed = true;
                    }

                    // Duplicate
                    SetGuiEnabled(itemSelected);
                    // Duplicate only needs a selection, so unlike the other edit buttons it also
                    // works on index 0.
                    content = NewLabeledContent("Dup", ConcatStrings("Duplicate ", objectName));
                    if (DrawButtonContent(content, new GUILayoutOption[0]))
                    {
                        RegisterUndoState(owner, ConcatStrings("Duplicate ", objectName));
                        // Duplicate the item
                        DuplicatePlayer(userData, itemIndex);
                        changed = true;
                    }
                    AddSpace(10f);

                    // Delete
                    SetGuiEnabled(itemSelected && !isFirst);
                    content = NewLabeledContent("DEL", ConcatStrings("Delete ", objectName));
                    if (DrawButtonContent(content, new GUILayoutOption[0]))
                    {
                        bool delete = ShowDialog(ConcatStrings("Delete ", objectName), ConcatThree("Are you sure you want to delete this ", objectName, "?"), "Delete", "Cancel");

                        // Nothing is registered or deleted on Cancel; undo is recorded only after
                        // the user confirms.
                        if (delete)
                        {
                            // Delete
                            RegisterUndoState(owner, ConcatStrings("Delete ", objectName));
                            DeletePlayer(userData, itemIndex);
                            // Removes the selected entry from the list right after the data
                            // change, so the list selection does not point at the deleted player.
                            container.RemoveSelectedItem();
                            changed = true;
                        }
                    }
                    // Leaves the state enabled after the last button, whose condition may have
                    // switched it off, so later controls are not greyed out.
                    if (!IsGuiEnabled())
                    {
                        SetGuiEnabled(true);
                    }
                }
                ResetLayoutCache();

                // Any button action marks the owner dirty and sets the list's enabled flag, the
                // same flag EditPlayers sets when its changed argument is true.
                if (changed)
                {
                    SetDirtyObject(owner);
                    SetEnabledFlag(container, true);
                }
            }
        }
}
