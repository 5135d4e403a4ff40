/*
 * Builds the property-field objects that the input editor window's inspectors draw for settings,
 * tools, players, actions and action categories. Each Initialize method creates its fields through
 * the window's factory helpers, pairs each label with a tooltip, and stores the result in the
 * window's members. The settings and tool fields stand alone. The player, action and category
 * fields are each linked to a list, so they edit whichever entry that list has selected.
 * Enum-backed fields take their choices from enum name and value arrays that must stay
 * index-aligned, and the update-loop field also checks its hand-written tooltips against that
 * count.
 */
using Rewired;
using Rewired.Data;
using Rewired.Config;
using Rewired.Platforms;
using Rewired.Utils;
using UnityEditor;
using UnityEngine;
using UObject = UnityEngine.Object;

namespace Rewired.Editor {
    public partial class InputEditor : EditorWindow {

        /// <summary>
        /// Creates the global settings fields: the update-loop flags, one primary input source enum
        /// field per platform, the platform toggles, the dead zone type and the joystick
        /// auto-assignment options. Each assignment replaces whatever field object that member held
        /// before.
        /// </summary>
        private void InitializeSettingsPropertyFields() {

            // Names and values of UpdateLoopSetting come back as two parallel arrays, where entry
            // i of one names entry i of the other, and every later step keeps that pairing.
            var props = GetEnumNames(TypeFromHandle(typeof(UpdateLoopSetting).TypeHandle));
            int[] valueCopyRef = (int[])GetEnumValues(TypeFromHandle(typeof(UpdateLoopSetting).TypeHandle));

            // Both arrays drop index 0 together, which keeps them aligned and leaves the entry at
            // index 0 out of the choices. If only one array were trimmed, each label would sit
            // beside the next entry's value.
            ArrayTools.RemoveAt(ref props, 0);
            ArrayTools.RemoveAt(ref valueCopyRef, 0);

            // There is one GUIContent per remaining name, and its length sets how many tooltips
            // must exist.
            GUIContent[] names = new GUIContent[props.Length];

            // Tooltips are matched to names by position: tooltips[0] goes with the first name left
            // after the removal, tooltips[1] with the second, and so on. Adding, removing or
            // reordering enum entries needs this array changed to match.
            var tooltips = new string[3];
            tooltips[0] = "Update - Updates input only in the Update loop. If you try to get input from the FixedUpdate loop, you will miss some input data. Ex: GetButtonDown and GetKeyDown will not always return correctly.";
            tooltips[1] = "FixedUpdate - Updates input only in the FixedUpdate loop. If you try to get input from the Update loop, you will miss some input data. Ex: GetButtonDown and GetKeyDown will not always return correctly.\n\n";
            tooltips[2] = "OnGUI - Updates input only in the OnGUI loop. Only necessary if you need GetButtonDown to work within the Unity GUI. WARNING: Enabling this will cause a 300-500 byte memory allocation per frame due to the way OnGUI works. This will contribute to garbage collection overhead.";

            // This check guards the positional pairing. If UpdateLoopSetting, less its first
            // entry, has other than three entries, initialization stops with an exception instead
            // of indexing past the tooltip array or leaving choices without help text. For
            // example, four remaining names against three tooltips throws here.
            if(tooltips.Length != names.Length) throw NewException("Mismatching tooltip count.");

            // Builds each choice label from its enum name and the tooltip at the same index.
            for(int i = 0; i < names.Length; i++) {
                names[i] = NewLabeledContent(props[i], tooltips[i]);
            }

            // The flags field receives the labels and the trimmed values in the same order, so
            // each label maps back to its own enum value. The label argument is null here, unlike
            // every other field in this file.
            updateLoopSetting = NewFlagsField(null, names, valueCopyRef, 1);

            // The Windows standalone choices come straight from
            // WindowsStandalonePrimaryInputSource. The tooltip describing Raw Input, Direct Input,
            // XInput, SDL2 and Unity Input is plain text, so it must be edited by hand if that
            // enum changes.
            windowsPrimaryInputSource = NewEnumField(NewLabeledContent("Primary Input Source", "The primary input source for the Windows Standalone platform.\n\nRaw Input - Use Raw Input for the input source. Note: Raw Input carries significant advantages over Direct Input such as better Bluetooth controller support, support for more elements on certain controllers, better controller recognition, etc. Does not require any extra libraries. Windows Control Panel joystick calibration does not affect Joystick axes.\n\nDirect Input - Use Direct Input for the input source. Installation of DirectX end-user runtimes may be required for Direct Input support. Windows Control Panel joystick calibration settings affect Joystick axes.\n\nXInput - Use XInput for the input source. This will use XInput only. All non-XInput compatible controllers will be non-functional. To support both XInput and non-XInput controllers, use Raw Input or Direct Input instead and enable the Use XInput option. Installation of DirectX end-user runtimes is required on Windows XP.\n\nSDL2 - Use SDL2 for the input source. This option requires the SDL2 runtime library to be installed. Note: SDL2 does not support as many devices as other native input sources.\n\nUnity Input - Use Unity fallback input."), TypeFromHandle(typeof(WindowsStandalonePrimaryInputSource).TypeHandle));

            // OSX, Linux, UWP, Xbox One and PS4 each get their own enum field under the same
            // "Input Source" label. Only the enum type and the tooltip text tell these fields
            // apart.
            osxPrimaryInputSource = NewEnumField(NewLabeledContent("Input Source", "The primary input source for the OSX Standalone platform.\n\nNative - Use native input for the input source. This provides the best device support.\n\nSDL2 - Use SDL2 for the input source. May be required for Steam Streaming and Steam Controller support in OSX. This option requires the SDL2 runtime library to be installed. Note: SDL2 does not support as many devices as other native input sources.\n\nUnity Input - Use Unity fallback input."), TypeFromHandle(typeof(OSXStandalonePrimaryInputSource).TypeHandle));

            linuxPrimaryInputSource = NewEnumField(NewLabeledContent("Input Source", "The primary input source for the Linux Standalone platform.\n\nNative - Use native input for the input source. This provides the best device support.\n\nSDL2 - Use SDL2 for the input source. May be required for Steam Streaming and Steam Controller support in Linux. This option requires the SDL2 runtime library to be installed. Note: SDL2 does not support as many devices as other native input sources.\n\nUnity Input - Use Unity fallback input."), TypeFromHandle(typeof(LinuxStandalonePrimaryInputSource).TypeHandle));

            uwpPrimaryInputSource = NewEnumField(NewLabeledContent("Input Source", "The primary input source for the Windows 10 Universal platform.\n\nNative - Use native input for the input source. This provides the best device support.\n\nUnity Input - Use Unity fallback input."), TypeFromHandle(typeof(WindowsUWPPrimaryInputSource).TypeHandle));

            xboxOnePrimaryInputSource = NewEnumField(NewLabeledContent("Input Source", "The primary input source for the Xbox One platform.\n\nNative - Use native input for the input source. This provides the best device support.\n\nUnity Input - Use Unity fallback input."), TypeFromHandle(typeof(XboxOnePrimaryInputSource).TypeHandle));

            ps4PrimaryInputSource = NewEnumField(NewLabeledContent("Input Source", "The primary input source for the PS4 platform.\n\nNative - Use native input for the input source. This provides the best device support.\n\nUnity Input - Use Unity fallback input."), TypeFromHandle(typeof(PS4PrimaryInputSource).TypeHandle));

            // Per its tooltip, this toggle works alongside Raw Input or Direct Input as the
            // primary source: XInput-compatible devices use XInput, while others stay on the
            // primary source.
            useXInput = NewToggleField(NewLabeledContent("Use XInput", "On Windows, use XInput for compatible devices. Otherwise fall back to Raw Input or Direct Input. Installation of DirectX end-user runtimes may be required for XInput support."));

            nativeMouseHandling = NewToggleField(NewLabeledContent("Native Mouse Handling", "Use native libraries to handle the mouse. Enabling this will eliminate certain bugs associated with Unity's mouse handling."));

            // The tooltip warns that forcing Unity Input can lose hot-plugging on some platforms,
            // which makes this toggle override the platform source fields above.
            disableNativeInput = NewToggleField(NewLabeledContent("Disable Native Input", "Force Unity Input to be the input source. This will disable all external input sources such as DirectInput, XInput, and native OSX.\n\n**Warning**\nUnity Input does not allow hot-plugging on some platforms. If you need hot-plugging, do not check this box."));

            enhancedDeviceSupport = NewToggleField(NewLabeledContent("Enhanced Device Support", "Enable low-level enhanced support for certain devices. If enhanced support is available for a particular device, this will enable device-specific features such as vibration / force feedback, lights, gyroscopes, accelerometers, touchpads, etc."));

            // The tooltip limits this to supporting Xbox controllers without XInput, or more than
            // four of them at once, and warns that it can produce duplicate non-functioning
            // devices that upset Joystick Auto-Assignment.
            steamRawInputFix = NewToggleField(NewLabeledContent("Steam Raw Input Fix", "Force Raw Input controllers be visible even when Steam tries to hide them from the application. You generally should only enable this if your application needs to support XBox controllers but you don't want to use XInput or you need to support more than 4 XBox controllers simultaneously (XInput must be disabled to do this).\n\nNote 1: When using Steam Streaming, this workaround will cause all Raw Input controllers connected to the host machine to appear to the client.\n\nNote 2: Enabling this may result in the appearance of duplicate non-functioning devices. For example, if Steam is configured to allow DualShock 4 controller configuration in the Steam interface and this Steam Raw Input Fix option is enabled, the DualShock 4 will appear as both an XInput device (emulated device added by Steam) and as a non-functional DualShock 4 (Steam blocks the application from getting input from the device.) This could lead to joystick assignment problems when using Joystick Auto-Assignment."));

            // The tooltip states this option only applies on Android, and that unrecognized
            // non-gamepad devices are then limited to gamepad elements.
            supportUnknownGamepads = NewToggleField(NewLabeledContent("Support Unknown Gamepads", "Treat all unrecognized controllers as gamepads using the standardized Android gamepad layout. All recognized controllers will be treated normally.\n\nWarning: While most Android gamepads conform to this layout, there are exceptions. Addtionally, with this option enabled, all unrecognized non-gamepad joystick devices used will be limited to only the set of elements available on a gamepad. If your game needs to support devices other than Android gamepads, disable this option.\n\nThis option only applies to the Android platform."));

            assignJoysticksByPs4JoyId = NewToggleField(NewLabeledContent("Assign Joysticks by PS4 Joy Id", "If this option is enabled, joysticks will be assigned to Rewired Players based on the PS4 joystick id assigned by the system. This option ensures that the PS4 joystick id will match to the Rewired Player when auto-assigned. This option overrides some other joystick auto-assignment settings. Only one joystick will be assigned per Player."));

            // Disable Keyboard and the focus toggle below are per-platform toggles like the ones
            // above; their tooltips describe a small performance gain and platform-dependent focus
            // behavior.
            disableKeyboard = NewToggleField(NewLabeledContent("Disable Keyboard", "Disable keyboard input on this platform? Disabling this can improve performance slightly."));

            ignoreFocusToggle = NewToggleField(NewLabeledContent("Ignore Input When App Not In Focus", "Ignores input if the application is not in focus. This setting has no effect on some platforms. \n\nNOTE: Disabling this does not guarantee that input will be processed when the application is out of focus. Whether input is received by the application or not is dependent on A) the input device type B) the current platform C) the input source(s) being used."));

            // Dead zone choices come from DeadZone2DType. The tooltip explains Radial versus Axial
            // and limits the setting to recognized controllers.
            joystickDeadZoneType = NewEnumField(NewLabeledContent("Default Joystick Dead Zone Type", "The default calculation type for joystick dead zones.\n\nRadial: X and Y are combined and the dead zone is calculated on the length of the vector. This allows smooth sweeping in a circular motion. This is the best choice for most games.\n\nAxial: X and Y axes are calculated independently. Use this if your game requires more precise 4-directional movement (ie: some platformers, chess games, etc.)\n\nThis setting only applies to joysticks on recognized controllers."), TypeFromHandle(typeof(DeadZone2DType).TypeHandle));

            // This toggle heads the auto-assignment group. The four fields after it (max per
            // player, playing players only, even distribution, reassign to previous owner) are
            // each described in their tooltips as refining how auto-assignment behaves.
            autoAssignJoysticks = NewToggleField(NewLabeledContent("Auto-Assign Joysticks", "Automatically assign joysticks to players as they are connected."));

            // Per the tooltips, connected joysticks are assigned to each player up to this number,
            // and Distribute Joysticks Evenly is capped by it as well.
            maxJoysticksPerPlayer = NewIntField(NewLabeledContent("Max Joysticks Per Player", "How many joysticks is a player allowed to be assigned? If enabled, connected joysticks will be assigned to each player up to this limit."), 1, 100);

            assignToPlayingPlayersOnly = NewToggleField(NewLabeledContent("Assign To Playing Players Only", "Only assign joysticks to players that have isPlaying = true. Non-playing players will not be assigned joysticks."));

            distributeJoysticksEvenly = NewToggleField(NewLabeledContent("Distribute Joysticks Evenly", "When auto-assigning Joysticks, assign to players with the fewest number of joysticks first. Will assign up to the limit of Max Joysticks Per Player."));

            reassignJoystickToPreviousOwner = NewToggleField(NewLabeledContent("Reassign Joystick To Previous Owner", "When a joystick is disconnected and reconnected, attempt to reassign the joystick to the last player it was assigned to."));
        }

