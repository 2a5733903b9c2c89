/*
 * Draws its Text with the current font at the object's position, depth, color and scale, and
 * reports the text's scaled size. When no font is assigned, Font returns the game's default font
 * at each read, so a later change of that default applies to this text too.
 */
using System.Text;

namespace PixelEngine
{
    public class PixText : PixObject
    {
        private PixFont font;

        public string Text { get; set; }
        public float Scale { get; set; }
        public PixColor Color { get; set; }
        public bool DrawAbsolute { get; set; }

        public PixFont Font
        {
            get { return font ?? PixGame.Instance.DefaultFont; }
            set { font = value; }
        }

        public float Width
        {
            get { return Measure(true); }
        }

        public float Height
        {
            get { return Measure(false); }
        }

        public PixText()
        {
            Scale = 1;
            Color = PixColor.White;
        }

        private float Measure(bool width)
        {
            if (Text == null)
            {
                return 0;
            }
            float textWidth, textHeight;
            Font.MeasureString(new StringBuilder(Text), out textWidth, out textHeight);
            // Width and Height each do a full measure on every read. Null Text measures as 0 by 0,
            // and the result is multiplied by Scale, so text 40 wide at Scale 2 reports 80.
            return (width ? textWidth : textHeight) * Scale;
        }

        public override void Draw()
        {
            if (Text != null)
            {
                Font.DrawString(Text, X, Y, Depth, Color, Scale);
            }
        }
    }
}
