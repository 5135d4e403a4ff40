using System;
using UnityEngine;
using Rewired.Utils;

/// <summary>
/// A multiple choice option.
/// </summary>
internal class PopupField2 : GuiElement
{
    /// <summary>
    /// This is the index of selected option of the MultiChoice option.
    /// </summary>
    int optionIndex;
    private GUIContent[] _options;
    private int[] _values;
    private GUIContent label;
    private int selectedValue;

    /// <summary>
    /// The value paired with the selected option.
    /// </summary>
    public int SelectedValue
    {
        get
        {
            return selectedValue;
        }
        private set
        {
            selectedValue = value;
        }
    }

    public PopupField2(string[] inOptions, int[] values)
    {
        ResetState();
        _options = ConvertStringArrayToGUIContent(inOptions);
        _values = ArrayTools.ShallowCopy<int>(values);
    }

    public PopupField2(string inLabel, string[] inOptions, int[] values)
    {
        ResetState();
        if(inLabel != null)
        {
            label = new GUIContent(inLabel + ":");
        }
        _options = ConvertStringArrayToGUIContent(inOptions);
        _values = ArrayTools.ShallowCopy<int>(values);
    }

    public PopupField2(GUIContent inLabel, string[] inOptions, int[] values)
    {
        ResetState();
        if(inLabel != null)
        {
            label = inLabel;
            // Appends the colon to the caller's GUIContent itself, so reusing one instance for
            // several controls adds a colon each time.
            label.text = label.text + ":";
        }
        _options = ConvertStringArrayToGUIContent(inOptions);
        _values = ArrayTools.ShallowCopy<int>(values);
    }

    /// <summary>
    /// Provides dropdown list that pairs UnityEngine.GUIContent with index values defined in an enumerated type.
    /// </summary>
    /// <param name="inLabel">A GUIContent with label and optional tooltip.</param>
    /// <param name="enumType">The enum ype must inherit from int.</param>
    public PopupField2(GUIContent inLabel, Type enumType)
    {
        if(!enumType.IsEnum)
        {
            throw new Exception("enumType must be an enum derived type!");
        }
        ResetState();
        this.label = inLabel;
        if(inLabel != null)
        {
            label.text = label.text + ":";
        }
        _options = ConvertStringArrayToGUIContent(Enum.GetNames(enumType));
        // The cast to int[] only succeeds for enums whose underlying type is int; other underlying
        // types throw InvalidCastException.
        _values = (int[])Enum.GetValues(enumType);
    }

    private void ResetState()
    {
        optionIndex = 0;
        SelectedValue = 0;
        ShowLabel = true;
    }

    /// <summary>
    /// Draws the dropdown list.
    /// </summary>
    /// <param name="value">The value to select when the control becomes active.</param>
    /// <returns>True if the selected option changed.</returns>
    public bool DrawPopup(int value)
    {
        BeginDraw();
        if(IsActive)
        {
            // Loads the caller's value only on the activating draw, passing false so the load does
            // not notify; an unknown value gives index -1, which SelectIndex turns into the first
            // option.
            SelectIndex(IndexOfValue(value), false);
            IsActive = false;
        }
        // A parent that hides its label suppresses drawing entirely, and no change is reported.
        if(parent != null && !parent.ShowLabel)
        {
            return false;
        }
        int previousIndex = optionIndex;
        if(_options == null)
        {
            return false;
        }
        // Options are compared by index here; SetValue then maps the new index to its paired
        // value.
        int index = GuiBridge.DragFieldControls.Popup(label, optionIndex, _options);
        if(previousIndex == index)
        {
            return false;
        }
        SetValue(index);
        return true;
    }

    private int IndexOfValue(int value)
    {
        // Returns -1 for no match, including when no values are set.
        if(_values == null || _values.Length == 0)
        {
            return -1;
        }
        for(int i = 0; i < _values.Length; i++)
        {
            if(_values[i] == value)
            {
                return i;
            }
        }
        return -1;
    }

    /// <summary>
    /// Selects the option at the given index.
    /// </summary>
    /// <param name="index">The index of the option to select.</param>
    public bool SetValue(int index)
    {
        return SelectIndex(index, true);
    }

    private bool SelectIndex(int index, bool notify)
    {
        if(_options == null)
        {
            return false;
        }
        // Out-of-range indexes, including -1, fall back to the first option rather than failing.
        if(index < 0 || index >= _options.Length)
        {
            index = 0;
        }
        // Treats the call as a no-op only when both the index and its paired value already match,
        // so a value left at -1 by Clear is reassigned even when the index is unchanged.
        if(optionIndex == index && _values != null && index < _values.Length && SelectedValue == _values[index])
        {
            return false;
        }
        optionIndex = index;
        if(notify)
        {
            IsChanged = true;
        }
        // Options and values may differ in length; an index with no paired value keeps the
        // previous SelectedValue.
        if(_values != null && optionIndex < _values.Length)
        {
            SelectedValue = _values[optionIndex];
        }
        return true;
    }

    /// <summary>
    /// Change the string options and associated values for this control.
    /// </summary>
    /// <param name="options">New options.</param>
    /// <param name="values">New values paired with options.</param>
    public void SetOptions(string[] options, int[] values)
    {
        _options = ConvertStringArrayToGUIContent(options);
        // Marks the old selection as out of range for the new list; the next SelectIndex then maps
        // -1 to the first option.
        if(_options != null && optionIndex >= _options.Length)
        {
            optionIndex = -1;
        }
        _values = ArrayTools.ShallowCopy<int>(values);
    }

    private GUIContent[] ConvertStringArrayToGUIContent(string[] stringOptions)
    {
        if(stringOptions == null)
        {
            return null;
        }

        int length = stringOptions.Length;
        if(length == 0)
        {
            return new GUIContent[0];
        }

        GUIContent[] guiContentOptions = new GUIContent[length];
        int i = 0;
        while(i < length)
        {
            guiContentOptions[i] = new GUIContent(stringOptions[i]);
            i++;
        }
        return guiContentOptions;
    }

    public override void Clear()
    {
        optionIndex = 0;
        // -1 marks no value while the index stays at the first option, so the next SelectIndex
        // reassigns the value.
        SelectedValue = -1;
        IsChanged = true;
    }
}
