/*
 * Editor menu commands that create input-related assets and scene objects and run setup actions.
 * ScriptableObject items go through the nested AssetCreator, which saves a new asset into the
 * folder chosen in the Project window. The two hardware map creators then write a fresh GUID into
 * the saved asset. Scene commands instantiate prefabs found by asset GUID or build objects in
 * code, link an InputManager_Base found in the scene into the new components, and register each
 * new object with Undo. Touch-control commands share a fallback chain for choosing a parent: an
 * ancestor of the selection, then any active instance, then a newly built controller, which in
 * turn brings in a canvas and an event system when needed.
 */
using UnityEngine;
using UnityEditor;
using System.IO;
using System.Reflection;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Rewired.Data;
using Rewired.Data.Mapping;
using Rewired.Utils;
using Rewired.ComponentControls;

namespace Rewired.Editor {
	[CustomObfuscation(rename = false)]
	[CustomClassObfuscation(renamePrivateMembers = true, renamePubIntMembers = false)]
	internal sealed class MenuItems {

        /// <summary>
        /// Layer name passed to LayerMask.NameToLayer for the canvas, touch controller and custom
        /// controller objects built below.
        /// </summary>
        const string canvasLayerName = "UI";

		#region ScriptableObject Menu Items

		[MenuItem("Assets/Create/Rewired/Controller Data Files")]
		[MenuItem("Window/Rewired/Create/Other Assets/Controller Data Files")]
		public static void CreateAssetControllerDataFiles() {
			AssetCreator.CreateAssetFile<ControllerDataFiles>(true);
        }

		[MenuItem("Assets/Create/Rewired/Editor Settings")]
		[MenuItem("Window/Rewired/Create/Other Assets/Editor Settings")]
		public static void CreateAssetEditorData() {
			AssetCreator.CreateAssetFile<Rewired.Data.EditorSettings>(true);
		}

		[MenuItem("Assets/Create/Rewired/Hardware Joystick Map")]
		[MenuItem("Window/Rewired/Create/Other Assets/Hardware Joystick Map")]
		public static void CreateAssetHardwareJoystickMap() {
			// The path returned by CreateAssetFile is used to reload the saved asset, so the
			// identifier can be written through its serialized form.
			string path = AssetCreator.CreateAssetFile<HardwareJoystickMap>(false);
			var data = (HardwareJoystickMap)AssetDatabase.LoadAssetAtPath(path, typeof(HardwareJoystickMap));
			// If nothing loads at that path, the method stops without assigning an identifier.
			if(data == null) return;
			// Each new map receives its own freshly generated GUID string in controllerGuid.
			// SetDirty and SaveAssets then write the change to disk, because CreateAssetFile saved
			// the asset before this value existed.
			Editor.EditorUtils.SerializedObjectTools.SetSerializedProperty(data, "controllerGuid", System.Guid.NewGuid().ToString());
			EditorUtility.SetDirty(data);
			AssetDatabase.SaveAssets();
		}

		[MenuItem("Assets/Create/Rewired/Hardware Joystick Template Map")]
		[MenuItem("Window/Rewired/Create/Other Assets/Hardware Joystick Template Map")]
		public static void CreateAssetHardwareJoystickTemplateMap() {
			// Same sequence as the joystick map above, but the identifier goes into templateGuid.
			string path = AssetCreator.CreateAssetFile<HardwareJoystickTemplateMap>(false);
			var data = (HardwareJoystickTemplateMap)AssetDatabase.LoadAssetAtPath(path, typeof(HardwareJoystickTemplateMap));
			if(data == null) return;
			Editor.EditorUtils.SerializedObjectTools.SetSerializedProperty(data, "templateGuid", System.Guid.NewGuid().ToString());
			EditorUtility.SetDirty(data);
			AssetDatabase.SaveAssets();
		}

		#endregion

		#region Rewired Input Manager Menu Item

