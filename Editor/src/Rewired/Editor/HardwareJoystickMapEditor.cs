/*
 * Editor window for a HardwareJoystickMap asset, which it keeps in the serialized field owner.
 * Unity calls Update on the window. While no edit is pending and owner has not been loaded yet,
 * Update initializes the editor from owner and repaints. After that it asks
 * TryHandlePlayModeChange whether to go on, and if so repaints at most once every half second of
 * real time. Scroll positions, page sets and other view state are kept in serialized fields, so
 * they survive the script reloads that Unity performs, while caches, styles and flags are plain
 * fields that start over.
 */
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
		private const int MaxElementCount = 500;
    	private const float ListMinHeight = 480f;

		/// <summary>
		/// Text constants for the window's headings. Being const, they are not serialized, so
		/// renaming one changes only the displayed text and no stored window data.
		/// </summary>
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

        [CustomObfuscation(rename = false)]
        [SerializeField]
        private static HardwareJoystickMapEditor thisWindow;

        [SerializeField, CustomObfuscation(rename=false)]
        private HardwareJoystickMap owner;
        [NonSerialized]
        private bool isDirty;
        [SerializeField, CustomObfuscation(rename = false)]
        public bool firstRun;
        [SerializeField, CustomObfuscation(rename = false)]
        private bool editorIsPlaying;
        private bool ownerLoaded;

    	[SerializeField, CustomObfuscation(rename = false)]
        private List<UnityEngine.Object> tempObjects;

		/// <summary>
		/// Serialized along with the other view fields below, so the scroll position is restored
		/// after Unity reloads the window.
		/// </summary>
		[SerializeField, CustomObfuscation(rename = false)]
        private Vector2 mainScrollViewPos;
		[SerializeField, CustomObfuscation(rename = false)]
        private Vector2[] pageScrollViews;
		[SerializeField, CustomObfuscation(rename = false)]
        private int pageScrollViewCounter;

		/// <summary>
		/// Returns the current counter value as a slot in pageScrollViews and advances the counter
		/// by one. When the advanced counter reaches Length - 1, one zero slot is added, so the
		/// array stays a slot ahead of the index just handed out. Example: with Length 3 and
		/// counter 1, the getter returns 1, the counter becomes 2, 2 &gt;= 2 holds, and the array
		/// grows to 4. Each read consumes a slot, so reads must come in the same order on every
		/// pass for a page to keep its own scroll position.
		/// </summary>
		private int nextPageScrollViewIndex { get {
			int index = pageScrollViewCounter;
			pageScrollViewCounter++;
			// Only one slot is added per read, so the margin holds only while the counter advances
			// one step at a time, as this getter does.
			if(pageScrollViewCounter >= pageScrollViews.Length - 1) { // keep an extra value to prevent errors
				ArrayTools.Add<Vector2>(ref pageScrollViews, Vector2.zero);
			}
			return index;
		}}

		/// <summary>
		/// The page sets are serialized with the window, so whatever state they hold is restored
		/// after a reload.
		/// </summary>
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

        /// <summary>
        /// These styles have no SerializeField and are not public, so Unity does not serialize
        /// them. After a reload they start out null.
        /// </summary>
        private GUIStyle HeaderStyle;
        private GUIStyle LabelStyle;
        private GUIStyle BoxStyle;
        private GUIStyle MainScrollViewStyle;

		#region Unity Serialize

		/// <summary>
		/// Both arrays are serialized, so their contents are restored with the window rather than
		/// being rebuilt on reload.
		/// </summary>
		[SerializeField, CustomObfuscation(rename = false)]
		private string[] fourWayHatDirectionNames;

		[SerializeField, CustomObfuscation(rename = false)]
		 private int[] fourWayHatDirectionValues;

		#endregion

		/// <summary>
		/// Real-time stamp of the last timed repaint in Update. It is not serialized and starts at
		/// 0 after a reload, so the first Update that reaches the check always repaints.
		/// </summary>
		private float lastPollTime;
		private SerializedPropertyCache propertyCache;

        #region Editor Map Loading

		/// <summary>
		/// Editor controls for the elements of the loaded map; the fields below cache the delegates
		/// handed to the list drawers, one per delegate property of the same name without the
		/// underscore. Each draws one kind of row from a SerializedProperty and an int, except
		/// _AddElementIdentifierCallbackDelegate, which adds a row and takes only the property.
		/// </summary>
		private List<EditorControl> mapElements;
		private Action<SerializedProperty, int> _DrawTemplateGuidArrayElementDelegate;
		private Action<SerializedProperty, int> _DrawElementIdentifierArrayElementDelegate;
		private Action<SerializedProperty> _AddElementIdentifierCallbackDelegate;
		private Action<SerializedProperty, int> _DrawSharedArrayElement_CompoundElements_Delegate;
		private Action<SerializedProperty, int> _DrawDirectInputArrayElement_ProductName_Delegate;
		private Action<SerializedProperty, int> _DrawDirectInputArrayElement_ProductGuid_Delegate;
		private Action<SerializedProperty, int> _DrawDirectInputArrayElement_ProductId_Delegate;
		private Action<SerializedProperty, int> _DrawDirectInputArrayElement_Axes_Delegate;
		private Action<SerializedProperty, int> _DrawDirectInputArrayElement_Buttons_Delegate;
		private Action<SerializedProperty, int> _DrawDirectInputArrayElement_CustomCalculationSourceData_Delegate;
		private Action<SerializedProperty, int> _DrawXInputArrayElement_MatchingCriteria_SubType_Delegate;
		private Action<SerializedProperty, int> _DrawXInputArrayElement_Axes_Delegate;
		private Action<SerializedProperty, int> _DrawXInputArrayElement_Buttons_Delegate;
		private Action<SerializedProperty, int> _DrawOSXArrayElement_MatchingCriteria_Manufacturer_Delegate;
		private Action<SerializedProperty, int> _DrawOSXArrayElement_MatchingCriteria_ProductName_Delegate;
		private Action<SerializedProperty, int> _DrawOSXArrayElement_MatchingCriteria_ProductId_Delegate;
		private Action<SerializedProperty, int> _DrawOSXArrayElement_MatchingCriteria_VendorId_Delegate;
		private Action<SerializedProperty, int> _DrawOSXArrayElement_Axes_Delegate;
		private Action<SerializedProperty, int> _DrawOSXArrayElement_Buttons_Delegate;
		private Action<SerializedProperty, int> _DrawLinuxArrayElement_Manufacturer_Delegate;
		private Action<SerializedProperty, int> _DrawLinuxArrayElement_ProductName_Delegate;
		private Action<SerializedProperty, int> _DrawLinuxArrayElement_SystemName_Delegate;
		private Action<SerializedProperty, int> _DrawLinuxArrayElement_ProductGuid_Delegate;
		private Action<SerializedProperty, int> _DrawLinuxArrayElement_ProductId_Delegate;
		private Action<SerializedProperty, int> _DrawLinuxArrayElement_Axes_Delegate;
		private Action<SerializedProperty, int> _DrawLinuxArrayElement_Buttons_Delegate;
		private Action<SerializedProperty, int> _DrawWindowsUWPArrayElement_Manufacturer_Delegate;
		private Action<SerializedProperty, int> _DrawWindowsUWPArrayElement_ProductName_Delegate;
		private Action<SerializedProperty, int> _DrawWindowsUWPArrayElement_ProductGuid_Delegate;
		private Action<SerializedProperty, int> _DrawWindowsUWPArrayElement_ProductId_Delegate;
		private Action<SerializedProperty, int> _DrawWindowsUWPArrayElement_Axes_Delegate;
		private Action<SerializedProperty, int> _DrawWindowsUWPArrayElement_Buttons_Delegate;
		private Action<SerializedProperty, int> _DrawFallbackArrayElement_MatchingCriteria_ProductName_Delegate;
		private Action<SerializedProperty, int> _DrawFallbackArrayElement_Axes_Delegate;
		private Action<SerializedProperty, int> _DrawFallbackArrayElement_Buttons_Delegate;
		private Action<SerializedProperty, int> _DrawFallbackArrayElement_CustomCalculationSourceData_Delegate;
		private Action<SerializedProperty, int> _DrawOuyaArrayElement_MatchingCriteria_ProductName_Delegate;
		private Action<SerializedProperty, int> _DrawOuyaArrayElement_Axes_Delegate;
		private Action<SerializedProperty, int> _DrawOuyaArrayElement_Buttons_Delegate;
		private Action<SerializedProperty, int> _DrawXboxOneArrayElement_MatchingCriteria_ProductName_Delegate;
		private Action<SerializedProperty, int> _DrawXboxOneArrayElement_Axes_Delegate;
		private Action<SerializedProperty, int> _DrawXboxOneArrayElement_Buttons_Delegate;
		private Action<SerializedProperty, int> _DrawPS4ArrayElement_MatchingCriteria_ProductName_Delegate;
		private Action<SerializedProperty, int> _DrawPS4ArrayElement_Axes_Delegate;
		private Action<SerializedProperty, int> _DrawPS4ArrayElement_Buttons_Delegate;
		private Action<SerializedProperty, int> _DrawSwitchArrayElement_MatchingCriteria_ProductName_Delegate;
		private Action<SerializedProperty, int> _DrawSwitchArrayElement_Axes_Delegate;
		private Action<SerializedProperty, int> _DrawSwitchArrayElement_Buttons_Delegate;
		private Action<SerializedProperty, int> _DrawInternalDriverArrayElement_MatchingCriteria_ProductName_Delegate;
		private Action<SerializedProperty, int> _DrawInternalDriverArrayElement_MatchingCriteria_VidPid_Delegate;
		private Action<SerializedProperty, int> _DrawInternalDriverArrayElement_Axes_Delegate;
		private Action<SerializedProperty, int> _DrawInternalDriverArrayElement_Buttons_Delegate;
		private Action<SerializedProperty, int> _DrawSDL2ArrayElement_Manufacturer_Delegate;
		private Action<SerializedProperty, int> _DrawSDL2ArrayElement_ProductName_Delegate;
		private Action<SerializedProperty, int> _DrawSDL2ArrayElement_SystemName_Delegate;
		private Action<SerializedProperty, int> _DrawSDL2ArrayElement_ProductGuid_Delegate;
		private Action<SerializedProperty, int> _DrawSDL2ArrayElement_ProductId_Delegate;
		private Action<SerializedProperty, int> _DrawSDL2ArrayElement_Axes_Delegate;
		private Action<SerializedProperty, int> _DrawSDL2ArrayElement_Buttons_Delegate;

		#endregion

        #region Editor Window

		private void ApplySkin(GUISkin skin) {
		}

		private void ResetLayout() {
		}

        #region Entry Point

        [CustomObfuscation(rename=false)]
        void Update() {
            // Loading is tried only while isDirty is false. isDirty is marked NonSerialized, and
            // ownerLoaded is a private field without SerializeField, so Unity serializes neither.
            // Both are false after a reload, which means a window that still holds a serialized
            // owner rebuilds its editor on the next Update.
            if(!isDirty) {
                if(IsDifferentObject(owner, null) && !ownerLoaded) {
                    // The load pass repaints right away so the newly initialized controls show up
                    // without waiting for the timed repaint below.
                    InitializeEditor(this, owner);
                    RepaintWindow(this);
                }
            }
            // When TryHandlePlayModeChange returns false, Update ends here and skips the timed
            // repaint. The load pass above has already run by then.
            if(!TryHandlePlayModeChange()) return;
            // Example: with lastPollTime 10.0, a realtime of 10.3 skips the repaint. At 10.6 the
            // window repaints and lastPollTime becomes 10.6, so the next timed repaint can come no
            // earlier than 11.1.
            if(GetRealtimeSinceStartup() >= lastPollTime + 0.5f) {
                RepaintWindow(this);
                // The stamp is read again after RepaintWindow rather than reusing the earlier
                // reading, so any time that call takes counts toward the next interval.
                lastPollTime = GetRealtimeSinceStartup();
            }
        }

        #endregion
        #endregion

    }
}
