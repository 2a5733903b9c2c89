/*
 * A UI element sized to its image. It draws the image at the layout offset in its Color, white by
 * default, faded by the layout alpha and its own alpha.
 */
using Microsoft.Xna.Framework.Graphics;

namespace PixelEngine
{
    public class ImageElement : UIElement
    {
        private PixImage image;

        public PixColor Color { get; set; }

        public ImageElement(PixImage image)
        {
            this.image = image;
            Color = PixColor.White;
        }

        protected override void GetContentSize(out float width, out float height)
        {
            width = image.Width;
            height = image.Height;
        }

        protected override void DrawContents()
        {
            PixColor color = Color;
            // Example: A 255 with layout alpha 0.5 and own alpha 1 draws at 127.
            color.A = (int)(color.A * ContentLayout.Alpha * alpha);
            SpriteBatch.GetSpriteBatch(image, ID).Draw(image, ContentLayout.Offset.X, ContentLayout.Offset.Y, ID, color, 1, SpriteEffects.None);
        }
    }
}
