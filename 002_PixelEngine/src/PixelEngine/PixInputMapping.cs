namespace PixelEngine
{
    // One way to give a named input; PixInputManager asks every mapping of a name.
    public abstract class PixInputMapping
    {
        public abstract bool WasClicked(GamePadManager gamePad);
        public abstract bool WasReleased(GamePadManager gamePad);
        public abstract bool IsDown(GamePadManager gamePad);
    }
}
