namespace Rewired.Editor {
    using System;
    using System.Collections.Generic;
    using UnityEngine;
    using UnityEditor;
    using Rewired.Utils;
    using Rewired.Data;
    using Rewired.Data.Mapping;

    [CustomClassObfuscation(renamePubIntMembers = false, renamePrivateMembers = true)]
    public partial class HardwareJoystickMapEditor : EditorWindow {
		/// <summary>
		/// Upper bound on how many elements a map may hold.
		/// </summary>
		private const int MaxElementCount = 500;
    	/// <summary>
    	/// Minimum height, in GUI units, of the element list area.
    	/// </summary>
    	private const float ListMinHeight = 480f;

		private const string SettingsLabel = "Settings";
		private const string ElementIdentifiersLabel = "Element Identifiers";
		private const string CompoundElementsLabel = "Compound Elements";
		private const string WinDirectInputLabel = "Win Direct Input";
		private const string WinRawInputLabel = "Win Raw Input";
		private const string WinXInputLabel = "Win XInput";
		private const string OsxNativeLabel = "OSX Native";
		private const string LinuxNativeLabel = "Linux Native";
		private const string UwpNativeLabel = "UWP Native";
		private const string WindowsFallbackLabel = "Windows Fallback"; 
		private const string UwpFallbackLabel = "UWP Fallback"; 
		private const string OsxFallbackLabel = "OSX Fallback"; 
		private const string LinuxFallbackLabel = "Linux Fallback"; 
		private const string LinuxPreConfigFallbackLabel = "Linux FB (pre-config)"; 
		private const string AndroidFallbackLabel = "Android Fallback"; 
		private const string IosFallbackLabel = "iOS Fallback"; 
		private const string WindowsPhone8FallbackLabel = "Windows Phone 8 Fallback"; 
		private const string BlackberryFallbackLabel = "Blackberry Fallback"; 
		private const string Ps3FallbackLabel = "PS3 Fallback"; 
		private const string Ps4FallbackLabel = "PS4 Fallback"; 
		private const string PsmFallbackLabel = "PSM Fallback"; 
		private const string PsVitaFallbackLabel = "PSVita Fallback"; 
		private const string XBox360FallbackLabel = "XBox 360 Fallback"; 
		private const string XBoxOneFallbackLabel = "XBox One Fallback"; 
		private const string WiiFallbackLabel = "Wii Fallback"; 
		private const string WiiUFallbackLabel = "WiiU Fallback"; 
		private const string AmazonFireTvLabel = "Amazon Fire TV"; 
		private const string RazerForgeTvLabel = "Razer Forge TV"; 
		private const string OuyaLabel = "Ouya";
		private const string XBoxOneLabel = "XBox One"; 
		private const string Ps4Label = "PS4";
		private const string SwitchLabel = "Switch";
		private const string InternalDriverLabel = "Internal Driver";
		private const string LinuxSdl2Label = "Linux (SDL2)";
		private const string WindowsSdl2Label = "Windows (SDL2)";
		private const string OsxSdl2Label = "OSX (SDL2)";
		private const string MatchingCriteriaLabel = "Matching Criteria";
		private const string AxesLabel = "Axes";
		private const string ButtonsLabel = "Buttons";

        /// <summary>
        /// A static field is not serialized by Unity even with SerializeField, so this reference is
        /// lost after a domain reload.
        /// </summary>
        [CustomObfuscation(rename = false)]
        [SerializeField]
        private static HardwareJoystickMapEditor thisWindow;

        [SerializeField, CustomObfuscation(rename=false)]
        private HardwareJoystickMap owner;
        /// <summary>
        /// Kept out of serialization, so the dirty state resets to false whenever the window object
        /// is recreated.
        /// </summary>
        [NonSerialized]
        private bool isDirty;
        [SerializeField, CustomObfuscation(rename = false)]
        public bool firstRun;
        [SerializeField, CustomObfuscation(rename = false)]
        private bool editorIsPlaying;
        private bool ownerLoaded;

    	[SerializeField, CustomObfuscation(rename = false)]
        private List<UnityEngine.Object> tempObjects;

