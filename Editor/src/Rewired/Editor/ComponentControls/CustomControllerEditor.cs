/*
 * Draws the Inspector for a CustomController component. OnEnable caches serialized-property
 * handles for the target's selector and creation settings, and reloads the foldout states from
 * EditorPrefs. OnInspectorGUI calls DoOnInspectorGUI, which first draws the custom controller
 * options inside an Update/ApplyModifiedProperties pair. In creation mode those options are id
 * dropdowns filled from the linked input manager's user data; otherwise they are selector fields.
 * It then draws a read-only list of the IComponentControl components found on the target and its
 * children.
 */
using UnityEngine;
using UnityEditor;
using System.Collections.Generic;
using Rewired;
using System.ComponentModel;
using Rewired.ComponentControls;
using Rewired.Utils;

namespace Rewired.Editor.ComponentControls {
    /// <summary>
    /// Custom editor for a CustomController.
    /// </summary>
    [UnityEditor.CustomEditor(typeof(Rewired.ComponentControls.CustomController))]
    [EditorBrowsable(EditorBrowsableState.Never)]
    [Browsable(false)]
    public class CustomControllerEditor : UnityEditor.Editor {

        /// <summary>
        /// Handles bound once in OnEnable and reused on every repaint; each points into a field of
        /// the target, so a changed field path leaves its handle null.
        /// </summary>
        SerializedProperty _rewiredInputManagerProperty;
        SerializedProperty _findUsingTagProperty;
        SerializedProperty _tagProperty;
        SerializedProperty _findInPlayer;
        SerializedProperty _playerIdProperty;

        SerializedProperty _findUsingSourceIdProperty;
        SerializedProperty _sourceIdProperty;

        SerializedProperty _assignToPlayerIdProperty;

        SerializedProperty _createCustomControllerProperty;
        SerializedProperty _customControllerSourceIdProperty;
        SerializedProperty _destroyCustomControllerProperty;

        private const string SHOW_GENERAL_OPTIONS_EDITOR_PREFS_KEY = "Rewired.ComponentControls.UserController.ShowGeneralOptions";
        private const string SHOW_CUSTOM_CONTROLLER_OPTIONS_EDITOR_PREFS_KEY = "Rewired.ComponentControls.UserController.ShowCustomControllerOptions";
        private const string SHOW_CONTROLS_EDITOR_PREFS_KEY = "Rewired.ComponentControls.UserController.ShowControls";
        private const string SHOW_ADD_CONTROLS_EDITOR_PREFS_KEY = "Rewired.ComponentControls.UserController.ShowAddControls";
        /// <summary>
        /// Static, so every open inspector of this type shares one foldout state; OnEnable reloads
        /// these values from EditorPrefs whenever an editor is enabled.
        /// </summary>
        private static bool _showGeneralOptions;
        private static bool _showCustomControllerOptions;
        private static bool _showControls;

        /// <summary>
        /// Invoked when the Unity Editor enables this Editor.
        /// </summary>
        protected virtual void OnEnable() {
            _rewiredInputManagerProperty = serializedObject.FindProperty("_rewiredInputManager");
            // Dotted paths reach into nested serialized objects on the target: the selector
            // settings and, further down, the creation settings.
            _findUsingTagProperty = serializedObject.FindProperty("_customControllerSelector._findUsingTag");
            _tagProperty = serializedObject.FindProperty("_customControllerSelector._tag");
            _findInPlayer = serializedObject.FindProperty("_customControllerSelector._findInPlayer");
            _playerIdProperty = serializedObject.FindProperty("_customControllerSelector._playerId");

            _findUsingSourceIdProperty = serializedObject.FindProperty("_customControllerSelector._findUsingSourceId");
            _sourceIdProperty = serializedObject.FindProperty("_customControllerSelector._sourceId");

            _assignToPlayerIdProperty = serializedObject.FindProperty("_createCustomControllerSettings._assignToPlayerId");
            _createCustomControllerProperty = serializedObject.FindProperty("_createCustomControllerSettings._createCustomController");
            _customControllerSourceIdProperty = serializedObject.FindProperty("_createCustomControllerSettings._customControllerSourceId");
            _destroyCustomControllerProperty = serializedObject.FindProperty("_createCustomControllerSettings._destroyCustomController");

            // Defaults used until a toggle is saved: the option sections start expanded and the
            // controls list starts collapsed.
            _showGeneralOptions = EditorPrefs.GetBool(SHOW_GENERAL_OPTIONS_EDITOR_PREFS_KEY, true);
            _showCustomControllerOptions = EditorPrefs.GetBool(SHOW_CUSTOM_CONTROLLER_OPTIONS_EDITOR_PREFS_KEY, true);
            _showControls = EditorPrefs.GetBool(SHOW_CONTROLS_EDITOR_PREFS_KEY, false);
        }

