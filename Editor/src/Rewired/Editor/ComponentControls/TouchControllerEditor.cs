/*
 * Draws the Inspector for a TouchController. It has a General Options foldout bound to two
 * serialized fields, then the base custom controller GUI, then an Add Controls foldout whose
 * buttons create touch controls as children of the controller's transform. OnEnable caches the
 * serialized properties and reads three flags from EditorPrefs, and OnInspectorGUI writes each
 * flag back when it changes, so the choices persist between sessions. Joysticks and buttons come
 * from fixed sets of prefab GUIDs shown as selection grids, while pads, regions and tilt controls
 * are built through TouchControlFactory. Each new control is passed to SelectCreatedControl, which
 * selects it only if the user opted in.
 */
using System.Collections.Generic;

using UnityEditor;
using UnityEngine;

using Rewired.ComponentControls;
using Rewired.Editor.EditorUtils;
using Rewired.Utils;

namespace Rewired.Editor.ComponentControls {
    /// <summary>
    /// Registered as the Inspector for TouchController and hidden from IntelliSense and property
    /// browsers.
    /// </summary>
    [UnityEditor.CustomEditor(typeof(Rewired.ComponentControls.TouchController))]
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    [System.ComponentModel.Browsable(false)]
    public sealed class TouchControllerEditor : CustomControllerEditor {
        /// <summary>
        /// EditorPrefs keys for the three persisted toggles; OnEnable reads each with a default of
        /// true.
        /// </summary>
        private const string PrefKeyShowGeneralOptions = "Rewired.ComponentControls.TouchController.ShowGeneralOptions";
        private const string PrefKeyShowAddControls = "Rewired.ComponentControls.TouchController.ShowAddControls";
        private const string PrefKeySelectControlOnCreate = "Rewired.ComponentControls.TouchController.SelectControlOnCreate";

        private SerializedProperty _disableMouseInputWhenEnabledProp;
        private SerializedProperty _useCustomControllerProp;

        /// <summary>
        /// Static, so these flags are shared by every open TouchControllerEditor and are reloaded
        /// from EditorPrefs whenever one is enabled.
        /// </summary>
        private static bool _showGeneralOptions;
        private static bool _showAddControls;
        private static bool _selectControlOnCreate;
        /// <summary>
        /// Set by InitializeStyles so the styles are built only on the first GUI pass, not on every
        /// repaint.
        /// </summary>
        private static bool _stylesInitialized;

        private static GUIStyle _foldoutStyle;
        private static GUIStyle _prefabButtonStyle;

        /// <summary>
        /// The index picked in the selection grid of CreateFromPrefabSet is used directly as an
        /// index into these arrays, so their order sets which prefab each grid cell creates.
        /// </summary>
        private static string[] _touchJoystickPrefabGuids = new[] { "f68923a9dd2b9cc488a21461e114fa87", "47a0c6e7d6e36f54faba5d7a045b79ee", "5c521d1bed7c9f245b4cf8048d31aba6", "3ac7d71891031f342b88184a4d323013", "0686f9c076fd6774ead7396833ca62e4" };
        private static string[] _touchButtonPrefabGuids = new[] { "7c072e49f26f2814ab2de2b616c1d4b8", "68de740e0e61e9741904c17e65592b94", "84ad8947967ac4c4f90ac67bb381529e", "8711b5b1c35af8a4cae8214b74dae048" };

        /// <summary>
        /// Calls base setup first, then caches the property handles so OnInspectorGUI does not look
        /// them up by name on each pass.
        /// </summary>
        protected override void OnEnable() {
            base.OnEnable();

            // Get properties
            _disableMouseInputWhenEnabledProp = serializedObject.FindProperty("_disableMouseInputWhenEnabled");
            _useCustomControllerProp = serializedObject.FindProperty("_useCustomController");

            // Initialize flags
            _showGeneralOptions = EditorPrefs.GetBool(PrefKeyShowGeneralOptions, true);
            _showAddControls = EditorPrefs.GetBool(PrefKeyShowAddControls, true);
            _selectControlOnCreate = EditorPrefs.GetBool(PrefKeySelectControlOnCreate, true);
        }

