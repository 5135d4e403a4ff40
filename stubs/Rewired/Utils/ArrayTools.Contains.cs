// Replacement of the input system's core runtime (not the real library): array membership.
using System;

namespace Rewired.Utils {

    public static partial class ArrayTools {

        /// <summary>Whether the array holds an element equal to item; a null array holds nothing.</summary>
        public static bool Contains<T>(T[] array, T item) {
            return array != null && Array.IndexOf(array, item) >= 0;
        }
    }
}
