// Stands in for Unity (the host), which can't be had here.
namespace UnityEngine
{
    public class Mesh : Object
    {
        public Vector3[] vertices { get; set; }
        public Color[] colors { get; set; }
        public Vector2[] uv { get; set; }
        public int[] triangles { get; set; }

        public void Clear()
        {
        }

        public void RecalculateBounds()
        {
        }
    }
}
