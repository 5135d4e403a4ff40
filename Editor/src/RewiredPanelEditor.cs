/*
 * Provides immediate-mode GUI helpers for an editor panel: a scroll view that draws its own
 * scrollbars and opens nested clip groups, a state holder that marks itself dirty on every change,
 * a texture preview that never draws a texture larger than its pixel size, and a cached style that
 * paints a texture as a background. ScrollView leaves two GUI groups open, so each call must be
 * paired with EndScrollGroup. StyleHelper keeps one GUIStyle that all callers share.
 */
using UnityEngine;
using System;
using System.Reflection;
using Rewired;

/// <summary>
/// Callers draw content in view-rect coordinates between ScrollView and EndScrollGroup. The
/// returned scroll position must be stored and passed back on the next frame, since nothing is kept
/// here.
/// </summary>
internal static class ScrollHelper
{

    /// <summary>
    /// Passes no custom scrollbar styles, so bar thickness comes from GUI.skin, and bars appear
    /// only when the view rect is larger than the outer rect.
    /// </summary>
    public static Vector2 ScrollView(Rect outer, Vector2 scrollPosition, Rect viewRect, bool handleScrollWheel = true)
    {
        return ScrollViewInternal(outer, scrollPosition, viewRect, false, false, null, null, handleScrollWheel);
    }

    public static Vector2 ScrollView(Rect outer, Vector2 scrollPosition, Rect viewRect, bool alwaysShowHorizontal, bool alwaysShowVertical, bool handleScrollWheel = true)
    {
        return ScrollView(outer, scrollPosition, viewRect, alwaysShowHorizontal, alwaysShowVertical, null, null, handleScrollWheel);
    }

    public static Vector2 ScrollView(Rect outer, Vector2 scrollPosition, Rect viewRect, GUIStyle horizontalScrollbar, GUIStyle verticalScrollbar, bool handleScrollWheel = true)
    {
        return ScrollView(outer, scrollPosition, viewRect, false, false, horizontalScrollbar, verticalScrollbar, handleScrollWheel);
    }

    public static Vector2 ScrollView(Rect outer, Vector2 scrollPosition, Rect viewRect, bool alwaysShowHorizontal, bool alwaysShowVertical, GUIStyle horizontalScrollbar, GUIStyle verticalScrollbar, bool handleScrollWheel = true)
    {
        var rect = outer;
        // Wheel input is applied before the bars are drawn, so the bars show the new position on
        // this frame. It is tested against the full outer rect, before the bars shrink it.
        ProcessScrollWheel(handleScrollWheel, ref rect, ref scrollPosition);

        var needsScroll = DrawScrollbars(ref rect,
                                         ref scrollPosition,
                                         ref viewRect,
                                         alwaysShowHorizontal,
                                         alwaysShowVertical,
                                         horizontalScrollbar,
                                         verticalScrollbar);
        // The outer group clips to the outer rect minus the space taken by the scrollbars, and its
        // coordinates start at zero.
        BeginGroupArea(rect);
        if (needsScroll)
        {
            // Only y is clamped here. For example, a 500-high view in a 200-high area allows y
            // from 0 to 300, so a wheel push to 340 becomes 300.
            scrollPosition.y = Mathf.Clamp(scrollPosition.y, 0f, Mathf.Max(0f, viewRect.height - rect.height));
            // Moving the inner group's origin back by the scroll offset shifts the content up and
            // left, and the outer group hides whatever falls outside it.
            viewRect.x -= scrollPosition.x;
            viewRect.y -= scrollPosition.y;
        }
        // This group stays open for the caller's drawing and is closed by the first EndGroupArea
        // call in EndScrollGroup.
        GUI.BeginGroup(viewRect);
        return scrollPosition;
    }

