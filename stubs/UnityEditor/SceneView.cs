// Stand-in for the Unity Editor API: scene views. This headless editor opens none: sceneViews is empty and lastActiveSceneView null.
using System.Collections;
using UnityEngine;

namespace UnityEditor {

    public partial class SceneView : EditorWindow {
        private static readonly ArrayList open = new ArrayList();
        private static SceneView lastActive;

        internal Camera cameraValue;

        /// <summary>The scene view last focused, else null (always null here: no scene view is open).</summary>
        public static SceneView lastActiveSceneView { get { return lastActive == null ? null : lastActive; } }

        /// <summary>The open scene views (always empty here).</summary>
        public static ArrayList sceneViews { get { return open; } }

        /// <summary>The camera the scene view renders with.</summary>
        public Camera camera { get { return cameraValue; } }
    }
}
