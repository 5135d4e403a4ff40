using UnityEngine;
using UnityEditor;
using System.ComponentModel;
using Rewired.ComponentControls;
using Rewired.Utils;

namespace Rewired.Editor {
    /// <summary>
    /// Custom editor for the CustomControllerControl which overrides the inspector but returns to the base Editor for everything else.
    /// </summary>
    [CustomEditor(typeof(CustomControllerControl), true)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    [Browsable(false)]
    public class CustomControllerControlEditor : UnityEditor.Editor {
        /// <summary>
        /// Overrides the default GUI in the inspector, to provide a HelpBox indicating that the necessary CustomController component could not be found.
        /// </summary>
        public override void OnInspectorGUI() {
            // The cast assumes the inspected object is a CustomControllerControl, which the
            // CustomEditor attribute ties this editor to.
            var emTarget = (CustomControllerControl)target;

            var controller = emTarget.FindController();

            // The loop body always ends in break, so the help box is drawn at most once per
            // repaint when no controller is found or it has been destroyed.
            while(UnityTools.IsNullOrDestroyed(controller)) {
                EditorGUILayout.HelpBox(emTarget.GetRequiredControllerType().Name + " could not be found. You must have a component that implements " + emTarget.GetRequiredControllerType().Name + " on this or a parent GameObject.", MessageType.Error);
                break;
            }

            // The default inspector is still drawn after the error, so fields stay editable while
            // the controller is missing.
            base.OnInspectorGUI();
        }
    }
}
