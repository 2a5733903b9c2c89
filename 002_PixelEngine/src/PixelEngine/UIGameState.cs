namespace PixelEngine
{
    // A state whose element becomes the interface's root when it starts.
    public class UIGameState : PixGameState
    {
        public virtual UIElement Element { get; protected set; }

        public override void Start()
        {
            base.Start();
            PixGame.Instance.UserInterface.RootUIElement = Element;
        }
    }
}
