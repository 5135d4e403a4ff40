/*
 * Implements a tree of editor GUI fields that keep a cached value, take the caller's value when
 * marked changed and report user edits back. Setting Changed to true runs OnChanged, which clears
 * or refreshes children and raises Refreshed. An edit sets IsDirty, which marks the element
 * changed and silently refreshes its deferred children. Each OnGUI call first resets the dirty
 * flag, then reloads the cache if changed. Elements join a parent through the Parent setter, and a
 * field draws nothing while its parent has no label.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

internal abstract class GuiElement {
	private bool _hasLabel;

	private bool _isDirty;

	private bool _clearChildrenOnRefresh;

	protected GuiElement parent;

	public abstract void Clear ();

	public bool HasLabel { get { return _hasLabel; } protected set { _hasLabel = value; } }

	/// <summary>
	/// Only a true assignment runs OnChanged; false just clears the flag.
	/// </summary>
	public bool Changed { get { return _changed; } set { _changed = value; if (_changed) OnChanged(); } }

	/// <summary>
	/// Writes the same flag as Changed but refreshes children instead of running OnChanged.
	/// </summary>
	public bool Dirty { set { _changed = value; if (_changed) RefreshChildren(); } }

	/// <summary>
	/// True marks the element changed, so its next OnGUI reloads from the caller's value, and
	/// refreshes deferred children before the flag is stored.
	/// </summary>
	public bool IsDirty { get { return _isDirty; } set { if (value) { Changed = true; RefreshDeferredChildren(); } _isDirty = value; } }

	/// <summary>
	/// Assigning a non-null parent appends this element to that parent's children list.
	/// </summary>
	public GuiElement Parent { get { return parent; } set { parent = value; if (parent != null) parent.AddChild(this); } }

	public GuiElement Root { get { if (parent != null) return parent.Root; return this; } }

	public event Action Refreshed;

	/// <summary>
	/// Starts true so the first OnGUI call copies the caller's value into the cache.
	/// </summary>
	private bool _changed = true;

	protected List<GuiElement> children = new List<GuiElement>();

	protected List<GuiElement> deferredChildren = new List<GuiElement>();

	protected GuiElement() { }

	protected GuiElement(bool clearChildrenOnRefresh) {
		_clearChildrenOnRefresh = clearChildrenOnRefresh;
	}

	/// <summary>
	/// Climbs to the topmost ancestor and refreshes the whole tree from there.
	/// </summary>
	private void RefreshFromRoot() {
		if (parent != null) {
			parent.RefreshFromRoot();
		} else {
			Refresh(false);
		}
	}

	/// <summary>
	/// Marks this element changed, then recursively refreshes every descendant, which always raise
	/// Refreshed.
	/// </summary>
	private void Refresh(bool silent = false) {
		MarkChanged(silent);
		RefreshChildren();
	}

	private void MarkChanged(bool silent = false) {
		_changed = true;
		if (silent) return;
		if (Refreshed != null) Refreshed();
	}

	protected void RefreshChildren() {
		if (children.Count > 0) {
			for (var i = 0; i < children.Count; i++) {
				children[i].Refresh(false);
			}
		}
	}

	/// <summary>
	/// Deferred children are refreshed silently, so their own Refreshed events do not fire, though
	/// their descendants still raise theirs.
	/// </summary>
	private void RefreshDeferredChildren() {
		if (deferredChildren.Count > 0) {
			for (var i = 0; i < deferredChildren.Count; i++) {
				deferredChildren[i].Refresh(true);
			}
		}
	}

	private void OnChanged() {
		if (_clearChildrenOnRefresh) {
			ClearChildren();
		} else {
			RefreshChildren();
		}
		if (Refreshed != null) Refreshed();
	}

	/// <summary>
	/// Depth first: each child's Clear runs before its own children are cleared.
	/// </summary>
	public void ClearChildren() {
		if (children.Count > 0) {
			for (int i = 0; i < children.Count; i++) {
				children[i].Clear();
				children[i].ClearChildren();
			}
		}
	}

	public void AddChild(GuiElement child) {
		children.Add(child);
	}

	public void AddDeferredChild(GuiElement child) {
		deferredChildren.Add(child);
	}

	protected void ConsumeDirty() {
		ResetDirty();
	}

	private void ResetDirty() {
		if (_isDirty) {
			_isDirty = false;
		}
	}
}

internal class TextField : GuiElement {
	public  string _value;
	public GUIContent _label;

	public TextField(string inLabel) {
		// A null label leaves _label null, yet HasLabel is still set.
		if (inLabel != null) _label = new GUIContent(inLabel + ":");
		HasLabel = true;
	}

	public TextField(GUIContent inLabel) {
		_label = inLabel;
		// The colon is appended to the caller's GUIContent object itself.
		if(inLabel != null) inLabel.text += ":";
		HasLabel = true;
	}

	public bool OnGUI(ref string value) {
		ConsumeDirty();

		// After a change the caller's value replaces the cached one before drawing.
		if (Changed) {
			_value = value;
			Changed = false;
		}

		if (parent != null && !parent.HasLabel) return false;

		var previousValue = _value;
		_value = Rewired.Editor.EditorUtils.GUITools.EditorFields.TextField(_label, _value);

		// Only a differing string counts as an edit: the caller's value is updated and the element
		// marked dirty.
		if(previousValue != _value) {
			IsDirty = true;
			value = _value;
			return true;
		}

		return false;
	}

	public override void Clear() {
		_value = "";
		IsDirty = true;
	}
}


internal class FloatField : GuiElement
{
	public float _value;
	public GUIContent _label;
	private bool _clamped;
	private float _min;
	private float _max;

	public FloatField(string inLabel) {
		if (inLabel != null)
		{
			_label = new GUIContent(inLabel + ":");
		}
		HasLabel = true;
	}

	public FloatField(GUIContent inLabel)
	{
		_label = inLabel;
		if (inLabel != null) inLabel.text += ":";
		HasLabel = true;
	}

	public FloatField(String inLabel, float inMin, float inMax)
	{
		if (inLabel != null)
		{
			_label = new GUIContent(inLabel + ":");
		}
		_clamped = true;

		_min = inMin;
		_max = inMax;

		HasLabel = true;
	}


	public FloatField(GUIContent inLabel, float inMin, float inMax)
	{
		_label = inLabel;
		if (inLabel != null) inLabel.text += ":";
		_clamped = true;
		
		_min = inMin;
		_max = inMax;
		HasLabel = true;
	}

	/// <summary>
	/// Wraps the ref overload for callers passing by value; result receives the possibly edited
	/// value.
	/// </summary>
	public bool OnGUI(float value, out float result, bool disabled = false, float customWidth = 0) {
		ConsumeDirty();
		var ret = OnGUI(ref value, disabled, customWidth);
		result = value;
		return ret;
	}


	public bool OnGUI(ref float value, bool disabled = false, float customWidth = 0) {
		ConsumeDirty();

		if (Changed) {
			_value = value;
			Changed = false;
		}

		if (parent != null && !parent.HasLabel) return false;

		// A disabled field still draws and updates the cache but returns false and leaves value
		// untouched; GUI.enabled is restored afterwards.
		if (disabled) {
			bool savedEnabled = GUI.enabled;
			GUI.enabled = false;
			_value = DrawField(customWidth);
			GUI.enabled = savedEnabled;
			return false;
		}

		var savedValue = _value;
		_value = DrawField(customWidth);

		// Clamping is skipped during Layout events. With min 0 and max 1, typing 1.5 stores 1,
		// which counts as an edit if the previous value was not 1.
		if (_clamped && Event.current.type != EventType.Layout) {
			if (_value < _min) _value = _min;
			if (_value > _max) _value = _max;
		}

		if (savedValue != _value) {
			IsDirty = true;
			value = _value;
			return true;
		}

		return false;
	}

	/// <summary>
	/// Chooses one of four overloads by whether a label exists and whether customWidth is positive;
	/// zero or negative uses default layout.
	/// </summary>
	private float DrawField(float customWidth) {
		if (_label != null) {
			if (customWidth > 0) {
				return Rewired.Editor.EditorUtils.GUITools.EditorFields.FloatField(_label, _value, new GUILayoutOption[] { GUILayout.Width(customWidth) });
			}
			return Rewired.Editor.EditorUtils.GUITools.EditorFields.FloatField(_label, _value);
		}
		if (customWidth > 0) {
			return Rewired.Editor.EditorUtils.GUITools.EditorFields.FloatField(_value, new GUILayoutOption[] { GUILayout.Width(customWidth) });
		}
		return Rewired.Editor.EditorUtils.GUITools.EditorFields.FloatField(_value);
	}

	public override void Clear() {
		_value = 0;
		IsDirty = true;
	}
}
