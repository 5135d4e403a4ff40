// Replacement of the input system's core runtime (not the real library): the input manager's user data.
using System;
using System.Collections.Generic;
using UnityEngine;
using Rewired.Data.Mapping;
using Rewired.Utils;
using Rewired.Utils.Interfaces;

namespace Rewired.Data {

    /// <summary>
    /// The input manager's data. The editor window changes it through these members and edits the
    /// entries' fields through serialized paths into the lists below ("_userData.actions.Array.data[3]._name").
    /// Index 0 of the players, action categories, input behaviors, map categories and the four layout
    /// lists is the built-in entry (the system player, "Default"): it is never deleted or moved and
    /// nothing is inserted before it. Ids are unique within a list (within all four map lists for maps)
    /// and never reused; an added or duplicated entry gets a name no other entry of its list has.
    /// Reorder members move an entry one place up or down (down) and only tell whether they can
    /// unless apply is set.
    /// </summary>
    [Serializable]
    public class UserData {

        /// <summary>The system player's id at runtime; player i (i &gt; 0) has runtime id i - 1.</summary>
        private const int systemPlayerRuntimeId = 9999999;

        [SerializeField] private ConfigVars configVars = new ConfigVars();
        [SerializeField] private List<Player_Editor> players = new List<Player_Editor>();
        [SerializeField] private List<InputAction> actions = new List<InputAction>();
        [SerializeField] private List<InputCategory> actionCategories = new List<InputCategory>();
        [SerializeField] private List<InputBehavior> inputBehaviors = new List<InputBehavior>();
        [SerializeField] private List<InputMapCategory> mapCategories = new List<InputMapCategory>();
        [SerializeField] private List<InputLayout> joystickLayouts = new List<InputLayout>();
        [SerializeField] private List<InputLayout> keyboardLayouts = new List<InputLayout>();
        [SerializeField] private List<InputLayout> mouseLayouts = new List<InputLayout>();
        [SerializeField] private List<InputLayout> customControllerLayouts = new List<InputLayout>();
        [SerializeField] private List<ControllerMap_Editor> joystickMaps = new List<ControllerMap_Editor>();
        [SerializeField] private List<ControllerMap_Editor> keyboardMaps = new List<ControllerMap_Editor>();
        [SerializeField] private List<ControllerMap_Editor> mouseMaps = new List<ControllerMap_Editor>();
        [SerializeField] private List<ControllerMap_Editor> customControllerMaps = new List<ControllerMap_Editor>();
        [SerializeField] private List<CustomController_Editor> customControllers = new List<CustomController_Editor>();
        [SerializeField] private int playerIdCounter, actionIdCounter, actionCategoryIdCounter, inputBehaviorIdCounter, mapCategoryIdCounter,
            joystickLayoutIdCounter, keyboardLayoutIdCounter, mouseLayoutIdCounter, customControllerLayoutIdCounter, mapIdCounter, customControllerIdCounter;

        /// <summary>The built-in entries: the system player and a "Default" action category, input behavior, map category and layout of each kind.</summary>
        public UserData() {
            Insert(players, 0, ref playerIdCounter, Player_Editor.CreateSystemPlayer(), "System");
            Insert(actionCategories, 0, ref actionCategoryIdCounter, new InputCategory(), "Default").SetDescriptiveName("Default");
            Insert(inputBehaviors, 0, ref inputBehaviorIdCounter, new InputBehavior(), "Default");
            Insert(mapCategories, 0, ref mapCategoryIdCounter, new InputMapCategory(), "Default").SetDescriptiveName("Default");
            foreach(ControllerType type in new[] { ControllerType.Joystick, ControllerType.Keyboard, ControllerType.Mouse, ControllerType.Custom }) {
                Insert(Layouts(type), 0, ref LayoutIdCounter(type), new InputLayout(), "Default").SetDescriptiveName("Default");
            }
        }

        public ConfigVars ConfigVars { get { return configVars; } }

        #region Players

        public int playerCount { get { return players.Count; } }

        public string[] GetPlayerNames() { return Names(players); }

        public int[] GetPlayerIds() { return Ids(players); }

