/*
 * Two fireball entities with equal gravity. FireballSmall emits trail pixels on about half its
 * updates and, once its DY turns positive, is replaced by a Fireball carrying its position and
 * velocity. Fireball leaves a trail every update, calls LoseJoust on an active enemy or a
 * non-knocked-out player it touches, and is removed when it drops past the level bottom or hits
 * the level, the latter with particles and a sound.
 */
using System;
using PixelEngine;
using Microsoft.Xna.Framework;

namespace Dragon
{
    public class FireballSmall : PixEntity
    {
        public FireballSmall()
        {
            this.Animation = new PixAnimation("FireballSmall");
            // unfortunately you cannot save temporary animation frames to an xml file via the XmlSerializer, so we need to specify them in code just this once
            this.Animation.AddSequence("Flame", new int[2] { 0, 1 }, 10, true);
            // Same gravity as Fireball, and the swap copies position and velocity, so the motion
            // carries on across it.
            this.Gravity = PixGame.PixelScale * 40;
            this.Depth = 0.85f;
            this.GenerateCollisionMaskFromAnimation();
        }
        public override void Update(float secondsElapsed)
        {
            base.Update(secondsElapsed);

            // The full Fireball is added before this one is removed, both within this update.
            if (this.DY > 0)
            {
                Fireball big = new Fireball();
                big.X = X;
                big.Y = Y;
                big.DX = DX;
                big.DY = DY;
                this.Scene.AddObject(big);

                this.Scene.RemoveObject(this);
            }
            else if(PixGameBase.Random.Next() < 0.5f)
            {
                // Random pixel inside the sprite with a 2-scaled-pixel margin on each side, e.g. 4
                // + Next(8) for a 16-pixel-wide sprite at scale 2, so Width must exceed 4 *
                // PixelScale; the velocity passed is zero.
                int xOffset = PixGame.PixelScale * 2 + PixGameBase.Random.Next((int)Width - PixGame.PixelScale * 4);
                int yOffset = PixGame.PixelScale * 2 + PixGameBase.Random.Next((int)Height - PixGame.PixelScale * 4);
                InGame.Instance.ParticleSystem.EmitSinglePixelFromMask("FireTrail", xOffset, yOffset, X + xOffset, Y + yOffset,
                    this.DX * 0f, this.DY * 0f, Depth + 0.01f, Mask);
            }
        }
    }
    public class Fireball : PixEntity
    {
        public Fireball()
        {
            this.Animation = new PixAnimation("Fireball");
            // unfortunately you cannot save temporary animation frames to an xml file via the XmlSerializer, so we need to specify them in code just this once
            this.Animation.AddSequence("Flame", new int[2] { 0, 1 }, 10, true);
            this.Gravity = PixGame.PixelScale * 40;
            this.Depth = 0.1f;
            this.GenerateCollisionMaskFromAnimation();
            this.CollisionEnabled = true;
        }
        public override void Update(float secondsElapsed)
        {
            base.Update(secondsElapsed);

            // The return skips the checks below once the object is removed.
            if (Y > InGame.Instance.LevelRectangle.Bottom)
            {
                this.Scene.RemoveObject(this);
                return;
            }

            if (InGame.Instance.CurrentLevel.CheckCollision(this, mask))
            {
                InGame.Instance.ParticleSystem.EmitFromMask("FireExplode", X, Y, 0, 0, Depth, Mask, PixGame.PixelScale, (int)Width, (int)Height);
                PixGameBase.Instance.PlaySound("FireballExplode");
                this.Scene.RemoveObject(this);
                return;
            }

            // At most one enemy is found per update, and the fireball is not removed, so it can go
            // on to hit more.
            Enemy enemy = this.Scene.CheckCollision(this, "Enemy") as Enemy;
            if (enemy != null && !enemy.KnockedOut)
            {
                enemy.LoseJoust();
            }

            if (InGame.Instance.Player.KnockedOut == false
                && PixelCollision.CheckCollision(this, InGame.Instance.Player))
            {
                InGame.Instance.Player.LoseJoust();
            }
            
            int xOffset = PixGame.PixelScale * 2 + PixGameBase.Random.Next((int)Width - PixGame.PixelScale * 4);
            int yOffset = PixGame.PixelScale * 2 + PixGameBase.Random.Next((int)Height - PixGame.PixelScale * 4);
            InGame.Instance.ParticleSystem.EmitSinglePixelFromMask("FireTrail", xOffset, yOffset, X + xOffset, Y + yOffset,
                this.DX * 0f, this.DY * 0f, Depth + 0.01f, Mask);

        }
    }
}
