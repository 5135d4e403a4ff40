using UnityEngine;
using UnityEditor;
using System;
using System.Reflection;

namespace Rewired.Editor.EditorUtils {

    /// <summary>
    /// Useful methods for retrieving and editing serialized properties.
    /// </summary>
    [CustomObfuscation(rename = false)]
    [CustomClassObfuscation(renamePubIntMembers = false, renamePrivateMembers = true)]
    static internal class SerializedObjectTools {
        /// <summary>
        /// Walks every property of the object with includeChildren, so nested fields are listed.
        /// Update runs first so the values match the current target state.
        /// </summary>
        public static void LogProperties(SerializedObject so, bool includeChildren = true) {
            so.Update();
            var serializedProperty = so.GetIterator();
            do {
                Logger.Log("name = " + serializedProperty.name
                                + " type = " + serializedProperty.type + "");
            } while(serializedProperty.Next(includeChildren));
        }

        ///<summary>Log all of the SerialziedProperty's values.<para></para>
        ///If the SerialziedProperty is an array then call SerializedObjectTools.LogProperties to log the properties of the children of the array.</summary>
        public static void LogAllValues(SerializedProperty serializedProperty) {
            // This reads every typed value getter, whether or not it matches the property's type.
            // It is meant for debugging only.
            Logger.Log("PROPERTY: name = " + serializedProperty.name + " type = " + serializedProperty.type);
            Logger.Log("animationCurveValue = " + serializedProperty.animationCurveValue);
            Logger.Log("arraySize = " + serializedProperty.arraySize);
            Logger.Log("boolValue = " + serializedProperty.boolValue);
            Logger.Log("boundsValue = " + serializedProperty.boundsValue);
            Logger.Log("colorValue = " + serializedProperty.colorValue);
            Logger.Log("depth = " + serializedProperty.depth);
            Logger.Log("editable = " + serializedProperty.editable);
            Logger.Log("enumNames = " + serializedProperty.enumNames);
            Logger.Log("enumValueIndex = " + serializedProperty.enumValueIndex);
            Logger.Log("floatValue = " + serializedProperty.floatValue);
            Logger.Log("hasChildren = " + serializedProperty.hasChildren);
            Logger.Log("hasMultipleDifferentValues = " + serializedProperty.hasMultipleDifferentValues);
            Logger.Log("hasVisibleChildren = " + serializedProperty.hasVisibleChildren);
            Logger.Log("intValue = " + serializedProperty.intValue);
            Logger.Log("isAnimated = " + serializedProperty.isAnimated);
            Logger.Log("isArray = " + serializedProperty.isArray);
            Logger.Log("isExpanded = " + serializedProperty.isExpanded);
            Logger.Log("isInstantiatedPrefab = " + serializedProperty.isInstantiatedPrefab);
            Logger.Log("name = " + serializedProperty.name);
            Logger.Log("objectReferenceInstanceIDValue = " + serializedProperty.objectReferenceInstanceIDValue);
            Logger.Log("objectReferenceValue = " + serializedProperty.objectReferenceValue);
            Logger.Log("prefabOverride = " + serializedProperty.prefabOverride);
            Logger.Log("propertyPath = " + serializedProperty.propertyPath);
            Logger.Log("propertyType = " + serializedProperty.propertyType);
            Logger.Log("quaternionValue = " + serializedProperty.quaternionValue);
            Logger.Log("rectValue = " + serializedProperty.rectValue);
            Logger.Log("serializedObject = " + serializedProperty.serializedObject);
            Logger.Log("stringValue = " + serializedProperty.stringValue);
            Logger.Log("tooltip = " + serializedProperty.tooltip);
            Logger.Log("type = " + serializedProperty.type);
            Logger.Log("vector2Value = " + serializedProperty.vector2Value);
            Logger.Log("vector3Value = " + serializedProperty.vector3Value);
        }

        /// <summary>
        /// Tries to get SerializedProperty for given variable path.
        /// </summary>
        /// <param name="obj">Object.</param>
        /// <param name="variablePath">Full path to variable e.g. data.colorScheme[10].color.r.</param>
        /// <param name="property">Output SerializedProperty</param>
        /// <returns>Returns true if the object variable found in provided obj, otherwise false.</returns>
        public static bool TryGetSerializedProperty(UnityEngine.Object obj, string variablePath, out SerializedProperty property) {
            // A new SerializedObject is made on each call and refreshed before the lookup. The
            // returned property is tied to that new object and not to any editor's own object.
            if(obj == null) {
                property = null;
                return false;
            }
            var so = new SerializedObject(obj);

            so.Update();
            property = so.FindProperty(variablePath);

            return property != null;
        }

