// Stands in for Unity (the host), which can't be had here.
namespace UnityEngine
{
    public class Transform
    {
        public Vector3 position { get; set; }
    }
}