    /// <summary>
    /// Decides for each axis whether a bar is needed and draws it. It then shrinks outer by each
    /// bar's thickness so the caller's group excludes the bars, and returns true if either bar is
    /// shown.
    /// </summary>
    static bool DrawScrollbars(ref Rect outer,
                               ref Vector2 scrollPosition,
                               ref Rect viewRect,
                               bool alwaysShowHorizontal,
                               bool alwaysShowVertical,
                               GUIStyle horizontalScrollbar,
                               GUIStyle verticalScrollbar)
    {
        bool needsHorizontal = alwaysShowHorizontal || viewRect.width > outer.width;
        bool needsVertical = alwaysShowVertical || viewRect.height > outer.height;

        float horizontalScrollbarHeight = 0f;
        float verticalScrollbarWidth = 0f;

        if (needsHorizontal)
        {
            // Thickness is read from the pixel size of the normal background texture, taken from
            // the custom style if one is given and otherwise from the skin's.
            horizontalScrollbarHeight = horizontalScrollbar != null ? horizontalScrollbar.normal.background.height : GUI.skin.horizontalScrollbar.normal.background.height;
        }
        if (needsVertical)
        {
            verticalScrollbarWidth = verticalScrollbar != null ? verticalScrollbar.normal.background.width : GUI.skin.verticalScrollbar.normal.background.width;
        }

        if (needsHorizontal)
        {
            var horizontalRect = new Rect(outer.x,
                                          outer.y + outer.height - horizontalScrollbarHeight,
                                          outer.width - verticalScrollbarWidth,
                                          horizontalScrollbarHeight);
            // The visible size passed as the thumb size is the bar's own length, the width left
            // beside the vertical bar.
            scrollPosition.x = (horizontalScrollbar != null) ? GUI.HorizontalScrollbar(horizontalRect, scrollPosition.x, horizontalRect.width, 0, viewRect.width, horizontalScrollbar) : GUI.HorizontalScrollbar(horizontalRect, scrollPosition.x, horizontalRect.width, 0, viewRect.width);
        }

        if (needsVertical)
        {
            // The vertical bar sits at the right edge and stops above the horizontal bar, and the
            // horizontal bar stops short of the vertical one, so the bottom-right corner is left
            // empty.
            var rect = new Rect(outer.x + outer.width - verticalScrollbarWidth,
                                outer.y,
                                verticalScrollbarWidth,
                                outer.height - horizontalScrollbarHeight);
            // The thumb size is the bar's own height, and the range runs from 0 to the full view
            // height.
            scrollPosition.y = (verticalScrollbar != null) ? GUI.VerticalScrollbar(rect, scrollPosition.y, rect.height, 0, viewRect.height, verticalScrollbar) : GUI.VerticalScrollbar(rect, scrollPosition.y, rect.height, 0, viewRect.height);
        }

        // Shrinking happens only after both bars are placed, so each bar's position is computed
        // from the unshrunk outer rect.
        if (needsHorizontal)
        {
            outer.height -= horizontalScrollbarHeight;
        }
        if (needsVertical)
        {
            outer.width -= verticalScrollbarWidth;
        }

        return needsHorizontal || needsVertical;
    }

    /// <summary>
    /// Closes the inner content group, then the outer clip group opened by ScrollView. Calling it
    /// without a matching ScrollView unbalances Unity's group stack.
    /// </summary>
    public static void EndScrollGroup()
    {
        EndGroupArea();
        EndGroupArea();
    }

    /// <summary>
    /// With handling on, a wheel event over the area adds two skin line heights per delta unit to
    /// y; for example, lineHeight 16 and delta.y 3 add 96. With handling off, the delta of such
    /// events is zeroed, so later handlers of the same event see no wheel motion.
    /// </summary>
    public static void HandleScrollWheel(bool handleScrollWheel, ref Rect outer, ref Vector2 scrollPosition)
    {
        var e = GetCurrentEvent();

        if (handleScrollWheel)
        {
            if (GetEventType(e) == EventType.ScrollWheel && outer.Contains(GetMousePosition(e)))
            {
                scrollPosition.y += GUI.skin.scrollView.lineHeight * 2f * e.delta.y;
            }
        }
        else
        {
            if (e.type == EventType.ScrollWheel && outer.Contains(e.mousePosition))
            {
                e.delta = new Vector2();
            }
        }
    }

