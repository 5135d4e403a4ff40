/*
 * Draws the editor window's main GUI for a hardware joystick map asset. OnGUI stops early in play
 * mode or when there is no target, builds its styles once, and draws a page selector grid. It then
 * hands off to one draw method per page by comparing the selected page label. The settings,
 * element identifier and compound element pages bind serialized properties of owner, fetched
 * through propertyCache, into scrolling array stacks that take their scroll state from
 * pageScrollViews at nextPageScrollViewIndex. Each new element identifier takes its id from a
 * counter stored on the asset.
 */
#pragma warning disable 0168

namespace Rewired.Editor {

    using UnityEngine;
    using UnityEditor;
    using System;
    using System.Collections.Generic;
    using Rewired.Editor;
    using Rewired.Data;
    using Rewired.Data.Mapping;
    using Rewired.Config;

    public partial class HardwareJoystickMapEditor : EditorWindow {

        #region Main GUI

        /// <summary>
        /// Unity calls OnGUI once per GUI event (layout, repaint, input), so this method runs
        /// several times per frame and must issue the same layout calls for a given state on each
        /// pass.
        /// </summary>
        [CustomObfuscation(rename = false)]
        void OnGUI() {
            EventType eventType;
            bool pageChanged;

            // Runs before any early return, so it is reached on every call, including in play mode
            // and when no map is loaded.
            ProcessUndoRedoEvents();

            // If in play mode, block everything
            if(editorIsPlaying) {
                // Disabled in play mode. Return now.
                AddSpace(10f);
                DrawInfoBox("The editor is disabled in Play mode.");
                return;
            }

            // Every page drawn below reads owner, so without it, or while isDirty is false, only a
            // prompt is shown.
            if(!isDirty || owner == null) {
                AddSpace(10f);
                EditorGUILayout.LabelField("Please select a hardware joystick map file to begin.");
                return;
            }

            // GUI.skin can only be read inside OnGUI, so the styles copied from it are built here,
            // not in Initialize, which Update and OnSelectionChange call.
            if(BoxStyle == null) {
                // Only BoxStyle is tested, so all three styles must stay created together in this
                // block.
                HeaderStyle = new GUIStyle(GUI.skin.label);
                LabelStyle = new GUIStyle(GUI.skin.label);
                LabelStyle.wordWrap = true;
                BoxStyle = new GUIStyle(GUI.skin.box);
            }

            UpdateButtonDrawer();
            ResetTooltipAnchor();

            eventType = Event.current.type; // get the event type
            // Key presses and pointer movement force a redraw, so the window updates on those
            // events as well as on clicks.
            if(eventType == EventType.KeyDown || eventType == EventType.MouseMove) {
                Repaint();
            }

            // True only when the page grid selection changed during this call; most page draw
            // methods receive it.
            pageChanged = false;
            AddSpace(10f);
            // The editor-only name wins when it is non-empty. For example, editorControllerName ""
            // with controllerName "Pad" shows "Editing: Pad".
            EditorGUILayout.LabelField("Editing: " + (string.IsNullOrEmpty(GetEditorControllerName(owner)) ? GetControllerName(owner) : GetEditorControllerName(owner)));

            // The returned position is stored back into mainScrollViewPos, which keeps the scroll
            // offset across calls; the empty array passes no layout options.
            mainScrollViewPos = BeginMainScrollView(mainScrollViewPos, MainScrollViewStyle, new GUILayoutOption[0]);
            // A changed selection resets page scroll state, so the new page does not start from
            // the previous page's scroll state.
            if(DrawPageGrid(mainPageSet, 5)) {
                pageChanged = true;
                ResetPageScroll();
            }
            AddSpace(20f);

            // Labels are compared by string value. A label matching none of the branches draws no
            // page body. Fallback pages all share DrawFallbackPage and differ only by the key
            // string, and the DirectInput and Raw Input pages share one method that differs by the
            // bool.
            string page = GetCurrentPage(mainPageSet);
            // Exceptions from page drawing are caught here, so EndMainScrollView below still runs
            // and the Begin/End scroll view calls stay balanced.
            try {
                if(page == SettingsLabel) {
                    DrawControllerSection(pageChanged);
                } else if(page == ElementIdentifiersLabel) {
                    DrawElementIdentifiersSection(pageChanged);
                } else if(page == CompoundElementsLabel) {
                    DrawCompoundElementsSection();
                } else if(page == WinDirectInputLabel) {
                    DrawDirectInputPage(pageChanged, true);
                } else if(page == WinRawInputLabel) {
                    DrawDirectInputPage(pageChanged, false);
                } else if(page == WinXInputLabel) {
                    DrawXInputPage(pageChanged);
                } else if(page == OsxNativeLabel) {
                    DrawOsxPage(pageChanged);
                } else if(page == LinuxNativeLabel) {
                    DrawLinuxPage(pageChanged);
                } else if(page == UwpNativeLabel) {
                    DrawWindowsUWPPage(pageChanged);
                } else if(page == WindowsFallbackLabel) {
                    DrawFallbackPage(pageChanged, "fallback_Windows");
                } else if(page == UwpFallbackLabel) {
                    DrawFallbackPage(pageChanged, "fallback_WindowsUWP");
                } else if(page == OsxFallbackLabel) {
                    DrawFallbackPage(pageChanged, "fallback_OSX");
                } else if(page == LinuxFallbackLabel) {
                    DrawFallbackPage(pageChanged, "fallback_Linux");
                } else if(page == LinuxPreConfigFallbackLabel) {
                    DrawFallbackPage(pageChanged, "fallback_Linux_PreConfigured");
                } else if(page == AndroidFallbackLabel) {
                    DrawFallbackPage(pageChanged, "fallback_Android");
                } else if(page == IosFallbackLabel) {
                    DrawFallbackPage(pageChanged, "fallback_iOS");
                } else if(page == WindowsPhone8FallbackLabel) {
                    DrawFallbackPage(pageChanged, "fallback_WindowsPhone8");
                } else if(page == BlackberryFallbackLabel) {
                    DrawFallbackPage(pageChanged, "fallback_Blackberry");
                } else if(page == Ps3FallbackLabel) {
                    DrawFallbackPage(pageChanged, "fallback_PS3");
                } else if(page == Ps4Label) {
                    DrawPs4Page(pageChanged);
                } else if(page == Ps4FallbackLabel) {
                    DrawFallbackPage(pageChanged, "fallback_PS4");
                } else if(page == PsmFallbackLabel) {
                    DrawFallbackPage(pageChanged, "fallback_PSM");
                } else if(page == PsVitaFallbackLabel) {
                    DrawFallbackPage(pageChanged, "fallback_PSVita");
                } else if(page == XBox360FallbackLabel) {
                    DrawFallbackPage(pageChanged, "fallback_XBox360");
                } else if(page == XBoxOneLabel) {
                    DrawXboxOnePage(pageChanged);
                } else if(page == XBoxOneFallbackLabel) {
                    DrawFallbackPage(pageChanged, "fallback_XBoxOne");
                } else if(page == WiiFallbackLabel) {
                    DrawFallbackPage(pageChanged, "fallback_Wii");
                } else if(page == WiiUFallbackLabel) {
                    DrawFallbackPage(pageChanged, "fallback_WiiU");
                } else if(page == SwitchLabel) {
                    DrawSwitchPage(pageChanged);
                } else if(page == AmazonFireTvLabel) {
                    DrawFallbackPage(pageChanged, "fallback_AmazonFireTV");
                } else if(page == RazerForgeTvLabel) {
                    DrawFallbackPage(pageChanged, "fallback_RazerForgeTV");
                } else if(page == OuyaLabel) {
                    OnGUI_Main_OuyaPage(pageChanged);
                } else if(page == InternalDriverLabel) {
                    DrawInternalDriverPage(pageChanged);
                } else if(page == LinuxSdl2Label) {
                    DrawSdl2Page(pageChanged, "sdl2_Linux");
                } else if(page == WindowsSdl2Label) {
                    DrawSdl2Page(pageChanged, "sdl2_Windows");
                } else if(page == OsxSdl2Label) {
                    DrawSdl2Page(pageChanged, "sdl2_OSX");
                }

            } catch(System.Exception e) {
                AddSpace(30f);
                // Built from GUI.skin on each error pass so the message, message text and stack
                // trace wrap inside the window width.
                var errorTextStyle = new GUIStyle(GUI.skin.label);
                errorTextStyle.wordWrap = true;
                EditorGUILayout.LabelField("An error was encountered. Please close the editor and re-open it.", errorTextStyle);
                EditorGUILayout.LabelField("Please report this error.");
                AddSpace(20f);
                EditorGUILayout.LabelField("Error message: " + e.Message, errorTextStyle);
                EditorGUILayout.LabelField("Stack trace: " + e.StackTrace, errorTextStyle);
            }
            // Runs after both the normal and error paths. DrawTooltip follows it, so the tooltip
            // is drawn outside the scroll view.
            EndMainScrollView();
            DrawTooltip();
            ResetPageScrollCounter();
        }

