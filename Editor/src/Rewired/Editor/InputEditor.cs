/*
 * Holds the state of a Unity editor window for Rewired input data. That state is dotted paths into
 * a serialized `_userData` object, fixed layout sizes, platform and page label strings, and one
 * field per list, popup, toggle, slider or text control the window shows. The controls group
 * roughly by page: settings, players, actions, action categories, input behaviors, map categories,
 * layouts, the four kinds of controller maps, and custom controllers. Serialization attributes
 * split the state: `owner`, `editorIsPlaying` and `tempObjects` carry SerializeField and persist
 * with the window across reloads. The data handles, styles and controls are plain private fields
 * that return to their defaults.
 */
using Rewired.Data;
using Rewired.UI;
using Rewired.UI.ControlMapper;
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Timers;
using UnityEditor;
using UnityEngine;
using UnityEngine.UI;

namespace Rewired.Editor
{
    [CustomClassObfuscation(renamePubIntMembers = false, renamePrivateMembers = true)]
    public partial class InputEditor : EditorWindow
    {
        /// <summary>
        /// Each path starts at the `_userData` member and names one of its fields after a dot, the
        /// string form that Unity's SerializedObject.FindProperty resolves. FindProperty returns
        /// null for a path that matches no field rather than throwing.
        /// </summary>
        private const string UserDataPath = "_userData";
        /// <summary>
        /// `ConfigVarsPath` and `EditorSettingsPath` nest one level deeper each, each extending the
        /// path before it, so renaming `configVars` in the data breaks both strings.
        /// </summary>
        private const string ConfigVarsPath = "_userData.configVars";
        private const string EditorSettingsPath = "_userData.configVars.editorSettings";
        private const string PlayersPath = "_userData.players";
        private const string UserDataActionsPath = "_userData.actions";
        private const string ActionCategoriesPropertyPath = "_userData.actionCategories";
        private const string UserDataInputBehaviorsPath = "_userData.inputBehaviors";
        private const string MapCategoriesPropertyPath = "_userData.mapCategories";
        /// <summary>
        /// The layout paths and the map paths below come in four matching sets, for joystick,
        /// keyboard, mouse and custom controller, in the same order as the layout and map page
        /// titles further down.
        /// </summary>
        private const string JoystickLayoutsPath = "_userData.joystickLayouts";
        private const string KeyboardLayoutsPath = "_userData.keyboardLayouts";
        private const string MouseLayoutsPath = "_userData.mouseLayouts";
        private const string CustomControllerLayoutsPath = "_userData.customControllerLayouts";
        private const string joystickMapsPath = "_userData.joystickMaps";
        private const string UserDataKeyboardMapsPath = "_userData.keyboardMaps";
        private const string MouseMapsPropertyPath = "_userData.mouseMaps";
        private const string CustomControllerMapsPath = "_userData.customControllerMaps";
        /// <summary>
        /// Points at the custom controller definitions themselves, kept apart from the custom
        /// controller layouts and maps above.
        /// </summary>
        private const string CustomControllersPath = "_userData.customControllers";

        /// <summary>
        /// Sizes in Unity GUI units. `ElementListHeight` at 371 sits 29 below `PageListBoxHeight`
        /// at 400, and `ButtonRowHeight` at 20 is 2 above `RowHeight` at 18. Editing one of a pair
        /// does not adjust the other.
        /// </summary>
        private const float Margin = 8f;
        private const float PageListBoxHeight = 400f;
        private const float ElementListHeight = 371f;
        private const float ActionColumnWidth = 130f;
        private const float ListBoxHeight = 170f;
        private const float PopupWindowHeight = 150f;
        private const float CategoryListWidth = 200f;
        /// <summary>
        /// `ListColumnWidth` and `PropertyColumnWidth` are separate constants that both hold 250,
        /// so either can change without the other.
        /// </summary>
        private const float ListColumnWidth = 250f;
        private const float EditorPanelWidth = 350f;
        private const float PropertyColumnWidth = 250f;
        private const float ButtonRowHeight = 20f;
        private const float RowHeight = 18f;
        private const float ColumnSpacing = 14f;