		[MenuItem("Window/Rewired/Create/Input Manager")]
		[MenuItem("GameObject/Create Other/Rewired/Input Manager")]
		public static void CreateInputManager() {
			// The manager type is resolved by name at runtime. A null result means it is absent
			// from the build assemblies, and nothing is created.
			var type = Rewired.Utils.ReflectionTools.GetTypeInUnityBuildAssembly("Rewired.InputManager", false);

			if(type == null) {
				Logger.LogError("Unable to find InputManager class! Please reinstall Rewired.", false);
				return;
			}
            string objName = Editor.EditorUtils.UnityTools.GetUniqueNameForSibling(null, "Rewired Input Manager");
			// The object is created at scene root with the manager component already attached
			// through the type array.
			var go = new GameObject(objName, new System.Type[] { type });

			// Try to find DataFiles asset and set it in InputManager
			string dataFilesPath = AssetDatabase.GUIDToAssetPath(Constants.controllerDataFilesAssetSaveGuid);
			// The data files asset is located by a fixed GUID constant. GUIDToAssetPath gives an
			// empty string when no asset has that GUID, which sends control to the warning in the
			// else branch.
			if(dataFilesPath != null && dataFilesPath != string.Empty) {
				var data = AssetDatabase.LoadAssetAtPath(dataFilesPath, typeof(ControllerDataFiles)) as ControllerDataFiles;
				if(data != null) {
					// The field is looked up on InputManager_Base rather than on the component's
					// runtime type, because GetField with NonPublic does not return private fields
					// declared on a base class. The value is then set on the component instance.
					FieldInfo dataFieldsField = typeof(InputManager_Base).GetField("_controllerDataFiles", BindingFlags.Instance | BindingFlags.NonPublic);
					dataFieldsField.SetValue(go.GetComponent(type), data);
				} else {
					Logger.LogWarning("DataFiles not found at expected Guid! If you have deleted the original DataFiles file, you must manually link your DataFiles file to the Input Manager in the inspector before you can use it.");
					return;
				}
			} else {
				Logger.LogWarning("DataFiles not found at expected Guid! If you have deleted the original DataFiles file, you must manually link your DataFiles file to the Input Manager in the inspector before you can use it.");
				return;
			}

            // Registering with Undo lets a single undo step remove the new manager object.
            if(go != null) Undo.RegisterCreatedObjectUndo(go, "Create " + go.name);
		}

		#endregion

		#region Control Mapper Menu Item

		[MenuItem("GameObject/Create Other/Rewired/UI/Control Mapper")]
		[MenuItem("GameObject/UI/Rewired/Control Mapper")]
		[MenuItem("Window/Rewired/Create/UI/Control Mapper")]
		public static void CreateControlMapper() {
			if(Rewired.Utils.UnityTools.unityVersion < Rewired.Utils.UnityTools.UnityVersion.Unity_4_6) {
				Logger.LogError("Unity 4.6+ is required to use Control Mapper!", false);
				return;
			}

			// The prefab is located by its asset GUID, so it resolves even if the prefab file has
			// been moved or renamed within the project.
			var prefab = Editor.EditorUtils.AssetTools.LoadAssetFromGUID<GameObject>("03b9a6db219d12e4f8ec2934e0c7e721");
			if(prefab == null) { Logger.LogError("Control Mapper prefab is missing! Have you installed Control Mapper? You can install it from the menu:\n\nWindow -> Rewired -> Extras -> Control Mapper -> Install", false); return; }
            var go = Object.Instantiate<GameObject>(prefab);
            if(go == null) return;

            // FindObjectOfType returns an active manager in the open scenes, or null. With no
            // manager present, the new Control Mapper keeps whatever reference the prefab holds.
            var inputManager = Object.FindObjectOfType<InputManager_Base>();
            if(inputManager != null) {
                // The Control Mapper type and its private _rewiredInputManager field are found by
                // reflection. Each lookup is null-checked, so a missing type, component or field
                // just skips the linking.
                var type = Rewired.Utils.ReflectionTools.GetTypeInUnityBuildAssembly("Rewired.UI.ControlMapper.ControlMapper", false);
                if(type != null) {
                    // set rewired input manager in new CM
                    var newCM = go.GetComponent(type);
                    if(newCM != null) {
                        var rewiredInputManagerField = type.GetField("_rewiredInputManager", BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.SetField);
                        if(rewiredInputManagerField != null) rewiredInputManagerField.SetValue(newCM, inputManager);
                    }
                }
            }

            // Instantiate appends "(Clone)" to the instance name; resetting it to the prefab name
            // removes that suffix.
            go.name = prefab.name;
            Undo.RegisterCreatedObjectUndo(go, "Create " + go.name);
        }

