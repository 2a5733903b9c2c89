// Stands in for Unity (the host), which can't be had here.
namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; set; }
    }
}