        /// <summary>
        /// Plain display text with "All" first. Nothing here ties a label to a Unity
        /// RuntimePlatform value, so names with spaces such as "Win 8 Store" are labels only.
        /// </summary>
        private const string PlatformAll = "All";
        private const string PlatformWindows = "Windows";
        private const string PlatformWin8Store = "Win 8 Store";
        private const string PlatformWindowsUWP = "Windows UWP";
        private const string PlatformOSX = "OSX";
        private const string PlatformLinux = "Linux";
        private const string PlatformIOS = "iOS";
        private const string PlatformTvOS = "tvOS";
        private const string PlatformAndroid = "Android";
        private const string PlatformXbox360 = "Xbox 360";
        private const string PlatformXboxOne = "Xbox One";
        private const string PlatformPS3 = "PS3";
        private const string PlatformPS4 = "PS4";
        private const string PlatformPSVita = "PS Vita";
        private const string PlatformWii = "Wii";
        private const string PlatformWiiU = "WiiU";
        private const string PlatformSwitch = "Switch";
        private const string PlatformWebGL = "WebGL";

        /// <summary>
        /// Sixteen page titles, public so code outside the class can name a page. As C# consts,
        /// their values are copied into any referring assembly at compile time, so changing a title
        /// needs those assemblies rebuilt to see it.
        /// </summary>
        public const string settingsPage = "Settings";
        public const string toolsPage = "Tools";
        public const string playersPage = "Players";
        public const string actionsPage = "Actions";
        public const string actionCategoriesPage = "Action Categories";
        public const string inputBehaviorsPage = "Input Behaviors";
        public const string mapCategoriesPage = "Map Categories";
        public const string joystickLayoutsPage = "Joystick Layouts";
        public const string keyboardLayoutsPage = "Keyboard Layouts";
        public const string mouseLayoutsPage = "Mouse Layouts";
        public const string customControllerLayoutsPage = "Custom Controller Layouts";
        public const string joystickMapsPage = "Joystick Maps";
        public const string keyboardMapsPage = "Keyboard Maps";
        public const string mouseMapsPage = "Mouse Maps";
        public const string customControllerMapsPage = "Custom Controller Maps";
        public const string customControllersPage = "Custom Controllers";

        /// <summary>
        /// SerializeField makes Unity store this private reference with the window. After a script
        /// reload the window still holds the InputManager_Base it was opened on.
        /// </summary>
        [SerializeField]
        [CustomObfuscation(rename = false)]
        private InputManager_Base owner;

        /// <summary>
        /// These private fields carry no SerializeField, so Unity does not save them. After a
        /// domain reload they are null again and must be obtained anew before use.
        /// </summary>
        private ControllerDataFiles controllerDataFiles;
        private UserData userData;

        /// <summary>
        /// NonSerialized makes this read false after each deserialization of the window. A reload
        /// that clears the handles above therefore also clears this flag, keeping the two in step.
        /// </summary>
        [NonSerialized]
        private bool isInitialized;

        /// <summary>
        /// Serialized, so unlike `isInitialized` its value survives the domain reload Unity runs
        /// when play mode starts or stops.
        /// </summary>
        [CustomObfuscation(rename = false)]
        [SerializeField]
        private bool editorIsPlaying;

        /// <summary>
        /// Set when Initialize finds no data files or user data, so Update does not try again;
        /// cleared when initialization succeeds or must run again.
        /// </summary>
        private bool initializationFailed;

        /// <summary>
        /// Unity object references in a serialized list persist with the window. An entry whose
        /// object has been destroyed stays in the list but compares equal to null under Unity's
        /// equality check.
        /// </summary>
        [SerializeField]
        [CustomObfuscation(rename = false)]
        private List<UnityEngine.Object> tempObjects;

        /// <summary>
        /// Not serialized, so it returns to false on reload just as the GUIStyle fields below
        /// return to null. The flag and the styles go back to default together.
        /// </summary>
        private bool stylesCreated;

