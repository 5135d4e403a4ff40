/*
 * Draws the list buttons and property fields for the buttons and axes of a custom controller in
 * the input editor window. It also handles undo/redo, play-mode transitions, selection changes and
 * style setup. Each list operation records an undo state on the owner before it changes controller
 * data, then marks the owner dirty so the change is saved. Element properties are edited through
 * serialized property paths built from the selected controller index and element index, so both
 * list selections must match the serialized arrays. Undo arrives through Undo.undoRedoPerformed
 * or, when GetUnityVersion() is below 16, through ValidateCommand events, and both routes end in
 * OnUndoRedo.
 */
#pragma warning disable 0108        // new keyword not required warnings
using System;
using UnityEngine;
using UnityEditor;
using Rewired;
using Rewired.Data;

namespace Rewired.Editor {
    public partial class InputEditor : UnityEditor.EditorWindow {
        
        /// <summary>
        /// Draws the UP, DN, New, Ins, Dup and DEL buttons for one element list.
        /// ReorderControllerElement is called twice for a move: first with its last argument false,
        /// only to decide whether the button is enabled, then with true to perform the move. After
        /// a move the list selection follows the element, so moving index 3 up selects index 2.
        /// </summary>
        private void DrawCustomControllerElementsListBoxButtons(global::SelectionList<int> container, Rewired.Data.CustomController_Editor controller, Rewired.ControllerElementType elementType, float colWidth, string objectName = "item") {
            UnityEngine.GUIContent content;
            // ------------------------------
            // LIST OPERATIONS
            // ------------------------------
            
            bool dirty = false;
            // Reserves a layout rect in the button style, sized to the column width and button row
            // height, before the buttons are drawn.
            GetRectForStyle(this.buttonStyle, new UnityEngine.GUILayoutOption[] {
                        WidthOption(colWidth),
                        HeightOption(ButtonRowHeight)});
            bool hasSelection = false;
            // A selection counts only when the list reports one and its index is non-negative, so
            // an index of -1 disables every button that needs a selection.
            if (container.HasSelection && container.SelectedIndex >= 0) {
                hasSelection = true;
            }
            // Read once and reused by every button below, including the index arithmetic after a
            // move.
            int selectedIndex = container.SelectedIndex;
            {
                // Move Up
                SetGuiEnabled(hasSelection && ReorderControllerElement(controller, elementType, selectedIndex, false, false));
                content = NewLabeledContent("UP", ConcatThree("Move selected ", objectName, " up"));
                if (DrawButtonContent(content, new UnityEngine.GUILayoutOption[0])) {
                    RegisterUndoState(this.owner, ConcatStrings("Reorder ", objectName));
                    ReorderControllerElement(controller, elementType, selectedIndex, false, true);
                    container.SelectIndex((selectedIndex - 1), false);
                    dirty = true;
                }
                
                // Move Down
                SetGuiEnabled(hasSelection && ReorderControllerElement(controller, elementType, selectedIndex, true, false));
                content = NewLabeledContent("DN", ConcatThree("Move selected ", objectName, " down"));
                if (DrawButtonContent(content, new UnityEngine.GUILayoutOption[0])) {
                    RegisterUndoState(this.owner, ConcatStrings("Reorder ", objectName));
                    ReorderControllerElement(controller, elementType, selectedIndex, true, true);
                    container.SelectIndex((selectedIndex + 1), false);
                    dirty = true;
                }
                
                AddSpace(10f);
                
                // Add _Button
                SetGuiEnabled(true);
                content = NewLabeledContent("New", ConcatStrings("Add new ", objectName));
                if (DrawButtonContent(content, new UnityEngine.GUILayoutOption[0])) {
                    RegisterUndoState(this.owner, ConcatStrings("Add ", objectName));
                    AddControllerElement(controller, elementType);
                    dirty = true;
                }
                
                // Insert
                SetGuiEnabled(hasSelection);
                content = NewLabeledContent("Ins", ConcatStrings("Insert new ", objectName));
                if (DrawButtonContent(content, new UnityEngine.GUILayoutOption[0])) {
                    RegisterUndoState(this.owner, ConcatStrings("Insert ", objectName));
                    InsertControllerElement(controller, elementType, selectedIndex);
                    dirty = true;
                }
                
                // Duplicate
                SetGuiEnabled(hasSelection);
                content = NewLabeledContent("Dup", ConcatStrings("Duplicate ", objectName));
                if (DrawButtonContent(content, new UnityEngine.GUILayoutOption[0])) {
                    RegisterUndoState(this.owner, ConcatStrings("Duplicate ", objectName));
                    DuplicateControllerElement(controller, elementType, selectedIndex);
                    dirty = true;
                }
                
                AddSpace(10f);
                
                // Delete
                SetGuiEnabled(hasSelection);
                content = NewLabeledContent("DEL", ConcatStrings("Delete ", objectName));
                if (DrawButtonContent(content, new UnityEngine.GUILayoutOption[0])) {
                    // Deletion needs confirmation first; choosing Cancel leaves the data, the undo
                    // stack and the dirty flag untouched.
                    if (ShowDialog(ConcatStrings("Delete ", objectName), ConcatThree("Are you sure you want to delete this ", objectName, "?"), "Delete", "Cancel")) {
                        RegisterUndoState(this.owner, ConcatStrings("Delete ", objectName));
                        DeleteControllerElement(controller, elementType, selectedIndex);
                        // The list entry is removed along with the controller element, so the list
                        // stays in line with the controller data.
                        container.RemoveSelectedItem();
                        dirty = true;
                    }
                }
                
                // Restores the enabled state so that controls drawn after these buttons are not
                // left disabled by the last SetGuiEnabled call.
                if (!IsGuiEnabled()) {
                    SetGuiEnabled(true);
                }
            }
            ResetLayoutCache();
            // Runs only after a clicked and confirmed change: the owner is marked dirty so the
            // edit is saved, and the container's enabled flag is set.
            if (dirty) {
                SetDirtyObject(this.owner);
                SetEnabledFlag(container, true);
            }
        }
        
