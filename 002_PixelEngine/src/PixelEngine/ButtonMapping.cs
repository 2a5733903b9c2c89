using Microsoft.Xna.Framework.Input;

namespace PixelEngine
{
    public class ButtonMapping : PixInputMapping
    {
        private Buttons[] buttons;

        public Buttons FirstButton
        {
            get { return buttons[0]; }
        }

        public ButtonMapping(params Buttons[] buttons)
        {
            this.buttons = buttons;
        }

        public override bool WasClicked(GamePadManager gamePad)
        {
            foreach (Buttons button in buttons)
            {
                if (gamePad.WasPressed(button))
                {
                    return true;
                }
            }
            return false;
        }

        public override bool WasReleased(GamePadManager gamePad)
        {
            foreach (Buttons button in buttons)
            {
                if (gamePad.WasReleased(button))
                {
                    return true;
                }
            }
            return false;
        }

        public override bool IsDown(GamePadManager gamePad)
        {
            foreach (Buttons button in buttons)
            {
                if (gamePad.IsDown(button))
                {
                    return true;
                }
            }
            return false;
        }
    }
}
