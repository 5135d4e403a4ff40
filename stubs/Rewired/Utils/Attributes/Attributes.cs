// Replacement of the input system's core runtime (not the real library): field attributes that the editor's property drawers draw.
using System;
using UnityEngine;

namespace Rewired.Utils.Attributes {

    /// <summary>Draws an int field as a mask of the flags of the enum propType.</summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class BitmaskAttribute : PropertyAttribute {

        public Type propType;

        public BitmaskAttribute(Type propType) {
            this.propType = propType;
        }
    }

    /// <summary>Keeps an int or float field within [min, max].</summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class FieldRangeAttribute : PropertyAttribute {

        public int minInt;
        public int maxInt;
        public float minFloat;
        public float maxFloat;

        public FieldRangeAttribute(int min, int max) {
            minInt = min;
            maxInt = max;
            minFloat = min;
            maxFloat = max;
        }

        public FieldRangeAttribute(float min, float max) {
            minFloat = min;
            maxFloat = max;
            minInt = (int)min;
            maxInt = (int)max;
        }
    }
}
