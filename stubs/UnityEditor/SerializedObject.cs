// Stand-in for the Unity Editor API: SerializedObject and SerializedProperty, reading and writing an object's serialized fields by reflection.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine;
using Object = UnityEngine.Object;

namespace UnityEditor {

    public enum SerializedPropertyType {
        Generic = -1, Integer = 0, Boolean = 1, Float = 2, String = 3, Color = 4, ObjectReference = 5, LayerMask = 6,
        Enum = 7, Vector2 = 8, Vector3 = 9, Vector4 = 10, Rect = 11, ArraySize = 12, Character = 13, AnimationCurve = 14,
        Bounds = 15, Gradient = 16, Quaternion = 17, ExposedReference = 18, FixedBufferSize = 19, Vector2Int = 20,
        Vector3Int = 21, RectInt = 22, BoundsInt = 23, ManagedReference = 24, Hash128 = 25
    }

    /// <summary>
    /// A view of one object's serialized fields. Nothing is cached but the layout of the type: every read goes to the
    /// object's fields and every write lands in them at once.
    /// </summary>
    public partial class SerializedObject {
        private readonly Object target;
        internal readonly PropertyNode root;
        internal bool modified;

        public SerializedObject(Object obj) {
            if(ReferenceEquals(obj, null)) throw new ArgumentException("Object at index 0 is null");
            target = obj;
            root = PropertyNode.Root(obj.GetType());
        }

        public Object targetObject { get { return target; } }
        public bool isEditingMultipleObjects { get { return false; } }

        /// <summary>Re-reads the object; as nothing is cached this only forgets that changes were made.</summary>
        public void Update() { modified = false; }

        /// <summary>Returns whether anything was written since the last call or Update; if so, calls the target's OnValidate, as Unity does (an exception there is logged to stderr).</summary>
        public bool ApplyModifiedProperties() {
            if(!modified) return false;
            modified = false;
            try {
                StandIn.SendMessage(target, "OnValidate");
            } catch(Exception e) {
                Console.Error.WriteLine("Exception in OnValidate of " + target.GetType().Name + ": " + e);  // Unity logs it and goes on
            }
            return true;
        }

        /// <summary>The root property (depth -1); Next(true) moves to the first top-level property.</summary>
        public SerializedProperty GetIterator() { return new SerializedProperty(this, root); }

        public SerializedProperty FindProperty(string propertyPath) { return SerializedProperty.Find(this, root, propertyPath); }
    }

    /// <summary>
    /// A cursor on one serialized value, named by its Unity property path (<c>a.b</c>, <c>list.Array.size</c>,
    /// <c>list.Array.data[3]._name</c>). Typed getters of another type give the default value; their setters do nothing.
    /// </summary>
    public partial class SerializedProperty {
        private static readonly ConditionalWeakTable<Object, Dictionary<string, bool>> expandedStates = new ConditionalWeakTable<Object, Dictionary<string, bool>>();
        private readonly SerializedObject so;
        private PropertyNode node;

        internal SerializedProperty(SerializedObject so, PropertyNode node) { this.so = so; this.node = node; }

        internal static SerializedProperty Find(SerializedObject so, PropertyNode from, string relativePath) {
            if(string.IsNullOrEmpty(relativePath)) return null;
            PropertyNode n = from;
            foreach(string segment in relativePath.Split('.')) {
                n = n.Child(segment);
                if(n == null) return null;
            }
            return n.Exists(so.targetObject) ? new SerializedProperty(so, n) : null;
        }

        /// <summary>Stand-in only: the field that declares this value (for array elements and Array/size, the array's field); null at the root.</summary>
        internal FieldInfo fieldInfo { get { return node.field; } }
        /// <summary>Stand-in only: the declared type of the value at this path.</summary>
        internal Type valueType { get { return node.type; } }

        private object Value { get { return node.Read(so.targetObject); } }

        private void Set(object value) {
            object old = Value;
            bool same = old is Object || value is Object ? ReferenceEquals(old, value) : Equals(old, value);
            if(!same && node.Write(so.targetObject, value)) so.modified = true;
        }

        private T Get<T>(SerializedPropertyType type) {
            object v = propertyType == type ? Value : null;
            return v is T ? (T)v : default(T);
        }

