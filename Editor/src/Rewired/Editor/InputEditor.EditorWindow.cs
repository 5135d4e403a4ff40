/*
 * Draws the player-settings panel of the input editor window and the per-player lists of starting
 * custom controllers and default maps. DrawPlayerProperties reads the selected player and lays out
 * a left column of player settings and a right column where four page buttons choose which
 * default-map list is shown. Each list is drawn by DrawArrayStack_CustomAdd with a pair of
 * callbacks: an add callback that appends an array element and sets its defaults, and a draw
 * callback that edits one element through serialized properties. Edits are written back through
 * the owner's serialized properties, and ApplyModifiedProperties runs only when a field reports a
 * change.
 */
using UnityEngine;
using UnityEditor;
using System;
using System.Collections.Generic;
using Rewired.Data;

namespace Rewired.Editor {
    using Rewired;

	public partial class InputEditor : EditorWindow {

	#region Methods

        /// <summary>
        /// Stops drawing on a null container, a negative selection or a missing player. Selection
        /// index 0 is the system player, whose name, start options and controller exclusion are
        /// shown but cannot be edited.
        /// </summary>
        private void DrawPlayerProperties(SelectionList<int> container, float col1Width, float col2Width) {

            // Sanity checks
            if(container == null) return;
            if(container.SelectedIndex < 0) return; // invalid selection

            Player_Editor player = GetPlayer(userData, container.SelectedIndex);
            if(player == null) return;

            bool isSystemPlayer = container.SelectedIndex == 0;

            // Builds the serialized-property prefix for the selected player, which later calls
            // extend with a field name; for index 2 the name field becomes PlayersPath followed by
            // ".Array.data[2]._name".
            string spPath = string.Format("{0}.Array.data[{1}].", PlayersPath, container.SelectedIndex);

            GetDefaultRect();
            GetRectWithOptions(new GUILayoutOption[] { WidthOption(col1Width) });
            // Splits the first column 55/45 between labels and fields; a col1Width of 300 gives a
            // 165 label and a 135 field.
            float labelWidth = col1Width * 0.55f;
            float fieldWidth = col1Width - labelWidth;
            BeginWidthSection(labelWidth, fieldWidth);

            // Player Settings

            GUIContent playerIdContent;
            // The shown id is one less than the list index because index 0 holds the system
            // player; index 3 displays id 2.
            if(!isSystemPlayer) playerIdContent = new GUIContent((container.SelectedIndex - 1).ToString());
            else playerIdContent = new GUIContent("SYSTEM");

            EditorUtils.GUITools.DragFieldTools.Label(new GUIContent("Player Id:", "The id of the player. This can be used to get the player via scripting."), playerIdContent);
            GUILayout.Space(15f);

            // GUI.enabled is turned off only around the name field for the system player and
            // restored right after, so the descriptive name below stays editable.
            if(isSystemPlayer) GUI.enabled = false;
            // A true return means the name changed, so the selection list is flagged to refresh.
            if(EditorUtils.GUITools.DrawTextField(owner, player.name, spPath + "_name", playerNameField, true, userData.GetPlayerNames(), container.SelectedIndex)) container.NeedsRefresh = true;
            if(isSystemPlayer) GUI.enabled = true;

            if(EditorUtils.GUITools.DrawTextField(owner, player.descriptiveName, spPath + "_descriptiveName", playerDescriptiveNameField, true, null, -1)) container.NeedsRefresh = true;

            if(isSystemPlayer) GUI.enabled = false;
            // GUI.enabled stays off for the system player through the start-playing and mouse
            // toggles and is restored after them.
            EditorUtils.GUITools.DrawToggle(owner, player.startPlaying, spPath + "_startPlaying", isPlayingOnStart);

            // Enabled is set to true on every draw; the toggle edits a local copy, and the value
            // is written to the serialized property only when DrawToggle reports a change.
            assignMouseOnStart.Enabled = true;
            bool autoAssignMouseOnStart = player.assignMouseOnStart;
            if(assignMouseOnStart.DrawToggle(ref autoAssignMouseOnStart, 0f, null)) {
                EditorUtils.SerializedObjectTools.SetSerializedProperty(owner, spPath + "_assignMouseOnStart", autoAssignMouseOnStart);
            }
            if(isSystemPlayer) GUI.enabled = true;

            // The keyboard toggle uses a disabled group instead of GUI.enabled, with the same
            // effect of locking it for the system player.
            EditorGUI.BeginDisabledGroup(isSystemPlayer);
            assignKeyboardOnStart.Enabled = true;
            bool autoAssignKeyboardOnStart = player.assignKeyboardOnStart;
            if(assignKeyboardOnStart.DrawToggle(ref autoAssignKeyboardOnStart, 0f, null)) {
                EditorUtils.SerializedObjectTools.SetSerializedProperty(owner, spPath + "_assignKeyboardOnStart", autoAssignKeyboardOnStart);
            }
            EditorGUI.EndDisabledGroup();

            // The system player gets a fixed, disabled toggle showing true that is not bound to
            // any property; other players edit excludeFromControllerAutoAssignment.
            if(isSystemPlayer) {
                GUI.enabled = false;
                EditorUtils.GUITools.DragFieldTools.Toggle(excludeFromAutoAssignToggleState.label, true);
                GUI.enabled = true;
            } else {
                EditorUtils.GUITools.DrawToggle(owner, player.excludeFromControllerAutoAssignment, spPath + "_excludeFromControllerAutoAssignment", excludeFromAutoAssignToggleState);
            }

            GUILayout.Space(10f);

            // A null list counts as zero so the header label can still be built.
            int startingCustomControllersCount = player.startingCustomControllers != null ? player.startingCustomControllers.Count : 0;
            // New entries come from AddStartingCustomController and each entry is drawn by
            // DrawStartingCustomControllers.
            EditorUtils.GUITools.DrawArrayStack_CustomAdd(owner, spPath + "_startingCustomControllers", new GUIContent(string.Format("Starting Custom Controllers ({0})", startingCustomControllersCount)), "Custom Controller", DrawStartingCustomControllers, AddStartingCustomController, ref customControllersScrollPos, 160f, 160f, false, true);

            EditorUtils.GUITools.ButtonDrawer.EndWidthSection();
            EditorUtils.GUITools.DragFieldTools.EndVertical();

            EditorUtils.GUITools.DragFieldTools.BeginVertical(new GUILayoutOption[] { GUILayout.Width(col2Width) });
            EditorUtils.GUITools.DragFieldTools.Label("Assign Default Maps:");
            GUILayout.Space(10f);

            EditorUtils.GUITools.DragFieldTools.BeginHorizontal();
            // Each toggle returns its new state; if that differs from whether this page is
            // current, the button was clicked and its page becomes current. Clicking the current
            // page also returns a differing state, so it stays selected. With page 1 current,
            // clicking the mouse button returns true against false and sets page 2.
            mapPageIndex = 
                GUILayout.Toggle(mapPageIndex == 0, joystickMapsPage, "Button") != (mapPageIndex == 0) ?
                0 : mapPageIndex;
            mapPageIndex = 
                GUILayout.Toggle(mapPageIndex == 1, keyboardMapsPage, "Button") != (mapPageIndex == 1) ?
                1 : mapPageIndex;
            // Pages are drawn in two rows of two buttons, each row opened with BeginHorizontal and
            // closed with EndHorizontal.
            EditorUtils.GUITools.DragFieldTools.EndHorizontal();

            EditorUtils.GUITools.DragFieldTools.BeginHorizontal();
            mapPageIndex = 
                GUILayout.Toggle(mapPageIndex == 2, mouseMapsPage, "Button") != (mapPageIndex == 2) ?
                2 : mapPageIndex;
            mapPageIndex =
                GUILayout.Toggle(mapPageIndex == 3, customControllerMapsPage, "Button") != (mapPageIndex == 3) ?
                3 : mapPageIndex;
            EditorUtils.GUITools.DragFieldTools.EndHorizontal();

            GUILayout.Space(10f);

            SerializedObject so = new SerializedObject(owner);
            so.Update();

            // Every page uses the same scroll position field and height, so the scroll offset
            // carries over when the page changes.
            switch(mapPageIndex) {
                case 0:
                    // Joystick Assignments
                    int joystickMapsCount = player.defaultJoystickMaps != null ? player.defaultJoystickMaps.Count : 0;
                    DrawDefaultMaps(
                        arraySPPath: string.Format("{0}_defaultJoystickMaps", spPath),
                        label: new GUIContent(string.Format("Default JoystickMaps ({0})", joystickMapsCount), "The joysticks maps assigned to this player on start. Maps stack, so you can assign as many as you need for complex configurations. The maps will not be loaded until a joystick is assigned to the player. Maps can be disabled if you don't need certain actions on start. You can enable the maps at any time later (useful for changing between different game modes, menu screen controls, etc.)"),
                        itemName: "Joystick Map",
                        entryDrawDelegate: DrawJoystickMapAssignmentCallback,
                        mappings: player.defaultJoystickMaps,
                        scrollViewPos: ref defaultMapsScrollPos,
                        height: 282f
                    );
                    break;
                case 1: 
                    // Keyboard Maps
                    int keyboardMapsCount = player.defaultKeyboardMaps != null ? player.defaultKeyboardMaps.Count : 0;
                    DrawDefaultMaps(
                        arraySPPath: string.Format("{0}_defaultKeyboardMaps", spPath),
                        label: new GUIContent(string.Format("Default Keyboard Maps ({0})", keyboardMapsCount), "The keyboard maps assigned to this player on start. Maps stack, so you can assign as many as you need for complex configurations. Maps can be disabled if you don't need certain actions on start. You can enable the maps at any time later (useful for changing between different game modes, menu screen controls, etc.)"),
                        itemName: "Keyboard Map",
                        entryDrawDelegate: DrawKeyboardMapAssignmentCallback,
                        mappings: player.defaultKeyboardMaps,
                        scrollViewPos: ref defaultMapsScrollPos,
                        height: 282f
                    );
                    break;
                case 2:
                    // Mouse Maps
                    int mouseMapsCount = player.defaultMouseMaps != null ? player.defaultMouseMaps.Count : 0;
                    DrawDefaultMaps(
                        arraySPPath: string.Format("{0}_defaultMouseMaps", spPath),
                        label: new GUIContent(string.Format("Default Mouse Maps ({0})", mouseMapsCount), "The mouse maps assigned to this player on start. Maps stack, so you can assign as many as you need for complex configurations. Maps can be disabled if you don't need certain actions on start. You can enable the maps at any time later (useful for changing between different game modes, menu screen controls, etc.)"),
                        itemName: "Mouse Map",
                        entryDrawDelegate: DrawMouseMapAssignmentCallback,
                        mappings: player.defaultMouseMaps,
                        scrollViewPos: ref defaultMapsScrollPos,
                        height: 282f
                    );
                    break;
                case 3:
                    // Custom Controller Maps
                    int customControllerMapsCount = player.defaultCustomControllerMaps != null ? player.defaultCustomControllerMaps.Count : 0;
                    DrawDefaultMaps(
                        arraySPPath: string.Format("{0}_defaultCustomControllerMaps", spPath),
                        label: new GUIContent(string.Format("Custom Controller Maps ({0})", customControllerMapsCount), "The custom controller maps assigned to this player on start. Maps stack, so you can assign as many as you need for complex configurations. Maps can be disabled if you don't need certain actions on start. You can enable the maps at any time later (useful for changing between different game modes, menu screen controls, etc.)"),
                        itemName: "Custom Controller Map",
                        entryDrawDelegate: DrawCustomControllerMapAssignmentCallback,
                        mappings: player.defaultCustomControllerMaps,
                        scrollViewPos: ref defaultMapsScrollPos,
                        height: 282f
                    );
                    break;
            }

            EditorUtils.GUITools.DragFieldTools.EndVertical();
            EditorUtils.GUITools.DragFieldTools.EndHorizontal();
        }
        /// <summary>
        /// Draws one default-map list with AddStartingMap as its add callback, then checks the same
        /// list for repeated category and layout pairs.
        /// </summary>
        private void DrawDefaultMaps(string arraySPPath, GUIContent label, string itemName, Action<SerializedProperty, int> entryDrawDelegate, List<Player_Editor.Mapping> mappings, ref Vector2 scrollViewPos, float height) {
            EditorUtils.GUITools.DrawArrayStack_CustomAdd(owner, arraySPPath, label, itemName, entryDrawDelegate, AddStartingMap, ref scrollViewPos, height, height, false, true);

            // Warn if same map assigned multiple times
            WarnIfMultipleIdenticalMapsAssigned(mappings, itemName);
        }
		/// <summary>
		/// A new map starts enabled with category 0 and layout 0. When the list already holds a 0/0
		/// entry, the duplicate check reports it until one of them is changed.
		/// </summary>
		private void AddStartingMap(SerializedProperty arraySP) {
			// The delegate gets the array: append the new entry, then set its default values
			arraySP.InsertArrayElementAtIndex(arraySP.arraySize);
			// The element just inserted sits at arraySize - 1, which is read after the insert has
			// grown the array.
			SerializedProperty sp = arraySP.GetArrayElementAtIndex(arraySP.arraySize - 1);
			SerializedProperty enabledProperty = sp.FindPropertyRelative("_enabled");
            enabledProperty.boolValue = true;

			SerializedProperty property = sp.FindPropertyRelative("_categoryId");
			property.intValue = 0;

			property = sp.FindPropertyRelative("_layoutId");
			property.intValue = 0;
			// Writes the new element and its defaults back to the owner object right away.
			arraySP.serializedObject.ApplyModifiedProperties();
		}
		/// <summary>
		/// Each of the four callbacks differs only in the layout names and ids it passes, so the
		/// layout popup lists the layouts for its controller type.
		/// </summary>
		private void DrawJoystickMapAssignmentCallback(SerializedProperty sp, int itemNumber) {
			DrawMapAssignmentInner(sp, GetJoystickLayoutNames(userData), GetJoystickLayoutIds(userData), itemNumber);
		}
		private void DrawKeyboardMapAssignmentCallback(SerializedProperty sp, int itemNumber) {
			DrawMapAssignmentInner(sp, GetKeyboardLayoutNames(userData), GetKeyboardLayoutIds(userData), itemNumber);
		}
		private void DrawMouseMapAssignmentCallback(SerializedProperty sp, int itemNumber) {
			DrawMapAssignmentInner(sp, GetMouseLayoutNames(userData), GetMouseLayoutIds(userData), itemNumber);
		}
		void DrawCustomControllerMapAssignmentCallback(SerializedProperty sp, int itemNumber) {
			DrawMapAssignmentInner(sp, GetCustomControllerLayoutNames(userData), GetCustomControllerLayoutIds(userData), itemNumber);
		}

