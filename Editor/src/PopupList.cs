using System;
using UnityEngine;

/// <summary>
/// Holds a labelled list of options and the selected index, which can be reset to a default by
/// Clear.
/// </summary>
internal class PopupList : GuiElement {

    private GUIContent[] options;
    private GUIContent label;
    private int defaultIndex;

    /// <summary>
    /// Gets the value chosen by the user.
    /// </summary>
    public int SelectedIndex { get; private set; }

    /// <summary>
    /// Creates a new PopupList control.
    /// </summary>
    public PopupList() {
        Initialize();
        // Starts with an empty option array rather than null.
        options = new GUIContent[0];
    }

    /// <summary>
    /// Creates a new PopupList control.
    /// </summary>
    /// <param name="inLabel">Label text to display in front of the control.</param>
    public PopupList(string inLabel) {
        Initialize();
        if(inLabel != null)
            label = new GUIContent(inLabel + ":");
        options = new GUIContent[0];
    }

    /// <summary>
    /// Creates a new PopupList control.
    /// </summary>
    /// <param name="inLabel">Label text to display in front of the control.</param>
    public PopupList(GUIContent inLabel) {
        Initialize();
        label = inLabel;
        if(label != null)
            label.text = label.text + ":";
        options = new GUIContent[0];
    }

    /// <summary>
    /// Creates a new PopupList control.
    /// </summary>
    /// <param name="inOptions">String array to be displayed as all the selectable options.</param>
    public PopupList(string[] inOptions) {
        Initialize();
        options = SafeStringToContent(inOptions);
    }

    /// <summary>
    /// Creates a new PopupList control.
    /// </summary>
    /// <param name="inLabel">Label text to display in front of the control.</param>
    /// <param name="inOptions">String array to be displayed as all the selectable options.</param>
    public PopupList(string inLabel, string[] inOptions) {
        Initialize();
        if(inLabel != null)
            label = new GUIContent(inLabel + ":");
        options = SafeStringToContent(inOptions);
    }

    /// <summary>
    /// Creates a new PopupList control.
    /// </summary>
    /// <param name="inLabel">Label text to display in front of the control.</param>
    /// <param name="inOptions">String array to be displayed as all the selectable options.</param>
    public PopupList(GUIContent inLabel, string[] inOptions) {
        Initialize();
        label = inLabel;
        if(label != null)
            label.text = label.text + ":";
        options = SafeStringToContent(inOptions);
    }

    private void Initialize() {
        SelectedIndex = 0;
        HasLabel = true;
    }

    /// <summary>
    /// Display this control on the current GUILayout and allow the user to choose an item.
    /// </summary>
    /// <param name="value">The item in the options selected by the user.</param>
    /// <returns>True, if the user changed the selection.</returns>
    public bool Draw(int value) {
        ConsumeDirty();
        // When Changed is set, the caller's index replaces the stored selection before drawing.
        if(Changed) {
            SelectedIndex = value;
            Changed = false;
        }

        // Returns without drawing anything when the parent has no label.
        if(parent != null && !parent.HasLabel)
            return false;

        int previousIndex = SelectedIndex;
        // SelectedIndex takes the value returned by the drawing helper, and that value is compared
        // with the previous index to report a change.
        SelectedIndex = Rewired.Editor.EditorUtils.GUITools.DragFieldTools.Popup(label, SelectedIndex, options);
        if(previousIndex == SelectedIndex)
            return false;

        IsDirty = true;
        return true;
    }

    /// <summary>
    /// Set the index in the options to be selected.
    /// </summary>
    /// <param name="a">The index to select in the options. Must be smaller than the number of options.</param>
    /// <returns>True, if the selection changed.</returns>
    public bool TrySetIndex(int a) {
        if(options == null)
            return false;
        // Only the upper bound is checked, so a negative index such as -1 is accepted and marks
        // the control dirty.
        if(a >= options.Length)
            return false;
        // Selecting the index that is already selected neither dirties the control nor reports a
        // change.
        if(SelectedIndex == a)
            return false;
        SelectedIndex = a;
        IsDirty = true;
        return true;
    }

    /// <summary>
    /// Fill this control's options with the new items.
    /// 
    /// If there were alredy some previous options, this method removes those options.
    /// </summary>
    /// <param name="a">String array to be displayed as all the selectable options.</param>
    public void SetOptions(string[] a) {
        options = SafeStringToContent(a);
        // -1 marks that no option is selected when the new list is too short, for example an index
        // of 4 after switching to 3 options. SetOptions does not set IsDirty.
        if(options != null && SelectedIndex >= options.Length)
            SelectedIndex = -1;
    }

    private GUIContent[] SafeStringToContent(string[] a) {
        // A null array stays null, unlike an empty array, which becomes an empty option array.
        if(a == null)
            return null;
        if(a.Length == 0)
            return new GUIContent[0];
        GUIContent[] newOptions = new GUIContent[a.Length];
        for(int i = 0; i < a.Length; i++) {
            newOptions[i] = new GUIContent(a[i]);
        }
        return newOptions;
    }

    /// <summary>
    /// Sets the index that is selected when this control is cleared.
    /// </summary>
    /// <param name="a">The default index.</param>
    public void SetDefaultIndex(int a) {
        // The default index is not checked against the options, so Clear can select an index
        // outside the current list.
        defaultIndex = a;
    }

    /// <summary>
    /// Clears all data in this control. Next time Draw is called it is back to factory settings.
    /// </summary>
    public override void Clear() {
        SelectedIndex = defaultIndex;
        IsDirty = true;
    }
}
