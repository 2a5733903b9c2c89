// Stands in for Unity (the host), which can't be had here.
namespace UnityEngine
{
    public class Texture2D : Texture
    {
        // Rows bottom-up: index = x + y * width, y = 0 is the bottom row
        private Color32[] pixels;

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }

        public bool isReadable => true;

        public Color32[] GetPixels32()
        {
            return pixels;
        }

        public void SetPixels32(Color32[] colors)
        {
            pixels = colors;
        }

        public void Apply()
        {
        }
    }
}