        /// <summary>
        /// Creates the fields for exporting constants classes. Most export options are a toggle
        /// followed by a text field naming the class that option produces. Custom controllers have
        /// three name fields, and the parent class and namespace options wrap all the exported
        /// classes.
        /// </summary>
        private void InitializeToolPropertyFields() {

            actionsToggle = NewToggleField(NewLabeledContent("Export Actions", "Export Actions to a class of constants."));
            actionsClassName = NewTextField(NewLabeledContent("Actions Class Name", "Name of the class that will contain the Action constants. Only valid C# class name characters are allowed. This class name must be unique.\n\nNote: The exported consts will only be valid for this Rewired Input Manager. Also, if you add or delete items from the Rewired Input Manager, this list must be exported again."));

            // Changes how constants are named: with this on, a constant reads Default_Jump;
            // otherwise it reads Jump, as the tooltip's examples show.
            includeActionCategory = NewToggleField(NewLabeledContent("Include Action Category", "Includes the Action Category in the name of each constant. The Action Category name will preceed the Action name for the final const name.\n\nExample: public const int Default_Jump = 1;\n\nOtherwise, the Action name alone will be used.\n\nExample: public const int Jump = 1;\n\n"));

            exportMapCategories = NewToggleField(NewLabeledContent("Export Map Categories", "Export Map Categories to a class of constants."));
            mapCategoriesClassName = NewTextField(NewLabeledContent("Map Categories Class Name", "Name of the class that will contain the Map Category constants. Only valid C# class name characters are allowed. This class name must be unique.\n\nNote: The exported consts will only be valid for this Rewired Input Manager. Also, if you add or delete items from the Rewired Input Manager, this list must be exported again."));
            
            exportLayouts = NewToggleField(NewLabeledContent("Export Layouts", "Export Layouts to a class of constants."));
            // Per its tooltip, layout constants get an extra class per layout type inside the
            // class named here.
            layoutsClassName = NewTextField(NewLabeledContent("Layouts Class Name", "Name of the class that will contain the Layout constants. Only valid C# class name characters are allowed. This class name must be unique. Layout constants will be wrapped in an additional class named for the Layout type.\n\nNote: The exported consts will only be valid for this Rewired Input Manager. Also, if you add or delete items from the Rewired Input Manager, this list must be exported again."));

            useParentClass = NewToggleField(NewLabeledContent("Use Parent Class", "Wrap all the exported classes in a single parent class for better organization."));
            // The parent class and namespace names only matter when their toggles (Use Parent
            // Class, Use Namespace) are on, since both wrap the other exported classes.
            parentClassName = NewTextField(NewLabeledContent("Parent Class Name", "Name of the parent class. Only valid C# class name characters are allowed. This class name must be unique."));

            useNamespace = NewToggleField(NewLabeledContent("Use Namespace", "Wrap all the exported classes in a namespace."));
            namespaceName = NewTextField(NewLabeledContent("Namespace", "The namespace. Only valid C# namespace characters are allowed."));

            exportPlayers = NewToggleField(NewLabeledContent("Export Players", "Export Players to a class of constants."));
            playersClassName = NewTextField(NewLabeledContent("Players Class Name", "Name of the class that will contain the Player constants. Only valid C# class name characters are allowed. This class name must be unique."));

            // Custom controller export uses three names: the outer class plus separate classes for
            // axis and button constants.
            customControllersToggle = NewToggleField(NewLabeledContent("Export Custom Controllers", "Export Custom Controllers to a class of constants."));
            ccClassName = NewTextField(NewLabeledContent("CC Class Name", "Name of the class that will contain the Custom Controller constants. Only valid C# class name characters are allowed. This class name must be unique."));
            ccAxesClassName = NewTextField(NewLabeledContent("CC Axes Class Name", "Name of the class that will contain the Axis constants. Only valid C# class name characters are allowed. This class name must be unique."));
            ccButtonsClassName = NewTextField(NewLabeledContent("CC Buttons Class Name", "Name of the class that will contain the Button constants. Only valid C# class name characters are allowed. This class name must be unique."));

        }

