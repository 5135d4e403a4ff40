/*
 * Two editor GUI elements built on GuiElement: OptionPopup draws a single-choice popup whose
 * entries map to parallel int values, and MaskPopup draws one toggle per option that sets or
 * clears bits of an int mask. When drawing, each first calls ConsumeDirty and, if the inherited
 * Changed flag is set, reloads its selection from the caller's value. Each skips drawing when a
 * parent exists without a label. Each sets IsDirty when the selection changes, and Clear resets it
 * to a default.
 */
using System;
using UnityEngine;
using Rewired.Utils;
using EditorUtils = Rewired.Editor.EditorUtils;

// OPTION POPUP
internal class OptionPopup : GuiElement {

    /// <summary>
    /// selectedIndex points into options, and SelectedValue holds the filteredValues entry at the
    /// same position, since the two arrays are parallel.
    /// </summary>
    private int selectedIndex;
    private GUIContent[] options;
    private int[] filteredValues;
    private GUIContent label;

    public int SelectedValue { get; private set; }

    // Constructors

    public OptionPopup(string[] inOptions, int[] values) {
        Initialize();
        options = ToGUIContentArray(inOptions);
        filteredValues = ArrayTools.ShallowCopy<int>(values);
    }

    public OptionPopup(string inLabel, string[] inOptions, int[] values) {
        Initialize();
        options = ToGUIContentArray(inOptions);

        // A null label stays null; otherwise a colon is appended, so "Mode" becomes "Mode:".
        label = (inLabel == null) ? null : new GUIContent(inLabel + ":");
        filteredValues = ArrayTools.ShallowCopy<int>(values);
    }

    public OptionPopup(GUIContent inLabel, string[] inOptions, int[] values) {
        Initialize();
        label = inLabel;
        // The colon is appended to the caller's GUIContent object itself.
        if (label != null) label.text += ":";
        options = ToGUIContentArray(inOptions);
        filteredValues = ArrayTools.ShallowCopy<int>(values);
    }

    public OptionPopup(GUIContent inLabel, System.Type enumType) {
        if (!enumType.IsEnum) throw new Exception("enumType must be an enum derived type!");

        Initialize();
        label = inLabel;
        if (label != null) label.text += ":";
        options = ToGUIContentArray(System.Enum.GetNames(enumType));
        // GetNames and GetValues are both ordered by underlying value, so name i and value i
        // belong to the same member.
        filteredValues = (int[])System.Enum.GetValues(enumType);
    }

    private void Initialize() {
        selectedIndex = 0;
        SelectedValue = 0;
        HasLabel = true;
    }

    /// <summary>
    /// Returns true only when the user picks a different entry this frame; the new value is then in
    /// SelectedValue.
    /// </summary>
    public bool DrawPopup(int currentValue) {
        ConsumeDirty();

        if (Changed) {
            // A value not in the list makes IndexOf return -1, which SelectIndex turns into 0; for
            // values {1,4,8} and currentValue 5 the first option shows and SelectedValue becomes
            // 1.
            SelectIndex(IndexOf(currentValue), false);
            Changed = false;
        }

        if (parent != null && !parent.HasLabel) return false;

        int previousIndex = selectedIndex;
        if (options == null) return false;

        int newIndex = EditorUtils.GUITools.Layout.Popup(label, selectedIndex, options);
        if (previousIndex == newIndex) return false;

        SelectValue(newIndex);
        return true;
    }

    private int IndexOf(int val) {
        if (filteredValues == null) return -1;
        if (filteredValues.Length == 0) return -1;

        for (int i = 0; i < filteredValues.Length; i++) {
            if (filteredValues[i] == val) return i;
        }
        return -1;
    }

    public bool SelectValue(int index) {
        return SelectIndex(index, true);
    }

    private bool SelectIndex(int index, bool triggerChanged) {
        if (options == null) return false;
        // Out-of-range indices, including the -1 that SetOptions may store, fall back to the first
        // option.
        if (index < 0 || index >= options.Length) index = 0;

        // The early return needs both the index and the value to match, so a stale SelectedValue
        // is still refreshed.
        if (selectedIndex == index && filteredValues != null && index < filteredValues.Length && SelectedValue == filteredValues[index]) return false;

        selectedIndex = index;
        IsDirty = true;
        // If values is shorter than options, SelectedValue keeps its previous value.
        if (filteredValues != null && selectedIndex < filteredValues.Length) {
            SelectedValue = filteredValues[selectedIndex];
        }
        return true;
    }

