/*
 * Shows an editor window where the user turns Rewired scripting define symbols on or off for build
 * target groups. On each repaint, OnGUI draws a toggle for the currently selected build target
 * group, then the Android/OUYA toggles, then Xbox One toggles when that platform is supported.
 * Every toggle reads whether its symbol is present and adds or removes it only when the user
 * changes the checkbox. OnEnable sets the OUYA detection flag, which the Android section reads to
 * grey out its controls.
 */
using UnityEngine;
using UnityEditor;
using System;
using Rewired.Editor.EditorUtils;

namespace Rewired.Editor {
    /// <summary>
    /// Window for global Rewired options such as scripting define symbols
    /// </summary>
    [CustomObfuscation(rename = false)]
    internal class GlobalOptionsWindow : EditorWindow {

        /// <summary>
        /// Set only in OnEnable and stays false when the OuyaSDK type lookup returns null or
        /// throws, which disables both OUYA toggles.
        /// </summary>
        bool ouyaSupportDetected;

        /// <summary>
        /// Created on the first OnGUI call because it copies GUI.skin.label, which is read inside
        /// GUI code.
        /// </summary>
        private GUIStyle wordWrap;
        
        void OnEnable() {
            // Any exception from the reflection lookup is swallowed, so the window still opens and
            // the flag stays false.
            try {
                // OUYA support detection
                Type type = Rewired.Utils.ReflectionTools.GetTypeInUnityBuildAssembly("OuyaSDK", true);
                if (type == null) return; // no support present
                ouyaSupportDetected = true;
            } catch { } // OUYA support not present
        }

        void OnGUI() {
            if(wordWrap == null) {
                wordWrap = new GUIStyle(GUI.skin.label);
                wordWrap.wordWrap = true;
            }
            GUILayout.Label(new GUIContent("Selected build target group: " + EditorUserBuildSettings.selectedBuildTargetGroup.ToString(), "These options apply only to the currently selected build target group. Select a different build target group to set options for a different build target."));
            DrawCurrentBuildTargetOptions();
            GUILayout.Space(10f);
            GUILayout.Label("Android:");
            DrawOuyaOptions();
            if(Rewired.Utils.UnityTools.supportsXboxOne) {
                GUILayout.Space(10f);
                GUILayout.Label("XBox One:");
                DrawXboxOneOptions();
            }
        }

        private void DrawOuyaOptions() {

            string symbols = PlayerSettings.GetScriptingDefineSymbolsForGroup(BuildTargetGroup.Android);
            if(symbols == null) symbols = string.Empty;

            // Saves the caller's enabled state so the disabling done for OUYA can be undone at the
            // end of the method.
            bool guiEnabled = GUI.enabled;
            if(!ouyaSupportDetected) {
                GUI.enabled = false;
            }

            bool value, newValue;
            
            // Build target is OUYA
            value = UnityTools.ContainsScriptingSymbol(BuildTargetGroup.Android, "REWIRED_OUYA");
            newValue = GUILayout.Toggle(value,
                new GUIContent("Build to Ouya",
                "Enables building for the Ouya platform. Requires OuyaEverwhereSDK and Ouya build pack to be installed.")
                );
            // Symbols are written only on a change, so a plain repaint never rewrites the player
            // settings.
            if(value != newValue) {
                if(newValue) {
                    UnityTools.AddScriptingSymbol(BuildTargetGroup.Android, "REWIRED_OUYA");
                } else {
                    UnityTools.RemoveScriptingSymbol(BuildTargetGroup.Android, "REWIRED_OUYA");
                }
            }

            // The Forge TV option depends on Build to Ouya and uses the new value, so unchecking
            // Build to Ouya greys out this option in the same frame.
            if(!newValue) {
                GUI.enabled = false;
            }

            // Use OUYA SDK on Google Gamepad extension for Razer Forge TV
            value = UnityTools.ContainsScriptingSymbol(BuildTargetGroup.Android, "REWIRED_USE_OUYA_SDK_ON_FORGETV");
            newValue = GUILayout.Toggle(value,
                new GUIContent("Use Ouya SDK on Razer Forge TV",
                "Enables the use of the Ouya Everywhere SDK on Razer Forge TV. Requires OuyaEverwhereSDK and Ouya build pack to be installed and for the Build to Ouya option to be enabled.")
                );
            if(value != newValue) {
                if(newValue) {
                    UnityTools.AddScriptingSymbol(BuildTargetGroup.Android, "REWIRED_USE_OUYA_SDK_ON_FORGETV");
                } else {
                    UnityTools.RemoveScriptingSymbol(BuildTargetGroup.Android, "REWIRED_USE_OUYA_SDK_ON_FORGETV");
                }
            }

            // Restores the saved state so the labels and sections drawn afterwards are not left
            // disabled.
            GUI.enabled = guiEnabled;

            // The message is shown only when detection failed, which explains why the toggles
            // above are greyed out.
            if(!ouyaSupportDetected) {
                GUILayout.Label("You must install the OuyaEverywhereSDK Unity plugin and Ouya support for Rewired to build to the Ouya platform. See the documentation.", wordWrap);
            }
        }

        private void DrawCurrentBuildTargetOptions() {
            // The target group is read again on each repaint, so the toggle follows whichever
            // build target group is currently selected.
            BuildTargetGroup target = EditorUserBuildSettings.selectedBuildTargetGroup;
            DrawToggle(target, "REWIRED_UNITY_INPUT_OVERRIDE_DISABLE_LOCATION_SERVICE", new GUIContent("Disable UnityInputOverride LocationService Support", "Disables support for Input.location in UnityInputOverride. This option exists because Unity will automatically add the Location Service requirement to the manifest on certain platforms if this line of code even exists. If your game does not need LocationService, you can disable this option which will remove the code from UnityInputOverride so Unity will not automatically add this permission requirement to your application."));
        }

        private void DrawXboxOneOptions() {
            BuildTargetGroup target;
            try {
                // Enum.Parse throws when this Unity version's BuildTargetGroup has no XboxOne
                // member, and in that case the section draws nothing below its heading.
                target = (BuildTargetGroup) Enum.Parse(typeof(BuildTargetGroup), "XboxOne");
            } catch {
                return;
            }
            DrawToggle(target, "REWIRED_XBOXONE_DISABLE_VIBRATION", new GUIContent("Disable Vibration Support", "Disables support for vibration on the Xbox One platform. Enable this if you cannot get the required Gamepad.dll dependency for vibration support."));
        }

        /// <summary>
        /// Shared checkbox helper: it reads whether the symbol is present, shows it as the toggle
        /// state, and adds or removes the symbol only when the returned value differs.
        /// </summary>
        private void DrawToggle(BuildTargetGroup group, string symbol, GUIContent label) {
            bool value, newValue;
            value = UnityTools.ContainsScriptingSymbol(group, symbol);
            newValue = GUILayout.Toggle(value, label);
            if(newValue != value) {
                if(newValue) {
                    UnityTools.AddScriptingSymbol(group, symbol);
                } else {
                    UnityTools.RemoveScriptingSymbol(group, symbol);
                }
            }
        }
    }
}
