// Stand-in for the Unity Editor API: the selected objects as an array (one object is selected at a time here).
using UnityEngine;

namespace UnityEditor {

    public static partial class Selection {
        public static Object[] objects { get { return activeObject != null ? new[] { activeObject } : new Object[0]; } }
    }
}