        #endregion

        #region Main Page Set

        /// <summary>
        /// Shows the page label as a header, then the controller's top-level properties inside a
        /// boxed vertical group.
        /// </summary>
        private void DrawControllerSection(bool pageChanged) {
            EditorGUILayout.LabelField(GetCurrentPage(mainPageSet) + ":");
            BeginVerticalGroup(BoxStyle);
            DrawControllerProperties();
            EndVerticalGroup();
        }

        private void DrawControllerProperties() {
            // An empty base path makes each property name resolve at the top level of owner's
            // serialized data.
            string basePath = "";
            DrawTextFieldProperty(GetCachedProperty(propertyCache, owner, basePath + "controllerName"), new GUIContent("Controller Name", "The public name of the controller."), false, null, -1);
            DrawTextFieldProperty(GetCachedProperty(propertyCache, owner, basePath + "editorControllerName"), new GUIContent("Editor Controller Name", "The name of the controller that appears in the editor. This is for developer use only. If left blank, the Controller Name will be used in the editor."), false, null, -1);
            DrawTextFieldProperty(GetCachedProperty(propertyCache, owner, basePath + "description"), new GUIContent("Description", "This just for reference."), false, null, -1);
            DrawTextFieldProperty(GetCachedProperty(propertyCache, owner, basePath + "controllerGuid"), new GUIContent("Guid", "The GUID of this controller type. This is used for type identification. Must be a correct GUID string pattern."), false, null, -1);
            // Controls whether this joystick is hidden in the Rewired Input Manager and other
            // lists.
            DrawToggleProperty(GetCachedProperty(propertyCache, owner, basePath + "hideInLists"), new GUIContent("Hide in Lists", "Hide this joystick in the Rewired Input Manager and other lists."));
            // The scroll position is passed by ref into the pageScrollViews slot, so the array
            // stack can write its updated offset back into window state.
            DrawArrayStackProperty(
                GetCachedProperty(propertyCache, owner, basePath + "templateGuids"),
                new GUIContent("Template Guids", "The GUID of the template file. Must be a correct GUID string pattern."),
                "Template Guid",
                DrawTemplateGuidArrayElementDelegate,
                ref pageScrollViews[nextPageScrollViewIndex],
                180.0f,
                300.0f,
                true,
                true
            );
        }