    public void SetOptions(string[] names, int[] values) {
        options = ToGUIContentArray(names);
        // After the list shrinks, -1 marks the old index as invalid until the next SelectIndex
        // clamps it to 0.
        if (options != null && selectedIndex >= options.Length) selectedIndex = -1;
        filteredValues = ArrayTools.ShallowCopy<int>(values);
    }

    private GUIContent[] ToGUIContentArray(string[] names) {
        if (names == null) return null;
        if (names.Length == 0) return new GUIContent[0];

        GUIContent[] contents = new GUIContent[names.Length];
        for (int i = 0; i < names.Length; i++) {
            contents[i] = new GUIContent(names[i]);
        }
        return contents;
    }

    // Base Functions
    override public void Clear() {
        selectedIndex = 0;
        // The -1 value no longer matches filteredValues[0], so a later SelectIndex(0) does not
        // take the early return.
        SelectedValue = -1;
        IsDirty = true;
    }

}

// MASK POPUP

internal class MaskPopup : GuiElement {

    /// <summary>
    /// Public field so the parameterless Draw overload can pass it by ref.
    /// </summary>
    public int SelectedMask;
    private int[] filteredValues;
    private GUIContent[] options;
    private int count;
    private int defaultMask;
    public GUIContent Label;

    public MaskPopup() {
        Label = null;
    }

    public MaskPopup(string inLabel, GUIContent[] options, int[] values, int defaultValue) {
        Label = string.IsNullOrEmpty(inLabel) ? null : new GUIContent(inLabel + ":");

        SetOptions(options, values, defaultValue);
        HasLabel = true;
    }

    public MaskPopup(GUIContent inLabel, GUIContent[] options, int[] values, int defaultValue) {
        Label = inLabel;
        if (Label != null) Label.text += ":";
        SetOptions(options, values, defaultValue);
        HasLabel = true;
    }

    /// <summary>
    /// The arrays are kept by reference, and a length mismatch throws after the fields have already
    /// been assigned.
    /// </summary>
    private void SetOptions(GUIContent[] newOptions, int[] values, int defaultValue) {
        defaultMask = defaultValue;
        options = newOptions;
        filteredValues = values;
        if (newOptions.Length != values.Length) throw new System.Exception();

        count = newOptions.Length;
    }

    public bool Draw(float buttonWidth = 0.0f, GUIStyle style = null) {
        return Draw(ref SelectedMask, buttonWidth, style);
    }

    public bool Draw(ref int inOutMask, float buttonWidth = 0.0f, GUIStyle style = null) {
        ConsumeDirty();

        if (Changed) {
            // Reloads the mask from the caller when the base signals a change.
            SelectedMask = inOutMask;
            Changed = false;
        }

        if (parent != null && !parent.HasLabel) return false;

        int previousMask = SelectedMask;

        if (Label != null) {
            EditorUtils.GUITools.Layout.Label(Label);
            GUILayout.Space(5.0f);
        }

        for (int i = 0; i < count; i++) {
            int v = filteredValues[i];
            // An option shows as on only when all of its bits are set: mask 0b0110 with value
            // 0b0011 shows off, and a value of 0 always shows on.
            bool hasVal = ((SelectedMask & v) == v);
            bool b;
            if (buttonWidth > 0.0f) {
                b = EditorUtils.GUITools.Layout.Toggle(options[i], hasVal, style, new GUILayoutOption[] { GUILayout.Width(buttonWidth) });
            } else if (style != null) {
                b = EditorUtils.GUITools.Layout.Toggle(options[i], hasVal, style, new GUILayoutOption[0]);
            } else {
                b = EditorUtils.GUITools.Layout.Toggle(options[i], hasVal);
            }

            // Turning an option off clears all of its bits, which can also turn off other options
            // that share those bits.
            if (b != hasVal) {
                if (b) {
                    SelectedMask |= v;
                } else {
                    SelectedMask &= ~v;
                }
            }
        }

        // inOutMask is written only when the mask actually changed.
        if (previousMask == SelectedMask) return false;

        IsDirty = true;
        inOutMask = SelectedMask;
        return true;
    }

    override public void Clear() {
        // defaultMask comes from the constructor and stays 0 when the parameterless constructor is
        // used.
        SelectedMask = defaultMask;
        IsDirty = true;
    }

}
