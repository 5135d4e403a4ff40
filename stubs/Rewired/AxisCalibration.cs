// Replacement of the input system's core runtime (not the real library): an axis's calibration.
using System;
using UnityEngine;

namespace Rewired {

    /// <summary>How an axis value is shaped: dead zone, range calibration (zero, min, max), inversion, sensitivity
    /// (a multiplier, a power or a curve).</summary>
    [Serializable]
    public class AxisCalibration {

        [SerializeField]
        private bool _enabled = true;
        [SerializeField]
        private float _deadZone;
        [SerializeField]
        private float _calibratedZero;
        [SerializeField]
        private float _calibratedMin = -1f;
        [SerializeField]
        private float _calibratedMax = 1f;
        [SerializeField]
        private bool _invert;
        [SerializeField]
        private AxisSensitivityType _sensitivityType = AxisSensitivityType.Multiplier;
        [SerializeField]
        private float _sensitivity = 1f;
        [SerializeField]
        private AnimationCurve _sensitivityCurve = new AnimationCurve();
        [SerializeField]
        private bool _applyRangeCalibration;
    }

    public enum AxisSensitivityType {
        Multiplier = 0,
        Power = 1,
        Curve = 2
    }
}
