// Replacement of the input system's core runtime (not the real library): the input manager's user data.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Rewired.Data {

    [Serializable]
    public class UserData {

        [SerializeField]
        private List<CustomController_Editor> customControllers = new List<CustomController_Editor>();

        /// <summary>The custom controller definition with that id, or null.</summary>
        public CustomController_Editor GetCustomControllerById(int id) {
            for(int i = 0; i < customControllers.Count; i++) {
                if(customControllers[i] != null && customControllers[i].Id == id) return customControllers[i];
            }
            return null;
        }
    }
}
