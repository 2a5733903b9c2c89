// Stands in for Unity (the host), which can't be had here.
namespace UnityEngine
{
    public class MeshRenderer : Component
    {
        private Material materialValue;
        private bool copied;

        // The first read after an assignment swaps in the renderer's own copy
        public Material material
        {
            get
            {
                if (!copied && materialValue != null)
                {
                    materialValue = new Material(materialValue);
                    copied = true;
                }
                return materialValue;
            }
            set
            {
                materialValue = value;
                copied = false;
            }
        }
    }
}
