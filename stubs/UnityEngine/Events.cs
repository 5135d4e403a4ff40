// Stand-in for the Unity engine API: UnityEngine.Events (the namespace the project imports).
namespace UnityEngine.Events {

    public delegate void UnityAction();
}