        /// <summary>
        /// Builds the fields shown for the selected player. Every field is linked to
        /// playerList, so each one edits the player currently selected in that registry.
        /// </summary>
        private void InitializePlayerPropertyFields() {
            // Each player field is created and then linked before the next one, and all six repeat
            // this pattern. A new player field needs its own SetLinkedItem call with playerList to
            // follow the same selection as the others.
            playerNameField = NewTextField(NewLabeledContent("Name", "Used to access the player via scripting. Must be unique."));
            SetLinkedItem(playerNameField, playerList);

            playerDescriptiveNameField = NewTextField(NewLabeledContent("Descriptive Name", "The descriptive name which can be shown to players."));
            SetLinkedItem(playerDescriptiveNameField, playerList);

            isPlayingOnStart = NewToggleField(NewLabeledContent("Is Playing on Start", "Does this player start with isPlaying = true? This affects controller auto-assignment if you're using that option."));
            SetLinkedItem(isPlayingOnStart, playerList);

            assignMouseOnStart = NewToggleField(NewLabeledContent("Assign Mouse on Start", "Assign the Mouse to this Player on start."));
            SetLinkedItem(assignMouseOnStart, playerList);

            assignKeyboardOnStart = NewToggleField(NewLabeledContent("Assign Keyboard on Start", "Assign the Keyboard to this Player on start."));
            SetLinkedItem(assignKeyboardOnStart, playerList);

            // The tooltip ties this toggle to joystick auto-assignment: it decides whether
            // joysticks can be auto-assigned to this player, which interacts with the Auto-Assign
            // Joysticks setting.
            excludeFromAutoAssignToggleState = NewToggleField(NewLabeledContent("Exclude Joy Auto-Assign", "Determines whether Joysticks can be auto-assigned to this Player."));
            SetLinkedItem(excludeFromAutoAssignToggleState, playerList);
        }

