/*
 * Maps one logical input to several gamepad buttons: each query holds if any mapped button passes
 * the matching GamePadManager test.
 */
using System;
using Microsoft.Xna.Framework.Input;

namespace PixelEngine
{
    public class ButtonMapping : PixInputMapping
    {
        private Buttons[] buttons;

        public Buttons FirstButton
        {
            // With no buttons mapped, this indexing throws.
            get { return buttons[0]; }
        }

        public ButtonMapping(params Buttons[] buttons)
        {
            this.buttons = buttons;
        }

        public override bool WasClicked(GamePadManager gamePad)
        {
            return AnyButton(gamePad.WasPressed);
        }

        public override bool WasReleased(GamePadManager gamePad)
        {
            return AnyButton(gamePad.WasReleased);
        }

        public override bool IsDown(GamePadManager gamePad)
        {
            return AnyButton(gamePad.IsDown);
        }

        private bool AnyButton(Func<Buttons, bool> test)
        {
            // Stops at the first button that passes; with no buttons mapped, every query is false.
            foreach (Buttons button in buttons)
            {
                if (test(button))
                {
                    return true;
                }
            }
            return false;
        }
    }
}
