/*
 * The central game object. It registers itself as the shared instance, owns the named game states
 * and caches of images, fonts, sounds and music loaded from Unity Resources, and runs each frame.
 * Update feeds input to the input manager and then the user interface before the current state
 * updates, skipping the state while paused. Draw resets the sprite batches, draws the state and
 * then the interface, and flushes the batches. A state must be chosen with SetGameState before the
 * first Update or Draw, and LoadContent must run before any sound or music plays, since it creates
 * the audio sources.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using UnityEngine;

namespace PixelEngine
{
    // The game: its states, content, input and interface, run by the host's frames.
    public class PixGame : PixGameBase
    {
        public static int PixelScale = 1;
        /// <summary>
        /// Hides the base Instance with the derived type; the constructor sets both to this object.
        /// </summary>
        public static new PixGame Instance;

        private Dictionary<string, PixGameState> gameStates = new Dictionary<string, PixGameState>();
        private Dictionary<string, PixImage> images = new Dictionary<string, PixImage>();
        private Dictionary<string, PixFont> fonts = new Dictionary<string, PixFont>();
        private Dictionary<string, AudioClip> sounds = new Dictionary<string, AudioClip>();
        private Dictionary<string, AudioClip> music = new Dictionary<string, AudioClip>();
        private AudioSource soundSource;
        private AudioSource musicSource;

        public int ScreenWidth { get; private set; }
        public int ScreenHeight { get; private set; }
        public bool Paused { get; private set; }
        public bool IsTrialMode { get; private set; }
        public PixGameState CurrentGameState { get; private set; }
        public string DefaultImagePath { get; set; }
        // Masks and GetData read pixels, so they need readable textures.
        public bool RequireReadableImages { get; set; }
        public PixFont DefaultFont { get; set; }
        public PixUserInterface UserInterface { get; private set; }
        public PixScene UIScene { get; private set; }

        public string GameVersion
        {
            get { return Application.version; }
        }

        public PixGame(int screenWidth, int screenHeight)
        {
            PixGameBase.Instance = this;
            Instance = this;
            InputManager = new PixInputManager();
            ScreenWidth = screenWidth;
            ScreenHeight = screenHeight;
            // Starts in trial mode until GamePurchased clears it.
            IsTrialMode = true;
            UserInterface = new PixUserInterface();
            UIScene = new PixScene();
        }

        public virtual void LoadContent()
        {
            // Both audio sources sit on one new GameObject: sounds play one-shot on one, and music
            // loops on the other.
            GameObject audio = new GameObject();
            soundSource = audio.AddComponent<AudioSource>();
            musicSource = audio.AddComponent<AudioSource>();
        }

        public virtual void Update(float secondsElapsed)
        {
            // Input updates first so the interface and the state read this frame's presses; the
            // interface goes before the state, so a ClearPressed call made during its update hides
            // this frame's clicks and releases from the state.
            InputManager.Update(secondsElapsed);
            UserInterface.Update(InputManager);
            // Pausing stops only the state; input and the interface keep running.
            if (!Paused)
            {
                CurrentGameState.Update(secondsElapsed);
            }
        }

        public void Draw()
        {
            // Batches are reset before anything draws and updated after both, so the state and the
            // interface fill the same frame's batches.
            SpriteBatch.ResetAll();
            CurrentGameState.Draw();
            UserInterface.Draw();
            SpriteBatch.UpdateAll();
        }

        public void PauseGame()
        {
            Paused = true;
        }

        public void ResumeGame()
        {
            Paused = false;
        }

        public void AddGameState(string name, PixGameState state)
        {
            // Re-adding a name replaces the earlier state.
            state.Name = name;
            gameStates[name] = state;
        }

        // Ends the current state and starts the named one, even when it is the same.
        public override void SetGameState(string name)
        {
            if (CurrentGameState != null)
            {
                CurrentGameState.End();
            }
            // An unknown name throws KeyNotFoundException after the old state has already been
            // ended.
            CurrentGameState = gameStates[name];
            CurrentGameState.Start();
        }

        // A TextAsset under Resources, read with the XmlSerializer.
        public object DeserializeXml(string path, Type type)
        {
            TextAsset asset = LoadResource(path) as TextAsset;
            // If the resource is missing or not a TextAsset, asset is null and this line throws.
            return new XmlSerializer(type).Deserialize(new StringReader(asset.text));
        }

        public void LoadImageManifest(ImageManifest manifest)
        {
            foreach (ImageManifestEntry entry in manifest.Images)
            {
                PixImage image = new PixImage(LoadTexture(Path.Combine(DefaultImagePath, entry.Texture)));
                image.XOffset = entry.X;
                image.YOffset = entry.Y;
                image.OneBatchOnly = entry.OneBatchOnly;
                // The texture's size is kept unless Width is positive.
                if (entry.Width > 0)
                {
                    image.Width = entry.Width;
                    image.Height = entry.Height;
                }
                // A later entry with the same Name replaces the earlier one.
                images[entry.Name] = image;
            }
        }

        // A manifest image, else the whole texture of that name under DefaultImagePath.
        public PixImage GetImage(string name)
        {
            // Unknown names are loaded once and cached, so later calls return the same PixImage; a
            // missing texture throws and caches nothing.
            if (!images.ContainsKey(name))
            {
                images[name] = new PixImage(LoadTexture(Path.Combine(DefaultImagePath, name)));
            }
            return images[name];
        }

        private Texture2D LoadTexture(string path)
        {
            Texture2D texture = LoadResource(path) as Texture2D;
            if (texture == null)
            {
                throw new Exception("Image not found: " + path);
            }
            // Readability is checked only when RequireReadableImages is set, and only at load
            // time.
            if (RequireReadableImages && !texture.isReadable)
            {
                throw new Exception("Image is not readable: " + path);
            }
            return texture;
        }

        // Resources paths have no extension and use '/'.
        private static UnityEngine.Object LoadResource(string path)
        {
            // For example, "Images\hero.png" becomes "Images/hero", the form Resources.Load takes.
            path = path.Replace('\\', '/');
            return Resources.Load(Path.ChangeExtension(path, null));
        }

        public PixFont AddFont(string name, string path)
        {
            // The path is used as given and is not combined with DefaultImagePath.
            PixFont font = new PixFont(new PixImage(LoadTexture(path)));
            AddFont(name, font);
            return font;
        }

        public void AddFont(string name, PixFont font)
        {
            fonts[name] = font;
        }

        public PixFont GetFont(string name)
        {
            // Throws for a name that was never added.
            return fonts[name];
        }

        public void AddSound(string name)
        {
            // Looked up under a Sounds folder of Resources; a missing clip is stored as null
            // rather than throwing.
            sounds[name] = LoadResource("Sounds/" + name) as AudioClip;
        }

        public override void PlaySound(string name)
        {
            // Throws for a name never added with AddSound.
            soundSource.PlayOneShot(sounds[name]);
        }

        public void AddMusic(string name)
        {
            music[name] = LoadResource("Music/" + name) as AudioClip;
        }

        public void PlayMusic(string name)
        {
            musicSource.clip = music[name];
            // Every music track loops, and Play starts the new clip from its beginning in place of
            // whatever this source was playing.
            musicSource.loop = true;
            musicSource.Play();
        }

        // A store's callback when the game is bought.
        public virtual void GamePurchased()
        {
            IsTrialMode = false;
        }

        // A store's callback when the player signs out.
        public virtual void UserSignedOut()
        {
        }

        public virtual void LostControl()
        {
        }

        public virtual void Exiting()
        {
            // Writes the save values; a subclass that overrides Exiting must call the base method
            // to keep this.
            PixSaveState.Save();
        }
    }
}
