using UnityEngine;
using DragFieldTools = Rewired.Editor.EditorUtils.GUITools.DragFieldTools;

/// <summary>
/// Dropdown that maps each option to an int value and reports the value of the chosen option.
/// </summary>
internal class ValuePopup : EditorControl
{
    /// <summary>
    /// The index of the currently selected option.
    /// </summary>
    int selectedIndex;

    GUIContent[] options;

    /// <summary>
    /// An array of values for the options array.
    /// </summary>
    int[] optionValues;

    GUIContent label;

    /// <summary>
    /// The value of the element of the currently selected option.
    /// </summary>
    public int SelectedValue { get; private set; }

    public ValuePopup(string[] inOptions, int[] values)
    {
        Init();
        options = GetOptions(inOptions);
        // Values are matched to options by position; the two arrays are not checked for equal
        // length.
        this.optionValues = Rewired.Utils.ArrayTools.ShallowCopy(values);
    }

    public ValuePopup(string inLabel, string[] inOptions, int[] values)
    {
        Init();
        if(inLabel != null) label = new GUIContent(inLabel + ":");
        options = GetOptions(inOptions);
        this.optionValues = Rewired.Utils.ArrayTools.ShallowCopy(values);
    }

    public ValuePopup(GUIContent inLabel, string[] inOptions, int[] values)
    {
        Init();
        label = inLabel;
        if(label != null) label.text = label.text + ":";
        options = GetOptions(inOptions);
        this.optionValues = Rewired.Utils.ArrayTools.ShallowCopy(values);
    }

    public ValuePopup(GUIContent inLabel, System.Type enumType)
    {
        // Checked before Init so a non-enum type fails before any state is set.
        if(!enumType.IsEnum) throw new System.Exception("enumType must be an enum derived type!");
        Init();
        label = inLabel;
        if(label != null) label.text = label.text + ":";
        options = GetOptions(System.Enum.GetNames(enumType));
        // This cast only succeeds for enums whose underlying type is int.
        this.optionValues = (int[])System.Enum.GetValues(enumType);
    }

    void Init()
    {
        this.selectedIndex = 0;
        this.SelectedValue = 0;
        this.IsChanged = true;
    }

    /// <summary>
    /// Draw the control. If the control is enabled, the option with the value *a* is selected first.
    /// If no option is found matching the passed in value *a*, the first option is automatically selected.
    /// </summary>
    public bool Draw(int a)
    {
        ResetRefreshState();
        if(Enabled)
        {
            // Get the index of the specified value
            SetValue(GetValueIndex(a), false);
            Enabled = false;
        }
        if(parent != null && !parent.IsChanged) return false;

        int startIndex = selectedIndex;
        // Null options are checked only after the forced selection, which SetValue also guards
        // against null.
        if(options == null) return false;

        // Draw dropdown
        int newIndex = DragFieldTools.Popup(label, selectedIndex, options);
        if(startIndex != newIndex)
        {
            SelectIndex(newIndex);
            return true;
        }
        return false;
    }

    int GetValueIndex(int value)
    {
        if(optionValues == null) return -1;
        if(optionValues.Length == 0) return -1;

        int ix = 0;
        while(ix < optionValues.Length)
        {
            if(optionValues[ix] == value) break;
            ix++;
        }
        // Reaching the end means no match; the first matching index wins when values repeat.
        if(ix >= optionValues.Length) return -1;
        return ix;
    }

    public bool SelectIndex(int a)
    {
        return SetValue(a, true);
    }

    bool SetValue(int a, bool propertyChanged)
    {
        if(options == null) return false;
        // Out-of-range indexes, including -1 from a failed lookup, fall back to the first option.
        if(a < 0 || a >= options.Length) a = 0;
        if(selectedIndex == a)
        {
            // Same index still counts as a change when SelectedValue differs, as after Clear sets
            // it to -1.
            if(optionValues != null && a < optionValues.Length && SelectedValue == optionValues[a]) return false; // no change
        }
        selectedIndex = a;
        NeedsRefresh = true;
        // When no value exists for the index, SelectedValue keeps its previous value.
        if(optionValues != null && selectedIndex < optionValues.Length)
        {
            SelectedValue = optionValues[selectedIndex];
        }
        return true;
    }

    GUIContent[] GetOptions(string[] inOptions)
    {
        if(inOptions == null) return null;
        if(inOptions.Length == 0) return new GUIContent[0];
        GUIContent[] result = new GUIContent[inOptions.Length];
        for(int i = 0; i < inOptions.Length; i++)
        {
            result[i] = new GUIContent(inOptions[i]);
        }
        return result;
    }

    /// <summary>
    /// Selects the first option and sets the selected value to -1.
    /// </summary>
    public override void Clear()
    {
        this.selectedIndex = 0;
        SelectedValue = -1;
        NeedsRefresh = true;
    }

    /// <summary>
    /// Pass an array of options to override the currently defined list of options.
    /// The option values are also updated and the option selected is the same index as before if it's still valid, otherwise it's set to -1.
    /// </summary>
    public void SetOptions(string[] inOptions, int[] values)
    {
        options = GetOptions(inOptions);
        if(options != null && this.selectedIndex >= options.Length) this.selectedIndex = -1;
        optionValues = Rewired.Utils.ArrayTools.ShallowCopy(values);
    }
}
