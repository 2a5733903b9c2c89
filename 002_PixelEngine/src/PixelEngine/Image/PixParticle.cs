/*
 * One particle's state, filled in by PixParticleSystem.Emit and by its type, and reused from a
 * pool.
 */
namespace PixelEngine.Image
{
    public class PixParticle : IInitializable
    {
        public float X;
        public float Y;
        public float DX;
        public float DY;
        public float Depth;
        public PixColor Color;
        public float SecondsLeft;
        public PixParticleType Type;

        public void Initialize()
        {
        }
    }
}
