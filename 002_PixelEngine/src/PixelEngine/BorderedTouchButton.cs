namespace PixelEngine
{
    // Its content sits in a nine-patch that shows the pressed image while pressed.
    public class BorderedTouchButton : TouchButton
    {
        public BorderedTouchButton(string buttonName, UIElement content)
            : base(buttonName)
        {
            Child = new NinePatch(PixUI.DefaultUnpressedNinePatch) { Child = content };
        }

        protected override void PressedChanged()
        {
            ShowPressed(Pressed);
        }

        protected void ShowPressed(bool pressed)
        {
            (Child as NinePatch).Image = pressed ? PixUI.DefaultPressedNinePatch : PixUI.DefaultUnpressedNinePatch;
        }
    }
}
