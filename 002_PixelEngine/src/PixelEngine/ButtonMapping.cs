using System.Linq;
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
            return buttons.Any(button => gamePad.WasPressed(button));
        }

        public override bool WasReleased(GamePadManager gamePad)
        {
            return buttons.Any(button => gamePad.WasReleased(button));
        }

        public override bool IsDown(GamePadManager gamePad)
        {
            return buttons.Any(button => gamePad.IsDown(button));
        }
    }
}
