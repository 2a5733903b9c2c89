/*
 * Bordered touch button whose content is a TextBlock centered inside it with padding. The text,
 * font, color and padding properties all forward to that block, so the button only keeps a
 * reference to it.
 */
using Microsoft.Xna.Framework;

namespace PixelEngine
{
    public class TextTouchButton : BorderedTouchButton
    {
        /// <summary>
        /// These defaults are read only in the constructor, so changing them affects buttons
        /// created afterwards.
        /// </summary>
        public static float DefaultTextHorizontalPadding = 20.0f;
        public static float DefaultTextVerticalPadding = 20.0f;
        public static PixColor DefaultTextColor = PixColor.White;

        private TextBlock textBlock;

        public string Text
        {
            get { return textBlock.Text; }
            set { textBlock.Text = value; }
        }
        public string SizeToText
        {
            get { return textBlock.SizeToText; }
            set { textBlock.SizeToText = value; }
        }
        public PixFont Font
        {
            get { return textBlock.Font; }
            set { textBlock.Font = value; }
        }
        public PixColor TextColor
        {
            get { return textBlock.TextColor; }
            set { textBlock.TextColor = value; }
        }
        public float TextHorizontalPadding
        {
            get { return textBlock.HorizontalPadding; }
            set { textBlock.HorizontalPadding = value; }
        }
        public float TextVerticalPadding
        {
            get { return textBlock.VerticalPadding; }
            set { textBlock.VerticalPadding = value; }
        }

        /// <summary>
        /// The name also serves as the label.
        /// </summary>
        public TextTouchButton(string name)
            : this(name, name)
        {
        }

        public TextTouchButton(string name, string text) 
            : base(name, new TextBlock() 
            {
                Text = text,
                HorizontalPadding = DefaultTextHorizontalPadding,
                HorizontalAlignment = EHorizontalAlignment.Center,
                VerticalPadding = DefaultTextVerticalPadding,
                VerticalAlignment = EVerticalAlignment.Center
            })
        {
            // The base class puts the content inside a NinePatch as this button's Child, so the
            // text block is reached through it.
            textBlock = (TextBlock)(Child as NinePatch).Child;
            TextColor = DefaultTextColor;
        }
    }
}
