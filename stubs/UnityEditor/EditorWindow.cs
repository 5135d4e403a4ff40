// Stand-in for the Unity Editor API: editor windows. GetWindow creates the real class (OnEnable runs,
// as in Unity) and shows it; the host draws every open window with OnGUI.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace UnityEditor {

    public partial class EditorWindow : ScriptableObject {
        private static readonly List<EditorWindow> open = new List<EditorWindow>();

        public string title { get; set; }
        public Vector2 minSize { get; set; }
        public bool wantsMouseMove { get; set; }

        /// <summary>Stand-in only: the windows the host draws.</summary>
        public static IList<EditorWindow> openWindows { get { return open.AsReadOnly(); } }

        /// <summary>The open window of that type, else a new one, shown.</summary>
        public static EditorWindow GetWindow(Type t) {
            EditorWindow window = open.Find(w => w.GetType() == t);
            if(window == null) {
                window = (EditorWindow)CreateInstance(t);
                window.title = t.Name;
                window.Show();
            }
            return window;
        }

        public void Show() {
            if(!open.Contains(this)) open.Add(this);
        }

        public void Repaint() {}

        public void BeginWindows() { GUILayout.windows = new List<Action>(); }

        /// <summary>Draws the windows made since BeginWindows.</summary>
        public void EndWindows() {
            List<Action> windows = GUILayout.windows;
            GUILayout.windows = null;
            if(windows != null) windows.ForEach(w => w());
        }
    }
}
