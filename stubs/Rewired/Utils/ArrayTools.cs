// Replacement of the input system's core runtime (not the real library): array helpers.
using System;

namespace Rewired.Utils {

    public static partial class ArrayTools {

        /// <summary>A new array with the same elements; null gives null.</summary>
        public static T[] ShallowCopy<T>(T[] array) {
            if(array == null) return null;
            var copy = new T[array.Length];
            Array.Copy(array, copy, array.Length);
            return copy;
        }

        /// <summary>Inserts item at index (0..Length), growing the array; a null array is taken as empty.</summary>
        public static void Insert<T>(ref T[] array, int index, T item) {
            int length = array == null ? 0 : array.Length;
            if(index < 0 || index > length) throw new ArgumentOutOfRangeException("index");
            var result = new T[length + 1];
            if(index > 0) Array.Copy(array, 0, result, 0, index);
            result[index] = item;
            if(index < length) Array.Copy(array, index, result, index + 1, length - index);
            array = result;
        }

        /// <summary>Removes the element at index, shrinking the array.</summary>
        public static void RemoveAt<T>(ref T[] array, int index) {
            if(array == null || index < 0 || index >= array.Length) throw new ArgumentOutOfRangeException("index");
            var result = new T[array.Length - 1];
            if(index > 0) Array.Copy(array, 0, result, 0, index);
            if(index < result.Length) Array.Copy(array, index + 1, result, index, result.Length - index);
            array = result;
        }

        /// <summary>Appends other's elements to array, in order; a null array is taken as empty.</summary>
        public static void Combine<T>(ref T[] array, T[] other) {
            if(other == null || other.Length == 0) {
                if(array == null) array = new T[0];
                return;
            }
            int length = array == null ? 0 : array.Length;
            var result = new T[length + other.Length];
            if(length > 0) Array.Copy(array, result, length);
            Array.Copy(other, 0, result, length, other.Length);
            array = result;
        }
    
        /// <summary>A new array of a's elements then b's; null when both are null.</summary>
        public static T[] Combine<T>(T[] a, T[] b) {
            if(a == null && b == null) return null;
            T[] result = ShallowCopy(a) ?? new T[0];
            Combine(ref result, b);
            return result;
        }

        /// <summary>The index of the first element equal to value, else -1; a null array gives -1.</summary>
        public static int IndexOf<T>(T[] array, T value) {
            return array == null ? -1 : Array.IndexOf(array, value);
        }
    }
}
