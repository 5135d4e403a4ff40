/*
 * Provides a Unity editor window for editing a hardware joystick template map asset across four
 * pages: settings, element identifiers, joysticks, and the mappings from template elements to each
 * joystick's own elements. Selecting a template map asset calls Initialize, which stores it as
 * owner and rebuilds the page set, styles and popup, destroying temporary objects left by any
 * earlier setup. Each OnGUI pass draws the selected page inside one scroll view and hands out
 * scroll slots from a shared array through a cursor that is reset when the pass ends. Update
 * re-initializes after the non-serialized awake flag is lost, tracks entering and leaving Play
 * mode, and repaints on a half-second timer.
 */
using Rewired.Data.Mapping;
using Rewired.Editor.EditorUtils;
using Rewired.Utils;
using System;
using System.Collections.Generic;
using UnityEditor;
using UnityEngine;

namespace Rewired.Editor {

    [CustomClassObfuscation(renamePubIntMembers = false, renamePrivateMembers = true)]
    public class HardwareJoystickTemplateMapEditor : EditorWindow {

        private const int awakeLagDetectFrames = 500;

        // GUI Layout properties
        private const float listMinHeight = 480.0f;

        // Data
        [SerializeField]
        [CustomObfuscation(rename = false)]
        private static HardwareJoystickMapEditor thisWindow;

        /// <summary>
        /// Serialized, so the edited asset survives a script reload, while awakeWasCalled below is
        /// not serialized and comes back false; that combination makes Update call Initialize again
        /// with this same owner.
        /// </summary>
        [CustomObfuscation(rename = false)]
        [SerializeField]
        private HardwareJoystickTemplateMap owner;

        [NonSerialized]
        private bool awakeWasCalled;

        /// <summary>
        /// Serialized Play-mode flag, set by HandlePlayMode and cleared by HandleEndPlayMode; while
        /// it is true OnGUI shows only the disabled message and draws no pages.
        /// </summary>
        [CustomObfuscation(rename = false)]
        [SerializeField]
        private bool editorIsPlaying;

        /// <summary>
        /// Set to false by Initialize and HandlePlayModeStateChanged; Update re-initializes only
        /// while it is false.
        /// </summary>
        private bool isPlaying;

        /// <summary>
        /// Holds the skin and textures that Initialize creates with HideAndDontSave; being
        /// serialized, the list lets a later Initialize find and destroy the previous set instead
        /// of leaving them behind.
        /// </summary>
        [SerializeField]
        [CustomObfuscation(rename = false)]
        private List<UnityEngine.Object> tempObjects;

        private Vector2 viewPosition;
        /// <summary>
        /// One saved scroll position per list drawn in a pass, indexed through
        /// nextPageScrollViewIndex, which grows the array on demand; the cursor is reset at the end
        /// of every OnGUI.
        /// </summary>
        private Vector2[] scrollViewPositions;
        private int currentPageScrollViewIndex;
        private PageSet pageSet;
        private GUIStyle stringMapPageStyle;
        private GUIStyle errorLabelStyle;
        private GUIStyle mapIndentStyle;
        private GUIStyle mapEditorStyle;
        /// <summary>
        /// Real time of the last timed repaint; Initialize sets it to 0, so the next Update past
        /// half a second of run time repaints at once.
        /// </summary>
        private float lastUpdateTime;
        /// <summary>
        /// Chooses which joystick's mappings the Maps page shows; its SelectedValue is a joystick
        /// id, not an array index.
        /// </summary>
        private ValuePopup joystickPopup;
        /// <summary>
        /// Backing fields for the lazily created delegates returned by the properties after
        /// AddJoystickArrayElement.
        /// </summary>
        private Action<SerializedProperty, int> _DrawJoystickArrayElement_Delegate;
        private Action<SerializedProperty> _AddJoystickArrayElement_Delegate;

        /// <summary>
        /// Gets an unused scroll view position list index.
        /// </summary>
        private int nextPageScrollViewIndex {
            // Returns the current cursor and advances it, appending a slot whenever the cursor
            // reaches the last index, so the returned index is always valid for the ref parameter
            // callers pass. Example: with a fresh array of length 1, the first call returns 0,
            // moves the cursor to 1, and since 1 >= 0 appends a slot, giving length 2.
            get {
                // Get the next value
                int returnValue = currentPageScrollViewIndex;

                // Increment. Do not decrement, because doing so multiple times will result in repeated values.
                currentPageScrollViewIndex++;

                // Expand the size of the list if necessary
                if(currentPageScrollViewIndex >= scrollViewPositions.Length - 1) ArrayTools.Add(ref scrollViewPositions, new Vector2());

                // Return the result
                return returnValue;
            }
        }

