internal static partial class GuiBridge
{
    public static partial class EditorLayoutHelpers
    {
        private static partial class EditorLayoutBridge
        {
            //public :: Properties
            // Styles
            public static UnityEngine.GUIStyle CurrentStyle { get { return CurrentEntry == null ? null : CurrentEntry.LayoutStyle; } }
            /// <summary>
            /// Style of the enclosing entry, i.e. the parent of the current one; null when there is
            /// no current entry or it has no parent.
            /// </summary>
            public static UnityEngine.GUIStyle PreviousStyle { get { return PreviousEntry == null ? null : PreviousEntry.LayoutStyle; } }

            //private :: Fields
            private static Rewired.Utils.Classes.Data.Pool<GuiBridge.EditorLayoutHelpers.EditorLayoutBridge.LayoutEntry> entryPool;
            /// <summary>
            /// Left at -1 by Reset; SyncEntry sets it to each new counter value, and RefreshIndex
            /// moves it back to the enclosing group.
            /// </summary>
            public static int CurrentIndex;
            /// <summary>
            /// Reset sets this to -1 and IncrementCounter pre-increments it, so the first Begin
            /// call of a pass gets index 0, the second gets 1, and so on.
            /// </summary>
            private static int entryCounter;
            /// <summary>
            /// Set by PushEntry and cleared only when a Repaint reset empties the pool; while
            /// false, CurrentEntry is null even if the index is in range.
            /// </summary>
            private static bool hasEntry;

            //private :: Properties
            private static GuiBridge.EditorLayoutHelpers.EditorLayoutBridge.LayoutEntry PreviousEntry {
                get {
                    GuiBridge.EditorLayoutHelpers.EditorLayoutBridge.LayoutEntry element = CurrentEntry;
                    return element == null ? null : element.Parent;
                }
            }
            /// <summary>
            /// Null unless CurrentIndex lies in [0, Length) and an entry has been pushed. Right
            /// after Reset, CurrentIndex is -1, so this is null and PreviousEntry and both style
            /// properties are null too.
            /// </summary>
            private static GuiBridge.EditorLayoutHelpers.EditorLayoutBridge.LayoutEntry CurrentEntry { get { return CurrentIndex >= 0 && CurrentIndex < entryPool.Length && hasEntry ? entryPool[CurrentIndex] : null; } }

            //public :: Methods
            // Init
            public static void InitStack()
            {
                // Must run before Reset or any Begin call, because CurrentEntry reads
                // entryPool.Length and a Repaint Reset calls Clear on it.
                entryPool = new Rewired.Utils.Classes.Data.Pool<GuiBridge.EditorLayoutHelpers.EditorLayoutBridge.LayoutEntry>(20, true, 20, 0, true);
            }

            // Reset
            public static void Reset()
            {
                CurrentIndex = -1; // -1 = no active group
                entryCounter = -1;
                // The pool is emptied only on Repaint. On other events the counter still restarts,
                // so index n resolves to the n-th entry recorded by the last repaint, provided
                // each pass makes the same sequence of Begin calls.
                if (GetEventType(GetCurrentEvent()) == UnityEngine.EventType.Repaint)
                {
                    entryPool.Clear();
                    hasEntry = false;
                }
            }

            /// <summary>
            /// Takes the next counter value and makes it current. During Repaint it first records a
            /// new entry whose parent is the still-current entry, so the recorded entries form a
            /// chain back to the enclosing group.
            /// </summary>
            private static void SyncEntry(UnityEngine.GUIStyle style = null)
            {
                int index = IncrementCounter();
                if (GetEventType(GetCurrentEvent()) == UnityEngine.EventType.Repaint)
                {
                    PushEntry(index, style);
                }
                // Set after PushEntry, because PushEntry takes CurrentEntry as the parent and
                // would link the entry to itself if the index had already moved.
                CurrentIndex = index;
            }

            /// <summary>
            /// Wraps the current entry as parent and the counter value into a new entry and appends
            /// it to the pool.
            /// </summary>
            private static int PushEntry(int count, UnityEngine.GUIStyle style = null)
            {
                int poolIndex = entryPool.Add(CreateEntry(CurrentEntry, count, style));
                hasEntry = true;
                return poolIndex;
            }

            private static int IncrementCounter()
            {
                return ++entryCounter;
            }

