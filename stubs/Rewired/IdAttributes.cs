// Replacement of the input system's core runtime (not the real library): the attributes that draw an int field as a popup of action or player ids, and those the exported constants carry.
using System;
using UnityEngine;

namespace Rewired {

    /// <summary>Draws an int field as a popup of the action ids: the int constants of a class, or an enum's values.</summary>
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class ActionIdPropertyAttribute : PropertyAttribute {

        public ActionIdPropertyAttribute(Type type) { Type = type; }

        public Type Type { get; private set; }
    }

    /// <summary>Draws an int field as a popup of the player ids: the int constants of a class, or an enum's values.</summary>
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class PlayerIdPropertyAttribute : PropertyAttribute {

        public PlayerIdPropertyAttribute(Type type) { Type = type; }

        public Type Type { get; private set; }
    }
}

namespace Rewired.Dev {

    /// <summary>The names of an exported action id constant.</summary>
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class ActionIdFieldInfoAttribute : Attribute {
        public string categoryName;
        public string friendlyName;
    }

    /// <summary>The name of an exported player id constant.</summary>
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class PlayerIdFieldInfoAttribute : Attribute {
        public string friendlyName;
    }
}
