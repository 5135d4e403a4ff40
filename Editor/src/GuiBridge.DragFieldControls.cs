/*
 * Wraps Unity editor GUI controls so each one can draw in one of two modes, chosen by
 * EditorLayoutHelpers.State. In the Enabled phase a control opens a horizontal group, asks the
 * helper for a rect sized from the group width and the control's style, and draws with the
 * rect-based EditorGUI call. In any other phase it uses automatic EditorGUILayout, adding the
 * helper's header label and tooltip when IsVisible is set. Public overloads reset the helper's
 * shared state, store the label, then call a private core method. The remaining methods forward
 * layout, rect and scroll calls to the same helper.
 */
using UnityEditor;
using UnityEngine;
using System;

internal static partial class GuiBridge
{
    public static partial class DragFieldControls
    {
        // ColorField

        private static Color ColorField(Color value, GUILayoutOption[] options = null)
        {
            // ColorField is private and calls neither ClearState nor SetContent, so it draws with
            // whatever header, visibility and phase the helper already holds.
            if (GuiBridge.EditorLayoutHelpers.State == GuiBridge.EditorLayoutHelpers.GuiPhase.Enabled)
            {
                Rect rect = EditorGUILayout.BeginHorizontal(options);
                // The style is used only to size the rect; the color field itself is drawn with
                // its default look.
                GUIStyle numberFieldStyle = EditorStyles.colorField;
                // Setup a Rect for the field
                Rect numFieldRect = GuiBridge.EditorLayoutHelpers.CalculateRect(rect.width, numberFieldStyle);
                value = EditorGUI.ColorField(numFieldRect, value);

                // EndHorizontal must match the BeginHorizontal above on this path, or the layout
                // group stack is left unbalanced.
                EditorGUILayout.EndHorizontal();
            }
            else
            {
                if (GuiBridge.EditorLayoutHelpers.IsVisible)
                {
                    // The label and tooltip are drawn only when the helper reports the header as
                    // visible; otherwise only the bare field is drawn.
                    EditorGUILayout.PrefixLabel(GuiBridge.EditorLayoutHelpers.HeaderContent);
                    GuiBridge.EditorLayoutHelpers.ShowTooltip();
                }
                // The caller's options are not used here; an empty option array is passed instead.
                value = EditorGUILayout.ColorField(value, new GUILayoutOption[0]);
            }
            return value;
        }

        // ObjectField

        public static UnityEngine.Object ObjectField(UnityEngine.Object value, Type t, bool allowSceneObjects)
        {
            // Each public overload resets the helper's state before the core call; the unlabeled
            // overloads set no content afterward.
            GuiBridge.EditorLayoutHelpers.ClearState();
            return ObjectFieldCore(value, t, allowSceneObjects, null);
        }

        public static UnityEngine.Object ObjectField(UnityEngine.Object value, Type t, bool allowSceneObjects, params GUILayoutOption[] options)
        {
            GuiBridge.EditorLayoutHelpers.ClearState();
            return ObjectFieldCore(value, t, allowSceneObjects, options);
        }

        public static UnityEngine.Object ObjectField(GUIContent label, UnityEngine.Object value, Type t, bool allowSceneObjects)
        {
            GuiBridge.EditorLayoutHelpers.ClearState();
            // The order matters: the label is stored after the reset, so the core method reads
            // this call's label.
            GuiBridge.EditorLayoutHelpers.SetContent(label);
            return ObjectFieldCore(value, t, allowSceneObjects, null);
        }
        public static UnityEngine.Object ObjectField(GUIContent label, UnityEngine.Object value, Type t, bool allowSceneObjects, params GUILayoutOption[] options)
        {
            GuiBridge.EditorLayoutHelpers.ClearState();
            GuiBridge.EditorLayoutHelpers.SetContent(label);
            return ObjectFieldCore(value, t, allowSceneObjects, options);
        }
        private static UnityEngine.Object ObjectFieldCore(UnityEngine.Object value, Type t, bool allowSceneObjects, GUILayoutOption[] options = null)
        {
            // Every branch below assigns retValue, so the null default is only a starting value.
            UnityEngine.Object retValue = default(UnityEngine.Object);
            if (GuiBridge.EditorLayoutHelpers.State == GuiBridge.EditorLayoutHelpers.GuiPhase.Enabled)
            {
                Rect rect = EditorGUILayout.BeginHorizontal(options);
                // The objectField style only sizes the rect; EditorGUI.ObjectField here is given
                // no style.
                GUIStyle numberFieldStyle = EditorStyles.objectField;
                // Setup a Rect for the field
                Rect numFieldRect = GuiBridge.EditorLayoutHelpers.CalculateRect(rect.width, numberFieldStyle);
                retValue = EditorGUI.ObjectField(numFieldRect, value, t, allowSceneObjects);
                EditorGUILayout.EndHorizontal();
            }
            else
            {
                // IsVisible picks between the labeled and unlabeled layout overloads; both pass
                // the caller's options, unlike ColorField.
                if (GuiBridge.EditorLayoutHelpers.IsVisible)
                {
                    retValue = EditorGUILayout.ObjectField(GuiBridge.EditorLayoutHelpers.HeaderContent, value, t, allowSceneObjects, options);
                }
                else
                {
                    retValue = EditorGUILayout.ObjectField(value, t, allowSceneObjects, options);
                }
                // Unlike ColorField and Popup, the tooltip call runs whether or not the header is
                // visible.
                GuiBridge.EditorLayoutHelpers.ShowTooltip();
            }
            return retValue;
        }

