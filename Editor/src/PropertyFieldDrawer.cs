/*
 * Draws single-line inspector controls in the Unity editor's immediate-mode GUI, each bound either
 * to a SerializedProperty or to a plain value held by the caller. Every control reserves a
 * fixed-width layout rect whose height comes from the current skin's toggle or text field style,
 * then draws itself with EditorGUI. Property-bound methods wrap the control in a
 * BeginProperty/EndProperty scope and a BeginChangeCheck/EndChangeCheck pair, and write back to
 * the property only when the user changed the value. The internal wrappers at the end each forward
 * to a single UnityEditor or UnityEngine call, so each public method reads as a fixed sequence of
 * those steps.
 */
using System;
using UnityEditor;
using UnityEngine;

internal static class PropertyFieldDrawer
{
	/// <summary>
	/// Width passed to every ReserveRect call, so all controls ask the layout for the same width.
	/// </summary>
	private const float FieldWidth = 400f;

	/// <summary>
	/// Returns true only when the user toggled the box and the new value was written to the
	/// property; when no label is given, the property's name is used.
	/// </summary>
	public static bool DrawToggle(SerializedProperty property, GUIContent label = null)
	{
		if ((object)label == null)
		{
			label = ToContent(GetPropertyName(property));
		}
		bool changed = false;
		// Row height is the style's line height plus its top and bottom padding, so a line height
		// of 16 with vertical padding of 4 reserves a 20-pixel row.
		GUIStyle style = GetToggleStyle(GetGuiSkin());
		Rect rect = ReserveRect(FieldWidth, GetLineHeight(style) + GetVerticalPadding(GetPadding(style)));
		// BeginProperty returns the label to draw, and EndPropertyScope closes the scope after the
		// change check so that the open and close calls stay paired.
		GUIContent content = BeginPropertyScope(rect, label, property);
		// The change check starts after BeginProperty, so it only sees edits made by the control
		// drawn next; HasValueChanged closes it.
		BeginChangeCheck();
		bool value = ShowToggle(rect, content, GetBoolValue(property));
		if (HasValueChanged())
		{
			SetBoolValue(property, value);
			changed = true;
		}
		EndPropertyScope();
		return changed;
	}

	/// <summary>
	/// Variant for a plain bool with no property scope or change check: a change is found by
	/// comparing the drawn result with the incoming value, and the ref argument is overwritten only
	/// when they differ.
	/// </summary>
	public static bool DrawToggle(ref bool value, GUIContent label = null)
	{
		bool changed = false;
		GUIStyle style = GetToggleStyle(GetGuiSkin());
		Rect rect = ReserveRect(FieldWidth, GetLineHeight(style) + GetVerticalPadding(GetPadding(style)));
		bool newValue;
		// A null label draws the bare checkbox with no caption.
		if ((object)label != null)
		{
			newValue = ShowToggle(rect, label, value);
		}
		else
		{
			newValue = ShowToggleNoLabel(rect, value);
		}
		if (newValue == value)
		{
			return changed;
		}
		value = newValue;
		changed = true;
		return changed;
	}

	/// <summary>
	/// The control is a float text field; min and max only clamp the typed value before it is
	/// stored.
	/// </summary>
	public static void DrawSlider(SerializedProperty property, float min, float max, GUIContent label = null)
	{
		if ((object)label == null)
		{
			label = ToContent(GetPropertyName(property));
		}
		GUIStyle style = GetTextFieldStyle(GetGuiSkin());
		Rect rect = ReserveRect(FieldWidth, GetLineHeight(style) + GetVerticalPadding(GetPadding(style)));
		GUIContent content = BeginPropertyScope(rect, label, property);
		BeginChangeCheck();
		float value = ShowFloatField(rect, content, GetFloatValue(property));
		// With min 0 and max 10, typing 15 stores 10 and typing -3 stores 0. When max is not
		// greater than min, only the lower bound applies, so with min 5 and max 0 a typed 20 stays
		// 20.
		if (value < min)
		{
			value = min;
		}
		else if (min < max && value > max)
		{
			value = max;
		}
		// The property is written only if the user edited the field, so a stored value already
		// outside the range is shown as it is and left untouched until then.
		if (HasValueChanged())
		{
			SetFloatValue(property, value);
		}
		EndPropertyScope();
	}

	/// <summary>
	/// Unclamped counterpart of DrawClampedIntField.
	/// </summary>
	public static void DrawIntField(SerializedProperty property, GUIContent label = null)
	{
		if ((object)label == null)
		{
			label = ToContent(GetPropertyName(property));
		}
		GUIStyle style = GetTextFieldStyle(GetGuiSkin());
		Rect rect = ReserveRect(FieldWidth, GetLineHeight(style) + GetVerticalPadding(GetPadding(style)));
		GUIContent content = BeginPropertyScope(rect, label, property);
		BeginChangeCheck();
		int value = ShowIntField(rect, content, GetIntValue(property));
		if (HasValueChanged())
		{
			SetIntValue(property, value);
		}
		EndPropertyScope();
	}

