using UnityEngine;

/// <summary>
/// Keeps an int edited through a labelled field, optionally held within a min/max range, and
/// reports user edits through its Draw return value and IsDirty.
/// </summary>
internal class BoundedIntField : GuiElement {

    public int Value;
    public GUIContent Label;
    private bool clampValue;
    private int minValue;
    private int maxValue;

    /// <summary>
    /// Constructor that specifies a label to display in front of the IntField
    /// </summary>
    /// <param name="inLabel">Label text</param>
    public BoundedIntField(string inLabel) {

        // A colon is appended to the label text; a null label stays null, but HasLabel is still
        // set.
        Label = inLabel == null ? null : new GUIContent(inLabel + ":");
        HasLabel = true;

    }

    /// <summary>
    /// Constructor that specifies a label to display in front of the IntField
    /// </summary>
    /// <param name="inLabel">Label text</param>
    public BoundedIntField(GUIContent inLabel) {

        Label = inLabel;
        // Changes the caller's GUIContent in place, so giving the same instance to two controls
        // appends the colon twice.
        if(Label != null)
            Label.text = Label.text + ":";
        HasLabel = true;

    }

    /// <summary>
    /// Constructor that specifies a label to display in front of the IntField
    /// and specifies min and max limits to clamp the value
    /// </summary>
    /// <param name="inLabel">Label text</param>
    /// <param name="inMin">Min Value</param>
    /// <param name="inMax">Max Value</param>
    public BoundedIntField(string inLabel, int inMin, int inMax) : this(inLabel) {
        // The bounds are not checked against each other. The max test runs last, so with min 10
        // and max 5 an entry of 7 goes to 10 and then ends as 5.
        clampValue = true;
        minValue = inMin;
        maxValue = inMax;
    }

    /// <summary>
    /// Constructor that specifies a label to display in front of the IntField
    /// and specifies min and max limits to clamp the value.
    /// </summary>
    /// <param name="inLabel">Label text.</param>
    /// <param name="inMin">Min Value.</param>
    /// <param name="inMax">Max Value.</param>
    public BoundedIntField(GUIContent inLabel, int inMin, int inMax) : this(inLabel) {
        clampValue = true;
        minValue = inMin;
        maxValue = inMax;
    }

    /// <summary>
    /// Display this control on the current GUILayout.
    /// </summary>
    /// <param name="value">The value to edit.</param>
    /// <param name="result">The edited value.</param>
    /// <param name="areaWidth">The maximum width of the control. This control has no max width if not set or set to 0.</param>
    /// <returns>True, if the value changed.</returns>
    public bool Draw(int value, out int result, float areaWidth = 0) {
        // The edit goes through the ref overload and is copied out, so the caller's variable is
        // never changed directly.
        ConsumeDirty();
        bool valueChanged = Draw(ref value, areaWidth);
        result = value;
        return valueChanged;
    }

    /// <summary>
    /// Display this control on the current GUILayout.
    /// </summary>
    /// <param name="value">The value to edit.</param>
    /// <param name="areaWidth">The maximum width of the control. This control has no max width if not set or set to 0.</param>
    /// <returns>True, if the value changed.</returns>
    public bool Draw(ref int value, float areaWidth = 0) {

        ConsumeDirty();

        // When Changed is set, the caller's value replaces the stored Value before drawing.
        if(Changed) {
            Value = value;
            Changed = false;
        }

        // Returns without drawing anything when the parent has no label.
        if(parent != null && !parent.HasLabel)
            return false;

        // Snapshot taken before the edit so a change can be detected after clamping.
        int sameCheckValue = Value;

        if(areaWidth > 0) {
            Value = Rewired.Editor.EditorUtils.GUITools.DragFieldTools.IntField(Label, Value, new GUILayoutOption[] { GUILayout.Width(areaWidth) });

        } else {
            Value = Rewired.Editor.EditorUtils.GUITools.DragFieldTools.IntField(Label, Value);
        }

        // Clamping is applied only on events other than Layout.
        if(clampValue && Event.current.type != EventType.Layout) {
            if(Value < minValue) {
                Value = minValue;
            }
            if(Value > maxValue) {
                Value = maxValue;
            }
        }

        // The comparison runs after clamping, so an entry that is clamped back to the previous
        // value counts as no change.
        if(Value == sameCheckValue)
            return false;

        IsDirty = true;
        // The caller's variable is written only when the value actually changed.
        value = Value;
        return true;
    }


    public override void Clear() {
        // Resets to 0 even when clamping is on, so a range that excludes 0 is not enforced until
        // the next non-Layout draw.
        Value = 0;
        IsDirty = true;
    }
}
