/*
 * Opens a vertical or horizontal editor layout group when constructed and closes the matching
 * group on Dispose, so wrapping drawing code in a using block keeps each Begin call paired with
 * its End.
 */
using System;
using UnityEngine;
using UnityEditor;

internal class GuiLayoutScope : IDisposable {

    private readonly bool isVertical;
    private bool disposed;

    public GuiLayoutScope(bool vertical)
        : this(vertical, null) {
    }
    public GuiLayoutScope(bool vertical, GUIStyle style) {
        isVertical = vertical;
        if(vertical) {
            if(style != null) EditorGUILayout.BeginVertical(style);
            else EditorGUILayout.BeginVertical();
        } else {
            if(style != null) EditorGUILayout.BeginHorizontal(style);
            else EditorGUILayout.BeginHorizontal();
        }
    }

    public virtual void Dispose() {
        Dispose2(true);
        GC.SuppressFinalize(this);
    }

    ~GuiLayoutScope() {
        Dispose2(false);
    }

    /// <summary>
    /// The disposed flag makes the End call run at most once; the finalizer passes false, so layout
    /// calls are made only from an explicit Dispose.
    /// </summary>
    protected virtual void Dispose2(bool disposing) {
        if(!disposed) {
            disposed = true;
            if(disposing) {
                if(isVertical) EditorGUILayout.EndVertical();
                else EditorGUILayout.EndHorizontal();
            }
        }
    }
}
