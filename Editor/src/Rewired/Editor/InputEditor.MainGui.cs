/*
 * Builds and draws the main editor window for an input manager. The initializer methods create the
 * property fields for custom controllers, their elements and custom controller map elements,
 * linking each field to the list whose selected item it edits. Update retries initialization until
 * it succeeds or is marked failed, and repaints on a half-second timer. OnGUI draws a header and
 * four columns of page menu buttons, then calls the edit method for the selected page, and finally
 * draws any popup window. MenuButton writes selectedPageIndex, and OnGUI compares that index with
 * its value from before the buttons to detect a page switch.
 */
namespace Rewired.Editor {
    using System;
    using UnityEngine;
    using UnityEditor;
    using Rewired.Data;
    using Rewired.Data.Mapping;
    
    public partial class InputEditor : EditorWindow {

        /// <summary>
        /// Builds the fields for a custom controller map element; each is linked to
        /// customControllerMapElementList, which supplies the selected item they edit.
        /// </summary>
        private void InitializeCustomControllerMapPropertyFields() {

            // The element and category popups start with null names and values; their entries are
            // not set here.
            this.elementDrawer = NewPopupField(
                NewLabeledContent("Element", ""),
                null,
                null
            );
            // The popup is linked to customControllerMapElementList and also added as a refresh
            // child of that same list.
            SetLinkedItem(this.elementDrawer, this.customControllerMapElementList);
            AddRefreshChild(this.elementDrawer, this.customControllerMapElementList);

            // Enum.GetNames and Enum.GetValues both order their results by value, so index i of
            // the names matches index i of the values.
            this.axisRangeDrawer = NewPopupField(
                NewLabeledContent("Axis Range", "What portion of the axis's range triggers the assigned action?\n\nFull = Both positive and negative sides of the axis trigger the action.\n\nPositive = Only the positive side of the axis triggers the action.\n\nNegative = Only the negative side of the axis triggers the action."),
                Enum.GetNames(typeof(AxisRange)),
                (int[])Enum.GetValues(typeof(AxisRange))
            );
            SetLinkedItem(this.axisRangeDrawer, this.customControllerMapElementList);
            AddRefreshChild(this.axisRangeDrawer, this.customControllerMapElementList);

            // Unlike the popups around it, the invert toggle is linked to the list but is not
            // added as a refresh child.
            this.invertDrawer = NewToggleField(NewLabeledContent("Invert Axis", ""));
            SetLinkedItem(this.invertDrawer, this.customControllerMapElementList);

            // Built like the axis range popup, with names and values taken from Pole in matching
            // order.
            this.axisContributionDrawer = NewPopupField(
                NewLabeledContent("Axis Contribution", "When this element is activated, does it add positive or negative value to the action's final axis value?"),
                Enum.GetNames(typeof(Pole)),
                (int[])Enum.GetValues(typeof(Pole))
            );
            SetLinkedItem(this.axisContributionDrawer, this.customControllerMapElementList);
            AddRefreshChild(this.axisContributionDrawer, this.customControllerMapElementList);

            // Like the element popup, the category popup is created with null names and values.
            this.categoryDrawer = NewPopupField(
                NewLabeledContent("Action Category", "The category containing the action to be assigned to this element."),
                null,
                null
            );
            SetLinkedItem(this.categoryDrawer, this.customControllerMapElementList);
            AddRefreshChild(this.categoryDrawer, this.customControllerMapElementList);

            // OnCustomControllerMapElementRefreshed is registered last, after all the fields above
            // are linked to customControllerMapElementList.
            AddRefreshedHandler(this.customControllerMapElementList, this.OnCustomControllerMapElementRefreshed);
        }

        /// <summary>
        /// Both text fields edit the item selected in controllerList.
        /// </summary>
        private void InitializeCustomControllerPropertyFields() {
            this.nameDrawer = NewTextField(NewLabeledContent("Name", "The name of the controller. Used in scripting. Must be unique."));
            SetLinkedItem(this.nameDrawer, this.controllerList);

            this.descriptionDrawer = NewTextField(NewLabeledContent("Descriptive Name", "The descriptive name that can be shown to players."));
            SetLinkedItem(this.descriptionDrawer, this.controllerList);

            // Calling this initializer therefore also builds every per-element field of a custom
            // controller.
            this.InitializeCustomControllerElementPropertyFields();
        }

