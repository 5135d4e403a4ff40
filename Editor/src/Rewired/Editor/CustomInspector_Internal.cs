using System.ComponentModel;

namespace Rewired.Editor {

    // This class is required to bypass compiler error CS0122 in a file containing an Editor definition
    [EditorBrowsable(EditorBrowsableState.Never)]
    [CustomObfuscation(rename = false)]
    public abstract class CustomInspector_Internal {
        /// <summary>
        /// Editor that owns this inspector; its serializedObject and target are what get edited.
        /// </summary>
        protected UnityEditor.Editor proxy;
        protected UnityEditor.SerializedObject serializedObject;

        /// <summary>
        /// Drawing is forwarded here from the owning editor.
        /// </summary>
        public abstract void OnInspectorGUI();

        /// <summary>
        /// The serialized object is taken from the proxy here rather than in the constructor, so
        /// OnEnable must run before OnInspectorGUI.
        /// </summary>
        public virtual void OnEnable() {
            serializedObject = proxy.serializedObject;
        }

        public CustomInspector_Internal(UnityEditor.Editor proxy) {
            this.proxy = proxy;
        }
    }
}
