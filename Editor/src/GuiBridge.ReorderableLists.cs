/*
 * Editor IMGUI helpers that draw a serialized array as a vertical list, with Move Up, Move Down
 * and Delete buttons under each element, plus thin wrappers over GUI, GUIStyle and popup calls.
 * Every list method follows the same path: spacing and a heading, an Add button, a read of the
 * array size, then a loop that hands each index to the caller's drawItem callback and draws a
 * button row for it. The variants differ in how they get the array (a SerializedProperty passed
 * in, or a target object plus a property path), in what Add does (a dirty-marking helper or a
 * caller callback), and in whether they open a scroll view. The scroll-view variants call
 * ResetElements after the loop; the compact one does not.
 */
using System;
using UnityEngine;
using UnityEditor;
using Object = UnityEngine.Object;

internal static partial class GuiBridge {

	/// <summary>
	/// Draws a list of array elements inside a scroll view with move and delete buttons for each element.
	/// </summary>
	public static void DrawReorderableListWithSize(SerializedProperty property, GUIContent label, string itemName, Action<SerializedProperty, int> drawItem, ref Vector2 scrollPosition, float minHeight = 200f, float maxHeight = 800f, bool useItemNameInButtons = true, bool showItemLabels = true) {
		// The heading is drawn before the null check, so a null property still shows its label and
		// spacing and then stops.
		AddSpace(10f);
		ShowContentTooltip(label);
		AddSpace(5f);
		if (property == null) return;

		// Add only hands the property to MarkPropertyDirty; this method itself creates no element.
		if (DrawLayoutButton(ConcatStrings("Add ", itemName), new GUILayoutOption[0])) {
			MarkPropertyDirty(property);
		}
		AddSpace(5f);

		// The size is read once into a local; deletes below keep it in step, while moves leave the
		// length unchanged and need no update.
		int count = (int)GetPropertyValue(property, SerializedPropertyType.ArraySize);
		// The min and max options keep the list area between 200 and 800 pixels by default, and
		// the new position goes back through ref so the caller keeps the scroll state across
		// repaints.
		scrollPosition = DrawScrollView(scrollPosition, false, true, new GUILayoutOption[] { MinHeightOption(minHeight), MaxHeightOption(maxHeight) });

		for (int i = 0; i < count; i++) {
			if (showItemLabels) {
				// Labels use the zero-based index, so a list of three items with itemName "Point"
				// shows "Point 0" to "Point 2".
				DrawLayoutLabel(FormatText("{0} {1}", itemName, i), new GUILayoutOption[0]);
			}
			// drawItem receives the whole array property and the index, so it must fetch the
			// element itself.
			drawItem(property, i);
			AddSpace(5f);
			BeginHorizontalLayout(new GUILayoutOption[0]);

			// Only the first element's Move Up is disabled, and the enabled state is restored
			// right after so the remaining buttons in the row stay active.
			if (i == 0) SetGuiEnabled(false);
			string buttonText = useItemNameInButtons ? FormatSingle("Move {0} Up", itemName) : "Move Up";
			if (DrawLayoutButton(buttonText, new GUILayoutOption[0])) {
				MoveArrayElement(property, i, i - 1);
			}
			if (i == 0) SetGuiEnabled(true);

			// With count 3, only indexes 0 and 1 get an active Move Down; index 2 is the last and
			// cannot move further.
			if (i >= count - 1) SetGuiEnabled(false);
			buttonText = useItemNameInButtons ? FormatSingle("Move {0} Down", itemName) : "Move Down";
			if (DrawLayoutButton(buttonText, new GUILayoutOption[0])) {
				MoveArrayElement(property, i, i + 1);
			}
			if (i >= count - 1) SetGuiEnabled(true);

			// The flexible space pushes the Delete button to the right end of the row.
			AddFlexibleSpace();
			buttonText = useItemNameInButtons ? FormatSingle("Delete {0}", itemName) : "Delete";
			// The && short-circuits, so the confirmation dialog opens only after Delete is
			// clicked, and choosing Cancel leaves the array as it was.
			if (DrawLayoutButton(buttonText, new GUILayoutOption[0]) &&
			    ShowDialog(FormatSingle("Delete {0}", itemName), FormatSingle("Are you sure you want to delete this {0}?", itemName), "Delete", "Cancel")) {
				DeleteArrayElement(property, i);
				// Lowering both count and i makes the loop revisit the same index, which now holds
				// the next element: with count 4 and a delete at 1, count becomes 3 and i becomes
				// 0, so the next pass draws the former element 2 at index 1.
				count--;
				i--;
			}

			EndHorizontalLayout();
			AddSpace(15f);
		}

		ResetElements();
	}

