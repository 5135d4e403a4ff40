/*
 * Two editor controls, one for floats and one for ints, draw a drag field through DragFieldTools
 * on each GUI pass, can clamp the result to a range, and report whether the value changed. Each
 * keeps its own Value between passes. A draw made while Enabled is set copies the caller's value
 * in and clears Enabled; later draws edit the stored Value and write back to the caller only on a
 * change, also setting NeedsRefresh. Drawing is skipped whenever a parent control exists and is
 * not marked changed.
 */
using UnityEngine;
using DragFieldTools = Rewired.Editor.EditorUtils.GUITools.DragFieldTools;

internal class FloatSliderField : EditorControl
{
    public float Value;
    public GUIContent Label;
    /// <summary>
    /// Set only by the range constructors; without it the value is never clamped.
    /// </summary>
    private bool hasRange;
    private float min;
    private float max;

    public FloatSliderField(string inLabel)
    {
        if (inLabel != null)
            this.Label = new GUIContent(inLabel + ":");

        this.IsChanged = true;
    }

    public FloatSliderField(GUIContent inLabel)
    {
        this.Label = inLabel;

        // The caller's own GUIContent object gets the colon appended, because it is stored by
        // reference, not copied.
        if (inLabel != null)
            this.Label.text = this.Label.text + ":";

        this.IsChanged = true;
    }

    public FloatSliderField(string inLabel, float inMin, float inMax) : this(inLabel)
    {
        this.hasRange = true;
        this.min = inMin;
        this.max = inMax;
    }

    public FloatSliderField(GUIContent inLabel, float inMin, float inMax) : this(inLabel)
    {
        this.hasRange = true;
        this.min = inMin;
        this.max = inMax;
    }

    /// <summary>
    /// Wraps the ref overload; result receives the caller's value back unchanged when nothing
    /// moved, so it can be assigned back on every pass.
    /// </summary>
    public bool DrawSlider(float value, out float result, bool disabled = false, float width = 0.0f)
    {
        ResetRefreshState();
        bool changed = this.DrawSlider(ref value, disabled, width);

        result = value;
        return changed;
    }

    public bool DrawSlider(ref float value, bool disabled = false, float width = 0.0f)
    {
        ResetRefreshState();

        // Seeds Value from the caller only on a draw made while Enabled is set; after that, the
        // stored Value is what the field edits.
        if (this.Enabled)
        {
            this.Value = value;
            this.Enabled = false;
        }

        if (this.parent != null && !this.parent.IsChanged) return false;

        // A disabled field is still drawn, greyed out, and may update Value, but GUI.enabled is
        // restored for the controls drawn after it and no change is reported.
        if (disabled)
        {
            bool guiEnabled = GUI.enabled;
            GUI.enabled = false;
            this.Value = this.DrawField(width);
            GUI.enabled = guiEnabled;
            return false;
        }

        float previous = this.Value;
        this.Value = this.DrawField(width);

        // Clamping is skipped during Layout events. Example with range 0 to 1: dragging to 1.3
        // stores 1, and if Value was already 1 before this pass the method returns false.
        if (this.hasRange && Event.current.type != EventType.Layout)
        {
            if (this.Value < this.min) this.Value = this.min;
            if (this.Value > this.max) this.Value = this.max;
        }

        // The caller's value and NeedsRefresh are touched only when the drawn value differs from
        // the one before this pass.
        if (previous == this.Value) return false;

        this.NeedsRefresh = true;
        value = this.Value;
        return true;
    }

    /// <summary>
    /// Picks one of four DragFieldTools overloads by whether a label exists and whether a positive
    /// width was given; a width of 0 uses the default layout.
    /// </summary>
    private float DrawField(float width)
    {
        if (this.Label != null)
        {
            if (width > 0.0f)
                return DragFieldTools.FloatField(this.Label, this.Value, new GUILayoutOption[] { GUILayout.Width(width) });
            return DragFieldTools.FloatField(this.Label, this.Value);
        }

        if (width > 0.0f)
            return DragFieldTools.FloatField(this.Value, new GUILayoutOption[] { GUILayout.Width(width) });
        return DragFieldTools.FloatField(this.Value);
    }

    /// <summary>
    /// Leaves Enabled as it is, so the next draw reseeds from the caller only if Enabled is set at
    /// that point.
    /// </summary>
    public override void Clear()
    {
        this.Value = 0.0f;
        this.NeedsRefresh = true;
    }
}

internal class IntSliderField : EditorControl
{
    public int Value;
    public GUIContent Label;
    private bool hasRange;
    private int min;
    private int max;

    public IntSliderField(string inLabel)
    {
        if (inLabel != null)
            this.Label = new GUIContent(inLabel + ":");

        this.IsChanged = true;
    }

    public IntSliderField(GUIContent inLabel)
    {
        this.Label = inLabel;

        if (inLabel != null)
            this.Label.text = this.Label.text + ":";

        this.IsChanged = true;
    }

    public IntSliderField(string inLabel, int inMin, int inMax) : this(inLabel)
    {
        this.hasRange = true;
        this.min = inMin;
        this.max = inMax;
    }

    public IntSliderField(GUIContent inLabel, int inMin, int inMax) : this(inLabel)
    {
        this.hasRange = true;
        this.min = inMin;
        this.max = inMax;
    }

    public bool DrawSlider(int value, out int result, float width = 0.0f)
    {
        ResetRefreshState();
        bool changed = this.DrawSlider(ref value, width);

        result = value;
        return changed;
    }

    /// <summary>
    /// Same flow as the float version but with no disabled mode, and Label is passed to IntField
    /// even when it is null.
    /// </summary>
    public bool DrawSlider(ref int value, float width = 0.0f)
    {
        ResetRefreshState();

        if (this.Enabled)
        {
            this.Value = value;
            this.Enabled = false;
        }

        if (this.parent != null && !this.parent.IsChanged) return false;

        int previous = this.Value;

        if (width > 0.0f)
            this.Value = DragFieldTools.IntField(this.Label, this.Value, new GUILayoutOption[] { GUILayout.Width(width) });
        else this.Value = DragFieldTools.IntField(this.Label, this.Value);

        if (this.hasRange && Event.current.type != EventType.Layout)
        {
            if (this.Value < this.min) this.Value = this.min;
            if (this.Value > this.max) this.Value = this.max;
        }

        if (previous == this.Value) return false;

        this.NeedsRefresh = true;
        value = this.Value;
        return true;
    }

    public override void Clear()
    {
        this.Value = 0;
        this.NeedsRefresh = true;
    }
}