        /// <summary>
        /// Tries to get SerializedProperty for given variable path.
        /// </summary>
        /// <param name="so"></param>
        /// <param name="variablePath">Full path to variable e.g. data.colorScheme[10].color.r.</param>
        /// <param name="property">Output SerializedProperty</param>
        /// <returns>Returns true if the object variable found in provided obj, otherwise false.</returns>
        public static bool TryGetSerializedProperty(SerializedObject so, string variablePath, out SerializedProperty property) {
            if(so == null) {
                property = null;
                return false;
            }

            property = so.FindProperty(variablePath);

            return property != null;
        }

        /// <summary>
        /// Gets the SerializedProperty for given variable path.
        /// </summary>
        /// <param name="obj">Object.</param>
        /// <param name="variablePath">Full path to variable e.g. data.colorScheme[10].color.r.</param>
        public static SerializedProperty GetSerializedProperty(UnityEngine.Object obj, string variablePath) {
            // A null obj is not checked here, unlike the Try variant. A missing path is logged and
            // gives null instead of throwing.
            var so = new SerializedObject(obj);
            return GetSerializedProperty(so, variablePath);
        }

        /// <summary>
        /// Gets the SerializedProperty for given variable path.
        /// </summary>
        /// <param name="so">SerializedObject.</param>
        /// <param name="variablePath">Full path to variable e.g. data.colorScheme[10].color.r.</param>
        public static SerializedProperty GetSerializedProperty(SerializedObject so,  string variablePath) {
            var property = so.FindProperty(variablePath);

            if(property == null) {
                Logger.Log("Error getting serialized property! Variable path: \""+ variablePath + "\" not found in object!");
                return null;
            }

            return property;
        }

        /// <summary>
        /// Gets the serialized property relative to another serialized property. This is the same as calling SerializedProperty.FindRelative(string relativePropertyPath), but it logs an error if the SerializedProperty is null rather than crashing with a System.NullReferenceException.
        /// </summary>
        /// <param name="sp">SerializedProeprty.</param>
        /// <param name="variablePath">Full path to variable e.g. data.colorScheme[10].color.r.</param>
        public static SerializedProperty GetSerializedPropertyRelative(SerializedProperty sp, string variablePath) {
            var property = sp.FindPropertyRelative(variablePath);

            if(property == null) {
                Logger.Log("Error getting serialized property! Variable path: \""+ variablePath + "\" not found in object!");
                return null;
            }

            return property;
        }

        /// <summary>
        /// Gets the serialized property value at the variable path for given object. 
        /// 
        /// NOTE: Some types are not supported and will throw an exception (System.NotImplementedException). You can prevent this by using TryGetSerializedProperty those exceptions.
        /// </summary>
        /// <param name="obj">Object.</param>
        /// <param name="variablePath">Full path to variable e.g. data.colorScheme[10].color.r.</param>
        /// <param name="type">The type of the property to get.</param>
        /// <returns>Serialized property value</returns>
        public static object GetSerializedPropertyValue(UnityEngine.Object obj, string variablePath, SerializedPropertyType type) {
            
            // Returns null when the path is not found, so a null result can mean either a missing
            // path or a null object reference.
            var property = GetSerializedProperty(obj, variablePath);
            if(property == null) return null;

            return GetSerializedPropertyValue(property, type);
        }

        /// <summary>
        /// Gets the serialized property value at the variable path for given object. 
        /// 
        /// NOTE: Some types are not supported and will throw an exception (System.NotImplementedException). You can prevent this by using TryGetSerializedProperty those exceptions.
        /// </summary>
        /// <param name="sp">SerializedProeprty.</param>
        /// <param name="type">The type of the property to get.</param>
        /// <returns>Serialized property value</returns>
        public static object GetSerializedPropertyValue(SerializedProperty sp, SerializedPropertyType type) {

            if(sp == null) {
                return null;
            }

