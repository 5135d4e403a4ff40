/*
 * Keeps the selected, hover, focus and anchor indices, a press count and a drag state for a
 * SelectionList<int>, and raises a modified flag whenever any of these is set through its
 * properties. Refresh sets Enabled on the list to true and then clears every index to -1, the
 * press count to 0 and the state to Idle. That reset also lowers the modified flag, so IsModified
 * afterward reports only changes made after the refresh.
 */
using UnityEngine;

/// <summary>
/// Tracks the selection, hover, focus and press state of a selection list.
/// </summary>
internal class SelectionTracker
{
    public SelectionList<int> ValueContainer;

    /// <summary>
    /// Set by every property setter, even when the new value equals the old one; only
    /// ResetSelection clears it.
    /// </summary>
    private bool _isModified;
    private DragState _state;
    private int _selectedIndex;
    private int _hoverIndex;
    private int _focusIndex;
    private int _anchorIndex;
    private int _pressCount;

    public bool IsModified
    {
        get { return _isModified; }
    }

    public DragState State
    {
        get { return _state; }
        set
        {
            _isModified = true;
            _state = value;
        }
    }

    public int SelectedIndex
    {
        get { return _selectedIndex; }
        set
        {
            _isModified = true;
            _selectedIndex = value;
        }
    }

    public int HoverIndex
    {
        get { return _hoverIndex; }
        set
        {
            _isModified = true;
            _hoverIndex = value;
        }
    }

    public int FocusIndex
    {
        get { return _focusIndex; }
        set
        {
            _isModified = true;
            _focusIndex = value;
        }
    }

    public int AnchorIndex
    {
        get { return _anchorIndex; }
        set
        {
            _isModified = true;
            _anchorIndex = value;
        }
    }

    public int PressCount
    {
        get { return _pressCount; }
        set
        {
            _isModified = true;
            _pressCount = value;
        }
    }

    /// <summary>
    /// The index fields keep their default of 0 until Refresh or ResetSelection sets them to -1.
    /// </summary>
    public SelectionTracker(SelectionList<int> inContainer)
    {
        ValueContainer = inContainer;
    }

    /// <summary>
    /// Enables the container and clears the tracked state.
    /// </summary>
    public void Refresh()
    {
        SetModified(ValueContainer, true);
        ResetTracker(this);
    }

    /// <summary>
    /// Clears the tracked state without marking it as modified.
    /// </summary>
    public void ResetSelection()
    {
        _isModified = false;
        _state = DragState.Idle;
        _selectedIndex = -1;
        _hoverIndex = -1;
        _focusIndex = -1;
        _anchorIndex = -1;
        _pressCount = 0;
    }

    internal static void SetModified(EditorControl control, bool value)
    {
        control.Enabled = value;
    }

    internal static void ResetTracker(SelectionTracker tracker)
    {
        tracker.ResetSelection();
    }

    public enum DragState : int
    {
        Idle = 0,
        Pressed = 1,
        Held = 2,
        Released = 3,
        Hovered = 4,
        Dragged = 5,
        Cancelled = 6,
    }
}
