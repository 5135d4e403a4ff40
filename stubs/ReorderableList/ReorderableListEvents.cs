// Replacement of the reorderable list library's event argument types (called members only): the
// arguments of the list events that the project's delegates name.
using System;

namespace Rewired.Editor.Libraries.Rotorz.ReorderableList {

    public sealed class ItemInsertedEventArgs : EventArgs {}

    public sealed class ItemMovedEventArgs : EventArgs {}

    public sealed class ItemMovingEventArgs : EventArgs {}

    public sealed class ItemRemovingEventArgs : EventArgs {}
}
