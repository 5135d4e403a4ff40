/*
 * Wraps an object picker, limited to ObjectType, as an editor control and passes the scene-object
 * flag to DragFieldTools. Draw loads the caller's reference while Enabled is set and reports a new
 * pick by writing it back.
 */
using System;
using UnityEngine;
using DragFieldTools = Rewired.Editor.EditorUtils.GUITools.DragFieldTools;

internal class ObjectField2 : EditorControl {
    public UnityEngine.Object ObjectValue;
    public Type ObjectType;
    public GUIContent Label;
    private bool _allowSceneObjects;

    public ObjectField2(string inLabel, Type inType, bool allowSceneObjects) {
        if (inLabel != null) this.Label = new GUIContent(inLabel + ":");
        this.ObjectType = inType;
        IsChanged = true;
        _allowSceneObjects = allowSceneObjects;
    }

    public ObjectField2(GUIContent inLabel, Type inType, bool allowSceneObjects) {
        if (inLabel != null) {
            this.Label = inLabel;
            // The colon is appended to the caller's own GUIContent instance, so sharing that
            // instance between controls stacks colons.
            this.Label.text = this.Label.text + ":";
        }
        this.ObjectType = inType;
        IsChanged = true;
        _allowSceneObjects = allowSceneObjects;
    }

    public bool Draw(ref UnityEngine.Object a) {
        UnityEngine.Object inValue;

        ResetRefreshState();

        if(Enabled) {
            ObjectValue = a;
            Enabled = false;
        }
        if(parent != null && !parent.IsChanged) return false;

        inValue = ObjectValue;

        ObjectValue = DragFieldTools.ObjectField(Label, ObjectValue, ObjectType, _allowSceneObjects);

        if(inValue == ObjectValue) return false;

        NeedsRefresh = true;
        a = ObjectValue;
        return true;
    }

    public override void Clear() {
        // Clear empties the stored reference but leaves the caller's variable unchanged until the
        // next pick.
        this.ObjectValue = null;
        NeedsRefresh = true;
    }
}