        /// <summary>The ids the players have at runtime, parallel to GetPlayerNames: 9999999 for the system player, i - 1 for player i.</summary>
        public int[] GetPlayerRuntimeIds() {
            var ids = new int[players.Count];
            for(int i = 0; i < ids.Length; i++) ids[i] = i == 0 ? systemPlayerRuntimeId : i - 1;
            return ids;
        }

        public Player_Editor GetPlayer(int index) { return At(players, index); }

        public bool ReorderPlayer(int index, bool down, bool apply) { return Reorder(players, index, down, apply, 1); }

        /// <summary>Appends "Player&lt;runtime id&gt;".</summary>
        public void AddPlayer() { InsertPlayer(players.Count); }

        public void InsertPlayer(int index) {
            index = Clamp(index, 1, players.Count);
            Insert(players, index, ref playerIdCounter, new Player_Editor(), "Player" + (index - 1));
        }

        public void DuplicatePlayer(int index) { Duplicate(players, index, ref playerIdCounter); }

        public void DeletePlayer(int index) { RemoveAt(players, index, 1); }

        #endregion

        #region Action categories

        public string[] GetActionCategoryNames() { return Names(actionCategories); }

        public int[] GetActionCategoryIds() { return Ids(actionCategories); }

        public InputCategory GetActionCategory(int index) { return At(actionCategories, index); }

        public InputCategory GetActionCategoryById(int categoryId) { return At(actionCategories, IndexOfId(actionCategories, categoryId)); }

        public int IndexOfActionCategory(int categoryId) { return IndexOfId(actionCategories, categoryId); }

        /// <summary>The number of actions in the category with that id.</summary>
        public int GetActionCategoryCount(int categoryId) { return actions.FindAll(a => a.categoryId == categoryId).Count; }

        public bool ReorderActionCategory(int index, bool down, bool apply) { return Reorder(actionCategories, index, down, apply, 1); }

        public void AddActionCategory() { InsertActionCategory(actionCategories.Count); }

        public void InsertActionCategory(int index) {
            Insert(actionCategories, Clamp(index, 1, actionCategories.Count), ref actionCategoryIdCounter, new InputCategory(), "Category{0}");
        }

        /// <summary>Inserts a copy of the category after it; with copyActions, copies of its actions (new ids) are appended to the new category.</summary>
        public void DuplicateActionCategory(int index, bool copyActions) {
            InputCategory source = At(actionCategories, index);
            InputCategory copy = Duplicate(actionCategories, index, ref actionCategoryIdCounter);
            if(copy == null || !copyActions) return;
            foreach(InputAction action in actions.FindAll(a => a.categoryId == source.id)) {
                var actionCopy = (InputAction)((IListEntry)action).Copy();
                actionCopy.categoryId = copy.id;
                Insert(actions, actions.Count, ref actionIdCounter, actionCopy, action.name);
            }
        }

        /// <summary>Deletes the category and its actions; element maps bound to those actions are left bound to no action.</summary>
        public void DeleteActionCategory(int index) {
            InputCategory category = RemoveAt(actionCategories, index, 1);
            if(category == null) return;
            List<InputAction> removed = actions.FindAll(a => a.categoryId == category.id);
            actions.RemoveAll(a => a.categoryId == category.id);
            UnbindActions(removed.ConvertAll(a => a.id));
        }

        #endregion

        #region Actions

        /// <summary>All actions' names, in list order (the action with id x is at IndexOfAction(x)).</summary>
        public string[] GetActionNames() { return Names(actions); }

        public InputAction GetActionById(int actionId) { return At(actions, IndexOfId(actions, actionId)); }

        /// <summary>The index in the actions list of the action with that id, or -1.</summary>
        public int IndexOfAction(int actionId) { return IndexOfId(actions, actionId); }

        /// <summary>The names of the category's actions, in list order (parallel to GetSortedActionIdsInCategory).</summary>
        public string[] GetSortedActionNamesInCategory(int categoryId) { return Names(actions.FindAll(a => a.categoryId == categoryId)); }

        public int[] GetSortedActionIdsInCategory(int categoryId) { return Ids(actions.FindAll(a => a.categoryId == categoryId)); }