        /// <summary>
        /// Initialize the data and GUI Layout values. Fills in paths, GUIStyles.
        /// </summary>
        public void Initialize(HardwareJoystickTemplateMap owner) {
            // Recreating the page set below also puts the selection back on its first page,
            // Settings.
            this.owner = owner;
            wantsMouseMove = true;
            // Starts with a single slot; nextPageScrollViewIndex grows it as lists are drawn.
            scrollViewPositions = new Vector2[1];

            pageSet = new PageSet(new string[] { "Settings", "Element Identifiers", "Joysticks", "Maps" });
            RegisterUndoRedoCallbackIfSupported();

            // Destroy the temporary objects of a previous initialization
            if(tempObjects == null) {
                tempObjects = new List<UnityEngine.Object>();
            } else {
                // Each entry is compared with null first, which for Unity objects also skips ones
                // that are already destroyed.
                for(int i = 0; i < tempObjects.Count; i++) {
                    if(tempObjects[i] != null) DestroyImmediate(tempObjects[i]);
                }
                tempObjects.Clear();
            }

            // Create GUIStyles
            GUISkin guiSkin = ScriptableObject.CreateInstance<GUISkin>();
            // Added to tempObjects so the next Initialize destroys it.
            tempObjects.Add(guiSkin);
            guiSkin.hideFlags = HideFlags.HideAndDontSave;
            var style = new GUIStyle();

            // The listbox style shows grey text normally and on hover, white text when active,
            // focused or in any on state, with small vertical margins and padding.
            style.name = "listbox";
            var color = new Color(0.7f, 0.7f, 0.7f, 1.0f);
            style.normal.textColor = color;
            style.hover.textColor = color;
            style.active.textColor = Color.white;
            style.focused.textColor = Color.white;
            style.onNormal.textColor = Color.white;
            style.onHover.textColor = Color.white;
            style.onActive.textColor = Color.white;
            style.onFocused.textColor = Color.white;
            style.margin = new RectOffset(0, 0, 2, 2);
            style.padding = new RectOffset(4, 4, 2, 2);

            // 1x1 textures serve as solid backgrounds: dark grey for hover, blue for the on and
            // focused-on states; Apply uploads the set pixel before use.
            Texture2D texture = new Texture2D(1, 1);
            texture.hideFlags = HideFlags.HideAndDontSave;
            tempObjects.Add(texture);
            texture.SetPixel(0, 0, new Color(0.3f, 0.3f, 0.3f, 1.0f));
            texture.Apply();
            style.hover.background = texture;
            texture = new Texture2D(1, 1);
            texture.hideFlags = HideFlags.HideAndDontSave;
            tempObjects.Add(texture);
            texture.SetPixel(0, 0, new Color(0.239f, 0.376f, 0.568f, 1.0f));
            texture.Apply();
            style.onNormal.background = texture;
            style.onFocused.background = texture;

            // The skin holds the listbox style as its single custom style.
            guiSkin.customStyles = new GUIStyle[] { style };

            // mapIndentStyle indents each page's contents by 5 px per side, and mapEditorStyle
            // pads the whole scroll view by 10 px.
            stringMapPageStyle = new GUIStyle();
            stringMapPageStyle.padding = new RectOffset(0, 0, 5, 5);
            mapIndentStyle = new GUIStyle();
            mapIndentStyle.padding = new RectOffset(5, 5, 0, 0);
            mapEditorStyle = new GUIStyle();
            mapEditorStyle.padding = new RectOffset(10, 10, 10, 10);

            CreateJoystickPopup();
            GUITools.ButtonDrawer.Initialize();

            // Marks the window ready, so Update stops re-initializing and OnGUI draws pages
            // instead of the prompt.
            isPlaying = false;
            awakeWasCalled = true;

            // Starts the new owner with zeroed scroll positions, the cursor at slot 0 and the
            // repaint timer cleared.
            Array.Clear(scrollViewPositions, 0, scrollViewPositions.Length);
            currentPageScrollViewIndex = 0;
            lastUpdateTime = 0f;
        }