        private void InitializeCustomControllerElementPropertyFields() {

            this.elementNameField = NewTextField(NewLabeledContent("Name", "The name of the element. This can be used in scripting and shown to players. Must be unique."));
            // This field is linked to customControllerElementList but takes controllerList as its
            // refresh child.
            SetLinkedItem(this.elementNameField, this.customControllerElementList);
            AddRefreshChild(this.elementNameField, this.controllerList);
            
            this.elementRangeField = NewPopupField(
                NewLabeledContent("Range", "What portion of the axis's range contributes to the value?\n\nFull = Both positive and negative sides of the axis.\n\nPositive = Only the positive side of the axis.\n\nNegative = Only the negative side of the axis."),
                Enum.GetNames(typeof(AxisRange)),
                (int[])Enum.GetValues(typeof(AxisRange))
            );
            SetLinkedItem(this.elementRangeField, this.customControllerElementList);

            // The dead zone field takes 0 and positive infinity as its extra arguments, while Min
            // and Max below take -1 and 1.
            this.elementDeadZoneField = NewFloatField(NewLabeledContent("Dead Zone", "When the axis value falls within the zero point +/- this threshold, the returned value will be zero."), 0f, float.PositiveInfinity);
            SetLinkedItem(this.elementDeadZoneField, this.customControllerElementList);

            this.elementCalibrateToggle = NewToggleField(NewLabeledContent("Calibrate", "Scale and clamp values to a min/max range and apply other calibration transformations. Disable this if you want values to pass through unmodified."));
            SetLinkedItem(this.elementCalibrateToggle, this.customControllerElementList);

            // Zero uses NewFloatFieldSimple, which takes no range arguments, unlike the other
            // float fields here.
            this.elementZeroField = NewFloatFieldSimple(NewLabeledContent("Zero", "The zero point of the axis."));
            SetLinkedItem(this.elementZeroField, this.customControllerElementList);

            // Min and Max are both given -1 and 1 as their extra arguments.
            this.elementMinField = NewFloatField(NewLabeledContent("Min", "The lowest possible value of the axis."), -1f, 1f);
            SetLinkedItem(this.elementMinField, this.customControllerElementList);

            this.elementMaxField = NewFloatField(NewLabeledContent("Max", "The highest possible value of the axis."), -1f, 1f);
            SetLinkedItem(this.elementMaxField, this.customControllerElementList);

            this.elementInvertToggle = NewToggleField(NewLabeledContent("Invert", "Inverts the final value of the axis."));
            SetLinkedItem(this.elementInvertToggle, this.customControllerElementList);
        }

        [CustomObfuscation(rename = false)]
        void Update() {
            // Initialization is attempted on each Update only while the editor is not initialized,
            // an owner is set, and no earlier attempt has set initializationFailed; a repaint
            // follows each attempt.
            if(!this.isInitialized && IsNotSameObject(this.owner, null) && !this.initializationFailed) {
                InitializeEditor(this, this.owner, false);
                RepaintWindow(this);
            }
            // A false result from the play-mode handler ends this Update before the timed repaint.
            if(!this.HandleEditorPlayModeChanges()) return;
            // Timed repaint: if the last repaint was at 10.0 s, the next one happens on the first
            // Update at or after 10.5 s. The stored time is the current time, not the old time
            // plus 0.5, so gaps can run a little longer than half a second.
            if(GetRealtimeSinceStartup() >= this.lastRepaintTime + 0.5f) {
                RepaintWindow(this);
                this.lastRepaintTime = GetRealtimeSinceStartup();
            }
        }

