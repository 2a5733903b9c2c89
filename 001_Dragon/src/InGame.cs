/*
 * Runs a level as the InGame state, which other code reaches through the static Instance. Start
 * calls Reset, which loads the level named by LevelName, clears the scene and score, queues the
 * level's enemies, and adds the player and the particle system. Each Update advances the level
 * clock, spawns queued enemies whose delay has passed and launches fireballs. It ends the level
 * with a popup once the player has died, or once the queue and Enemies are both empty. Dragons
 * read CurrentLevel and LevelRectangle from Instance while they move.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using PixelEngine;
using PixelEngine.Image;

namespace Dragon
{
    // Playing a level: the player, the enemies as they come, fireballs and the score.
    public class InGame : PopupGameState
    {
        public static InGame Instance;

        private TextBlock scoreText;
        private List<LevelEnemy> enemiesToCome;
        /// <summary>
        /// Seconds since Reset, compared with each enemy's Delay and passed to the tile drawing.
        /// </summary>
        private float levelSeconds;
        private float fireballSeconds;
        /// <summary>
        /// Set when an end popup is shown, so that popup appears only once per attempt.
        /// </summary>
        private bool levelOver;

        public string LevelName { get; set; }
        public Player Player { get; private set; }
        public List<Enemy> Enemies { get; private set; }
        public Rectangle LevelRectangle { get; private set; }
        public float MaxEnemySpeed { get; set; }
        public Level CurrentLevel { get; private set; }
        public PixParticleSystem ParticleSystem { get; private set; }
        public int Score { get; private set; }

        public InGame()
        {
            Instance = this;
            MaxEnemySpeed = PixGame.PixelScale * 50;
            // Measured in pixels from the origin: for example, 20 by 12 tiles of size 16 give 320
            // by 192.
            LevelRectangle = new Rectangle(0, 0, DragonGame.NumTilesX * DragonGame.TileSize, DragonGame.NumTilesY * DragonGame.TileSize);
            scoreText = new TextBlock()
            {
                HorizontalAlignment = EHorizontalAlignment.Left,
                VerticalAlignment = EVerticalAlignment.Top,
                HorizontalPadding = DragonGame.TileSize / 2,
                VerticalPadding = DragonGame.TileSize / 2
            };
            Element = scoreText;
        }

        public override void Start()
        {
            base.Start();
            Reset();
        }

        public override void End()
        {
            base.End();
            CloseAllPopups();
            // Leaving a level ends the pause its pause menu set, so the game runs on.
            PixGame.Instance.ResumeGame();
        }

        public void Reset()
        {
            // Reset is also the Try again action, so popups close and the scene empties first,
            // leaving nothing of the failed attempt.
            CloseAllPopups();
            Scene.Clear();
            // LevelName must be set before this, as LevelSelection and TitleScreen do.
            CurrentLevel = Level.Load(LevelName);
            Score = 0;
            AddScore(0);
            Enemies = new List<Enemy>();
            enemiesToCome = new List<LevelEnemy>(CurrentLevel.Enemies);
            levelSeconds = 0;
            fireballSeconds = 0;
            levelOver = false;
            ParticleSystem = new PixParticleSystem();
            ParticleSystem.AddParticleType("FireTrail", new SimplePhysicsParticle()
            {
                Color = new PixColor(255, 160, 0, 255),
                LifeSeconds = 0.5f,
                VelocityRand = PixGame.PixelScale * 10
            });
            ParticleSystem.AddParticleType("FireExplode", new SimplePhysicsParticle()
            {
                Color = new PixColor(255, 60, 0, 255),
                LifeSeconds = 1,
                VelocityRand = PixGame.PixelScale * 100,
                Gravity = PixGame.PixelScale * 100
            });
            // Level positions are in tiles: PlayerX 3 with TileSize 16 puts the player at x 48.
            Player = new Player() { X = CurrentLevel.PlayerX * DragonGame.TileSize, Y = CurrentLevel.PlayerY * DragonGame.TileSize };
            Scene.AddObject(Player);
            Scene.AddObject(ParticleSystem);
        }

        public void AddScore(int points)
        {
            Score += points;
            scoreText.Text = "Score " + Score;
            // New text can change the block's size, so layout is flagged for update.
            PixGame.Instance.UserInterface.NeedLayoutUpdate = true;
        }

        public void ShowPauseMenu()
        {
            // Both choices call ResumeGame, so the pause set here ends whichever way the menu
            // closes.
            PixGame.Instance.PauseGame();
            ShowPopup("Paused",
                new DialogInput() { ButtonName = "Back", Text = "Resume", CloseOnInput = true, Action = PixGame.Instance.ResumeGame },
                new DialogInput() { ButtonName = "Quit", Text = "Quit", CloseOnInput = true, Action = () =>
                {
                    PixGame.Instance.ResumeGame();
                    PixGame.Instance.SetGameState("TitleScreen");
                }});
        }

        public override void Update(float secondsElapsed)
        {
            base.Update(secondsElapsed);
            levelSeconds += secondsElapsed;
            if (PixGameBase.InputManager.WasClicked("ShowPauseMenu"))
            {
                ShowPauseMenu();
            }
            // Loops over a ToArray copy because entries are removed from enemiesToCome inside the
            // loop, which a List does not allow while it is being enumerated.
            foreach (LevelEnemy levelEnemy in enemiesToCome.ToArray())
            {
                if (levelSeconds >= levelEnemy.Delay)
                {
                    // The class is found by name in the Dragon namespace, so Type "Foo" makes a
                    // Dragon.Foo, which needs a parameterless constructor. An unknown name gives
                    // null, and the call throws.
                    Enemy enemy = (Enemy)Activator.CreateInstance(Type.GetType("Dragon." + levelEnemy.Type));
                    enemy.X = levelEnemy.X * DragonGame.TileSize;
                    enemy.Y = levelEnemy.Y * DragonGame.TileSize;
                    Enemies.Add(enemy);
                    Scene.AddObject(enemy);
                    enemiesToCome.Remove(levelEnemy);
                    PixGameBase.Instance.PlaySound("EnemySpawn");
                }
            }
            LaunchFireballs(secondsElapsed);
            // Death is checked first, so a player who dies as the last enemy goes gets the retry
            // popup.
            if (!levelOver && !Player.Alive)
            {
                levelOver = true;
                ShowPopup("You fell", new DialogInput() { ButtonName = "Continue", Text = "Try again", CloseOnInput = true, Action = Reset });
            }
            else if (!levelOver && enemiesToCome.Count == 0 && Enemies.Count == 0)
            {
                levelOver = true;
                // The best score is kept per level under BestScore plus the level name, the key
                // LevelSelection reads. Only a higher score is written and saved.
                if (Score > PixSaveState.GetInt("BestScore" + LevelName))
                {
                    PixSaveState.SetInt("BestScore" + LevelName, Score);
                    PixSaveState.Save();
                }
                ShowPopup("Level cleared", new DialogInput() { ButtonName = "Continue", Text = "Continue", CloseOnInput = true,
                    Action = () => PixGame.Instance.SetGameState("LevelSelection") });
            }
        }

        // A small fireball rises from below the level every FireballSeconds.
        private void LaunchFireballs(float secondsElapsed)
        {
            // Zero or less turns launching off and leaves the timer unchanged.
            if (CurrentLevel.FireballSeconds <= 0)
            {
                return;
            }
            fireballSeconds += secondsElapsed;
            if (fireballSeconds >= CurrentLevel.FireballSeconds)
            {
                // The timer restarts at zero, so any time past the interval in that frame is
                // dropped.
                fireballSeconds = 0;
                FireballSmall fireball = new FireballSmall();
                fireball.X = LevelRectangle.X + PixGameBase.Random.Next(LevelRectangle.Width - (int)fireball.Width);
                fireball.Y = LevelRectangle.Bottom;
                fireball.DY = -PixGame.PixelScale * 110;
                Scene.AddObject(fireball);
                PixGameBase.Instance.PlaySound("FireballLaunch");
            }
        }

        public override void Draw()
        {
            CurrentLevel.Draw(levelSeconds);
            base.Draw();
        }
    }
}
