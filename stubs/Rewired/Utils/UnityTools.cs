// Replacement of the input system's core runtime (not the real library): facts about the Unity version it runs under.
namespace Rewired.Utils {

    public static class UnityTools {

        // The replacement runs under the Unity stand-in, which plays this Unity version.
        private const string runningUnityVersion = "2019.4.0";

        /// <summary>The running Unity version; compare it with the UnityVersion values.</summary>
        public static UnityVersion unityVersion { get { return ToUnityVersion(runningUnityVersion); } }

        /// <summary>"major.minor.patch" as major * 10000 + minor * 100 + patch, the encoding of the UnityVersion values.</summary>
        private static UnityVersion ToUnityVersion(string version) {
            string[] parts = version.Split('.');
            int value = 0;
            int[] weights = { 10000, 100, 1 };
            for(int i = 0; i < weights.Length && i < parts.Length; i++) {
                int part;
                if(int.TryParse(parts[i], out part)) value += part * weights[i];
            }
            return (UnityVersion)value;
        }

        public enum UnityVersion {
            Unknown = 0,
            Unity_5_4_1 = 50401
        }
    }
}