        /// <summary>Swaps the action (by id, in that category) with the previous or next action of its category.</summary>
        public bool ReorderAction(int categoryId, int actionId, bool down, bool apply) {
            int index = IndexOfActionIn(categoryId, actionId);
            if(index < 0) return false;
            int step = down ? 1 : -1;
            int target = index + step;
            while(target >= 0 && target < actions.Count && actions[target].categoryId != categoryId) target += step;
            if(target < 0 || target >= actions.Count) return false;
            if(apply) {
                InputAction item = actions[index];
                actions[index] = actions[target];
                actions[target] = item;
            }
            return true;
        }

        /// <summary>Appends a new action to the category with that id (none when there is no such category).</summary>
        public void AddAction(int categoryId) { InsertActionAt(categoryId, actions.Count); }

        /// <summary>Inserts a new action into the category, before the action with that id (or at the end).</summary>
        public void InsertAction(int categoryId, int actionId) {
            int index = IndexOfActionIn(categoryId, actionId);
            InsertActionAt(categoryId, index < 0 ? actions.Count : index);
        }

        /// <summary>Inserts a copy of the action (by id, in that category) after it; returns the copy's id, or -1.</summary>
        public int DuplicateAction_FromButton(int categoryId, int actionId) {
            InputAction copy = Duplicate(actions, IndexOfActionIn(categoryId, actionId), ref actionIdCounter);
            return copy == null ? -1 : copy.id;
        }

        /// <summary>Deletes the action (by id, in that category); element maps bound to it are left bound to no action.</summary>
        public void DeleteAction(int categoryId, int actionId) {
            InputAction action = RemoveAt(actions, IndexOfActionIn(categoryId, actionId), 0);
            if(action != null) UnbindActions(new List<int> { action.id });
        }

        /// <summary>Moves the action to the category with that id (it keeps its place in the actions list).</summary>
        public void ChangeActionCategory(int actionId, int newCategoryId) {
            InputAction action = GetActionById(actionId);
            if(action != null && IndexOfId(actionCategories, newCategoryId) >= 0) action.categoryId = newCategoryId;
        }

        private int IndexOfActionIn(int categoryId, int actionId) {
            int index = IndexOfId(actions, actionId);
            return index >= 0 && actions[index].categoryId == categoryId ? index : -1;
        }

        private void InsertActionAt(int categoryId, int index) {
            if(IndexOfId(actionCategories, categoryId) < 0) return;
            int behaviorId = inputBehaviors.Count > 0 ? inputBehaviors[0].id : 0;
            Insert(actions, index, ref actionIdCounter, new InputAction(categoryId, behaviorId), "Action{0}");
        }

        /// <summary>Leaves the element maps bound to those actions bound to no action (-1).</summary>
        private void UnbindActions(List<int> actionIds) {
            foreach(List<ControllerMap_Editor> maps in AllMaps()) {
                foreach(ControllerMap_Editor map in maps) {
                    foreach(ActionElementMap elementMap in map.actionElementMaps) {
                        if(actionIds.Contains(elementMap.actionId)) elementMap.actionId = -1;
                    }
                }
            }
        }

        #endregion

        #region Input behaviors

        public string[] GetInputBehaviorNames() { return Names(inputBehaviors); }

        public int[] GetInputBehaviorIds() { return Ids(inputBehaviors); }

        public InputBehavior GetInputBehavior(int index) { return At(inputBehaviors, index); }

        public bool ReorderInputBehavior(int index, bool down, bool apply) { return Reorder(inputBehaviors, index, down, apply, 1); }

        public void AddInputBehavior() { InsertInputBehavior(inputBehaviors.Count); }

        public void InsertInputBehavior(int index) {
            Insert(inputBehaviors, Clamp(index, 1, inputBehaviors.Count), ref inputBehaviorIdCounter, new InputBehavior(), "Behavior{0}");
        }

        public void DuplicateInputBehavior(int index) { Duplicate(inputBehaviors, index, ref inputBehaviorIdCounter); }

        /// <summary>Deletes the behavior; the actions that used it use the default behavior (index 0).</summary>
        public void DeleteInputBehavior(int index) {
            InputBehavior behavior = RemoveAt(inputBehaviors, index, 1);
            if(behavior == null) return;
            foreach(InputAction action in actions) {
                if(action.behaviorId == behavior.id) action.behaviorId = inputBehaviors[0].id;
            }
        }

