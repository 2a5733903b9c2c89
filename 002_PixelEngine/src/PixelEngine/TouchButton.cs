using UnityEngine;

namespace PixelEngine
{
    // Pressed while mouse button 0 is held inside it; a release inside clicks its button name.
    public class TouchButton : UIElementWrapper
    {
        private bool pressed = false;
        private string buttonName;

        public bool Pressed
        {
            get { return pressed; }
            set
            {
                pressed = value;
                PressedChanged();
            }
        }

        public TouchButton(string buttonName)
        {
            this.buttonName = buttonName;
        }

        public override void HandleInput(PixInputManager inputManager)
        {
            base.HandleInput(inputManager);
            // Unity counts the mouse's y from the bottom of the screen.
            float x = Input.mousePosition.x;
            float y = PixGame.Instance.ScreenHeight - Input.mousePosition.y;
            // Only the area the button is drawn in counts, not the rest of the space it is offered.
            bool inside = x >= ContentLayout.Offset.X && x < ContentLayout.Offset.X + ContentLayout.Width
                && y >= ContentLayout.Offset.Y && y < ContentLayout.Offset.Y + ContentLayout.Height;
            if (pressed && inside && Input.GetMouseButtonUp(0))
            {
                inputManager.TouchClick(buttonName);
            }
            if (pressed != (inside && Input.GetMouseButton(0)))
            {
                Pressed = !pressed;
            }
        }

        protected virtual void PressedChanged()
        {
        }
    }
}
