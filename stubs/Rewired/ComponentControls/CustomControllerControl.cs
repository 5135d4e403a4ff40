// Replacement of the input system's core runtime (not the real library): the base of the components that drive an element of a custom controller.
using System;
using UnityEngine;

namespace Rewired.ComponentControls {

    /// <summary>One of the controls a custom controller is made of.</summary>
    public interface IComponentControl {}

    public abstract class CustomControllerControl : MonoBehaviour, IComponentControl {

        /// <summary>The controller of the required type on this game object or its nearest parent that has one, else null.</summary>
        public CustomController FindController() {
            Type type = GetRequiredControllerType();
            for(Transform t = transform; t != null; t = t.parent) {
                var controller = t.gameObject.GetComponent(type) as CustomController;
                if(controller != null) return controller;
            }
            return null;
        }

        /// <summary>The kind of controller this control feeds.</summary>
        public virtual Type GetRequiredControllerType() { return typeof(CustomController); }
    }
}