	/// <summary>
	/// Draws a list of array elements with move and delete buttons for each element, without a scroll view.
	/// </summary>
	public static void DrawReorderableListCompact(SerializedProperty property, GUIContent label, string itemName, Action<SerializedProperty, int> drawItem, bool useItemNameInButtons = true, bool showItemLabels = true) {
		// Same steps as DrawReorderableListWithSize, but elements go straight into the surrounding
		// layout with no scroll position, and no ResetElements call follows the loop.
		AddSpace(10f);
		ShowContentTooltip(label);
		AddSpace(5f);
		if (property == null) return;

		if (DrawLayoutButton(ConcatStrings("Add ", itemName), new GUILayoutOption[0])) {
			MarkPropertyDirty(property);
		}
		AddSpace(5f);

		int count = (int)GetPropertyValue(property, SerializedPropertyType.ArraySize);

		for (int i = 0; i < count; i++) {
			if (showItemLabels) {
				DrawLayoutLabel(FormatText("{0} {1}", itemName, i), new GUILayoutOption[0]);
			}
			drawItem(property, i);
			AddSpace(5f);
			BeginHorizontalLayout(new GUILayoutOption[0]);

			if (i == 0) SetGuiEnabled(false);
			string buttonText = useItemNameInButtons ? FormatSingle("Move {0} Up", itemName) : "Move Up";
			if (DrawLayoutButton(buttonText, new GUILayoutOption[0])) {
				MoveArrayElement(property, i, i - 1);
			}
			if (i == 0) SetGuiEnabled(true);

			if (i >= count - 1) SetGuiEnabled(false);
			buttonText = useItemNameInButtons ? FormatSingle("Move {0} Down", itemName) : "Move Down";
			if (DrawLayoutButton(buttonText, new GUILayoutOption[0])) {
				MoveArrayElement(property, i, i + 1);
			}
			if (i >= count - 1) SetGuiEnabled(true);

			AddFlexibleSpace();
			buttonText = useItemNameInButtons ? FormatSingle("Delete {0}", itemName) : "Delete";
			if (DrawLayoutButton(buttonText, new GUILayoutOption[0]) &&
			    ShowDialog(FormatSingle("Delete {0}", itemName), FormatSingle("Are you sure you want to delete this {0}?", itemName), "Delete", "Cancel")) {
				DeleteArrayElement(property, i);
				count--;
				i--;
			}

			EndHorizontalLayout();
			AddSpace(15f);
		}
	}

	/// <summary>
	/// Draws the array found at a path of an object inside a scroll view with move and delete buttons for each element.
	/// </summary>
	public static void DrawObjectReorderableList(Object target, string propertyPath, GUIContent label, string itemName, Action<SerializedProperty, int> drawItem, ref Vector2 scrollPosition, float minHeight = 200f, float maxHeight = 800f, bool useItemNameInButtons = true, bool showItemLabels = true) {
		AddSpace(10f);
		ShowContentTooltip(label);
		AddSpace(5f);

		// Add is handled before FindProperty, so the property read below is fetched after this
		// frame's add action.
		if (DrawLayoutButton(ConcatStrings("Add ", itemName), new GUILayoutOption[0])) {
			MarkObjectDirty(target, propertyPath);
		}
		AddSpace(5f);

		SerializedProperty property = FindProperty(target, propertyPath);
		// If the path resolves to nothing, the heading and Add button have already been drawn and
		// the method stops there.
		if (property == null) return;

		int count = (int)GetPropertyValue(property, SerializedPropertyType.ArraySize);
		scrollPosition = DrawScrollView(scrollPosition, false, true, new GUILayoutOption[] { MinHeightOption(minHeight), MaxHeightOption(maxHeight) });

		for (int i = 0; i < count; i++) {
			if (showItemLabels) {
				DrawLayoutLabel(FormatText("{0} {1}", itemName, i), new GUILayoutOption[0]);
			}
			drawItem(property, i);
			AddSpace(5f);
			BeginHorizontalLayout(new GUILayoutOption[0]);

			if (i == 0) SetGuiEnabled(false);
			string buttonText = useItemNameInButtons ? FormatSingle("Move {0} Up", itemName) : "Move Up";
			if (DrawLayoutButton(buttonText, new GUILayoutOption[0])) {
				// Moves and deletes in this variant go through the target and path rather than the
				// property object fetched above.
				MoveObjectElement(target, propertyPath, i, i - 1);
			}
			if (i == 0) SetGuiEnabled(true);

			if (i >= count - 1) SetGuiEnabled(false);
			buttonText = useItemNameInButtons ? FormatSingle("Move {0} Down", itemName) : "Move Down";
			if (DrawLayoutButton(buttonText, new GUILayoutOption[0])) {
				MoveObjectElement(target, propertyPath, i, i + 1);
			}
			if (i >= count - 1) SetGuiEnabled(true);

			AddFlexibleSpace();
			buttonText = useItemNameInButtons ? FormatSingle("Delete {0}", itemName) : "Delete";
			if (DrawLayoutButton(buttonText, new GUILayoutOption[0]) &&
			    ShowDialog(FormatSingle("Delete {0}", itemName), FormatSingle("Are you sure you want to delete this {0}?", itemName), "Delete", "Cancel")) {
				DeleteObjectElement(target, propertyPath, i);
				count--;
				i--;
			}

			EndHorizontalLayout();
			AddSpace(15f);
		}

		ResetElements();
	}

