using System;

namespace Rewired.Editor {

    /// <summary>
    /// Rewired Obfuscation
    /// Do not remove.
    /// </summary>
    [AttributeUsage(
        System.AttributeTargets.Assembly |
        System.AttributeTargets.Class |
        System.AttributeTargets.Constructor |
        System.AttributeTargets.Delegate |
        System.AttributeTargets.Enum |
        System.AttributeTargets.Event |
        System.AttributeTargets.Field |
        System.AttributeTargets.GenericParameter |
        System.AttributeTargets.Interface |
        System.AttributeTargets.Method |
        System.AttributeTargets.Module |
        System.AttributeTargets.Parameter |
        System.AttributeTargets.Property |
        System.AttributeTargets.ReturnValue |
        System.AttributeTargets.Struct,
        AllowMultiple = false,
        Inherited = false)
    ]
    [System.Runtime.InteropServices.ComVisible(false)]
    internal sealed class CustomObfuscation : System.Attribute {

        /// <summary>
        /// Only declared here; nothing in these files reads it, so its effect rests on whatever
        /// tooling inspects the attribute.
        /// </summary>
        public bool rename;

        /// <summary>
        /// Rewired Obfuscation
        /// Do not remove.
        /// </summary>
        public CustomObfuscation() : base() {
        }
    }

    /// <summary>
    /// Rewired Obfuscation
    /// Do not remove.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    [AttributeUsage(
        System.AttributeTargets.Class |
        System.AttributeTargets.Interface |
        System.AttributeTargets.Struct,
        AllowMultiple = false,
        Inherited = false)
    ]
    internal sealed class CustomClassObfuscation : System.Attribute {

        /// <summary>
        /// Rewired Obfuscation
        /// Do not remove.
        /// </summary>
        public bool renamePubIntMembers;

        /// <summary>
        /// Rewired Obfuscation
        /// Do not remove.
        /// </summary>
        public bool renamePrivateMembers = true;

        /// <summary>
        /// Rewired Obfuscation
        /// Do not remove.
        /// </summary>
        public CustomClassObfuscation() : base() {
        }
    }
}
