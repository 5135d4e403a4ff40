/*
 * Holds one empty obsolete method; its error flag makes any call fail to compile.
 */
using UnityEditor;

namespace Rewired.Editor {

    public static class PlatformModeChanger {
        [System.Obsolete("This method is deprecated and does nothing.", true)]
        public static void SyncToBuildTarget() {
        }
    }
}