        #endregion

        #region Map categories

        public string[] GetMapCategoryNames() { return Names(mapCategories); }

        public int[] GetMapCategoryIds() { return Ids(mapCategories); }

        public InputMapCategory GetMapCategory(int index) { return At(mapCategories, index); }

        /// <summary>The number of controller maps (of any controller) in the map category with that id.</summary>
        public int GetMapCategoryMapCount(int categoryId) {
            int count = 0;
            foreach(List<ControllerMap_Editor> maps in AllMaps()) count += maps.FindAll(m => m.categoryId == categoryId).Count;
            return count;
        }

        public bool ReorderMapCategory(int index, bool down, bool apply) { return Reorder(mapCategories, index, down, apply, 1); }

        public void AddMapCategory() { InsertMapCategory(mapCategories.Count); }

        public void InsertMapCategory(int index) {
            Insert(mapCategories, Clamp(index, 1, mapCategories.Count), ref mapCategoryIdCounter, new InputMapCategory(), "Category{0}");
        }

        /// <summary>Inserts a copy of the map category after it; with copyMaps, copies of its controller maps (new ids) go into the new category.</summary>
        public void DuplicateMapCategory(int index, bool copyMaps) {
            InputMapCategory source = At(mapCategories, index);
            InputMapCategory copy = Duplicate(mapCategories, index, ref mapCategoryIdCounter);
            if(copy == null || !copyMaps) return;
            foreach(List<ControllerMap_Editor> maps in AllMaps()) CopyMaps(maps, m => m.categoryId == source.id, m => m.categoryId = copy.id);
        }

        /// <summary>Deletes the map category, its controller maps, the players' default maps in it and the other categories' conflict checks against it.</summary>
        public void DeleteMapCategory(int index) {
            InputMapCategory category = RemoveAt(mapCategories, index, 1);
            if(category == null) return;
            foreach(List<ControllerMap_Editor> maps in AllMaps()) maps.RemoveAll(m => m.categoryId == category.id);
            foreach(ControllerType type in ControllerTypes) RemovePlayerMappings(type, m => m.categoryId == category.id);
            foreach(InputMapCategory other in mapCategories) other.checkConflictsCategoryIds.RemoveAll(id => id == category.id);
        }

        #endregion

        #region Layouts

        public string[] GetJoystickLayoutNames() { return Names(joystickLayouts); }
        public int[] GetJoystickLayoutIds() { return Ids(joystickLayouts); }
        public InputLayout GetJoystickLayout(int index) { return At(joystickLayouts, index); }
        public int GetJoystickLayoutMapCount(int layoutId) { return CountLayoutMaps(ControllerType.Joystick, layoutId); }
        public bool ReorderJoystickLayout(int index, bool down, bool apply) { return Reorder(joystickLayouts, index, down, apply, 1); }
        public void AddJoystickLayout() { InsertLayout(ControllerType.Joystick, joystickLayouts.Count); }
        public void InsertJoystickLayout(int index) { InsertLayout(ControllerType.Joystick, index); }
        public void DuplicateJoystickLayout(int index, bool copyMaps) { DuplicateLayout(ControllerType.Joystick, index, copyMaps); }
        public void DeleteJoystickLayout(int index) { DeleteLayout(ControllerType.Joystick, index); }

        public string[] GetKeyboardLayoutNames() { return Names(keyboardLayouts); }
        public int[] GetKeyboardLayoutIds() { return Ids(keyboardLayouts); }
        public InputLayout GetKeyboardLayout(int index) { return At(keyboardLayouts, index); }
        public int GetKeyboardLayoutMapCount(int layoutId) { return CountLayoutMaps(ControllerType.Keyboard, layoutId); }
        public bool ReorderKeyboardLayout(int index, bool down, bool apply) { return Reorder(keyboardLayouts, index, down, apply, 1); }
        public void AddKeyboardLayout() { InsertLayout(ControllerType.Keyboard, keyboardLayouts.Count); }
        public void InsertKeyboardLayout(int index) { InsertLayout(ControllerType.Keyboard, index); }
        public void DuplicateKeyboardLayout(int index, bool copyMaps) { DuplicateLayout(ControllerType.Keyboard, index, copyMaps); }
        public void DeleteKeyboardLayout(int index) { DeleteLayout(ControllerType.Keyboard, index); }

