/*
 * Counts seconds in Update and switches state from there. Draw recomputes the centred position
 * every frame from the current screen size, so the logo stays centred if the screen size changes.
 */
using Microsoft.Xna.Framework.Graphics;

namespace PixelEngine
{
    // Shows the logo, centred, for two seconds or until Continue, then starts the next state.
    public class BrarafenLogoState : PixGameState
    {
        public static float LogoSeconds = 2;

        private string nextState;
        private int scale;
        private float seconds;

        public BrarafenLogoState(string nextState, int scale)
        {
            this.nextState = nextState;
            this.scale = scale;
        }

        public override void Update(float secondsElapsed)
        {
            base.Update(secondsElapsed);
            seconds += secondsElapsed;
            if (seconds >= LogoSeconds || PixGameBase.InputManager.WasClicked("Continue"))
            {
                PixGame.Instance.SetGameState(nextState);
            }
        }

        public override void Draw()
        {
            base.Draw();
            PixImage logo = PixGame.Instance.GetImage("Logo");
            // Example: a 64-pixel logo at scale 3 on a 640-wide screen starts at x (640 - 192) / 2
            // = 224.
            float x = (PixGame.Instance.ScreenWidth - logo.Width * scale) / 2f;
            float y = (PixGame.Instance.ScreenHeight - logo.Height * scale) / 2f;
            SpriteBatch.GetSpriteBatch(logo, 0.5f).Draw(logo, x, y, 0.5f, PixColor.White, scale, SpriteEffects.None);
        }
    }
}
