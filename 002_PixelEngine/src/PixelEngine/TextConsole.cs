/*
 * Vertical stack of TextBlocks that keeps at most NumLines lines. Once it is full, adding a line
 * reuses the oldest block and moves it to the bottom. Each change flags the user interface for a
 * layout update.
 */
using Microsoft.Xna.Framework;

namespace PixelEngine
{
    public class TextConsole : VerticalStack
    {
        private int numLines = 5;

        public PixFont Font { get; set; }

        public int NumLines
        {
            get { return numLines; }
            set { numLines = value; UpdateLines(); }
        }

        public TextConsole()
        {
            NumLines = 5;
        }

        private void UpdateLines()
        {
            // Lowering NumLines drops the oldest lines from the top.
            while (Children.Count > numLines)
            {
                Children.RemoveAt(0);
            }
        }

        public void AddLine(string text)
        {
            TextBlock block = null;

            if (Children.Count > 0 && Children.Count >= numLines)
            {
                // A reused block keeps its old font; only new blocks take the current Font.
                block = (TextBlock)Children[0];
                Children.RemoveAt(0);
            }
            else
            {
                block = new TextBlock();
                block.Font = Font;
            }
            block.Text = text;
            Children.Add(block);

            // The stack's layout is not recomputed here, so the flag lets the user interface lay
            // the lines out again.
            PixGame.Instance.UserInterface.NeedLayoutUpdate = true;
        }
    }
}