        /// <summary>
        /// Draws the property panel for the element selected in customControllerElementList. It
        /// returns without drawing unless the element list and its root controller list both have a
        /// selection and both the controller and the element exist. Page mode 1 shows buttons from
        /// _buttons; any other mode shows axes from _axes.
        /// </summary>
        private void DrawCustomControllerElementProperties() {
            global::SelectionList<int> elementList = this.customControllerElementList;
            if ((elementList == null)) {
                return;
            }
            if ((elementList.SelectedIndex < 0)) {
                return;
            }
            global::SelectionList<int> container = ((global::SelectionList<int>)(GetRootControl(elementList)));
            if ((container == null)) {
                return;
            }
            if ((container.SelectedIndex < 0)) {
                return;
            }
            Rewired.Data.CustomController_Editor controller = GetCustomControllerAt(this.userData, container.SelectedIndex);
            if ((controller == null)) {
                return;
            }
            Rewired.Data.CustomController_Editor.Element elem = null;
            Rewired.ControllerElementType elementType;
            string propertyName_elemArray;
            if ((this.currentPageMode == 1)) {
                propertyName_elemArray = "_buttons";
                elem = controller.GetElement<Rewired.Data.CustomController_Editor.Button>(elementList.SelectedIndex);
                elementType = Rewired.ControllerElementType.Button;
            } else {
                propertyName_elemArray = "_axes";
                elem = controller.GetElement<Rewired.Data.CustomController_Editor.Axis>(elementList.SelectedIndex);
                elementType = Rewired.ControllerElementType.Axis;
            }
            if ((elem == null)) {
                return;
            }
            // Builds serialized property paths. For controller 2 and axis 5, elementPath becomes
            // "{CustomControllersPath}.Array.data[2]._axes.Array.data[5].", and field names such
            // as "name" or "deadZone" are appended to it.
            string controllerPath = FormatTwo("{0}.Array.data[{1}].", CustomControllersPath, container.SelectedIndex);
            string elementPath = FormatThree("{0}{1}.Array.data[{2}].", controllerPath, propertyName_elemArray, elementList.SelectedIndex);
            AddSpace(132f);
            
            DrawLabel(ConcatTwo(elementType, " Properties:"), new UnityEngine.GUILayoutOption[0]);
            AddSpace(5f);
            Rewired.Editor.EditorUtils.GUITools.DragFieldTools.Label(NewLabeledContent("Id:", "The element identifier id of the element. Can be used in scripting."), new UnityEngine.GUIContent(elem.elementIdentifierId.ToString()));
            
            // Element Name
            string[] identifierNames = controller.GetElementIdentifierNames();
            // Position of the selected element's identifier among the controller's identifier
            // names, passed to the text field together with the name list.
            int selectedIdentifierIndex = controller.IndexOfElementIdentifier(elementList.SelectedItem);
            
            // When the name field reports a change, elem.name is also written to the matching
            // _elementIdentifiers entry, found by the element's identifier id. The list is then
            // flagged to refresh so that it shows the name.
            if (Rewired.Editor.EditorUtils.GUITools.DrawTextField(this.owner, elem.name, (elementPath + "name"), this.elementNameField, true, identifierNames, selectedIdentifierIndex)) {
                int identifierIndex = controller.IndexOfElementIdentifier(elem.elementIdentifierId);
                string identifierNamePath = String.Format("{0}_elementIdentifiers.Array.data[{1}]._name", controllerPath, identifierIndex);
                Rewired.Editor.EditorUtils.SerializedObjectTools.SetSerializedProperty(this.owner, identifierNamePath, elem.name);
                elementList.NeedsRefresh = true;
            }
            
            if ((elementType == Rewired.ControllerElementType.Axis)) {
                Rewired.Data.CustomController_Editor.Axis axis = ((Rewired.Data.CustomController_Editor.Axis)(elem));
                
                // Range
                Rewired.Editor.EditorUtils.GUITools.DrawEnumPopup(this.owner, (int)axis.range, (elementPath + "range"), this.elementRangeField);
                Rewired.Editor.EditorUtils.GUITools.DrawToggle(this.owner, axis.doNotCalibrateRange, (elementPath + "doNotCalibrateRange"), this.elementCalibrateToggle, true);
                
                // Zero, min and max are drawn only when range calibration is on; while
                // doNotCalibrateRange is set, their stored values are left as they are.
                if (!axis.doNotCalibrateRange) {
                    // Calibration (zero, min, max)
                    Rewired.Editor.EditorUtils.GUITools.DrawFloatField(this.owner, axis.zero, (elementPath + "zero"), this.elementZeroField);
                    Rewired.Editor.EditorUtils.GUITools.DrawFloatField(this.owner, axis.min, (elementPath + "min"), this.elementMinField);
                    Rewired.Editor.EditorUtils.GUITools.DrawFloatField(this.owner, axis.max, (elementPath + "max"), this.elementMaxField);
                }
                
                Rewired.Editor.EditorUtils.GUITools.DrawFloatField(this.owner, axis.deadZone, (elementPath + "deadZone"), this.elementDeadZoneField);
                Rewired.Editor.EditorUtils.GUITools.DrawToggle(this.owner, axis.invert, (elementPath + "invert"), this.elementInvertToggle);
            }
        }
        
