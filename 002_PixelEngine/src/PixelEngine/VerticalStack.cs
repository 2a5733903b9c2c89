/*
 * Content size is the widest visible child by the sum of visible heights. Each visible child is
 * then laid out under the one before it, in a slot as wide as the content and as tall as the
 * child.
 */
using Microsoft.Xna.Framework;

namespace PixelEngine
{
    // Visible children from top to bottom, each as wide as the stack.
    public class VerticalStack : ListUIElement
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
                    width = System.Math.Max(width, childWidth);
                    height += childHeight;
                }
            }
        }

        public override void UpdateContentLayout()
        {
            // Children start at the content's top even when the content was stretched taller, so
            // spare height stays below the last child. Example: heights 10 and 20 at top 5 go to y
            // 5 and 15. Hidden children keep their old layout.
            float y = ContentLayout.Offset.Y;
            foreach (UIElement child in children)
            {
                if (child.Visible)
                {
                    float childWidth, childHeight;
                    child.GetSize(out childWidth, out childHeight);
                    child.SetLayout(new UILayout(new Vector2(ContentLayout.Offset.X, y), ContentLayout.Width, childHeight, ContentLayout.Alpha * alpha));
                    y += childHeight;
                }
            }
        }
    }
}
