// Stand-in for the Unity engine API: game objects, components, the transform hierarchy and the one open scene.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {

    /// <summary>A game object: its components (the first is always its Transform or RectTransform) and its place in the
    /// hierarchy. A new game object joins the open scene as a root.</summary>
    public sealed partial class GameObject : Object {
        internal readonly List<Component> components = new List<Component>();
        internal readonly List<GameObject> children = new List<GameObject>();
        internal GameObject parent;
        private int layerValue;

        public GameObject(string name) {
            this.name = name;
            Attach(new Transform());
            OpenScene.roots.Add(this);
        }

        /// <summary>A game object with these components added in order.</summary>
        public GameObject(string name, params Type[] components) : this(name) {
            if(components == null) return;
            foreach(var type in components) AddComponent(type);
        }

        public Transform transform { get { return (Transform)components[0]; } }

        /// <summary>The layer index (0-31) the game object is in; a value out of range is logged as an error and ignored, as in Unity.</summary>
        public int layer {
            get { return layerValue; }
            set {
                if(value < 0 || value > 31) {
                    Debug.LogError("A game object can only be in one layer. The layer needs to be in the range [0...31]");
                    return;
                }
                layerValue = value;
            }
        }

        /// <summary>Whether the game object is active in the open scene. The stand-in has no SetActive: a game object is
        /// active while it (through its topmost parent) is in the open scene; a prefab asset or a destroyed one is not.</summary>
        public bool activeInHierarchy {
            get {
                if(destroyed) return false;
                var top = root;
                foreach(var go in OpenScene.roots) if(ReferenceEquals(go, top)) return true;
                return false;
            }
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        /// <summary>Creates the component and sends it Awake and OnEnable. A game object has one transform: adding a
        /// RectTransform replaces a plain Transform; adding another transform gives null.</summary>
        public Component AddComponent(Type componentType) {
            if(componentType == null) throw new ArgumentNullException("componentType");
            if(!typeof(Component).IsAssignableFrom(componentType) || componentType.IsAbstract) {
                throw new ArgumentException("AddComponent asking for invalid type " + componentType.Name);
            }
            Component component;
            if(typeof(Transform).IsAssignableFrom(componentType)) {
                if(!typeof(RectTransform).IsAssignableFrom(componentType) || transform is RectTransform) return null;
                component = ReplaceTransform(componentType);
            } else {
                component = (Component)Activator.CreateInstance(componentType, true);
                // A component that needs a RectTransform (a canvas, a graphic) gets one first, as RequireComponent does.
                if(component.requiresRectTransform && !(transform is RectTransform)) ReplaceTransform(typeof(RectTransform));
                Attach(component);
            }
            StandIn.SendMessage(component, "Awake");
            StandIn.SendMessage(component, "OnEnable");
            return component;
        }

        public T GetComponent<T>() {
            foreach(var c in components) if(c is T) return (T)(object)c;
            return default(T);
        }

        public Component GetComponent(Type type) {
            foreach(var c in components) if(type.IsInstanceOfType(c)) return c;
            return null;
        }

        /// <summary>The first component of type T on this game object or, failing that, on its nearest parent that has one.</summary>
        public T GetComponentInParent<T>() {
            for(var go = this; !ReferenceEquals(go, null); go = go.parent) {
                T found = go.GetComponent<T>();
                if(!ReferenceEquals(found, null)) return found;
            }
            return default(T);
        }

        public T[] GetComponents<T>() {
            var found = new List<T>();
            foreach(var c in components) if(c is T) found.Add((T)(object)c);
            return found.ToArray();
        }

        /// <summary>The topmost game object above this one (itself when it has no parent).</summary>
        internal GameObject root {
            get {
                var go = this;
                while(!ReferenceEquals(go.parent, null)) go = go.parent;
                return go;
            }
        }

        private void Attach(Component component) {
            component.owner = this;
            components.Add(component);
        }

        private Transform ReplaceTransform(Type type) {
            var t = (Transform)Activator.CreateInstance(type, true);
            t.owner = this;
            components[0].destroyed = true;
            components[0] = t;
            return t;
        }

        /// <summary>Moves this game object under a new parent (null: a scene root). A parent inside its own hierarchy is refused.</summary>
        internal void SetParent(GameObject newParent) {
            for(var p = newParent; !ReferenceEquals(p, null); p = p.parent) if(ReferenceEquals(p, this)) return;
            Detach();
            parent = newParent;
            if(ReferenceEquals(newParent, null)) OpenScene.roots.Add(this);
            else newParent.children.Add(this);
        }

        /// <summary>Takes this game object out of its parent's children, or out of the scene's roots.</summary>
        internal void Detach() {
            var list = ReferenceEquals(parent, null) ? OpenScene.roots : parent.children;
            list.RemoveAll(go => ReferenceEquals(go, this));
            parent = null;
        }

        internal override void OnDestroyed() {
            foreach(var child in children.ToArray()) child.OnDestroyed();
            foreach(var c in components.ToArray()) c.Discard();
            Detach();
            base.OnDestroyed();
        }

        /// <summary>Copies the hierarchy: game objects and components (fields not yet copied), recorded in map.</summary>
        internal static GameObject CopyHierarchy(GameObject original, Dictionary<Object, Object> map) {
            var copy = new GameObject(original.name);
            copy.layerValue = original.layerValue;
            map[original] = copy;
            for(int i = 0; i < original.components.Count; i++) {
                var c = original.components[i];
                Component cc;
                if(i == 0) {
                    cc = c.GetType() == typeof(Transform) ? copy.transform : copy.ReplaceTransform(c.GetType());
                } else {
                    cc = (Component)Activator.CreateInstance(c.GetType(), true);
                    copy.Attach(cc);
                }
                map[c] = cc;
            }
            foreach(var child in original.children) CopyHierarchy(child, map).SetParent(copy);
            return copy;
        }
    }

    public partial class Component : Object {
        internal GameObject owner;

        public GameObject gameObject { get { return owner; } }

        public Transform transform { get { return ReferenceEquals(owner, null) ? null : owner.transform; } }

        public T[] GetComponents<T>() { return owner.GetComponents<T>(); }

        internal override Object NameHolder { get { return ReferenceEquals(owner, null) ? (Object)this : owner; } }

        /// <summary>Whether the component needs its game object to have a RectTransform (Unity's RequireComponent).</summary>
        internal virtual bool requiresRectTransform { get { return false; } }

        /// <summary>Removes the component from its game object. A game object's transform goes only with the game object.</summary>
        internal override void OnDestroyed() {
            if(!ReferenceEquals(owner, null)) {
                if(ReferenceEquals(owner.components[0], this)) return;
                owner.components.RemoveAll(c => ReferenceEquals(c, this));
            }
            Discard();
        }

        internal void Discard() {
            StandIn.SendMessage(this, "OnDisable");
            StandIn.SendMessage(this, "OnDestroy");
            destroyed = true;
        }
    }

    /// <summary>A game object's place in the hierarchy; enumerating it yields its direct children. The local rotation and
    /// scale are stored values; there is no world space (a new parent keeps them as they are).</summary>
    public partial class Transform : Component, IEnumerable {
        [SerializeField] private Quaternion m_LocalRotation = Quaternion.identity;
        [SerializeField] private Vector3 m_LocalScale = Vector3.one;

        internal Transform() {}

        public Quaternion localRotation { get { return m_LocalRotation; } set { m_LocalRotation = value; } }

        public Vector3 localScale { get { return m_LocalScale; } set { m_LocalScale = value; } }

        public Transform parent { get { return ReferenceEquals(gameObject.parent, null) ? null : gameObject.parent.transform; } }

        public void SetParent(Transform parent, bool worldPositionStays) {
            gameObject.SetParent(ReferenceEquals(parent, null) ? null : parent.gameObject);
        }

        /// <summary>Whether this transform is parent or lies somewhere below it.</summary>
        public bool IsChildOf(Transform parent) {
            if(ReferenceEquals(parent, null)) return false;
            for(var go = gameObject; !ReferenceEquals(go, null); go = go.parent) {
                if(ReferenceEquals(go, parent.gameObject)) return true;
            }
            return false;
        }

        public IEnumerator GetEnumerator() {
            var list = new List<Transform>();
            foreach(var child in gameObject.children) list.Add(child.transform);
            return list.GetEnumerator();
        }
    }

    /// <summary>A transform with a rectangle: plain stored values with Unity's defaults (anchors and pivot at the
    /// middle, 100 by 100).</summary>
    public sealed partial class RectTransform : Transform {
        [SerializeField] private Vector2 m_AnchorMin = new Vector2(0.5f, 0.5f);
        [SerializeField] private Vector2 m_AnchorMax = new Vector2(0.5f, 0.5f);
        [SerializeField] private Vector2 m_AnchoredPosition;
        [SerializeField] private Vector2 m_SizeDelta = new Vector2(100f, 100f);
        [SerializeField] private Vector2 m_Pivot = new Vector2(0.5f, 0.5f);

        internal RectTransform() {}

        public Vector2 anchorMin { get { return m_AnchorMin; } set { m_AnchorMin = value; } }

        public Vector2 anchorMax { get { return m_AnchorMax; } set { m_AnchorMax = value; } }

        public Vector2 anchoredPosition { get { return m_AnchoredPosition; } set { m_AnchoredPosition = value; } }

        public Vector2 sizeDelta { get { return m_SizeDelta; } set { m_SizeDelta = value; } }

        public Vector2 pivot { get { return m_Pivot; } set { m_Pivot = value; } }
    }

    public partial class Behaviour : Component {}

    public partial class MonoBehaviour : Behaviour {}

    /// <summary>A UI canvas; its game object gets a RectTransform.</summary>
    public sealed class Canvas : Behaviour {
        [SerializeField] private RenderMode m_RenderMode = RenderMode.ScreenSpaceOverlay;

        public RenderMode renderMode { get { return m_RenderMode; } set { m_RenderMode = value; } }

        internal override bool requiresRectTransform { get { return true; } }
    }

    public enum RenderMode {
        ScreenSpaceOverlay = 0,
        ScreenSpaceCamera = 1,
        WorldSpace = 2
    }

    /// <summary>The one open scene: its root game objects, in order.</summary>
    internal static class OpenScene {
        internal static readonly List<GameObject> roots = new List<GameObject>();

        internal static GameObject Find(string name) { return Find(roots, name); }

        /// <summary>The first object of the type in the scene (depth first, roots in order): a game object or one of
        /// its components.</summary>
        internal static Object FindOfType(Type type) { return FindOfType(roots, type); }

        private static Object FindOfType(List<GameObject> list, Type type) {
            foreach(var go in list) {
                if(type.IsInstanceOfType(go)) return go;
                var c = go.GetComponent(type);
                if(!ReferenceEquals(c, null)) return c;
                var found = FindOfType(go.children, type);
                if(!ReferenceEquals(found, null)) return found;
            }
            return null;
        }

        private static GameObject Find(List<GameObject> list, string name) {
            foreach(var go in list) {
                if(go.name == name) return go;
                var found = Find(go.children, name);
                if(!ReferenceEquals(found, null)) return found;
            }
            return null;
        }
    }
}