            // Only the cases that return a value are supported. Every other type, including Color,
            // throws NotImplementedException. Callers pass the type on its own, so it must match
            // the property's real type.
            switch(type) {
                case SerializedPropertyType.ArraySize: return sp.arraySize;
                case SerializedPropertyType.Boolean: return sp.boolValue;
                case SerializedPropertyType.Character: throw new NotImplementedException();
                case SerializedPropertyType.Enum: throw new NotImplementedException();
                case SerializedPropertyType.Float: return sp.floatValue;
                case SerializedPropertyType.Generic: throw new NotImplementedException();
                case SerializedPropertyType.Integer: return sp.intValue;
                // A LayerMask is stored as an int mask, so it is read through intValue.
                case SerializedPropertyType.LayerMask: return sp.intValue;
                case SerializedPropertyType.ObjectReference: return sp.objectReferenceValue;
                case SerializedPropertyType.String: return sp.stringValue;
                case SerializedPropertyType.Vector2: return sp.vector2Value;
                case SerializedPropertyType.Vector3: return sp.vector3Value;
                case SerializedPropertyType.Vector4: throw new NotImplementedException();
                case SerializedPropertyType.Rect: return sp.rectValue;
                case SerializedPropertyType.AnimationCurve: return sp.animationCurveValue;
                case SerializedPropertyType.Bounds: throw new NotImplementedException();
                case SerializedPropertyType.Gradient: throw new NotImplementedException();
                case SerializedPropertyType.Quaternion: return sp.quaternionValue;
                case SerializedPropertyType.ExposedReference: throw new NotImplementedException();
                default: throw new NotImplementedException();
            }
        }
        
        /// <summary>
        /// Gets the serialized property value at the variable path for given object. 
        /// 
        /// NOTE: Some types are not supported and will throw an exception (System.NotImplementedException). You can prevent this by using TryGetSerializedProperty those exceptions.
        /// </summary>
        /// <param name="obj">Object.</param>
        /// <param name="variablePath">Full path to variable e.g. data.colorScheme[10].color.r.</param>
        /// <param name="index">Serialized property array index</param>
        /// <param name="type">The type of the property to get.</param>
        /// <returns>Serialized property value</returns>
        public static object GetSerializedPropertyValueFromArray(UnityEngine.Object obj, string variablePath, int index, SerializedPropertyType type) {
            var so = new SerializedObject(obj);
            var property = so.FindProperty(variablePath);

            if(property == null) {
                Logger.Log("Error getting serialized property! Variable path: \""+ variablePath + "\" not found in object!");
                return null;
            }

            // The update comes after the lookup but before the array checks, so the size and
            // element values are read from fresh data.
            so.Update();

            if(property.isArray == false) {
                Logger.Log("Error! SerializedProperty is not an array!");
                return null;
            }

            // Indexes are checked against the current size. Negative or too-large indexes log an
            // error and return null instead of throwing.
            if(index < 0 || index >= property.arraySize) {
                Logger.Log("Error! Index is out of bounds!");
                return null;
            }

            property = property.GetArrayElementAtIndex(index);
            return GetSerializedPropertyValue(property, type);
        }

        /// <summary>
        /// Sets the serialized property value at the variable path for given object.
        /// 
        /// NOTE: Unsupported property types are not set and a message is logged instead.
        /// </summary>
        /// <param name="obj">Object.</param>
        /// <param name="variablePath">Full path to variable e.g. data.colorScheme[10].color.r.</param>
        /// <param name="variableValue">Value you want to set for the property.</param>
        public static void SetSerializedProperty(UnityEngine.Object obj, string variablePath, object variableValue) {
            var so = new SerializedObject(obj);

            SerializedProperty property = so.FindProperty(variablePath);
            if(property == null) {
                Logger.Log("Error setting serialized property! Variable path: \"" + variablePath + "\" not found in object!");
                return;
            }

            // The object is refreshed first so that the write and apply start from the target's
            // current state. The change is applied only on this temporary object.
            so.Update();
            WrapSerializedProperty(property, variableValue);
            so.ApplyModifiedProperties();
        }

        /// <summary>
        /// Sets the serialized property value at the variable path for given object.
        /// 
        /// NOTE: Unsupported property types are not set and a message is logged instead.
        /// </summary>
        /// <param name="sp">SerializedProeprty.</param>
        /// <param name="variableValue">Value you want to set for the property.</param>
        public static void SetSerializedProperty(SerializedProperty sp, object variableValue) {
            // Changes are applied only when the write succeeded. An unsupported type leaves the
            // object with nothing pending from this call.
            if(WrapSerializedProperty(sp, variableValue))
                sp.serializedObject.ApplyModifiedProperties();
        }

