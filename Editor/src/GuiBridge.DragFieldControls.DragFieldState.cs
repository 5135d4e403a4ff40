/*
 * Holds static drag-field state in the nested class: two pools of DragEntry records, index
 * counters, flags, and a property that reports whether the current GUI event is anything other
 * than a repaint.
 */
using UnityEngine;
using Rewired.Utils.Classes.Data;

internal static partial class GuiBridge
{
    public static partial class DragFieldControls
    {
        private static partial class DragFieldState
        {
            private static Pool<DragEntry> ActiveEntries;
            private static Pool<DragEntry> AllEntries;
            private static int currentIndex;
            private static bool isPooling;
            private static bool hasPendingDrag;
            private static bool isDirty;
            private static int activeIndex;

            private static bool IsNotRepaintEvent
            {
                get
                {
                    // Repaint is the only event type that yields false; every other event type
                    // yields true.
                    if (GetEventType(GetCurrentEvent()) == EventType.Repaint)
                        return false;
                    return true;
                }
            }
        }
    }
}