		#endregion

		#region Rewired Event System Menu Item

		[MenuItem("GameObject/UI/Rewired/Rewired Event System")]
		[MenuItem("GameObject/Create Other/Rewired/UI/Rewired Event System")]
		[MenuItem("Window/Rewired/Create/UI/Rewired Event System")]
		public static void CreateRewiredEventSystem() {
			// The helper does not register Undo itself, so each caller registers the object once
			// it has placed it.
			var go = CreateRewiredEventSystem_Internal();
			if(go == null) return;
            Undo.RegisterCreatedObjectUndo(go, "Create " + go.name);
        }

		/// <summary>
		/// Returns null when the version check fails, the prefab is missing or instantiation fails.
		/// Otherwise it returns a root-level instance that is not yet registered with Undo.
		/// </summary>
		static GameObject CreateRewiredEventSystem_Internal() {
			if(Rewired.Utils.UnityTools.unityVersion < Rewired.Utils.UnityTools.UnityVersion.Unity_4_6) {
				Logger.LogError("Unity 4.6+ is required to use Rewired Event System!", false);
				return null;
			}

			var prefab = Editor.EditorUtils.AssetTools.LoadAssetFromGUID<GameObject>("14ee31e976b2b344fb160d8a2deffe62");
			if(prefab == null) { Logger.LogError("Rewired Event System prefab is missing!", false); return null; }
			var go = Object.Instantiate<GameObject>(prefab);
			if(go == null) return null;
            go.name = Editor.EditorUtils.UnityTools.GetUniqueNameForSibling(null, "Rewired Event System");

            return go;
		}

        #endregion

        #region Touch Controls Menu Item

        /// <summary>
        /// The canvas, controller and custom-controller entry points ignore menuCommand and work
        /// from the current selection instead.
        /// </summary>
        [CustomObfuscation(rename = false)]
        public static void CreateTouchCanvas(MenuCommand menuCommand) {
            CreateTouchCanvas_Internal();
        }

		[CustomObfuscation(rename = false)]
        public static void CreateTouchController(MenuCommand menuCommand) {
            CreateTouchController_Internal();
        }

        [CustomObfuscation(rename = false)]
        public static void CreateTouchButton(MenuCommand menuCommand) {
            // Each factory call builds an unparented control. The helper then picks its parent
            // from menuCommand.context or the selection.
            CreateOrParentGameObjectInTouchController(TouchControlFactory.CreateTouchButton(null, false), menuCommand);
        }

        [CustomObfuscation(rename = false)]
        public static void CreateTouchJoystick(MenuCommand menuCommand) {
            CreateOrParentGameObjectInTouchController(TouchControlFactory.CreateTouchJoystick(null, false), menuCommand);
        }

        [CustomObfuscation(rename = false)]
        public static void CreateTouchPad(MenuCommand menuCommand) {
            CreateOrParentGameObjectInTouchController(TouchControlFactory.CreateTouchPad(null, false), menuCommand);
        }

        [CustomObfuscation(rename = false)]
        public static void CreateTouchRegion(MenuCommand menuCommand) {
            CreateOrParentGameObjectInTouchController(TouchControlFactory.CreateTouchRegion(null, false), menuCommand);
        }

