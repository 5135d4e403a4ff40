// Stand-in for the Unity engine API: UnityEvent, an event with runtime listeners (listeners set up in the inspector are not kept).
using System;

namespace UnityEngine.Events {

    [Serializable]
    public class UnityEvent {
        private UnityAction calls;

        public void AddListener(UnityAction call) { calls += call; }

        public void RemoveListener(UnityAction call) { calls -= call; }

        public void Invoke() { if(calls != null) calls(); }
    }
}