        /// <summary>
        /// Creates the joystick selection popup.
        /// </summary>
        private void CreateJoystickPopup() {
            // Created with no options; DrawMapsPageContents supplies them on every pass.
            joystickPopup = new ValuePopup(new GUIContent("Joystick"), null, null);
        }

        [CustomObfuscation(rename = false)]
        private void Update() {
            // Re-initializes after the awake flag was lost, through a script reload or the end of
            // Play mode, as long as an owner is still set.
            if(!awakeWasCalled && owner != null && !isPlaying) {
                Initialize(owner);
                Repaint();
            }

            // Returns early on every Update while in Play mode and on the first Update after it
            // ends, skipping the timed repaint for those frames.
            if(!CheckHandlePlayMode()) return;

            // Repaints every half second of real time; e.g. after a repaint at 10.2 s the next one
            // comes at the first Update at or after 10.7 s.
            if(Time.realtimeSinceStartup >= lastUpdateTime + 0.5f) {
                Repaint();
                lastUpdateTime = Time.realtimeSinceStartup;
            }
        }

        [CustomObfuscation(rename = false)]
        private void OnGUI() {
            // Runs before any early return, so on older Unity versions the undo command is handled
            // even while only a message is shown.
            ProcessUndoRedoCommand();

            if(editorIsPlaying) {
                GUILayout.Space(10.0f);
                GUITools.DragFieldTools.Label("The editor is disabled in Play mode.");
                return;
            }

            // Without an initialized window or an owner, only a prompt to select a template map is
            // drawn.
            if(!awakeWasCalled || owner == null) {
                GUILayout.Space(10.0f);
                GUILayout.Label("Please select a hardware joystick template map file to begin.");
                return;
            }

            // GUI.skin can only be read inside OnGUI, so the error label style is built here, not in
            // Initialize. It copies the current label style, so the error text matches normal labels
            // except for its red color.
            if(errorLabelStyle == null) {
                errorLabelStyle = new GUIStyle(GUI.skin.label);
                errorLabelStyle.normal.textColor = Color.red;
            }

            GUITools.ButtonDrawer.Update();
            GUITools.EditorStyles2.ResetAnchor();

            EventType eventType = Event.current.type;
            // Repainting on key presses and mouse moves keeps typing and hover feedback current;
            // mouse move events arrive only because Initialize set wantsMouseMove.
            if(eventType == EventType.KeyDown || eventType == EventType.MouseMove) Repaint();

            viewPosition = GUITools.DragFieldTools.BeginScrollView(viewPosition, mapEditorStyle, new GUILayoutOption[0]);
            // A page change clears the saved scroll positions and keyboard focus, so the new page
            // starts at the top with no field focused.
            if(pageSet.DrawSelectionGrid(4)) ClearScrollViewPositions();
            GUILayout.Space(20.0f);

            // Matches on page names, which must equal the names given to PageSet in Initialize;
            // any other name draws nothing.
            switch(pageSet.currentPage) {
                case "Settings": DrawSettingsPage(); break;
                case "Element Identifiers": DrawElementIdentifiersPage(); break;
                case "Joysticks": DrawJoysticksPage(); break;
                case "Maps": DrawMapsPage(); break;
                default: break;
            }

            GUITools.DragFieldTools.EndScrollView();
            GUITools.EditorStyles2.DrawTooltip();
            // Resetting the cursor makes the next pass hand the same slot numbers to the same
            // lists in the same order; without it every pass would take fresh slots and lists
            // would lose their scroll position.
            ResetScrollViewPositionCursor();
        }

        private void DrawSettingsPage() {
            GUILayout.Label(pageSet.currentPage + ":");
            GUITools.DragFieldTools.BeginVertical(mapIndentStyle);
            DrawSettingsPageContents();
            GUITools.DragFieldTools.EndVertical();
        }

        private void DrawSettingsPageContents() {
            string controlName = "";
            // The property names are serialized fields of owner; the empty prefix makes them paths
            // from the asset's root.
            GUITools.DrawTextField(owner, controlName + "controllerName", new GUIContent("Controller Name", "The public name of the controller."), false, null, -1);
            GUITools.DrawTextField(owner, controlName + "description", new GUIContent("Description", "This just for reference."), false, null, -1);
            GUITools.DrawTextField(owner, controlName + "templateGuid", new GUIContent("Guid", "The GUID of this controller type. This is used for type identification. Must be a correct GUID string pattern."), false, null, -1);
        }

