/*
 * A UI element holding an ordered list of children, drawing each visible child and passing input
 * to it in list order.
 */
using System.Collections.Generic;

namespace PixelEngine
{
    public class ListUIElement : UIElement
    {
        /// <summary>
        /// Callers edit this list directly through Children, and its order is the draw and input
        /// order.
        /// </summary>
        protected List<UIElement> children = new List<UIElement>();

        public List<UIElement> Children
        {
            get { return children; }
        }

        protected override void DrawContents()
        {
            foreach (UIElement child in children)
            {
                if (child.Visible)
                {
                    child.Draw();
                }
            }
        }

        // A copy is walked, since a child's input may add or remove children.
        public override void HandleInput(PixInputManager inputManager)
        {
            foreach (UIElement child in children.ToArray())
            {
                // Visibility is read at each child's turn, so a child hidden by an earlier
                // sibling's input in this call is skipped, while a removed child still gets its
                // turn.
                if (child.Visible)
                {
                    child.HandleInput(inputManager);
                }
            }
        }
    }
}
