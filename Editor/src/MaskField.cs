/*
 * Edits an integer bit mask as a row of toggles, one per option, each paired with a bit value from
 * a parallel array. DrawMask takes MaskValue from the caller when IsActive is set. It then sets or
 * clears each option's bits from its toggle and writes the result back only when the mask differs.
 * Clear restores the configured default rather than zero.
 */
using System;
using UnityEngine;

/// <summary>
/// A bit mask field drawn as a row of toggles.
/// </summary>
internal class MaskField : GuiElement
{
    public int MaskValue;
    private int[] _values;
    private GUIContent[] _options;
    private int _optionCount;
    private int _default;
    public GUIContent label;

    public MaskField()
    {
        label = null;
    }
    
    public MaskField(string inLabel, GUIContent[] options, int[] values, int defaultValue)
    {
        if(!string.IsNullOrEmpty(inLabel))
        {
            label = new GUIContent(inLabel + ":");
        }
        ConfigureValues(options, values, defaultValue);
        ShowLabel = true;
    }
    public MaskField(GUIContent inLabel, GUIContent[] options, int[] values, int defaultValue)
    {
        label = inLabel;
        if(inLabel != null)
        {
            // Appends the colon to the caller's own GUIContent object, since the reference is
            // stored as the label.
            label.text = label.text + ":";
        }
        ConfigureValues(options, values, defaultValue);
        ShowLabel = true;
    }

    private void ConfigureValues(GUIContent[] inOptions, int[] inValues, int inDefault)
    {
        _default = inDefault;
        _options = inOptions;
        _values = inValues;
        // DrawMask reads options and values by the same index, so their lengths must match.
        if(inOptions.Length != inValues.Length)
        {
            throw new System.Exception();
        }
        _optionCount = inOptions.Length;
    }

    public bool DrawMask(float width = 0f, GUIStyle style = null)
    {
        return DrawMask(ref MaskValue, width, style);
    }

    public bool DrawMask(ref int currentValue, float width = 0f, GUIStyle style = null)
    {
        BeginDraw();
        if (IsActive)
        {
            MaskValue = currentValue;
            IsActive = false;
        }
        if (parent != null && !parent.ShowLabel)
        {
            return false;
        }
        int previousValue = MaskValue;

        if (label != null)
        {
            GuiBridge.DragFieldControls.DrawLabel(label);
            GUILayout.Space(5);
        }
        for (int i = 0; i < _optionCount; i++)
        {
            int id = _values[i];
            // An option shows as on only when all of its bits are set. For example, value 6 with
            // mask 4 shows off, and a value of 0 always shows on.
            bool isSet = (MaskValue & id) == id;
            bool pressed;
            if (width > 0f)
            {
                pressed = GuiBridge.DragFieldControls.ShowToggle(_options[i], isSet, style, new GUILayoutOption[] { GUILayout.Width(width) });
            }
            else if (style != null)
            {
                pressed = GuiBridge.DragFieldControls.ShowToggle(_options[i], isSet, style, new GUILayoutOption[0]);
            }
            else
            {
                pressed = GuiBridge.DragFieldControls.ShowToggle(_options[i], isSet);
            }
            // Toggles whose state did not change are skipped, so bits shared with other options
            // stay as they are unless this toggle is flipped.
            if (pressed == isSet)
            {
                continue;
            }
            if (pressed)
            {
                MaskValue |= id;
            }
            else
            {
                // Unchecking removes every bit of the option, including bits it shares with other
                // options.
                MaskValue &= ~id;
            }
        }
        if (previousValue == MaskValue)
        {
            return false;
        }
        IsChanged = true;
        currentValue = MaskValue;
        return true;
    }

    public override void Clear()
    {
        MaskValue = _default;
        IsChanged = true;
    }
}
