/*
 * Emit takes a particle from the shared pool, sets its position, velocity and depth, and lets its
 * named type set colour and lifetime. Update moves each particle through its type and returns it
 * to the pool when its time runs out or the type ends it. Draw stretches a one-pixel white image,
 * tinted with each particle's colour. The pool and the pixel image are static, so every system
 * shares them.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework.Graphics;

namespace PixelEngine.Image
{
    // Pooled particles of named types, each drawn as a square of PixelScale pixels.
    public class PixParticleSystem : PixObject
    {
        private static PixImage pixelImage;
        private static ObjectPool<PixParticle> pool = new ObjectPool<PixParticle>(200);

        private Dictionary<string, PixParticleType> types = new Dictionary<string, PixParticleType>();
        private List<PixParticle> particles = new List<PixParticle>();

        public int Count
        {
            get { return particles.Count; }
        }

        public void AddParticleType(string name, PixParticleType type)
        {
            // Adding an existing name replaces its type.
            types[name] = type;
        }

        public void Emit(string type, float x, float y, float dx, float dy, float depth)
        {
            PixParticle particle = pool.ObtainObject();
            particle.X = x;
            particle.Y = y;
            particle.DX = dx;
            particle.DY = dy;
            particle.Depth = depth;
            // An unknown type name throws KeyNotFoundException.
            particle.Type = types[type];
            particle.Type.InitParticle(particle);
            particles.Add(particle);
        }

        // One particle at (x, y) if the mask's pixel is opaque.
        public void EmitSinglePixelFromMask(string type, int maskX, int maskY, float x, float y, float dx, float dy, float depth, CollisionMask mask)
        {
            if (mask.IsOpaque(maskX, maskY))
            {
                Emit(type, x, y, dx, dy, depth);
            }
        }

        // One particle for each opaque pixel, step pixels apart each way.
        public void EmitFromMask(string type, float x, float y, float dx, float dy, float depth, CollisionMask mask, int step, int width, int height)
        {
            // Example: step 2 over a 4 by 4 area tests mask pixels (0,0), (2,0), (0,2) and (2,2).
            // Width and height are passed separately from the mask's own size.
            for (int maskY = 0; maskY < height; maskY += step)
            {
                for (int maskX = 0; maskX < width; maskX += step)
                {
                    EmitSinglePixelFromMask(type, maskX, maskY, x + maskX, y + maskY, dx, dy, depth, mask);
                }
            }
        }

        public override void Update(float secondsElapsed)
        {
            // Walks backwards so that RemoveAt leaves the indices still to visit unchanged.
            for (int i = particles.Count - 1; i >= 0; i--)
            {
                PixParticle particle = particles[i];
                particle.SecondsLeft -= secondsElapsed;
                // UpdateParticle runs before the age check, so a particle is still moved in the
                // frame it expires.
                if (!particle.Type.UpdateParticle(particle, secondsElapsed) || particle.SecondsLeft <= 0)
                {
                    particles.RemoveAt(i);
                    pool.ReleaseObject(particle);
                }
            }
        }

        public override void Draw()
        {
            // The pixel image is created on the first draw.
            if (pixelImage == null)
            {
                pixelImage = PixImageGen.CreateSinglePixelImage(PixColor.White);
            }
            foreach (PixParticle particle in particles)
            {
                SpriteBatch.GetSpriteBatch(pixelImage, particle.Depth).Draw(pixelImage, particle.X, particle.Y, particle.Depth, particle.Color, PixGame.PixelScale, SpriteEffects.None);
            }
        }
    }
}