	public static void DrawObjectListWithCallbacks(Object target, string propertyPath, GUIContent label, string itemName, Action<SerializedProperty, int> drawItem, Action<SerializedProperty> onAdd, ref Vector2 scrollPosition, float minHeight = 200f, float maxHeight = 800f, bool useItemNameInButtons = true, bool showItemLabels = true) {
		// Resolves the property from the path and passes whatever FindProperty returns, together
		// with all layout options, to DrawReorderableListWithRemove.
		SerializedProperty property = FindProperty(target, propertyPath);
		DrawReorderableListWithRemove(property, label, itemName, drawItem, onAdd, ref scrollPosition, minHeight, maxHeight, useItemNameInButtons, showItemLabels);
	}

	/// <summary>
	/// Draws a list of array elements inside a scroll view, calling back when the add button is pressed.
	/// </summary>
	public static void DrawListWithCallbacks(SerializedProperty property, GUIContent label, string itemName, Action<SerializedProperty, int> drawItem, Action<SerializedProperty> onAdd, ref Vector2 scrollPosition, float minHeight = 200f, float maxHeight = 800f, bool useItemNameInButtons = true, bool showItemLabels = true) {
		AddSpace(10f);
		ShowContentTooltip(label);
		AddSpace(5f);

		// Add is handled before the null check, so onAdd is called with the property exactly as
		// passed in.
		if (DrawLayoutButton(ConcatStrings("Add ", itemName), new GUILayoutOption[0])) {
			onAdd(property);
		}
		AddSpace(5f);
		if (property == null) return;

		int count = (int)GetPropertyValue(property, SerializedPropertyType.ArraySize);
		// An empty array returns before the scroll view opens, so for count 0 neither the scroll
		// area nor ResetElements is reached.
		if (count <= 0) return;
		scrollPosition = DrawScrollView(scrollPosition, false, true, new GUILayoutOption[] { MinHeightOption(minHeight), MaxHeightOption(maxHeight) });

		for (int i = 0; i < count; i++) {
			if (showItemLabels) {
				DrawLayoutLabel(FormatText("{0} {1}", itemName, i), new GUILayoutOption[0]);
			}
			drawItem(property, i);
			AddSpace(5f);
			BeginHorizontalLayout(new GUILayoutOption[0]);

			if (i == 0) SetGuiEnabled(false);
			string buttonText = useItemNameInButtons ? FormatSingle("Move {0} Up", itemName) : "Move Up";
			if (DrawLayoutButton(buttonText, new GUILayoutOption[0])) {
				MoveArrayElement(property, i, i - 1);
			}
			if (i == 0) SetGuiEnabled(true);

			if (i >= count - 1) SetGuiEnabled(false);
			buttonText = useItemNameInButtons ? FormatSingle("Move {0} Down", itemName) : "Move Down";
			if (DrawLayoutButton(buttonText, new GUILayoutOption[0])) {
				MoveArrayElement(property, i, i + 1);
			}
			if (i >= count - 1) SetGuiEnabled(true);

			AddFlexibleSpace();
			buttonText = useItemNameInButtons ? FormatSingle("Delete {0}", itemName) : "Delete";
			if (DrawLayoutButton(buttonText, new GUILayoutOption[0]) &&
			    ShowDialog(FormatSingle("Delete {0}", itemName), FormatSingle("Are you sure you want to delete this {0}?", itemName), "Delete", "Cancel")) {
				DeleteArrayElement(property, i);
				count--;
				i--;
			}

			EndHorizontalLayout();
			AddSpace(15f);
		}

		ResetElements();
	}

