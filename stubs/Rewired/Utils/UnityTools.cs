// Replacement of the input system's core runtime (not the real library): facts about the Unity version it runs under, and object and hierarchy helpers.
using System.Collections.Generic;
using UnityEngine;

namespace Rewired.Utils {

    public static class UnityTools {

        /// <summary>The running Unity version (UnityEngine.Application.unityVersion); compare it with the UnityVersion values.</summary>
        public static UnityVersion unityVersion { get { return ToUnityVersion(UnityEngine.Application.unityVersion); } }

        public static bool supportsUnityUI { get { return unityVersion >= UnityVersion.Unity_4_6; } }

        public static bool supportsTouchControls { get { return supportsUnityUI; } }

        /// <summary>Windows 8 store apps: from Unity 4.5 up to before 2017.</summary>
        public static bool supportsWindowsAppStore { get { return unityVersion >= UnityVersion.Unity_4_5 && unityVersion < UnityVersion.Unity_2017_1; } }

        public static bool supportsWindowsUWP { get { return unityVersion >= UnityVersion.Unity_5_2; } }

        public static bool supportsWindowsUWP_IL2CPP { get { return unityVersion >= UnityVersion.Unity_5_3; } }

        public static bool supportsXboxOne { get { return unityVersion >= UnityVersion.Unity_5_0; } }

        /// <summary>Whether UI graphics can be left out of raycasts (Graphic.raycastTarget): from Unity 5.3 on.</summary>
        public static bool supportsUnityUIGraphicRaycastTarget { get { return unityVersion >= UnityVersion.Unity_5_3; } }

        /// <summary>True for null and for a destroyed Unity object (which compares equal to null).</summary>
        public static bool IsNullOrDestroyed(object obj) {
            if(obj == null) return true;
            var unityObject = obj as UnityEngine.Object;
            return !ReferenceEquals(unityObject, null) && unityObject == null;
        }

        /// <summary>The components of type T on the transform's game object, then on its children, depth first.</summary>
        public static List<T> GetComponentsInSelfAndChildren<T>(Transform transform) {
            var found = new List<T>();
            if(transform == null) return found;
            found.AddRange(transform.gameObject.GetComponents<T>());
            foreach(Transform child in transform) found.AddRange(GetComponentsInSelfAndChildren<T>(child));
            return found;
        }

        /// <summary>Whether the component exists and its game object is active in the scene.</summary>
        public static bool IsActiveAndEnabled(Component component) {
            return component != null && component.gameObject.activeInHierarchy;
        }

        /// <summary>"major.minor.patch..." as major * 10000 + minor * 100 + patch (the leading digits of each part), the encoding of the UnityVersion values.</summary>
        private static UnityVersion ToUnityVersion(string version) {
            string[] parts = version.Split('.');
            int value = 0;
            int[] weights = { 10000, 100, 1 };
            for(int i = 0; i < weights.Length && i < parts.Length; i++) {
                int digits = 0;
                while(digits < parts[i].Length && char.IsDigit(parts[i][digits])) digits++;
                if(digits > 0) value += int.Parse(parts[i].Substring(0, digits)) * weights[i];
            }
            return (UnityVersion)value;
        }

        public enum UnityVersion {
            Unknown = 0,
            Unity_4_5 = 40500,
            Unity_4_6 = 40600,
            Unity_5_0 = 50000,
            Unity_5_2 = 50200,
            Unity_5_3 = 50300,
            Unity_5_4_1 = 50401,
            Unity_2017_1 = 20170100
        }
    }
}