        /// <summary>
        /// Subscribes OnUndoRedo to Undo.undoRedoPerformed only when GetUnityVersion() is 16 or
        /// above; lower values rely on HandleLegacyUndo instead.
        /// </summary>
        private void RegisterUndoEvent() {
            if ((int)GetUnityVersion() >= 16) {
                RegisterUndoEvent_43Plus();
            }
        }
        
        private void RegisterUndoEvent_43Plus() {
            // Combines the handler with the existing delegate instead of replacing it, so other
            // undo listeners stay subscribed.
            UnityEditor.Undo.undoRedoPerformed = ((UnityEditor.Undo.UndoRedoCallback)(CombineDelegates(UnityEditor.Undo.undoRedoPerformed, new UnityEditor.Undo.UndoRedoCallback(this.OnUndoRedo))));
        }
        
        /// <summary>
        /// Path for versions below 16: a ValidateCommand event named UndoRedoPerformed is treated
        /// as an undo or redo and routed to OnUndoRedo.
        /// </summary>
        private void HandleLegacyUndo() {
            if ((int)GetUnityVersion() < 16) {
                if (GetEventType(GetCurrentEvent()) == UnityEngine.EventType.ValidateCommand) {
                    if (AreStringsEqual(EventCommandName(GetCurrentEvent()), "UndoRedoPerformed")) {
                        this.OnUndoRedo();
                    }
                }
            }
        }
        
        /// <summary>
        /// Closes popups and flags every controller editor to refresh, because the restored data
        /// can differ from what those editors show, then repaints the window.
        /// </summary>
        private void OnUndoRedo() {
            this.ClosePopupWindows();
            foreach (global::EditorControl child in this.controllerEditors) {
                SetChildRefreshEnabled(child, true);
            }
            RepaintWindow(this);
        }
        
        /// <summary>
        /// Clearing both flags lets initialization run again, including after an earlier failure.
        /// </summary>
        private void MarkNotInitialized() {
            this.isInitialized = false;
            this.initializationFailed = false;
        }
        
        /// <summary>
        /// Returns true only when the editor is not playing and no play session has just ended.
        /// While playing it sets the playing flag and returns false. On the first call after play
        /// stops, it resets state and also returns false.
        /// </summary>
        private bool HandleEditorPlayModeChanges() {
            if (IsEditorPlaying()) {
                this.EditorPlayStarted();
                return false;
            }
            // Reached only when play has ended but the flag set by EditorPlayStarted is still
            // true.
            if (this.editorIsPlaying) {
                this.EditorPlayStopped();
                return false;
            }
            return true;
        }
        