    internal static Vector2 ScrollViewInternal(Rect outer, Vector2 scrollPosition, Rect viewRect, bool alwaysShowHorizontal, bool alwaysShowVertical, GUIStyle horizontalScrollbar, GUIStyle verticalScrollbar, bool handleScrollWheel)
    {
        return ScrollView(outer, scrollPosition, viewRect, alwaysShowHorizontal, alwaysShowVertical, horizontalScrollbar, verticalScrollbar, handleScrollWheel);
    }
    internal static void ProcessScrollWheel(bool handleScrollWheel, ref Rect outer, ref Vector2 scrollPosition)
    {
        HandleScrollWheel(handleScrollWheel, ref outer, ref scrollPosition);
    }
    internal static void BeginGroupArea(Rect rect)
    {
        GUI.BeginGroup(rect);
    }
    internal static void EndGroupArea()
    {
        GUI.EndGroup();
    }
    internal static Event GetCurrentEvent()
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
/// <summary>
/// Holds the stage, index range, selection, hover and page for a container element. Every setter
/// marks the state dirty, and Reset restores the defaults without marking it.
/// </summary>
internal class LayoutState
{

    public enum ItemState
    {

        Initial,

        Stage1,

        Stage2,

        Stage3,

        Stage4,

        Stage5,

        Stage6,
    }

    public GuiElement Container;

    /// <summary>
    /// Set by any property setter and cleared only by Reset, including the Reset inside Commit.
    /// </summary>
    bool isDirty;

    ItemState state;

    /// <summary>
    /// The constructor does not call Reset, so a new instance has indices of 0 rather than -1 until
    /// Reset runs.
    /// </summary>
    int minIndex;
    int maxIndex;

    int selectedIndex;
    int hoverIndex;

    int pageIndex;

    public bool IsDirty => isDirty;

    public ItemState State
    {
        get
        {
            return state;
        }
        set
        {
            // Dirty is flagged even when the new value equals the old one.
            isDirty = true;
            state = value;
        }
    }
    public int MinIndex
    {
        get
        {
            return minIndex;
        }
        set
        {
            isDirty = true;
            minIndex = value;
        }
    }
    public int MaxIndex
    {
        get
        {
            return maxIndex;
        }
        set
        {
            isDirty = true;
            maxIndex = value;
        }
    }

    public int SelectedIndex
    {
        get
        {
            return selectedIndex;
        }
        set
        {
            isDirty = true;
            selectedIndex = value;
        }
    }
    public int HoverIndex
    {
        get
        {
            return hoverIndex;
        }
        set
        {
            isDirty = true;
            hoverIndex = value;
        }
    }
    public int PageIndex
    {
        get
        {
            return pageIndex;
        }
        set
        {
            isDirty = true;
            pageIndex = value;
        }
    }
    internal static void SetActiveFlag(GuiElement element, bool value)
    {
        element.IsActive = value;
    }
    internal static void ResetState(LayoutState layoutState)
    {
        layoutState.Reset();
    }
    public LayoutState(GuiElement inContainer)
    {
        Container = inContainer;
    }

    /// <summary>
    /// Marks the container active, then resets everything to defaults, so the committed values are
    /// not kept here afterwards.
    /// </summary>
    public void Commit()
    {
        SetActiveFlag(Container, true);
        Reset();
    }

    /// <summary>
    /// Writes the fields directly instead of going through the setters, so isDirty stays false
    /// afterwards.
    /// </summary>
    public void Reset()
    {
        isDirty = false;

        minIndex = -1;
        maxIndex = -1;

        selectedIndex = -1;
        hoverIndex = -1;
        pageIndex = 0;

        state = ItemState.Initial;
    }
}
internal class TexturePreview : GuiElement
{

    public Texture2D Texture;

    public Rect Area;
    public TexturePreview()
    {
        ShowLabel = true;
    }

    /// <summary>
    /// Draws only when the parent, if there is one, reports ShowLabel and the texture is not null.
    /// BeginDraw runs first in every case, and Area and Texture keep their previous values when
    /// drawing is skipped.
    /// </summary>
    public void Draw(Texture2D texture, Rect area)
    {
        BeginDraw();

        if (parent != null)
        {
            if (!IsReady(parent))
            {
                return;
            }
        }
        if (texture == null)
        {
            return;
        }

        Area = area;
        Texture = texture;

        Init();
    }