        private void Set<T>(SerializedPropertyType type, T value) { if(propertyType == type) Set((object)value); }

        // ---- description ----

        public SerializedObject serializedObject { get { return so; } }
        public string name { get { return node.name; } }
        public string propertyPath { get { return node.path; } }
        public int depth { get { return node.depth; } }
        public SerializedPropertyType propertyType { get { return node.propertyType; } }
        /// <summary>Unity's type name: "int", "float", "bool", "string", "Enum", "PPtr&lt;$Name&gt;", "vector" (array or list), "Array", the class name...</summary>
        public string type { get { return node.typeName; } }
        public string tooltip {
            get {
                var attribute = node.field == null ? null : (TooltipAttribute)Attribute.GetCustomAttribute(node.field, typeof(TooltipAttribute));
                return attribute == null ? "" : attribute.tooltip;
            }
        }
        public bool editable { get { return true; } }
        public bool isArray { get { return node.isCollection; } }
        public bool hasChildren { get { return node.ChildCount(so.targetObject) > 0; } }
        /// <summary>As hasChildren, except for Vector2/3/4, Color, Rect, Bounds and Quaternion, which are drawn as one field.</summary>
        public bool hasVisibleChildren { get { return propertyType == SerializedPropertyType.Generic && hasChildren; } }
        public bool isAnimated { get { return false; } }
        public bool isInstantiatedPrefab { get { return false; } }
        public bool prefabOverride { get { return false; } set {} }
        public bool hasMultipleDifferentValues { get { return false; } }

        /// <summary>Kept per target object and path, so a new SerializedObject of the same object remembers it.</summary>
        public bool isExpanded {
            get {
                Dictionary<string, bool> states;
                bool expanded;
                return expandedStates.TryGetValue(so.targetObject, out states) && states.TryGetValue(node.path, out expanded) && expanded;
            }
            set { expandedStates.GetOrCreateValue(so.targetObject)[node.path] = value; }
        }

        // ---- typed values ----

        /// <summary>Integers of any size, chars, enums (the underlying value), LayerMask (the mask) and Array.size.</summary>
        public int intValue {
            get {
                object v = Value;
                switch(propertyType) {
                    case SerializedPropertyType.Integer:
                    case SerializedPropertyType.Character:
                    case SerializedPropertyType.Enum:
                    case SerializedPropertyType.ArraySize: return v == null ? 0 : (int)SerializedValues.ToLong(v);
                    case SerializedPropertyType.LayerMask: return v == null ? 0 : (int)SerializedValues.ToLong(SerializedValues.MaskMember(node.type, v, null));
                    default: return 0;
                }
            }
            set {
                switch(propertyType) {
                    case SerializedPropertyType.Integer:
                    case SerializedPropertyType.Character:
                    case SerializedPropertyType.Enum: Set(SerializedValues.FromLong(node.type, value)); break;
                    case SerializedPropertyType.ArraySize: arraySize = value; break;
                    case SerializedPropertyType.LayerMask: {
                        object mask = Value;
                        if(mask != null) Set(SerializedValues.MaskMember(node.type, mask, value));
                        break;
                    }
                }
            }
        }

        public bool boolValue { get { return Get<bool>(SerializedPropertyType.Boolean); } set { Set(SerializedPropertyType.Boolean, value); } }

        /// <summary>float and double fields.</summary>
        public float floatValue {
            get {
                object v = propertyType == SerializedPropertyType.Float ? Value : null;
                return v is double ? (float)(double)v : v is float ? (float)v : 0f;
            }
            set {
                if(propertyType != SerializedPropertyType.Float) return;
                if(node.type == typeof(double)) Set((double)value); else Set(value);
            }
        }

        public string stringValue {
            get { return propertyType == SerializedPropertyType.String ? (string)Value ?? "" : ""; }
            set { Set(SerializedPropertyType.String, value ?? ""); }
        }