        public override void OnInspectorGUI() {
            if (!_stylesInitialized) {
                // Initialize styles
                InitializeStyles();
            }

            // The transform of the inspected controller becomes the parent of every control
            // created below.
            var touchController = target as TouchController;

            serializedObject.Update();
            EditorGUILayout.Space();

            // General Options
            EditorGUI.BeginChangeCheck();
            // The change check wraps only the foldout, so the pref is written and scene views are
            // repainted only when the user toggles it.
            _showGeneralOptions = EditorGUILayout.Foldout(_showGeneralOptions, "General Options", _foldoutStyle);
            if (EditorGUI.EndChangeCheck()) {
                EditorPrefs.SetBool(PrefKeyShowGeneralOptions, _showGeneralOptions);
                SceneView.RepaintAll();
            }
            if (_showGeneralOptions) {
                EditorGUILayout.PropertyField(_disableMouseInputWhenEnabledProp);
                EditorGUILayout.PropertyField(_useCustomControllerProp);
                EditorGUILayout.Space();
            }
            // Edits are applied before the base GUI draws, and the base GUI is given the current
            // toggle value from the same pass.
            serializedObject.ApplyModifiedProperties();

            DoOnInspectorGUI(_useCustomControllerProp.boolValue);

            // Add Controls
            EditorGUI.BeginChangeCheck();
            _showAddControls = EditorGUILayout.Foldout(_showAddControls, "Add Controls", _foldoutStyle);
            if (EditorGUI.EndChangeCheck()) {
                EditorPrefs.SetBool(PrefKeyShowAddControls, _showAddControls);
                SceneView.RepaintAll();
            }
            if (_showAddControls) {
                // Select control on create
                var selectOnCreate = EditorGUILayout.Toggle(new UnityEngine.GUIContent("Select Control On Creation", "If enabled, the newly created control will be selected after it is created. Otherwise the current object will remain selected."), _selectControlOnCreate);
                // Writes the pref only when the toggle really changed, not on every GUI pass.
                if (selectOnCreate != _selectControlOnCreate) { // changed
                    EditorPrefs.SetBool(PrefKeySelectControlOnCreate, selectOnCreate);
                }
                _selectControlOnCreate = selectOnCreate;

                // Add buttons
                UnityEngine.GameObject newControl;
                int prefabCount;

                using (new GuiLayoutScope(true, _prefabButtonStyle)) {
                    UnityEngine.GUILayout.Label("Add Touch Joystick", UnityEditor.EditorStyles.boldLabel);
                    // A GameObject is returned only during the pass in which a grid cell is
                    // clicked; otherwise the result is null and nothing is selected.
                    newControl = CreateFromPrefabSet(_touchJoystickPrefabGuids, "Touch Joystick", touchController.transform, out prefabCount);
                    if (newControl) {
                        SelectCreatedControl(newControl);
                    }
                }

                using (new GuiLayoutScope(true, _prefabButtonStyle)) {
                    UnityEngine.GUILayout.Label("Add Touch Button", UnityEditor.EditorStyles.boldLabel);
                    // Prefabs
                    SelectCreatedControl(CreateFromPrefabSet(_touchButtonPrefabGuids, "Touch Button", touchController.transform, out prefabCount));
                    // Scripted fallback: the plain button appears only when no button prefab name
                    // was found, meaning GetAssetNames returned 0.
                    if (prefabCount == 0 && UnityEngine.GUILayout.Button("Touch Button")) {
                        // Scripted
                        SelectCreatedControl(TouchControlFactory.CreateTouchButton(touchController.transform, true));
                    }
                }

                // These three controls have no prefab sets and are always built by the factory
                // under the controller's transform.
                using (new GuiLayoutScope(true, _prefabButtonStyle)) {
                    if (UnityEngine.GUILayout.Button("Add Touch Pad")) {
                        SelectCreatedControl(TouchControlFactory.CreateTouchPad(touchController.transform, true));
                    }
                    UnityEngine.GUILayout.Space(8f);

                    if (UnityEngine.GUILayout.Button("Add Touch Region")) {
                        SelectCreatedControl(TouchControlFactory.CreateTouchRegion(touchController.transform, true));
                    }
                    UnityEngine.GUILayout.Space(8f);

                    if (UnityEngine.GUILayout.Button("Add Tilt Control")) {
                        SelectCreatedControl(TouchControlFactory.CreateTiltControl(touchController.transform, true));
                    }
                }

                EditorGUILayout.Space();
            }
        }

