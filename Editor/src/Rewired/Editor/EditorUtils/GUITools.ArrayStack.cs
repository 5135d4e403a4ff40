namespace Rewired.Editor.EditorUtils {
    using UnityEngine;
    using UnityEditor;
    using System;
    using Rewired;

    /// <summary>
    /// Various general-purpose GUI utility methods
    /// </summary>
    static partial class GUITools {

        /// <summary>
        /// Draws bordered container with array items drawn in a standard way. Shows buttons to add, move or remove entries. This method must be called with OnGUI().
        /// </summary>
        /// <param name="arraySP">Array SerializedProperty. (ex: serializedObject.FindProperty("myArray");)</param>
        /// <param name="label">Label for the array.</param>
        /// <param name="itemName">The name of the array (ex: "Action" or "Category")</param>
        /// <param name="entryDrawDelegate">Action to draw an array entry on the screen. The arguments are SerializedProperty (the array SerializedProperty) and int (the array index of the entry to draw).</param>
        /// <param name="scrollViewPos">A Vector2 variable holding the scroll view position between redraws. This is required to preserve the scroll view position between redraws.</param>
        /// <param name="minHeight">The minimum height of the scroll view container.</param>
        /// <param name="maxHeight">The maximum height of the scroll view container.</param>
        /// <param name="showNamesOnButtonRow">If true, button names include the item name. If false, button names do not include the item name.</param>
        /// <param name="showIndex">Show the index of the item in the label.</param>
        public static void DrawArrayStack(SerializedProperty arraySP, GUIContent label, string itemName, Action<SerializedProperty, int> entryDrawDelegate, ref Vector2 scrollViewPos, float minHeight = 200.0f, float maxHeight = 800.0f, bool showNamesOnButtonRow = true, bool showIndex = true) {
            AddSpace(10.0f);
            DrawHelpContent(label);
            AddSpace(5.0f);
            // When the property is null, only the label is drawn and no Add button appears. The
            // check comes before any layout group or scroll view is opened, so an early return
            // leaves nothing unbalanced.
            if(arraySP == null) return;
            string t;

            // Add button
            if(DrawButtonControl(ConcatStrings("Add ", itemName), new GUILayoutOption[0])) {
                AddArrayItemProperty(arraySP);
            }
            AddSpace(5.0f);

            // The size is read once, before the loop. Adds only take effect through the button
            // above this line, and in-loop deletes keep arraySize in step by hand, so the cached
            // count stays correct for this frame.
            int arraySize = (int)GetPropertyValue(arraySP, SerializedPropertyType.ArraySize);

            // Draw items
            scrollViewPos = BeginScrollView(scrollViewPos, false, true, new GUILayoutOption[] { CreateMinHeightOption(minHeight), CreateMaxHeightOption(maxHeight) });
            for(int i = 0; i < arraySize; i++) {

                // Header Group Start
                BeginVerticalLayout(GetBoxStyle(GetCurrentSkin()), new GUILayoutOption[0]);

                if(showIndex) {
                    DrawLabel(FormatTwo("{0} {1}", itemName, i), new GUILayoutOption[0]);
                }

                entryDrawDelegate(arraySP, i);

                AddSpace(5.0f);

                // Button row
                BeginHorizontalLayout(new GUILayoutOption[0]);

                // Move Up
                if(i == 0) SetGuiEnabled(false); // only enable button on 2nd+ item
                if(showNamesOnButtonRow) t = FormatOne("Move {0} Up", itemName);
                else t = "Move Up";
                if(DrawButtonControl(t, new GUILayoutOption[0])) {
                    MoveArrayItemProperty(arraySP, i, i - 1);
                }
                // Enabling is restored with the same i == 0 condition that turned it off, so
                // exactly the first item's Move Up is disabled.
                if(i == 0) SetGuiEnabled(true);

                // Move Down
                if(i >= arraySize - 1) SetGuiEnabled(false);
                if(showNamesOnButtonRow) t = FormatOne("Move {0} Down", itemName);
                else t = "Move Down";
                if(DrawButtonControl(t, new GUILayoutOption[0])) {
                    MoveArrayItemProperty(arraySP, i, i + 1);
                }
                // The same condition as the disable is used here, so that the Delete button that
                // follows stays enabled.
                if(i >= arraySize - 1) SetGuiEnabled(true);

                // The flexible space pushes Delete to the far end of the row, away from the move
                // buttons.
                AddFlexibleSpace();

                // Delete button
                if(showNamesOnButtonRow) t = FormatOne("Delete {0}", itemName);
                else t = "Delete";
                if(DrawButtonControl(t, new GUILayoutOption[0])) {
                    // The delete only happens after the modal dialog returns true from the
                    // "Delete" choice. "Cancel" leaves the array and the loop untouched.
                    if(ShowDialog(FormatOne("Delete {0}", itemName), FormatOne("Are you sure you want to delete this {0}?", itemName), "Delete", "Cancel")) {
                        DeleteArrayItemProperty(arraySP, i);
                        arraySize--;
                        // Stepping i back by one after a confirmed delete, together with the
                        // arraySize decrement, makes the next pass redraw the item that slid into
                        // this slot. Without both adjustments the following item would be skipped,
                        // or the loop would read one past the new end.
                        i--;
                    }
                }

                EndHorizontalLayout();

                EndVerticalLayout(); // Header Group End
                AddSpace(15.0f);
            }
            // The scroll view is ended after every item has been drawn, once per call. An early
            // return above skips this step.
            EndScrollView();
        }

            /// <summary>
            /// Draws bordered container with array items drawn in a standard way. Shows buttons to add, move or remove entries. This method must be called with OnGUI().
            /// </summary>
            /// <param name="arraySP">Array SerializedProperty. (ex: serializedObject.FindProperty("myArray");)</param>
            /// <param name="label">Label for the array.</param>
            /// <param name="itemName">The name of the array (ex: "Action" or "Category")</param>
            /// <param name="entryDrawDelegate">Action to draw an array entry on the screen. The arguments are SerializedProperty (the array SerializedProperty) and int (the array index of the entry to draw).</param>
            /// <param name="showNamesOnButtonRow">If true, button names include the item name. If false, button names do not include the item name.</param>
            /// <param name="showIndex">Show the index of the item in the label.</param>
            public static void DrawArrayStack(SerializedProperty arraySP, GUIContent label, string itemName, Action<SerializedProperty, int> entryDrawDelegate, bool showNamesOnButtonRow = true, bool showIndex = true) {
                AddSpace(10.0f);
                DrawHelpContent(label);
                AddSpace(5.0f);
                // A null property ends the method before the Add button and before any layout
                // group is opened.
                if(arraySP == null) return;
                string t;

                // Add button
                if(DrawButtonControl(ConcatStrings("Add ", itemName), new GUILayoutOption[0])) {
                    AddArrayItemProperty(arraySP);
                }
                AddSpace(5.0f);

                // The size is read after the Add button has run, so an item added this frame is
                // drawn at once. The value is then kept current by hand when an item is deleted.
                int arraySize = (int)GetPropertyValue(arraySP, SerializedPropertyType.ArraySize);

                // Draw items
                for(int i = 0; i < arraySize; i++) {

                    // Header Group Start
                    BeginVerticalLayout(GetBoxStyle(GetCurrentSkin()), new GUILayoutOption[0]);

                    if(showIndex) {
                        DrawLabel(FormatTwo("{0} {1}", itemName, i), new GUILayoutOption[0]);
                    }

                    entryDrawDelegate(arraySP, i);

                    AddSpace(5.0f);

                    // Button row
                    BeginHorizontalLayout(new GUILayoutOption[0]);

                    // Move Up
                    if(i == 0) SetGuiEnabled(false); // only enable button on 2nd+ item
                    if(showNamesOnButtonRow) t = FormatOne("Move {0} Up", itemName);
                    else t = "Move Up";
                    if(DrawButtonControl(t, new GUILayoutOption[0])) {
                        MoveArrayItemProperty(arraySP, i, i - 1);
                    }
                    if(i == 0) SetGuiEnabled(true);

                    // Move Down
                    if(i >= arraySize - 1) SetGuiEnabled(false);
                    if(showNamesOnButtonRow) t = FormatOne("Move {0} Down", itemName);
                    else t = "Move Down";
                    if(DrawButtonControl(t, new GUILayoutOption[0])) {
                        MoveArrayItemProperty(arraySP, i, i + 1);
                    }
                    if(i >= arraySize - 1) SetGuiEnabled(true);

                    AddFlexibleSpace();

                    // Delete button
                    if(showNamesOnButtonRow) t = FormatOne("Delete {0}", itemName);
                    else t = "Delete";
                    if(DrawButtonControl(t, new GUILayoutOption[0])) {
                        if(ShowDialog(FormatOne("Delete {0}", itemName), FormatOne("Are you sure you want to delete this {0}?", itemName), "Delete", "Cancel")) {
                            DeleteArrayItemProperty(arraySP, i);
                            arraySize--;
                            // Stepping i back after a delete means the item that moved down into
                            // this slot is drawn on the next pass. The arraySize decrement keeps
                            // the loop bound equal to the shortened array.
                            i--;
                        }
                    }

                    EndHorizontalLayout();

                    EndVerticalLayout(); // Header Group End
                    AddSpace(15.0f);
                }
            }

            /// <summary>
            /// Draws bordered container with array items drawn in a standard way. Shows buttons to add, move or remove entries. This method must be called with OnGUI().
            /// </summary>
            /// <param name="owner">The ScriptableObject owner of the SerializedProperty. (ex: serializedObject.targetObject as DataStore)</param>
            /// <param name="arraySPPath">Array SerializedProperty path relative to the serializedObject. (ex: serializedObject.FindProperty("myArray");)</param>
            /// <param name="label">Label for the array.</param>
            /// <param name="itemName">The name of the array (ex: "Action" or "Category")</param>
            /// <param name="entryDrawDelegate">Action to draw an array entry on the screen. The arguments are SerializedProperty (the array SerializedProperty) and int (the array index of the entry to draw).</param>
            /// <param name="scrollViewPos">A Vector2 variable holding the scroll view position between redraws. This is required to preserve the scroll view position between redraws.</param>
            /// <param name="minHeight">The minimum height of the scroll view container.</param>
            /// <param name="maxHeight">The maximum height of the scroll view container.</param>
            /// <param name="showNamesOnButtonRow">If true, button names include the item name. If false, button names do not include the item name.</param>
            /// <param name="showIndex">Show the index of the item in the label.</param>
            public static void DrawArrayStack(UnityEngine.Object owner, string arraySPPath, GUIContent label, string itemName, Action<SerializedProperty, int> entryDrawDelegate, ref Vector2 scrollViewPos, float minHeight = 200.0f, float maxHeight = 800.0f, bool showNamesOnButtonRow = true, bool showIndex = true) {
                AddSpace(10.0f);
                DrawHelpContent(label);
                AddSpace(5.0f);
                string t;

                // Add button
                if(DrawButtonControl(ConcatStrings("Add ", itemName), new GUILayoutOption[0])) {
                    // The add goes through the owner object and the path, not through a property,
                    // so the property has to be looked up afterwards to see the change.
                    AddArrayItemToObject(owner, arraySPPath);
                }
                AddSpace(5.0f);

                // The property is looked up here, after the Add button, rather than at the top of
                // the method. This means the add goes through the owner object first, and the
                // lookup then sees the added element.
                SerializedProperty arraySP = GetSerializedProperty(owner, arraySPPath);
                // A null lookup returns after the Add button is drawn but before the scroll view
                // begins, so no Begin call is left without its End.
                if(arraySP == null) return;

                // The array is fetched again by path after the add has run, so the size counted
                // here already includes any item added this frame.
                int arraySize = (int)GetPropertyValue(arraySP, SerializedPropertyType.ArraySize);

                // Draw items
                scrollViewPos = BeginScrollView(scrollViewPos, false, true, new GUILayoutOption[] { CreateMinHeightOption(minHeight), CreateMaxHeightOption(maxHeight) });
                for(int i = 0; i < arraySize; i++) {

                    // Header Group Start
                    BeginVerticalLayout(GetBoxStyle(GetCurrentSkin()), new GUILayoutOption[0]);

                    if(showIndex) {
                        DrawLabel(FormatTwo("{0} {1}", itemName, i), new GUILayoutOption[0]);
                    }

                    entryDrawDelegate(arraySP, i);

                    AddSpace(5.0f);

                    // Button row
                    BeginHorizontalLayout(new GUILayoutOption[0]);

                    // Move Up
                    if(i == 0) SetGuiEnabled(false); // only enable button on 2nd+ item
                    if(showNamesOnButtonRow) t = FormatOne("Move {0} Up", itemName);
                    else t = "Move Up";
                    if(DrawButtonControl(t, new GUILayoutOption[0])) {
                        // Moves and deletes here work through the owner and path, not through the
                        // property fetched before the loop. After a move, the rest of this frame
                        // still draws from the property read earlier.
                        MoveArrayItemOnObject(owner, arraySPPath, i, i - 1);
                    }
                    if(i == 0) SetGuiEnabled(true);

                    // Move Down
                    if(i >= arraySize - 1) SetGuiEnabled(false);
                    if(showNamesOnButtonRow) t = FormatOne("Move {0} Down", itemName);
                    else t = "Move Down";
                    if(DrawButtonControl(t, new GUILayoutOption[0])) {
                        MoveArrayItemOnObject(owner, arraySPPath, i, i + 1);
                    }
                    if(i >= arraySize - 1) SetGuiEnabled(true);

                    AddFlexibleSpace();

                    // Delete button
                    if(showNamesOnButtonRow) t = FormatOne("Delete {0}", itemName);
                    else t = "Delete";
                    if(DrawButtonControl(t, new GUILayoutOption[0])) {
                        if(ShowDialog(FormatOne("Delete {0}", itemName), FormatOne("Are you sure you want to delete this {0}?", itemName), "Delete", "Cancel")) {
                            DeleteArrayItemFromObject(owner, arraySPPath, i);
                            arraySize--;
                            // Stepping i back after a delete means the shifted item at this index
                            // is still drawn in the same frame. arraySize is decremented to match,
                            // so the loop never asks the delegate for an index that no longer
                            // exists.
                            i--;
                        }
                    }

                    EndHorizontalLayout();

                    EndVerticalLayout(); // Header Group End
                    AddSpace(15.0f);
                }
                EndScrollView();
            }

        /// <summary>
        /// Draws bordered container with array items drawn in a standard way. Replaces the default Add button behavior with your own delegate. Shows buttons to add, move or remove entries. This method must be called with OnGUI().
        /// </summary>
        /// <param name="owner">The ScriptableObject owner of the SerializedProperty. (ex: serializedObject.targetObject as DataStore)</param>
        /// <param name="arraySPPath">Array SerializedProperty path relative to the serializedObject. (ex: serializedObject.FindProperty("myArray");)</param>
        /// <param name="label">Label for the array.</param>
        /// <param name="itemName">The name of the array (ex: "Action" or "Category")</param>
        /// <param name="entryDrawDelegate">Action to draw an array entry on the screen. The arguments are SerializedProperty (the array SerializedProperty) and int (the array index of the entry to draw).</param>
        /// <param name="addItemDelegate">Action to add a new item the array when the user clicks the "Add" button. The argument is the SerializedProperty which leads to the array.</param>
        /// <param name="scrollViewPos">A Vector2 variable holding the scroll view position between redraws. This is required to preserve the scroll view position between redraws.</param>
        /// <param name="minHeight">The minimum height of the scroll view container.</param>
        /// <param name="maxHeight">The maximum height of the scroll view container.</param>
        /// <param name="showNamesOnButtonRow">If true, button names include the item name. If false, button names do not include the item name.</param>
        /// <param name="showIndex">Show the index of the item in the label.</param>
        public static void DrawArrayStack_CustomAdd(UnityEngine.Object owner, string arraySPPath, GUIContent label, string itemName, Action<SerializedProperty, int> entryDrawDelegate, Action<SerializedProperty> addItemDelegate, ref Vector2 scrollViewPos, float minHeight = 200.0f, float maxHeight = 800.0f, bool showNamesOnButtonRow = true, bool showIndex = true) {
            // This is a thin overload. Resolving the path here means the property-based version
            // handles a null result, and addItemDelegate may be given null.
            SerializedProperty arraySP = GetSerializedProperty(owner, arraySPPath);
            // Redirects to DrawArrayStackWithCustomAdd, not to the DrawArrayStack_CustomAdd
            // overload defined below.
            DrawArrayStackWithCustomAdd(arraySP, label, itemName, entryDrawDelegate, addItemDelegate, ref scrollViewPos, minHeight, maxHeight, showNamesOnButtonRow, showIndex);
        }

        /// <summary>
        /// Draws bordered container with array items drawn in a standard way. Replaces the default Add button behavior with your own delegate. Shows buttons to add, move or remove entries. This method must be called with OnGUI().
        /// </summary>
        /// <param name="arraySP">Array SerializedProperty. (ex: serializedObject.FindProperty("myArray");)</param>
        /// <param name="label">Label for the array.</param>
        /// <param name="itemName">The name of the array (ex: "Action" or "Category")</param>
        /// <param name="entryDrawDelegate">Action to draw an array entry on the screen. The arguments are SerializedProperty (the array SerializedProperty) and int (the array index of the entry to draw).</param>
        /// <param name="addItemDelegate">Action to add a new item the array when the user clicks the "Add" button. The argument is the SerializedProperty which leads to the array.</param>
        /// <param name="scrollViewPos">A Vector2 variable holding the scroll view position between redraws. This is required to preserve the scroll view position between redraws.</param>
        /// <param name="minHeight">The minimum height of the scroll view container.</param>
        /// <param name="maxHeight">The maximum height of the scroll view container.</param>
        /// <param name="showNamesOnButtonRow">If true, button names include the item name. If false, button names do not include the item name.</param>
        /// <param name="showIndex">Show the index of the item in the label.</param>
        public static void DrawArrayStack_CustomAdd(SerializedProperty arraySP, GUIContent label, string itemName, Action<SerializedProperty, int> entryDrawDelegate, Action<SerializedProperty> addItemDelegate, ref Vector2 scrollViewPos, float minHeight = 200.0f, float maxHeight = 800.0f, bool showNamesOnButtonRow = true, bool showIndex = true) {
            AddSpace(10.0f);
            DrawHelpContent(label);
            AddSpace(5.0f);
            string t;

            // Add button
            if(DrawButtonControl(ConcatStrings("Add ", itemName), new GUILayoutOption[0])) {
                addItemDelegate(arraySP);
            }
            AddSpace(5.0f);

            // The null check comes after the Add button. As a result, addItemDelegate can receive
            // a null property and must handle that case itself.
            if(arraySP == null) return;

            int arraySize = (int)GetPropertyValue(arraySP, SerializedPropertyType.ArraySize);
            // When the array is empty the method returns before BeginScrollView, so no scroll area
            // is drawn and EndScrollView is not called.
            if(arraySize <= 0) return;

            // Draw items
            scrollViewPos = BeginScrollView(scrollViewPos, false, true, new GUILayoutOption[] { CreateMinHeightOption(minHeight), CreateMaxHeightOption(maxHeight) });
            for(int i = 0; i < arraySize; i++) {

                // Header Group Start
                BeginVerticalLayout(GetBoxStyle(GetCurrentSkin()), new GUILayoutOption[0]);

                if(showIndex) {
                    DrawLabel(FormatTwo("{0} {1}", itemName, i), new GUILayoutOption[0]);
                }

                entryDrawDelegate(arraySP, i);

                AddSpace(5.0f);

                // Button row
                BeginHorizontalLayout(new GUILayoutOption[0]);

                // Move Up
                if(i == 0) SetGuiEnabled(false); // only enable button on 2nd+ item
                if(showNamesOnButtonRow) t = FormatOne("Move {0} Up", itemName);
                else t = "Move Up";
                if(DrawButtonControl(t, new GUILayoutOption[0])) {
                    MoveArrayItemProperty(arraySP, i, i - 1);
                }
                if(i == 0) SetGuiEnabled(true);

                // Move Down
                if(i >= arraySize - 1) SetGuiEnabled(false);
                if(showNamesOnButtonRow) t = FormatOne("Move {0} Down", itemName);
                else t = "Move Down";
                if(DrawButtonControl(t, new GUILayoutOption[0])) {
                    MoveArrayItemProperty(arraySP, i, i + 1);
                }
                if(i >= arraySize - 1) SetGuiEnabled(true);

                AddFlexibleSpace();

                // Delete button
                if(showNamesOnButtonRow) t = FormatOne("Delete {0}", itemName);
                else t = "Delete";
                if(DrawButtonControl(t, new GUILayoutOption[0])) {
                    if(ShowDialog(FormatOne("Delete {0}", itemName), FormatOne("Are you sure you want to delete this {0}?", itemName), "Delete", "Cancel")) {
                        DeleteArrayItemProperty(arraySP, i);
                        arraySize--;
                        // Stepping i back after a delete, along with the arraySize decrement,
                        // keeps the loop on the item that shifted into this slot and stops it from
                        // running past the shortened end.
                        i--;
                    }
                }

                EndHorizontalLayout();

                EndVerticalLayout(); // Header Group End
                AddSpace(15.0f);
            }
            EndScrollView();
        }

        /// <summary>
        /// Draws bordered container with array items drawn in a standard way.
        /// This method supports the following features:
        /// - Automatically initialize a new item in a specified way when added.
        /// </summary>
        /// <param name="owner">The ScriptableObject owner of the SerializedProperty. (ex: serializedObject.targetObject as DataStore)</param>
        /// <param name="arraySPPath">Array SerializedProperty path relative to the serializedObject. (ex: serializedObject.FindProperty("myArray");)</param>
        /// <param name="label">Label for the array.</param>
        /// <param name="itemName">The name of the array (ex: "Action" or "Category")</param>
        /// <param name="entryDrawDelegate">Action to draw an array entry on the screen. The arguments are SerializedProperty (the array SerializedProperty) and int (the array index of the entry to draw).</param>
        /// <param name="addItemInitializeDelegate">Action to initialize a new item the array when the user clicks the "Add" button. The argument is the SerializedProperty of the new item.</param>
        /// <param name="scrollViewPos">A Vector2 variable holding the scroll view position between redraws. This is required to preserve the scroll view position between redraws.</param>
        /// <param name="minHeight">The minimum height of the scroll view container.</param>
        /// <param name="maxHeight">The maximum height of the scroll view container.</param>
        /// <param name="showNamesOnButtonRow">If true, button names include the item name. If false, button names do not include the item name.</param>
        /// <param name="showIndex">Show the index of the item in the label.</param>
        public static void DrawArrayStack_Initialize(UnityEngine.Object owner, string arraySPPath, GUIContent label, string itemName, Action<SerializedProperty, int> entryDrawDelegate, Action<SerializedProperty> addItemInitializeDelegate, ref Vector2 scrollViewPos, float minHeight = 200.0f, float maxHeight = 800.0f, bool showNamesOnButtonRow = true, bool showIndex = true) {
            AddSpace(10.0f);
            DrawHelpContent(label);
            AddSpace(5.0f);
            string t;

            // Add button
            if(DrawButtonControl(ConcatStrings("Add ", itemName), new GUILayoutOption[0])) {
                AddArrayItemToObject(owner, arraySPPath);
                // The array property is looked up again after the add. The new element's index is
                // taken as size minus one, so this relies on the added item going to the end of
                // the array.
                SerializedProperty newArraySP = GetSerializedProperty(owner, arraySPPath);
                int newIndex = GetArraySize(newArraySP) - 1;
                var item = GetArrayElementAt(newArraySP, newIndex);
                addItemInitializeDelegate(item);
                // Changes made by the initialize delegate only stick once they are applied to the
                // serialized object that owns the new item. This has to happen before the array is
                // re-read below.
                ApplyModifications(GetSerializedObject(item));
            }
            AddSpace(5.0f);

            // A fresh lookup is made after a possible add and initialize, so the drawn list shows
            // the new item in this same frame.
            SerializedProperty arraySP = GetSerializedProperty(owner, arraySPPath);
            if(arraySP == null) return;
            int arraySize = (int)GetPropertyValue(arraySP, SerializedPropertyType.ArraySize);
            // With an empty array no scroll view is opened and EndScrollView is not called.
            if(arraySize <= 0) return;

            // Draw items
            scrollViewPos = BeginScrollView(scrollViewPos, false, true, new GUILayoutOption[] { CreateMinHeightOption(minHeight), CreateMaxHeightOption(maxHeight) });
            for(int i = 0; i < arraySize; i++) {

                // Header Group Start
                BeginVerticalLayout(GetBoxStyle(GetCurrentSkin()), new GUILayoutOption[0]);

                if(showIndex) {
                    DrawLabel(FormatTwo("{0} {1}", itemName, i), new GUILayoutOption[0]);
                }

                entryDrawDelegate(arraySP, i);

                AddSpace(5.0f);

                // Button row
                BeginHorizontalLayout(new GUILayoutOption[0]);

                // Move Up
                if(i == 0) SetGuiEnabled(false); // only enable button on 2nd+ item
                if(showNamesOnButtonRow) t = FormatOne("Move {0} Up", itemName);
                else t = "Move Up";
                if(DrawButtonControl(t, new GUILayoutOption[0])) {
                    MoveArrayItemOnObject(owner, arraySPPath, i, i - 1);
                }
                if(i == 0) SetGuiEnabled(true);

                // Move Down
                if(i >= arraySize - 1) SetGuiEnabled(false);
                if(showNamesOnButtonRow) t = FormatOne("Move {0} Down", itemName);
                else t = "Move Down";
                if(DrawButtonControl(t, new GUILayoutOption[0])) {
                    MoveArrayItemOnObject(owner, arraySPPath, i, i + 1);
                }
                if(i >= arraySize - 1) SetGuiEnabled(true);

                AddFlexibleSpace();

                // Delete button
                if(showNamesOnButtonRow) t = FormatOne("Delete {0}", itemName);
                else t = "Delete";
                if(DrawButtonControl(t, new GUILayoutOption[0])) {
                    if(ShowDialog(FormatOne("Delete {0}", itemName), FormatOne("Are you sure you want to delete this {0}?", itemName), "Delete", "Cancel")) {
                        DeleteArrayItemFromObject(owner, arraySPPath, i);
                        arraySize--;
                        // Stepping i back after a delete redraws the item now sitting at this
                        // index. The decremented arraySize keeps the bound in step with the array
                        // that lost one element.
                        i--;
                    }
                }

                EndHorizontalLayout();

                EndVerticalLayout(); // Header Group End
                AddSpace(15.0f);
            }
            EndScrollView();
        }

        /// <summary>
        /// Converts a string[] into a GUIContent[] array.
        /// </summary>
        /// <param name="items">The items array to convert.</param>
        /// <returns></returns>
        public static GUIContent[] ToGUIContentArray(string[] items) {
            // A null input returns null, not an empty array, so callers have to check the result.
            if(items == null) return null;
            // The result has the same length as the input, and each entry maps one to one. For
            // example, a 3-item array gives 3 GUIContent entries with the same indexes.
            GUIContent[] items2 = new GUIContent[items.Length];
            for(int i = 0; i < items.Length; i++) {
                items2[i] = CreateContent(items[i]);
            }
            return items2;
        }

        /// <summary>
        /// This compares with UnityEngine.Object's overloaded !=, so a destroyed object counts as
        /// equal to null here.
        /// </summary>
        internal static bool IsDifferentObject(UnityEngine.Object x, UnityEngine.Object y) { return x != y; }
        internal static GUISkin GetCurrentSkin() { return GUI.skin; }
        internal static GUIStyle GetBoxStyle(GUISkin guiSkin) { return guiSkin.box; }
        /// <summary>
        /// Returns a new copy of the style, so changes to the clone do not alter the shared skin
        /// style.
        /// </summary>
        internal static GUIStyle CloneStyle(GUIStyle src) { return new GUIStyle(src); }
        internal static bool IsProSkin() { return EditorGUIUtility.isProSkin; }
        internal static GUIStyleState GetNormalState(GUIStyle guiStyle) { return guiStyle.normal; }
        internal static GUIStyle FindSkinStyle(GUISkin guiSkin, string name) { return guiSkin.FindStyle(name); }
        internal static Color GetTextColor(GUIStyleState guiStyleState) { return guiStyleState.textColor; }
        /// <summary>
        /// GUIStyleState is a reference type, so setting textColor here changes every style that
        /// shares this state object.
        /// </summary>
        internal static void SetTextColor(GUIStyleState guiStyleState, Color value) { guiStyleState.textColor = value; }
        
    }
}
