namespace PixelEngine.Image
{
    // How particles of one kind look, live and move.
    public class PixParticleType
    {
        public PixColor Color { get; set; }
        public float LifeSeconds { get; set; }

        public virtual void InitParticle(PixParticle particle)
        {
            particle.Color = Color;
            particle.SecondsLeft = LifeSeconds;
        }

        // False ends the particle.
        public virtual bool UpdateParticle(PixParticle particle, float secondsElapsed)
        {
            particle.X += particle.DX * secondsElapsed;
            particle.Y += particle.DY * secondsElapsed;
            return true;
        }
    }
}