        /// <summary>
        /// Builds the fields shown for the selected action. Each field is linked to
        /// actionsPageActionList, so it edits the action currently selected there.
        /// </summary>
        private void InitializeActionPropertyFields() {

            // The action fields follow the same create-then-link pattern as the player fields, but
            // they link to actionsPageActionList.
            actionName = NewTextField(NewLabeledContent("Name", "Used to get the value of the action via scripting. Must be unique."));
            SetLinkedItem(actionName, actionsPageActionList);

            actionDescriptiveName = NewTextField(NewLabeledContent("Descriptive Name", "The descriptive name that can be shown to players when mapping controls. This name is shown for axes (when not mapped as a split axis) and for buttons."));
            SetLinkedItem(actionDescriptiveName, actionsPageActionList);

            // Unlike the update-loop setting, no entry is removed here, so every InputActionType
            // name and value goes to the popup in matching order.
            var actionTypeNames = GetEnumNames(TypeFromHandle(typeof(InputActionType).TypeHandle));
            var actionTypeValues = (int[])GetEnumValues(TypeFromHandle(typeof(InputActionType).TypeHandle));
            actionTypeField = NewPopupField(NewLabeledContent("Type", "The type of element you expect to map to this action. This is to help with user control mapping so you can map split axes. Even if set to Button, full axis data will still be available from GetAxis."), actionTypeNames, actionTypeValues);
            SetLinkedItem(actionTypeField, actionsPageActionList);

            // Positive Name and Negative Name label the two poles of a split axis, the mapping
            // case the Type tooltip is there to support.
            positiveName = NewTextField(NewLabeledContent("Positive Name", "Descriptive name for the positive pole of the axis. This can be shown to players if mapping a split axis."));
            SetLinkedItem(positiveName, actionsPageActionList);

            negativeName = NewTextField(NewLabeledContent("Negative Name", "Descriptive name for the negative pole of the axis.  This can be shown to players if mapping a split axis."));
            SetLinkedItem(negativeName, actionsPageActionList);

            userAssignable = NewToggleField(NewLabeledContent("User Assignable", "Determines whether this action appears in certain lists."));
            SetLinkedItem(userAssignable, actionsPageActionList);

            // Input behavior choices come from userData rather than an enum. Names and ids are
            // read when this method runs and handed to the popup as parallel arrays, so their
            // order must agree index by index.
            var inputBehaviorNames = GetInputBehaviorNames(userData);
            var inputBehaviorIds = GetInputBehaviorIds(userData);
            actionBehaviorField = NewPopupField(NewLabeledContent("Input Behavior", "The behavior that determines the final processed axis and button values of this action."), inputBehaviorNames, inputBehaviorIds);
            SetLinkedItem(actionBehaviorField, actionsPageActionList);

        }

        /// <summary>
        /// Builds the fields shown for the selected action category. Each field is linked to
        /// actionCategoryList, so it edits the category currently selected there.
        /// </summary>
        private void InitializeActionCategoryPropertyFields() {

            // Per the tooltips, the category name is how scripts find a category, and the tag lets
            // several categories be searched for together.
            categoryName = NewTextField(NewLabeledContent("Name", "The name of the category. Used for finding content by category in scripting. Must be unique."));
            SetLinkedItem(categoryName, actionCategoryList);

            categoryDescriptionField = NewTextField(NewLabeledContent("Descriptive Name", "The descriptive name that can be shown to players."));
            SetLinkedItem(categoryDescriptionField, actionCategoryList);

            categoryTag = NewTextField(NewLabeledContent("Tag", "Allows you to tag a group of categories and search for categories by tag in scripting."));
            SetLinkedItem(categoryTag, actionCategoryList);

            categoryUserAssignable = NewToggleField(NewLabeledContent("User Assignable", "Determines whether this category appears in certain lists."));
            SetLinkedItem(categoryUserAssignable, actionCategoryList);
        }
    }
}
