/*
 * A start screen whose single Start choice, bound to the Continue input, leads to the title
 * screen.
 */
using PixelEngine;

namespace Dragon
{
    public class PressStart : PopupGameState
    {
        public PressStart()
        {
            Element = new InputDialog(PixUI.DefaultUnpressedNinePatch, new TextBlock("Press start"),
                new DialogInput() { ButtonName = "Continue", Text = "Start", Action = () => PixGame.Instance.SetGameState("TitleScreen") });
        }
    }
}
