// Replacement of the input system's core runtime (not the real library): the custom controller elements a control's value goes to.
using System;
using UnityEngine;

namespace Rewired.ComponentControls.Data {

    /// <summary>Where a float value goes: one target, or (split) its positive and negative halves to two targets.</summary>
    [Serializable]
    public class CustomControllerElementTargetSetForFloat {

        [SerializeField]
        private bool _splitValue;
        [SerializeField]
        private CustomControllerElementTargetForFloat _target = new CustomControllerElementTargetForFloat();
        [SerializeField]
        private CustomControllerElementTargetForFloat _positiveTarget = new CustomControllerElementTargetForFloat();
        [SerializeField]
        private CustomControllerElementTargetForFloat _negativeTarget = new CustomControllerElementTargetForFloat();
    }

    /// <summary>An element a float value goes to; an axis takes the given side of it, or the value inverted.</summary>
    [Serializable]
    public class CustomControllerElementTargetForFloat {

        [SerializeField]
        private CustomControllerElementSelector _element = new CustomControllerElementSelector();
        [SerializeField]
        private ValueContribution _valueContribution = ValueContribution.Positive;
        [SerializeField]
        private bool _invert;
    }

    /// <summary>Where a bool value goes.</summary>
    [Serializable]
    public class CustomControllerElementTargetSetForBoolean {

        [SerializeField]
        private CustomControllerElementTargetForBoolean _target = new CustomControllerElementTargetForBoolean();
    }

    /// <summary>An element a bool value goes to; an axis takes it on the given side.</summary>
    [Serializable]
    public class CustomControllerElementTargetForBoolean {

        [SerializeField]
        private CustomControllerElementSelector _element = new CustomControllerElementSelector();
        [SerializeField]
        private ValueContribution _valueContribution = ValueContribution.Positive;
    }

    /// <summary>The side of an axis a value drives.</summary>
    public enum ValueContribution {
        Positive = 0,
        Negative = 1
    }

    /// <summary>A control's axis and its calibration.</summary>
    [Serializable]
    public class ControlAxis {

        [SerializeField]
        private AxisCalibration _calibration = new AxisCalibration();
    }

    /// <summary>A control's two axes (x: horizontal, y: vertical or forward).</summary>
    [Serializable]
    public class ControlAxis2D {

        [SerializeField]
        private ControlAxis _xAxis = new ControlAxis();
        [SerializeField]
        private ControlAxis _yAxis = new ControlAxis();
    }
}