        public Color colorValue { get { return Get<Color>(SerializedPropertyType.Color); } set { Set(SerializedPropertyType.Color, value); } }
        public Vector2 vector2Value { get { return Get<Vector2>(SerializedPropertyType.Vector2); } set { Set(SerializedPropertyType.Vector2, value); } }
        public Vector3 vector3Value { get { return Get<Vector3>(SerializedPropertyType.Vector3); } set { Set(SerializedPropertyType.Vector3, value); } }
        public Rect rectValue { get { return Get<Rect>(SerializedPropertyType.Rect); } set { Set(SerializedPropertyType.Rect, value); } }
        public Bounds boundsValue { get { return Get<Bounds>(SerializedPropertyType.Bounds); } set { Set(SerializedPropertyType.Bounds, value); } }
        public Quaternion quaternionValue { get { return Get<Quaternion>(SerializedPropertyType.Quaternion); } set { Set(SerializedPropertyType.Quaternion, value); } }
        /// <summary>The curve object held by the field (not a copy).</summary>
        public AnimationCurve animationCurveValue { get { return Get<AnimationCurve>(SerializedPropertyType.AnimationCurve); } set { Set(SerializedPropertyType.AnimationCurve, value); } }

        /// <summary>A destroyed object reads as null. An object not assignable to the field is ignored. m_Script is read-only.</summary>
        public Object objectReferenceValue {
            get {
                if(node.kind == NodeKind.Script) return SerializedValues.ScriptOf(so.targetObject);
                var obj = Get<Object>(SerializedPropertyType.ObjectReference);
                return obj == null ? null : obj;
            }
            set {
                if(node.kind == NodeKind.Script || propertyType != SerializedPropertyType.ObjectReference) return;
                if(value == null) Set((object)null);
                else if(node.type.IsInstanceOfType(value)) Set((object)value);
            }
        }

        /// <summary>GetInstanceID() of the referenced object, 0 for none. Setting 0 clears the reference; other ids are ignored (no id registry).</summary>
        public int objectReferenceInstanceIDValue {
            get { var obj = objectReferenceValue; return obj == null ? 0 : obj.GetInstanceID(); }
            set { if(value == 0) objectReferenceValue = null; }
        }

        /// <summary>The enum's names in declaration order.</summary>
        public string[] enumNames {
            get {
                if(propertyType != SerializedPropertyType.Enum) return new string[0];
                var fields = SerializedValues.EnumFields(node.type);
                var names = new string[fields.Length];
                for(int i = 0; i < fields.Length; i++) names[i] = fields[i].Name;
                return names;
            }
        }

        /// <summary>Index of the current value in enumNames, -1 when the value is not one of the names.</summary>
        public int enumValueIndex {
            get {
                object v = propertyType == SerializedPropertyType.Enum ? Value : null;
                if(v == null) return -1;
                var fields = SerializedValues.EnumFields(node.type);
                for(int i = 0; i < fields.Length; i++) if(Equals(fields[i].GetValue(null), v)) return i;
                return -1;
            }
            set {
                if(propertyType != SerializedPropertyType.Enum) return;
                var fields = SerializedValues.EnumFields(node.type);
                if(value >= 0 && value < fields.Length) Set(fields[value].GetValue(null));
            }
        }

        // ---- arrays and lists ----

        private PropertyNode ArrayNode {
            get {
                if(node.kind == NodeKind.ArrayWrapper) return node.parent;
                if(node.kind == NodeKind.ArraySize) return node.parent.parent;
                return node.isCollection ? node : null;
            }
        }

        /// <summary>Setting it truncates, or appends copies of the last element (default values when empty), as Unity does.</summary>
        public int arraySize {
            get { var array = ArrayNode; return array == null ? 0 : array.Count(so.targetObject); }
            set {
                if(value < 0) return;
                EditArray(items => {
                    if(items.Count == value) return false;
                    if(items.Count > value) items.RemoveRange(value, items.Count - value);
                    else {
                        object model = items.Count > 0 ? items[items.Count - 1] : null;
                        bool copy = items.Count > 0;
                        while(items.Count < value) items.Add(NewElement(copy, model));
                    }
                    return true;
                });
            }
        }

        /// <summary>Inserts a copy of the element at index (of the last element when index == arraySize; default values when empty).</summary>
        public void InsertArrayElementAtIndex(int index) {
            EditArray(items => {
                if(index < 0 || index > items.Count) return false;
                bool copy = items.Count > 0;
                items.Insert(index, NewElement(copy, copy ? items[Math.Min(index, items.Count - 1)] : null));
                return true;
            });
        }

