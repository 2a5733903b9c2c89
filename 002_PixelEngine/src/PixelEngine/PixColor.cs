/*
 * An RGBA color with int channels, stored as given without clamping. PixImage casts each channel
 * to a byte when building a texture.
 */
namespace PixelEngine
{
    public struct PixColor
    {
        public static PixColor White = new PixColor(255, 255, 255, 255);
        public static PixColor Yellow = new PixColor(255, 255, 0, 255);

        public int R;
        public int G;
        public int B;
        public int A;

        /// <summary>
        /// Channels on the 0 to 255 scale.
        /// </summary>
        public PixColor(int r, int g, int b, int a)
        {
            R = r;
            G = g;
            B = b;
            A = a;
        }

        // Alpha from 0 to 1, so 0.75 gives 191.
        public PixColor(int r, int g, int b, float a)
            : this(r, g, b, (int)(a * 255))
        {
        }
    }
}
