/*
 * Sets the game up and reacts to platform events. The constructor fixes PixelScale at 2 and
 * derives TileSize from it. LoadContent runs the engine's own loading first, then reads saved
 * state and registers the font, images, sounds, music, input mappings and controller icons, builds
 * the tile set, adds the game states and starts at the logo state. Update adds a pause toggle and
 * single-frame stepping to the base loop. The remaining overrides respond to a purchase, loss of
 * control, sign-out and exit, each acting only in particular game states.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using System.IO;
using System.Xml.Serialization;
using PixelEngine;

namespace Dragon
{
    public class DragonGame : PixGame
    {
        /// <summary>
        /// Tile edge length in screen pixels, 16 * PixelScale, so 32 at scale 2; it is static and
        /// stays zero until a DragonGame has been constructed.
        /// </summary>
        public static int TileSize;

        private Level editLevel;
        /// <summary>
        /// Exiting calls SaveXml on this when the game closes in the "LevelEditor" state, so it
        /// must be set whenever that state is current; only this class can assign it.
        /// </summary>
        public Level EditLevel { get => editLevel; private set => editLevel = value; }
        /// <summary>
        /// Fonts already loaded, keyed by integer pixel size, so AddScaledFont can register another
        /// name against an existing font instead of loading it again.
        /// </summary>
        private Dictionary<int, PixFont> loadedFonts = new Dictionary<int, PixFont>();

        public DragonGame(int screenWidth, int screenHeight)
            : base(screenWidth, screenHeight)
        {
            // Must be set before TileSize, which is computed from it on the next line.
            PixGame.PixelScale = 2;
            TileSize = 16 * PixelScale;         
        }

        public override void LoadContent()
        {
            base.LoadContent();

            AboutDialog.GameNameAndVersion = "Fat Dragons v" + GameVersion + "\nCopyright 2014 Jordan Pike";

            PixSaveState.Load();

            DefaultImagePath = "Textures";
            RequireReadableImages = true;

            // font
            AddScaledFont("MainFont", 1.1f);

            DefaultFont = GetFont("MainFont");

            // The image manifest is read from XML in the image folder; the images fetched by name
            // below are looked up after it has been loaded.
            ImageManifest manifest = DeserializeXml(Path.Combine(DefaultImagePath, "ImageManifest.xml"), typeof(ImageManifest)) as ImageManifest;

            LoadImageManifest(manifest);

            PixUI.DefaultPressedNinePatch = GetImage("ButtonPressed");
            PixUI.DefaultUnpressedNinePatch = GetImage("ButtonUnpressed");

            float wid, height;
            // "Yy" spans a capital and a descender, giving a full line height; half of it pads
            // text buttons on every side, e.g. a height of 12 gives 6 pixels horizontally and
            // vertically.
            DefaultFont.MeasureString(new StringBuilder("Yy"), out wid, out height);
            TextTouchButton.DefaultTextHorizontalPadding = height / 2;
            TextTouchButton.DefaultTextVerticalPadding = height / 2;

            // load sounds
            AddSound("Static");
            AddSound("GlassBreak");
            AddSound("MenuSelect");
            AddSound("MenuMove");
            AddSound("MenuBack");
            AddSound("Swipe");
            AddSound("Flap");
            AddSound("Thump");
            AddSound("Step");
            AddSound("Knockout");
            AddSound("EnemyDie");
            AddSound("PlayerKnockout");
            AddSound("Collide");
            AddSound("EnemySpawn");
            AddSound("FireballExplode");
            AddSound("FireballLaunch");
            AddSound("DragonSqueak");
            AddSound("Rain");
            AddSound("Thunder");
            AddSound("Seagull1");
            AddSound("Seagull2");
            AddSound("BeachWaves");
            AddSound("Jungle");

            AddMusic("DragonIntro");


            PixGameBase.InputManager.AddDefaultMappings();
            PixGameBase.InputManager.AddMapping("ShowPauseMenu", new ButtonMapping(Buttons.Start, Buttons.Back));
            PixGameBase.InputManager.AddMapping("Tutorial", new ButtonMapping(Buttons.Y));
            PixGameBase.InputManager.AddMapping("VisitWebsite", new ButtonMapping(Buttons.Y));
            PixGameBase.InputManager.AddMapping("ExitGame", new ButtonMapping(Buttons.B));
            PixGameBase.InputManager.AddMapping("Flap", new ButtonMapping(Buttons.A));

            PixGameBase.InputManager.AddMapping("ShowPauseMenu", new KeyMapping(PixInputKey.Escape, PixInputKey.Back, PixInputKey.Home));
            PixGameBase.InputManager.AddMapping("Left", new KeyMapping(PixInputKey.Left));
            PixGameBase.InputManager.AddMapping("Right", new KeyMapping(PixInputKey.Right));

            // With a simple controller the Left and Right keys are bound to Flap as well as to
            // steering.
            if (PixGameBase.HasSimpleController)
            {
                PixGameBase.InputManager.AddMapping("Flap", new KeyMapping(PixInputKey.LeftControl, PixInputKey.Space, PixInputKey.Left, PixInputKey.Right));
            }
            else
            {
                PixGameBase.InputManager.AddMapping("Flap", new KeyMapping(PixInputKey.LeftControl, PixInputKey.Space));
            }

            // Icons are set only when a controller is the primary input; two store types get their
            // own images for A, X, B and Y, and any other store uses the generic set.
            if (PixGameBase.InputManager.UseControllerAsPrimaryInput())
            {
                if (AppStore.StoreType == EAppStore.Ouya)
                {
                    PixGameBase.InputManager.SetButtonImage(Buttons.A, GetImage("ButtonOuyaO"));
                    PixGameBase.InputManager.SetButtonImage(Buttons.X, GetImage("ButtonOuyaU"));
                    PixGameBase.InputManager.SetButtonImage(Buttons.B, GetImage("ButtonOuyaA"));
                    PixGameBase.InputManager.SetButtonImage(Buttons.Y, GetImage("ButtonOuyaY"));
                }
                else if (AppStore.StoreType == EAppStore.Amazon)
                {
                    PixGameBase.InputManager.SetButtonImage(Buttons.A, GetImage("ButtonAmazonA"));
                    PixGameBase.InputManager.SetButtonImage(Buttons.X, GetImage("ButtonAmazonX"));
                    PixGameBase.InputManager.SetButtonImage(Buttons.B, GetImage("ButtonAmazonB"));
                    PixGameBase.InputManager.SetButtonImage(Buttons.Y, GetImage("ButtonAmazonY"));
                }
                else
                {
                    PixGameBase.InputManager.SetButtonImage(Buttons.A, GetImage("ButtonA"));
                    PixGameBase.InputManager.SetButtonImage(Buttons.X, GetImage("ButtonX"));
                    PixGameBase.InputManager.SetButtonImage(Buttons.B, GetImage("ButtonB"));
                    PixGameBase.InputManager.SetButtonImage(Buttons.Y, GetImage("ButtonY"));
                }
            }

            // The three animations below fetch this tile set by name, so it must be added first;
            // each uses two frames from X tile offset 14, on Y tile offsets 13, 14 and 15,
            // switching every 1.25 seconds.
            TileSet.AddTileSet("TileSet", new TileSet()
            {
                ImageName = "TileSet",
                TileHeight = TileSize,
                TileWidth = TileSize,
            });

            TileSet.GetTileSet("TileSet").TileAnimations.Add(new TileAnimation()
            {
                YTileOffset = 13,
                XTileOffsetStart = 14,
                NumFrames = 2,
                SecondsPerFrame = 1.25f,
            });

            TileSet.GetTileSet("TileSet").TileAnimations.Add(new TileAnimation()
            {
                YTileOffset = 14,
                XTileOffsetStart = 14,
                NumFrames = 2,
                SecondsPerFrame = 1.25f,
            });

            TileSet.GetTileSet("TileSet").TileAnimations.Add(new TileAnimation()
            {
                YTileOffset = 15,
                XTileOffsetStart = 14,
                NumFrames = 2,
                SecondsPerFrame = 1.25f,
            });            

            // Add game states            
            AddGameState("BrarafenLogo", new BrarafenLogoState(AppStore.StoreType == EAppStore.Kongregate ? "PressStart" : "TitleScreen", PixGame.PixelScale * 3));
            AddGameState("PressStart", new PressStart());
            AddGameState("TitleScreen", new TitleScreen());
            AddGameState("InGame", new InGame());
            AddGameState("LevelSelection", new LevelSelection());
            AddGameState("Credits", new Credits());

            // Play starts at the logo state, built above with its follow-up state (PressStart on
            // one store type, TitleScreen otherwise) and PixelScale * 3, which is 6 at scale 2.
            SetGameState("BrarafenLogo");
        }
        /// <summary>
        /// Tile counts across and down; at the 32-pixel TileSize they span 27 * 32 = 864 by 15 * 32
        /// = 480 screen pixels.
        /// </summary>
        public static int NumTilesX = 27;
        public static int NumTilesY = 15;
        public static string SourcePath = "C:\\Code\\Dragon\\Dragon\\Content";

        /// <summary>
        /// Registers a font of size floor(PixelScale * sizeMultiplier) under name and returns that
        /// size; for "MainFont", 2 * 1.1 = 2.2 floors to 2. A cached font of that size is
        /// registered again rather than reloaded, so names sharing a size share one font object and
        /// its spacing settings.
        /// </summary>
        private int AddScaledFont(string name, float sizeMultiplier)
        {
            int fontSize = (int)Math.Floor(PixelScale * sizeMultiplier);

            if (loadedFonts.ContainsKey(fontSize))
            {
                AddFont(name, loadedFonts[fontSize]);
                return fontSize;
            }

            PixFont font = AddFont(name, "Fonts\\04b25-" + fontSize);
            font.Spacing = -fontSize; // overlap at most 1 pixel
            font.LineSpacing = 0;

            loadedFonts[fontSize] = font;
            return fontSize;
        }
        private bool pauseNextFrame = false;
        public override void Update(float secondsElapsed)
        {
            base.Update(secondsElapsed);

            // Consumes the flag left by the previous call: the frame in between ran unpaused
            // through base.Update, and play now stops again.
            if (pauseNextFrame)
            {
                PauseGame();
                pauseNextFrame = false;
            }
            if (Paused)
            {
                // Steps one frame: resume now and set the flag so that the start of the next
                // Update pauses again.
                if (PixGameBase.InputManager.WasClicked("AdvanceFrame"))
                {
                    ResumeGame();
                    pauseNextFrame = true;
                }
            }

            if (PixGameBase.InputManager.WasClicked("Pause"))
            {
                if (Paused)
                {
                    ResumeGame();
                }
                else
                {
                    PauseGame();
                }
            }
        }
        
        public override void GamePurchased()
        {
            base.GamePurchased();

            TitleScreen.Instance.UpdatePurchased();

            // A game in progress is unpaused, reset and its state set again, so play restarts;
            // other states are left unchanged.
            if (CurrentGameState.Name == "InGame")
            {
                if (Paused)
                {
                    ResumeGame();
                }
                InGame.Instance.Reset();
                PixGameBase.Instance.SetGameState("InGame");
            }
        }
        public override void LostControl()
        {
            base.LostControl();

            if (!Paused && CurrentGameState.Name == "InGame")
            {
                InGame.Instance.ShowPauseMenu();
            }
        }

        public override void UserSignedOut()
        {
            base.UserSignedOut();

            // Only one store type sends the player back to PressStart on sign-out; the logo state
            // also routes that store type to PressStart.
            if (AppStore.StoreType == EAppStore.Kongregate)
            {
                PixGameBase.Instance.SetGameState("PressStart");
            }
        }

        public override void Exiting()
        {
            base.Exiting();
            // The edited level is written out only when the game exits from the LevelEditor state.
            if (CurrentGameState.Name == "LevelEditor")
            {
                EditLevel.SaveXml();
            }
        }
    }
}
