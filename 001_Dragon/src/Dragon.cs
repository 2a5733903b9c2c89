/*
 * Moves a dragon through the tile level each frame. Update counts down a knock-out and adds
 * gravity, then moves the dragon with tile collision through MoveInLevel while it is alive, or
 * freely once it is dead, and last picks the animation. Player sets DX and calls Flap before
 * calling this base Update. Collide either knocks the lower of two dragons out or sends both apart
 * at full speed. MoveInLevel reads the level and its rectangle from InGame.Instance, so a level
 * must be loaded first.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using PixelEngine;

namespace Dragon
{
    // A flying, walking dragon that jousts; the player and the enemies are dragons.
    public class Dragon : PixEntity
    {
        protected int direction = 1;
        protected float maxDX;
        protected bool flap = false;
        /// <summary>
        /// Seconds since the last LoseJoust, compared with KnockOutDelay in Update.
        /// </summary>
        private float knockedOutSeconds;

        public bool Alive { get; private set; }
        public bool KnockedOut { get; private set; }
        public bool OnGround { get; private set; }
        public float KnockOutDelay { get; set; }

        protected int PixelScale
        {
            get { return PixGame.PixelScale; }
        }

        public Dragon(string imageName)
        {
            Animation = new PixAnimation(imageName);
            GenerateCollisionMaskFromAnimation();
            CollisionEnabled = true;
            Alive = true;
            KnockOutDelay = 3;
            // Example: at PixelScale 2, DX is capped at 160 and gravity adds 460 to DY each
            // second.
            maxDX = PixelScale * 80;
            Gravity = PixelScale * 230;
        }

        // Flaps 0.35 seconds apart hold a dragon's height; closer ones climb and wider ones sink.
        public void Flap()
        {
            DY = -PixelScale * 40;
            // Each flap adds 20 scaled pixels a second toward the facing side; Update caps DX at
            // maxDX while the dragon is alive.
            DX += direction * PixelScale * 20;
            flap = true;
            PixGameBase.Instance.PlaySound("Flap");
        }

        // The dead fall through the level.
        public void Die()
        {
            Alive = false;
        }

        public void LoseJoust()
        {
            KnockedOut = true;
            knockedOutSeconds = 0;
            PixGameBase.Instance.PlaySound(this is Player ? "PlayerKnockout" : "Knockout");
            UpdateAnimation();
        }

        // With joust, the one clearly lower (by more than a quarter of its height) is knocked out;
        // otherwise both bounce apart.
        public static void Collide(Dragon a, Dragon b, bool joust)
        {
            // Y grows downward. Example: Height 16 gives a margin of 4, so Y 100 against 105
            // knocks out the dragon at 105, while 100 against 103 bounces.
            if (joust && Math.Abs(a.Y - b.Y) > a.Height / 4)
            {
                (a.Y > b.Y ? a : b).LoseJoust();
            }
            else
            {
                // away is 1 when b is at or right of a's X, so a goes left and b goes right, each
                // at its own maxDX.
                int away = a.GetDirectionTo(b.X);
                a.DX = -away * a.maxDX;
                b.DX = away * b.maxDX;
                PixGameBase.Instance.PlaySound("Collide");
            }
        }

        public virtual void CollideX()
        {
        }

        public void UpdateAnimation()
        {
            string sequence = !Alive ? "Dead" : KnockedOut ? "KnockedOut" : flap ? "Flap" : OnGround ? "Walk" : "Fly";
            Animation.Play(sequence);
            SpriteEffects = direction < 0 ? SpriteEffects.FlipHorizontally : SpriteEffects.None;
        }

        public int GetDirectionTo(float x)
        {
            return x < X ? -1 : 1;
        }

        public float GetDistance(PixEntity entity)
        {
            return Vector2.Distance(new Vector2(X, Y), new Vector2(entity.X, entity.Y));
        }

        public override void Update(float secondsElapsed)
        {
            if (KnockedOut && Alive)
            {
                knockedOutSeconds += secondsElapsed;
                KnockedOut = knockedOutSeconds < KnockOutDelay;
                if (OnGround)
                {
                    DX = 0;
                }
            }
            DY += Gravity * secondsElapsed;
            if (Alive)
            {
                DX = PixUtil.Clamp(DX, -maxDX, maxDX);
                MoveInLevel(secondsElapsed);
            }
            else
            {
                // There is no clamp or tile check here, so the dead fall through tiles and out of
                // the level.
                X += DX * secondsElapsed;
                Y += DY * secondsElapsed;
            }
            Animation.Update(secondsElapsed);
            UpdateAnimation();
        }

        // Sideways hits on tiles or the level's sides call CollideX; the level's top stops a climb;
        // a dragon stopped while falling stands on the ground.
        private void MoveInLevel(float secondsElapsed)
        {
            Level level = InGame.Instance.CurrentLevel;
            Rectangle bounds = InGame.Instance.LevelRectangle;
            // X moves and is tested before Y, so wall stops and floor stops are settled
            // separately.
            float oldX = X;
            float newX = X + DX * secondsElapsed;
            X = PixUtil.Clamp(newX, bounds.Left, bounds.Right - Width);
            if (level.CheckCollision(this, mask))
            {
                X = oldX;
            }
            // X differs from newX after either a clamp or an undo, so both count as a sideways
            // hit.
            if (X != newX)
            {
                DX = 0;
                CollideX();
            }
            Y += DY * secondsElapsed;
            if (Y < bounds.Top)
            {
                Y = bounds.Top;
                DY = 0;
            }
            if (level.CheckCollision(this, mask))
            {
                // Backs out one pixel at a time against the motion, up after falling and down
                // after rising, which leaves the dragon flush with the tile.
                float step = DY > 0 ? -1 : 1;
                while (level.CheckCollision(this, mask))
                {
                    Y += step;
                }
                DY = 0;
            }
            // Probes one pixel below: an overlap there means the dragon is standing. Y is restored
            // afterwards.
            Y += 1;
            OnGround = level.CheckCollision(this, mask);
            Y -= 1;
        }
    }
}