        public string[] GetMouseLayoutNames() { return Names(mouseLayouts); }
        public int[] GetMouseLayoutIds() { return Ids(mouseLayouts); }
        public InputLayout GetMouseLayout(int index) { return At(mouseLayouts, index); }
        public int GetMouseLayoutMapCount(int layoutId) { return CountLayoutMaps(ControllerType.Mouse, layoutId); }
        public bool ReorderMouseLayout(int index, bool down, bool apply) { return Reorder(mouseLayouts, index, down, apply, 1); }
        public void AddMouseLayout() { InsertLayout(ControllerType.Mouse, mouseLayouts.Count); }
        public void InsertMouseLayout(int index) { InsertLayout(ControllerType.Mouse, index); }
        public void DuplicateMouseLayout(int index, bool copyMaps) { DuplicateLayout(ControllerType.Mouse, index, copyMaps); }
        public void DeleteMouseLayout(int index) { DeleteLayout(ControllerType.Mouse, index); }

        public string[] GetCustomControllerLayoutNames() { return Names(customControllerLayouts); }
        public int[] GetCustomControllerLayoutIds() { return Ids(customControllerLayouts); }
        public InputLayout GetCustomControllerLayout(int index) { return At(customControllerLayouts, index); }
        public int GetCustomControllerLayoutMapCount(int layoutId) { return CountLayoutMaps(ControllerType.Custom, layoutId); }
        public bool ReorderCustomControllerLayout(int index, bool down, bool apply) { return Reorder(customControllerLayouts, index, down, apply, 1); }
        public void AddCustomControllerLayout() { InsertLayout(ControllerType.Custom, customControllerLayouts.Count); }
        public void InsertCustomControllerLayout(int index) { InsertLayout(ControllerType.Custom, index); }
        public void DuplicateCustomControllerLayout(int index, bool copyMaps) { DuplicateLayout(ControllerType.Custom, index, copyMaps); }
        public void DeleteCustomControllerLayout(int index) { DeleteLayout(ControllerType.Custom, index); }

        private List<InputLayout> Layouts(ControllerType type) {
            switch(type) {
                case ControllerType.Joystick: return joystickLayouts;
                case ControllerType.Keyboard: return keyboardLayouts;
                case ControllerType.Mouse: return mouseLayouts;
                default: return customControllerLayouts;
            }
        }

        private ref int LayoutIdCounter(ControllerType type) {
            switch(type) {
                case ControllerType.Joystick: return ref joystickLayoutIdCounter;
                case ControllerType.Keyboard: return ref keyboardLayoutIdCounter;
                case ControllerType.Mouse: return ref mouseLayoutIdCounter;
                default: return ref customControllerLayoutIdCounter;
            }
        }

        /// <summary>The number of that controller type's maps with that layout.</summary>
        private int CountLayoutMaps(ControllerType type, int layoutId) { return Maps(type).FindAll(m => m.layoutId == layoutId).Count; }

        private void InsertLayout(ControllerType type, int index) {
            List<InputLayout> layouts = Layouts(type);
            Insert(layouts, Clamp(index, 1, layouts.Count), ref LayoutIdCounter(type), new InputLayout(), "Layout{0}");
        }

        /// <summary>Inserts a copy of the layout after it; with copyMaps, copies of its maps (new ids) get the new layout.</summary>
        private void DuplicateLayout(ControllerType type, int index, bool copyMaps) {
            List<InputLayout> layouts = Layouts(type);
            InputLayout source = At(layouts, index);
            InputLayout copy = Duplicate(layouts, index, ref LayoutIdCounter(type));
            if(copy != null && copyMaps) CopyMaps(Maps(type), m => m.layoutId == source.id, m => m.layoutId = copy.id);
        }

        /// <summary>Deletes the layout, its maps and the players' default maps with it.</summary>
        private void DeleteLayout(ControllerType type, int index) {
            InputLayout layout = RemoveAt(Layouts(type), index, 1);
            if(layout == null) return;
            Maps(type).RemoveAll(m => m.layoutId == layout.id);
            RemovePlayerMappings(type, m => m.layoutId == layout.id);
        }

