// Replacement of the input system's core runtime (not the real library): what the user data's list operations need of an entry.
namespace Rewired.Utils.Interfaces {

    /// <summary>An entry of one of the user data's lists: an id unique within its list, a name, a deep copy.</summary>
    internal interface IListEntry {
        int id { get; }
        string name { get; }
        void SetIdentity(int id, string name);
        IListEntry Copy();
    }
}