        private void DrawElementIdentifiersPage() {
            GUILayout.Label(pageSet.currentPage + ":");
            GUITools.DragFieldTools.BeginVertical(mapIndentStyle);
            DrawElementIdentifiersPageContents();
            GUITools.DragFieldTools.EndVertical();
        }

        private void DrawElementIdentifiersPageContents() {
            string controlName = "";
            // Uses a custom add handler so each new entry gets an id, and takes the next scroll
            // slot, which is slot 0 on this page.
            GUITools.DrawArrayStack_CustomAdd(owner, controlName + "elementIdentifiers", new GUIContent("Element Identifiers"), "Entry", DrawElementIdentifiersPageElement, AddElementIdentifierArrayElement, ref scrollViewPositions[nextPageScrollViewIndex], listMinHeight, 800.0f, true, true);
        }

        private void DrawElementIdentifiersPageElement(SerializedProperty arrayProperty, int index) {
            if(arrayProperty == null) return;
            // Nothing is drawn if the element cannot be found at this index.
            var arrayElement = SerializedObjectTools.GetSerializedPropertyAtArrayIndex(arrayProperty, index);
            if(arrayElement == null) return;
            // The id is shown as a read-only label because the add handler assigns it.
            GUITools.DragFieldTools.Label(new GUIContent("Id"), new GUIContent(arrayElement.FindPropertyRelative("_id").intValue.ToString()));
            GUITools.DrawTextField(arrayElement.FindPropertyRelative("_name"), new GUIContent("Name"), false, null, -1);

            var elementTypeProp = arrayElement.FindPropertyRelative("_elementType");
            GUITools.DrawEnumPopup(elementTypeProp, new GUIContent("Element Type"), typeof(ControllerElementType));
            var enumValue = elementTypeProp.intValue;
            // A stored value outside 0 to 99 keeps its value but gets a red error label under the
            // popup.
            if(!IsTrueControllerElementType(enumValue)) GUILayout.Label("Element type " + (ControllerElementType)enumValue + " is not supported!", errorLabelStyle);
        }

        private void AddElementIdentifierArrayElement(SerializedProperty arrayProperty) {
            SerializedObject so = arrayProperty.serializedObject;
            // Update pulls the asset's current values before the edit; ApplyModifiedProperties
            // then writes the new element and the counter change together.
            so.Update();
            SerializedObjectTools.AddArrayElement(arrayProperty);
            var idCounter = so.FindProperty("elementIdentifierIdCounter");
            SerializedProperty elementIdentifierIdProp = arrayProperty.GetArrayElementAtIndex(arrayProperty.arraySize - 1).FindPropertyRelative("_id");
            // Example: with the counter at 5, the new element gets id 5 and the counter becomes 6;
            // this method only increments, so it never hands out an id twice.
            elementIdentifierIdProp.intValue = idCounter.intValue;
            idCounter.intValue++;
            so.ApplyModifiedProperties();
        }

        private void DrawJoysticksPage() {
            GUILayout.Label(pageSet.currentPage + ":");
            GUITools.DragFieldTools.BeginVertical(mapIndentStyle);
            DrawJoysticksPageContents();
            GUITools.DragFieldTools.EndVertical();
        }

        private void DrawJoysticksPageContents() {
            string controlName = "";
            GUITools.DrawArrayStack_CustomAdd(owner, controlName + "joysticks", new GUIContent("Joysticks"), "Joystick", DrawJoystickArrayElement_Delegate, AddJoystickArrayElement_Delegate, ref scrollViewPositions[nextPageScrollViewIndex], listMinHeight, 800.0f, true, true);
        }

        private void DrawJoystickArrayElement(SerializedProperty arrayProperty, int index) {
            if(arrayProperty == null) return;
            var arrayElement = SerializedObjectTools.GetSerializedPropertyAtArrayIndex(arrayProperty, index);
            if(arrayElement == null) return;
            GUITools.DragFieldTools.Label(new GUIContent("Id"), new GUIContent(arrayElement.FindPropertyRelative("id").intValue.ToString()));
            GUITools.DrawTextField(arrayElement.FindPropertyRelative("name"), new GUIContent("Name"), false, null, -1);
            GUITools.DrawTextField(arrayElement.FindPropertyRelative("joystickGuid"), new GUIContent("Joystick Guid"), false, null, -1);
            GUITools.DrawTextField(arrayElement.FindPropertyRelative("fileGuid"), new GUIContent("File Guid"), false, null, -1);
        }