        [CustomObfuscation(rename = false)]
        public static void CreateTiltControl(MenuCommand menuCommand) {
            // Tilt controls belong under a CustomController rather than a TouchController, so they
            // use the separate parenting helper.
            CreateAndParentTiltControlInTouchController(TouchControlFactory.CreateTiltControl(null, false), menuCommand);
        }

		[CustomObfuscation(rename = false)]
        public static void CreateCustomController(MenuCommand menuCommand) {
            CreateCustomController_Internal();
        }

        /// <summary>
        /// Moves rt to the point of relativeTo that sits at the centre of the Scene view camera,
        /// clamped so rt stays inside relativeTo. It also resets rt's local rotation and scale.
        /// </summary>
        private static void SetAnchoredPositionRelativeToTransform(RectTransform relativeTo, RectTransform rt) {
            if (relativeTo == null) return;
            if (rt == null) return;
            var sceneView = SceneView.lastActiveSceneView;
            // Falls back to the first open Scene view when none has been active. Without a usable
            // camera the method returns before touching rt.
            if (sceneView == null && SceneView.sceneViews.Count > 0) {
                sceneView = SceneView.sceneViews[0] as SceneView;
            }
            if (sceneView == null || sceneView.camera == null) return;

            Vector2 pos;
            var camera = sceneView.camera;
            var newPos = Vector3.zero;
            // Projects the camera's pixel centre onto relativeTo, giving a local point measured
            // from relativeTo's pivot. pixelWidth and pixelHeight are ints, so an odd size rounds
            // the centre down.
            if (RectTransformUtility.ScreenPointToLocalPointInRectangle(relativeTo, new Vector2(camera.pixelWidth / 2, camera.pixelHeight / 2), camera, out pos)) {
                // Adding size times pivot moves the origin from the pivot to the lower-left
                // corner. For example, an 800x600 parent with pivot 0.5 turns local (0,0) into
                // (400,300).
                pos.x += relativeTo.sizeDelta.x * relativeTo.pivot.x;
                pos.y += relativeTo.sizeDelta.y * relativeTo.pivot.y;
                // Clamping to the parent's rectangle means a centre outside the parent still lands
                // on one of its edges.
                pos.x = Mathf.Clamp(pos.x, 0f, relativeTo.sizeDelta.x);
                pos.y = Mathf.Clamp(pos.y, 0f, relativeTo.sizeDelta.y);
                // anchoredPosition is measured from the anchor, so the anchor's offset from the
                // corner is subtracted; with anchorMin (0.5,0.5) the (400,300) above becomes
                // (0,0). Only anchorMin is used, which is the anchor point when anchorMin equals
                // anchorMax.
                newPos.x = pos.x - relativeTo.sizeDelta.x * rt.anchorMin.x;
                newPos.y = pos.y - relativeTo.sizeDelta.y * rt.anchorMin.y;
                var min = Vector3.zero;
                // min and max keep the whole child inside the parent. For the 800x600 parent and a
                // 100x100 child with pivot 0.5, x spans -350..350 and y spans -250..250.
                min.x = relativeTo.sizeDelta.x * (0f - relativeTo.pivot.x) + rt.sizeDelta.x * rt.pivot.x;
                min.y = relativeTo.sizeDelta.y * (0f - relativeTo.pivot.y) + rt.sizeDelta.y * rt.pivot.y;
                var max = Vector3.zero;
                max.x = relativeTo.sizeDelta.x * (1f - relativeTo.pivot.x) - rt.sizeDelta.x * rt.pivot.x;
                max.y = relativeTo.sizeDelta.y * (1f - relativeTo.pivot.y) - rt.sizeDelta.y * rt.pivot.y;
                // Example: a centre 500 units left of the parent's pivot gives pos.x = -100, which
                // clamps to 0. newPos.x is then -400, which clamps to -350.
                newPos.x = Mathf.Clamp(newPos.x, min.x, max.x);
                newPos.y = Mathf.Clamp(newPos.y, min.y, max.y);
            }
            // Assigned even when the projection fails, in which case newPos is still zero.
            rt.anchoredPosition = newPos;
            rt.localRotation = Quaternion.identity;
            rt.localScale = Vector3.one;
        }

