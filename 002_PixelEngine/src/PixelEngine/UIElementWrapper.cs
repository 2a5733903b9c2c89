/*
 * A container for one child. Its content size is the child's padded size, and its content
 * rectangle becomes the child's space, with alpha multiplied by the wrapper's own. Drawing and
 * input reach the child only while the child is visible.
 */
namespace PixelEngine
{
    // Holds one child, sized to it and laid out in this element's content.
    public class UIElementWrapper : UIElement
    {
        private UIElement child;

        // A new child is laid out on the interface's next update.
        public UIElement Child
        {
            get { return child; }
            set
            {
                child = value;
                // It flags the whole interface, because layout always restarts from the root. This
                // needs PixGame.Instance and its interface to exist when the child is set.
                PixGame.Instance.UserInterface.NeedLayoutUpdate = true;
            }
        }

        protected override void GetContentSize(out float width, out float height)
        {
            width = 0;
            height = 0;
            if (Child != null)
            {
                Child.GetSize(out width, out height);
            }
        }

        public override void UpdateContentLayout()
        {
            if (Child != null)
            {
                // Alpha is a product down the tree: content alpha 0.5 and own alpha 0.5 give the
                // child 0.25.
                Child.SetLayout(new UILayout(ContentLayout.Offset, ContentLayout.Width, ContentLayout.Height, ContentLayout.Alpha * alpha));
            }
        }

        protected override void DrawContents()
        {
            if (Child != null && Child.Visible)
            {
                Child.Draw();
            }
        }

        public override void HandleInput(PixInputManager inputManager)
        {
            if (Child != null && Child.Visible)
            {
                Child.HandleInput(inputManager);
            }
        }
    }
}