        private void AddJoystickArrayElement(SerializedProperty arrayProperty) {
            SerializedObject so = arrayProperty.serializedObject;
            so.Update();
            // The old size is the index of the appended element; e.g. size 3 becomes 4 and the new
            // element is data[3], found below through the path "joysticks.Array.data[3].id".
            int originalArraySize = arrayProperty.arraySize;
            arrayProperty.InsertArrayElementAtIndex(arrayProperty.arraySize);
            // Same scheme as element identifiers: the new joystick takes the counter's value as
            // its id, then the counter moves up by one.
            var idCounter = so.FindProperty("joystickIdCounter");
            int newId = idCounter.intValue;
            idCounter.intValue++;
            SerializedProperty joystickIdProp = so.FindProperty(string.Concat("joysticks.Array.data[", originalArraySize, "].id"));
            joystickIdProp.intValue = newId;
            so.ApplyModifiedProperties();
        }

        /// <summary>
        /// Create each delegate on first use and keep it, so every pass passes the same instance
        /// instead of building a new one from the method group.
        /// </summary>
        private Action<SerializedProperty, int> DrawJoystickArrayElement_Delegate { get { return _DrawJoystickArrayElement_Delegate ?? (_DrawJoystickArrayElement_Delegate = DrawJoystickArrayElement); } }
        private Action<SerializedProperty> AddJoystickArrayElement_Delegate { get { return _AddJoystickArrayElement_Delegate ?? (_AddJoystickArrayElement_Delegate = AddJoystickArrayElement); } }

        private void DrawMapsPage() {
            GUILayout.Label(pageSet.currentPage + ":");
            GUITools.DragFieldTools.BeginVertical(mapIndentStyle);
            DrawMapsPageContents();
            GUITools.DragFieldTools.EndVertical();
        }

        private void DrawMapsPageContents() {
            // Options are rebuilt each pass from the owner, so added or renamed joysticks appear
            // in the popup at once.
            string[] joystickNames = owner.GetJoystickNames();
            int[] joystickIds = owner.GetJoystickIds();
            joystickPopup.SetOptions(joystickNames, joystickIds);
            joystickPopup.Draw(joystickPopup.SelectedValue);

            // Maps the selected id to its array index; with no selection, or a joystick that was
            // removed, the index is negative and nothing else is drawn.
            int joystickIndex = ArrayTools.IndexOf(joystickIds, joystickPopup.SelectedValue);
            if(joystickIndex < 0) return;

            // Builds the path prefix, e.g. index 2 gives
            // "joysticks.Array.data[2].elementIdentifierMappings".
            string controlName = "joysticks.Array.data[" + joystickIndex + "].";
            GUITools.DrawArrayStack(owner, controlName + "elementIdentifierMappings", new GUIContent("Mappings"), "Entry", DrawElementIdentifierMappingElement, ref scrollViewPositions[nextPageScrollViewIndex], listMinHeight, 800.0f, true, true);
        }