        #endregion

        #region Controller maps

        public bool HasJoystickMap(Guid joystickGuid) { return joystickMaps.Exists(m => m.hardwareGuid == joystickGuid); }

        public bool HasJoystickMapInCategory(Guid joystickGuid, int categoryId) {
            return joystickMaps.Exists(m => m.hardwareGuid == joystickGuid && m.categoryId == categoryId);
        }

        /// <summary>The id of the joystick's map in that category and layout, or -1.</summary>
        public int GetJoystickMapId(int categoryId, Guid joystickGuid, int layoutId) { return IdOf(FindMap(ControllerType.Joystick, categoryId, layoutId, joystickGuid, -1)); }

        public ControllerMap_Editor GetJoystickMap(int categoryId, Guid joystickGuid, int layoutId) { return FindMap(ControllerType.Joystick, categoryId, layoutId, joystickGuid, -1); }

        /// <summary>Creates an empty map for the joystick, category and layout; false when one exists or an id (or the guid) is unknown.</summary>
        public bool CreateJoystickMap(int categoryId, Guid joystickGuid, int layoutId) { return CreateMap(ControllerType.Joystick, categoryId, layoutId, joystickGuid, -1); }

        public void DeleteJoystickMap(int mapId) { joystickMaps.RemoveAll(m => m.id == mapId); }

        /// <summary>The joystick map with that id and its index in the joystick maps (-1 and null when absent).</summary>
        public ControllerMap_Editor GetJoystickMapById(int mapId, out int index) { return MapById(joystickMaps, mapId, out index); }

        public bool HasKeyboardMapInCategory(int categoryId) { return keyboardMaps.Exists(m => m.categoryId == categoryId); }

        public int GetKeyboardMapId(int categoryId, int layoutId) { return IdOf(FindMap(ControllerType.Keyboard, categoryId, layoutId, Guid.Empty, -1)); }

        public ControllerMap_Editor GetKeyboardMap(int categoryId, int layoutId) { return FindMap(ControllerType.Keyboard, categoryId, layoutId, Guid.Empty, -1); }

        public bool CreateKeyboardMap(int categoryId, int layoutId) { return CreateMap(ControllerType.Keyboard, categoryId, layoutId, Guid.Empty, -1); }

        public void DeleteKeyboardMap(int mapId) { keyboardMaps.RemoveAll(m => m.id == mapId); }

        public ControllerMap_Editor GetKeyboardMapById(int mapId, out int index) { return MapById(keyboardMaps, mapId, out index); }

        public bool HasMouseMapInCategory(int categoryId) { return mouseMaps.Exists(m => m.categoryId == categoryId); }

        public int GetMouseMapId(int categoryId, int layoutId) { return IdOf(FindMap(ControllerType.Mouse, categoryId, layoutId, Guid.Empty, -1)); }

        public ControllerMap_Editor GetMouseMap(int categoryId, int layoutId) { return FindMap(ControllerType.Mouse, categoryId, layoutId, Guid.Empty, -1); }

        public bool CreateMouseMap(int categoryId, int layoutId) { return CreateMap(ControllerType.Mouse, categoryId, layoutId, Guid.Empty, -1); }

        public void DeleteMouseMap(int mapId) { mouseMaps.RemoveAll(m => m.id == mapId); }

        public ControllerMap_Editor GetMouseMapById(int mapId, out int index) { return MapById(mouseMaps, mapId, out index); }

        public bool HasCustomControllerMap(int customControllerId) { return customControllerMaps.Exists(m => m.customControllerId == customControllerId); }

        public bool HasCustomControllerMapInCategory(int customControllerId, int categoryId) {
            return customControllerMaps.Exists(m => m.customControllerId == customControllerId && m.categoryId == categoryId);
        }

        public int GetCustomControllerMapId(int categoryId, int customControllerId, int layoutId) { return IdOf(FindMap(ControllerType.Custom, categoryId, layoutId, Guid.Empty, customControllerId)); }

        public ControllerMap_Editor GetCustomControllerMap(int categoryId, int customControllerId, int layoutId) { return FindMap(ControllerType.Custom, categoryId, layoutId, Guid.Empty, customControllerId); }