        /// <summary>
        /// Gets the serialized property value in an array at the variable path for given object.
        /// </summary>
        /// <param name="sp">SerializedProeprty.</param>
        /// <param name="index">Index in array.</param>
        /// <returns>Serialized property at the array index</returns>
        public static SerializedProperty GetSerializedPropertyAtArrayIndex(SerializedProperty sp, int index) {
            if(sp == null) {
                return null;
            }

            if(sp.isArray == false) {
                Logger.Log("SerializedProperty is not an array!");
                return null;
            }

            if(index < 0 || index >= sp.arraySize) {
                Logger.Log("Error! Index is out of bounds!");
                return null;
            }

            return sp.GetArrayElementAtIndex(index);
        }

        /// <summary>
        /// Sets the size of an array in the SerializedProperty.
        /// </summary>
        /// <param name="obj">Object.</param>
        /// <param name="variablePath">Full path to variable e.g. data.colorScheme[10].color.r.</param>
        /// <param name="size">Size.</param>
        public static void SetArraySize(UnityEngine.Object obj, string variablePath, int size) {
            var so = new SerializedObject(obj);

            SerializedProperty property = so.FindProperty(variablePath);
            if(property == null) {
                Logger.Log("Error setting serialized property! Variable path: \"" + variablePath + "\" not found in object!");
                return;
            }

            if(property.isArray == false) {
                Logger.Log("SerializedProperty is not an array!");
                return;
            }

            so.Update();

            // A smaller size cuts items off the end, and a larger size adds new items at the end.
            property.arraySize = size;

            so.ApplyModifiedProperties();
        }

        /// <summary>
        /// Sets the size of an array in the given SerializedProperty.
        /// </summary>
        /// <param name="sp">SerializedProeprty.</param>
        /// <param name="size">Size.</param>
        public static void SetArraySize(SerializedProperty sp, int size) {
            if(sp == null) {
                return;
            }

            if(sp.isArray == false) {
                Logger.Log("SerializedProperty is not an array!");
                return;
            }

            var so = sp.serializedObject;

            // Update runs before the write. Pending changes on this SerializedObject that were not
            // applied are therefore discarded.
            so.Update();

            sp.arraySize = size;

            so.ApplyModifiedProperties();
        }

        /// <summary>
        /// Inserts the array element at the variable path and index for the given object.
        /// </summary>
        /// <param name="obj">Object.</param>
        /// <param name="variablePath">Full path to variable e.g. data.colorScheme[10].color.r.</param>
        /// <param name="index">Index.</param>
        public static void InsertArrayElementAtIndex(UnityEngine.Object obj, string variablePath, int index) {
            var so = new SerializedObject(obj);

            SerializedProperty property = so.FindProperty(variablePath);
            if(property == null) {
                Logger.Log("Error setting serialized property! Variable path: \"" + variablePath + "\" not found in object!");
                return;
            }

            if(property.isArray == false) {
                Logger.Log("SerializedProperty is not an array!");
                return;
            }

            so.Update();

            property.InsertArrayElementAtIndex(index);
            so.ApplyModifiedProperties();
        }

        /// <summary>
        /// Moves an array element in an array to a different index for the given object.
        /// </summary>
        /// <param name="obj">Object.</param>
        /// <param name="variablePath">Full path to variable e.g. data.colorScheme[10].color.r.</param>
        /// <param name="srcIndex">Index to move from.</param>
        /// <param name="dstIndex">Index to move to.</param>
        public static void MoveArrayElement(UnityEngine.Object obj, string variablePath, int srcIndex, int dstIndex) {
            var so = new SerializedObject(obj);

            SerializedProperty property = so.FindProperty(variablePath);
            if(property == null) {
                Logger.Log("Error setting serialized property! Variable path: \"" + variablePath + "\" not found in object!");
                return;
            }

            if(property.isArray == false) {
                Logger.Log("SerializedProperty is not an array!");
                return;
            }

            so.Update();

            property.MoveArrayElement(srcIndex, dstIndex);
            so.ApplyModifiedProperties();
        }

