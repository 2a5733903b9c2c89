/*
 * Builds the level menu on each Start, so the best scores shown are current. It offers one choice
 * per LevelNames entry, labelled with its saved best score, plus Back to the title screen.
 */
using System.Collections.Generic;
using PixelEngine;

namespace Dragon
{
    // A choice per level, showing its best score.
    public class LevelSelection : PopupGameState
    {
        public static string[] LevelNames = { "Tutorial", "Level1", "Level2" };

        public override void Start()
        {
            List<DialogInput> inputs = new List<DialogInput>();
            foreach (string name in LevelNames)
            {
                // Choosing a level sets InGame's LevelName before switching, since InGame.Reset
                // loads by that name.
                inputs.Add(new DialogInput() { ButtonName = name, Text = name + " " + PixSaveState.GetInt("BestScore" + name), Action = () =>
                {
                    InGame.Instance.LevelName = name;
                    PixGame.Instance.SetGameState("InGame");
                }});
            }
            inputs.Add(new DialogInput() { ButtonName = "Back", Text = "Back", Action = () => PixGame.Instance.SetGameState("TitleScreen") });
            Element = new InputDialog(PixUI.DefaultUnpressedNinePatch, new TextBlock("Levels"), inputs.ToArray());
            base.Start();
        }
    }
}