		// draw a specific item in the list
		private void DrawMapAssignmentInner(SerializedProperty sp, string[] layoutNames, int[] layoutIds, int itemNumber) {

			// Collects whether any of the three fields changed so ApplyModifiedProperties runs
			// once, and only when needed.
			bool applyModifiedPropertiesAtEnd = false;

			string elementString = string.Format("Array.data[{0}].", itemNumber);
			SerializedProperty property = sp.FindPropertyRelative(elementString + "_enabled");
			if(DrawPropertyToggle(property, new GUIContent("Start Enabled:", ""))) applyModifiedPropertiesAtEnd = true;

			property = sp.FindPropertyRelative(elementString + "_categoryId");
			// Category choices come from the map category names and ids, shared by every
			// controller type.
			if(DrawEnumPopupByName(property, new GUIContent("Category:"), GetMapCategoryNames(userData), GetMapCategoryIds(userData))) applyModifiedPropertiesAtEnd = true;

			property = sp.FindPropertyRelative(elementString + "_layoutId");
			if(DrawEnumPopupByName(property, new GUIContent("Layout:"), layoutNames, layoutIds)) applyModifiedPropertiesAtEnd = true;

			if(applyModifiedPropertiesAtEnd) sp.serializedObject.ApplyModifiedProperties();
		}
		/// <summary>
		/// Compares every pair of entries in both orders, which is quadratic in list length; the
		/// enabled flag plays no part. A null, empty or single-entry list never warns.
		/// </summary>
		private void WarnIfMultipleIdenticalMapsAssigned(List<Player_Editor.Mapping> mappings, string itemName) {
			if(mappings == null) return; // invalid list

			bool showWarning = false;

			for(int i = 0; i < mappings.Count; i++) {
				Player_Editor.Mapping map = mappings[i];
				for(int k = 0; k < mappings.Count; k++) {
					if(i == k) continue;
					Player_Editor.Mapping otherMap = mappings[k];
					// Two entries match when both categoryId and layoutId are equal; entries
					// (category 2, layout 0) and (category 2, layout 0) set the warning, while (2,
					// 0) and (2, 1) do not.
					if(map.categoryId != otherMap.categoryId || map.layoutId != otherMap.layoutId) continue;
					showWarning = true;
				}
			}

			// With no matching pair nothing is drawn, so the space and label below appear only for
			// duplicates.
			if(!showWarning) return;

			// Show warning
			GUILayout.Space(10.0f);
			EditorGUILayout.LabelField(string.Format("Warning: You cannot assign the same map multiple times to a {0}!", itemName), errorStyle);
		}
        /// <summary>
        /// The new element is at index cnt, the array size read before the insert.
        /// </summary>
        private void AddStartingCustomController(SerializedProperty arraySP) {
            int cnt = arraySP.arraySize;
            arraySP.InsertArrayElementAtIndex(cnt);

            SerializedProperty spElem = arraySP.GetArrayElementAtIndex(cnt);

            // Default to no source
            SerializedProperty sp = spElem.FindPropertyRelative("_sourceId");
            // A source id of -1 matches the "None" entry that DrawStartingCustomControllers puts
            // at the front of its choices, so a new entry shows as having no controller.
            sp.intValue = -1;

            arraySP.serializedObject.ApplyModifiedProperties();
        }
        private void DrawStartingCustomControllers(SerializedProperty arraySP, int itemNumber) {
            SerializedProperty spElem = arraySP.GetArrayElementAtIndex(itemNumber);
            bool applyModifiedPropertiesAtEnd = false;

            // Names and ids are fetched as parallel arrays whose positions must line up for the
            // popup to map a choice to its id.
            string[] names = GetCustomControllerNames(userData);
            int[] ids = GetCustomControllerIds(userData);

            // Add Empty option
            Rewired.Utils.ArrayTools.Insert(ref names, 0, "None");
            Rewired.Utils.ArrayTools.Insert(ref ids, 0, -1);

            // Source
            SerializedProperty sp = spElem.FindPropertyRelative("_sourceId");
            if(DrawEnumPopupByName(sp, new GUIContent("Controller:"), names, ids)) applyModifiedPropertiesAtEnd = true;

            // Tag
            sp = spElem.FindPropertyRelative("_tag");
            // The tag is a free text field and a change to it sets the same apply flag as the
            // controller popup.
            if(DrawTextFieldBool(sp, new GUIContent("Tag", "Can be used to help find this controller instance."), true, null, -1)) applyModifiedPropertiesAtEnd = true;

            // Applies through the array's serialized object only when the popup or the tag field
            // reports a change.
            if(applyModifiedPropertiesAtEnd) arraySP.serializedObject.ApplyModifiedProperties();
        }
		#endregion
	}
}
