/*
 * Wraps a color picker drawn through DragFieldTools as an editor control that keeps its own copy
 * of the color. Draw loads the caller's value only while Enabled is set, then writes edits back
 * and sets NeedsRefresh.
 */
using UnityEngine;
using DragFieldTools = Rewired.Editor.EditorUtils.GUITools.DragFieldTools;

internal class ColorField2 : EditorControl
{
    public Color ColorValue;
    public GUIContent Label;

    public ColorField2(string inLabel)
    {
        if (inLabel != null) this.Label = new GUIContent(inLabel + ":");
        IsChanged = true;
    }

    public ColorField2(GUIContent inLabel)
    {
        if (inLabel != null)
        {
            this.Label = inLabel;
            this.Label.text = this.Label.text + ":";
        }
        IsChanged = true;
    }

    public bool Draw(ref Color a)
    {
        Color inVal;

        ResetRefreshState();

        if(Enabled) {
            ColorValue = a;
            Enabled = false;
        }
        if(parent != null && !parent.IsChanged) return false;

        inVal = ColorValue;

        ColorValue = DragFieldTools.ColorField(this.Label, ColorValue);

        // Only a real edit writes back to a; a frame with no change leaves the caller's variable
        // alone.
        if(inVal == ColorValue) return false;

        NeedsRefresh = true;
        a = ColorValue;
        return true;
    }

    public override void Clear()
    {
        ColorValue = new Color(0f, 0f, 0f, 0f);
        NeedsRefresh = true;
    }
}
