// Stand-in for the Unity engine API: UnityEngine.Serialization (the namespace the project imports).
using System;

namespace UnityEngine.Serialization {

    /// <summary>The field's name in data saved before a rename.</summary>
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public sealed class FormerlySerializedAsAttribute : Attribute {
        public FormerlySerializedAsAttribute(string oldName) {}
    }
}