    /// <summary>
    /// Caps the area at the texture's pixel size while keeping its top-left corner. For example, a
    /// 300×200 area with a 128×256 texture becomes 128×200, and ScaleToFit then draws the texture
    /// at 100×200 inside it.
    /// </summary>
    private void Init()
    {
        if (Area.width > Texture.width)
        {
            Area.width = Texture.width;
        }
        if (Area.height > Texture.height)
        {
            Area.height = Texture.height;
        }
        GUI.DrawTexture(Area, Texture, ScaleMode.ScaleToFit);
    }
    /// <summary>
    /// Drops the texture reference and sets IsChanged to true through SetVisibleFlag.
    /// </summary>
    public override void Clear()
    {
        Texture = null;
        SetVisibleFlag(this, true);
    }

    internal static bool IsReady(GuiElement element)
    {
        return element.ShowLabel;
    }

    /// <summary>
    /// Uses UnityEngine.Object equality, so a destroyed object compares equal to null.
    /// </summary>
    internal static bool AreSame(UnityEngine.Object first, UnityEngine.Object second)
    {
        return first == second;
    }

    internal static void SetVisibleFlag(GuiElement element, bool value)
    {
        element.IsChanged = value;
    }

}
internal static class StyleHelper
{

    public static Func<Rect> RectProvider;

    public static Action<string> MessageSink;

    static GUIStyle style;

    /// <summary>
    /// Paints only during Repaint events. The single cached style has its normal background
    /// replaced on each call, so the last texture passed stays set on it.
    /// </summary>
    public static void DrawStyledTexture(Rect rect, Texture2D texture)
    {
        var e = GetCurrentEvent();
        if (GetEventType(e) != EventType.Repaint)
        {
            return;
        }

        // Created on the first repaint and reused for every later call.
        if (style == null)
        {
            style = CreateStyle();
        }
        SetBackground(GetNormalState(style), texture);
        // Drawn with empty content and every state flag false, so only the normal background is
        // shown.
        DrawStyle(style, rect, GUIContent.none, false, false, false, false);
    }
    internal static GUIStyle CreateStyle()
    {
        return new GUIStyle();
    }
    /// <summary>
    /// Type.GetType returns null when the name cannot be resolved.
    /// </summary>
    internal static Type GetTypeByName(string typeName)
    {
        return Type.GetType(typeName);
    }
    internal static PropertyInfo GetPropertyInfo(System.Type type, string name, BindingFlags flags)
    {
        return type.GetProperty(name, flags);
    }
    internal static Type GetTypeFromHandle(RuntimeTypeHandle handle)
    {
        return Type.GetTypeFromHandle(handle);
    }
    /// <summary>
    /// GetGetMethod returns only a public getter, so a property without one gives null.
    /// </summary>
    internal static MethodInfo GetGetter(PropertyInfo property)
    {
        return property.GetGetMethod();
    }
    /// <summary>
    /// This overload of Delegate.CreateDelegate binds no target object, so it needs a static method
    /// whose signature matches the delegate type.
    /// </summary>
    internal static Delegate CreateDelegate(Type type, MethodInfo method)
    {
        return Delegate.CreateDelegate(type, method);
    }
    internal static MethodInfo GetMethodFromBase(Type type, string name, BindingFlags flags)
    {
        return type.GetMethod(name, flags);
    }
    internal static Event GetCurrentEvent()
    {
        return Event.current;
    }
    internal static EventType GetEventType(Event e)
    {
        return e.type;
    }
    internal static GUIStyleState GetNormalState(GUIStyle guiStyle)
    {
        return guiStyle.normal;
    }
    internal static void SetBackground(GUIStyleState state, Texture2D background)
    {
        state.background = background;
    }
    internal static void DrawStyle(GUIStyle guiStyle, Rect position, GUIContent content, bool isHover, bool isActive, bool on, bool hasKeyboardFocus)
    {
        guiStyle.Draw(position, content, isHover, isActive, on, hasKeyboardFocus);
    }
}
