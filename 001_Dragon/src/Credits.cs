/*
 * A popup state holding the about dialog, with two choices: open the website in the browser, or go
 * back to the title screen.
 */
using PixelEngine;
using UnityEngine;

namespace Dragon
{
    public class Credits : PopupGameState
    {
        public static string Website = "https://example.com/";

        public Credits()
        {
            Element = new AboutDialog(
                new DialogInput() { ButtonName = "VisitWebsite", Text = "Website", Action = () => Application.OpenURL(Website) },
                new DialogInput() { ButtonName = "ContinueOrBack", Text = "Back", Action = () => PixGame.Instance.SetGameState("TitleScreen") });
        }
    }
}