            /// <summary>
            /// Each BeginHorizontal overload first records an entry through SetStyle (null when no
            /// style is given) and then opens an EditorGUILayout horizontal block; each must be
            /// closed with EndHorizontal so the index steps back.
            /// </summary>
            public static UnityEngine.Rect BeginHorizontal()
            {
                SetStyle(null);
                return BeginHorizontalRaw(new UnityEngine.GUILayoutOption[0]);
            }

            public static UnityEngine.Rect BeginHorizontal(UnityEngine.GUIStyle style)
            {
                SetStyle(style);
                return BeginHorizontalStyled(style, new UnityEngine.GUILayoutOption[0]);
            }

            public static UnityEngine.Rect BeginHorizontal(UnityEngine.GUIStyle style, params UnityEngine.GUILayoutOption[] options)
            {
                SetStyle(style);
                return BeginHorizontalStyled(style, options);
            }

            public static UnityEngine.Rect BeginHorizontal(params UnityEngine.GUILayoutOption[] options)
            {
                SetStyle(null);
                return BeginHorizontalRaw(options);
            }

            public static void EndHorizontal()
            {
                // The index is restored before the block is closed, so CurrentStyle refers to the
                // enclosing group again.
                UpdateIndex();
                EndHorizontalRaw();
            }

            /// <summary>
            /// These overloads record an entry exactly like BeginHorizontal but open the block
            /// through BeginVerticalWithOptions or BeginVerticalWithStyle; the matching close is
            /// ClearStack.
            /// </summary>
            public static UnityEngine.Rect BeginHorizontalGroup()
            {
                SetStyle(null);
                return BeginVerticalWithOptions(new UnityEngine.GUILayoutOption[0]);
            }

            public static UnityEngine.Rect BeginHorizontalGroup(UnityEngine.GUIStyle style)
            {
                SetStyle(style);
                return BeginVerticalWithStyle(style, new UnityEngine.GUILayoutOption[0]);
            }

            public static UnityEngine.Rect BeginHorizontalGroup(UnityEngine.GUIStyle style, params UnityEngine.GUILayoutOption[] options)
            {
                SetStyle(style);
                return BeginVerticalWithStyle(style, options);
            }

            public static UnityEngine.Rect BeginHorizontalGroup(params UnityEngine.GUILayoutOption[] options)
            {
                SetStyle(null);
                return BeginVerticalWithOptions(options);
            }

            public static void ClearStack()
            {
                // Steps the index back to the enclosing entry before EndVerticalLayout closes the
                // block.
                UpdateIndex();
                EndVerticalLayout();
            }

            public static void SyncStyle(UnityEngine.GUIStyle style = null)
            {
                SyncEntry(style);
            }

            public static void RefreshIndex()
            {
                // With no current entry, which is the case right after Reset or before the first
                // Repaint has recorded anything, the index falls back to -1.
                if (CurrentEntry == null)
                {
                    CurrentIndex = -1;
                    return;
                }
                // Index moves back to the enclosing group: the entry's ParentLayoutId.
                CurrentIndex = GetParentLayoutId(CurrentEntry);
            }

            //internal:: Methods
            internal static UnityEngine.Event GetCurrentEvent()
            {
                return UnityEngine.Event.current;
            }

            internal static UnityEngine.EventType GetEventType(UnityEngine.Event guiEvent)
            {
                return guiEvent.type;
            }

            private static GuiBridge.EditorLayoutHelpers.EditorLayoutBridge.LayoutEntry CreateEntry(GuiBridge.EditorLayoutHelpers.EditorLayoutBridge.LayoutEntry group, int count, UnityEngine.GUIStyle style)
            {
                return new GuiBridge.EditorLayoutHelpers.EditorLayoutBridge.LayoutEntry(group, count, style);
            }

            /// <summary>
            /// Every Begin call goes through here to SyncEntry, so the counter advances even when
            /// the style is null.
            /// </summary>
            internal static void SetStyle(UnityEngine.GUIStyle style)
            {
                SyncStyle(style);
            }

            internal static UnityEngine.Rect BeginHorizontalRaw(UnityEngine.GUILayoutOption[] options)
            {
                return UnityEditor.EditorGUILayout.BeginHorizontal(options);
            }

            internal static UnityEngine.Rect BeginHorizontalStyled(UnityEngine.GUIStyle style, UnityEngine.GUILayoutOption[] options)
            {
                return UnityEditor.EditorGUILayout.BeginHorizontal(style, options);
            }

            internal static void UpdateIndex()
            {
                RefreshIndex();
            }

            internal static void EndHorizontalRaw()
            {
                UnityEditor.EditorGUILayout.EndHorizontal();
            }

        }
    }
}