        // Popup

        public static int Popup(GUIContent label, int selectedValue, GUIContent[] displayedOptions)
        {
            GuiBridge.EditorLayoutHelpers.ClearState();
            GuiBridge.EditorLayoutHelpers.SetContent(label);
            // GUIContent options skip conversion and go straight to the shared core; the Popup
            // overloads here always pass null layout options.
            return PopupContentCore(selectedValue, displayedOptions, null);
        }

        public static int Popup(GUIContent label, int selectedValue, string[] displayedOptions)
        {
            GuiBridge.EditorLayoutHelpers.ClearState();
            GuiBridge.EditorLayoutHelpers.SetContent(label);
            return PopupCore(selectedValue, displayedOptions, null);
        }

        public static int Popup(string label, int selectedValue, string[] displayedOptions)
        {
            GuiBridge.EditorLayoutHelpers.ClearState();
            GuiBridge.EditorLayoutHelpers.SetContent(label);
            return PopupCore(selectedValue, displayedOptions, null);
        }

        static int PopupCore(int selectedValue, string[] displayedOptions, GUILayoutOption[] options = null)
        {
            // A null options array stays null and is passed through unchanged; otherwise each
            // string becomes one GUIContent, so {"Low", "High"} yields two entries at indices 0
            // and 1, keeping the selected index aligned with the strings.
            GUIContent[] displayedOptionsContent = null;
            if (displayedOptions != null)
            {
                displayedOptionsContent = new GUIContent[displayedOptions.Length];
                for (int i = 0; i < displayedOptionsContent.Length; i++)
                {
                    displayedOptionsContent[i] = new GUIContent(displayedOptions[i]);
                }
            }
            return PopupContentCore(selectedValue, displayedOptionsContent, options);
        }

        static int PopupContentCore(int selectedValue, GUIContent[] displayedOptions, GUILayoutOption[] options = null)
        {
            int retversion = default(int);
            // Unlike the other core methods, the horizontal group opens before the phase check, so
            // both branches draw inside it and the EndHorizontal below closes it on either path.
            Rect rect = EditorGUILayout.BeginHorizontal(options);
            if (GuiBridge.EditorLayoutHelpers.State == GuiBridge.EditorLayoutHelpers.GuiPhase.Enabled)
            {
                GUIStyle numberFieldStyle = EditorStyles.popup;

                // Setup a Rect for the field
                Rect numFieldRect = GuiBridge.EditorLayoutHelpers.CalculateRect(rect.width, numberFieldStyle);

                // The popup style is passed both to size the rect and to draw the control;
                // ContentStyle is not consulted in this phase.
                retversion = EditorGUI.Popup(numFieldRect, selectedValue, displayedOptions, numberFieldStyle);
            }
            else
            {
                if (GuiBridge.EditorLayoutHelpers.IsVisible)
                {
                    EditorGUILayout.PrefixLabel(GuiBridge.EditorLayoutHelpers.HeaderContent);
                    GuiBridge.EditorLayoutHelpers.ShowTooltip();
                }
                // Outside the Enabled phase, a non-null ContentStyle from the helper replaces the
                // default popup style.
                if (GuiBridge.EditorLayoutHelpers.ContentStyle == null)
                {
                    retversion = EditorGUILayout.Popup(selectedValue, displayedOptions, new GUILayoutOption[0]);
                }
                else
                {
                    retversion = EditorGUILayout.Popup(selectedValue, displayedOptions, GuiBridge.EditorLayoutHelpers.ContentStyle, new GUILayoutOption[0]);
                }
            }
            EditorGUILayout.EndHorizontal();
            // retversion starts at 0, but each branch assigns it from the popup's returned index.
            return retversion;
        }

        // Rect overloads

        public static Rect GetRect()
        {
            // The rect overloads forward unchanged to EditorLayoutHelpers and return whatever rect
            // it produces.
            return GuiBridge.EditorLayoutHelpers.GetRect();
        }

        public static Rect GetRect(GUIStyle style)
        {
            return GuiBridge.EditorLayoutHelpers.GetRect(style);
        }

        public static Rect GetRect(GUIStyle style, params GUILayoutOption[] options)
        {
            return GuiBridge.EditorLayoutHelpers.GetRect(style, options);
        }