	/// <summary>
	/// Draws the array found at a path of an object inside a scroll view, passing each newly added element to a callback.
	/// </summary>
	public static void DrawObjectListWithNewItemCallback(Object target, string propertyPath, GUIContent label, string itemName, Action<SerializedProperty, int> drawItem, Action<SerializedProperty> onItemAdded, ref Vector2 scrollPosition, float minHeight = 200f, float maxHeight = 800f, bool useItemNameInButtons = true, bool showItemLabels = true) {
		AddSpace(10f);
		ShowContentTooltip(label);
		AddSpace(5f);

		if (DrawLayoutButton(ConcatStrings("Add ", itemName), new GUILayoutOption[0])) {
			// After the add action the property is looked up again and the element at size minus
			// one is taken; with size 5 that is index 4, the last one.
			MarkObjectDirty(target, propertyPath);
			SerializedProperty added = FindProperty(target, propertyPath);
			added = GetArrayElement(added, GetArraySize(added) - 1);
			onItemAdded(added);
			// Applying on the element's SerializedObject writes the callback's edits back to the
			// target before the list below is read through a fresh FindProperty.
			ApplyModifications(GetSerializedObject(added));
		}
		AddSpace(5f);

		SerializedProperty property = FindProperty(target, propertyPath);
		if (property == null) return;

		int count = (int)GetPropertyValue(property, SerializedPropertyType.ArraySize);
		// As in DrawListWithCallbacks, an empty array draws no scroll view and skips
		// ResetElements.
		if (count <= 0) return;
		scrollPosition = DrawScrollView(scrollPosition, false, true, new GUILayoutOption[] { MinHeightOption(minHeight), MaxHeightOption(maxHeight) });

		for (int i = 0; i < count; i++) {
			if (showItemLabels) {
				DrawLayoutLabel(FormatText("{0} {1}", itemName, i), new GUILayoutOption[0]);
			}
			drawItem(property, i);
			AddSpace(5f);
			BeginHorizontalLayout(new GUILayoutOption[0]);

			if (i == 0) SetGuiEnabled(false);
			string buttonText = useItemNameInButtons ? FormatSingle("Move {0} Up", itemName) : "Move Up";
			if (DrawLayoutButton(buttonText, new GUILayoutOption[0])) {
				MoveObjectElement(target, propertyPath, i, i - 1);
			}
			if (i == 0) SetGuiEnabled(true);

			if (i >= count - 1) SetGuiEnabled(false);
			buttonText = useItemNameInButtons ? FormatSingle("Move {0} Down", itemName) : "Move Down";
			if (DrawLayoutButton(buttonText, new GUILayoutOption[0])) {
				MoveObjectElement(target, propertyPath, i, i + 1);
			}
			if (i >= count - 1) SetGuiEnabled(true);

			AddFlexibleSpace();
			buttonText = useItemNameInButtons ? FormatSingle("Delete {0}", itemName) : "Delete";
			if (DrawLayoutButton(buttonText, new GUILayoutOption[0]) &&
			    ShowDialog(FormatSingle("Delete {0}", itemName), FormatSingle("Are you sure you want to delete this {0}?", itemName), "Delete", "Cancel")) {
				DeleteObjectElement(target, propertyPath, i);
				count--;
				i--;
			}

			EndHorizontalLayout();
			AddSpace(15f);
		}

		ResetElements();
	}

	/// <summary>
	/// Uses UnityEngine.Object's overloaded inequality, so a destroyed object counts as equal to
	/// null.
	/// </summary>
	internal static bool IsDifferentObject(Object a, Object b) {
		return a != b;
	}

	internal static GUISkin GetCurrentGuiSkin() {
		return GUI.skin;
	}

