// Stands in for Unity (the host), which can't be had here.
namespace UnityEngine
{
    public class Camera
    {
        public static Camera main { get; } = new Camera();

        public float nearClipPlane { get; set; } = 0.3f;

        public float farClipPlane { get; set; } = 1000f;
    }
}