        public bool CreateCustomControllerMap(int categoryId, int customControllerId, int layoutId) { return CreateMap(ControllerType.Custom, categoryId, layoutId, Guid.Empty, customControllerId); }

        public void DeleteCustomControllerMap(int mapId) { customControllerMaps.RemoveAll(m => m.id == mapId); }

        public ControllerMap_Editor GetCustomControllerMapById(int mapId, out int index) { return MapById(customControllerMaps, mapId, out index); }

        private static readonly ControllerType[] ControllerTypes = { ControllerType.Joystick, ControllerType.Keyboard, ControllerType.Mouse, ControllerType.Custom };

        private List<ControllerMap_Editor> Maps(ControllerType type) {
            switch(type) {
                case ControllerType.Joystick: return joystickMaps;
                case ControllerType.Keyboard: return keyboardMaps;
                case ControllerType.Mouse: return mouseMaps;
                default: return customControllerMaps;
            }
        }

        private List<ControllerMap_Editor>[] AllMaps() { return new[] { joystickMaps, keyboardMaps, mouseMaps, customControllerMaps }; }

        private int NextMapId() { return NextId(ref mapIdCounter, joystickMaps, keyboardMaps, mouseMaps, customControllerMaps); }

        private ControllerMap_Editor FindMap(ControllerType type, int categoryId, int layoutId, Guid hardwareGuid, int customControllerId) {
            return Maps(type).Find(m => m.categoryId == categoryId && m.layoutId == layoutId
                && (type != ControllerType.Joystick || m.hardwareGuid == hardwareGuid)
                && (type != ControllerType.Custom || m.customControllerId == customControllerId));
        }

        private bool CreateMap(ControllerType type, int categoryId, int layoutId, Guid hardwareGuid, int customControllerId) {
            if(IndexOfId(mapCategories, categoryId) < 0 || IndexOfId(Layouts(type), layoutId) < 0) return false;
            if(type == ControllerType.Joystick && hardwareGuid == Guid.Empty) return false;
            if(type == ControllerType.Custom && IndexOfId(customControllers, customControllerId) < 0) return false;
            if(FindMap(type, categoryId, layoutId, hardwareGuid, customControllerId) != null) return false;
            var map = new ControllerMap_Editor(type, categoryId, layoutId, hardwareGuid, customControllerId);
            ((IListEntry)map).SetIdentity(NextMapId(), null);
            Maps(type).Add(map);
            return true;
        }

        private static ControllerMap_Editor MapById(List<ControllerMap_Editor> maps, int mapId, out int index) {
            index = IndexOfId(maps, mapId);
            return At(maps, index);
        }

        private static int IdOf(ControllerMap_Editor map) { return map == null ? -1 : map.id; }

        /// <summary>Appends to maps a copy (new id, element maps copied) of each map that matches, changed by retarget.</summary>
        private void CopyMaps(List<ControllerMap_Editor> maps, Predicate<ControllerMap_Editor> match, Action<ControllerMap_Editor> retarget) {
            foreach(ControllerMap_Editor source in maps.FindAll(match)) {
                var copy = (ControllerMap_Editor)((IListEntry)source).Copy();
                ((IListEntry)copy).SetIdentity(NextMapId(), null);
                retarget(copy);
                maps.Add(copy);
            }
        }

        private void RemovePlayerMappings(ControllerType type, Predicate<Player_Editor.Mapping> match) {
            foreach(Player_Editor player in players) player.DefaultMaps(type).RemoveAll(match);
        }

        #endregion

        #region Custom controllers

        public string[] GetCustomControllerNames() { return Names(customControllers); }

        public int[] GetCustomControllerIds() { return Ids(customControllers); }

        public CustomController_Editor GetCustomController(int index) { return At(customControllers, index); }

        /// <summary>The custom controller definition with that id, or null.</summary>
        public CustomController_Editor GetCustomControllerById(int customControllerId) { return At(customControllers, IndexOfId(customControllers, customControllerId)); }

        /// <summary>The number of maps of the custom controller with that id.</summary>
        public int GetCustomControllerMapCount(int customControllerId) { return customControllerMaps.FindAll(m => m.customControllerId == customControllerId).Count; }

