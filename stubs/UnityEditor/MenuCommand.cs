// Stand-in for the Unity Editor API: the command a menu item or a create call receives.
namespace UnityEditor {

    public sealed class MenuCommand {
        public MenuCommand(UnityEngine.Object inContext) { context = inContext; }

        public UnityEngine.Object context;
    }
}
