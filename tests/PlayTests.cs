/*
 * Plays Dragon levels frame by frame through TestGame, holding the given keys, to check the
 * player's movement, the enemies' wandering and hunting, jousts, knockouts, kills and score, and
 * the pause, level-cleared and fell-out popups. Each test starts a level, takes the player or the
 * first enemy from InGame.Instance and sets positions with Place, which also zeroes speed so
 * earlier motion does not carry over. FirstEnemy wraps the wait for a spawn, and Meet wraps a
 * one-frame meeting of two placed dragons. Each Meet call restarts Level1, so successive meetings
 * do not affect each other.
 */
using System;
using System.Linq;
using Dragon;
using Microsoft.Xna.Framework.Graphics;
using PixelEngine;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class PlayTests
    {
        // Runs the level until its first enemy comes.
        private static Enemy FirstEnemy()
        {
            // With no frame limit, this waits as long as the level takes to spawn an enemy.
            while (InGame.Instance.Enemies.Count == 0)
            {
                TestGame.Frame();
            }
            return InGame.Instance.Enemies[0];
        }

        private static void Place(PixEntity entity, float x, float y)
        {
            entity.X = x;
            entity.Y = y;
            entity.DX = 0;
            entity.DY = 0;
        }

        [Fact]
        public void PlayerWalksFlapsLandsAndStopsAtTheSidesAndTop()
        {
            TestGame.StartLevel("Tutorial");
            Player player = InGame.Instance.Player;
            float x = player.X;
            TestGame.Frames(10, KeyCode.LeftArrow);
            // Moving left lowers X and flips the sprite; facing right uses no flip.
            Assert.True(player.X < x);
            Assert.Equal(SpriteEffects.FlipHorizontally, player.SpriteEffects);
            TestGame.Frames(10, KeyCode.RightArrow);
            Assert.Equal(SpriteEffects.None, player.SpriteEffects);

            // One frame of Space is a flap: DY goes negative (upward), the dragon leaves the
            // ground and the Flap sound plays.
            TestGame.Frame(KeyCode.Space);
            Assert.True(player.DY < 0);
            Assert.False(player.OnGround);
            Assert.Contains("Flap", TestGame.SoundsPlayed());
            Place(player, 4 * 32, 200);
            TestGame.Frames(60);
            Assert.True(player.OnGround);
            // Dropped from y 200 at x 128, within a second the player comes to rest on a surface
            // with Y between 255 and 257.
            Assert.InRange(player.Y, 255, 257);

            Place(player, 20, 100);
            TestGame.Frames(20, KeyCode.LeftArrow);
            // Walking left from x 20 stops at exactly 0.
            Assert.Equal(0, player.X);

            // Flapping ten times a second climbs to the level's top, which stops it
            for (int i = 0; i < 30; i++)
            {
                // The five frames without Space before each flap frame make each Space a fresh
                // press; 30 rounds of six frames make three seconds.
                TestGame.Frames(5, KeyCode.LeftArrow);
                TestGame.Frame(KeyCode.LeftArrow, KeyCode.Space);
            }
            Assert.InRange(player.Y, 0, 2);
        }

        [Fact]
        public void SimpleEnemiesTurnOnWallsAndWanderInTheLevelAwayFromItsTop()
        {
            TestGame.StartLevel("Level1");
            Enemy enemy = FirstEnemy();
            Place(enemy, 700, 100);
            // Whichever way ChangeDirection leaves it facing, the next line puts the enemy at the
            // side it faces: 864 - 33 = 831 on the right, or 1 on the left.
            enemy.ChangeDirection();
            SpriteEffects facing = enemy.SpriteEffects;
            enemy.X = facing == SpriteEffects.None ? 864 - 33 : 1;
            TestGame.Frames(60);
            Assert.NotEqual(facing, enemy.SpriteEffects);

            // Over 20 seconds the three are off the top body height for a quarter of their frames
            int atTop = 0;
            for (int i = 0; i < 1200; i++)
            {
                TestGame.Frame();
                // Twenty seconds is 1200 frames, and three enemies make 3600 checks; fewer than
                // 2700 at the top leaves over 900, a quarter, away from it.
                atTop += InGame.Instance.Enemies.Count(each => each.Y < each.Height);
            }
            Assert.True(atTop < 2700);
        }

        [Fact]
        public void TutorialEnemyHoldsItsHeight()
        {
            TestGame.StartLevel("Tutorial");
            Enemy enemy = FirstEnemy();
            // Y is the top edge, so the check below takes Y plus half the height as the middle,
            // every frame for five seconds.
            for (int i = 0; i < 300; i++)
            {
                TestGame.Frame();
                // Its middle stays within one body height of 75 scaled pixels below the level's top
                Assert.InRange(enemy.Y + enemy.Height / 2, 150 - enemy.Height, 150 + enemy.Height);
            }
        }

        [Fact]
        public void HunterTurnsTowardThePlayer()
        {
            TestGame.StartLevel("Level2");
            Enemy hunter = FirstEnemy();
            Place(InGame.Instance.Player, 700, 416);
            Place(hunter, 300, 100);
            hunter.ChangeDirection();
            // With the player at x 700 and the hunter at 300, one frame after its direction is
            // changed the hunter is unflipped, facing right toward the player.
            TestGame.Frame();
            Assert.Equal(SpriteEffects.None, hunter.SpriteEffects);
        }

        [Fact]
        public void HuntersKeepNearAPointAboveThePlayer()
        {
            TestGame.StartLevel("Level2");
            Player player = InGame.Instance.Player;
            TestGame.Frames(420);
            // From 7 to 10 seconds both keep within 100 pixels of their aim, 0.8 player heights
            // above the player, for three quarters of their frames
            int near = 0;
            for (int i = 0; i < 180; i++)
            {
                TestGame.Frame();
                near += InGame.Instance.Enemies.Count(hunter => Math.Abs(player.Y - player.Height * 0.8f - hunter.Y) < 100);
            }
            // Two hunters over 180 frames make 360 checks, and three quarters of that is 270.
            Assert.True(near > 270);
        }

        [Fact]
        public void KnockedOutDragonsGetUpAfterTheirDelay()
        {
            TestGame.StartLevel("Level1");
            Enemy enemy = FirstEnemy();
            enemy.LoseJoust();
            Assert.Contains("Knockout", TestGame.SoundsPlayed());
            // Knocked out by hand, the enemy is still down after 170 frames (about 2.8 s) and up
            // again by 190 (about 3.2 s).
            TestGame.Frames(170);
            Assert.True(enemy.KnockedOut);
            TestGame.Frames(20);
            Assert.False(enemy.KnockedOut);
        }

        // Starts Level1 and lets the player and its first enemy meet where they are put.
        private static (Player, Enemy) Meet(float playerX, float playerY, float enemyX, float enemyY)
        {
            TestGame.StartLevel("Level1");
            Enemy enemy = FirstEnemy();
            Place(InGame.Instance.Player, playerX, playerY);
            Place(enemy, enemyX, enemyY);
            TestGame.Frame();
            return (InGame.Instance.Player, enemy);
        }

        [Fact]
        public void LowerDragonLosesTheJoustElseTheyBounce()
        {
            (Player player, Enemy enemy) = Meet(400, 200, 400, 216);
            // The enemy is 16 pixels lower (larger Y), so it is knocked out and the player is not.
            Assert.True(enemy.KnockedOut);
            Assert.False(player.KnockedOut);

            (player, enemy) = Meet(400, 216, 400, 200);
            // With the heights swapped, the player is lower and loses, with its own knockout
            // sound.
            Assert.True(player.KnockedOut);
            Assert.Contains("PlayerKnockout", TestGame.SoundsPlayed());

            (player, enemy) = Meet(410, 200, 400, 203);
            // Only 3 pixels apart in height, neither wins: the player, 10 pixels to the right, is
            // pushed right and the enemy left, with the Collide sound.
            Assert.False(player.KnockedOut || enemy.KnockedOut);
            Assert.True(enemy.DX < 0 && player.DX > 0);
            Assert.Contains("Collide", TestGame.SoundsPlayed());
        }

        [Fact]
        public void TwoEnemiesOnlyBounce()
        {
            TestGame.StartLevel("Level1");
            FirstEnemy();
            TestGame.Frames(60);
            Enemy first = InGame.Instance.Enemies[0];
            Enemy second = InGame.Instance.Enemies[1];
            // The test expects a second enemy after 60 more frames.
            Place(first, 400, 200);
            Place(second, 410, 216);
            // The same 16-pixel gap that decides a joust with the player only pushes two enemies
            // apart, according to their X order.
            TestGame.Frame();
            Assert.False(first.KnockedOut || second.KnockedOut);
            Assert.True(first.DX < 0 && second.DX > 0);
        }

        [Fact]
        public void TouchingAKnockedOutEnemyOnTheGroundKillsItOnce()
        {
            TestGame.StartLevel("Level1");
            Enemy enemy = FirstEnemy();
            Player player = InGame.Instance.Player;
            // The player waits far off at 600 while the knocked-out enemy lands at 300.
            Place(player, 600, 416);
            Place(enemy, 300, 416);
            enemy.LoseJoust();
            TestGame.Frame();
            Assert.True(enemy.OnGround);
            // Touching the enemy on the ground kills it and pushes it left, away from the player
            // on its right.
            Place(player, 310, 416);
            TestGame.Frame();
            Assert.False(enemy.Alive);
            Assert.True(enemy.DX < 0);
            TestGame.Frames(120);
            // Two seconds later only one death sound has played, 100 points are scored, and the
            // enemy is gone from the enemy list and its collision group.
            Assert.Equal(1, TestGame.SoundsPlayed().Count(sound => sound == "EnemyDie"));
            Assert.Equal(100, InGame.Instance.Score);
            Assert.NotNull(TestGame.FindText("Score 100"));
            Assert.DoesNotContain(enemy, InGame.Instance.Enemies);
            Assert.DoesNotContain(enemy, InGame.Instance.Scene.GetCollisionGroup("Enemy"));
        }

        [Fact]
        public void EscapeHomeOrLosingFocusOpensThePauseMenu()
        {
            DragonGame game = TestGame.StartLevel("Tutorial");
            foreach (KeyCode key in new[] { KeyCode.Escape, KeyCode.Home })
            {
                // Escape and Home each pause the game and show "Paused". The empty frame that
                // follows releases the key, so the next Escape is a new press and resumes.
                TestGame.Frame(key);
                Assert.True(game.Paused);
                Assert.NotNull(TestGame.FindText("Paused"));
                TestGame.Frame();
                TestGame.Frame(KeyCode.Escape);
                Assert.False(game.Paused);
                Assert.Null(TestGame.FindText("Paused"));
            }

            // SendPause(true), as when the app loses focus, pauses without a frame; Right then
            // Return choose the entry to the right, which leads to the title screen.
            Application.SendPause(true);
            Assert.True(game.Paused);
            TestGame.Frame(KeyCode.RightArrow);
            TestGame.Frame(KeyCode.Return);
            Assert.False(game.Paused);
            Assert.Equal("TitleScreen", game.CurrentGameState.Name);
        }

        [Fact]
        public void ClearingALevelSavesItsBestScore()
        {
            DragonGame game = TestGame.StartLevel("Tutorial");
            Enemy enemy = FirstEnemy();
            Player player = InGame.Instance.Player;
            Place(enemy, 300, 416);
            // The enemy is knocked out on the ground and the player is set beside it at 290 to
            // kill it; the "Level cleared" popup shows that this clears the Tutorial.
            enemy.LoseJoust();
            TestGame.Frame();
            Place(player, 290, 416);
            TestGame.Frames(120);
            Assert.NotNull(TestGame.FindText("Level cleared"));
            TestGame.Frame(KeyCode.Return);
            Assert.Equal("LevelSelection", game.CurrentGameState.Name);
            // The selection screen then lists 100 as the Tutorial's score.
            Assert.NotNull(TestGame.FindText("Tutorial 100"));
        }

        [Fact]
        public void FallingOutOfTheLevelEndsTheRunWithAPopupThatResets()
        {
            TestGame.StartLevel("Tutorial");
            Player player = InGame.Instance.Player;
            Place(player, 10, 300);
            // From x 10, y 300 the player falls out of the level within 90 frames and dies.
            TestGame.Frames(90);
            Assert.False(player.Alive);
            Assert.NotNull(TestGame.FindText("You fell"));
            TestGame.Frame(KeyCode.Return);
            // Return on the popup resets the run. The player is read again from InGame.Instance,
            // with X back at 13 × 32 = 416.
            Assert.True(InGame.Instance.Player.Alive);
            Assert.Equal(13 * 32, InGame.Instance.Player.X);
            Assert.Null(TestGame.FindText("You fell"));
        }
    }
}