	internal static GUIStyle GetBoxStyle(GUISkin skin) {
		return skin.box;
	}

	/// <summary>
	/// The copy constructor gives an independent style, so later edits to the copy leave the skin's
	/// shared style unchanged.
	/// </summary>
	internal static GUIStyle CopyStyle(GUIStyle style) {
		return new GUIStyle(style);
	}

	/// <summary>
	/// True when the editor uses its dark skin; callers can pick colours that stay readable on
	/// either skin.
	/// </summary>
	internal static bool IsProSkin() {
		return EditorGUIUtility.isProSkin;
	}

	internal static GUIStyleState GetNormalState(GUIStyle style) {
		return style.normal;
	}

	internal static GUIStyle FindSkinStyle(GUISkin skin, string styleName) {
		return skin.FindStyle(styleName);
	}

	internal static Color GetTextColor(GUIStyleState state) {
		return state.textColor;
	}

	/// <summary>
	/// GUIStyleState is a reference type, so this changes the state in place and affects every
	/// control using that style unless it was first copied with CopyStyle.
	/// </summary>
	internal static void SetTextColor(GUIStyleState state, Color color) {
		state.textColor = color;
	}

	internal static GUIStyleState GetOnNormalState(GUIStyle style) {
		return style.onNormal;
	}

	internal static GUILayoutOption CreateHeightOption(float height) {
		return GUILayout.Height(height);
	}

	internal static GUILayoutOption CreateExpandWidthOption(bool expand) {
		return GUILayout.ExpandWidth(expand);
	}

	internal static void DrawStyledBox(string text, GUIStyle style, GUILayoutOption[] options) {
		GUILayout.Box(text, style, options);
	}

	internal static void DrawBox(string text, GUILayoutOption[] options) {
		GUILayout.Box(text, options);
	}

	/// <summary>
	/// Returns the rectangle of the most recent layout control, so it must be called after the
	/// control it is meant to measure.
	/// </summary>
	internal static Rect GetLastLayoutRect() {
		return GUILayoutUtility.GetLastRect();
	}

	/// <summary>
	/// Despite the name, this draws the content as a label through DragFieldControls; the list
	/// methods use it for their heading.
	/// </summary>
	internal static void ShowContentTooltip(GUIContent content) {
		DragFieldControls.DrawLabel(content);
	}

	internal static void AddSpace(float pixels) {
		GUILayout.Space(pixels);
	}

	/// <summary>
	/// SetFirstOption and GetFirstOption map to IsActive, while SetSecondOption maps to IsChanged.
	/// </summary>
	internal static void SetFirstOption(GuiElement element, bool value) {
		element.IsActive = value;
	}

	internal static bool GetFirstOption(GuiElement element) {
		return element.IsActive;
	}

	internal static void SetObjectValue(Object target, string propertyPath, object value) {
		PropertyHelpers.SetValue(target, propertyPath, value);
	}

	internal static void SetSecondOption(GuiElement element, bool value) {
		element.IsChanged = value;
	}

	internal static object GetObjectValue(Object target, string propertyPath, SerializedPropertyType propertyType) {
		return PropertyHelpers.GetValue(target, propertyPath, propertyType);
	}

	/// <summary>
	/// Forwards the name and value arrays to IndexedPopupField; TryItemAction below calls the same
	/// helper without them.
	/// </summary>
	internal static bool TryItemActionWithLists(Object target, int index, string propertyPath, PopupField2 popup, string[] names, int[] values) {
		return IndexedPopupField(target, index, propertyPath, popup, names, values);
	}

	/// <summary>
	/// Names and values are passed as parallel arrays, so the same index in each describes one
	/// option.
	/// </summary>
	internal static void SetItemLists(PopupField2 popup, string[] names, int[] values) {
		popup.SetOptions(names, values);
	}

	internal static bool TryItemAction(Object target, int index, string propertyPath, PopupField2 popup) {
		return IndexedPopupField(target, index, propertyPath, popup);
	}

	/// <summary>
	/// Passes the current value to the popup and returns its result; GetSelectedValue reads the
	/// popup's SelectedValue afterwards.
	/// </summary>
	internal static bool DrawPopupField(PopupField2 popup, int value) {
		return popup.DrawPopup(value);
	}

	internal static int GetSelectedValue(PopupField2 popup) {
		return popup.SelectedValue;
	}
}