        /// <summary>
        /// The right-clicked object is used as parent when it is, or lies beneath, a
        /// TouchController. Otherwise the fallback search finds or builds one.
        /// </summary>
        private static void CreateOrParentGameObjectInTouchController(GameObject result, MenuCommand menuCommand) {
            GameObject go = menuCommand.context as GameObject;
            if (go == null || go.GetComponentInParent<TouchController>() == null) {
                go = FindAppropriateParentForTouchControlGameObjectWithTouchController();
            }

            // The name is made unique among the chosen parent's children.
            result.name = GameObjectUtility.GetUniqueNameForSibling(go.transform, result.name);
            // Creation is registered first, and the reparenting is then recorded as its own Undo
            // operation.
            Undo.RegisterCreatedObjectUndo(result, "Create " + result.name);
            Undo.SetTransformParent(result.transform, go.transform, "Parent " + result.name);
            // SetParentAndAlign also gives the control the parent's layer and resets its local
            // transform.
            GameObjectUtility.SetParentAndAlign(result, go);
            // Only a parent chosen automatically triggers the Scene view placement. A control
            // created on a right-clicked object keeps the aligned position.
            if (go != menuCommand.context) SetAnchoredPositionRelativeToTransform(go.GetComponent<RectTransform>(), result.GetComponent<RectTransform>());
            // Selecting the result shows the new control in the Inspector.
            Selection.activeGameObject = result;
        }

        /// <summary>
        /// Same flow as the touch-control helper above, with CustomController as the required
        /// ancestor.
        /// </summary>
        private static void CreateAndParentTiltControlInTouchController(GameObject result, MenuCommand menuCommand) {
            GameObject go = menuCommand.context as GameObject;
            if (go == null || go.GetComponentInParent<CustomController>() == null) {
                go = FindAppropriateParentForTouchControlGameObjectWithCustomController();
            }

            result.name = GameObjectUtility.GetUniqueNameForSibling(go.transform, result.name);
            Undo.RegisterCreatedObjectUndo(result, "Create " + result.name);
            Undo.SetTransformParent(result.transform, go.transform, "Parent " + result.name);
            GameObjectUtility.SetParentAndAlign(result, go);
            if (go != menuCommand.context) SetAnchoredPositionRelativeToTransform(go.GetComponent<RectTransform>(), result.GetComponent<RectTransform>());
            Selection.activeGameObject = result;
        }

        private static void CreateEventSystem(bool select) {
            CreateEventSystem(select, null);
        }

        private static void CreateEventSystem(bool select, GameObject parent) {
            // A Rewired event system is created only when FindObjectOfType finds no EventSystem.
            // With select true, the selection moves only when one already existed.
            var esys = Object.FindObjectOfType<EventSystem>();
            if (esys == null) {
                var eventSystem = CreateRewiredEventSystem_Internal();
                if (eventSystem != null) {
                    // parent may be null, which leaves the event system at scene root; Undo is
                    // registered after the parenting.
                    GameObjectUtility.SetParentAndAlign(eventSystem, parent);
                    Undo.RegisterCreatedObjectUndo(eventSystem, "Create " + eventSystem.name);
                }
            }
            if (select && esys != null) {
                Selection.activeGameObject = esys.gameObject;
            }
        }

