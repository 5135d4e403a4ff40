/*
 * Prepares the editor window to edit the input data of one InputManager_Base. Initialize first
 * loads the owner's controller data files and user data, and stops early if either is missing.
 * Otherwise it rebuilds the page names, key code and platform tables and a GUI skin, creating new
 * list box styles and textures each time. It then uses that skin to build the selection lists and
 * the property fields. Objects from any earlier call are kept in tempObjects and destroyed on the
 * next call.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEditor;
using Rewired.Utils;
namespace Rewired.Editor
{

	public partial class InputEditor : EditorWindow
	{

		// --- Initialization ---
		public void Initialize(InputManager_Base owner, bool clearAllVars)
		{
			// The owner is stored before either check, so it is kept even when initialization
			// fails below.
			this.owner = owner;
			controllerDataFiles = GetDataFiles(owner);
			userData = GetUserData(owner);

			// initializationFailed is set to true on this early exit, and isInitialized stays as it was, so
			// a failed load leaves the window without list boxes or property fields built.
			if (IsSameObject(controllerDataFiles, null)) // check for data file
			{
				LogError("Data files not found!", false);
				initializationFailed = true;
				return;
			}

			// ReferenceEquals compares references only, so any overloaded equality on the user
			// data type plays no part in this check.
			if (ReferenceEquals(userData, null)) // check for user file
			{
				LogError("User data not found!", false);
				initializationFailed = true;
				return;
			}

			SetWantsMouseMove(this, true);
			// Sixteen page names; the order here fixes each page's index in the array.
			pageNames = new string[] { settingsPage, toolsPage, playersPage, actionsPage, inputBehaviorsPage, actionCategoriesPage, joystickLayoutsPage, keyboardLayoutsPage, mouseLayoutsPage, customControllerLayoutsPage, mapCategoriesPage, joystickMapsPage, keyboardMapsPage, mouseMapsPage, customControllerMapsPage, customControllersPage };
			// The key name and key value tables are copied into new arrays on every call.
			keyCodeLabels = ListTools.ToArray<string>(Consts.keyboardKeyNames);
			keyCodeValues = ListTools.ToArray<int>(Consts.keyboardKeyValues);
			// One GUIContent per platform name, so platformContents[i] always matches
			// platformNames[i].
			platformContents = new GUIContent[platformNames.Length];
			for (int i = 0; i < platformNames.Length; i++)
			{
				platformContents[i] = NewContent(platformNames[i]);
			}

			// Register undo event
			RegisterUndoEvent();

			// Skins and textures made by an earlier Initialize are destroyed here before new ones
			// are made, so calling Initialize again does not build up hidden objects; entries
			// already gone are skipped.
			if (tempObjects != null)
			{
				for (int i = 0; i < tempObjects.Count; i++)
				{
					if (!IsSameObject(tempObjects[i], null))
					{
						DestroyNow(tempObjects[i]);
					}
				}
				tempObjects.Clear();
			}
			else
			{
				tempObjects = new List<UnityEngine.Object>();
			}

			// Set up the GUIStyles
			GUISkin guiSkin = ScriptableObject.CreateInstance<GUISkin>();
			// Tracked in tempObjects so that the next Initialize destroys it; HideAndDontSave
			// keeps it out of the hierarchy and out of saved assets.
			tempObjects.Add(guiSkin);
			SetHideFlags(guiSkin, HideFlags.HideAndDontSave);

			// Listbox
			GUIStyle listBoxStyle = NewStyle();
			SetStyleName(listBoxStyle, "listbox");

			// Each of the eight style states gets the same text color, so hovered, active or
			// selected rows keep their text color and differ only by background.
			Color textColor = IsProSkin() ? new Color(0.7f, 0.7f, 0.7f, 1f) : Color.black;

			listBoxStyle.normal.textColor = textColor;
			listBoxStyle.hover.textColor = textColor;

			listBoxStyle.active.textColor = textColor;

			listBoxStyle.focused.textColor = textColor;

			// Selected
			listBoxStyle.onNormal.textColor = textColor;

			listBoxStyle.onHover.textColor = textColor;

			listBoxStyle.onActive.textColor = textColor;
			listBoxStyle.onFocused.textColor = textColor;

			listBoxStyle.margin = new RectOffset(0, 0, 2, 2);
			listBoxStyle.padding = new RectOffset(4, 4, 2, 2);

			// A 1x1 texture whose single pixel, once Apply uploads it, fills the whole background
			// of a hovered row.
			Texture2D hoverBackgroundTex = new Texture2D(1, 1);
			hoverBackgroundTex.hideFlags = HideFlags.HideAndDontSave;
			tempObjects.Add(hoverBackgroundTex);
			hoverBackgroundTex.SetPixel(0, 0, EditorGUIUtility.isProSkin ? new Color(0.35f, 0.35f, 0.35f, 1f) : new Color(0.95f, 0.95f, 0.95f, 1f));
			hoverBackgroundTex.Apply();
			listBoxStyle.hover.background = hoverBackgroundTex;

			Texture2D selectedBackgroundTex = new Texture2D(1, 1);
			selectedBackgroundTex.hideFlags = HideFlags.HideAndDontSave;
			tempObjects.Add(selectedBackgroundTex);
			selectedBackgroundTex.SetPixel(0, 0, EditorGUIUtility.isProSkin ? new Color(0.039215688f, 0.09803922f, 0.21176471f, 1f) : new Color(0.67058825f, 0.6901961f, 0.7882353f, 1f));
			selectedBackgroundTex.Apply();

			// Only onNormal and onFocused get the selected background; onHover and onActive keep
			// just the text color set above.
			listBoxStyle.onNormal.background = selectedBackgroundTex;
			listBoxStyle.onFocused.background = selectedBackgroundTex;

			// The skin holds only the listbox style, and it reaches each selection list through
			// InitializeListBoxes.
			guiSkin.customStyles = new GUIStyle[] { listBoxStyle };

			// These three styles are separate from the skin and are not added to tempObjects.
			buttonStyle = new GUIStyle();
			buttonStyle.padding = new RectOffset(0, 0, 5, 5);
			boxStyle = new GUIStyle();
			boxStyle.padding = new RectOffset(5, 5, 0, 0);
			labelStyle = new GUIStyle();
			labelStyle.padding = new RectOffset(10, 10, 10, 10);

			// Initialize all GUI elements
			InitializeListBoxes(guiSkin);
			InitializePropertyFields();
			EditorUtils.GUITools.ButtonDrawer.Initialize();

			// initializationFailed is cleared only on the success path, the reverse of the two early exits
			// above.
			initializationFailed = false;
			// Set only after every list and field is built, so an exception thrown earlier leaves
			// isInitialized unchanged.
			isInitialized = true;
			// clearAllVars affects only the page index: with it false, a window on page 5 stays on
			// page 5, while the three fields below are reset on every successful call.
			if (clearAllVars)
			{
				selectedPageIndex = 0;
			}
			actionCategoryCollectionSplitView_selectedItemId = -1;
			scrollOffset = 0f;
			isActionCategoryAssignPending = false;
		}

		private void InitializeListBoxes(GUISkin skin)
		{
			// The two bool arguments vary by role: all eight action and key selectors pass false
			// as the first, and six lists (the hardware controller, custom controller and map
			// category lists) pass false as the second.
			playerList = new SelectionList<int>(skin, true, true);
			actionsPageCategoryList = new SelectionList<int>(skin, true, true);
			actionsPageActionList = new SelectionList<int>(skin, true, true);
			actionCategoryList = new SelectionList<int>(skin, true, true);
			inputBehaviorList = new SelectionList<int>(skin, true, true);
			mapCategoryList = new SelectionList<int>(skin, true, true);
			joystickLayoutList = new SelectionList<int>(skin, true, true);
			keyboardLayoutList = new SelectionList<int>(skin, true, true);
			mouseLayoutList = new SelectionList<int>(skin, true, true);
			customControllerLayoutList = new SelectionList<int>(skin, true, true);
			hardwareControllerList = new SelectionList<Guid>(skin, true, false);
			joystickMapCategoryList = new SelectionList<int>(skin, true, false);
			joystickMapLayoutList = new SelectionList<int>(skin, true, true);
			joystickMapElementList = new SelectionList<int>(skin, true, true);
			joystickMapActionList = new SelectionList<int>(skin, false, true);
			joystickActionList = new SelectionList<int>(skin, false, true);
			keyboardMapCategoryList = new SelectionList<int>(skin, true, false);
			keyboardMapLayoutList = new SelectionList<int>(skin, true, true);
			keyboardElementList = new SelectionList<int>(skin, true, true);
			keyCodeSelector = new SelectionList<int>(skin, false, true);
			actionSelector = new SelectionList<int>(skin, false, true);
			mouseMapCategoryList = new SelectionList<int>(skin, true, false);
			mouseMapLayoutList = new SelectionList<int>(skin, true, true);
			mouseMapElementList = new SelectionList<int>(skin, true, true);
			mouseMapActionList = new SelectionList<int>(skin, false, true);
			mouseActionList = new SelectionList<int>(skin, false, true);
			customControllerList = new SelectionList<int>(skin, true, false);
			customControllerMapCategoryList = new SelectionList<int>(skin, true, false);
			customControllerMapLayoutList = new SelectionList<int>(skin, true, true);
			customControllerMapElementList = new SelectionList<int>(skin, true, true);
			customControllerMapActionList = new SelectionList<int>(skin, false, true);
			customControllerActionList = new SelectionList<int>(skin, false, true);
			controllerList = new SelectionList<int>(skin, true, true);
			customControllerElementList = new SelectionList<int>(skin, true, true);

			// Thirteen of the lists are also kept here as EditorControl, so both
			// SelectionList<int> and SelectionList<Guid> convert to that type.
			controllerEditors = new List<EditorControl>();
			controllerEditors.Add(playerList);
			controllerEditors.Add(actionCategoryList);
			controllerEditors.Add(actionsPageCategoryList);
			controllerEditors.Add(inputBehaviorList);
			controllerEditors.Add(mapCategoryList);
			controllerEditors.Add(joystickLayoutList);
			controllerEditors.Add(keyboardLayoutList);
			controllerEditors.Add(mouseLayoutList);
			controllerEditors.Add(customControllerLayoutList);
			controllerEditors.Add(hardwareControllerList);
			controllerEditors.Add(keyboardMapCategoryList);
			controllerEditors.Add(mouseMapCategoryList);
			controllerEditors.Add(controllerList);

			// SetLinkedItem(child, parent) chains the lists so that one selection feeds the next.
			// For joysticks the chain runs hardwareControllerList, joystickMapCategoryList,
			// joystickMapLayoutList, joystickMapElementList, and then both joystick action lists.
			SetLinkedItem(actionsPageActionList, actionsPageCategoryList);
			SetLinkedItem(joystickMapCategoryList, hardwareControllerList);
			SetLinkedItem(joystickMapLayoutList, joystickMapCategoryList);
			SetLinkedItem(joystickMapElementList, joystickMapLayoutList);
			SetLinkedItem(joystickMapActionList, joystickMapElementList);
			SetLinkedItem(joystickActionList, joystickMapElementList);
			SetLinkedItem(keyboardMapLayoutList, keyboardMapCategoryList);
			SetLinkedItem(keyboardElementList, keyboardMapLayoutList);
			SetLinkedItem(keyCodeSelector, keyboardElementList);
			SetLinkedItem(actionSelector, keyboardElementList);
			SetLinkedItem(mouseMapLayoutList, mouseMapCategoryList);
			SetLinkedItem(mouseMapElementList, mouseMapLayoutList);
			SetLinkedItem(mouseMapActionList, mouseMapElementList);
			SetLinkedItem(mouseActionList, mouseMapElementList);
			SetLinkedItem(customControllerMapCategoryList, customControllerList);
			SetLinkedItem(customControllerMapLayoutList, customControllerMapCategoryList);
			SetLinkedItem(customControllerMapElementList, customControllerMapLayoutList);
			SetLinkedItem(customControllerMapActionList, customControllerMapElementList);
			SetLinkedItem(customControllerActionList, customControllerMapElementList);
			// This chain starts at controllerList, apart from the customControllerList chain above
			// it.
			SetLinkedItem(customControllerElementList, controllerList);

			// Refresh children are added only for the action and key selectors at the end of each
			// chain. Each one is bound to the same parent it was linked to above.
			AddRefreshChild(joystickMapActionList, joystickMapElementList);
			AddRefreshChild(joystickActionList, joystickMapElementList);
			AddRefreshChild(keyCodeSelector, keyboardElementList);
			AddRefreshChild(actionSelector, keyboardElementList);
			AddRefreshChild(mouseMapActionList, mouseMapElementList);
			AddRefreshChild(mouseActionList, mouseMapElementList);
			AddRefreshChild(customControllerMapActionList, customControllerMapElementList);
			AddRefreshChild(customControllerActionList, customControllerMapElementList);
		}

		/// <summary>
		/// Sixteen calls, one for each page, all run after the list boxes exist.
		/// </summary>
		private void InitializePropertyFields()
		{
			InitializeSettingsPropertyFields();
			InitializeToolPropertyFields();
			InitializePlayerPropertyFields();
			InitializeActionPropertyFields();
			InitializeActionCategoryPropertyFields();
			InitializeInputBehaviorPropertyFields();
			InitializeMapCategoryPropertyFields();
			InitializeJoystickLayoutPropertyFields();
			InitializeKeyboardLayoutPropertyFields();
			InitializeMouseLayoutPropertyFields();
			InitializeCustomControllerLayoutPropertyFields();
			InitializeJoystickMapPropertyFields();
			InitializeKeyboardMapPropertyFields();
			InitializeMouseMapPropertyFields();
			InitializeCustomControllerMapPropertyFields();
			InitializeCustomControllerPropertyFields();
		}
	}
}
