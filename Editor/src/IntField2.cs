/*
 * Draws a labelled integer field, optionally clamps it to an inclusive range, and reports whether
 * the user changed it. Draw forwards to DrawWithRange and returns the result through an out
 * parameter. While IsActive is set, the next draw first reloads Value from the caller's value and
 * clears the flag. Otherwise Value persists between draws, so the field shows its own last edit.
 */
using UnityEngine;

internal class IntField2 : GuiElement {
    public int Value;
    public GUIContent Label;
    private bool hasMinMax;
    private int min;
    private int max;

    public IntField2(string inLabel) {
        if(inLabel != null) Label = new GUIContent(inLabel + ":");
        ShowLabel = true;
    }

    public IntField2(GUIContent inLabel) {
        Label = inLabel;
        // Appends the colon to the caller's GUIContent instance itself; a null label stays null.
        if(inLabel != null) Label.text = Label.text + ":";
        ShowLabel = true;
    }

    public IntField2(string inLabel, int inMin, int inMax) : this(inLabel) {
        hasMinMax = true;
        min = inMin;
        max = inMax;
    }

    public IntField2(GUIContent inLabel, int inMin, int inMax) : this(inLabel) {
        hasMinMax = true;
        min = inMin;
        max = inMax;
    }

    public bool Draw(int val, out int data, float width = 0f) {
        BeginDraw();
        bool r = DrawWithRange(ref val, width);
        data = val;
        return r;
    }

    public bool DrawWithRange(ref int val, float width = 0f) {
        BeginDraw();
        if(IsActive) {
            Value = val;
            IsActive = false;
        }
        if(parent != null && !parent.ShowLabel) return false;
        int old = Value;
        if(width > 0f) {
            Value = GuiBridge.DragFieldControls.ShowIntField(Label, Value, new GUILayoutOption[] { GUILayout.Width(width) });
        } else {
            Value = GuiBridge.DragFieldControls.ShowIntField(Label, Value);
        }
        // Clamping is skipped for Layout events; with range 0 to 10, a typed 15 becomes 10, and if
        // Value was already 10 nothing is reported.
        if(hasMinMax && Event.current.type != EventType.Layout) {
            if(Value < min) Value = min;
            if(Value > max) Value = max;
        }
        if(old == Value) return false;
        IsChanged = true;
        val = Value;
        return true;
    }

    public override void Clear() {
        Value = 0;
        IsChanged = true;
    }
}
