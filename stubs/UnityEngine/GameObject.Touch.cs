// Stand-in for the Unity engine API: a component's lookup of the other components on its game object.
namespace UnityEngine {

    public partial class Component {
        public T GetComponent<T>() { return owner.GetComponent<T>(); }
    }
}