        /// <summary>
        /// Overrides the default GUI in the inspector.
        /// </summary>
        public override void OnInspectorGUI() {
            EditorGUILayout.Space();
            // Passing true includes the custom controller options; DoOnInspectorGUI is protected,
            // so a derived editor can pass false to draw only the controls list.
            DoOnInspectorGUI(true);
        }

        /// <summary>
        /// Built on the first draw from the standard foldout style with a bold font; the static
        /// didInit flag keeps InitStyles from running again for later inspectors.
        /// </summary>
        private static GUIStyle _boldFoldoutStyle;
        private static bool didInit;
        private static void InitStyles() {
            if(_boldFoldoutStyle == null) {
                _boldFoldoutStyle = new GUIStyle(EditorStyles.foldout);
                _boldFoldoutStyle.fontStyle = FontStyle.Bold;
            }

            didInit = true;
        }

        protected void DoOnInspectorGUI(bool showCCOptions) {
            if(!didInit) InitStyles();

            CustomController customController = target as CustomController;
            // Update pulls the target's current values into the handles before drawing; the
            // matching ApplyModifiedProperties below writes the edits back.
            serializedObject.Update();

            if(showCCOptions) {

                // The change check wraps only the foldout, so EditorPrefs is written only when the
                // user toggles the section.
                EditorGUI.BeginChangeCheck();

                _showCustomControllerOptions = EditorGUILayout.Foldout(_showCustomControllerOptions, "Custom Controller Options", _boldFoldoutStyle);

                if(EditorGUI.EndChangeCheck()) {
                    EditorPrefs.SetBool(SHOW_CUSTOM_CONTROLLER_OPTIONS_EDITOR_PREFS_KEY, _showCustomControllerOptions);
                    SceneView.RepaintAll();
                }

                if(_showCustomControllerOptions) {

                    // When the target reports that it does not use a custom controller, the
                    // foldout is still drawn but the section under it is empty.
                    if(customController.GetUseCustomController()) {

                        // Read before the field is drawn, so a reference dragged into the field
                        // takes effect on the next repaint; the Find button below sets this local
                        // too, so its dropdowns appear at once.
                        InputManager_Base inputManager = _rewiredInputManagerProperty.objectReferenceValue as InputManager_Base;

                        EditorGUILayout.PropertyField(_rewiredInputManagerProperty);
                        if(_rewiredInputManagerProperty.objectReferenceValue == null) {
                            EditorGUILayout.Space();
                            if(GUILayout.Button("Find Rewired Input Manager")) {
                                // Searches the loaded objects for an input manager and stores it
                                // in both the property and the local; if none is found, only a
                                // warning is logged.
                                inputManager = InputManager_Base.FindObjectOfType<InputManager_Base>();
                                if(inputManager != null) {
                                    _rewiredInputManagerProperty.objectReferenceValue = inputManager;
                                } else {
                                    Logger.LogWarning("No Rewired Input Manager found in the scene.");
                                }
                            }
                            EditorGUILayout.Space();
                            EditorGUILayout.HelpBox("Link the Rewired Input Manager you are using here for easier access to Custom Controller elements, etc. This will allow you to select element from drop downs in all Touch Controls instead of having to use ids and string names to select items.\n\nIf you are using a Prefab, it is recommended that you link the on-disk Prefab parent here instead of the scene instance.", MessageType.Info);
                            EditorGUILayout.Space();
                        }

                        // These hold the id value that IntPopup returns for the chosen entry, not
                        // a position in the popup list.
                        int currentSouceIdIndex;
                        int currentPlayerIdIndex;

                        #region Create Custom Controller
                        EditorGUILayout.PropertyField(_createCustomControllerProperty);
                        if(_createCustomControllerProperty.boolValue) {

                            if(inputManager != null) {
                                string[] customControllerNames = inputManager.userData.GetCustomControllerNames();
                                int[] customControllerIds = inputManager.userData.GetCustomControllerIds();

                                // Inserting at index 0 in both arrays keeps names and ids paired.
                                // For example, ids [3, 7] become [-1, 3, 7], so picking "None"
                                // stores -1.
                                ArrayTools.Insert(ref customControllerNames, 0, "None");
                                ArrayTools.Insert(ref customControllerIds, 0, -1);
                                currentSouceIdIndex = EditorGUILayout.IntPopup("Custom Controller", _customControllerSourceIdProperty.intValue, customControllerNames, customControllerIds);
                                // The property is assigned only when the picked id differs from
                                // the stored one.
                                if(currentSouceIdIndex != _customControllerSourceIdProperty.intValue) {
                                    _customControllerSourceIdProperty.intValue = currentSouceIdIndex;
                                }

                                #region Assign To Player
                                // Players are identified by their runtime ids, with -1 added for
                                // "None" in the same way as the controller list.
                                string[] playerNames = inputManager.userData.GetPlayerNames();
                                int[] playerIds = inputManager.userData.GetPlayerRuntimeIds();

                                ArrayTools.Insert(ref playerNames, 0, "None");
                                ArrayTools.Insert(ref playerIds, 0, -1);
                                currentPlayerIdIndex = EditorGUILayout.IntPopup("Assign to Player", _assignToPlayerIdProperty.intValue, playerNames, playerIds);
                                if(currentPlayerIdIndex != _assignToPlayerIdProperty.intValue) {
                                    _assignToPlayerIdProperty.intValue = currentPlayerIdIndex;
                                }
                                #endregion
                            } else {
                                // Without a linked manager there are no names to offer, so the raw
                                // integer ids are edited directly.
                                EditorGUILayout.PropertyField(_customControllerSourceIdProperty);
                                EditorGUILayout.PropertyField(_assignToPlayerIdProperty);
                            }

                            #region Destroy Custom Controller
                            // Shown only in creation mode, alongside the creation source id and
                            // player.
                            EditorGUILayout.PropertyField(_destroyCustomControllerProperty);
                            #endregion

                        } else {

                            #region Custom Controller Selector
                            // Selector mode, used when no controller is created: the source id and
                            // tag filters can each be turned on, alone or together.
                            EditorGUILayout.PropertyField(_findUsingSourceIdProperty);
                            if(_findUsingSourceIdProperty.boolValue) {
                                if(inputManager != null) {
                                    string[] customControllerNames = inputManager.userData.GetCustomControllerNames();
                                    int[] customControllerIds = inputManager.userData.GetCustomControllerIds();

                                    ArrayTools.Insert(ref customControllerNames, 0, "None");
                                    ArrayTools.Insert(ref customControllerIds, 0, -1);
                                    // This popup edits the selector's source id, which is separate
                                    // from the creation source id edited above.
                                    currentSouceIdIndex = EditorGUILayout.IntPopup("Custom Controller", _sourceIdProperty.intValue, customControllerNames, customControllerIds);
                                    if(currentSouceIdIndex != _sourceIdProperty.intValue) {
                                        _sourceIdProperty.intValue = currentSouceIdIndex;
                                    }
                                } else {
                                    EditorGUILayout.PropertyField(_sourceIdProperty);
                                }
                            }

                            EditorGUILayout.PropertyField(_findUsingTagProperty);
                            if(_findUsingTagProperty.boolValue) {
                                EditorGUILayout.PropertyField(_tagProperty);
                            } else {
                                // The warning appears only when neither the tag filter nor the
                                // source id filter is enabled.
                                if(!_findUsingSourceIdProperty.boolValue) {
                                    EditorGUILayout.HelpBox("No find method has been chosen to find the Custom Controller. Without a find method, the first Custom Controller of any type found will be used. It is recommended that you use the Source Id and/or Tag to seach for a specific Custom Controller.", MessageType.Warning);
                                }
                            }

                            // Optionally restricts the search to one player's controllers.
                            EditorGUILayout.PropertyField(_findInPlayer);
                            if(_findInPlayer.boolValue) {
                                if(inputManager != null) {
                                    string[] playerNames = inputManager.userData.GetPlayerNames();
                                    int[] playerIds = inputManager.userData.GetPlayerRuntimeIds();

                                    // This popup offers the player list as returned by user data,
                                    // without the "None" entry added in creation mode.
                                    currentPlayerIdIndex = EditorGUILayout.IntPopup("Player", _playerIdProperty.intValue, playerNames, playerIds);
                                    if(currentPlayerIdIndex != _playerIdProperty.intValue) {
                                        _playerIdProperty.intValue = currentPlayerIdIndex;
                                    }
                                } else {
                                    EditorGUILayout.PropertyField(_playerIdProperty);
                                }
                            }
                            #endregion
                        }
                        #endregion

                        // The button needs a manager, because the editor window is launched for
                        // that specific manager.
                        if(inputManager != null) {
                            GUILayout.Space(10f);
                            if(GUILayout.Button("Edit Custom Controllers")) {
                                InputEditor inputEditor = InputEditor.LaunchEditor(inputManager);
                                if(inputEditor != null) {
                                    // Jumps straight to the custom controllers page; if
                                    // LaunchEditor returns null, an error is logged instead.
                                    inputEditor.SetPage("Custom Controllers");
                                } else {
                                    Logger.LogError("Could not open Reiwred Input Manager.", false);
                                }
                            }
                        }
                    }

                    EditorGUILayout.Space();
                }
            }

            // Applied before the controls section, which only displays objects and changes no
            // properties.
            serializedObject.ApplyModifiedProperties();

            // Draw controls

            EditorGUI.BeginChangeCheck();

            // Uses the same toggle-and-persist pattern as the options foldout, under its own
            // EditorPrefs key.
            _showControls = EditorGUILayout.Foldout(_showControls, "Controls", _boldFoldoutStyle);

            if(EditorGUI.EndChangeCheck()) {
                EditorPrefs.SetBool(SHOW_CONTROLS_EDITOR_PREFS_KEY, _showControls);
                SceneView.RepaintAll();
            }

            if(_showControls) {

                int controlCount = 0;
                // Gathers every IComponentControl on the target's transform and all of its
                // descendants.
                List<IComponentControl> sourceComponents = UnityTools.GetComponentsInSelfAndChildren<IComponentControl>(customController.transform);

                EditorGUI.indentLevel++;

                // Turning GUI.enabled off makes the object fields display-only; the saved state is
                // restored after the loop so later GUI is not left disabled.
                bool orignalState = GUI.enabled;
                GUI.enabled = false;

                for(var i = 0; i < sourceComponents.Count; i++) {

                    // An entry that is not a Component casts to null; it is skipped and not
                    // counted.
                    var element = sourceComponents[i] as UnityEngine.Component;

                    if(element == null) continue;

                    // The enabled state is saved and restored around each field, so an inactive
                    // element does not carry its state to the next one.
                    bool elementState = GUI.enabled;
                    if(!UnityTools.IsActiveAndEnabled(element)) {
                        GUI.enabled = false;
                    }
                    EditorGUILayout.ObjectField(element, typeof(IComponentControl), true);
                    GUI.enabled = elementState;

                    controlCount++;
                }

                GUI.enabled = orignalState;

                EditorGUI.indentLevel--;

                // controlCount counts only the fields actually drawn, so the message also shows
                // when every entry was skipped.
                if(controlCount == 0) {
                    EditorGUILayout.LabelField("No controls found.");
                }

                EditorGUILayout.Space();
            }
        }
    }
}