		[SerializeField, CustomObfuscation(rename = false)]
        private Vector2 mainScrollViewPos;
		[SerializeField, CustomObfuscation(rename = false)]
        private Vector2[] pageScrollViews;
		[SerializeField, CustomObfuscation(rename = false)]
        private int pageScrollViewCounter;

		/// <summary>
		/// Returns the current counter value, then advances it, so each call during a draw hands
		/// out the next slot in pageScrollViews. The array grows by one zero vector once the
		/// counter reaches Length - 1; for example, with Length 3 the third call returns 2 and
		/// grows the array to 4, so the slot just returned and one spare after it always exist.
		/// </summary>
		private int nextPageScrollViewIndex { get {
			int index = pageScrollViewCounter;
			pageScrollViewCounter++;
			// The existing note refers to the spare slot; comparing against Length - 1 rather than
			// Length keeps one unused entry beyond the counter at all times, so pageScrollViews
			// must start with at least one element or the first call indexes past the end.
			if(pageScrollViewCounter >= pageScrollViews.Length - 1) { // keep an extra value to prevent errors
				ArrayTools.Add<Vector2>(ref pageScrollViews, Vector2.zero);
			}
			return index;
		}}

		[SerializeField, CustomObfuscation(rename = false)]
		private PageSet mainPageSet;
		[SerializeField, CustomObfuscation(rename = false)]
		private PageSet subPageSet;
		[SerializeField, CustomObfuscation(rename = false)]
		private PageSet directInputPageSet;
		[SerializeField, CustomObfuscation(rename = false)]
		private PageSet xInputPageSet;
		[SerializeField, CustomObfuscation(rename = false)]
		private PageSet osxPageSet;
		[SerializeField, CustomObfuscation(rename = false)]
		private PageSet linuxPageSet;
		[SerializeField, CustomObfuscation(rename = false)]
		private PageSet windowsUWPPageSet;
		[SerializeField, CustomObfuscation(rename = false)]
		private PageSet fallbackPageSet;
		[SerializeField, CustomObfuscation(rename = false)]
		private PageSet ouyaPageSet;
		[SerializeField, CustomObfuscation(rename = false)]
		private PageSet xboxOnePageSet;
		[SerializeField, CustomObfuscation(rename = false)]
		private PageSet ps4PageSet;
		[SerializeField, CustomObfuscation(rename = false)]
		private PageSet switchPageSet;
		[SerializeField, CustomObfuscation(rename = false)]
		private PageSet internalDriverPageSet;
        [SerializeField, CustomObfuscation(rename = false)]
        private PageSet sdl2PageSet;

        private GUIStyle HeaderStyle;
        private GUIStyle LabelStyle;
        private GUIStyle BoxStyle;
        private GUIStyle BoxStyle2;

		#region Unity Serialize

		/// <summary>
		/// Direction names and their values are parallel arrays and must keep the same length and
		/// order.
		/// </summary>
		[SerializeField, CustomObfuscation(rename = false)]
		private string[] fourWayHatDirectionNames;

		[SerializeField, CustomObfuscation(rename = false)]
		 private int[] fourWayHatDirectionValues;

		#endregion

		private float lastPollTime;
		private SerializedPropertyCache propertyCache;

        #region Editor Map Loading