        private void DrawElementIdentifierMappingElement(SerializedProperty arrayProperty, int index) {
            if(arrayProperty == null) return;
            var arrayElement = SerializedObjectTools.GetSerializedPropertyAtArrayIndex(arrayProperty, index);
            if(arrayElement == null) return;

            // Load the hardware joystick map of the selected joystick
            string fileGuid = owner.GetJoystickFileGuidString(joystickPopup.SelectedValue);
            // An unknown GUID yields an empty path, which leaves joystickMap null; the as-cast
            // also leaves it null if the asset is of another type.
            string path = AssetDatabase.GUIDToAssetPath(fileGuid);
            HardwareJoystickMap joystickMap = null;
            if(!string.IsNullOrEmpty(path)) joystickMap = AssetDatabase.LoadAssetAtPath(path, typeof(HardwareJoystickMap)) as HardwareJoystickMap;

            int templateId;
            // The popup lists the owner's element identifiers and reports the chosen id in
            // templateId.
            GUITools.DrawEnumPopup(arrayElement.FindPropertyRelative("templateId"), new GUIContent("Template Element"), owner.GetElementIdentifierNames(), owner.GetElementIdentifierIds(), out templateId);
            ControllerElementIdentifier templateElement = owner.GetElementIdentifier(templateId);

            bool splitAxis = false;
            // The split toggle appears only for axis template elements; otherwise splitAxis stays
            // false, so a single joystick element field is drawn even if the stored splitAxis is
            // true.
            if(templateElement != null && templateElement.elementType == ControllerElementType.Axis) {
                GUITools.DrawToggle(arrayElement.FindPropertyRelative("splitAxis"), new GUIContent("Split Axis", "Splits the axis into two buttons."), out splitAxis);
            }

            if(joystickMap != null) {
                string[] elementNames;
                int[] elementIds;
                // A loaded map with no mappable elements gets an error label and no element
                // fields.
                if(joystickMap.GetMappableElementIdentifierInfo(out elementNames, out elementIds) == 0) {
                    GUITools.DragFieldTools.Label("No mappable Element Identifiers found!", errorLabelStyle);
                    return;
                }
                // When split, joystickId holds the positive side and joystickId2 the negative
                // side.
                if(splitAxis) {
                    GUITools.DrawEnumPopup(arrayElement.FindPropertyRelative("joystickId"), new GUIContent("(+) Joystick Element"), elementNames, elementIds);
                    GUITools.DrawEnumPopup(arrayElement.FindPropertyRelative("joystickId2"), new GUIContent("(-) Joystick Element"), elementNames, elementIds);
                } else {
                    GUITools.DrawEnumPopup(arrayElement.FindPropertyRelative("joystickId"), new GUIContent("Joystick Element"), elementNames, elementIds);
                }
            } else {
                // Without a loaded map, the joystick element ids are typed in as plain integers.
                if(splitAxis) {
                    GUITools.DrawIntField(arrayElement.FindPropertyRelative("joystickId"), new GUIContent("(+) Joystick Element Id"));
                    GUITools.DrawIntField(arrayElement.FindPropertyRelative("joystickId2"), new GUIContent("(-) Joystick Element Id"));
                } else {
                    GUITools.DrawIntField(arrayElement.FindPropertyRelative("joystickId"), new GUIContent("Joystick Element Id"));
                }
            }
        }

        /// <summary>
        /// Registers the undo/redo callback on Unity versions that support it.
        /// </summary>
        private void RegisterUndoRedoCallbackIfSupported() {
            // On Unity 5.3 and later the undo callback is used; older versions go through
            // ProcessUndoRedoCommand instead, so only one of the two paths is ever active.
            if((int)Rewired.Utils.UnityTools.unityVersion >= (int)Rewired.Utils.UnityTools.UnityVersion.Unity_5_3) {
                RegisterUndoRedoCallback();
            }
        }

        /// <summary>
        /// Handles the undo/redo command on Unity versions without the undo/redo callback.
        /// </summary>
        private void ProcessUndoRedoCommand() {
            if((int)Rewired.Utils.UnityTools.unityVersion < (int)Rewired.Utils.UnityTools.UnityVersion.Unity_5_3) {
                // Older versions report undo and redo as a ValidateCommand event named
                // "UndoRedoPerformed".
                if(Event.current.type == EventType.ValidateCommand) {
                    if(Event.current.commandName == "UndoRedoPerformed") {
                        OnUndoRedoPerformed();
                    }
                }
            }
        }

        /// <summary>
        /// Register the undo/redo callback
        /// </summary>
        private void RegisterUndoRedoCallback() {
            // Initialize runs again for each template selected, so the handler is removed first
            // and stays registered once.
            Undo.undoRedoPerformed -= OnUndoRedoPerformed;
            Undo.undoRedoPerformed += OnUndoRedoPerformed;
        }

        [CustomObfuscation(rename = false)]
        private void OnDestroy() {
            // A closed window no longer hears of undo and redo.
            Undo.undoRedoPerformed -= OnUndoRedoPerformed;
        }

        /// <summary>
        /// Used to refresh the editor window values using the best info available.
        /// </summary>
        private void OnUndoRedoPerformed() {
            // Repaints so the fields show the values restored by undo or redo.
            Repaint();
        }

        /// <summary>
        /// Handles a playmode change event.
        /// </summary>
        private void HandlePlayModeStateChanged() {
            // Clearing the flag makes the next Update run Initialize again with the current owner.
            awakeWasCalled = false;
            isPlaying = false;
        }

