/*
 * Copies alpha data into a row-major boolean array once, so collision tests avoid reading the
 * image.
 */
using Microsoft.Xna.Framework;

namespace PixelEngine
{
    // Which pixels of an image rectangle are opaque.
    public class CollisionMask
    {
        private bool[] opaque;

        public int Width { get; private set; }
        public int Height { get; private set; }

        public CollisionMask(PixImage image, Rectangle source)
        {
            Width = source.Width;
            Height = source.Height;
            opaque = new bool[Width * Height];
            PixColor[] data = image.GetData();
            for (int y = 0; y < Height; y++)
            {
                for (int x = 0; x < Width; x++)
                {
                    // Alpha above zero counts as opaque. For example, pixel (2, 1) of a rectangle
                    // at (16, 0) in a 64-wide image reads index 16 + 2 + 64 = 82.
                    opaque[x + y * Width] = data[source.X + x + (source.Y + y) * image.Width].A > 0;
                }
            }
        }

        // Outside the rectangle nothing is opaque.
        public bool IsOpaque(int x, int y)
        {
            return x >= 0 && y >= 0 && x < Width && y < Height && opaque[x + y * Width];
        }
    }
}
