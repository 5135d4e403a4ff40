// Replacement of the input system's core runtime (not the real library): reflection helpers.
using System;

namespace Rewired.Utils {

    public static class ReflectionTools {

        /// <summary>True when type is, derives from or implements interfaceOrBase.</summary>
        public static bool DoesTypeImplement(Type type, Type interfaceOrBase) {
            if(type == null || interfaceOrBase == null) return false;
            return interfaceOrBase.IsAssignableFrom(type);
        }
    }
}