        /// <summary>
        /// IMGUI keeps no state between OnGUI calls, so each scroll view's position must live in a
        /// field and be passed back in on the next call. Without this the view would snap back to
        /// the top every frame.
        /// </summary>
        private Vector2 mainScrollPosition;
        private Vector2 pageScrollPosition;
        private GUIStyle scrollViewStyle;
        private float scrollOffset;
        private int actionCategoryCollectionSplitView_selectedItemId;
        /// <summary>
        /// selectedPageIndex indexes the page names and must stay within their length.
        /// </summary>
        private string[] pageNames;
        private int selectedPageIndex;
        private int currentPageMode;
        private int mapPageIndex;

        private bool isActionCategoryAssignPending;

        /// <summary>
        /// `selectedPlatformIndex` is the matching choice index and must stay below this array's
        /// length.
        /// </summary>
        private GUIContent[] platformContents;

        private int selectedPlatformIndex;

        /// <summary>
        /// A label array and a value array, the pair shape that EditorGUI.IntPopup takes. Entry i
        /// of each describes the same key, so both must have equal length and the same order.
        /// </summary>
        private string[] keyCodeLabels;
        private int[] keyCodeValues;

        private GUIStyle buttonStyle;
        private GUIStyle boxStyle;
        private GUIStyle labelStyle;
        private GUIStyle warningStyle;
        private GUIStyle errorStyle;
        private GUIStyle MessageStyle;
        private GUIStyle centeredStyle;
        private GUIStyle headerStyle;

        /// <summary>
        /// Neither field is serialized, so both restart at zero after a reload.
        /// </summary>
        private float lastRepaintTime;
        private int repaintCounter;

