/*
 * Drives the whole game from start-up through the title menu, credits, exit, pausing, purchase,
 * sign-out and controller detection, with one xUnit fact per flow. Each fact starts a fresh game
 * through TestGame, steps it frame by frame with chosen keys held, and checks the current game
 * state's name or the singletons it reaches. Menu moves usually put an empty frame between key
 * presses, so the next key arrives as a new press rather than a held one.
 */
using System.Linq;
using Dragon;
using PixelEngine;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class StartTests
    {
        [Fact]
        public void LogoPassesToTitleAfterTwoSecondsOrOnContinue()
        {
            DragonGame game = TestGame.Start();
            Assert.Equal("BrarafenLogo", game.CurrentGameState.Name);
            // Start already ran one frame, so after these 115 the game has run 116 frames, about
            // 1.93 s at 1/60 s each, and the logo is still shown; 10 more make 126 frames, 2.1 s.
            TestGame.Frames(115);
            Assert.Equal("BrarafenLogo", game.CurrentGameState.Name);
            TestGame.Frames(10);
            Assert.Equal("TitleScreen", game.CurrentGameState.Name);
            Assert.Contains("DragonIntro", TestGame.SoundsPlayed());
        }

        [Fact]
        public void TitleChoicesReachTheirScreens()
        {
            DragonGame game = TestGame.StartAtTitle();
            TestGame.Frame(KeyCode.Return);
            Assert.Equal("LevelSelection", game.CurrentGameState.Name);
            TestGame.Frame(KeyCode.Escape);
            Assert.Equal("TitleScreen", game.CurrentGameState.Name);
            TestGame.Frame(KeyCode.Return);
            // Right, Right, Left nets one step right of where level selection opens, which picks
            // Level1; the empty frame after each move releases the arrow.
            foreach (KeyCode move in new[] { KeyCode.RightArrow, KeyCode.RightArrow, KeyCode.LeftArrow })
            {
                TestGame.Frame(move);
                TestGame.Frame();
            }
            TestGame.Frame(KeyCode.Return);
            Assert.Equal(("InGame", "Level1"), (game.CurrentGameState.Name, InGame.Instance.CurrentLevel.Name));
            // 90 frames are 1.5 s of play.
            TestGame.Frames(90);
            Assert.NotEmpty(InGame.Instance.Enemies);

            // In a fresh game, one Right on the title menu highlights the choice that starts the
            // tutorial directly.
            game = TestGame.StartAtTitle();
            TestGame.Frame(KeyCode.RightArrow);
            TestGame.Frame(KeyCode.Return);
            Assert.Equal("InGame", game.CurrentGameState.Name);
            Assert.Equal("Tutorial", InGame.Instance.LevelName);
        }

        [Fact]
        public void CreditsOpenTheWebsiteAndGoBack()
        {
            DragonGame game = TestGame.StartAtTitle();
            // The credits entry is two steps right of the default title choice.
            TestGame.Frame(KeyCode.RightArrow);
            TestGame.Frame();
            TestGame.Frame(KeyCode.RightArrow);
            TestGame.Frame(KeyCode.Return);
            Assert.Equal("Credits", game.CurrentGameState.Name);
            Assert.NotNull(TestGame.FindText(AboutDialog.GameNameAndVersion));
            // The empty frame releases the Return that opened the credits, so the next Return is a
            // new press that opens the website.
            TestGame.Frame();
            TestGame.Frame(KeyCode.Return);
            Assert.Equal(Credits.Website, Application.OpenedURL);
            TestGame.Frame();
            TestGame.Frame(KeyCode.Escape);
            Assert.Equal("TitleScreen", game.CurrentGameState.Name);
        }

        [Fact]
        public void ExitQuitsAndSavesTheState()
        {
            TestGame.StartAtTitle();
            // Start points the save path at a new temporary folder, so a 300 read back later can
            // only come from this write.
            PixSaveState.SetInt("BestScoreLevel1", 300);
            TestGame.Frame(KeyCode.LeftArrow);
            TestGame.Frame(KeyCode.Return);
            Assert.True(Application.QuitRequested);
            // Exit only requests the quit; SendQuit runs the quit handling, and Load rereads the
            // saved state, showing the score was saved while quitting.
            Application.SendQuit();
            PixSaveState.Load();
            Assert.Equal(300, PixSaveState.GetInt("BestScoreLevel1"));
        }

        [Fact]
        public void PauseKeyPausesAndF10AdvancesOneFrame()
        {
            DragonGame game = TestGame.StartLevel("Tutorial");
            TestGame.Frame(KeyCode.Pause);
            Assert.True(game.Paused);
            float x = InGame.Instance.Player.X;
            TestGame.Frames(3, KeyCode.LeftArrow);
            Assert.Equal(x, InGame.Instance.Player.X);
            // The player has moved only after this F10 frame and one more Left frame; the three
            // frames after that leave it frozen, with the game still paused.
            TestGame.Frame(KeyCode.LeftArrow, KeyCode.F10);
            TestGame.Frame(KeyCode.LeftArrow);
            Assert.True(InGame.Instance.Player.X < x);
            x = InGame.Instance.Player.X;
            TestGame.Frames(3, KeyCode.LeftArrow);
            Assert.Equal(x, InGame.Instance.Player.X);
            Assert.True(game.Paused);
            TestGame.Frame(KeyCode.Pause);
            Assert.False(game.Paused);
        }

        [Fact]
        public void PurchaseHidesTrialLineAndRestartsLevelUnpaused()
        {
            DragonGame game = TestGame.StartAtTitle();
            Assert.NotNull(TestGame.FindText("Trial version"));
            // The trial line is gone without another frame.
            game.GamePurchased();
            Assert.Null(TestGame.FindText("Trial version"));

            game = TestGame.StartLevel("Level1");
            InGame.Instance.AddScore(100);
            TestGame.Frame(KeyCode.Escape);
            Assert.True(game.Paused);
            // Purchasing from the pause menu resumes the game, resets the score from 100 to 0 and
            // removes the Paused text.
            game.GamePurchased();
            Assert.False(game.Paused);
            Assert.Equal(0, InGame.Instance.Score);
            Assert.Null(TestGame.FindText("Paused"));
        }

        [Fact]
        public void SignOutReturnsToPressStartOnlyOnKongregate()
        {
            DragonGame game = TestGame.StartAtTitle();
            game.UserSignedOut();
            Assert.Equal("TitleScreen", game.CurrentGameState.Name);

            // On Kongregate the logo passes to PressStart, whose Continue goes to the title
            game = TestGame.Start(EAppStore.Kongregate);
            // Return skips the logo as in StartAtTitle, but on this store it lands on PressStart.
            TestGame.Frame(KeyCode.Return);
            Assert.Equal("PressStart", game.CurrentGameState.Name);
            TestGame.Frame();
            TestGame.Frame(KeyCode.Return);
            Assert.Equal("TitleScreen", game.CurrentGameState.Name);
            game.UserSignedOut();
            Assert.Equal("PressStart", game.CurrentGameState.Name);

            // Signing out from a level's pause menu leaves the game running
            InGame.Instance.LevelName = "Tutorial";
            game.SetGameState("InGame");
            TestGame.Frame(KeyCode.Escape);
            game.UserSignedOut();
            TestGame.Frame(KeyCode.Return);
            Assert.Equal("TitleScreen", game.CurrentGameState.Name);
            game.SetGameState("InGame");
            TestGame.Frame(KeyCode.Escape);
            Assert.NotNull(TestGame.FindText("Paused"));
        }

        [Fact]
        public void AControllerShowsItsButtonImagesBesideTheChoices()
        {
            // A joystick named Pad is reported to the game; Return and an empty frame then skip
            // the logo.
            DragonGame game = TestGame.Start(EAppStore.None, "Pad");
            TestGame.Frame(KeyCode.Return);
            TestGame.Frame();
            Texture2D buttonY = game.GetImage("ButtonY").Texture;
            Assert.Contains(GameObject.All.Select(gameObject => gameObject.GetComponent<SpriteBatch>()),
                batch => batch != null && batch.Texture == buttonY && batch.gameObject.activeSelf);
        }
    }
}