        /// <summary>
        /// Each style is copied from an editor style only while it is still null, so the built-in
        /// styles stay unchanged; the flag then stops further calls.
        /// </summary>
        private void InitializeStyles() {
            if (_foldoutStyle == null) {
                _foldoutStyle = new GUIStyle(UnityEditor.EditorStyles.foldout);
                _foldoutStyle.fontStyle = UnityEngine.FontStyle.Bold;
            }
            if (_prefabButtonStyle == null) {
                _prefabButtonStyle = new GUIStyle(GUI.skin.box);
                _prefabButtonStyle.padding = new RectOffset(10, 10, 10, 10);
                _prefabButtonStyle.margin = new RectOffset(0, 0, 10, 10);
            }
            _stylesInitialized = true;
        }

        /// <summary>
        /// Sets the editor selection to the new object unless it is null or Select Control On
        /// Creation is off.
        /// </summary>
        private static void SelectCreatedControl(UnityEngine.GameObject obj) {
            if (obj == null) {
                return;
            }
            if (!_selectControlOnCreate) {
                return;
            }
            Selection.activeObject = obj;
        }

        /// <summary>
        /// Draws a selection grid of the prefabs in the set and instantiates the chosen one.
        /// </summary>
        /// <returns>The instantiated prefab, or null if none was chosen.</returns>
        /// <param name="prefabSetIds">Prefab GUIDs.</param>
        private static UnityEngine.GameObject CreateFromPrefabSet(string[] prefabSetIds, string prefabName, UnityEngine.Transform parent, out int count) {
            // The list is borrowed inside a using block and disposed at its end; only the
            // GUIContent array built from it is used after that.
            using (var resultNames = TempListPool.GetTList<string>()) {
                // Get names of all prefabs in output buffer
                count = Rewired.Editor.EditorUtils.AssetTools.GetAssetNames<UnityEngine.GameObject>(prefabSetIds, ((System.Collections.Generic.List<string>)resultNames));

                if (count > 0) {
                    for (int i = 0; i < resultNames.list.Count; ++i) {
                        // Rewrites each asset name in place into display form for the grid labels.
                        resultNames.list[i] = CodeTools.VariableNameToDisplayName(resultNames.list[i]);
                    }

                    var guiContents = GUITools.ToGUIContentArray(resultNames.list.ToArray());
                    // Passing -1 as the current selection leaves every cell unselected, and a
                    // click returns that cell's index, so sel >= 0 works like a button press. With
                    // three columns, five joystick prefabs lay out as a row of 3 and a row of 2.
                    int sel = UnityEngine.GUILayout.SelectionGrid(-1, guiContents, 3);

                    if (sel >= 0) {
                        // The grid index picks the GUID at the same position; prefabName and
                        // parent are passed to the instantiation helper.
                        return Rewired.Editor.EditorUtils.UnityTools.InstantiatePrefabByGuid(prefabSetIds[sel], prefabName, parent, true, true);
                    }
                }
            }
            // Null when no prefab name was found or no cell was clicked.
            return null;
        }
    }
}