	/// <summary>
	/// Uses the same clamping rule as DrawSlider on an int field; for example, with min 1 and max
	/// 8, typing 12 stores 8.
	/// </summary>
	public static void DrawClampedIntField(SerializedProperty property, int min, int max, GUIContent label = null)
	{
		if ((object)label == null)
		{
			label = ToContent(GetPropertyName(property));
		}
		GUIStyle style = GetTextFieldStyle(GetGuiSkin());
		Rect rect = ReserveRect(FieldWidth, GetLineHeight(style) + GetVerticalPadding(GetPadding(style)));
		GUIContent content = BeginPropertyScope(rect, label, property);
		BeginChangeCheck();
		int value = ShowIntField(rect, content, GetIntValue(property));
		if (value < min)
		{
			value = min;
		}
		else if (min < max && value > max)
		{
			value = max;
		}
		if (HasValueChanged())
		{
			SetIntValue(property, value);
		}
		EndPropertyScope();
	}

	/// <summary>
	/// allowSceneObjects is handed to EditorGUI.ObjectField, which decides whether scene objects
	/// can be assigned; the method returns true only when a new reference was written.
	/// </summary>
	public static bool DrawObjectField(SerializedProperty property, System.Type objectType, bool allowSceneObjects, GUIContent label = null)
	{
		bool changed = false;
		if ((object)label == null)
		{
			label = ToContent(GetPropertyName(property));
		}
		GUIStyle style = GetTextFieldStyle(GetGuiSkin());
		Rect rect = ReserveRect(FieldWidth, GetLineHeight(style) + GetVerticalPadding(GetPadding(style)));
		GUIContent content = BeginPropertyScope(rect, label, property);
		BeginChangeCheck();
		UnityEngine.Object value = ShowObjectField(rect, content, GetObjectReference(property), objectType, allowSceneObjects);
		if (HasValueChanged())
		{
			SetObjectReference(property, value);
			changed = true;
		}
		EndPropertyScope();
		return changed;
	}

	/// <summary>
	/// Returns the newly chosen index, or the incoming selectedIndex unchanged when the user picked
	/// nothing; it works on a plain int, so there is no property scope.
	/// </summary>
	public static int DrawPopupIndex(int selectedIndex, string[] options, GUIContent label = null)
	{
		GUIStyle style = GetTextFieldStyle(GetGuiSkin());
		Rect rect = ReserveRect(FieldWidth, GetLineHeight(style) + GetVerticalPadding(GetPadding(style)));
		int count = 0;
		// A null or empty options array yields an empty popup instead of dereferencing null.
		if (options != null && options.Length != 0)
		{
			count = options.Length;
		}
		GUIContent[] contents = new GUIContent[count];
		for (int i = 0; i < count; i++)
		{
			contents[i] = ToContent(options[i]);
		}
		BeginChangeCheck();
		int result;
		if ((object)label != null)
		{
			result = ShowPopupWithLabel(rect, label, selectedIndex, contents);
		}
		else
		{
			result = ShowPopup(rect, selectedIndex, contents);
		}
		if (!HasValueChanged())
		{
			return selectedIndex;
		}
		return result;
	}

	/// <summary>
	/// The property's int is used directly as the position in options, so it must hold a valid
	/// index for the popup to show a selection.
	/// </summary>
	public static void DrawPopup(SerializedProperty property, string[] options, GUIContent label = null)
	{
		if ((object)label == null)
		{
			label = ToContent(GetPropertyName(property));
		}
		GUIStyle style = GetTextFieldStyle(GetGuiSkin());
		Rect rect = ReserveRect(FieldWidth, GetLineHeight(style) + GetVerticalPadding(GetPadding(style)));
		GUIContent content = BeginPropertyScope(rect, label, property);
		int count = 0;
		if (options != null && options.Length != 0)
		{
			count = options.Length;
		}
		GUIContent[] contents = new GUIContent[count];
		for (int i = 0; i < count; i++)
		{
			contents[i] = ToContent(options[i]);
		}
		BeginChangeCheck();
		int currentIndex = GetIntValue(property);
		int selectedIndex = ShowPopupWithLabel(rect, content, currentIndex, contents);
		if (HasValueChanged())
		{
			SetIntValue(property, selectedIndex);
		}
		EndPropertyScope();
	}

