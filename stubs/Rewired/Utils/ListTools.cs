// Replacement of the input system's core runtime (not the real library): list helpers.
using System.Collections.Generic;

namespace Rewired.Utils {

    public static class ListTools {

        /// <summary>A new array with the list's elements in order; null gives null.</summary>
        public static T[] ToArray<T>(IList<T> list) {
            if(list == null) return null;
            var array = new T[list.Count];
            list.CopyTo(array, 0);
            return array;
        }
    }
}
