// Replacement of the input system's core runtime (not the real library): actions and input behaviors of the input data.
using System;
using UnityEngine;
using Rewired.Utils.Interfaces;

namespace Rewired {

    /// <summary>An action; it belongs to one action category and is processed by one input behavior (both by id).</summary>
    [Serializable]
    public class InputAction : IListEntry {

        [SerializeField] private int _id;
        [SerializeField] private string _name = "";
        [SerializeField] private InputActionType _type = InputActionType.Axis;
        [SerializeField] private string _descriptiveName = "";
        [SerializeField] private string _positiveDescriptiveName = "";
        [SerializeField] private string _negativeDescriptiveName = "";
        [SerializeField] private int _behaviorId;
        [SerializeField] private bool _userAssignable = true;
        [SerializeField] private int _categoryId;

        public InputAction() {}

        internal InputAction(int categoryId, int behaviorId) {
            _categoryId = categoryId;
            _behaviorId = behaviorId;
        }

        public int id { get { return _id; } }
        public string name { get { return _name; } }
        public InputActionType type { get { return _type; } }
        public string descriptiveName { get { return _descriptiveName; } }
        public string positiveDescriptiveName { get { return _positiveDescriptiveName; } }
        public string negativeDescriptiveName { get { return _negativeDescriptiveName; } }
        public int behaviorId { get { return _behaviorId; } internal set { _behaviorId = value; } }
        public bool userAssignable { get { return _userAssignable; } }
        public int categoryId { get { return _categoryId; } internal set { _categoryId = value; } }

        void IListEntry.SetIdentity(int id, string name) { _id = id; _name = name; }
        IListEntry IListEntry.Copy() { return (InputAction)MemberwiseClone(); }
    }

    /// <summary>How an action's raw input becomes its final axis and button values.</summary>
    [Serializable]
    public class InputBehavior : IListEntry {

        [SerializeField] private int _id;
        [SerializeField] private string _name = "";
        [SerializeField] private float _joystickAxisSensitivity = 1f;
        [SerializeField] private bool _digitalAxisSimulation = true;
        [SerializeField] private bool _digitalAxisSnap = true;
        [SerializeField] private bool _digitalAxisInstantReverse;
        [SerializeField] private float _digitalAxisGravity = 3f;
        [SerializeField] private float _digitalAxisSensitivity = 3f;
        [SerializeField] private MouseXYAxisMode _mouseXYAxisMode = MouseXYAxisMode.MouseAxis;
        [SerializeField] private float _mouseXYAxisSensitivity = 1f;
        [SerializeField] private MouseXYAxisDeltaCalc _mouseXYAxisDeltaCalc = MouseXYAxisDeltaCalc.ScreenWidthAndHeight;
        [SerializeField] private MouseOtherAxisMode _mouseOtherAxisMode = MouseOtherAxisMode.MouseAxis;
        [SerializeField] private float _mouseOtherAxisSensitivity = 1f;
        [SerializeField] private float _customControllerAxisSensitivity = 1f;
        [SerializeField] private float _buttonDoublePressSpeed = 0.3f;
        [SerializeField] private float _buttonShortPressTime = 0.25f;
        [SerializeField] private float _buttonShortPressExpiresIn;
        [SerializeField] private float _buttonLongPressTime = 1f;
        [SerializeField] private float _buttonLongPressExpiresIn;
        [SerializeField] private float _buttonDeadZone = 0.5f;
        [SerializeField] private float _buttonDownBuffer;
        [SerializeField] private float _buttonRepeatRate = 30f;
        [SerializeField] private float _buttonRepeatDelay;

        public int id { get { return _id; } }
        public string name { get { return _name; } }
        /// <summary>
        /// The library's InputBehavior lets code change these settings at runtime through property
        /// setters, but in this stub every setting is read-only and keeps its serialized value.
        /// </summary>
        public float joystickAxisSensitivity { get { return _joystickAxisSensitivity; } }
        public bool digitalAxisSimulation { get { return _digitalAxisSimulation; } }
        public bool digitalAxisSnap { get { return _digitalAxisSnap; } }
        public bool digitalAxisInstantReverse { get { return _digitalAxisInstantReverse; } }
        public float digitalAxisGravity { get { return _digitalAxisGravity; } }
        public float digitalAxisSensitivity { get { return _digitalAxisSensitivity; } }
        public MouseXYAxisMode mouseXYAxisMode { get { return _mouseXYAxisMode; } }
        public float mouseXYAxisSensitivity { get { return _mouseXYAxisSensitivity; } }
        public MouseXYAxisDeltaCalc mouseXYAxisDeltaCalc { get { return _mouseXYAxisDeltaCalc; } }
        public MouseOtherAxisMode mouseOtherAxisMode { get { return _mouseOtherAxisMode; } }
        public float mouseOtherAxisSensitivity { get { return _mouseOtherAxisSensitivity; } }
        public float customControllerAxisSensitivity { get { return _customControllerAxisSensitivity; } }
        public float buttonDoublePressSpeed { get { return _buttonDoublePressSpeed; } }
        public float buttonShortPressTime { get { return _buttonShortPressTime; } }
        public float buttonShortPressExpiresIn { get { return _buttonShortPressExpiresIn; } }
        public float buttonLongPressTime { get { return _buttonLongPressTime; } }
        public float buttonLongPressExpiresIn { get { return _buttonLongPressExpiresIn; } }
        public float buttonDeadZone { get { return _buttonDeadZone; } }
        public float buttonDownBuffer { get { return _buttonDownBuffer; } }
        public float buttonRepeatRate { get { return _buttonRepeatRate; } }
        public float buttonRepeatDelay { get { return _buttonRepeatDelay; } }

        void IListEntry.SetIdentity(int id, string name) { _id = id; _name = name; }
        IListEntry IListEntry.Copy() { return (InputBehavior)MemberwiseClone(); }
    }
}