        /// <summary>
        /// Preference order: an active Canvas above the selection, then any active Canvas in the
        /// scene, then a newly built touch canvas.
        /// </summary>
        private static GameObject GetOrCreateCanvas() {
            GameObject go = Selection.activeGameObject;
            Canvas canvas = go != null ? go.GetComponentInParent<Canvas>() : null;
            if (canvas != null && canvas.gameObject.activeInHierarchy) return canvas.gameObject;
            canvas = Object.FindObjectOfType(typeof(Canvas)) as Canvas;
            if (canvas != null && canvas.gameObject.activeInHierarchy) return canvas.gameObject;
            return CreateTouchCanvas_Internal();
        }

        /// <summary>
        /// Same three-step preference, applied to TouchController. The created fallback is itself
        /// parented under a canvas.
        /// </summary>
        private static GameObject FindAppropriateParentForTouchControlGameObjectWithTouchController() {
            GameObject go = Selection.activeGameObject;
            TouchController touchController = null;
            if (go != null) {
                touchController = go.GetComponentInParent<TouchController>();
            }
            if (touchController != null && touchController.gameObject.activeInHierarchy) return touchController.gameObject;
            touchController = Object.FindObjectOfType(typeof(TouchController)) as TouchController;
            if (touchController == null || !touchController.gameObject.activeInHierarchy) {
                return CreateTouchController_Internal();
            }
            return touchController.gameObject;
        }

        /// <summary>
        /// Same preference for CustomController. The created fallback goes under the current
        /// selection.
        /// </summary>
        private static GameObject FindAppropriateParentForTouchControlGameObjectWithCustomController() {
            GameObject go = Selection.activeGameObject;
            CustomController customController = null;
            if (go != null) {
                customController = go.GetComponentInParent<CustomController>();
            }
            if (customController != null && customController.gameObject.activeInHierarchy) return customController.gameObject;
            customController = Object.FindObjectOfType(typeof(CustomController)) as CustomController;
            if (customController != null && customController.gameObject.activeInHierarchy) return customController.gameObject;
            return CreateCustomController_Internal();
        }

        private static GameObject CreateTouchCanvas_Internal() {
            // The name is made unique among root objects, since a null parent means the scene
            // root.
            var go = new GameObject(GameObjectUtility.GetUniqueNameForSibling(null, "Rewired Touch Control Canvas"));
            go.layer = LayerMask.NameToLayer(canvasLayerName);
            var canvas = go.AddComponent<Canvas>();
            // Overlay mode draws on top of the screen without needing a camera.
            canvas.renderMode = UnityEngine.RenderMode.ScreenSpaceOverlay;
            var scaler = go.AddComponent<CanvasScaler>();
            // Scales against an 800x600 reference, and matchWidthOrHeight 0 makes the scale follow
            // screen width only.
            scaler.uiScaleMode = CanvasScaler.ScaleMode.ScaleWithScreenSize;
            scaler.referenceResolution = new Vector2(800f, 600f);
            scaler.matchWidthOrHeight = 0f;
            scaler.referencePixelsPerUnit = 100f;
            // The GraphicRaycaster lets graphics on this canvas receive pointer events, which also
            // need the event system created next.
            go.AddComponent<GraphicRaycaster>();
            Undo.RegisterCreatedObjectUndo(go, "Create " + go.name);
            CreateEventSystem(false);
            return go;
        }