        /// <summary>
        /// prop is the whole templateGuids array, and index selects one string entry, which is
        /// drawn as a text field. Both null checks return without drawing.
        /// </summary>
        void DrawTemplateGuidElement(SerializedProperty prop, int index) {
            if(prop == null) return; // safety check
            var guidProp = prop.GetArrayElementAtIndex(index);
            if(guidProp == null) return; // safety check
            DrawTextFieldProperty(guidProp, new GUIContent("Guid"), false, null, -1);
        }

        /// <summary>
        /// Caches the delegate in a backing field so each OnGUI pass reuses one instance instead of
        /// allocating a new delegate.
        /// </summary>
        private System.Action<SerializedProperty, int> DrawTemplateGuidArrayElementDelegate {
            get {
                if(_DrawTemplateGuidArrayElementDelegate == null) {
                    _DrawTemplateGuidArrayElementDelegate = new System.Action<SerializedProperty, int>(DrawTemplateGuidElement);
                }
                return _DrawTemplateGuidArrayElementDelegate;
            }
        }

        #endregion

        #region Element Identifiers PageSet

        private void DrawElementIdentifiersSection(bool pageChanged) {
            EditorGUILayout.LabelField(GetCurrentPage(mainPageSet) + ":");
            BeginVerticalGroup(BoxStyle);
            DrawElementIdentifierProperties();
            EndVerticalGroup();
        }
        /// <summary>
        /// Uses the add variant of the array stack, so the add button runs AddElementIdentifier,
        /// which assigns ids, rather than simply growing the array.
        /// </summary>
        private void DrawElementIdentifierProperties() {
            string basePath = "";

            DrawArrayStackWithAdd(
                GetCachedProperty(propertyCache, owner, basePath + "elementIdentifiers"),
                new GUIContent(ElementIdentifiersLabel, ""),
                "Entry",
                DrawElementIdentifierArrayElementDelegate,
                AddElementIdentifierCallbackDelegate,
                ref pageScrollViews[nextPageScrollViewIndex],
                ListMinHeight,
                800.0f,
                true, 
                true
            );
        }
        /// <summary>
        /// Draws one identifier entry: a name field, a type popup, and a second popup that appears
        /// only when the stored type is CompoundElement. The id is shown as a read-only label
        /// because only AddElementIdentifier assigns it.
        /// </summary>
        void DrawElementIdentifierElement(SerializedProperty prop, int index) {
            if(prop == null) return; // safety check
            var idElemProp = prop.GetArrayElementAtIndex(index);
            if(idElemProp == null) return; // safety check
            DrawTextFieldProperty(idElemProp.FindPropertyRelative("_name"), new GUIContent("Name"), false, null, -1);
            var eltypeProp = idElemProp.FindPropertyRelative("_elementType");
            DrawEnumPopupProperty(eltypeProp, new GUIContent("Element Type"), typeof(ControllerElementType));
            // Reads the stored int and casts it to the enum to decide whether the compound type
            // popup is shown.
            if((ControllerElementType)eltypeProp.intValue == ControllerElementType.CompoundElement) {
                DrawEnumPopupProperty(idElemProp.FindPropertyRelative("_compoundElementType"), new GUIContent("Compound Element Type"), typeof(CompoundControllerElementType));
            }
            EditorGUILayout.LabelField("Id", (idElemProp.FindPropertyRelative("_id").intValue).ToString());
        }
        /// <summary>
        /// Uses prop only to reach its serialized object, then looks up the counter and array by
        /// name. Update runs first so the counter read is current. The counter is post-incremented
        /// and its old value becomes the new entry's id. Example: counter 7 with 3 entries ends as
        /// counter 8 with 4 entries, and entry 3 gets _id 7.
        /// </summary>
        void AddElementIdentifier(SerializedProperty prop) {
            var o = prop.serializedObject;
            o.Update();
            var propX = o.FindProperty("elementIdentifierIdCounter");
            int id = propX.intValue;
            propX.intValue = id + 1;
            
            int count;
            propX = o.FindProperty("elementIdentifiers");
            // Growing a serialized array in Unity fills the new element with a copy of the last
            // one, so the new entry starts with the previous entry's name and type; only _id is
            // overwritten below.
            propX.arraySize = propX.arraySize + 1;
            count = propX.arraySize;
            // When the array is still empty, the counter change is applied and the method returns
            // without indexing.
            if (count == 0) {
                o.ApplyModifiedProperties();
                return;
            }
            propX = propX.GetArrayElementAtIndex(count - 1).FindPropertyRelative("_id");
            propX.intValue = id;
            
            // Writes the counter and the array change back together in one apply, which also
            // records them for undo.
            o.ApplyModifiedProperties();
        }

