using System;
using System.Reflection;
using System.Runtime.CompilerServices;

internal static class FieldValueSetter {

    /// <summary>
    /// Sets a non-public instance field on an object through reflection
    /// </summary>
    public static bool SetFieldValue(string name, Type type, object obj, object value) {
        // Any reflection failure is caught and reported as false, so callers never see an
        // exception.
        try {
            // Get type
            if(type == null) return false;
            // The object must be an instance of the given type, otherwise setting the field would
            // fail.
            if(obj == null || !Rewired.Utils.ReflectionTools.DoesTypeImplement(obj.GetType(), type)) return false;

            // Get field
            FieldInfo fieldInfo = type.GetField(name, BindingFlags.GetField | BindingFlags.NonPublic | BindingFlags.Instance);
            if(fieldInfo == null) return false;
            fieldInfo.SetValue(obj, value);
            return true;
        } catch {
            return false;
        }
    }
}
