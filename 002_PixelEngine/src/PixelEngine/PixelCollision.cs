/*
 * Pixel-exact overlap test: it intersects the two entities' bounding boxes and scans that shared
 * area for a pixel both report opaque.
 */
using System;

namespace PixelEngine
{
    public static class PixelCollision
    {
        // Both can collide, and an opaque pixel of each lands on the same screen pixel.
        public static bool CheckCollision(PixEntity a, PixEntity b)
        {
            if (!a.CollisionEnabled || !b.CollisionEnabled)
            {
                return false;
            }
            // Edges are truncated to int. With a.X 2.7 and width 3, and b.X 0 and width 5, columns
            // 2 to 4 are tested. An empty overlap never enters the loops and returns false.
            int left = (int)Math.Max(a.X, b.X);
            int right = (int)Math.Min(a.X + a.Width, b.X + b.Width);
            int top = (int)Math.Max(a.Y, b.Y);
            int bottom = (int)Math.Min(a.Y + a.Height, b.Y + b.Height);
            for (int y = top; y < bottom; y++)
            {
                for (int x = left; x < right; x++)
                {
                    if (a.IsOpaqueAt(x, y) && b.IsOpaqueAt(x, y))
                    {
                        return true;
                    }
                }
            }
            return false;
        }
    }
}