        /// <summary>
        /// Checks if the application has been set to play or not.
        /// </summary>
        /// <returns>If <c>true</c>, the editor is not in or leaving Play mode.</returns>
        private bool CheckHandlePlayMode() {
            // Trace: each Update during play calls HandlePlayMode; the first Update after stopping
            // calls HandleEndPlayMode and still returns false; the next Update re-initializes and
            // then gets true here.
            if(UnityEditor.EditorApplication.isPlaying) {
                HandlePlayMode();
                return false;
            } else if(editorIsPlaying) {
                HandleEndPlayMode();
                return false;
            }
            return true;
        }

        /// <summary>
        /// Run on transition to Play mode.
        /// </summary>
        private void HandlePlayMode() {
            editorIsPlaying = true;
            Repaint();
        }

        /// <summary>
        /// Run on transition from Play mode.
        /// </summary>
        private void HandleEndPlayMode() {
            editorIsPlaying = false;
            HandlePlayModeStateChanged();
        }

        public static bool IsTrueControllerElementType(int value) {
            // The range is inclusive: 0 and 99 pass, while -1 and 100 fail.
            return value >= 0 && value <= 99;
        }

        [CustomObfuscation(rename = false)]
        private void OnSelectionChange() {
            // Check if the selection is one of the Hardware Joystick Template Maps. If so, switch to it.
            var selection = Selection.objects;
            if(selection == null) return;
            // The first template map in the selection decides; re-selecting the current owner, or
            // selecting only other objects, leaves the window unchanged.
            for(int i = 0; (i < selection.Length); i++) {
                var obj = selection[i] as HardwareJoystickTemplateMap;
                if(obj == null) continue;
                if(selection[i] != owner) Initialize(obj);
                return;
            }
        }

        /// <summary>
        /// Clears all of the data backing the scroll view positions.
        /// </summary>
        private void ClearScrollViewPositions() {
            // Setting keyboardControl to 0 drops focus, so a text field from the previous page
            // does not stay in edit mode.
            GUIUtility.keyboardControl = 0;
            Array.Clear(scrollViewPositions, 0, scrollViewPositions.Length);
        }

        /// <summary>
        /// Resets the scroll view position index to zero.
        /// </summary>
        private void ResetScrollViewPositionCursor() {
            currentPageScrollViewIndex = 0;
        }

        #region Pages

        /// <summary>
        /// The page set for this window.
        /// </summary>
        private class PageSet {

            /// <summary>
            /// The currently-selected index.
            /// </summary>
            private int _selectedIndex;

            /// <summary>
            /// The names of this set.
            /// </summary>
            private readonly string[] _names;

            /// <summary>
            /// Gets or sets the selected index of this set.
            /// </summary>
            public int selectedIndex {
                get {
                    return _selectedIndex;
                } set {
                    // Clamps to the valid page range; with four names, -1 becomes 0 and 7 becomes
                    // 3.
                    if(value < 0) value = 0;
                    else if(value >= _names.Length) value = _names.Length - 1;
                    _selectedIndex = value;
                }
            }

            /// <summary>
            /// Gets the names of this set.
            /// </summary>
            public string[] names {
                get {
                    return _names;
                }
            }

            /// <summary>
            /// Gets the current page.
            /// </summary>
            public string currentPage {
                get {
                    // Reads the backing field directly, which DrawSelectionGrid also writes.
                    return names[_selectedIndex];
                }
            }

            /// <summary>
            /// Creates a new instance of the Page Set with the specified page names.
            /// </summary>
            /// <param name="names">The page names.</param>
            public PageSet(string[] names) {
                _names = ArrayTools.ShallowCopy(names);
            }

            /// <summary>
            /// Draws the Unity Selection Grid using this data.
            /// </summary>
            /// <param name="buttonsPerRow">The maximum number of buttons per row.</param>
            /// <returns><c>true</c> if the selection changed; <c>false</c> otherwise.</returns>
            public bool DrawSelectionGrid(int buttonsPerRow) {

                int oldIndex = _selectedIndex;
                // Writes the field directly rather than through the clamping setter; comparing
                // with the old index reports whether the user picked another page.
                _selectedIndex = GUILayout.SelectionGrid(_selectedIndex, _names, buttonsPerRow);
                if(oldIndex != _selectedIndex) return true;
                return false;
            }
        }
        #endregion
    }
}
