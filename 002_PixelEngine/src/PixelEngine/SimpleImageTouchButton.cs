/*
 * Touch button whose content is an image, tinted with PressedColor while pressed and
 * UnpressedColor otherwise.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace PixelEngine
{
    public class SimpleImageTouchButton : TouchButton
    {
        public PixColor UnpressedColor { get; set; }
        public PixColor PressedColor { get; set; }

        /// <summary>
        /// The image is looked up by name through the game instance.
        /// </summary>
        public SimpleImageTouchButton(string buttonName, string imageName)
            : this(buttonName, PixGame.Instance.GetImage(imageName))
        {
        }

        public SimpleImageTouchButton(string buttonName, PixImage image)
            : base(buttonName)
        {
            UnpressedColor = PixColor.White;
            PressedColor = PixColor.Yellow;
            Child = new ImageElement(image);
        }

        /// <summary>
        /// The tint is only applied here, so changing either color property shows up at the next
        /// press change.
        /// </summary>
        protected override void PressedChanged()
        {
            if (Child != null)
            {
                (Child as ImageElement).Color = Pressed ? PressedColor : UnpressedColor;
            }
        }
    }
}