		/// <summary>
		/// Editor controls for the elements of the loaded map; the DrawRow delegates below each
		/// draw one kind of row from a SerializedProperty, and all but DrawRow03 also take an int.
		/// </summary>
		private List<EditorControl> mapElements;
		private Action<SerializedProperty, int> DrawRow01;
		private Action<SerializedProperty, int> DrawRow02;
		private Action<SerializedProperty> DrawRow03;
		private Action<SerializedProperty, int> DrawRow04;
		private Action<SerializedProperty, int> DrawRow05;
		private Action<SerializedProperty, int> DrawRow06;
		private Action<SerializedProperty, int> DrawRow07;
		private Action<SerializedProperty, int> DrawRow08;
		private Action<SerializedProperty, int> DrawRow09;
		private Action<SerializedProperty, int> DrawRow10;
		private Action<SerializedProperty, int> DrawRow11;
		private Action<SerializedProperty, int> DrawRow12;
		private Action<SerializedProperty, int> DrawRow13;
		private Action<SerializedProperty, int> DrawRow14;
		private Action<SerializedProperty, int> DrawRow15;
		private Action<SerializedProperty, int> DrawRow16;
		private Action<SerializedProperty, int> DrawRow17;
		private Action<SerializedProperty, int> DrawRow18;
		private Action<SerializedProperty, int> DrawRow19;
		private Action<SerializedProperty, int> DrawRow20;
		private Action<SerializedProperty, int> DrawRow21;
		private Action<SerializedProperty, int> DrawRow22;
		private Action<SerializedProperty, int> DrawRow23;
		private Action<SerializedProperty, int> DrawRow24;
		private Action<SerializedProperty, int> DrawRow25;
		private Action<SerializedProperty, int> DrawRow26;
		private Action<SerializedProperty, int> DrawRow27;
		private Action<SerializedProperty, int> DrawRow28;
		private Action<SerializedProperty, int> DrawRow29;
		private Action<SerializedProperty, int> DrawRow30;
		private Action<SerializedProperty, int> DrawRow31;
		private Action<SerializedProperty, int> DrawRow32;
		private Action<SerializedProperty, int> DrawRow33;
		private Action<SerializedProperty, int> DrawRow34;
		private Action<SerializedProperty, int> DrawRow35;
		private Action<SerializedProperty, int> DrawRow36;
		private Action<SerializedProperty, int> DrawRow37;
		private Action<SerializedProperty, int> DrawRow38;
		private Action<SerializedProperty, int> DrawRow39;
		private Action<SerializedProperty, int> DrawRow40;
		private Action<SerializedProperty, int> DrawRow41;
		private Action<SerializedProperty, int> DrawRow42;
		private Action<SerializedProperty, int> DrawRow43;
		private Action<SerializedProperty, int> DrawRow44;
		private Action<SerializedProperty, int> DrawRow45;
		private Action<SerializedProperty, int> DrawRow46;
		private Action<SerializedProperty, int> DrawRow47;
		private Action<SerializedProperty, int> DrawRow48;
		private Action<SerializedProperty, int> DrawRow49;
		private Action<SerializedProperty, int> DrawRow50;
		private Action<SerializedProperty, int> DrawRow51;
		private Action<SerializedProperty, int> DrawRow52;
		private Action<SerializedProperty, int> DrawRow53;
		private Action<SerializedProperty, int> DrawRow54;
		private Action<SerializedProperty, int> DrawRow55;
		private Action<SerializedProperty, int> DrawRow56;
		private Action<SerializedProperty, int> DrawRow57;
		private Action<SerializedProperty, int> DrawRow58;
		private Action<SerializedProperty, int> DrawRow59;

		#endregion

        #region Editor Window

		/// <summary>
		/// Empty; applying a skin has no effect on this window.
		/// </summary>
		private void ApplySkin(GUISkin skin) {
		}

		/// <summary>
		/// Empty; resetting the layout has no effect.
		/// </summary>
		private void ResetLayout() {
		}

        #region Entry Point

        [CustomObfuscation(rename=false)]
        void Update() {
            // Loading runs only while the window has no unsaved changes, so reloading the owner
            // never overwrites edits in progress.
            if(!isDirty) {
                // ownerLoaded is not serialized, so it returns to false whenever the window object
                // is recreated, and the map is loaded again on the next Update after that; while
                // it stays true, the map is loaded only once.
                if(IsDifferentObject(owner, null) && !ownerLoaded) {
                    // The window redraws straight after loading so the loaded map appears without
                    // waiting for the next timed repaint.
                    InitializeEditor(this, owner);
                    RepaintWindow(this);
                }
            }
            if(!TryHandlePlayModeChange()) return;
            // Redraws at most every 0.5 seconds of real time, about twice a second, even with no
            // input. lastPollTime starts at 0, so the first Update always repaints.
            if(GetRealtimeSinceStartup() >= lastPollTime + 0.5f) {
                RepaintWindow(this);
                // The timestamp is taken after the repaint, so the interval is measured from when
                // the repaint finished.
                lastPollTime = GetRealtimeSinceStartup();
            }
        }

        #endregion
        #endregion

    }
}