        public void DeleteArrayElementAtIndex(int index) {
            EditArray(items => {
                if(index < 0 || index >= items.Count) return false;
                items.RemoveAt(index);
                return true;
            });
        }

        /// <summary>Returns false when either index is out of range.</summary>
        public bool MoveArrayElement(int srcIndex, int dstIndex) {
            int size = arraySize;
            if(ArrayNode == null || srcIndex < 0 || srcIndex >= size || dstIndex < 0 || dstIndex >= size) return false;
            if(srcIndex == dstIndex) return true;
            EditArray(items => {
                object item = items[srcIndex];
                items.RemoveAt(srcIndex);
                items.Insert(dstIndex, item);
                return true;
            });
            return true;
        }

        /// <summary>Null when this is not an array or list, or the index is out of range.</summary>
        public SerializedProperty GetArrayElementAtIndex(int index) {
            var array = ArrayNode;
            if(array == null || index < 0) return null;
            return Find(so, array, "Array.data[" + index.ToString(CultureInfo.InvariantCulture) + "]");
        }

        private object NewElement(bool copy, object model) {
            Type elementType = SerializedValues.ElementType(ArrayNode.type);
            return copy ? SerializedValues.DeepCopy(model, elementType, 0) : SerializedValues.ZeroDefault(elementType, 0);
        }

        /// <summary>Edits the elements as a list; writes the array or list back (creating it if it was null) when edit returns true.</summary>
        private void EditArray(Func<List<object>, bool> edit) {
            var array = ArrayNode;
            object target = so.targetObject;
            if(array == null || !array.Exists(target)) return;
            var collection = (IList)array.Read(target);
            var items = new List<object>();
            foreach(object item in collection) items.Add(item);
            if(!edit(items)) return;
            if(array.type.IsArray) {
                var newArray = Array.CreateInstance(array.type.GetElementType(), items.Count);
                for(int i = 0; i < items.Count; i++) newArray.SetValue(items[i], i);
                collection = newArray;
            } else {
                collection.Clear();
                foreach(object item in items) collection.Add(item);
            }
            if(array.Write(target, collection)) so.modified = true;
        }

        // ---- navigation ----

        public SerializedProperty FindPropertyRelative(string relativePropertyPath) { return Find(so, node, relativePropertyPath); }

        /// <summary>A second cursor at the same place; moving one leaves the other where it is.</summary>
        public SerializedProperty Copy() { return new SerializedProperty(so, node); }

        /// <summary>
        /// Moves to the next property in Unity's order: into the children first when enterChildren (an array's child is
        /// Array, whose children are size, data[0], data[1]...), else to the next sibling or the parent's next sibling.
        /// Returns false at the end (the property then stays where it was).
        /// </summary>
        public bool Next(bool enterChildren) {
            object target = so.targetObject;
            PropertyNode n = node;
            if(enterChildren && n.ChildCount(target) > 0) {
                node = n.ChildAt(0);
                return true;
            }
            for(; n.parent != null; n = n.parent) {
                if(n.order + 1 < n.parent.ChildCount(target)) {
                    node = n.parent.ChildAt(n.order + 1);
                    return true;
                }
            }
            return false;
        }
    }

    internal enum NodeKind { Root, Field, Script, ArrayWrapper, ArraySize, Element }

    /// <summary>
    /// One property path of a type's serialized layout, shared by all SerializedObjects of that type. It holds no
    /// values: Read and Write walk from the target object down the path every time.
    /// </summary>
    internal sealed class PropertyNode {
        private const int MaxClassDepth = 10;  // Unity stops serializing nested classes at depth 10
        private static readonly Dictionary<Type, PropertyNode> roots = new Dictionary<Type, PropertyNode>();

        public NodeKind kind;
        public PropertyNode parent;
        public string path, name, typeName;
        public int depth, order, index;
        public Type type;
        public FieldInfo field;
        public SerializedPropertyType propertyType;
        public bool isCollection, hasScript;
        private List<FieldInfo> fields;  // the serialized fields that are children, or null
        private Dictionary<string, PropertyNode> children;

