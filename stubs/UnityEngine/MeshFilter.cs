// Stands in for Unity (the host), which can't be had here.
namespace UnityEngine
{
    public class MeshFilter : Component
    {
        private Mesh meshValue;

        // Created on first read
        public Mesh mesh
        {
            get { return meshValue ??= new Mesh(); }
        }
    }
}
