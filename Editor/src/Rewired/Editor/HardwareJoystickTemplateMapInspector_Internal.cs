/*
 * Gives a hardware joystick template map asset an inspector that is only a launch button. The
 * button opens the template map editor window, sets its title and minimum size, shows it and
 * initializes it with the inspected asset.
 */
using System.ComponentModel;
using Rewired.Data.Mapping;
using Rewired.Editor;
using UnityEditor;
using UnityEngine;

namespace Rewired.Editor {

    [EditorBrowsable(EditorBrowsableState.Never)]
    [CustomObfuscation(rename = false)]
    public sealed class HardwareJoystickTemplateMapInspector_Internal : CustomInspector_Internal {

        private HardwareJoystickTemplateMapEditor editor;

        public HardwareJoystickTemplateMapInspector_Internal(UnityEditor.Editor proxy) : base(proxy) {
        }

        public override void OnInspectorGUI() {

            GUILayout.Space(20f);

            // Add a button for launching the editor.
            if(GUILayout.Button("Launch Hardware Joystick Template Map Editor", GUILayout.Height(40f))) {
                editor = (HardwareJoystickTemplateMapEditor)EditorWindow.GetWindow(typeof(HardwareJoystickTemplateMapEditor));
                editor.title = "Hardware Joystick Template Map Editor";
                editor.minSize = new Vector2(400f, 400f);
                editor.Show();
                // Unlike the joystick map inspector, this one sets no firstRun flag before
                // initializing the window.
                editor.Initialize((HardwareJoystickTemplateMap)this.proxy.target);
            }

            GUILayout.Space(10f);
        }

    }
}
