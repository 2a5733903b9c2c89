/*
 * Sizes and lays out children so they all overlap in the same space. The dock stretches to fill
 * its parent, measures as big as its widest and tallest children, and gives each visible child the
 * whole content area with the alpha multiplied down.
 */
using Microsoft.Xna.Framework;

namespace PixelEngine
{
    public class Dock : ListUIElement
    {
        public Dock()
        {
            HorizontalAlignment = EHorizontalAlignment.Stretch;
            VerticalAlignment = EVerticalAlignment.Stretch;
        }

        protected override void GetContentSize(out float width, out float height)
        {
            width = 0.0f;
            height = 0.0f;

            float childWidth;
            float childHeight;

            // Width and height are maxed separately over every child, visible or not: children of
            // 100x20 and 50x80 give 100x80.
            foreach (UIElement child in children)
            {
                child.GetSize(out childWidth, out childHeight);
                if (childHeight > height)
                    height = childHeight;
                if (childWidth > width)
                    width = childWidth;
            }
        }

        public override void UpdateContentLayout()
        {
            foreach (UIElement child in children)
            {
                if (child.Visible)
                {
                    // Every visible child gets the same offset and size, so later children are
                    // drawn over earlier ones.
                    child.SetLayout(new UILayout(ContentLayout.Offset,
                        ContentLayout.Width, ContentLayout.Height, ContentLayout.Alpha * alpha));
                }
            }
        }
    }
}