        public static PropertyNode Root(Type type) {
            lock(roots) {
                PropertyNode n;
                if(roots.TryGetValue(type, out n)) return n;
                n = new PropertyNode { kind = NodeKind.Root, path = "", name = "Base", typeName = type.Name, depth = -1, type = type };
                n.fields = SerializedValues.SerializedFields(type);
                for(Type t = type; t != null; t = t.BaseType) {
                    if(t.FullName == "UnityEngine.MonoBehaviour" || t.FullName == "UnityEngine.ScriptableObject") n.hasScript = true;
                }
                roots[type] = n;
                return n;
            }
        }

        public PropertyNode Child(string segment) {
            lock(roots) {
                if(children == null) children = new Dictionary<string, PropertyNode>();
                PropertyNode n;
                if(!children.TryGetValue(segment, out n)) children[segment] = n = MakeChild(segment);
                return n;
            }
        }

        private PropertyNode MakeChild(string segment) {
            if(kind == NodeKind.ArrayWrapper) {
                if(segment == "size") return New(NodeKind.ArraySize, segment, typeof(int), field, 0);
                int i;
                if(segment.StartsWith("data[", StringComparison.Ordinal) && segment.EndsWith("]", StringComparison.Ordinal)
                   && int.TryParse(segment.Substring(5, segment.Length - 6), NumberStyles.None, CultureInfo.InvariantCulture, out i)) {
                    var element = New(NodeKind.Element, segment, SerializedValues.ElementType(type), field, i + 1);
                    element.index = i;
                    return element;
                }
                return null;
            }
            if(isCollection) return segment == "Array" ? New(NodeKind.ArrayWrapper, segment, type, field, 0) : null;
            int offset = hasScript ? 1 : 0;
            if(hasScript && segment == "m_Script") return New(NodeKind.Script, segment, typeof(Object), null, 0);
            if(fields == null) return null;
            for(int i = 0; i < fields.Count; i++) {
                if(fields[i].Name == segment) return New(NodeKind.Field, segment, fields[i].FieldType, fields[i], i + offset);
            }
            return null;
        }

        private PropertyNode New(NodeKind kind, string name, Type type, FieldInfo field, int order) {
            var n = new PropertyNode { kind = kind, parent = this, name = name, type = type, field = field, order = order, depth = depth + 1 };
            n.path = path.Length == 0 ? name : path + "." + name;
            n.isCollection = (kind == NodeKind.Field || kind == NodeKind.Element || kind == NodeKind.ArrayWrapper) && SerializedValues.IsCollection(type);
            switch(kind) {
                case NodeKind.Script: n.propertyType = SerializedPropertyType.ObjectReference; n.typeName = "PPtr<MonoScript>"; break;
                case NodeKind.ArrayWrapper: n.propertyType = SerializedPropertyType.Generic; n.typeName = "Array"; break;
                case NodeKind.ArraySize: n.propertyType = SerializedPropertyType.ArraySize; n.typeName = "int"; break;
                default:
                    n.propertyType = n.isCollection ? SerializedPropertyType.Generic : SerializedValues.Classify(type);
                    n.typeName = n.isCollection ? "vector" : SerializedValues.TypeName(type, n.propertyType);
                    if(!n.isCollection && SerializedValues.HasFieldChildren(type, n.propertyType) && (type.IsValueType || n.depth < MaxClassDepth))
                        n.fields = SerializedValues.SerializedFields(type);
                    break;
            }
            return n;
        }

        public int ChildCount(object target) {
            if(isCollection && kind != NodeKind.ArrayWrapper) return 1;
            if(kind == NodeKind.ArrayWrapper) return 1 + Count(target);
            return (hasScript ? 1 : 0) + (fields == null ? 0 : fields.Count);
        }

        public PropertyNode ChildAt(int k) {
            if(kind == NodeKind.ArrayWrapper) return Child(k == 0 ? "size" : "data[" + (k - 1).ToString(CultureInfo.InvariantCulture) + "]");
            if(isCollection) return Child("Array");
            if(hasScript) {
                if(k == 0) return Child("m_Script");
                k--;
            }
            return Child(fields[k].Name);
        }

