/*
 * Measures and draws text from a fixed-grid bitmap font. Each character's cell is found from its
 * code, and a newline returns to the starting x on the next line.
 */
using System.Text;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace PixelEngine
{
    // A font image holding ASCII 32 to 127 in 16 columns by 6 rows of equal cells.
    public class PixFont
    {
        private PixImage image;
        private int cellWidth;
        private int cellHeight;

        public int Spacing { get; set; }
        public int LineSpacing { get; set; }

        public PixFont(PixImage image)
        {
            this.image = image;
            // Cell sizes truncate, so a 128 by 48 image gives 8 by 8 cells.
            cellWidth = image.Width / 16;
            cellHeight = image.Height / 6;
        }

        // Spacing follows every glyph and LineSpacing every line.
        public void MeasureString(StringBuilder text, out float width, out float height)
        {
            width = 0;
            float lineWidth = 0;
            int lines = 1;
            for (int i = 0; i < text.Length; i++)
            {
                if (text[i] == '\n')
                {
                    lines++;
                    lineWidth = 0;
                }
                else
                {
                    lineWidth += cellWidth + Spacing;
                }
                // Checked after every character so the widest line wins; with 8-pixel cells and
                // Spacing 1, "ab\nc" measures 18 wide and 2 lines.
                if (lineWidth > width)
                {
                    width = lineWidth;
                }
            }
            // Empty text still counts as one line.
            height = lines * (cellHeight + LineSpacing);
        }

        public void DrawString(string text, float x, float y, float depth, PixColor color, float scale)
        {
            float left = x;
            foreach (char letter in text)
            {
                if (letter == '\n')
                {
                    x = left;
                    // The line advance is scaled like the glyph advance.
                    y += (cellHeight + LineSpacing) * scale;
                    continue;
                }
                // Space is index 0; 'A' (65) is index 33, taken from column 1 of row 2.
                int index = letter - 32;
                Rectangle source = new Rectangle(index % 16 * cellWidth, index / 16 * cellHeight, cellWidth, cellHeight);
                SpriteBatch.GetSpriteBatch(image, depth).Draw(image, x, y, ref source, depth, color, scale, SpriteEffects.None);
                x += (cellWidth + Spacing) * scale;
            }
        }
    }
}
