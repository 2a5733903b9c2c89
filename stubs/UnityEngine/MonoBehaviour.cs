// Stands in for Unity (the host), which can't be had here.
namespace UnityEngine
{
    public class MonoBehaviour : Component
    {
        // Whether Start has been called
        internal bool started;
    }
}
