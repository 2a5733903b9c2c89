/*
 * Base for everything a scene updates and draws: a position, a depth and the owning scene, which
 * PixScene sets before it calls AddedToGame.
 */
namespace PixelEngine
{
    public class PixObject
    {
        protected PixScene scene;

        public float X { get; set; }
        public float Y { get; set; }
        public float Depth { get; set; }

        public PixScene Scene
        {
            get { return scene; }
        }

        public void SetScene(PixScene scene)
        {
            this.scene = scene;
        }

        public virtual void AddedToGame()
        {
        }

        public virtual void Update(float secondsElapsed)
        {
        }

        public virtual void Draw()
        {
        }
    }
}
