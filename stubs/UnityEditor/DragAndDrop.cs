// Stand-in for the Unity Editor API: drag and drop (nothing is ever dragged here).
namespace UnityEditor {

    public enum DragAndDropVisualMode { None, Copy, Move, Rejected }

    public static class DragAndDrop {
        public static DragAndDropVisualMode visualMode { get; set; }
        public static UnityEngine.Object[] objectReferences { get; private set; } = new UnityEngine.Object[0];

        public static void AcceptDrag() { visualMode = DragAndDropVisualMode.None; }
    }
}