        public bool ReorderCustomController(int index, bool down, bool apply) { return Reorder(customControllers, index, down, apply, 0); }

        public void AddCustomController() { InsertCustomController(customControllers.Count); }

        public void InsertCustomController(int index) {
            Insert(customControllers, Clamp(index, 0, customControllers.Count), ref customControllerIdCounter, new CustomController_Editor(), "Controller{0}");
        }

        /// <summary>Inserts a copy of the controller (same elements) after it; with copyMaps, copies of its maps (new ids) belong to the new one.</summary>
        public void DuplicateCustomController(int index, bool copyMaps) {
            CustomController_Editor source = At(customControllers, index);
            CustomController_Editor copy = Duplicate(customControllers, index, ref customControllerIdCounter);
            if(copy != null && copyMaps) CopyMaps(customControllerMaps, m => m.customControllerId == source.id, m => m.customControllerId = copy.id);
        }

        /// <summary>Deletes the controller, its maps and the players' starting controllers of it.</summary>
        public void DeleteCustomController(int index) {
            CustomController_Editor controller = RemoveAt(customControllers, index, 0);
            if(controller == null) return;
            customControllerMaps.RemoveAll(m => m.customControllerId == controller.id);
            foreach(Player_Editor player in players) player.startingCustomControllers.RemoveAll(c => c.sourceId == controller.id);
        }

        #endregion

        #region List operations

        private static string[] Names<T>(List<T> list) where T : IListEntry { return list.ConvertAll(e => e.name).ToArray(); }

        private static int[] Ids<T>(List<T> list) where T : IListEntry { return list.ConvertAll(e => e.id).ToArray(); }

        private static T At<T>(List<T> list, int index) where T : class { return index >= 0 && index < list.Count ? list[index] : null; }

        private static int IndexOfId<T>(List<T> list, int id) where T : IListEntry { return list.FindIndex(e => e.id == id); }

        private static int Clamp(int value, int min, int max) { return Math.Max(min, Math.Min(value, max)); }

        /// <summary>An id no entry of those lists has and none had before (the counter only grows).</summary>
        private static int NextId(ref int counter, params IEnumerable<IListEntry>[] lists) {
            int id = counter;
            foreach(IEnumerable<IListEntry> list in lists) {
                foreach(IListEntry entry in list) if(entry.id >= id) id = entry.id + 1;
            }
            counter = id + 1;
            return id;
        }

        /// <summary>Gives the entry a new id and the name nameFormat (formatted with the id) made unique, and inserts it at index.</summary>
        private static T Insert<T>(List<T> list, int index, ref int counter, T entry, string nameFormat) where T : class, IListEntry {
            int id = NextId(ref counter, list);
            entry.SetIdentity(id, StringTools.VerifyName(string.Format(nameFormat, id), -1, Names(list), false));
            list.Insert(Clamp(index, 0, list.Count), entry);
            return entry;
        }

        /// <summary>Inserts after the entry at index a copy with a new id and a unique name ("Jump 2"); null when index is out of range.</summary>
        private static T Duplicate<T>(List<T> list, int index, ref int counter) where T : class, IListEntry {
            T source = At(list, index);
            if(source == null) return null;
            var copy = (T)source.Copy();
            copy.SetIdentity(NextId(ref counter, list), StringTools.VerifyName(source.name, -1, Names(list), false));
            list.Insert(index + 1, copy);
            return copy;
        }

        private static bool Reorder<T>(List<T> list, int index, bool down, bool apply, int firstMovable) {
            int target = down ? index + 1 : index - 1;
            if(index < firstMovable || target < firstMovable || index >= list.Count || target >= list.Count) return false;
            if(apply) {
                T item = list[index];
                list[index] = list[target];
                list[target] = item;
            }
            return true;
        }

        /// <summary>Removes and returns the entry at index; null (nothing removed) when index is below firstRemovable or out of range.</summary>
        private static T RemoveAt<T>(List<T> list, int index, int firstRemovable) where T : class {
            if(index < firstRemovable || index >= list.Count) return null;
            T entry = list[index];
            list.RemoveAt(index);
            return entry;
        }

        #endregion
    }
}