        [CustomObfuscation(rename = false)]
        void OnGUI() {
            // Saved so that the last step of OnGUI can restore the enabled state that was in
            // effect before this pass.
            bool guiWasEnabled = IsGuiEnabled();

            // Styles are built on the first OnGUI call that finds stylesCreated false.
            if(!this.stylesCreated) this.CreateStyles();

            // Undo handling runs before either early return below, so it happens on every OnGUI
            // call.
            this.HandleLegacyUndo();

            if(this.editorIsPlaying) {
                AddSpace(10f);
                DrawTitle("The editor is disabled in Play mode.");
                return;
            }

            // Without a completed initialization and an owner, only a prompt is drawn.
            if(!this.isInitialized || IsSameObject(this.owner, null)) {
                AddSpace(10f);
                DrawLabel("Please select an input manager game object or prefab to begin.", new GUILayoutOption[0]);
                return;
            }

            // While a popup is open, the main content is drawn disabled; it is re-enabled before
            // the popup is drawn so the popup still accepts input.
            if(this.isPopupWindowOpen) SetGuiEnabled(false);

            DrawSeparatorLine();
            DrawFooter();

            EventType eventType = GetEventType(GetCurrentEvent());
            // Key presses and mouse moves trigger an immediate repaint rather than waiting for the
            // half-second timer in Update.
            if(eventType == EventType.KeyDown || eventType == EventType.MouseMove) RepaintWindow(this);

            bool changed = false;

            this.mainScrollPosition = ScrollViewPosition(this.mainScrollPosition, this.scrollViewStyle, new GUILayoutOption[0]);
            BeginVerticalGroup();
            BeginHorizontalGroup(new GUILayoutOption[0]);
            DrawLabel(ConcatStrings("Current Manager: ", GetObjectName(this.owner)), new GUILayoutOption[0]);
            DrawStyledLabel(ConcatStrings("Rewired version: ", GetProgramVersion()), this.centeredStyle, new GUILayoutOption[0]);
            EndHorizontalGroup();

            UnityEngine.Object prefabParent = GetPrefabParent(this.owner);
            // The owner counts as a prefab instance when it has a prefab parent and that parent is
            // a different object from the owner itself.
            bool isOwnerPrefabInstance = IsNotSameObject(prefabParent, null) && IsNotSameObject(prefabParent, this.owner);

            if(isOwnerPrefabInstance) {
                GUIStyle messageStyle = CopyStyle(this.warningStyle);
                // Padding and margin come from the skin's label style so the warning lines up with
                // the surrounding labels.
                SetPadding(messageStyle, GetPadding(GetLabelStyle(GetGuiSkin())));
                SetMargin(messageStyle, GetMargin(GetLabelStyle(GetGuiSkin())));
                DrawStyledLabel("You are editing a prefab instance. See the warning in the Inspector.", messageStyle, new GUILayoutOption[0]);
            }

            AddSpace(10f);
            // Recorded before the menu buttons are drawn, because MenuButton can change
            // selectedPageIndex.
            int previousPageIndex = this.selectedPageIndex;
            ExpandWidthOption(false);
            MinWidthOption(ActionColumnWidth);
            ExpandWidthOption(false);
            MinWidthOption(180f);
            GetDefaultRect();

            // First of four button columns: the first two use ActionColumnWidth and the last two
            // are 180 wide. Each column has buttons 5 apart and ends with ResetLayoutState.
            GetRectWithOptions(new GUILayoutOption[] { WidthOption(ActionColumnWidth) });
            this.MenuButton(settingsPage);
            AddSpace(5f);
            this.MenuButton(playersPage);
            AddSpace(5f);
            this.MenuButton(actionsPage);
            AddSpace(5f);
            this.MenuButton(inputBehaviorsPage);
            ResetLayoutState();
            AddSpace(10f);

            GetRectWithOptions(new GUILayoutOption[] { WidthOption(ActionColumnWidth) });
            this.MenuButton(toolsPage);
            AddSpace(5f);
            this.MenuButton(mapCategoriesPage);
            AddSpace(5f);
            this.MenuButton(actionCategoriesPage);
            AddSpace(5f);
            this.MenuButton(customControllersPage);
            ResetLayoutState();
            AddSpace(10f);

            GetRectWithOptions(new GUILayoutOption[] { WidthOption(180f) });
            this.MenuButton(joystickLayoutsPage);
            AddSpace(5f);
            this.MenuButton(keyboardLayoutsPage);
            AddSpace(5f);
            this.MenuButton(mouseLayoutsPage);
            AddSpace(5f);
            this.MenuButton(customControllerLayoutsPage);
            ResetLayoutState();
            AddSpace(10f);

            GetRectWithOptions(new GUILayoutOption[] { WidthOption(180f) });
            this.MenuButton(joystickMapsPage);
            AddSpace(5f);
            this.MenuButton(keyboardMapsPage);
            AddSpace(5f);
            this.MenuButton(mouseMapsPage);
            AddSpace(5f);
            this.MenuButton(customControllerMapsPage);
            ResetLayoutState();
            ResetLayoutCache();

            string pageName;
            // An out-of-range page index gives an empty page name, which matches none of the page
            // names below, so no page is drawn.
            if(this.selectedPageIndex < 0 || this.selectedPageIndex >= this.pageNames.Length) {
                pageName = string.Empty;
            } else {
                pageName = this.pageNames[this.selectedPageIndex];
            }

            // changed is true only on the pass in which the page switched, and PageChanged runs
            // before the new page's edit method sees it.
            if(previousPageIndex != this.selectedPageIndex) {
                changed = true;
                this.PageChanged();
            }

            ResetLayoutState();
            AddSpace(ButtonRowHeight);

            // Each page name is checked in turn, and the first match receives the changed flag.
            if(AreStringsEqual(pageName, settingsPage)) {
                this.EditSettings(changed);
            } else if(AreStringsEqual(pageName, toolsPage)) {
                this.EditTools(changed);
            } else if(AreStringsEqual(pageName, playersPage)) {
                this.EditPlayers(changed);
            } else if(AreStringsEqual(pageName, actionCategoriesPage)) {
                this.EditActionCategories(changed);
            } else if(AreStringsEqual(pageName, actionsPage)) {
                this.EditActions(changed);
            } else if(AreStringsEqual(pageName, inputBehaviorsPage)) {
                this.EditInputBehaviors(changed);
            } else if(AreStringsEqual(pageName, mapCategoriesPage)) {
                this.EditMapCategories(changed);
            } else if(AreStringsEqual(pageName, joystickLayoutsPage)) {
                this.EditJoystickLayouts(changed);
            } else if(AreStringsEqual(pageName, keyboardLayoutsPage)) {
                this.EditKeyboardLayouts(changed);
            } else if(AreStringsEqual(pageName, mouseLayoutsPage)) {
                this.EditMouseLayouts(changed);
            } else if(AreStringsEqual(pageName, customControllerLayoutsPage)) {
                this.EditCustomControllerLayouts(changed);
            } else if(AreStringsEqual(pageName, joystickMapsPage)) {
                this.EditJoystickMaps(changed);
            } else if(AreStringsEqual(pageName, keyboardMapsPage)) {
                this.EditKeyboardMaps(changed);
            } else if(AreStringsEqual(pageName, mouseMapsPage)) {
                this.EditMouseMaps(changed);
            } else if(AreStringsEqual(pageName, customControllerMapsPage)) {
                this.EditCustomControllerMaps(changed);
            } else if(AreStringsEqual(pageName, customControllersPage)) {
                this.EditCustomControllers(changed);
            }
            
            // Both buffers are flushed after the page is drawn and before the popup.
            FlushLayoutBuffer();
            FlushEditorBuffer();

            if(this.isPopupWindowOpen) SetGuiEnabled(true);

            // The popup is drawn last, after the GUI has been re-enabled, so it sits over the page
            // content.
            BeginWindowBlock(this);
            this.ShowPopupWindow(this.CurrentPopupWindow);
            EndWindowBlock(this);

            // Restores the enabled state saved at the start if anything in this pass left it
            // different.
            if(IsGuiEnabled() != guiWasEnabled) SetGuiEnabled(guiWasEnabled);
        }

