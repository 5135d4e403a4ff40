using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Base for editor GUI elements kept in a tree; each holds its children, added through Parent, plus
/// decorations and flags that decide when a drawn field reloads the caller's value.
/// </summary>
abstract class GuiElement {

    /// <summary>
    /// A child's draw method reads this on its parent; when it is false the child draws nothing and
    /// returns false.
    /// </summary>
    private bool showLabel = false;
    private bool isChanged = false;
    private bool clearChildrenOnRefresh = false;
    protected GuiElement parent;

    /// <summary>
    /// Starts true so the first draw copies the caller's value into the element's cached field.
    /// </summary>
    private bool isActive = true;
    protected List<GuiElement> Children = new List<GuiElement>();
    protected List<GuiElement> Decorations = new List<GuiElement>();

    protected GuiElement() { }

    protected GuiElement(bool clearChildrenOnRefresh) {
        this.clearChildrenOnRefresh = clearChildrenOnRefresh;
    }

    public abstract void Clear();

    public bool ShowLabel {
        get { return showLabel; }
        protected set { showLabel = value; }
    }

    public bool IsActive {
        get { return isActive; }
        // Setting true runs OnActivated, which clears or refreshes the children; setting false
        // only stores the flag.
        set {
            isActive = value;
            if(isActive) {
                OnActivated();
            }
        }
    }

    /// <summary>
    /// Unlike IsActive, this ignores clearChildrenOnRefresh and always refreshes the children when
    /// set true.
    /// </summary>
    public bool ActiveWithRefresh {
        set {
            isActive = value;
            if(isActive) {
                RefreshChildren();
            }
        }
    }

    public bool IsChanged {
        get { return isChanged; }
        set {
            // Marking a change reactivates this element and refreshes every decoration before the
            // flag is stored; setting false touches nothing else.
            if(value) {
                IsActive = true;
                RefreshDecorations();
            }
            isChanged = value;
        }
    }

    public GuiElement Parent {
        get { return parent; }
        // Each assignment adds this element to the new parent's Children, so assigning the same
        // parent twice lists it twice, and null leaves the old list unchanged.
        set {
            parent = value;
            if(parent != null) {
                parent.AddChild(this);
            }
        }
    }

    public GuiElement Root {
        get {
            if(parent != null) return parent.Root;
            return this;
        }
    }

    /// <summary>
    /// Sets the flag directly rather than through IsActive, so no element in the subtree clears its
    /// children; every descendant is marked active.
    /// </summary>
    private void RefreshTree() {
        MarkActive();
        RefreshChildren();
    }

    private void MarkActive() {
        isActive = true;
    }

    protected void RefreshChildren() {
        if(Children.Count <= 0) return;
        for(int i = 0; i < Children.Count; i++) {
            Children[i].RefreshTree();
        }
    }

    private void RefreshDecorations() {
        if(Decorations.Count <= 0) return;
        for(int i = 0; i < Decorations.Count; i++) {
            Decorations[i].RefreshTree();
        }
    }

    private void OnActivated() {
        if(clearChildrenOnRefresh) {
            ClearChildren();
            return;
        }

        RefreshChildren();
    }

    /// <summary>
    /// Each child is cleared before its own children, reaching every descendant depth-first.
    /// </summary>
    public void ClearChildren() {
        if(this.Children.Count > 0) {
            for(int i = 0; i < Children.Count; i++) {
                Children[i].Clear();
                Children[i].ClearChildren();
            }
        }
    }

    public void AddChild(GuiElement element) {
        Children.Add(element);
    }

    public void AddDecoration(GuiElement element) {
        Decorations.Add(element);
    }

    /// <summary>
    /// Resetting at the start of each draw means IsChanged reports only a change made by this draw
    /// or after it.
    /// </summary>
    protected void BeginDraw() {
        ResetChanged();
    }

    private void ResetChanged() {
        if(isChanged) isChanged = false;
    }
}

class TextFieldElement : GuiElement {
    public string Text;
    public GUIContent Content;

    public TextFieldElement(string inLabel) {
        if (inLabel != null) {
            Content = new GUIContent(inLabel + ":"); // cache the label with suffix
        }
        ShowLabel = true;
    }

    public TextFieldElement(GUIContent inLabel) {
        Content = inLabel;
        if(inLabel != null) {
            // GUIContent is a class, so c is the caller's own object and the colon is appended to
            // its text.
            GUIContent c = Content; c.text = c.text + ":";
        }
        ShowLabel = true;
    }

    public bool DrawTextField(ref string val) {
        BeginDraw();

        // On the first draw or after reactivation the caller's value replaces the cached Text,
        // then the element deactivates so later draws keep the user's edits.
        if(IsActive) {
            Text = val;
            IsActive = false;
        }

        if(parent != null) {
            if(!parent.ShowLabel) return false;
        }

        string origText = Text;
        Text = GuiBridge.DragFieldControls.ShowTextField(Content, Text);

        // Example: "ab" edited to "abc" sets IsChanged, writes "abc" into val and returns true.
        if(origText == Text) return false;

        IsChanged = true;
        val = Text; // return only when changed

        return true; // return true when the value changed
    }

    public override void Clear() {
        // Flagging the change also reactivates the element, so its next draw copies the caller's
        // value into Text.
        Text = "";
        IsChanged = true;
    }
}

class ToggleElement : GuiElement {
    public bool Checked;
    public GUIContent Content;

    public ToggleElement() {
        Content = null;
    }
    public ToggleElement(string inLabel) {
        if (inLabel != null) {
            Content = new GUIContent(inLabel + ":"); // cache the label with suffix
        }

        ShowLabel = true;
    }

    public ToggleElement(GUIContent inLabel) {
        Content = inLabel;
        if(inLabel != null) {
            GUIContent c = Content; c.text = c.text + ":";
        }
        ShowLabel = true;
    }

    public bool Draw(float width = 0f, GUIStyle style = null) {
        // The cached Checked is both source and target, so no caller variable is needed.
        return DrawToggle(ref Checked, width, style);
    }

    public bool DrawToggle(ref bool val, float width = 0f, GUIStyle style = null) {
        BeginDraw();

        if(IsActive) {
            Checked = val;
            IsActive = false;
        }

        if(parent != null) {
            if(!parent.ShowLabel) return false;
        }

        bool origChecked = Checked;

        // Example: width 120 adds a 120-pixel width option; width 0 with a style passes that style
        // and no options; with neither, the plain label overload is used.
        if(Content != null) {
            if(width > 0f) {
                Checked = GuiBridge.DragFieldControls.ShowToggle(Content, Checked, style, new GUILayoutOption[] { GUILayout.Width(width) });
            } else {
                if(style != null) {
                    Checked = GuiBridge.DragFieldControls.ShowToggle(Content, Checked, style, new GUILayoutOption[0]);
                } else {
                    Checked = GuiBridge.DragFieldControls.ShowToggle(Content, Checked);
                }
            }
        } else {
            if(width > 0f) {
                Checked = GuiBridge.DragFieldControls.ShowToggle(Checked, style, new GUILayoutOption[] { GUILayout.Width(width) });
            } else {
                Checked = GuiBridge.DragFieldControls.ShowToggle(Checked, style);
            }
        }

        if(origChecked == Checked) return false;

        IsChanged = true;
        val = Checked; // return only when changed

        return true; // return true when the value changed
    }

    public override void Clear() {
        // As in TextFieldElement, the next draw copies the caller's value over Checked.
        Checked = false;
        IsChanged = true;
    }
}
