using UnityEngine;

// Handles the extended functionality of UnityGUI-derived code.
internal static class ScrollViewUtility
{
    /// <summary>
    /// Draws the scrollbars that are needed and shrinks the visible rect by their size.
    /// </summary>
    /// <returns>True if any scrollbar is shown.</returns>
    private static bool AdjustBoundaryForScrollBars(ref Rect position, ref Vector2 scrollPosition, ref Rect viewRect, bool showH, bool showV, GUIStyle hScrollBar, GUIStyle vScrollBar)
    {
        float horizontalScrollBarHeight = 0.0f;
        float verticalScrollBarWidth = 0.0f;

        // A bar shows when forced or when the content is larger than the visible rect on that
        // axis; each check uses the rect before either bar is subtracted.
        bool needShowHorizontalScrollbar = showH || viewRect.width > position.width;
        bool needShowVerticalScrollbar = showV || viewRect.height > position.height;

        if (needShowHorizontalScrollbar)
        {
            // Bar thickness comes from the style's normal background texture, so that texture must
            // be set on the skin or the given style.
            horizontalScrollBarHeight = hScrollBar == null ? GUI.skin.horizontalScrollbar.normal.background.height : hScrollBar.normal.background.height;
        }

        if (needShowVerticalScrollbar)
        {
            verticalScrollBarWidth = vScrollBar == null ? GUI.skin.verticalScrollbar.normal.background.width : vScrollBar.normal.background.width;
        }

        if (needShowHorizontalScrollbar)
        {
            // The horizontal bar stops short of the vertical bar's width so the two do not overlap
            // in the corner.
            Rect horizontalScrollBarRect = new Rect(position.x, position.y + position.height - horizontalScrollBarHeight, position.width - verticalScrollBarWidth, horizontalScrollBarHeight);
            if (hScrollBar == null)
            {
                // Page size is the visible width beside the vertical bar and the range is 0 to the
                // content width.
                scrollPosition.x = GUI.HorizontalScrollbar(horizontalScrollBarRect, scrollPosition.x, horizontalScrollBarRect.width, 0.0f, viewRect.width);
            }
            else
            {
                scrollPosition.x = GUI.HorizontalScrollbar(horizontalScrollBarRect, scrollPosition.x, horizontalScrollBarRect.width, 0.0f, viewRect.width, hScrollBar);
            }
        }

        if (needShowVerticalScrollbar)
        {
            Rect verticalScrollBarRect = new Rect(position.x + position.width - verticalScrollBarWidth, position.y, verticalScrollBarWidth, position.height - horizontalScrollBarHeight);
            if (vScrollBar == null)
            {
                scrollPosition.y = GUI.VerticalScrollbar(verticalScrollBarRect, scrollPosition.y, verticalScrollBarRect.height, 0.0f, viewRect.height);
            }
            else
            {
                scrollPosition.y = GUI.VerticalScrollbar(verticalScrollBarRect, scrollPosition.y, verticalScrollBarRect.height, 0.0f, viewRect.height, vScrollBar);
            }
        }

        // The rect shrinks only after both bars are drawn, so the bars are placed against the full
        // rect's edges.
        if (needShowHorizontalScrollbar)
        {
            position.height -= horizontalScrollBarHeight;
        }

        if (needShowVerticalScrollbar)
        {
            position.width -= verticalScrollBarWidth;
        }

        return needShowHorizontalScrollbar || needShowVerticalScrollbar;
    }

    /// <summary>
    /// Applies mouse wheel scrolling while the mouse is inside the rect.
    /// When wheel scrolling is off, the wheel delta inside the rect is cleared instead.
    /// </summary>
    /// <param name="handleScrollWheel">Scroll with the mouse wheel?</param>
    /// <param name="position">Visible rect of the scroll view.</param>
    /// <param name="scrollPosition">Scroll position to adjust.</param>
    public static void HandleScrollEvents(bool handleScrollWheel, ref Rect position, ref Vector2 scrollPosition)
    {
        Event e = CurrentEvent();

        if (handleScrollWheel)
        {
            if (GetEventType(e) == EventType.ScrollWheel && position.Contains(GetMousePosition(e)))
            {
                // Each wheel step moves two scroll lines; a delta.y of 3 with a line height of 10
                // scrolls 60 pixels. No clamping happens here.
                scrollPosition.y += GUI.skin.scrollView.lineHeight * 2f * e.delta.y;
            }
            return;
        }

        if (e.type == EventType.ScrollWheel)
        {
            if (!position.Contains(e.mousePosition))
            {
                return;
            }

            // With wheel scrolling off, the delta is zeroed inside the rect so later controls see
            // no wheel movement there; outside the rect it is left untouched.
            e.delta = Vector2.zero;
        }
    }

