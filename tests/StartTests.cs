using Dragon;
using PixelEngine;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class StartTests
    {
        [Fact]
        public void LogoPassesToTitleAfterTwoSeconds()
        {
            DragonGame game = TestGame.Start();
            Assert.Equal("BrarafenLogo", game.CurrentGameState.Name);
            TestGame.Frames(125);
            Assert.Equal("TitleScreen", game.CurrentGameState.Name);
            Assert.Contains("DragonIntro", TestGame.SoundsPlayed());
        }
    }
}
