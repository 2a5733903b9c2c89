/*
 * Lays children out in two passes. GetContentSize sums the visible widths and takes the tallest
 * height, then UpdateContentLayout places the children from the content's left edge.
 */
using Microsoft.Xna.Framework;

namespace PixelEngine
{
    // Visible children from left to right, each as high as the stack.
    public class HorizontalStack : ListUIElement
    {
        protected override void GetContentSize(out float width, out float height)
        {
            width = 0;
            height = 0;
            foreach (UIElement child in children)
            {
                if (child.Visible)
                {
                    float childWidth, childHeight;
                    child.GetSize(out childWidth, out childHeight);
                    width += childWidth;
                    // Example: children of 10 by 8 and 20 by 12 give a stack of 30 by 12.
                    height = System.Math.Max(height, childHeight);
                }
            }
        }

        public override void UpdateContentLayout()
        {
            float x = ContentLayout.Offset.X;
            foreach (UIElement child in children)
            {
                if (child.Visible)
                {
                    float childWidth, childHeight;
                    child.GetSize(out childWidth, out childHeight);
                    // Each child's alpha is the layout alpha times the stack's own alpha, so
                    // fading the stack fades its children.
                    child.SetLayout(new UILayout(new Vector2(x, ContentLayout.Offset.Y), childWidth, ContentLayout.Height, ContentLayout.Alpha * alpha));
                    x += childWidth;
                }
            }
        }
    }
}