        /// <summary>
        /// The popup type and the open flag are stored apart, so the type can still hold a value
        /// while no popup is open.
        /// </summary>
        private PopupWindowType CurrentPopupWindow;
        private bool isPopupWindowOpen;
        private KeyboardKeyCode PolledKeyboardKey;
        private List<EditorControl> controllerEditors;
        /// <summary>
        /// Each list keys its entries by int id, apart from `hardwareControllerList`, which keys by
        /// Guid.
        /// </summary>
        private SelectionList<int> playerList;
        private SelectionList<int> actionCategoryList;
        private SelectionList<int> actionsPageCategoryList;
        private SelectionList<int> actionsPageActionList;
        private SelectionList<int> inputBehaviorList;
        private SelectionList<int> mapCategoryList;
        private SelectionList<int> joystickLayoutList;
        private SelectionList<int> keyboardLayoutList;
        private SelectionList<int> mouseLayoutList;
        private SelectionList<int> customControllerLayoutList;
        private SelectionList<int> joystickMapCategoryList;
        private SelectionList<Guid> hardwareControllerList;
        private SelectionList<int> joystickMapLayoutList;
        private SelectionList<int> joystickMapElementList;
        private SelectionList<int> joystickMapActionList;
        private SelectionList<int> joystickActionList;
        private SelectionList<int> keyboardMapCategoryList;
        private SelectionList<int> keyboardMapLayoutList;
        private SelectionList<int> keyboardElementList;
        private SelectionList<int> keyCodeSelector;
        private SelectionList<int> actionSelector;
        private SelectionList<int> mouseMapCategoryList;
        private SelectionList<int> mouseMapLayoutList;
        private SelectionList<int> mouseMapElementList;
        private SelectionList<int> mouseMapActionList;
        private SelectionList<int> mouseActionList;
        private SelectionList<int> customControllerMapCategoryList;
        private SelectionList<int> customControllerList;
        private SelectionList<int> customControllerMapLayoutList;
        private SelectionList<int> customControllerMapElementList;
        private SelectionList<int> customControllerMapActionList;
        private SelectionList<int> customControllerActionList;
        private SelectionList<int> controllerList;
        private SelectionList<int> customControllerElementList;
        /// <summary>
        /// One ValuePopup per platform for the primary input source, covering six platforms:
        /// Windows, OSX, Linux, UWP, Xbox One and PS4. The platform label list above names more
        /// platforms than these six.
        /// </summary>
        private MaskField2 updateLoopSetting;
        private ValuePopup windowsPrimaryInputSource;
        private ValuePopup osxPrimaryInputSource;
        private ValuePopup linuxPrimaryInputSource;
        private ValuePopup uwpPrimaryInputSource;
        private ValuePopup xboxOnePrimaryInputSource;
        private ValuePopup ps4PrimaryInputSource;
        private LabeledToggleControl useXInput;
        private LabeledToggleControl disableNativeInput;
        private LabeledToggleControl nativeMouseHandling;
        private LabeledToggleControl enhancedDeviceSupport;
        private LabeledToggleControl steamRawInputFix;
        private LabeledToggleControl disableKeyboard;
        private LabeledToggleControl ignoreFocusToggle;
        private LabeledToggleControl supportUnknownGamepads;
        private LabeledToggleControl assignJoysticksByPs4JoyId;
        private ValuePopup joystickDeadZoneType;
        private LabeledToggleControl autoAssignJoysticks;
        private IntSliderField maxJoysticksPerPlayer;
        private LabeledToggleControl assignToPlayingPlayersOnly;
        private LabeledToggleControl distributeJoysticksEvenly;
        private LabeledToggleControl reassignJoystickToPreviousOwner;
        /// <summary>
        /// Toggles and text fields come in pairs, such as `useParentClass` with `parentClassName`
        /// and `useNamespace` with `namespaceName`. Each toggle and text field is a separate object
        /// holding its own state.
        /// </summary>
        private LabeledToggleControl useParentClass;
        private LabeledTextControl parentClassName;
        private LabeledToggleControl useNamespace;
        private LabeledTextControl namespaceName;
        private LabeledToggleControl actionsToggle;
        private LabeledToggleControl includeActionCategory;
        private LabeledToggleControl exportMapCategories;
        private LabeledToggleControl exportLayouts;
        private LabeledToggleControl exportPlayers;
        private LabeledToggleControl customControllersToggle;
        private LabeledTextControl actionsClassName;
        private LabeledTextControl mapCategoriesClassName;
        private LabeledTextControl layoutsClassName;
        private LabeledTextControl playersClassName;
        private LabeledTextControl ccClassName;
        private LabeledTextControl ccAxesClassName;
        private LabeledTextControl ccButtonsClassName;
        /// <summary>
        /// Player page controls: name fields plus start-up toggles for playing state and keyboard
        /// and mouse assignment.
        /// </summary>
        private LabeledTextControl playerNameField;
        private LabeledTextControl playerDescriptiveNameField;
        private LabeledToggleControl isPlayingOnStart;
        private Vector2 defaultMapsScrollPos;
        private Vector2 customControllersScrollPos;
        private Vector2 lastScrollPosition;
        private LabeledToggleControl assignMouseOnStart;
        private LabeledToggleControl assignKeyboardOnStart;
        private LabeledToggleControl excludeFromAutoAssignToggleState;
        /// <summary>
        /// Action editing controls. `positiveName` and `negativeName` are separate text controls
        /// beside the main name and descriptive name.
        /// </summary>
        private LabeledTextControl actionName;
        private LabeledTextControl actionDescriptiveName;
        private ValuePopup actionTypeField;
        private LabeledTextControl positiveName;
        private LabeledTextControl negativeName;
        private LabeledToggleControl userAssignable;
        private ValuePopup actionBehaviorField;
        private LabeledTextControl categoryName;
        private LabeledTextControl categoryDescriptionField;
        private LabeledTextControl categoryTag;
        private LabeledToggleControl categoryUserAssignable;
        private LabeledTextControl behaviorNameOptions;
        /// <summary>
        /// Input behavior controls: numeric settings use FloatSliderField, modes use ValuePopup,
        /// and on/off options use LabeledToggleControl.
        /// </summary>
        private FloatSliderField joystickAxisSensitivityOptions;
        private LabeledToggleControl digitalAxisSimulationOptions;
        private LabeledToggleControl digitalAxisSnapOptions;
        private LabeledToggleControl digitalAxisInstantReverseOptions;
        private FloatSliderField digitalAxisGravityOptions;
        private FloatSliderField digitalAxisSensitivityOptions;
        private ValuePopup mouseXYAxisModeOptions;
        private FloatSliderField mouseXYAxisSensitivityOptions;
        private ValuePopup mouseXYAxisDeltaCalcOptions;
        private ValuePopup mouseOtherAxisModeOptions;
        private FloatSliderField mouseOtherAxisSensitivityOptions;
        private FloatSliderField customControllerAxisSensitivityOptions;
        private FloatSliderField buttonDoublePressSpeedOptions;
        private FloatSliderField buttonShortPressTimeOptions;
        private FloatSliderField buttonShortPressExpiresInOptions;
        private FloatSliderField buttonLongPressTimeOptions;
        private FloatSliderField buttonLongPressExpiresInOptions;
        private FloatSliderField buttonDeadZoneOptions;
        private FloatSliderField buttonDownBufferOptions;
        private FloatSliderField buttonRepeatDelayOptions;
        private FloatSliderField buttonRepeatRateOptions;
        private LabeledTextControl nameFieldState;
        private LabeledTextControl descriptiveNameFieldState;
        private LabeledTextControl tagFieldState;
        private LabeledToggleControl userAssignableToggleState;
        private LabeledToggleControl checkConflictsToggleState;
        private LabeledTextControl joystickNameField;
        private LabeledTextControl joystickDescriptionField;
        private LabeledTextControl keyboardNameField;
        private LabeledTextControl keyboardDescriptionField;
        private LabeledTextControl mouseNameField;
        private LabeledTextControl mouseDescriptionField;
        private LabeledTextControl customControllerNameField;
        private LabeledTextControl customControllerDescriptionField;
        /// <summary>
        /// Element assignment controls repeat in sets of the same shape, each with an element or
        /// identifier popup, an invert toggle, axis range and axis contribution popups. Each set is
        /// its own object, so one page's control state does not leak into another.
        /// </summary>
        private ValuePopup elementIdentifierPopup;
        private LabeledToggleControl invertToggle;
        private ValuePopup axisRangeField;
        private ValuePopup axisContributionField;
        private ValuePopup joystickActionCategoryField;
        private ValuePopup identifierIdSetting;
        private LabeledToggleControl invertSetting;
        private ValuePopup axisContributionSetting;
        private ValuePopup axisRangeSetting;
        private ValuePopup mouseActionCategoryField;
        /// <summary>
        /// Three modifier key popups, each a separate ValuePopup, so a key chosen in one does not
        /// constrain the others.
        /// </summary>
        private ValuePopup modifierKey1Field;
        private ValuePopup modifierKey2Field;
        private ValuePopup modifierKey3Field;
        private ValuePopup keyboardAxisContributionField;
        private ValuePopup keyboardActionCategoryField;
        private ValuePopup elementDrawer;
        private LabeledToggleControl invertDrawer;
        private ValuePopup axisRangeDrawer;
        private ValuePopup axisContributionDrawer;
        private ValuePopup categoryDrawer;
        private LabeledTextControl nameDrawer;
        private LabeledTextControl descriptionDrawer;
        /// <summary>
        /// `elementZeroField`, `elementMinField` and `elementMaxField` are three independent
        /// sliders. Nothing here keeps the minimum below the maximum.
        /// </summary>
        private LabeledTextControl elementNameField;
        private ValuePopup elementRangeField;
        private FloatSliderField elementDeadZoneField;
        private LabeledToggleControl elementCalibrateToggle;
        private FloatSliderField elementZeroField;
        private FloatSliderField elementMinField;
        private FloatSliderField elementMaxField;
        private LabeledToggleControl elementInvertToggle;
        /// <summary>
        /// Each field holds a string-to-string delegate and stays null until assigned.
        /// </summary>
        private Func<string, string> classNameSanitizerCache;
        private Func<string, string> namespaceSanitizerCache;
    }
}
