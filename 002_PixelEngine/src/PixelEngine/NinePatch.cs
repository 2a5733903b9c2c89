/*
 * Draws a frame image as nine pieces around a wrapped child, with a border one third of the image
 * wide on the left and right and one third high on the top and bottom. GetContentSize adds that
 * border to the child's size. UpdateContentLayout places the child inside the border. DrawContents
 * stretches the nine source pieces over the layout and then lets the base draw the child.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace PixelEngine
{
    // An image cut in thirds each way: corners stay, edges and centre stretch around the child.
    public class NinePatch : UIElementWrapper
    {
        public PixImage Image { get; set; }

        public NinePatch(PixImage image)
        {
            Image = image;
        }

        protected override void GetContentSize(out float width, out float height)
        {
            base.GetContentSize(out width, out height);
            // Integer division, so a 10-pixel-wide image gives 3-pixel corners and adds 6 to the
            // width, not 10.
            width += Image.Width / 3 * 2;
            height += Image.Height / 3 * 2;
        }

        public override void UpdateContentLayout()
        {
            int cornerWidth = Image.Width / 3;
            int cornerHeight = Image.Height / 3;
            // The child is moved in by one corner and loses two corners from each size, and its
            // alpha is the layout's alpha times this element's.
            Child.SetLayout(new UILayout(ContentLayout.Offset + new Vector2(cornerWidth, cornerHeight),
                ContentLayout.Width - cornerWidth * 2, ContentLayout.Height - cornerHeight * 2, ContentLayout.Alpha * alpha));
        }

        protected override void DrawContents()
        {
            int cornerWidth = Image.Width / 3;
            int cornerHeight = Image.Height / 3;
            // Source column boundaries; for a width of 10 they are 0, 3, 7 and 10, so the middle
            // column takes the leftover pixels.
            int[] sourceX = { 0, cornerWidth, Image.Width - cornerWidth, Image.Width };
            int[] sourceY = { 0, cornerHeight, Image.Height - cornerHeight, Image.Height };
            int left = (int)ContentLayout.Offset.X;
            int top = (int)ContentLayout.Offset.Y;
            // Destination boundaries: the corners keep their source size and the middle stretches
            // to the layout width minus two corners.
            int[] destinationX = { left, left + cornerWidth, left + (int)ContentLayout.Width - cornerWidth, left + (int)ContentLayout.Width };
            int[] destinationY = { top, top + cornerHeight, top + (int)ContentLayout.Height - cornerHeight, top + (int)ContentLayout.Height };
            // Both alphas run from 0 to 1; their product is scaled to 0 to 255.
            PixColor color = new PixColor(255, 255, 255, (int)(255 * ContentLayout.Alpha * alpha));
            for (int column = 0; column < 3; column++)
            {
                for (int row = 0; row < 3; row++)
                {
                    Rectangle source = new Rectangle(sourceX[column], sourceY[row], sourceX[column + 1] - sourceX[column], sourceY[row + 1] - sourceY[row]);
                    Rectangle destination = new Rectangle(destinationX[column], destinationY[row], destinationX[column + 1] - destinationX[column], destinationY[row + 1] - destinationY[row]);
                    SpriteBatch.GetSpriteBatch(Image, ID).Draw(Image, ref destination, ref source, ID, color, 1, SpriteEffects.None);
                }
            }
            // The child is drawn after all nine pieces.
            base.DrawContents();
        }
    }
}