        /// <summary>Number of elements, for an array or list node (or its Array node).</summary>
        public int Count(object target) {
            var list = Read(target) as IList;
            return list == null ? 0 : list.Count;
        }

        /// <summary>Whether the path leads to a value now (an element index may be past the end).</summary>
        public bool Exists(object target) {
            if(parent == null) return true;
            object container = parent.Read(target);
            if(container == null) return false;
            return kind != NodeKind.Element || index < ((IList)container).Count;
        }

        /// <summary>The value at this path, or null when the path does not lead to a value. A null array, list or
        /// serializable class reads as a new empty one (not stored until something is written into it).</summary>
        public object Read(object target) {
            switch(kind) {
                case NodeKind.Root: return target;
                case NodeKind.ArrayWrapper: return parent.Read(target);
                case NodeKind.ArraySize: {
                    var list = parent.Read(target) as IList;
                    return list == null ? null : (object)list.Count;
                }
                case NodeKind.Field: {
                    object container = parent.Read(target);
                    return container == null ? null : FixNull(field.GetValue(container));
                }
                case NodeKind.Element: {
                    var list = parent.Read(target) as IList;
                    return list == null || index >= list.Count ? null : FixNull(list[index]);
                }
                default: return null;
            }
        }

        private object FixNull(object value) {
            if(value != null || type.IsValueType) return value;
            return isCollection || fields != null ? SerializedValues.New(type) : null;
        }

        /// <summary>Stores value at this path and writes each containing struct, array or new object back up the chain.</summary>
        public bool Write(object target, object value) {
            switch(kind) {
                case NodeKind.ArrayWrapper: return parent.Write(target, value);
                case NodeKind.Field: {
                    object container = parent.Read(target);
                    if(container == null) return false;
                    field.SetValue(container, value);
                    return parent.kind == NodeKind.Root || parent.Write(target, container);
                }
                case NodeKind.Element: {
                    var list = parent.Read(target) as IList;
                    if(list == null || index >= list.Count) return false;
                    list[index] = value;
                    return parent.Write(target, list);
                }
                default: return false;
            }
        }
    }

    /// <summary>Unity's serialization rules and value helpers.</summary>
    internal static class SerializedValues {
        private static readonly Dictionary<Type, List<FieldInfo>> fieldCache = new Dictionary<Type, List<FieldInfo>>();
        private static readonly string[] builtIns = { "Vector2", "Vector3", "Vector4", "Quaternion", "Color", "Rect", "Bounds", "AnimationCurve", "Gradient", "LayerMask" };

        public static bool IsCollection(Type t) {
            return t.IsArray ? t.GetArrayRank() == 1 : t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);
        }