        private static GameObject CreateTouchController_Internal() {
            GameObject go = new GameObject("Touch Controller");
            go.layer = LayerMask.NameToLayer(canvasLayerName);
            RectTransform rectTransform = go.AddComponent<RectTransform>();
            // Anchors spanning 0..1 with a zero sizeDelta stretch the controller to fill its
            // parent exactly.
            rectTransform.anchorMin = new Vector2(0f, 0f);
            rectTransform.anchorMax = new Vector2(1f, 1f);
            rectTransform.sizeDelta = new Vector2(0f, 0f);
            TouchController component = go.AddComponent<TouchController>();
            // Links the first InputManager_Base found in the scene; this is null when none is
            // open.
            component.rewiredInputManager = GameObject.FindObjectOfType<InputManager_Base>();
            Undo.RegisterCreatedObjectUndo(go, "Create " + go.name);
            CreateEventSystem(false);
            // GetOrCreateCanvas may build a new canvas here, after the controller itself was
            // registered with Undo.
            var canvas = GetOrCreateCanvas();
            GameObject gameObject = Selection.activeGameObject;
            var parent = canvas;
            // The selection becomes the parent only if it is the canvas or lies inside it;
            // otherwise the canvas is used. Either way the controller ends up under that Canvas.
            if (gameObject != null && (gameObject == canvas || gameObject.transform.IsChildOf(canvas.transform))) {
                parent = gameObject;
            }
            go.name = GameObjectUtility.GetUniqueNameForSibling(parent.transform, go.name);
            // Parenting without keeping world position preserves the stretch set above.
            // Undo.SetTransformParent then records the change.
            go.transform.SetParent(parent.transform, false);
            Undo.SetTransformParent(go.transform, parent.transform, "Parent " + go.name);
            GameObjectUtility.SetParentAndAlign(go, parent);
            return go;
        }

        private static GameObject CreateCustomController_Internal() {
            // Unlike the touch controller, no RectTransform or canvas is set up here. The object
            // goes under the current selection, or at the scene root when nothing is selected.
            var go = new GameObject("Custom Controller");
            go.layer = LayerMask.NameToLayer(canvasLayerName);
            var component = go.AddComponent<CustomController>();
            component.rewiredInputManager = GameObject.FindObjectOfType<InputManager_Base>();
            Undo.RegisterCreatedObjectUndo(go, "Create " + go.name);
            CreateEventSystem(false);
            var targetParent = Selection.activeGameObject;
            Transform parentTransform = targetParent != null ? targetParent.transform : null;
            go.name = GameObjectUtility.GetUniqueNameForSibling(parentTransform, go.name);
            go.transform.SetParent(parentTransform, false);
            // Undo parenting and alignment are applied only when there is a selection to parent
            // under.
            if (targetParent != null) {
                Undo.SetTransformParent(go.transform, targetParent.transform, "Parent " + go.name);
                GameObjectUtility.SetParentAndAlign(go, targetParent);
            }
            return go;
        }
        #endregion

        #region Menu Item Menu

        [MenuItem("Window/Rewired/Setup/Run Installer")]
        public static void Window_RunInstall() {
            // Each setup entry below forwards a fixed identifier string and a flag to the matching
            // Installer method.
            Installer.Install(true);
        }

        [MenuItem("Window/Rewired/Setup/Install Platform Support/Windows 8 App Store")]
        public static void Window_InstallPlatform_Win8Store() {
            Installer.InstallPlatformSupport("Windows 8 App Store", false);
        }

        [MenuItem("Window/Rewired/Setup/Install Platform Support/Windows 10 Universal")]
        public static void Window_InstallPlatform_UWP() {
            Installer.InstallPlatformSupport("Windows 10 Universal", false);
        }

        [MenuItem("Window/Rewired/Setup/Install Libraries/SDL2")]
        public static void Window_InstallLibraries_SDL2() {
            Installer.InstallLibraries("SDL2", false);
        }

        [MenuItem("Window/Rewired/Integration/Unity UI/Install")]
        public static void Window_Integration_UnityUI() {
            Installer.InstallIntegration("UnityUI", false);
        }

        [MenuItem("Window/Rewired/Integration/UFPS/Install Integration Pack")]
        public static void Window_Integration_UFPS() {
            Installer.InstallIntegration("UFPS", false);
        }

        [MenuItem("Window/Rewired/Integration/Behavior Designer/Install Integration Pack")]
        public static void Window_Integration_BehaviorDesigner() {
            Installer.InstallIntegration("BehaviorDesigner", false);
        }

