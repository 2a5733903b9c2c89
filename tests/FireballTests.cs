/*
 * Plays Dragon levels through TestGame to check fireballs. One kind is the small fireball launched
 * in Level2, which rises, leaves particles and turns into a falling fireball. The others are
 * fireballs placed by hand, which explode on a platform, knock out what they touch, or drop out
 * below the level. Find returns the first entity of the asked type in the scene's collision group
 * looked up with null, or null when there is none, so the tests can wait for an entity to appear
 * or check that it has gone. Each test starts its level afresh.
 */
using System.Linq;
using Dragon;
using PixelEngine;
using Xunit;

namespace Tests
{
    public class FireballTests
    {
        private static T Find<T>() where T : PixEntity
        {
            return InGame.Instance.Scene.GetCollisionGroup(null).OfType<T>().FirstOrDefault();
        }

        private static Fireball AddFireball(float x, float y, float dy)
        {
            Fireball fireball = new Fireball() { X = x, Y = y, DY = dy };
            InGame.Instance.Scene.AddObject(fireball);
            return fireball;
        }

        [Fact]
        public void SmallFireballRisesWithATrailThenBecomesAFireball()
        {
            TestGame.StartLevel("Level2");
            FireballSmall small = null;
            // Level2 launches the small fireball on its own; the loop runs frames until one
            // appears and has no frame limit.
            while (small == null)
            {
                TestGame.Frame();
                small = Find<FireballSmall>();
            }
            Assert.Contains("FireballLaunch", TestGame.SoundsPlayed());
            // Away from the platform where it turns, so the fireball does not explode at once.
            small.X = 50;
            float y = small.Y;
            TestGame.Frames(30);
            // A lower Y means higher up, so rising makes Y smaller.
            Assert.True(small.Y < y);
            Assert.True(InGame.Instance.ParticleSystem.Count > 0);
            // Frames run until the small fireball starts falling, which is the point where the
            // test expects it to have been replaced.
            while (small.DY <= 0)
            {
                TestGame.Frame();
            }
            Fireball fireball = Find<Fireball>();
            Assert.Null(Find<FireballSmall>());
            // The fireball takes the small one's place and moves on in the same frame.
            Assert.Equal(small.X, fireball.X);
            // In the frame of the swap, DY first gains Gravity/60 and Y then moves by the new
            // DY/60; both are matched to three decimal places.
            Assert.Equal(small.Y + (small.DY + fireball.Gravity / 60) / 60, fireball.Y, 3);
            Assert.Equal(small.DY + fireball.Gravity / 60, fireball.DY, 3);
        }

        [Fact]
        public void FireballExplodesOnAPlatformAndItsParticlesEnd()
        {
            TestGame.StartLevel("Tutorial");
            Fireball fireball = AddFireball(300, 400, 100);
            TestGame.Frame();
            Assert.True(InGame.Instance.ParticleSystem.Count > 0);
            TestGame.Frames(30);
            Assert.Null(Find<Fireball>());
            Assert.Contains("FireballExplode", TestGame.SoundsPlayed());
            // The explosion leaves more than ten particles, and all of them are gone within 65
            // more frames.
            Assert.True(InGame.Instance.ParticleSystem.Count > 10);
            TestGame.Frames(65);
            Assert.Equal(0, InGame.Instance.ParticleSystem.Count);
        }

        [Fact]
        public void FireballKnocksOutWhatItTouchesAndStays()
        {
            TestGame.StartLevel("Tutorial");
            while (InGame.Instance.Enemies.Count == 0)
            {
                TestGame.Frame();
            }
            Enemy enemy = InGame.Instance.Enemies[0];
            Player player = InGame.Instance.Player;
            enemy.X = 400;
            enemy.Y = 100;
            player.X = 600;
            player.Y = 100;
            // Each fireball is set 8 pixels right of and below an entity's position, close enough
            // to touch it in the first frame.
            AddFireball(408, 108, 0);
            AddFireball(608, 108, 0);
            TestGame.Frame();
            Assert.True(enemy.KnockedOut);
            Assert.True(player.KnockedOut);
            // Both fireballs are still in the scene after knocking out their targets.
            Assert.Equal(2, InGame.Instance.Scene.GetCollisionGroup(null).OfType<Fireball>().Count());
        }

        [Fact]
        public void FireballBelowTheLevelLeavesTheScene()
        {
            TestGame.StartLevel("Tutorial");
            // Falling from y 470, the fireball goes out through the bottom within ten frames and
            // is removed without exploding.
            AddFireball(10, 470, 100);
            TestGame.Frames(10);
            Assert.Null(Find<Fireball>());
            Assert.DoesNotContain("FireballExplode", TestGame.SoundsPlayed());
        }
    }
}
