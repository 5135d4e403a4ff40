/*
 * Gives a hardware joystick map asset an inspector with a single large button between spacers. The
 * button opens the map editor window and hands it the inspected asset.
 */
using System.ComponentModel;
using Rewired.Data.Mapping;
using Rewired.Editor;
using UnityEditor;
using UnityEngine;

namespace Rewired.Editor {

    [EditorBrowsable(EditorBrowsableState.Never)]
    [CustomObfuscation(rename = false)]
    public sealed class HardwareJoystickMapInspector_Internal : CustomInspector_Internal {

        private HardwareJoystickMapEditor editor;

        public HardwareJoystickMapInspector_Internal(UnityEditor.Editor proxy) : base(proxy) {
        }

        public override void OnInspectorGUI() {

            GUILayout.Space(20f);

            // Add a button for launching the editor.
            if(GUILayout.Button("Launch Hardware Joystick Map Editor", GUILayout.Height(40f))) {
                // GetWindow reuses an open window of this type or creates one, so repeated clicks
                // target the same window.
                editor = (HardwareJoystickMapEditor)EditorWindow.GetWindow(typeof(HardwareJoystickMapEditor));
                editor.title = "Hardware Joystick Map Editor";
                editor.minSize = new Vector2(400f, 400f);
                editor.firstRun = true;
                editor.Show();
                // The window receives the asset only after firstRun is set and Show is called.
                editor.Initialize((HardwareJoystickMap)this.proxy.target);
            }

            GUILayout.Space(10f);
        }

    }
}
