namespace PixelEngine
{
    // What the engine's classes reach without knowing the game.
    public abstract class PixGameBase
    {
        public static PixGameBase Instance;
        public static PixRandom Random = new PixRandom();
        public static PixInputManager InputManager;
        // Set by a platform whose controller has one or two inputs; none here has one.
        public static bool HasSimpleController = false;

        public abstract void SetGameState(string name);
        public abstract void PlaySound(string name);
    }
}
