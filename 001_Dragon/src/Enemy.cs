/*
 * Computer-driven opponents built on Dragon. Enemy wanders by reversing on timers or wall hits and
 * flaps after delays drawn from one of three buckets, re-chosen at each direction change from its
 * height in the level. Its Update removes enemies that fell below the screen, settles contact with
 * the player, and, unless knocked out, handles contact with other enemies, runs HandleMovement and
 * pushes along the ground. TutorialEnemy and HunterEnemy replace HandleMovement while the player
 * is up and fall back to Enemy's logic when the player is knocked out.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Media;
using PixelEngine;

namespace Dragon
{
    public class Enemy : Dragon
    {
        /// <summary>
        /// Both start at zero, so the first HandleMovement with a positive elapsed time calls
        /// ChangeDirection at once; every direction change resets the count.
        /// </summary>
        protected float dirChangeSeconds = 0;
        protected float dirChangeSecondsSoFar = 0;
        protected RandomBucket<float> currentDelayBucket;
        protected float flapDelaySeconds;

        /// <summary>
        /// Delays between flaps: this bucket holds 0.2, 0.3 and 0.4 s, the rise bucket only 0.2 s
        /// and the drop bucket 0.3 and 0.4 s, so the rise bucket gives the shortest delays.
        /// </summary>
        protected RandomBucket<float> maintainDelayBucket = new RandomBucket<float>()
            .Add(0.2f, 8)
            .Add(0.3f, 4)
            .Add(0.4f, 2);

        protected RandomBucket<float> riseDelayBucket = new RandomBucket<float>()
            .Add(0.2f, 8);

        protected RandomBucket<float> dropDelayBucket = new RandomBucket<float>()
            .Add(0.3f, 2)
            .Add(0.4f, 4);

        public Enemy(string imageName)
            : base(imageName)
        {
            this.maxDX = InGame.Instance.MaxEnemySpeed;
            SetCollisionGroup("Enemy");
        }

        public override void AddedToGame()
        {
            base.AddedToGame();

            this.currentDelayBucket = this.maintainDelayBucket;
        }

        public virtual void ChangeDirection()
        {
            // With the player alive but knocked out, an enemy within 100 scaled pixels (200 at
            // scale 2) turns away from the player's X and reconsiders after 0.5 to 1 s; otherwise
            // it reverses and keeps that heading for 3 to 13 s.
            if (InGame.Instance.Player.Alive
                && InGame.Instance.Player.KnockedOut)
            {
                if (GetDistance(InGame.Instance.Player) < PixelEngine.PixGame.PixelScale * 100)
                {
                    direction = -GetDirectionTo(InGame.Instance.Player.X);
                }
                dirChangeSeconds = 0.5f + PixGameBase.Random.Next() * 0.5f;                                
            }
            else
            {
                direction = -direction;
                dirChangeSeconds = 3 + PixGameBase.Random.Next() * 10;
            }
            dirChangeSecondsSoFar = 0;
            
            // About a quarter of the time the maintain bucket is used; otherwise the rise bucket
            // is chosen with chance 0.25 when Y is below the level's middle value and 0.75 when
            // not. E.g. a level at Y 0 with Height 480 has its middle at 240, so an enemy at Y 300
            // gets 0.75.
            if (PixGameBase.Random.Next() < 0.25f)
            {
                currentDelayBucket = maintainDelayBucket;
            }
            else
            {
                float upChance =
                    this.Y < InGame.Instance.LevelRectangle.Y + InGame.Instance.LevelRectangle.Height / 2
                    ? 0.25f : 0.75f;
                if (PixGameBase.Random.Next() < upChance)
                {
                    currentDelayBucket = riseDelayBucket;
                }
                else
                {
                    currentDelayBucket = dropDelayBucket;
                }
            }

            UpdateAnimation();
        }
        /// <summary>
        /// A side collision only turns the enemy after it has held its heading for more than 0.5 s,
        /// so hits in quick succession do not flip it back and forth.
        /// </summary>
        public override void CollideX()
        {
            base.CollideX();
            if (dirChangeSecondsSoFar > 0.5f)
            {
                ChangeDirection();
            }

        }
        public override void Update(float secondsElapsed)
        {
            this.flap = false;
            // Fell below the screen: removed from the scene and the InGame list, and the rest of
            // the update is skipped.
            if (this.Y > PixGame.Instance.ScreenHeight)
            {
                Scene.RemoveObject(this);
                InGame.Instance.Enemies.Remove(this);
                return;
            }

            if (InGame.Instance.Player.Alive
                && !InGame.Instance.Player.KnockedOut
                && PixelCollision.CheckCollision(this, InGame.Instance.Player))
            {
                // check for collision with player
                if (KnockedOut)
                {
                    // A knocked-out enemy touched while on the ground and alive dies: it is thrown
                    // up and away from the player (DY -200, DX ±200 at scale 2) and 100 points are
                    // scored.
                    if (OnGround
                        && Alive)
                    {
                        Die();
                        PixGameBase.Instance.PlaySound("EnemyDie");
                        this.DY = PixelScale * -100;
                        this.DX = PixelScale * 100;
                        if (InGame.Instance.Player.X > X)
                        {
                            DX = -DX;
                        }
                        InGame.Instance.AddScore(100);
                        UpdateAnimation();
                    }
                }
                else
                {
                    Collide(this, InGame.Instance.Player, true);
                }
            }

            if (KnockedOut)
            {
                // don't move
            }
            else
            {
                // check for collisions with other enemies
                foreach (Enemy enemy in this.Scene.GetCollisionGroup("Enemy"))
                {
                    if (enemy != this && !enemy.KnockedOut)
                    {
                        // Check for collisions
                        if (PixelCollision.CheckCollision(this, enemy))
                        {
                            Collide(this, enemy, false);
                        }
                    }
                }
                HandleMovement(secondsElapsed);
                // On the ground DX grows by direction * 150 scaled pixels per second; at scale 2
                // and 1/60 s that is 5 per frame.
                if (OnGround)
                {
                    this.DX += direction * secondsElapsed * 150 * PixelEngine.PixGame.PixelScale;
                }
            }

            base.Update(secondsElapsed);
        }

        /// <summary>
        /// When the flap delay runs out, an airborne enemy always flaps and a grounded one about
        /// one time in four; the next delay comes from the current bucket plus up to 10% of itself,
        /// e.g. 0.3 s becomes 0.3 to 0.33 s.
        /// </summary>
        protected virtual void HandleMovement(float secondsElapsed)
        {
            dirChangeSecondsSoFar += secondsElapsed;
            if (dirChangeSecondsSoFar > dirChangeSeconds)
            {
                ChangeDirection();
            }

            flapDelaySeconds -= secondsElapsed;
            if (flapDelaySeconds < 0)
            {
                if (!OnGround || PixGameBase.Random.Next() < 0.25f)
                {
                    Flap();
                }
                flapDelaySeconds = currentDelayBucket.Choose();
                flapDelaySeconds += PixGameBase.Random.Next() * flapDelaySeconds * 0.1f;
            }
        }        
    }
    public class SimpleEnemy : Enemy
    {
        public SimpleEnemy()
            : base("Enemy")
        {

        }
    }
    public class TutorialEnemy : Enemy
    {
        /// <summary>
        /// Field initializers run before the constructor body, so InGame.Instance must exist at
        /// creation; the target is 75 scaled pixels (150 at scale 2) past the level's top Y.
        /// </summary>
        float desiredHeight = InGame.Instance.LevelRectangle.Y + PixelEngine.PixGame.PixelScale * 75;
        public TutorialEnemy()
            : base("Enemy")
        {
        }
        public override void AddedToGame()
        {
            base.AddedToGame();
            Y = desiredHeight;
        }
        protected override void HandleMovement(float secondsElapsed)
        {
            if (InGame.Instance.Player.KnockedOut)
            {
                base.HandleMovement(secondsElapsed);
            }
            else
            {
                flapDelaySeconds -= secondsElapsed;
                if (flapDelaySeconds < 0)
                {
                    // Flaps every 0.25 s while desiredHeight - Y is below its Height, i.e. while Y
                    // exceeds desiredHeight - Height: with a target of 150 and Height 32, any Y
                    // above 118.
                    float diff = desiredHeight - Y;
                    if (diff < Height)
                    {
                        Flap();
                    }
                    flapDelaySeconds = 0.25f;
                }

                dirChangeSecondsSoFar += secondsElapsed;
                if (dirChangeSecondsSoFar > dirChangeSeconds)
                {
                    ChangeDirection();
                }
            }
        }
    }
    
    public class HunterEnemy : Enemy
    {
        bool collided = false;
        public HunterEnemy()
            : base("EnemyHunter")
        {
            this.KnockOutDelay = 7;
        }

        protected override void HandleMovement(float secondsElapsed)
        {
            if (InGame.Instance.Player.KnockedOut)
            {
                base.HandleMovement(secondsElapsed);
            }
            else
            {
                flapDelaySeconds -= secondsElapsed;
                if (flapDelaySeconds < 0)
                {
                    // Target is Player.Y minus 0.8 of the player's Height; desiredDY is -diffY *
                    // 10 * PixelScale, clamped to ±30 scaled (±60 at scale 2), and it flaps while
                    // its DY exceeds that. E.g. a diffY of 10 gives -200, clamped to -60.
                    float diffY = this.Y - (InGame.Instance.Player.Y - InGame.Instance.Player.Height * 0.8f);
                    float desiredDY = -diffY * PixGame.PixelScale * 10;
                    desiredDY = PixUtil.Clamp(desiredDY, -PixGame.PixelScale * 30, PixGame.PixelScale * 30);
                    if (this.DY > desiredDY)
                    {
                        Flap();
                    }
                    flapDelaySeconds = 0.25f;
                }

                dirChangeSecondsSoFar += secondsElapsed;
                if (dirChangeSecondsSoFar > dirChangeSeconds)
                {
                    ChangeDirection();
                }
            }
        }

        public override void CollideX()
        {
            collided = true;
            base.CollideX();
        }

        public override void ChangeDirection()
        {
            // A wall hit or a knocked-out player falls back to Enemy's choice and clears the flag;
            // otherwise it heads toward the player's X.
            if (InGame.Instance.Player.KnockedOut || collided)
            {
                collided = false;
                base.ChangeDirection();
            }
            else
            {
                this.direction = GetDirectionTo(InGame.Instance.Player.X);
                float diffY = InGame.Instance.Player.Y - this.Y;
                float diffX = InGame.Instance.Player.X - this.X;
                // When the player is above and less than 100 scaled pixels to either side, the
                // hunter turns away, presumably to avoid meeting the player from below.
                if (diffY < 0)
                {
                    if (Math.Abs(diffX) < PixGame.PixelScale * 100)
                    {
                        this.direction = -this.direction;
                    }
                }
            }

            // Overrides any interval the base call set: the next change comes after 1 to 3 s.
            dirChangeSeconds = 1 + PixGameBase.Random.Next() * 2;
            dirChangeSecondsSoFar = 0;
        }
    }
}