        public static Rect GetRect(params GUILayoutOption[] options)
        {
            return GuiBridge.EditorLayoutHelpers.GetRect(options);
        }

        public static void ResetLayoutState()
        {
            // Only forwards to the helper's EndArea; this class keeps no layout state of its own.
            GuiBridge.EditorLayoutHelpers.EndArea();
        }

        public static Rect GetLastRect()
        {
            // GetLastRect goes through the helper's ReserveRect overloads instead of reading a
            // stored rect, so each call asks the helper for a rect with the given style and
            // options.
            return GuiBridge.EditorLayoutHelpers.ReserveRect();
        }

        public static Rect GetLastRect(GUIStyle style)
        {
            return GuiBridge.EditorLayoutHelpers.ReserveRect(style);
        }

        public static Rect GetLastRect(GUIStyle style, params GUILayoutOption[] options)
        {
            return GuiBridge.EditorLayoutHelpers.ReserveRect(style, options);
        }

        public static Rect GetLastRect(params GUILayoutOption[] options)
        {
            return GuiBridge.EditorLayoutHelpers.ReserveRect(options);
        }

        public static void EndLayoutGroup()
        {
            // Forwards to the helper's BeginVertical; ToggleScrollbar and ResetScrollbar are the
            // methods that reach the matching EndVertical.
            GuiBridge.EditorLayoutHelpers.BeginVertical();
        }

        public static void ApplyStyleSpacing(GUIStyle style = null)
        {
            // ApplyStyleSpacing draws a box through the helper; a null style is passed on as is
            // here, while ApplyWindowStyle substitutes the window style first.
            GuiBridge.EditorLayoutHelpers.DrawBox(style);
        }

        public static void ToggleScrollbar()
        {
            GuiBridge.EditorLayoutHelpers.EndVertical();
        }

        // Begin scroll view overloads
        public static Vector2 ScrollView(Vector2 scrollPosition, params GUILayoutOption[] options)
        {
            // GUILayout opens the scroll view first, then the helper records the position; the
            // helper receives the position passed in, not the value GUILayout returned for this
            // frame.
            Vector2 retValue = GUILayout.BeginScrollView(scrollPosition, options);
            GuiBridge.EditorLayoutHelpers.BeginScrollView(scrollPosition);
            return retValue;
        }

        public static Vector2 ScrollView(Vector2 scrollPosition, bool alwaysShowHorizontal, bool alwaysShowVertical, params GUILayoutOption[] options)
        {
            Vector2 tempValue = GUILayout.BeginScrollView(scrollPosition, alwaysShowHorizontal, alwaysShowVertical, options);
            GuiBridge.EditorLayoutHelpers.BeginScrollView(scrollPosition);
            return tempValue;
        }

        public static Vector2 ScrollView(Vector2 scrollPosition, GUIStyle style, params GUILayoutOption[] options)
        {
            Vector2 retValue = GUILayout.BeginScrollView(scrollPosition, style, options);
            GuiBridge.EditorLayoutHelpers.BeginScrollView(scrollPosition);
            return retValue;
        }

        public static Vector2 ScrollView(Vector2 scrollPosition, GUIStyle horizontalScrollbar, GUIStyle verticalScrollbar, params GUILayoutOption[] options)
        {
            Vector2 retValue = GUILayout.BeginScrollView(scrollPosition, horizontalScrollbar, verticalScrollbar, options);
            GuiBridge.EditorLayoutHelpers.BeginScrollView(scrollPosition);
            return retValue;
        }

        public static Vector2 ScrollView(Vector2 scrollPosition, bool alwaysShowHorizontal, bool alwaysShowVertical, GUIStyle horizontalScrollbar, GUIStyle verticalScrollbar, GUIStyle background, params GUILayoutOption[] options)
        {
            // Every ScrollView overload follows the same order and returns GUILayout's position,
            // which the caller must store and pass back on the next frame to keep scrolling.
            Vector2 retValue = GUILayout.BeginScrollView(scrollPosition, alwaysShowHorizontal, alwaysShowVertical, horizontalScrollbar, verticalScrollbar, background, options);
            GuiBridge.EditorLayoutHelpers.BeginScrollView(scrollPosition);
            return retValue;
        }

        // End scroll view overloads

        public static void ScrollViewScope()
        {
            // Closing runs in reverse of opening: the helper's scroll state ends before
            // GUILayout.EndScrollView closes the view opened by ScrollView.
            GuiBridge.EditorLayoutHelpers.EndScrollView();
            GUILayout.EndScrollView();
        }

        public static void ApplyWindowStyle(GUIStyle style = null)
        {
            if (style == null)
            {
                // A null style falls back to the current skin's window style, so the box spacing
                // always receives a concrete style.
                style = GUI.skin.window;
            }
            ApplyStyleSpacing(style);
        }

        public static void ResetScrollbar()
        {
            // Goes through ToggleScrollbar, so it also ends at the helper's EndVertical.
            ToggleScrollbar();
        }
    }
}
