/*
 * The player's dragon: each frame it reads input into DX and Flap, lets Dragon.Update move it,
 * then dies once below the level's bottom.
 */
using PixelEngine;

namespace Dragon
{
    // Walks and faces with Left and Right held, flaps with Flap.
    public class Player : Dragon
    {
        public Player()
            : base("Player")
        {
        }

        public override void Update(float secondsElapsed)
        {
            // Cleared each frame, so the Flap animation shows only in the frame of a flap.
            flap = false;
            if (Alive && !KnockedOut)
            {
                if (PixGameBase.InputManager.IsDown("Left") || PixGameBase.InputManager.IsDown("Right"))
                {
                    direction = PixGameBase.InputManager.IsDown("Left") ? -1 : 1;
                    // At PixelScale 2 and 60 frames a second, DX gains 10 a frame.
                    DX += direction * PixelScale * 300 * secondsElapsed;
                }
                else if (OnGround)
                {
                    DX = 0;
                }
                if (PixGameBase.InputManager.WasClicked("Flap"))
                {
                    Flap();
                }
            }
            base.Update(secondsElapsed);
            if (Alive && Y > InGame.Instance.LevelRectangle.Bottom)
            {
                Die();
            }
        }
    }
}