        /// <summary>
        /// Draws one page as a toggle button shown pressed when it is the current page, and selects
        /// that page when it is clicked.
        /// </summary>
        private void MenuButton(string page, params GUILayoutOption[] options) {
            // With an out-of-range index no button is drawn at all, so the menu cannot be used to
            // select a page.
            if(this.selectedPageIndex < 0) return;
            if(this.selectedPageIndex >= this.pageNames.Length) return;
            string currentPage = this.pageNames[this.selectedPageIndex];
            bool isCurrentPage = AreStringsEqual(currentPage, page);
            bool pressed = DrawToggleButton(isCurrentPage, page, CastToStyle("Button"), options);
            // Only a press on a page that is not current changes the index; clicking the current
            // page, which would release its toggle, is ignored, so the menu always keeps one page
            // selected.
            if(isCurrentPage != pressed && pressed) this.selectedPageIndex = IndexOfName(this.pageNames, page);
        }

        // Helper methods

        private void ShowSupportedJoysticks() {
            // Missing user data is reported before the joystick data files are checked.
            if(this.userData == null) {
                DrawLabel("Data not found!", new GUILayoutOption[0]);
                return;
            }

            if(IsSameObject(this.controllerDataFiles, null)) {
                DrawLabel("Joystick data not found!", new GUILayoutOption[0]);
                return;
            }

            DrawLabel("Supported Joysticks:", new GUILayoutOption[0]);

            string[] supportedJoysticks = GetJoystickNames(this.controllerDataFiles);
            // A null name list leaves only the header; an empty list does the same, since the loop
            // draws nothing.
            if(supportedJoysticks == null) return;
            for(int i = 0; i < supportedJoysticks.Length; i++) {
                DrawLabel(supportedJoysticks[i], new GUILayoutOption[0]);
            }
        }

        // Pages

        private void EditSettings(bool changed) {
            // Draws two boxes 370 wide, one after the other: general settings first, then joystick
            // auto-assign settings.
            DrawLabel("Settings:", new GUILayoutOption[0]);
            GetDefaultRect();
            GetStyleRect(this.boxStyle, new GUILayoutOption[] { WidthOption(370f) });
            // The contents are drawn with EditorPanelWidth, not the box's 370 width.
            this.DrawSettingsProperties(EditorPanelWidth);
            ResetLayoutState();
            GetStyleRect(this.boxStyle, new GUILayoutOption[] { WidthOption(370f) });
            this.DrawJoystickAutoAssignSettings(EditorPanelWidth);
            ResetLayoutState();
            // The layout cache is reset once, after both boxes are drawn.
            ResetLayoutCache();
        }
    }
}
