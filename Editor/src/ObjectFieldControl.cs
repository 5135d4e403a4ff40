/*
 * Keeps an editor object-picker's selection in step with a variable owned by the caller.
 * TryAssignObject adopts the caller's value when the Changed flag is set, draws the field, and
 * writes any new pick back through its ref argument. Clear empties the selection and marks the
 * control dirty.
 */
using System;
using UnityEditor;
using UnityEngine;

internal class ObjectFieldControl : GuiElement {
    public UnityEngine.Object ObjectReference;
    public System.Type ObjectType;
    public GUIContent Label;
    bool allowSceneObjects;

    public ObjectFieldControl(string inLabel, System.Type inType, bool allowSceneObjects)
        : base() {
        if (inLabel != null) {
            Label = new GUIContent(inLabel + ":");
        }
        this.ObjectType = inType;
        this.HasLabel = true;
        this.allowSceneObjects = allowSceneObjects;
    }

    public ObjectFieldControl(GUIContent inLabel, System.Type inType, bool allowSceneObjects)
        : base() {
        Label = inLabel;
        if (inLabel != null) {
            // This edits the caller's own GUIContent, so reusing that instance adds another colon.
            inLabel.text = inLabel.text + ":";
        }
        this.ObjectType = inType;
        this.HasLabel = true;
        this.allowSceneObjects = allowSceneObjects;
    }

    public bool TryAssignObject(ref UnityEngine.Object a) {

        ConsumeDirty();

        if (Changed) {
            ObjectReference = a;
            Changed = false;
        }

        // Nothing is drawn when the parent has no label, and the caller's variable stays
        // unchanged.
        if (parent != null && !parent.HasLabel) return false;

        UnityEngine.Object previous = ObjectReference;
        ObjectReference = Rewired.Editor.EditorUtils.GUITools.GUITools_RL.ObjectField(Label, ObjectReference, ObjectType, allowSceneObjects);
        // If the pick is unchanged, the method returns false and leaves the ref argument
        // untouched.
        if (previous == ObjectReference) return false;

        IsDirty = true;
        a = ObjectReference;
        return true;
    }

    public override void Clear() {
        ObjectReference = null;
        IsDirty = true;
    }
}
