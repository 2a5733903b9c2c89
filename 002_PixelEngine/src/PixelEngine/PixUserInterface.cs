/*
 * Keeps the root of the UI tree, lays it out over the whole screen when flagged, routes input to
 * one element and draws from the root. Update and Draw both lay out first, so a change to the root
 * or to a wrapper's child is laid out before either input or drawing uses it. Input goes to the
 * newest pushed element if there is one, but drawing always starts from the root.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace PixelEngine
{
    // Lays the root element out over the screen, hands it input and draws it.
    public class PixUserInterface
    {
        private UIElement rootUIElement;
        private Stack<UIElement> activeInputElements = new Stack<UIElement>();

        public bool NeedLayoutUpdate { get; set; }

        public UIElement RootUIElement
        {
            get { return rootUIElement; }
            set
            {
                rootUIElement = value;
                NeedLayoutUpdate = true;
            }
        }

        // Only the newest pushed element gets input; the root when none is pushed.
        public void PushActiveInputElement(UIElement element)
        {
            activeInputElements.Push(element);
        }

        public void PopActiveInputElement()
        {
            // With nothing pushed, Stack.Pop throws InvalidOperationException, so every pop needs
            // an earlier push.
            activeInputElements.Pop();
        }

        public void Update(PixInputManager inputManager)
        {
            UpdateLayout();
            UIElement inputElement = activeInputElements.Count > 0 ? activeInputElements.Peek() : rootUIElement;
            if (inputElement != null)
            {
                inputElement.HandleInput(inputManager);
            }
        }

        public void Draw()
        {
            UpdateLayout();
            if (rootUIElement != null)
            {
                rootUIElement.Draw();
            }
        }

        private void UpdateLayout()
        {
            if (NeedLayoutUpdate && rootUIElement != null)
            {
                // The flag is cleared before SetLayout, so a flag raised during layout, such as by
                // a Child setter, is kept for the next pass instead of lost.
                NeedLayoutUpdate = false;
                rootUIElement.SetLayout(new UILayout(Vector2.Zero, PixGame.Instance.ScreenWidth, PixGame.Instance.ScreenHeight, 1));
            }
        }
    }
}
