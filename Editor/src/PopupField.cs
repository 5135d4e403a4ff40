/*
 * Draws a labelled popup that holds a selected index into a list of GUIContent options and reports
 * changes. Constructors build the list from strings and start at index 0. Draw takes the caller's
 * index only while IsActive is set, then shows the popup and sets IsChanged when the choice moves.
 * Select, SetOptions and Clear change the index outside drawing, and Clear returns to the index
 * given by SetDefaultIndex.
 */
using UnityEngine;

internal class PopupField : GuiElement {

    private GUIContent[] options;
    private GUIContent label;
    private int defaultIndex;
    private int _index;
    public int SelectedIndex { get { return _index; } private set { _index = value; } }
    public PopupField() {
        Setup();
        options = new GUIContent[0];
    }
    public PopupField(string inLabel) {
        Setup();
        if(inLabel != null) label = new GUIContent(inLabel + ":");
        options = new GUIContent[0];
    }
    public PopupField(GUIContent inLabel) {
        Setup();
        label = inLabel;
        if(inLabel != null) label.text = label.text + ":";
        options = new GUIContent[0];
    }
    public PopupField(string[] inOptions) {
        Setup();
        options = ConstructOptions(inOptions);
    }
    public PopupField(string inLabel, string[] inOptions) {
        Setup();
        if(inLabel != null) label = new GUIContent(inLabel + ":");
        options = ConstructOptions(inOptions);
    }
    public PopupField(GUIContent inLabel, string[] inOptions) {
        Setup();
        label = inLabel;
        if(inLabel != null) label.text = label.text + ":";
        options = ConstructOptions(inOptions);
    }

    private void Setup() {
        SelectedIndex = 0;
        ShowLabel = true;
    }

    public bool Draw(int val) {
        BeginDraw();
        if(IsActive) {
            SelectedIndex = val;
            IsActive = false;
        }
        // When a parent exists with ShowLabel off, nothing is drawn and no change is reported.
        if(parent != null && !parent.ShowLabel) return false;
        int old = SelectedIndex;
        SelectedIndex = GuiBridge.DragFieldControls.Popup(label, SelectedIndex, options);
        if(old != SelectedIndex) {
            IsChanged = true;
            return true;
        } else {
            return false;
        }
    }

    public bool Select(int newIndex) {
        if(options == null) return false;
        if(newIndex >= options.Length) return false;
        // Returns false without marking a change when options are null, the index is at or past
        // the end, or it is already selected.
        if(SelectedIndex == newIndex) return false;
        SelectedIndex = newIndex;
        IsChanged = true;
        return true;
    }

    public void SetOptions(string[] newOptions) {
        options = ConstructOptions(newOptions);
        // A null list leaves the index as is; otherwise an index beyond the new list becomes -1,
        // e.g. index 4 with three new options.
        if(options != null && SelectedIndex >= options.Length) {
            SelectedIndex = -1;
        }
    }

    private GUIContent[] ConstructOptions(string[] inOptions) {
        // Null input yields null options, so Select then refuses every index.
        if(inOptions == null) return null;
        if(inOptions.Length == 0) return new GUIContent[0];
        GUIContent[] newOptions = new GUIContent[inOptions.Length];
        for(int i = 0; i < inOptions.Length; i++) {
            newOptions[i] = new GUIContent(inOptions[i]);
        }
        return newOptions;
    }

    public void SetDefaultIndex(int setIndex) {
        defaultIndex = setIndex;
    }

    public override void Clear() {
        SelectedIndex = defaultIndex;
        IsChanged = true;
    }
}
