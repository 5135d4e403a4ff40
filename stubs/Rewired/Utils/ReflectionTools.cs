// Replacement of the input system's core runtime (not the real library): reflection helpers.
using System;
using System.Reflection;

namespace Rewired.Utils {

    public static class ReflectionTools {

        /// <summary>True when type is, derives from or implements interfaceOrBase.</summary>
        public static bool DoesTypeImplement(Type type, Type interfaceOrBase) {
            if(type == null || interfaceOrBase == null) return false;
            return interfaceOrBase.IsAssignableFrom(type);
        }

        /// <summary>The type of that full name in the loaded runtime (build) assemblies, the editor's own left out; else null, or an exception when asked.</summary>
        public static Type GetTypeInUnityBuildAssembly(string typeName, bool throwOnError) {
            return Find(typeName, false, throwOnError);
        }

        /// <summary>The type of that full name in the loaded editor assemblies; else null, or an exception when asked.</summary>
        public static Type GetTypeInUnityEditorAssembly(string typeName, bool throwOnError) {
            return Find(typeName, true, throwOnError);
        }

        private static Type Find(string typeName, bool editor, bool throwOnError) {
            foreach(Assembly assembly in AppDomain.CurrentDomain.GetAssemblies()) {
                if(assembly.IsDynamic || IsEditorAssembly(assembly.GetName().Name) != editor) continue;
                Type type = assembly.GetType(typeName, false);
                if(type != null) return type;
            }
            if(throwOnError) throw new TypeLoadException("Type " + typeName + " was not found.");
            return null;
        }

        private static bool IsEditorAssembly(string name) {
            return name.StartsWith("UnityEditor") || name.EndsWith("_Editor") || name.EndsWith("-Editor");
        }
    }
}
