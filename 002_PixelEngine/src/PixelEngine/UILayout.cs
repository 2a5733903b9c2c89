/*
 * The space given to an element: a top-left offset, a width and height, and the alpha inherited
 * from its parents, held as plain settable values.
 */
using Microsoft.Xna.Framework;

namespace PixelEngine
{
    public class UILayout
    {
        public Vector2 Offset { get; set; }
        public float Width { get; set; }
        public float Height { get; set; }
        public float Alpha { get; set; }

        public UILayout(Vector2 offset, float width, float height, float alpha)
        {
            Offset = offset;
            Width = width;
            Height = height;
            Alpha = alpha;
        }
    }
}