        private void EditorPlayStarted() {
            // Force the window to refresh if waiting to initialize
            this.editorIsPlaying = true;
            RepaintWindow(this);
        }
        
        private void EditorPlayStopped() {
            this.editorIsPlaying = false;
            // Restore selection next update.
            this.UpdateUnitySelection();
            // Reinitialize next update
            this.MarkNotInitialized();
        }
        
        [CustomObfuscation(rename = false)]
        private void OnSelectionChange() {
            this.UpdateUnitySelection();
        }
        
        /// <summary>
        /// Scans the selected GameObjects in order and uses the first one that has an
        /// InputManager_Base component. If that component is already the owner nothing happens;
        /// otherwise the editor is initialized for it. Objects without the component are skipped.
        /// </summary>
        private void UpdateUnitySelection() {
            UnityEngine.GameObject[] gameObjects = GetSelectedGameObjects();
            if ((gameObjects == null)) {
                return;
            }
            // Try to select a new object that has an input manager
            for (int i = 0; (i < gameObjects.Length); i = (i + 1)) {
                InputManager_Base inputManager = gameObjects[i].GetComponent<InputManager_Base>();
                if (IsSameObject(inputManager, null)) {
                    continue;
                }
                // don't switch windows if we've already selected this owner somehow
                if (IsSameObject(inputManager, this.owner)) {
                    return;
                }
                InitializeEditor(this, inputManager, true);
                return;
            }
        }
        
        private void PageChanged() {
            // Clears keyboard focus so that a field on the previous page does not keep focus after
            // the page switch.
            SetKeyboardControl(0);
        }
        
        /// <summary>
        /// Every style is a copy of the current skin's label or box style, so changing it leaves
        /// the shared skin untouched. On the light skin the error and warning styles become bold,
        /// and warnings switch from yellow to blue.
        /// </summary>
        private void CreateStyles() {
            this.errorStyle = CopyStyle(GetLabelStyle(GetGuiSkin()));
            SetWordWrap(this.errorStyle, true);
            SetTextColor(GetNormalState(this.errorStyle), UnityEngine.Color.red);
            
            this.warningStyle = CopyStyle(GetLabelStyle(GetGuiSkin()));
            SetTextColor(GetNormalState(this.warningStyle), UnityEngine.Color.yellow);
            SetWordWrap(this.warningStyle, true);
            
            this.MessageStyle = CopyStyle(GetLabelStyle(GetGuiSkin()));
            SetAlignment(this.MessageStyle, UnityEngine.TextAnchor.MiddleCenter);
            
            this.headerStyle = CopyStyle(GetBoxStyle(GetGuiSkin()));
            
            this.centeredStyle = CopyStyle(GetLabelStyle(GetGuiSkin()));
            SetAlignment(this.centeredStyle, UnityEngine.TextAnchor.MiddleRight);
            if (!IsProSkin()) {
                SetFontStyle(this.errorStyle, UnityEngine.FontStyle.Bold);
                SetFontStyle(this.warningStyle, UnityEngine.FontStyle.Bold);
                SetTextColor(GetNormalState(this.warningStyle), UnityEngine.Color.blue);
            }
            
            this.stylesCreated = true;
        }
        
        /// <summary>
        /// Wraps non-empty text in a rich-text color tag with a trailing asterisk, so "Jump"
        /// becomes "&lt;color=white&gt;Jump *&lt;/color&gt;" on the pro skin; null or empty input
        /// is returned unchanged.
        /// </summary>
        private string TagHasMap(string str) {
            if (IsNullOrEmptyText(str)) {
                return str;
            }
            string colorString = IsProSkin() ? "white" : "#1e1eff";
            return JoinStrings(new string[] { "<color=", colorString, ">", str, " *</color>" });
        }
        
        /// <summary>
        /// Creates the delegate on first use and caches it, so later reads return the same instance
        /// without allocating a new one.
        /// </summary>
        private System.Func<string, string> sanitizeClassOrVariableNameDelegate {
            get {
                if ((this.classNameSanitizerCache == null)) {
                    this.classNameSanitizerCache = new System.Func<string, string>(Rewired.Editor.EditorUtils.CodeTools.SanitizeClassOrVariableName);
                }
                return this.classNameSanitizerCache;
            }
        }
        
        /// <summary>
        /// Same lazy caching as the class-name sanitizer, applied to the namespace sanitizer.
        /// </summary>
        private System.Func<string, string> sanitizeNamespaceDelegate {
            get {
                if ((this.namespaceSanitizerCache == null)) {
                    this.namespaceSanitizerCache = new System.Func<string, string>(Rewired.Editor.EditorUtils.CodeTools.SanitizeNamespace);
                }
                return this.namespaceSanitizerCache;
            }
        }
    }
}
