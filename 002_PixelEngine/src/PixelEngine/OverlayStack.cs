/*
 * Shows only the top of a stack of elements, setting the wrapped Child each time the stack changes
 * so it always matches the top, or null when the stack is empty.
 */
using System.Collections.Generic;

namespace PixelEngine
{
    public class OverlayStack : UIElementWrapper
    {
        private Stack<UIElement> elementStack = new Stack<UIElement>();
	
	    public int Count 
	    { 
		    get { return elementStack.Count; }
	    }

        public void PushElement(UIElement element)
        {
            elementStack.Push(element);
            Child = element;
        }

        public UIElement PopElement()
        {
            // Stack.Pop throws InvalidOperationException when the stack is empty, so callers
            // should check Count first.
            UIElement top = elementStack.Pop();

            if (elementStack.Count > 0)
            {
                Child = elementStack.Peek();
            }
            else
            {
                Child = null;
            }
            return top;
        }

        public void Clear()
        {
            elementStack.Clear();
            Child = null;
        }
    }
}