        private System.Action<SerializedProperty, int> DrawElementIdentifierArrayElementDelegate {
            get {
                if(_DrawElementIdentifierArrayElementDelegate == null) {
                    _DrawElementIdentifierArrayElementDelegate = new System.Action<SerializedProperty, int>(DrawElementIdentifierElement);
                }
                return _DrawElementIdentifierArrayElementDelegate;
            }
        }

        /// <summary>
        /// Same caching as the draw delegates, for the add callback passed to
        /// DrawArrayStackWithAdd.
        /// </summary>
        private System.Action<SerializedProperty> AddElementIdentifierCallbackDelegate {
            get {
                if(_AddElementIdentifierCallbackDelegate == null) {
                    _AddElementIdentifierCallbackDelegate = new System.Action<SerializedProperty>(AddElementIdentifier);
                }
                return _AddElementIdentifierCallbackDelegate;
            }
        }

        #endregion

        #region Compound Elements PageSet

        private void DrawCompoundElementsSection() {
            EditorGUILayout.LabelField(GetCurrentPage(mainPageSet) + ":");
            BeginVerticalGroup(BoxStyle);
            DrawCompoundElementsList();
            EndVerticalGroup();
        }

        /// <summary>
        /// Compound elements refer to element identifiers, so until at least one identifier exists
        /// only an info box is shown.
        /// </summary>
        private void DrawCompoundElementsList() {
            if(GetElementIdentifierCount(owner) == 0) {
                DrawInfoBox("You must create some Element Identifiers first.");
                return;
            }
            // Each compound element entry is drawn by the shared compound element delegate and
            // scrolls within the current pageScrollViews slot, like the other array stacks.
            DrawArrayStackProperty(
                GetCachedProperty(propertyCache, owner, "compoundElements"),
                new GUIContent(CompoundElementsLabel),
                "Compound Element",
                DrawSharedArrayElement_CompoundElements_Delegate,
                ref pageScrollViews[nextPageScrollViewIndex],
                ListMinHeight,
                800.0f,
                true,
                true
            );
        }

        #endregion
    }
}
