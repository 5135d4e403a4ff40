// Stand-in for the Unity engine API: game objects, components, the transform hierarchy and the one open scene.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {

    /// <summary>A game object: its components (the first is always its Transform or RectTransform) and its place in the
    /// hierarchy. A new game object joins the open scene as a root.</summary>
    public sealed class GameObject : Object {
        internal readonly List<Component> components = new List<Component>();
        internal readonly List<GameObject> children = new List<GameObject>();
        internal GameObject parent;

        public GameObject(string name) {
            this.name = name;
            Attach(new Transform());
            OpenScene.roots.Add(this);
        }

        public Transform transform { get { return (Transform)components[0]; } }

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

        internal Component GetComponent(Type type) {
            foreach(var c in components) if(type.IsInstanceOfType(c)) return c;
            return null;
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

    public class Component : Object {
        internal GameObject owner;

        public GameObject gameObject { get { return owner; } }

        public Transform transform { get { return ReferenceEquals(owner, null) ? null : owner.transform; } }

        public T[] GetComponents<T>() { return owner.GetComponents<T>(); }

        internal override Object NameHolder { get { return ReferenceEquals(owner, null) ? (Object)this : owner; } }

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

    /// <summary>A game object's place in the hierarchy; enumerating it yields its direct children. Positions are not kept.</summary>
    public class Transform : Component, IEnumerable {
        internal Transform() {}

        public void SetParent(Transform parent, bool worldPositionStays) {
            gameObject.SetParent(ReferenceEquals(parent, null) ? null : parent.gameObject);
        }

        public IEnumerator GetEnumerator() {
            var list = new List<Transform>();
            foreach(var child in gameObject.children) list.Add(child.transform);
            return list.GetEnumerator();
        }
    }

    public sealed class RectTransform : Transform {
        internal RectTransform() {}
    }

    public class Behaviour : Component {}

    public class MonoBehaviour : Behaviour {}

    public sealed class Canvas : Behaviour {}

    /// <summary>The one open scene: its root game objects, in order.</summary>
    internal static class OpenScene {
        internal static readonly List<GameObject> roots = new List<GameObject>();

        internal static GameObject Find(string name) { return Find(roots, name); }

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
