using UnityEngine;
using DragFieldTools = Rewired.Editor.EditorUtils.GUITools.DragFieldTools;

/// <summary>
/// Dropdown that tracks its choice by position in the options list; the label, when given, is shown
/// with a trailing colon.
/// </summary>
internal class IndexPopup : EditorControl
{
    GUIContent[] options;
    GUIContent label;

    /// <summary>
    /// The default selected index to use in Clear().
    /// </summary>
    int defaultValue;

    /// <summary>
    /// The index of the currently selected option.
    /// </summary>
    public int SelectedIndex { get; private set; }

    public IndexPopup()
    {
        // Starts at index 0 with IsChanged set, so the first draw is not skipped for a new
        // control.
        Init();
        this.options = new GUIContent[0];
    }

    public IndexPopup(string inLabel)
    {
        Init();
        if(inLabel != null) label = new GUIContent(inLabel + ":");
        this.options = new GUIContent[0];
    }

    public IndexPopup(GUIContent inLabel)
    {
        Init();
        label = inLabel;
        // Appends the colon to the passed-in GUIContent itself, so a label shared with other
        // controls is changed too.
        if(inLabel != null) label.text = label.text + ":";
        this.options = new GUIContent[0];
    }

    public IndexPopup(string[] inOptions)
    {
        Init();
        this.options = GetOptions(inOptions);
    }

    public IndexPopup(string inLabel, string[] inOptions)
    {
        Init();
        if(inLabel != null) label = new GUIContent(inLabel + ":");
        this.options = GetOptions(inOptions);
    }

    public IndexPopup(GUIContent inLabel, string[] inOptions)
    {
        Init();
        label = inLabel;
        if(inLabel != null) label.text = label.text + ":";
        this.options = GetOptions(inOptions);
    }

    void Init()
    {
        this.SelectedIndex = 0;
        this.IsChanged = true;
    }

    /// <summary>
    /// Draw the control. If the control is enabled, the specified index is selected first.
    /// </summary>
    public bool SetSelectedIndex(int a)
    {
        // Clears the refresh flag first, so NeedsRefresh only reports a change made during this
        // draw.
        ResetRefreshState();
        // The passed index is applied once; disabling afterwards lets later draws keep the user's
        // choice instead of forcing the value again.
        if(Enabled)
        {
            this.SelectedIndex = a;
            Enabled = false;
        }
        // When a parent exists and reports no change, drawing is skipped and false returned.
        if(parent != null && !parent.IsChanged) return false;

        int startIndex = this.SelectedIndex;
        this.SelectedIndex = DragFieldTools.Popup(label, this.SelectedIndex, options);

        if(startIndex == this.SelectedIndex) return false;
        NeedsRefresh = true;
        return true;
    }

    public bool SelectIndex(int a)
    {
        if(options == null) return false;
        // Negative indexes are not rejected here, so SelectIndex(-1) selects nothing.
        if(a >= options.Length) return false;
        if(this.SelectedIndex == a) return false;
        this.SelectedIndex = a;
        NeedsRefresh = true;
        return true;
    }

    /// <summary>
    /// Pass an array of options to override the currently defined list of options.
    /// If the selected index is no longer valid, it's set to -1.
    /// </summary>
    public void SetOptions(string[] inOptions)
    {
        options = GetOptions(inOptions);
        // An index past the new end becomes -1; shrinking from 5 options to 3 with index 4
        // selected gives -1.
        if(options != null && this.SelectedIndex >= options.Length) this.SelectedIndex = -1;
    }

    GUIContent[] GetOptions(string[] inOptions)
    {
        // Null input keeps options null, and SelectIndex then always returns false.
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
    /// Restores the selected index to the set default. By default, index 0 is
    /// automatically used as the initial value.
    /// 
    /// You can change the default selected index with SetDefaultIndex.
    /// </summary>
    public override void Clear()
    {
        // Uses the index from SetDefaultIndex, or 0 when none was set.
        this.SelectedIndex = defaultValue;
        NeedsRefresh = true;
    }

    public void SetDefaultIndex(int a)
    {
        defaultValue = a;
    }
}