        [MenuItem("Window/Rewired/Integration/PlayMaker/Install Integration Pack")]
        public static void Window_Integration_PlayMaker() {
            Installer.InstallIntegration("PlayMaker", false);
        }

        [MenuItem("Window/Rewired/Integration/uFS/Install Integration Pack")]
        public static void Window_Integration_uFS() {
            Installer.InstallIntegration("uFS", false);
        }

        [MenuItem("Window/Rewired/Extras/Control Mapper/Install")]
        public static void Window_Extras_ControlMapper() {
            Installer.InstallExtras("ControlMapper", false);
        }

        [MenuItem("Window/Rewired/Extras/Touch Controls/Install")]
        public static void Window_Extras_TouchControls() {
            Installer.InstallExtras("TouchControls", false);
        }

        [MenuItem("Window/Rewired/Extras/Unity Input Override/Install")]
        public static void Window_Extras_UnityInptOverride() {
            Installer.InstallExtras("UnityInputOverride", false);
        }

        [MenuItem("Window/Rewired/Help/Website")]
        public static void Window_Website() {
            // The help entries open web pages in the default browser.
            Application.OpenURL("http://vendor.example/projects/rewired");
        }

        [MenuItem("Window/Rewired/Help/Documentation")]
        public static void Window_Documentation() {
            Application.OpenURL("http://vendor.example/projects/rewired/docs");
        }

        [MenuItem("Window/Rewired/Help/Support")]
        public static void Window_Support() {
            Application.OpenURL("http://vendor.example/projects/rewired/support");
        }

        [MenuItem("Window/Rewired/Help/About")]
        public static void Window_About() {
            // The dialog shows the version string reported by ReInput.programVersion.
            string ver = Rewired.ReInput.programVersion;
            EditorUtility.DisplayDialog("About Rewired", "Rewired " + ver + "\n\n" + "Copyright ©2017 Example Author, Example Vendor. All rights reserved." + "\n\n" + "http://www.vendor.example", "Close");
        }

		[MenuItem("Window/Rewired/Global Options")]
		private static void Window_GlobalOptions() {
			// GetWindow opens the options window or focuses the existing one, then sets its title.
			GlobalOptionsWindow window = (GlobalOptionsWindow)EditorWindow.GetWindow(typeof(GlobalOptionsWindow));
			window.title = "Rewired Global Options";
		}
        #endregion
        #region ScriptableObject Creation Code

        /// <summary>
        /// Shared by the asset menu items; it creates the ScriptableObject, saves it and reports
        /// where it went.
        /// </summary>
        private static class AssetCreator {

            public static string CreateAssetFile<T>(bool setSelection = true) where T : ScriptableObject {
                var data = ScriptableObject.CreateInstance<T>();

                // The target folder comes from the Project selection. With nothing selected the
                // path is empty and Assets is used; a selected file is cut back to its folder; a
                // selected folder, having no extension, is used as is.
                string path = AssetDatabase.GetAssetPath(Selection.activeObject);
                if(path == "") 
                {
                    path = "Assets";
                } 
                else if(Path.GetExtension(path) != "") 
                {
                    path = path.Replace(Path.GetFileName(path), "");
                }

                // Example: with folder Assets/Input and T HardwareJoystickMap, this asks for
                // Assets/Input/New HardwareJoystickMap.asset. GenerateUniqueAssetPath alters the
                // name if that path is already taken.
                string assetPathAndName = AssetDatabase.GenerateUniqueAssetPath(path + "/New " + typeof(T).Name + ".asset");

                AssetDatabase.CreateAsset(data, assetPathAndName);

                // Saving before returning puts the asset on disk, so callers can reload it from
                // the returned path.
                AssetDatabase.SaveAssets();
                EditorUtility.FocusProjectWindow();
                if(setSelection) Selection.activeObject = data;
                // Returns the project-relative path actually used, which may differ from the
                // requested name.
                return assetPathAndName;
            }
        }

		#endregion
	}
}
