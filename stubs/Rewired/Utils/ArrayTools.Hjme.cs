// Replacement of the input system's core runtime (not the real library): array membership and append.
using System;

namespace Rewired.Utils {

    public static partial class ArrayTools {

        /// <summary>Whether the array holds an element equal to item; a null array holds nothing.</summary>
        public static bool Contains<T>(T[] array, T item) {
            return array != null && Array.IndexOf(array, item) >= 0;
        }

        /// <summary>Appends item, growing the array; a null array is taken as empty.</summary>
        public static void Add<T>(ref T[] array, T item) {
            Insert(ref array, array == null ? 0 : array.Length, item);
        }
    }
}