        /// <summary>
        /// Moves an array element in an array to a different index for the given SerializedProperty.
        /// </summary>
        /// <param name="sp">SerializedProeprty.</param>
        /// <param name="srcIndex">Index to move from.</param>
        /// <param name="dstIndex">Index to move to.</param>
        public static void MoveArrayElement(SerializedProperty sp, int srcIndex, int dstIndex) {
            // Unlike the object overloads, sp is not checked for null here, so a null argument
            // throws.
            if(sp.isArray == false) {
                Logger.Log("SerializedProperty is not an array!");
                return;
            }

            var so = sp.serializedObject;

            so.Update();

            sp.MoveArrayElement(srcIndex, dstIndex);

            so.ApplyModifiedProperties();
        }

        /// <summary>
        /// Adds an array element to the end of an array for the given object.
        /// </summary>
        /// <param name="obj">Object.</param>
        /// <param name="variablePath">Full path to variable e.g. data.colorScheme[10].color.r.</param>
        public static void AddArrayElement(UnityEngine.Object obj, string variablePath) {
            var so = new SerializedObject(obj);

            SerializedProperty property = so.FindProperty(variablePath);
            if(property == null) {
                Logger.Log("Error setting serialized property! Variable path: \"" + variablePath + "\" not found in object!");
                return;
            }

            if(property.isArray == false) {
                Logger.Log("SerializedProperty is not an array!");
                return;
            }

            so.Update();

            // Inserting at arraySize appends one new item to the end. On an empty array the new
            // item is at index 0.
            property.InsertArrayElementAtIndex(property.arraySize);
            so.ApplyModifiedProperties();
        }

        /// <summary>
        /// Adds an array element to the end of an array for the given SerializedProperty.
        /// </summary>
        /// <param name="sp">SerializedProeprty.</param>
        public static void AddArrayElement(SerializedProperty sp) {
            if(sp.isArray == false) {
                Logger.Log("SerializedProperty is not an array!");
                return;
            }

            var so = sp.serializedObject;

            so.Update();
            sp.InsertArrayElementAtIndex(sp.arraySize);
            so.ApplyModifiedProperties();
        }

        /// <summary>
        /// Deletes an array element in an array for the given object.
        /// </summary>
        /// <param name="obj">Object.</param>
        /// <param name="variablePath">Full path to variable e.g. data.colorScheme[10].color.r.</param>
        /// <param name="index">Index.</param>
        public static void DeleteArrayElement(UnityEngine.Object obj, string variablePath, int index) {
            var so = new SerializedObject(obj);

            SerializedProperty property = so.FindProperty(variablePath);
            if(property == null) {
                Logger.Log("Error setting serialized property! Variable path: \"" + variablePath + "\" not found in object!");
                return;
            }

            if(property.isArray == false) {
                Logger.Log("SerializedProperty is not an array!");
                return;
            }

            so.Update();
            property.DeleteArrayElementAtIndex(index);
            so.ApplyModifiedProperties();
        }

        /// <summary>
        /// Deletes an array element in an array for the given SerializedProperty.
        /// </summary>
        /// <param name="sp">SerializedProeprty.</param>
        /// <param name="index">Index.</param>
        public static void DeleteArrayElement(SerializedProperty sp, int index) {
            if(sp.isArray == false) {
                Logger.Log("SerializedProperty is not an array!");
                return;
            }

            var so = sp.serializedObject;

            so.Update();
            sp.DeleteArrayElementAtIndex(index);
            so.ApplyModifiedProperties();
        }

