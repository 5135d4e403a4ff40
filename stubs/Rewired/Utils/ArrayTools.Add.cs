// Replacement of the input system's core runtime (not the real library): appending to an array.
namespace Rewired.Utils {

    public static partial class ArrayTools {

        /// <summary>Appends item, growing the array; a null array is taken as empty.</summary>
        public static void Add<T>(ref T[] array, T item) { Insert(ref array, array == null ? 0 : array.Length, item); }
    }
}
