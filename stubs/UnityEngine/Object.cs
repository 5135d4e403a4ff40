// Stand-in for the Unity engine API: objects. An object compares equal to null once destroyed, as in Unity.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {

    public class Object {
        private static int nextInstanceId = 1;
        private readonly int instanceId = nextInstanceId++;
        private string nameValue;
        internal bool destroyed;

        /// <summary>A component shares its game object's name, as in Unity.</summary>
        public HideFlags hideFlags { get; set; }

        public string name {
            get { return NameHolder.nameValue; }
            set { NameHolder.nameValue = value; }
        }

        internal virtual Object NameHolder { get { return this; } }

        public int GetInstanceID() { return instanceId; }

        public static bool operator ==(Object a, Object b) {
            bool aNull = ReferenceEquals(a, null) || a.destroyed;
            bool bNull = ReferenceEquals(b, null) || b.destroyed;
            if(aNull || bNull) return aNull && bNull;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }

        public static implicit operator bool(Object obj) { return obj != null; }

        public override bool Equals(object other) { return other is Object ? this == (Object)other : other == null && this == null; }

        public override int GetHashCode() { return instanceId; }

        public override string ToString() { return name + " (" + GetType().Name + ")"; }

        public static void DestroyImmediate(Object obj) {
            if(obj != null) obj.OnDestroyed();
        }

        internal virtual void OnDestroyed() { destroyed = true; }

        /// <summary>Copies the object (a game object or a component: its whole hierarchy); the copy's root takes the
        /// rotation. The stand-in's transforms keep no position.</summary>
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object {
            if(original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            var copy = Copy(original, original.name + "(Clone)");
            var root = copy is Component ? ((Component)copy).gameObject : copy as GameObject;
            if(!ReferenceEquals(root, null)) root.transform.localRotation = rotation;
            return (T)copy;
        }

        /// <summary>Copies the object (a game object or a component: its whole hierarchy), named "name(Clone)".</summary>
        public static T Instantiate<T>(T original) where T : Object {
            if(original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            return (T)Copy(original, original.name + "(Clone)");
        }

        /// <summary>The first active object of the type in the open scene (a game object or a component; depth first,
        /// roots in order), else null. Assets are not searched.</summary>
        public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }

        public static Object FindObjectOfType(Type type) {
            if(type == null) throw new ArgumentNullException("type");
            return OpenScene.FindOfType(type);
        }

        /// <summary>Copies an object; a game object (or a component's game object) is copied with its children and
        /// components, whose fields are copied by value; references to objects inside the copied hierarchy point to the
        /// copies. The copy's root joins the scene and gets the given name.</summary>
        internal static Object Copy(Object original, string name) {
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            var root = original is Component ? ((Component)original).gameObject : original as GameObject;
            if(ReferenceEquals(root, null)) {
                var copy = (Object)Activator.CreateInstance(original.GetType(), true);
                map[original] = copy;
                CopyFields(original, copy, map);
                copy.name = name;
                StandIn.SendMessage(copy, "OnEnable");
                return copy;
            }
            var rootCopy = GameObject.CopyHierarchy(root, map);
            rootCopy.name = name;
            var components = new List<Component>();
            foreach(var pair in map) {
                if(!(pair.Key is Component)) continue;
                CopyFields(pair.Key, pair.Value, map);
                components.Add((Component)pair.Value);
            }
            foreach(var c in components) {
                StandIn.SendMessage(c, "Awake");
                StandIn.SendMessage(c, "OnEnable");
            }
            return map[original];
        }

        private static void CopyFields(Object from, Object to, Dictionary<Object, Object> map) {
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for(Type t = from.GetType(); t != null && t != typeof(Object) && t != typeof(Component); t = t.BaseType) {
                foreach(var field in t.GetFields(flags)) field.SetValue(to, Remap(field.GetValue(from), map));
            }
        }

        private static object Remap(object value, Dictionary<Object, Object> map) {
            Object mapped;
            var obj = value as Object;
            if(!ReferenceEquals(obj, null)) return map.TryGetValue(obj, out mapped) ? mapped : obj;
            var array = value as Array;
            if(array == null || !typeof(Object).IsAssignableFrom(array.GetType().GetElementType())) return value;
            var copy = (Array)array.Clone();
            for(int i = 0; i < copy.Length; i++) copy.SetValue(Remap(copy.GetValue(i), map), i);
            return copy;
        }
    }

    public class ScriptableObject : Object {
        public static T CreateInstance<T>() where T : ScriptableObject { return (T)CreateInstance(typeof(T)); }

        public static ScriptableObject CreateInstance(Type type) {
            var obj = (ScriptableObject)Activator.CreateInstance(type, true);
            obj.name = "";
            StandIn.SendMessage(obj, "OnEnable");
            return obj;
        }
    }

    /// <summary>Stand-in only: the engine's part that Unity plays itself.</summary>
    public static class StandIn {
        /// <summary>Calls Unity's messages (OnEnable, OnGUI...) by name, as the engine does.</summary>
        public static void SendMessage(object target, string message) {
            for(Type t = target.GetType(); t != null; t = t.BaseType) {
                var method = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                if(method == null) continue;
                try {
                    method.Invoke(target, null);
                } catch(TargetInvocationException e) {
                    System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                }
                return;
            }
        }

        /// <summary>The first game object of the open scene with this name (depth first, roots in order), or null.</summary>
        public static GameObject FindInScene(string name) { return OpenScene.Find(name); }
    }

    [Flags]
    public enum HideFlags { None = 0, HideInHierarchy = 1, HideInInspector = 2, DontSaveInEditor = 4, NotEditable = 8, DontSaveInBuild = 16, DontUnloadUnusedAsset = 32, DontSave = 52, HideAndDontSave = 61 }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute {}

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute {}

    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public sealed class TooltipAttribute : PropertyAttribute {
        public TooltipAttribute(string tooltip) { this.tooltip = tooltip; }
        public readonly string tooltip;
    }

    [AttributeUsage(AttributeTargets.Field, Inherited = true, AllowMultiple = false)]
    public abstract class PropertyAttribute : Attribute {}
}
