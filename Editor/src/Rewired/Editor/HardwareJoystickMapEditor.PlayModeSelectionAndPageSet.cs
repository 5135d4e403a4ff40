/*
 * Tracks entering and leaving play mode, loads a joystick map when one is selected in the editor,
 * and resets per-page scroll and property state for this window. It also defines a page selector
 * that keeps its index in range and a per-object cache of serialized properties. ResetPageScroll
 * clears that cache, so later lookups build fresh serialized objects.
 */
using UnityEngine;
using UnityEditor;
using System.Collections.Generic;
using System;
using System.Runtime;
using Rewired;
using Rewired.Utils;
using Rewired.Editor;
using Rewired.Editor.EditorUtils;
using Rewired.Data.Mapping;

namespace Rewired.Editor {
    #pragma warning disable 0162

    public partial class HardwareJoystickMapEditor : EditorWindow {

        private int selectedVariantIndex = -1;

        /// <summary>
        /// Returns true only when the editor is neither playing nor just out of play mode. While
        /// playing, every call sets the flag and repaints. The first call after leaving play clears
        /// the flag and resets state. Both of those cases return false.
        /// </summary>
        bool TryHandlePlayModeChange() {
            if(EditorApplication.isPlaying) {
                OnEnterPlayMode();
                return false;
            }
            if(editorIsPlaying) {
                OnExitPlayMode();
                return false;
            }
            return true;
        }

        void OnEnterPlayMode() {
            // Became playing
            editorIsPlaying = true;
            Repaint();
        }

        void OnExitPlayMode() {
            // Exited playing
            editorIsPlaying = false;
            ResetState();
        }

        [CustomObfuscation(rename = false)]
        void OnSelectionChange() {
            SelectMapFromSelection();
        }

        /// <summary>
        /// Only the first HardwareJoystickMap in the selection counts, and other objects are
        /// skipped. If that map is already the owner, nothing happens, so reselecting it does not
        /// reinitialize the window.
        /// </summary>
        void SelectMapFromSelection() {
            UnityEngine.Object[] objects = Selection.objects;
            if(objects == null) return;
            for(int i = 0; i < objects.Length; i++) {
                HardwareJoystickMap obj = objects[i] as HardwareJoystickMap;
                if(obj != null) {
                    if(objects[i] == owner) return; // already the owner
                    Initialize(obj);
                    return;
                }
            }
        }

        /// <summary>
        /// Drops keyboard focus from any control and sets every stored scroll view back to its
        /// default. Emptying the property cache makes later lookups create new serialized objects.
        /// </summary>
        private void ResetPageScroll() {
            GUIUtility.keyboardControl = 0;
            Array.Clear(pageScrollViews, 0, pageScrollViews.Length);
            propertyCache.Clear();
        }

        void ResetPageScrollCounter() {
            pageScrollViewCounter = 0;
        }

        void ShowPlatformDisabledMessage() {
            GUILayout.Space(10);
            GUITools.DragFieldTools.Label("This controller definition for this platform is disabled.");
        }

        /// <summary>
        /// Serializable so Unity can store the chosen index and the page names along with the
        /// window.
        /// </summary>
        [Serializable]
        [CustomObfuscation(rename = false)]
        private class PageSet {
            [CustomObfuscation(rename = false)]
            [SerializeField]
            private int _selectedIndex;
            [SerializeField]
            [CustomObfuscation(rename = false)]
            private string[] _names;

            public int selectedIndex {
                get { return _selectedIndex; }
                // Clamps into the names range. With three names, 5 becomes 2 and -1 becomes 0.
                set {
                    if(value < 0) value = 0;
                    else if(value >= names.Length) value = names.Length - 1;
                    _selectedIndex = value;
                }
            }

            public string[] names { get { return _names; } }

            /// <summary>
            /// Reads the backing field directly, and the constructor leaves it at 0, so the first
            /// page is current until a selection is made.
            /// </summary>
            public string currentPage { get { return names[_selectedIndex]; } }

            public PageSet(string[] names) {
                _names = ArrayTools.ShallowCopy<string>(names);
            }

            /// <summary>
            /// Writes the grid result straight to the field without the clamping setter. Returns
            /// true only when the user picked a different page.
            /// </summary>
            public bool DrawSelectionGrid(int buttonsPerRow) {
                int oldIndex = _selectedIndex;
                _selectedIndex = GUILayout.SelectionGrid(_selectedIndex, _names, buttonsPerRow, new GUILayoutOption[0]); // draw the page selection grid
                if(oldIndex != _selectedIndex) return true;
                return false;
            }
        }

        /// <summary>
        /// Two-level lookup, first by object and then by property path. Each object gets one
        /// serialized object, created and updated when it is first requested. Changes made to the
        /// object after that are not re-read until Clear is called.
        /// </summary>
        private class SerializedPropertyCache {

            private Dictionary<UnityEngine.Object, Entry> cache;

            public SerializedPropertyCache() {
                cache = new Dictionary<UnityEngine.Object, Entry>();
            }

            public SerializedProperty Get(UnityEngine.Object obj, string variablePath) {
                if(obj == null) return null;
                if(String.IsNullOrEmpty(variablePath)) return null;
                SerializedProperty property = GetCached(obj, variablePath);
                // A path that cannot be resolved is never stored, so it is looked up again on
                // every call.
                if(property == null) return AddToCache(obj, variablePath);
                return property;
            }

            private SerializedProperty GetCached(UnityEngine.Object obj, string variablePath) {
                if(!cache.ContainsKey(obj)) return null;
                var entry = cache[obj];
                if(!entry.dict.ContainsKey(variablePath)) return null;
                return entry.dict[variablePath];
            }

            private SerializedProperty AddToCache(UnityEngine.Object obj, string variablePath) {
                SerializedProperty result = null;
                Entry entry = null;
                // The object's entry is created even when the path later fails to resolve.
                if(!cache.ContainsKey(obj)) cache.Add(obj, new Entry(obj));
                entry = cache[obj];
                result = SerializedObjectTools.GetSerializedProperty(entry.serializedObject, variablePath);
                if(result == null) return null;
                entry.dict[variablePath] = result;
                return result;
            }

            public void Clear() {
                cache.Clear();
            }

            private class Entry {

                public SerializedObject serializedObject;
                public Dictionary<string, SerializedProperty> dict;

                public Entry(UnityEngine.Object obj) {
                    serializedObject = new SerializedObject(obj);
                    serializedObject.Update();
                    dict = new Dictionary<string, SerializedProperty>();
                }
            }
        }
    }
}
