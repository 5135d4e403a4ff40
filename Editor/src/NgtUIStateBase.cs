/*
 * Provides Unity editor controls that form a parent/child tree and redraw text and toggle fields
 * through DragFieldTools. A control's enabled flag means "load the caller's value on the next
 * draw". Each draw clears the pending-refresh flag, copies in the caller's value if the control is
 * enabled, then disables the control. A changed value sets NeedsRefresh, which re-enables the
 * control. Re-enabling refreshes or clears the children and raises Refreshed, so dependent
 * controls reload their values on their next draw.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEditor;
using DragFieldTools = Rewired.Editor.EditorUtils.GUITools.DragFieldTools;

internal abstract class EditorControl {
    private bool enabled = true;
    private bool isChanged;
    private bool needsRefresh;
    /// <summary>
    /// When true, enabling this control clears every descendant's value instead of only refreshing
    /// the direct children.
    /// </summary>
    private bool clearChildrenOnRefresh;

    protected EditorControl parent;
    protected List<EditorControl> children = new List<EditorControl>();
    /// <summary>
    /// These controls are only refreshed silently when NeedsRefresh is set to true; they are not
    /// part of the main children tree.
    /// </summary>
    protected List<EditorControl> clearOnRefreshChildren = new List<EditorControl>();

    public bool IsChanged { get { return isChanged; }  protected set { isChanged = value;} }
    /// <summary>
    /// Only assigning true has a side effect: it runs OnEnabled, which refreshes or clears the
    /// children and fires Refreshed. Assigning false just stores the flag.
    /// </summary>
    public bool Enabled { get { return enabled; } set { enabled = value; if (enabled) { OnEnabled(); } } }
    /// <summary>
    /// Writes the same enabled flag as Enabled, but on true it only refreshes the children, without
    /// clearing them and without firing Refreshed.
    /// </summary>
    public bool EnableChildRefresh { set { enabled = value; if (enabled) { RefreshChildren(); } } }
    /// <summary>
    /// The order matters: re-enabling runs OnEnabled before the clear-on-refresh children are
    /// silently refreshed, and only then is the flag stored.
    /// </summary>
    public bool NeedsRefresh { get { return needsRefresh; } set { if (value) {
                EditorControl.SetEnabled(this, true);
                RefreshClearOnRefreshChildren(); } needsRefresh = value; } }

    /// <summary>
    /// Each non-null assignment appends this control to the new parent's children list; the control
    /// is not removed from an earlier parent's list.
    /// </summary>
    public EditorControl Parent { get { return parent; } set { parent = value; if (parent != null) {
                    EditorControl.AttachChild(parent, this);
                } } }
    /// <summary>
    /// Walks up through the parents recursively and returns the topmost control, or this control
    /// when it has no parent.
    /// </summary>
    public EditorControl Root { get { if (parent != null) {
                    return EditorControl.GetRoot(parent);
                } return this; } }

    private System.Action refreshed;
    public event System.Action Refreshed
    {
        add
        {
            // Lock-free update: the combined delegate is written only if no other thread replaced
            // the field since it was read, otherwise the loop retries with the newer value.
            System.Action current, combined, previous = refreshed;
            do
            {
                current = previous;
                combined = (System.Action)(EditorControl.CombineHandlers(current, value));
                previous = System.Threading.Interlocked.CompareExchange(ref refreshed, combined, current);
            }
            while (previous != current);
        }
        remove
        {
            // Same compare-and-swap retry as add, removing the handler instead of combining it.
            System.Action current, remaining, previous = refreshed;
            do
            {
                current = previous;
                remaining = (System.Action)(EditorControl.RemoveHandler(current, value));
                previous = System.Threading.Interlocked.CompareExchange(ref refreshed, remaining, current);
            }
            while (previous != current);
        } 
    }

    protected EditorControl() { }

    protected EditorControl(bool clearChildrenOnRefresh) { this.clearChildrenOnRefresh = clearChildrenOnRefresh; }

    private void RefreshFromRoot() { if (parent != null) { parent.RefreshFromRoot(); } else { Refresh(); } }

    /// <summary>
    /// Recurses through the whole children tree: each child marks itself enabled and then refreshes
    /// its own children.
    /// </summary>
    private void Refresh(bool silent = false) { MarkRefreshed(silent); RefreshChildren(); }

    /// <summary>
    /// Writes the field directly, so the OnEnabled side effects of the Enabled property are skipped
    /// here. A silent refresh does not raise Refreshed.
    /// </summary>
    private void MarkRefreshed(bool silent = false) { enabled = true;
        if (!silent) if (refreshed != null) refreshed(); }

	public abstract void Clear ();

    protected void RefreshChildren() { if (children.Count > 0) { for (int i = 0; i < children.Count; i++) { children[i].Refresh(); } } }

    private void RefreshClearOnRefreshChildren() { if (clearOnRefreshChildren.Count > 0) { for (int i = 0; i < clearOnRefreshChildren.Count; i++) { clearOnRefreshChildren[i].Refresh(true); } } }

    /// <summary>
    /// Clearing walks all descendants but leaves this control's own value untouched.
    /// </summary>
    private void OnEnabled() { if (clearChildrenOnRefresh) { EditorControl.ClearTreeOf(this);
        } else { RefreshChildren(); } if (refreshed != null) refreshed(); }

    /// <summary>
    /// Depth-first: each direct child clears its own value, then its subtree, so every descendant
    /// is reset.
    /// </summary>
    public void ClearTree() { if (children.Count > 0) {
            for (int i = 0; i < children.Count; i++) {
                EditorControl.ClearOf(children[i]);
                EditorControl.ClearTreeRecursive(children[i]);
            } } }

    public void AddChild(EditorControl child) { children.Add(child); }

    public void AddRefreshChild(EditorControl child) { clearOnRefreshChildren.Add(child); }

    protected void ResetRefreshState() { ClearNeedsRefresh(); }

    private void ClearNeedsRefresh() { if (needsRefresh) needsRefresh = false; }

    internal static void SetEnabled(EditorControl control, bool value) { control.Enabled = value; }

    internal static void AttachChild(EditorControl control, EditorControl child) { control.AddChild(child); }

    internal static EditorControl GetRoot(EditorControl control) { return control.Root; }

    internal static System.Delegate CombineHandlers(System.Delegate first, System.Delegate second) { return System.Delegate.Combine(first, second); }

    internal static System.Delegate RemoveHandler (System.Delegate source, System.Delegate value) { return System.Delegate.Remove(source, value); }

    internal static void ClearTreeOf(EditorControl control) { control.ClearTree(); }

    internal static void ClearOf(EditorControl control) { control.Clear(); }

    internal static void ClearTreeRecursive(EditorControl control) { control.ClearTree(); }
}


internal class LabeledTextControl : EditorControl {
    public string text;
    public GUIContent label;

    /// <summary>
    /// The label gets a trailing colon, e.g. "Name" becomes "Name:". IsChanged starts true, so a
    /// child control attached to this one will draw.
    /// </summary>
    public LabeledTextControl(string inLabel) { if (inLabel != null) { label = CreateContent(Concat(inLabel, ":")); } IsChanged = true; }

    /// <summary>
    /// The passed GUIContent is kept and its text is edited in place, so any other user of that
    /// instance also sees the added colon.
    /// </summary>
    public LabeledTextControl(GUIContent inLabel) { GUIContent content = label = inLabel; if (inLabel != null) { SetText(content, Concat(GetText(content), ":")); } IsChanged = true; }

    /// <summary>
    /// Returns true only when the user edited the text this frame, and then writes the new text
    /// back to value.
    /// </summary>
    public bool DrawTextField(ref string value) { string previous = default(string);
        // While enabled, the caller's value replaces the stored text, so after a refresh or Clear
        // the field shows the caller's value again. Disabling here makes later frames keep the
        // user's edits.
        ResetRefreshState(); if (IsEnabledOf(this)) { text = value; SetEnabledOf(this, false); }
        // A parent whose IsChanged is false hides this field: nothing is drawn and false is
        // returned.
        if (parent != null && !GetIsChanged(parent)) { return false; }

        previous = text; text = DrawTextFieldInternal(label, text);
        // For example, value "a" edited to "ab": previous "a" differs from "ab", so value becomes
        // "ab", the control is re-enabled and its children refresh.
        if (IsDifferent(previous, text)) { SetNeedsRefresh(this, true); value = text; return true; }
        return false; }

    /// <summary>
    /// Because NeedsRefresh re-enables the control, the next DrawTextField call loads text from the
    /// caller's value again.
    /// </summary>
    public override void Clear() { text = ""; SetNeedsRefresh(this, true); }

    internal static string Concat(string first, string second) { return first + second; }

    internal static GUIContent CreateContent(string value) { return new GUIContent(value); }

    internal static string GetText(GUIContent content) { return content.text; }

    internal static void SetText(GUIContent content, string value) { content.text = value; }

    internal static bool IsEnabledOf(EditorControl control) { return control.Enabled; }

    internal static void SetEnabledOf(EditorControl control, bool value) { control.Enabled = value; }

    internal static bool GetIsChanged(EditorControl control) { return control.IsChanged; }

    internal static string DrawTextFieldInternal(GUIContent content, string value) { return DragFieldTools.TextField(content, value); }

    internal static bool IsDifferent(string first, string second) { return first != second; }

    internal static void SetNeedsRefresh(EditorControl control, bool value) { control.NeedsRefresh = value; } }

internal class LabeledToggleControl : EditorControl {
    public bool isChecked;
    public GUIContent label;

    public LabeledToggleControl() { label = null; }

    public LabeledToggleControl(string inLabel) { if (inLabel != null) { label = CreateContent(Concat(inLabel, ":")); }
        IsChanged = true; }

    public LabeledToggleControl(GUIContent inLabel) { label = inLabel; if (inLabel != null) { GUIContent content = label; SetText(content, Concat(GetText(content), ":")); }
        IsChanged = true; }

    /// <summary>
    /// Uses the control's own isChecked as the ref value, so the caller reads the result from
    /// isChecked.
    /// </summary>
    public bool DrawToggle(float width = 0f, GUIStyle style = null) { return DrawToggleOf(this, ref isChecked, width, style); }

    /// <summary>
    /// Follows the same load, parent check and refresh steps as DrawTextField, with a boolean
    /// value.
    /// </summary>
    public bool DrawToggle(ref bool value, float width = 0f, GUIStyle style = null) { bool previous = default(bool);
        ResetRefreshState(); if (IsEnabledOf(this)) { isChecked = value; SetEnabledOf(this, false); } if (parent != null && !GetIsChanged(parent)) { return false; }

        previous = isChecked;

        // Chooses the draw call: a label with width > 0 uses a width option plus the style; a
        // label with only a style uses an empty option array; a bare label uses the defaults.
        // Without a label, a width > 0 adds the width option, otherwise only the style is passed,
        // which may be null.
        if (label != null) { if (width > 0f) { isChecked = DrawLabeledToggle(label, isChecked, style, new GUILayoutOption[] { WidthOption(width) }); } else if (style != null) { isChecked = DrawLabeledToggle(label, isChecked, style, new GUILayoutOption[0]); } else { isChecked = DrawLabeledToggleDefault(label, isChecked); } }
        else { if (width > 0f) { isChecked = DrawToggleWithOptions(isChecked, style, new GUILayoutOption[] { WidthOption(width) }); } else { isChecked = DrawToggleWithStyle(isChecked, style); } }

        // An unchanged state returns false with no refresh. A flip, e.g. false to true, writes
        // true to value and marks the control for refresh.
        if (previous == isChecked) { return false; } SetNeedsRefresh(this, true); value = isChecked; return true; }

    /// <summary>
    /// Like the text control, the next DrawToggle call reloads isChecked from the caller's value
    /// because Clear re-enables the control.
    /// </summary>
    public override void Clear() { isChecked = false; SetNeedsRefresh(this, true); }

    internal static string Concat(string first, string second) { return first + second; }

    internal static GUIContent CreateContent(string value) { return new GUIContent(value); }

    internal static string GetText(GUIContent content) { return content.text; }

    internal static void SetText(GUIContent content, string value) { content.text = value; }

    internal static bool DrawToggleOf(LabeledToggleControl control, ref bool value, float width, GUIStyle style) { return control.DrawToggle(ref value, width, style); }

    internal static bool IsEnabledOf(EditorControl control) { return control.Enabled; }

    internal static void SetEnabledOf(EditorControl control, bool value) { control.Enabled = value; }

    internal static bool GetIsChanged(EditorControl control) { return control.IsChanged; }

    internal static GUILayoutOption WidthOption(float width) { return GUILayout.Width(width); }

    internal static bool DrawLabeledToggle(GUIContent content, bool value, GUIStyle style, GUILayoutOption[] options) { return DragFieldTools.Toggle(content, value, style, options); }

    internal static bool DrawLabeledToggleDefault(GUIContent content, bool value) { return DragFieldTools.Toggle(content, value); }

    internal static bool DrawToggleWithOptions(bool value, GUIStyle style, GUILayoutOption[] options) { return DragFieldTools.Toggle(value, style, options); }

    internal static bool DrawToggleWithStyle(bool value, GUIStyle style) { return DragFieldTools.Toggle(value, style); }

    internal static void SetNeedsRefresh(EditorControl control, bool value) { control.NeedsRefresh = value; }
}
