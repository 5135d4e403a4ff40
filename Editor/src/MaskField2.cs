/*
 * Draws a labelled row of toggles that edit a bitmask, one toggle for each option, paired by index
 * with a bit value. Draw loads the caller's mask while Enabled is set, reads each toggle against
 * the current bits, updates those bits, and writes the result back only if it changed. Clear
 * restores the default given at construction.
 */
using System;
using UnityEngine;
using DragFieldTools = Rewired.Editor.EditorUtils.GUITools.DragFieldTools;

internal class MaskField2 : EditorControl {
    public int MaskValue;
    private int[] _values;
    private GUIContent[] _options;
    private int _optLength;
    private int _defaultValue;
    public GUIContent Label;

    public MaskField2() { }

    public MaskField2(string inLabel, GUIContent[] options, int[] values, int defaultValue) {
        if(!String.IsNullOrEmpty(inLabel)) this.Label = new GUIContent(inLabel + ":");
        init(options, values, defaultValue);
        IsChanged = true;
    }

    public MaskField2(GUIContent inLabel, GUIContent[] options, int[] values, int defaultValue) {
        if(inLabel != null) {
            this.Label = inLabel;
            this.Label.text = this.Label.text + ":";
        }
        init(options, values, defaultValue);
        IsChanged = true;
    }

    void init(GUIContent[] options, int[] values, int defaultValue) {
        _defaultValue = defaultValue;
        _options = options;
        _values = values;
        // Options and values are matched by index, so their counts must agree or construction
        // throws.
        if(options.Length != values.Length) throw new Exception();
        _optLength = options.Length;
    }

    public bool Draw(float labelWidth = 0f, GUIStyle optStyle = null) {
        return Draw(ref MaskValue, labelWidth, optStyle);
    }

    public bool Draw(ref int a, float labelWidth = 0f, GUIStyle optStyle = null) { // return true if the value changed
        int optionValue;
        int inValue;
        int i;
        bool selected, toggled;

        ResetRefreshState();

        if(Enabled) {
            MaskValue = a;
            Enabled = false;
        }
        if(parent != null && !parent.IsChanged) return false;

        inValue = MaskValue;
        if(Label != null) {
            DragFieldTools.Label(Label);
            GUILayout.Space(5.0f);
        }

        for(i = 0; i < _optLength; i++) {
            optionValue = _values[i];
            // An option reads as on only when all of its bits are set: with MaskValue 5, value 4
            // is on but value 6 is not, since 5 & 6 is 4.
            toggled = (MaskValue & optionValue) == optionValue;
            if(labelWidth > 0f) selected = DragFieldTools.Toggle(_options[i], toggled, optStyle, new GUILayoutOption[] { GUILayout.Width(labelWidth) });
            else if(optStyle == null) selected = DragFieldTools.Toggle(_options[i], toggled);
            else selected = DragFieldTools.Toggle(_options[i], toggled, optStyle, new GUILayoutOption[0]);
            if(selected == toggled) continue;
            // Bits change in loop order, so later options see earlier edits; unchecking value 2
            // with mask 7 leaves 5.
            if(selected) MaskValue |= optionValue;
            else MaskValue &= ~optionValue;
        }
        if(inValue == MaskValue) return false;

        NeedsRefresh = true;
        a = MaskValue;
        return true;
    }

    public override void Clear() {
        this.MaskValue = _defaultValue;
        NeedsRefresh = true;
    }
}
