// Stands in for Unity (the host), which can't be had here.
namespace UnityEngine
{
    public static class Screen
    {
        public static int width { get; set; }

        public static int height { get; set; }
    }
}