	/// <summary>
	/// Maps stored values to display positions by index: picking options[i] stores values[i].
	/// </summary>
	public static void DrawPopupWithValues(SerializedProperty property, string[] options, int[] values, GUIContent label = null)
	{
		if ((object)label == null)
		{
			label = ToContent(GetPropertyName(property));
		}
		// The arrays are matched by position, so differing lengths are rejected before anything is
		// drawn and before a property scope is opened.
		if (options.Length != values.Length)
		{
			throw CreateArgumentException("options.Length must = values.Length!");
		}
		GUIStyle style = GetTextFieldStyle(GetGuiSkin());
		Rect rect = ReserveRect(FieldWidth, GetLineHeight(style) + GetVerticalPadding(GetPadding(style)));
		GUIContent content = BeginPropertyScope(rect, label, property);
		int count = 0;
		if (options != null && options.Length != 0)
		{
			count = options.Length;
		}
		GUIContent[] contents = new GUIContent[count];
		for (int i = 0; i < count; i++)
		{
			contents[i] = ToContent(options[i]);
		}
		BeginChangeCheck();
		// Array.IndexOf turns the stored value into a position: for values {10, 20, 30} a stored
		// 20 selects position 1, and a value missing from values gives -1.
		int currentIndex = System.Array.IndexOf<int>(values, GetIntValue(property));
		int selectedIndex = ShowPopupWithLabel(rect, content, currentIndex, contents);
		if (HasValueChanged())
		{
			// Converts the chosen position back into its value, so picking position 2 in the
			// example above stores 30.
			SetIntValue(property, values[selectedIndex]);
		}
		EndPropertyScope();
	}

	/// <summary>
	/// Adds a leading None entry so that a stored -1 means no choice; the stored int is therefore
	/// offset by one from the popup position.
	/// </summary>
	public static void DrawOptionalPopup(SerializedProperty property, string[] options, GUIContent label = null)
	{
		if ((object)label == null)
		{
			label = ToContent(GetPropertyName(property));
		}
		GUIStyle style = GetTextFieldStyle(GetGuiSkin());
		Rect rect = ReserveRect(FieldWidth, GetLineHeight(style) + GetVerticalPadding(GetPadding(style)));
		GUIContent content = BeginPropertyScope(rect, label, property);
		int count = 0;
		if (options != null && options.Length != 0)
		{
			count = options.Length;
		}
		// One extra slot holds None. The copy loop reads options only when count is above zero, so
		// a null options array gives a popup containing just None.
		int totalCount = count + 1;
		string[] allOptions = new string[totalCount];
		allOptions[0] = "None";
		for (int i = 1; i < totalCount; i++)
		{
			allOptions[i] = options[i - 1];
		}
		GUIContent[] contents = new GUIContent[totalCount];
		for (int i = 0; i < totalCount; i++)
		{
			contents[i] = ToContent(allOptions[i]);
		}
		BeginChangeCheck();
		// A stored -1 shows None at position 0, and a stored 2 shows options[2] at position 3.
		int currentIndex = GetIntValue(property) + 1;
		int selectedIndex = ShowPopupWithLabel(rect, content, currentIndex, contents);
		if (HasValueChanged())
		{
			// Undoes the offset: picking None stores -1, and picking position 3 stores 2.
			SetIntValue(property, selectedIndex - 1);
		}
		EndPropertyScope();
	}

	public static void DrawVector3Field(SerializedProperty property, GUIContent label = null)
	{
		if ((object)label == null)
		{
			label = ToContent(GetPropertyName(property));
		}
		GUIStyle style = GetTextFieldStyle(GetGuiSkin());
		// The rect is twice a text field row high, for example 40 pixels for a 20-pixel row,
		// giving the three-component field two rows of space.
		Rect rect = ReserveRect(FieldWidth, (GetLineHeight(style) + GetVerticalPadding(GetPadding(style))) * 2f);
		GUIContent content = BeginPropertyScope(rect, label, property);
		BeginChangeCheck();
		// This Vector3Field overload takes a string, so only the text of the label returned by
		// BeginProperty is passed on, and any image or tooltip it carried is dropped.
		Vector3 value = ShowVector3Field(rect, GetContentText(content), GetVector3Value(property));
		if (HasValueChanged())
		{
			SetVector3Value(property, value);
		}
		EndPropertyScope();
	}

