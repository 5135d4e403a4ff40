// Replacement of the input system's core runtime (not the real library): short-lived lists taken and given back in a using block.
using System;
using System.Collections.Generic;

namespace Rewired.Utils {

    public static class TempListPool {

        /// <summary>An empty list, wrapped so that disposing the wrapper empties it again.</summary>
        public static TList<T> GetTList<T>() { return new TList<T>(); }

        public sealed class TList<T> : IDisposable {
            public readonly List<T> list = new List<T>();

            public static explicit operator List<T>(TList<T> tList) { return tList.list; }

            public void Dispose() { list.Clear(); }
        }
    }
}
