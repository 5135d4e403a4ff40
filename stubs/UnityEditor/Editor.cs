// Stand-in for the Unity Editor API: inspectors (Editor), property drawers, menu items, load hooks,
// the editor application's loop and dialogs. Classes are found in the loaded assemblies by their
// attributes and created by reflection, as Unity does.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine;

namespace UnityEditor {

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class CustomEditor : Attribute {
        public CustomEditor(Type inspectedType) : this(inspectedType, false) {}
        public CustomEditor(Type inspectedType, bool editorForChildClasses) { this.inspectedType = inspectedType; this.editorForChildClasses = editorForChildClasses; }
        internal readonly Type inspectedType;
        internal readonly bool editorForChildClasses;
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class CustomPropertyDrawer : Attribute {
        public CustomPropertyDrawer(Type type) : this(type, false) {}
        public CustomPropertyDrawer(Type type, bool useForChildren) { this.type = type; this.useForChildren = useForChildren; }
        internal readonly Type type;
        internal readonly bool useForChildren;
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class InitializeOnLoadAttribute : Attribute {}

    [AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
    public sealed class MenuItem : Attribute {
        public MenuItem(string itemName) : this(itemName, false) {}
        public MenuItem(string itemName, bool isValidateFunction) : this(itemName, isValidateFunction, 1000) {}
        public MenuItem(string itemName, bool isValidateFunction, int priority) { menuItem = itemName; validate = isValidateFunction; this.priority = priority; }
        public readonly string menuItem;
        public readonly bool validate;
        public readonly int priority;
    }

    public static partial class EditorApplication {
        public delegate void CallbackFunction();

        /// <summary>Called once per step of the host's editor loop.</summary>
        public static CallbackFunction update;

        /// <summary>Whether the editor is in play mode: set by the host (the editor's Play button).</summary>
        public static bool isPlaying { get; set; }

        /// <summary>Scripts are compiled before the host loads them.</summary>
        public static bool isCompiling { get { return false; } }

        /// <summary>Runs the [MenuItem(path)] method; false when there is none or its validate item says no.</summary>
        public static bool ExecuteMenuItem(string menuItemPath) {
            MethodInfo item = null, validate = null;
            foreach(var method in StandInTypes.All().SelectMany(t => t.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))) {
                foreach(MenuItem attr in StandInTypes.Attributes<MenuItem>(method)) {
                    if(attr.menuItem != menuItemPath) continue;
                    if(attr.validate) validate = method;
                    else item = method;
                }
            }
            if(item == null || (validate != null && !(bool)StandInTypes.Invoke(validate, null, null))) return false;
            StandInTypes.Invoke(item, null, null);
            return true;
        }

        /// <summary>Stand-in only: the host runs the load hooks of an assembly it loads.</summary>
        public static void RunLoadHooks(Assembly assembly) {
            foreach(var type in assembly.GetTypes().Where(t => t.IsDefined(typeof(InitializeOnLoadAttribute), false))) {
                System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(type.TypeHandle);
            }
        }

        /// <summary>Stand-in only: one step of the editor loop.</summary>
        public static void Step() {
            if(update != null) update();
            foreach(var window in EditorWindow.openWindows.ToArray()) StandIn.SendMessage(window, "Update");
        }
    }

    public static partial class EditorUtility {
        /// <summary>Assets are changed in place, and AssetDatabase.SaveAssets writes every asset of the run: nothing needs marking.</summary>
        public static void SetDirty(UnityEngine.Object target) {}

        public static void FocusProjectWindow() {}

        /// <summary>Three buttons: 0 for ok, 1 for cancel, 2 for alt; the queued answer, else ok.</summary>
        public static int DisplayDialogComplex(string title, string message, string ok, string cancel, string alt) {
            StandInInput.Notice("[Dialog] " + title + ": " + message);
            string answer = StandInInput.TakeAnswer();
            return answer == null || answer == ok ? 0 : answer == cancel ? 1 : 2;
        }

        /// <summary>Shows the dialog as a screen line; answers the button queued with StandInInput.Answer, else ok.</summary>
        public static bool DisplayDialog(string title, string message, string ok) { return DisplayDialog(title, message, ok, ""); }

        public static bool DisplayDialog(string title, string message, string ok, string cancel) {
            StandInInput.Notice("[Dialog] " + title + ": " + message);
            string answer = StandInInput.TakeAnswer();
            return answer == null || answer == ok;
        }
    }

    public partial class Editor : ScriptableObject {
        private SerializedObject _serializedObject;

        public UnityEngine.Object target { get; set; }
        public UnityEngine.Object[] targets { get; private set; }
        public SerializedObject serializedObject { get { return _serializedObject ?? (_serializedObject = new SerializedObject(target)); } }

        /// <summary>Creates the inspector for the object: the class whose [CustomEditor] names its type (or a base, when for child classes), else the default one.</summary>
        public static Editor CreateEditor(UnityEngine.Object targetObject) {
            Type editorType = null;
            foreach(var type in StandInTypes.All().Where(t => typeof(Editor).IsAssignableFrom(t) && !t.IsAbstract)) {
                foreach(CustomEditor attr in type.GetCustomAttributes(typeof(CustomEditor), false)) {
                    if(attr.inspectedType == targetObject.GetType()) editorType = type;
                    else if(editorType == null && attr.editorForChildClasses && attr.inspectedType.IsAssignableFrom(targetObject.GetType())) editorType = type;
                }
            }
            var editor = (Editor)Activator.CreateInstance(editorType ?? typeof(Editor), true);
            editor.name = "";
            editor.target = targetObject;
            editor.targets = new[] { targetObject };
            StandIn.SendMessage(editor, "OnEnable");
            return editor;
        }

        public virtual void OnInspectorGUI() { DrawDefaultInspector(); }

        /// <summary>Draws every visible serialized property of the target but the script reference.</summary>
        public bool DrawDefaultInspector() {
            EditorGUI.BeginChangeCheck();
            serializedObject.Update();
            SerializedProperty property = serializedObject.GetIterator();
            for(bool more = property.Next(true); more; more = property.Next(false)) {
                if(property.propertyPath == "m_Script") continue;
                EditorGUILayout.PropertyField(property, null, true);
            }
            serializedObject.ApplyModifiedProperties();
            return EditorGUI.EndChangeCheck();
        }

        public void Repaint() {}
    }

    public abstract partial class PropertyDrawer {
        private static readonly Stack<string> drawing = new Stack<string>();
        private static readonly Dictionary<string, PropertyDrawer> kept = new Dictionary<string, PropertyDrawer>();

        public PropertyAttribute attribute { get; private set; }
        public FieldInfo fieldInfo { get; private set; }

        public virtual void OnGUI(Rect position, SerializedProperty property, GUIContent label) {
            EditorGUI.LabelField(position, label, new GUIContent("No GUI Implemented"), null);
        }

        public virtual float GetPropertyHeight(SerializedProperty property, GUIContent label) { return 16f; }

        /// <summary>
        /// The drawer registered for the property's field attribute or type, made once per target object
        /// and property path and kept across events (array elements share one, as in Unity). A property
        /// field drawn inside its own drawer gets the default control, as in Unity.
        /// </summary>
        internal static PropertyDrawer For(SerializedProperty property) {
            if(drawing.Contains(Key(property))) return null;
            string key = Regex.Replace(Key(property), @"\[\d+\]", "[]");
            PropertyDrawer drawer;
            if(!kept.TryGetValue(key, out drawer)) kept[key] = drawer = Find(property);
            return drawer;
        }

        private static string Key(SerializedProperty property) { return property.serializedObject.targetObject.GetInstanceID() + ":" + property.propertyPath; }

        private static PropertyDrawer Find(SerializedProperty property) {
            FieldInfo field = property.fieldInfo;
            if(field == null) return null;
            Type fieldType = field.FieldType.IsArray ? field.FieldType.GetElementType() : field.FieldType.IsGenericType ? field.FieldType.GetGenericArguments()[0] : field.FieldType;
            bool isElement = property.propertyPath.EndsWith("]");
            foreach(var attr in field.GetCustomAttributes(typeof(PropertyAttribute), true).Cast<PropertyAttribute>()) {
                Type drawerType = DrawerTypeFor(attr.GetType());
                if(drawerType != null) return Create(drawerType, attr, field);
            }
            if(field.FieldType != fieldType && !isElement) return null;
            Type typeDrawer = DrawerTypeFor(fieldType);
            return typeDrawer != null ? Create(typeDrawer, null, field) : null;
        }

        private static Type DrawerTypeFor(Type type) {
            foreach(var drawer in StandInTypes.All().Where(t => typeof(PropertyDrawer).IsAssignableFrom(t) && !t.IsAbstract)) {
                foreach(CustomPropertyDrawer attr in drawer.GetCustomAttributes(typeof(CustomPropertyDrawer), false)) {
                    if(attr.type == type || (attr.useForChildren && attr.type.IsAssignableFrom(type))) return drawer;
                }
            }
            return null;
        }

        private static PropertyDrawer Create(Type drawerType, PropertyAttribute attr, FieldInfo field) {
            var drawer = (PropertyDrawer)Activator.CreateInstance(drawerType, true);
            drawer.attribute = attr;
            drawer.fieldInfo = field;
            return new Guarded(drawer);
        }

        /// <summary>Unity's display name: "m_" and "_" prefixes dropped, words split at capitals, array elements "Element i".</summary>
        internal static string DisplayName(SerializedProperty property) {
            string name = property.name;
            if(name.StartsWith("data[")) return "Element " + name.Substring(5, name.Length - 6);
            if(name.StartsWith("m_")) name = name.Substring(2);
            name = name.TrimStart('_');
            var text = new System.Text.StringBuilder();
            for(int i = 0; i < name.Length; i++) {
                if(i > 0 && char.IsUpper(name[i]) && !char.IsUpper(name[i - 1])) text.Append(' ');
                text.Append(i == 0 ? char.ToUpperInvariant(name[i]) : name[i]);
            }
            return text.ToString();
        }

        /// <summary>Marks the property as drawn by its drawer while the drawer runs.</summary>
        private sealed class Guarded : PropertyDrawer {
            private readonly PropertyDrawer inner;

            public Guarded(PropertyDrawer inner) { this.inner = inner; attribute = inner.attribute; fieldInfo = inner.fieldInfo; }

            public override void OnGUI(Rect position, SerializedProperty property, GUIContent label) {
                drawing.Push(Key(property));
                try { inner.OnGUI(position, property, label); } finally { drawing.Pop(); }
            }

            public override float GetPropertyHeight(SerializedProperty property, GUIContent label) { return inner.GetPropertyHeight(property, label); }
        }
    }

    /// <summary>Stand-in only: the loaded assemblies' types, and calls into them that rethrow the callee's own exception.</summary>
    public static class StandInTypes {
        public static IEnumerable<Type> All() {
            foreach(var assembly in AppDomain.CurrentDomain.GetAssemblies()) {
                if(assembly.IsDynamic) continue;
                Type[] types;
                try { types = assembly.GetTypes(); } catch(ReflectionTypeLoadException e) { types = e.Types.Where(t => t != null).ToArray(); }
                foreach(var t in types) yield return t;
            }
        }

        /// <summary>The member's attributes of that type; none when another attribute on it cannot be loaded.</summary>
        public static IEnumerable<T> Attributes<T>(MemberInfo member) where T : Attribute {
            try { return member.GetCustomAttributes(typeof(T), false).Cast<T>().ToArray(); } catch(TypeLoadException) { return new T[0]; }
        }

        public static object Invoke(MethodInfo method, object target, object[] args) {
            try {
                return method.Invoke(target, args);
            } catch(TargetInvocationException e) {
                System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                return null;
            }
        }
    }

    /// <summary>Stand-in only: an asset by path or a scene object by name, as the given type (a component of a found GameObject).</summary>
    public static class StandInObjects {
        public static UnityEngine.Object Find(string pathOrName, Type type) {
            UnityEngine.Object found = AssetDatabase.LoadAssetAtPath(pathOrName, type ?? typeof(UnityEngine.Object));
            if(found == null) found = StandIn.FindInScene(pathOrName);
            var gameObject = found as GameObject;
            if(gameObject != null && type != null && typeof(Component).IsAssignableFrom(type)) return gameObject.GetComponent(type);
            return found != null && (type == null || type.IsInstanceOfType(found)) ? found : null;
        }
    }
}