        /// <summary>
        /// Tries to select the object of SerializedProperty that is a managed reference.
        /// </summary>
        /// <typeparam name="T">Type to get.</typeparam>
        /// <param name="sp">SerializedProperty that points to a managed reference value.</param>
        /// <param name="obj">Output selected object.</param>
        /// <returns>True if successfully got object of type T, false if not.</returns>
        public static bool TryGetObjectFromProperty<T>(SerializedProperty sp, out T obj) {
            // Follows the dotted property path by reflection on the live target object, returning
            // the field value found at the end of the path. Any exception is logged and turned
            // into false, and obj is left at its default value.
            obj = default(T);

            try {
                if(sp == null) return false;

                // There is one target only. With several objects selected, the values could
                // differ, so the call is refused.
                if(sp.serializedObject.isEditingMultipleObjects) {
                    Logger.LogError("You cannot call GetObjectFromProperty when editing multiple objects!", false);
                    return false;
                }

                if(sp.serializedObject.targetObject == null) {
                    Logger.LogError("Target object is null.", false);
                    return false;
                }

                object current = sp.serializedObject.targetObject;

                // The path is split on dots and each part is read as a field name. A path through
                // an array element includes "Array" and "data[n]" parts, which are not fields, so
                // the lookup returns false for such paths.
                var fieldStructure = sp.propertyPath.Split('.');

                for(int i = 0; i < fieldStructure.Length; i++) {
                    // Fields are looked up only on the runtime type itself. A private field
                    // declared on a base class is not found.
                    var field = current.GetType().GetField(fieldStructure[i], BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.GetField);
                    if(field == null) {
                        Logger.LogError("No field was found for name \"" + sp.name + "\"", false);
                        return false;
                    }

                    current = field.GetValue(current);
                }

                // A null value at the end of the path, or a value of another type, gives false
                // rather than throwing.
                if(!(current is T)) return false;
                obj = (T)current;
            } catch(Exception e) {
                Logger.LogError(e, false);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Sends array properties to the element-by-element writer. A string property is also an
        /// array of characters, so a string value is always written as a whole string. Returns
        /// false on a null property, and otherwise returns whatever the chosen writer reports.
        /// </summary>
        private static bool WrapSerializedProperty(SerializedProperty property, object variableValue) {
            if(property == null) return false;

            // A null value gives a null type. It therefore differs from typeof(string) and takes
            // the array path when the property is an array.
            var compareObjType = variableValue != null ? variableValue.GetType() : null;
            if(property.isArray && compareObjType != typeof(string)) //is array, but not String; iterate through elements in array. ENCLOSED ARRAYS ARE NOT SUPPORTED! e.g. double arrays.
                return WrapArraySerializedProperty(property, variableValue);

            return WrapNonArraySerializedProperty(property, variableValue);
        }

        /// <summary>
        /// Writes a managed array into an array property by walking the serialized layout: the
        /// array itself, then its size, then each element in order. The value must be a
        /// System.Array, or the cast throws. Nested arrays are not handled, because each element
        /// goes through the non-array writer.
        /// </summary>
        private static bool WrapArraySerializedProperty(SerializedProperty property, object variableValue) {
            var arrayElements = (Array)variableValue;
            property = property.Copy();

            // The first Next(true) enters the array's children and the second lands on the size
            // entry. Both steps are needed before the size can be written.
            property.Next(true);
            property.Next(true); //first item is array and arraysize

            // The size is written before any element. This grows or shrinks the array so that the
            // element positions visited next exist. For example, a 3-item value on a 5-item array
            // first sets the size to 3, then writes elements 0 to 2.
            if(!WrapNonArraySerializedProperty(property, arrayElements.Length))
                return false;

            // Moves from the size entry to element 0. With an empty value the loop never runs, so
            // only the size of 0 is applied.
            property.Next(true);

            for(int i = 0; i < arrayElements.Length; i++) {
                // A failure part way through returns false, but the size and any elements already
                // written stay modified on the SerializedObject.
                if(!WrapNonArraySerializedProperty(property, arrayElements.GetValue(i))) {
                    return false;
                }

                // Stepping past the last element is skipped so the iterator is not moved beyond
                // the array. Next(false) is used so an element's own children are not visited.
                if(i < arrayElements.Length - 1) {
                    property.Next(false);
                }
            }

            return true;
        }

        /// <summary>
        /// Writes one value according to the property's serialized type. The value is unboxed with
        /// an exact cast, so a boxed value of another type throws an InvalidCastException (for
        /// example, a double given to a Float property). Each case writes only when the value
        /// differs, which keeps an equal value from being marked as modified.
        /// </summary>
        private static bool WrapNonArraySerializedProperty(SerializedProperty property, object variableValue) {

            switch(property.propertyType) {
                case SerializedPropertyType.Integer: {
                    var val = (int)variableValue;

                    if(property.intValue != val) {
                        property.intValue = val;
                    }
                    return true;
                }

                case SerializedPropertyType.Boolean: {
                    var val = (bool)variableValue;

                    if(property.boolValue != val) {
                        property.boolValue = val;
                    }
                    return true;
                }

                case SerializedPropertyType.Float: {
                    var val = (float)variableValue;

                    if(property.floatValue != val) {
                        property.floatValue = val;
                    }
                    return true;
                }

                case SerializedPropertyType.String: {
                    var val = (string)variableValue;

                    if(property.stringValue != val) {
                        property.stringValue = val;
                    }
                    return true;
                }

                case SerializedPropertyType.Color: {
                    var val = (Color)variableValue;

                    if(property.colorValue != val) {
                        property.colorValue = val;
                    }
                    return true;
                }

                case SerializedPropertyType.LayerMask:
                case SerializedPropertyType.Enum:
                case SerializedPropertyType.ArraySize:
                case SerializedPropertyType.Character: {
                    // These types are all stored as an int, so the value must be a boxed int. A
                    // boxed char or an enum value fails the cast.
                    var val = (int)variableValue;

                    if(property.intValue != val) {
                        property.intValue = val;
                    }
                    return true;
                }

                // Any type not listed, such as Vector4, Quaternion or Gradient, is left unchanged.
                // False is returned so callers skip ApplyModifiedProperties.
                default: {
                    Logger.Log("Unsupported SerializedPropertyType \"" + property.propertyType + " encoutered!");
                    return false;
                }

                case SerializedPropertyType.ObjectReference: {
                    var val = (UnityEngine.Object)variableValue;

                    if(property.objectReferenceValue != val) {
                        property.objectReferenceValue = val;
                    }
                    return true;
                }

                case SerializedPropertyType.Vector2: {
                    var val = (Vector2)variableValue;

                    if(property.vector2Value != val) {
                        property.vector2Value = val;
                    }
                    return true;
                }

                case SerializedPropertyType.Vector3: {
                    var val = (Vector3)variableValue;

                    if(property.vector3Value != val) {
                        property.vector3Value = val;
                    }
                    return true;
                }

                case SerializedPropertyType.Rect: {
                    var val = (Rect)variableValue;

                    if(property.rectValue != val) {
                        property.rectValue = val;
                    }
                    return true;
                }

                case SerializedPropertyType.AnimationCurve: {
                    var val = (AnimationCurve)variableValue;

                    // This compares curve references, not curve contents, so a different curve
                    // instance is always assigned.
                    if(property.animationCurveValue != val) {
                        property.animationCurveValue = val;
                    }
                    return true;
                }

                case SerializedPropertyType.Bounds: {
                    var val = (Bounds)variableValue;

                    if(property.boundsValue != val) {
                        property.boundsValue = val;
                    }
                    return true;
                }
            }
        }

        /// <summary>
        /// Usage:
        /// using(SerializedObjectTools.SerializedPropertyScope setter = new SerializedObjectTools.SerializedPropertyScope(target, "colorPad.imageAtlas")) {
        ///        foreach(var item in atlasSetters)
        ///                setter.TrySetValue(item.name);
        /// } // So.ApplyModifiedProperties will get called when leaving this using scope!
        /// </summary>
        public class SerializedPropertyScope : IDisposable {
            SerializedObject So;
            public SerializedProperty Property;
            /// <summary>
            /// The constructor throws if the object is null or the path is not found. When it
            /// throws, no scope is created, so Dispose never runs.
            /// </summary>
            public SerializedPropertyScope(UnityEngine.Object obj, string variablePath) {


                if(obj == null) throw new Exception();

                So = new SerializedObject(obj);
                // The property is looked up before Update is called. Both refer to the same
                // SerializedObject, so this order does not affect the values that are read.
                Property = GetProperty(variablePath);

                So.Update();
            }

            /// <summary>
            /// Returns true if setting the variable on the property is successful.
            /// 
            /// This works with arrays as well!
            /// </summary>
            public bool TrySetValue(object obj) {
                // Changes stay pending until Dispose applies them, so several values can be set
                // and applied together.
                return WrapSerializedProperty(Property, obj);
            }

            public void ChangePropertyPath(string variablePath) {
                // The property is replaced before the null check. After a failed change, Property
                // is null and later TrySetValue calls return false.
                Property = So.FindProperty(variablePath);

                if(Property == null) throw new Exception("Path not found " + variablePath);
            }

            public void Dispose() {
                // All changes made through this scope are applied here in one step.
                So.ApplyModifiedProperties();
            }

            SerializedProperty GetProperty(string variablePath) {
                if(So == null) throw new ArgumentNullException("SerializedObject");

                var prop = So.FindProperty(variablePath);

                if(prop == null) throw new Exception("Path not found " + variablePath);

                return prop;
            }
        }
    }
}