	/// <summary>
	/// Each wrapper from here on performs exactly one property read or write, style lookup, or
	/// EditorGUI or GUILayoutUtility call.
	/// </summary>
	internal static string GetPropertyName(SerializedProperty
		property)
	{
		return property.name;
	}
	internal static GUIContent ToContent(string
		text)
	{
		return new GUIContent(text);
	}
	internal static GUISkin GetGuiSkin()
	{
		return GUI.skin;
	}
	internal static GUIStyle GetToggleStyle(GUISkin
		skin)
	{
		return skin.toggle;
	}
	internal static float GetLineHeight(GUIStyle
		style)
	{
		return style.lineHeight;
	}
	internal static RectOffset GetPadding(GUIStyle
		style)
	{
		return style.padding;
	}
	internal static int GetVerticalPadding(RectOffset
		padding)
	{
		return padding.vertical;
	}
	/// <summary>
	/// Takes its rect from GUILayoutUtility, so every public method here must be called during an
	/// IMGUI layout pass.
	/// </summary>
	internal static Rect ReserveRect(float
		width,
		float
		height)
	{
		return GUILayoutUtility.GetRect(width, height);
	}
	internal static GUIContent BeginPropertyScope(Rect
		rect,
		GUIContent
		label,
		SerializedProperty
		property)
	{
		return EditorGUI.BeginProperty(rect, label, property);
	}
	internal static void BeginChangeCheck()
	{
		EditorGUI.BeginChangeCheck();
	}
	internal static bool GetBoolValue(SerializedProperty
		property)
	{
		return property.boolValue;
	}
	internal static bool ShowToggle(Rect
		rect,
		GUIContent
		label,
		bool
		value)
	{
		return EditorGUI.Toggle(rect, label, value);
	}
	/// <summary>
	/// Ends the check begun by BeginChangeCheck and reports whether any control drawn in between
	/// was edited; each BeginChangeCheck call above is matched by exactly one call to this.
	/// </summary>
	internal static bool HasValueChanged()
	{
		return EditorGUI.EndChangeCheck();
	}
	internal static void SetBoolValue(SerializedProperty
		property,
		bool
		value)
	{
		property.boolValue = value;
	}
	internal static void EndPropertyScope()
	{
		EditorGUI.EndProperty();
	}
	internal static bool ShowToggleNoLabel(Rect
		rect,
		bool
		value)
	{
		return EditorGUI.Toggle(rect, value);
	}
	internal static GUIStyle GetTextFieldStyle(GUISkin
		skin)
	{
		return skin.textField;
	}
	internal static float GetFloatValue(SerializedProperty
		property)
	{
		return property.floatValue;
	}
	internal static float ShowFloatField(Rect
		rect,
		GUIContent
		label,
		float
		value)
	{
		return EditorGUI.FloatField(rect, label, value);
	}
	internal static void SetFloatValue(SerializedProperty
		property,
		float
		value)
	{
		property.floatValue = value;
	}
	internal static int GetIntValue(SerializedProperty
		property)
	{
		return property.intValue;
	}
	internal static int ShowIntField(Rect
		rect,
		GUIContent
		label,
		int
		value)
	{
		return EditorGUI.IntField(rect, label, value);
	}
	internal static void SetIntValue(SerializedProperty
		property,
		int
		value)
	{
		property.intValue = value;
	}
	internal static UnityEngine.Object GetObjectReference(SerializedProperty
		property)
	{
		return property.objectReferenceValue;
	}
	internal static UnityEngine.Object ShowObjectField(Rect
		rect,
		GUIContent
		label,
		UnityEngine.Object
		value,
		System.Type
		objectType,
		bool
		allowSceneObjects)
	{
		return EditorGUI.ObjectField(rect, label, value, objectType, allowSceneObjects);
	}
	internal static void SetObjectReference(SerializedProperty
		property,
		UnityEngine.Object
		value)
	{
		property.objectReferenceValue = value;
	}
	internal static int ShowPopup(Rect
		rect,
		int
		selectedIndex,
		GUIContent[]
		options)
	{
		return EditorGUI.Popup(rect, selectedIndex, options);
	}
	internal static int ShowPopupWithLabel(Rect
		rect,
		GUIContent
		label,
		int
		selectedIndex,
		GUIContent[]
		options)
	{
		return EditorGUI.Popup(rect, label, selectedIndex, options);
	}
	internal static ArgumentException CreateArgumentException(string
		message)
	{
		return new ArgumentException(message);
	}
	internal static string GetContentText(GUIContent
		content)
	{
		return content.text;
	}
	internal static Vector3 GetVector3Value(SerializedProperty
		property)
	{
		return property.vector3Value;
	}
	internal static Vector3 ShowVector3Field(Rect
		rect,
		string
		label,
		Vector3
		value)
	{
		return EditorGUI.Vector3Field(rect, label, value);
	}
	internal static void SetVector3Value(SerializedProperty
		property,
		Vector3
		value)
	{
		property.vector3Value = value;
	}
}
