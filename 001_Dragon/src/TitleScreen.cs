/*
 * The title menu, exposed through the static Instance. Its choices go to level selection, straight
 * into the tutorial, or to the credits, or quit the application. Each Start refreshes the trial
 * line and plays the intro music.
 */
using PixelEngine;
using UnityEngine;

namespace Dragon
{
    public class TitleScreen : PopupGameState
    {
        public static TitleScreen Instance;

        private TextBlock trialText = new TextBlock("Trial version");

        public TitleScreen()
        {
            Instance = this;
            VerticalStack title = new VerticalStack();
            title.Children.Add(new TextBlock("Dragon"));
            title.Children.Add(trialText);
            Element = new InputDialog(PixUI.DefaultUnpressedNinePatch, title,
                new DialogInput() { ButtonName = "Continue", Text = "Play", Action = () => PixGame.Instance.SetGameState("LevelSelection") },
                new DialogInput() { ButtonName = "Tutorial", Text = "Tutorial", Action = () =>
                {
                    // The tutorial skips level selection by setting LevelName itself before
                    // entering InGame.
                    InGame.Instance.LevelName = "Tutorial";
                    PixGame.Instance.SetGameState("InGame");
                }},
                new DialogInput() { ButtonName = "Credits", Text = "Credits", Action = () => PixGame.Instance.SetGameState("Credits") },
                new DialogInput() { ButtonName = "ExitGame", Text = "Exit", Action = Application.Quit });
        }

        public override void Start()
        {
            base.Start();
            UpdatePurchased();
            PixGame.Instance.PlayMusic("DragonIntro");
        }

        // The trial line shows only in trial mode.
        public void UpdatePurchased()
        {
            trialText.Visible = PixGame.Instance.IsTrialMode;
            // Hiding the trial line changes the stack's size, so layout is flagged for update.
            PixGame.Instance.UserInterface.NeedLayoutUpdate = true;
        }
    }
}