    public static Vector2 DrawScrollView(Rect position, Vector2 scrollPosition, Rect viewRect, bool handleScrollWheel = true)
    {
        // These overloads reach the full overload through ForwardScrollView, which calls straight
        // back into it.
        return ForwardScrollView(position, scrollPosition, viewRect, false, false, null, null, handleScrollWheel);
    }
    public static Vector2 DrawScrollView(Rect position, Vector2 scrollPosition, Rect viewRect, bool showHorizontal, bool showVertical, bool handleScrollWheel = true)
    {
        return ForwardScrollView(position, scrollPosition, viewRect, showHorizontal, showVertical, null, null, handleScrollWheel);
    }
    public static Vector2 DrawScrollView(Rect position, Vector2 scrollPosition, Rect viewRect, GUIStyle horizontalScrollbar, GUIStyle verticalScrollbar, bool handleScrollWheel = true)
    {
        return ForwardScrollView(position, scrollPosition, viewRect, false, false, horizontalScrollbar, verticalScrollbar, handleScrollWheel);
    }

    /// <summary>
    /// A scroll view that draws its own scrollbars and opens two clipping groups.
    /// Close it with EndScrollView.
    /// </summary>
    /// <param name="position">Visible rect of the scroll view.</param>
    /// <param name="scrollPosition">Current scroll position.</param>
    /// <param name="viewRect">Rect of the whole content.</param>
    /// <param name="showHorizontal">Always show the horizontal scrollbar?</param>
    /// <param name="showVertical">Always show the vertical scrollbar?</param>
    /// <param name="horizontalScrollbar">Style of the horizontal scrollbar, or null for the skin's.</param>
    /// <param name="verticalScrollbar">Style of the vertical scrollbar, or null for the skin's.</param>
    /// <param name="handleScrollWheel">Scroll with the mouse wheel?</param>
    /// <returns>The possibly adjusted scroll position.</returns>
    public static Vector2 DrawScrollView(Rect position, Vector2 scrollPosition, Rect viewRect, bool showHorizontal, bool showVertical, GUIStyle horizontalScrollbar, GUIStyle verticalScrollbar, bool handleScrollWheel = true)
    {
        // handle scroll events to adjust the scroll position
        HandleScrollInput(handleScrollWheel, ref position, ref scrollPosition);

        bool hasScrollbars = AdjustBoundaryForScrollBars(ref position, ref scrollPosition, ref viewRect, showHorizontal, showVertical, horizontalScrollbar, verticalScrollbar);

        // create a group that begins a clipping region
        BeginGroupArea(position);

        if (hasScrollbars)
        {
            // The content is only offset when some bar is shown; with no bars the scroll position
            // has no effect on layout.
            scrollPosition.y = Mathf.Clamp(scrollPosition.y, 0f, Mathf.Max(0f, viewRect.height - position.height));
            viewRect.x -= scrollPosition.x;
            viewRect.y -= scrollPosition.y;
        }

        // This second group is the content area; EndScrollView must close both groups, the inner
        // one first.
        GUI.BeginGroup(viewRect);

        // return possibly adjusted scroll position
        return scrollPosition;
    }

    // A call to pop a scroll view off
    public static void EndScrollView()
    {
        // Two ends match the two groups that DrawScrollView opens.
        EndGroupArea();
        EndGroupArea();
    }

    internal static Vector2 ForwardScrollView(Rect position, Vector2 scrollPosition, Rect viewRect, bool showHorizontal, bool showVertical, GUIStyle horizontalScrollbar, GUIStyle verticalScrollbar, bool handleScrollWheel)
    {
        return DrawScrollView(position, scrollPosition, viewRect, showHorizontal, showVertical, horizontalScrollbar, verticalScrollbar, handleScrollWheel);
    }

    internal static void HandleScrollInput(bool handleScrollWheel, ref Rect position, ref Vector2 scrollPosition)
    {
        HandleScrollEvents(handleScrollWheel, ref position, ref scrollPosition);
    }

    /// <summary>
    /// Need to be able to clip areas from here.
    /// </summary>
    internal static void BeginGroupArea(Rect position)
    {
        GUI.BeginGroup(position);
    }

    /// <summary>
    /// Need to be able to finish areas from here.
    /// </summary>
    internal static void EndGroupArea()
    {
        GUI.EndGroup();
    }

    internal static Event CurrentEvent()
    {
        return Event.current;
    }

    internal static EventType GetEventType(Event e)
    {
        return e.type;
    }

    internal static Vector2 GetMousePosition(Event e)
    {
        return e.mousePosition;
    }
}
