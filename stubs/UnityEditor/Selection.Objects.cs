// Stand-in for the Unity Editor API: the selected objects (here at most the one active object).
using UnityEngine;

namespace UnityEditor {

    public static partial class Selection {
        public static Object[] objects { get { return activeObject != null ? new[] { activeObject } : new Object[0]; } }
    }
}
