/*
 * A dialog choice button that looks pressed while it is either pressed or highlighted. It keeps
 * the highlight, so releasing a highlighted button does not clear its pressed look.
 */
namespace PixelEngine
{
    public class DialogButton : TextTouchButton
    {
        private bool highlighted = false;

        // With a controller as the primary input, the image of the choice's button stands beside
        // its text.
        public DialogButton(string buttonName, string text)
            : base(buttonName, text)
        {
            PixImage buttonImage = PixGameBase.InputManager.GetButtonImage(buttonName);
            if (buttonImage != null && PixGameBase.InputManager.UseControllerAsPrimaryInput())
            {
                // The nine-patch's content moves into a stack after the button image, so the image
                // sits to the left of the text.
                NinePatch ninePatch = Child as NinePatch;
                HorizontalStack stack = new HorizontalStack();
                stack.Children.Add(new ImageElement(buttonImage));
                stack.Children.Add(ninePatch.Child);
                ninePatch.Child = stack;
            }
        }

        public void SetHighlighted(bool highlighted)
        {
            this.highlighted = highlighted;
            ShowPressed(Pressed || highlighted);
        }

        protected override void PressedChanged()
        {
            ShowPressed(Pressed || highlighted);
        }
    }
}
