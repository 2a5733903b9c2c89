namespace PixelEngine
{
    // One screen of the game, with the scene it updates and draws.
    public class PixGameState
    {
        public string Name { get; set; }
        public PixScene Scene { get; private set; }

        public PixGameState()
        {
            Scene = new PixScene();
        }

        public virtual void Start()
        {
        }

        public virtual void End()
        {
        }

        public virtual void Update(float secondsElapsed)
        {
            Scene.Update(secondsElapsed);
        }

        public virtual void Draw()
        {
            Scene.Draw();
        }
    }
}