        public static Type ElementType(Type t) { return t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0]; }

        private static bool IsUnityNamespace(Type t) { return t.Namespace != null && (t.Namespace == "UnityEngine" || t.Namespace.StartsWith("UnityEngine.", StringComparison.Ordinal)); }

        /// <summary>Whether Unity serializes a field of this type.</summary>
        public static bool IsSerializable(Type t) {
            if(t.IsPrimitive) return t != typeof(IntPtr) && t != typeof(UIntPtr);
            if(t == typeof(string) || t.IsEnum || typeof(Object).IsAssignableFrom(t)) return true;
            if(IsCollection(t)) return !IsCollection(ElementType(t)) && IsSerializable(ElementType(t));
            if(t.IsArray || t.IsAbstract || t.IsInterface || t.IsPointer || t.ContainsGenericParameters || typeof(Delegate).IsAssignableFrom(t)) return false;
            if(t.Namespace != null && (t.Namespace == "System" || t.Namespace.StartsWith("System.", StringComparison.Ordinal))) return false;
            // Unity's own serializable types (ColorBlock, UnityEvent...) are taken even if a stand-in omits [Serializable].
            return t.IsDefined(typeof(SerializableAttribute), false) || IsUnityNamespace(t);
        }

        /// <summary>Public fields and [SerializeField] ones, not static, const, readonly or [NonSerialized], base classes first.</summary>
        public static List<FieldInfo> SerializedFields(Type type) {
            lock(fieldCache) {
                List<FieldInfo> result;
                if(fieldCache.TryGetValue(type, out result)) return result;
                var chain = new List<Type>();
                for(Type t = type; t != null && t != typeof(object); t = t.BaseType) chain.Insert(0, t);
                result = new List<FieldInfo>();
                foreach(Type t in chain) {
                    foreach(FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
                        if(f.IsInitOnly || f.IsLiteral || f.IsDefined(typeof(NonSerializedAttribute), false)) continue;
                        if(!f.IsPublic && !f.IsDefined(typeof(SerializeField), false)) continue;
                        if(IsSerializable(f.FieldType)) result.Add(f);
                    }
                }
                fieldCache[type] = result;
                return result;
            }
        }

        public static SerializedPropertyType Classify(Type t) {
            if(t == typeof(bool)) return SerializedPropertyType.Boolean;
            if(t == typeof(char)) return SerializedPropertyType.Character;
            if(t == typeof(float) || t == typeof(double)) return SerializedPropertyType.Float;
            if(t == typeof(string)) return SerializedPropertyType.String;
            if(t.IsEnum) return SerializedPropertyType.Enum;
            if(t.IsPrimitive) return SerializedPropertyType.Integer;
            if(typeof(Object).IsAssignableFrom(t)) return SerializedPropertyType.ObjectReference;
            if(t.Namespace == "UnityEngine" && Array.IndexOf(builtIns, t.Name) >= 0)
                return (SerializedPropertyType)Enum.Parse(typeof(SerializedPropertyType), t.Name);
            return SerializedPropertyType.Generic;
        }

        /// <summary>Serializable classes and structs, and the vector-like built-ins (x, y... as children).</summary>
        public static bool HasFieldChildren(Type t, SerializedPropertyType propertyType) {
            switch(propertyType) {
                case SerializedPropertyType.Generic:
                case SerializedPropertyType.Vector2:
                case SerializedPropertyType.Vector3:
                case SerializedPropertyType.Vector4:
                case SerializedPropertyType.Quaternion:
                case SerializedPropertyType.Color:
                case SerializedPropertyType.Rect:
                case SerializedPropertyType.Bounds: return true;
                default: return false;
            }
        }

        public static string TypeName(Type t, SerializedPropertyType propertyType) {
            switch(propertyType) {
                case SerializedPropertyType.Integer:
                    switch(Type.GetTypeCode(t)) {
                        case TypeCode.Int32: return "int";
                        case TypeCode.UInt32: return "uint";
                        case TypeCode.Int64: return "long";
                        case TypeCode.UInt64: return "ulong";
                        case TypeCode.Int16: return "short";
                        case TypeCode.UInt16: return "ushort";
                        case TypeCode.Byte: return "UInt8";
                        default: return "SInt8";
                    }
                case SerializedPropertyType.Boolean: return "bool";
                case SerializedPropertyType.Character: return "char";
                case SerializedPropertyType.Float: return t == typeof(double) ? "double" : "float";
                case SerializedPropertyType.String: return "string";
                case SerializedPropertyType.Enum: return "Enum";
                case SerializedPropertyType.ObjectReference: return "PPtr<$" + t.Name + ">";
                case SerializedPropertyType.Rect: return "Rectf";
                case SerializedPropertyType.Bounds: return "AABB";
                case SerializedPropertyType.Quaternion: return "Quaternionf";
                case SerializedPropertyType.LayerMask: return "BitField";
                default: return t.Name;
            }
        }

        public static FieldInfo[] EnumFields(Type enumType) { return enumType.GetFields(BindingFlags.Public | BindingFlags.Static); }

        public static long ToLong(object v) {
            var c = (IConvertible)v;
            return Type.GetTypeCode(v.GetType()) == TypeCode.UInt64 ? unchecked((long)c.ToUInt64(null)) : c.ToInt64(null);
        }

        /// <summary>value as the integer (or enum) type t, truncated like a C# unchecked cast.</summary>
        public static object FromLong(Type t, long v) {
            Type u = t.IsEnum ? Enum.GetUnderlyingType(t) : t;
            object r;
            unchecked {
                switch(Type.GetTypeCode(u)) {
                    case TypeCode.SByte: r = (sbyte)v; break;
                    case TypeCode.Byte: r = (byte)v; break;
                    case TypeCode.Int16: r = (short)v; break;
                    case TypeCode.UInt16: r = (ushort)v; break;
                    case TypeCode.Char: r = (char)v; break;
                    case TypeCode.Int32: r = (int)v; break;
                    case TypeCode.UInt32: r = (uint)v; break;
                    case TypeCode.UInt64: r = (ulong)v; break;
                    default: r = v; break;
                }
            }
            return t.IsEnum ? Enum.ToObject(t, r) : r;
        }

        /// <summary>Reads (set == null) the int mask of a boxed LayerMask, or returns a copy with the mask set.</summary>
        public static object MaskMember(Type t, object mask, int? set) {
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
            PropertyInfo p = t.GetProperty("value", flags);
            FieldInfo f = p == null ? t.GetField("m_Mask", flags) : null;
            if(set == null) return p != null ? p.GetValue(mask) : f != null ? f.GetValue(mask) : 0;
            object copy = RuntimeHelpers.GetObjectValue(mask);
            if(p != null && p.CanWrite) p.SetValue(copy, set.Value); else if(f != null) f.SetValue(copy, FromLong(f.FieldType, set.Value));
            return copy;
        }

        /// <summary>The MonoScript of a MonoBehaviour or ScriptableObject, if the stand-in has a MonoScript.FromXxx.</summary>
        public static Object ScriptOf(Object target) {
            Type monoScript = typeof(SerializedObject).Assembly.GetType("UnityEditor.MonoScript");
            if(monoScript == null) return null;
            foreach(MethodInfo m in monoScript.GetMethods(BindingFlags.Public | BindingFlags.Static)) {
                if(m.Name != "FromMonoBehaviour" && m.Name != "FromScriptableObject") continue;
                var parameters = m.GetParameters();
                if(parameters.Length == 1 && parameters[0].ParameterType.IsInstanceOfType(target)) return m.Invoke(null, new object[] { target }) as Object;
            }
            return null;
        }

        /// <summary>A new instance (constructor run, if it has a parameterless one); an empty array or list.</summary>
        public static object New(Type t) {
            if(t.IsArray) return Array.CreateInstance(t.GetElementType(), 0);
            if(t.IsValueType) return Activator.CreateInstance(t);
            if(t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
                return Activator.CreateInstance(t, true);
            return RuntimeHelpers.GetUninitializedObject(t);
        }

        /// <summary>What Unity gives a new element of an empty array: serialized fields zero, "", empty, null.</summary>
        public static object ZeroDefault(Type t, int depth) {
            if(t == typeof(string)) return "";
            if(typeof(Object).IsAssignableFrom(t)) return null;
            if(t.IsPrimitive || t.IsEnum || IsCollection(t)) return New(t);
            object o = New(t);
            if(Classify(t) == SerializedPropertyType.Generic && depth < 10) {
                foreach(FieldInfo f in SerializedFields(t)) f.SetValue(o, ZeroDefault(f.FieldType, depth + 1));
            }
            return o;
        }

        /// <summary>A copy by serialized value (as Unity duplicates an element): object references shared, the rest copied.</summary>
        public static object DeepCopy(object v, Type t, int depth) {
            if(v == null || t.IsPrimitive || t.IsEnum || t == typeof(string) || v is Object) return v;
            if(IsCollection(t)) {
                var source = (IList)v;
                Type e = ElementType(t);
                IList copy = t.IsArray ? (IList)Array.CreateInstance(e, source.Count) : (IList)New(t);
                for(int i = 0; i < source.Count; i++) {
                    object item = DeepCopy(source[i], e, depth + 1);
                    if(t.IsArray) copy[i] = item; else copy.Add(item);
                }
                return copy;
            }
            if(t.IsValueType && (Classify(t) != SerializedPropertyType.Generic || depth >= 10)) return v;
            if(depth >= 10) return null;
            object o = t.IsValueType ? RuntimeHelpers.GetObjectValue(v) : New(t);  // a struct starts as a copy of itself
            foreach(FieldInfo f in SerializedFields(t)) f.SetValue(o, DeepCopy(f.GetValue(v), f.FieldType, depth + 1));
            return o;
        }
    }
}
