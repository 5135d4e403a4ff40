/*
 * Event handler signatures for a reorderable list, each taking a sender plus arguments for an
 * insert, an in-progress move, a completed move or a removal.
 */
namespace Rewired.Editor.Libraries.Rotorz.ReorderableList {

    public delegate void ItemInsertedEventHandler(object sender, ItemInsertedEventArgs args);

    public delegate void ItemMovedEventHandler(object sender, ItemMovedEventArgs args);

    public delegate void ItemMovingEventHandler(object sender, ItemMovingEventArgs args);

    public delegate void ItemRemovingEventHandler(object sender, ItemRemovingEventArgs args);
}
