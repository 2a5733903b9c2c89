/*
 * Shows a line of PixText in the UI scene as a layout element. Its measured size comes either from
 * the current text or from a fixed SizeToText string, so a block can reserve room for its longest
 * value. Wrapped text is deferred: SetWrappedText only stores the string, and the next draw breaks
 * it into lines using the width from the last layout, then assigns it through Text. Layout updates
 * copy the layout offset onto the text and scale its alpha.
 */
using Microsoft.Xna.Framework;
using System.Text;

namespace PixelEngine
{
    public class TextBlock : UIElement
    {
        protected PixText text;
        /// <summary>
        /// When not null, the size is measured from this string and text changes no longer resize
        /// the block.
        /// </summary>
        protected string sizeToText;
        protected PixColor baseColor;

        protected float textWidth;
        protected float textHeight;

        public string Text
        {
            get { return text.Text; }
            set
            {
                text.Text = value;
                // Skipping the remeasure here keeps the reserved SizeToText size.
                if (sizeToText == null)
                    CalculateTextSize();
            }
        }
        public PixText PixText
        {
            get { return text; }
        }
        public string SizeToText
        {
            get { return sizeToText; }
            set
            {
                sizeToText = value;
                // Setting null goes back to measuring the real text; otherwise the placeholder is
                // measured with the current font.
                if (value == null)
                    CalculateTextSize();
                else
                    Font.MeasureString(new StringBuilder(SizeToText), out textWidth, out textHeight);
            }
        }
        public PixColor TextColor
        {
            get { return baseColor; }
            set 
            {                 
                baseColor = value;
                UpdateTextColor(); 
            }
        }
        public PixFont Font
        {
            get { return text.Font; }
            set
            {
                text.Font = value;
                CalculateTextSize();
            }
        }
        public float FontScale
        {
            get { return text.Scale; }
            set
            {
                text.Scale = value;
                CalculateTextSize();
            }
        }

        /// <summary>
        /// Text waiting to be wrapped at the next DrawContents; null when nothing is pending.
        /// </summary>
        private string textToWrap = null;

        public TextBlock()
        {
            baseColor = PixUI.DefaultTextColor;
            text = new PixText();
            text.DrawAbsolute = true;
            text.SetScene(PixGame.Instance.UIScene);
            // Using the element ID as depth gives each block its own draw depth.
            text.Depth = ID;
        }

        public TextBlock(string text)
            : this()
        {
            this.text.Text = text;
            CalculateTextSize();
        }

        public void SetWrappedText(string text)
        {
            textToWrap = text;
        }

        /// <summary>
        /// Builds each line one character at a time and remeasures it. When a line gets wider than
        /// ContentLayout.Width, it breaks at the last space, which is dropped, or before the
        /// overflowing letter if the line has no space. Example: the space in "ab cd" sets
        /// lastWordIndex to 2; if "ab cd" overflows, "ab" plus a newline is written and "cd"
        /// carries over.
        /// </summary>
        private void WrapText()
        {
            if (string.IsNullOrEmpty(textToWrap))
            {
                // Empty input clears the shown text rather than wrapping.
                Text = null;
                return;
            }

            // There is total inefficiency here, does not do typesetting.
            float width; 
            float height;

            StringBuilder currentWidthBuilder = new StringBuilder();
            StringBuilder finalBuilder = new StringBuilder();

            int textIndex = 0;
            int lastWordIndex = 0;
            do 
            {
                // Build word by word
                char letter = textToWrap[textIndex];

                if (letter == '\n')
                {
                    // If it's a carriage return, add to text immediately
                    finalBuilder.Append(currentWidthBuilder.ToString());
                    finalBuilder.Append('\n');
                    currentWidthBuilder.Clear();
                    lastWordIndex = 0;
                }
                else
                {
                    if (letter == ' ')
                    {
                        // If this is a space, we can wrap here
                        lastWordIndex = currentWidthBuilder.Length;
                    }

                    currentWidthBuilder.Append(textToWrap[textIndex]);
                    Font.MeasureString(currentWidthBuilder, out width, out height);
                    if (width > ContentLayout.Width)
                    {
                        // If over length, add current line
                        if (lastWordIndex == 0)
                        {
                            // A line with no usable space is broken before the letter that
                            // overflows, which starts the next line.
                            finalBuilder.Append(currentWidthBuilder.ToString(0, currentWidthBuilder.Length - 1));
                            finalBuilder.Append('\n');
                            // Only the overflowing letter stays, starting the new line.
                            currentWidthBuilder.Remove(0, currentWidthBuilder.Length - 1);
                            // The continue jumps to the loop condition and skips the increment at
                            // the bottom, so it is done here.
                            textIndex++;
                            continue;
                        }

                        string currentText = currentWidthBuilder.ToString();

                        // Add the first bit with a space on the line
                        finalBuilder.Append(currentText.Substring(0, lastWordIndex));
                        // Carriage return
                        finalBuilder.Append('\n');

                        // Clear our builder, there is a method to do this
                        currentWidthBuilder.Clear();
                        
                        // Add the rest of the current value to the next line
                        if (currentText.Length > lastWordIndex + 1)
                        {
                            // The text after the space starts the next line.
                            currentWidthBuilder.Append(currentText.Substring(
                                lastWordIndex+1, currentText.Length - (lastWordIndex+1)));
                        }
                        lastWordIndex = 0;
                    }
                }
                textIndex++;
            } while (textIndex < textToWrap.Length);

            // Add remaining text
            finalBuilder.Append(currentWidthBuilder.ToString());
            
            // Going through Text remeasures the wrapped result unless SizeToText is set.
            Text = finalBuilder.ToString();
        }

        public override void UpdateContentLayout()
        {
            base.UpdateContentLayout();
            UpdateTextColor();
        }

        private void UpdateTextColor()
        {
            // Alpha is scaled by the layout alpha: A of 200 with layout alpha 0.5 gives 100.
            text.Color = new PixColor(baseColor.R, baseColor.G, baseColor.B,
                (int)(baseColor.A * ContentLayout.Alpha));

            text.X = ContentLayout.Offset.X;
            text.Y = ContentLayout.Offset.Y;
        }

        protected override void DrawContents()
        {
            if (textToWrap != null)
            {
                WrapText();
                // Clearing the pending text means wrapping runs once per SetWrappedText call and
                // not every frame.
                textToWrap = null;
            }
            text.Draw();
        }

        protected override void GetContentSize(out float width, out float height)
        {
            width = textWidth;
            height = textHeight;
        }

        public void CalculateTextSize()
        {
            // Returning early keeps the size measured from SizeToText.
            if (SizeToText != null)
                return;

            textWidth = text.Width;
            textHeight = text.Height;
        }
    }
}
