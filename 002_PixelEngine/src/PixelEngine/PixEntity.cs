/*
 * A scene object that moves under its own velocity and gravity, plays an animation, and tests
 * pixel collisions through a mask built from the animation's first frame. Each Update changes
 * velocity, then position, then advances the animation. Draw uses the current frame at the
 * entity's depth. Width and Height come from the animation, so Animation must be set before they,
 * Update or Draw are used.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace PixelEngine
{
    // A moving, animated object that can collide with others.
    public class PixEntity : PixObject
    {
        protected CollisionMask mask;

        public float DX { get; set; }
        public float DY { get; set; }
        public float Gravity { get; set; }
        public PixAnimation Animation { get; set; }
        public SpriteEffects SpriteEffects { get; set; }
        public bool CollisionEnabled { get; set; }
        public string CollisionGroup { get; private set; }

        public CollisionMask Mask
        {
            get { return mask; }
        }

        public float Width
        {
            get { return Animation.FrameWidth; }
        }

        public float Height
        {
            get { return Animation.FrameHeight; }
        }

        /// <summary>
        /// Only frame 0 is used, so later frames of another shape still collide with frame 0's
        /// shape.
        /// </summary>
        public void GenerateCollisionMaskFromAnimation()
        {
            mask = new CollisionMask(Animation.Image, Animation.GetFrameRectangle(0));
        }

        public void SetCollisionGroup(string group)
        {
            CollisionGroup = group;
        }

        // A screen pixel the entity covers with an opaque pixel.
        public bool IsOpaqueAt(int x, int y)
        {
            // Screen coordinates become mask coordinates by truncating the position; at X 10.7,
            // screen x 12 maps to mask x 2.
            x -= (int)X;
            y -= (int)Y;
            return mask.IsOpaque(x, y);
        }

        public override void Update(float secondsElapsed)
        {
            // DY is updated before Y moves, so this frame's gravity already affects this frame's
            // movement.
            DY += Gravity * secondsElapsed;
            X += DX * secondsElapsed;
            Y += DY * secondsElapsed;
            Animation.Update(secondsElapsed);
        }

        public override void Draw()
        {
            Rectangle source = Animation.GetFrameRectangle(Animation.CurrentFrame);
            SpriteBatch.GetSpriteBatch(Animation.Image, Depth).Draw(Animation.Image, X, Y, ref source, Depth, PixColor.White, 1, SpriteEffects);
        }
    }
}
