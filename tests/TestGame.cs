/*
 * Boots and steps the game from tests. Start resets every static an earlier test may have changed
 * and runs one frame, and Frame advances it by 1/60 s with a chosen set of keys held. StartAtTitle
 * and StartLevel build on Start, while FindText and SoundsPlayed read results back from the same
 * shared statics, which is why parallel test runs are switched off.
 */
using System;
using System.IO;
using System.Linq;
using Dragon;
using PixelEngine;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    // Runs the game as the Unity player does: the start behaviour on one game object, frame by frame.
    public static class TestGame
    {
        public static DragonGame Start(EAppStore store = EAppStore.None, params string[] joysticks)
        {
            GameObject.All.Clear();
            Input.Reset();
            Input.SetJoystickNames(joysticks);
            Application.QuitRequested = false;
            Application.OpenedURL = null;
            // A new folder for each game keeps one test's saves out of the next.
            Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "DragonTests", Guid.NewGuid().ToString());
            AppStore.StoreType = store;
            // The UI tests' pixel positions depend on this 864 by 480 size.
            Screen.width = 864;
            Screen.height = 480;
            // Adding the behaviour starts the game; the frame below lets it run before
            // PixGame.Instance is read.
            new GameObject().AddComponent<DragonBehaviour>();
            Frame();
            return (DragonGame)PixGame.Instance;
        }

        // One frame holding the given keys.
        public static void Frame(params KeyCode[] keys)
        {
            Input.NextFrame();
            // Every key is set, so any key held last frame and not listed is released.
            foreach (KeyCode key in Enum.GetValues<KeyCode>())
            {
                Input.SetKey(key, keys.Contains(key));
            }
            Application.Step(1f / 60);
        }

        public static void Frames(int count, params KeyCode[] keys)
        {
            for (int i = 0; i < count; i++)
            {
                Frame(keys);
            }
        }

        // Starts the game and skips the logo to the title screen.
        public static DragonGame StartAtTitle()
        {
            DragonGame game = Start();
            Frame(KeyCode.Return);
            Frame();
            return game;
        }

        // Starts the named level from the level selection.
        public static DragonGame StartLevel(string level)
        {
            DragonGame game = StartAtTitle();
            InGame.Instance.LevelName = level;
            game.SetGameState("InGame");
            return game;
        }

        // The visible text block of the interface that shows the text, or null.
        public static TextBlock FindText(string text)
        {
            return FindText(PixGame.Instance.UserInterface.RootUIElement, text);
        }

        private static TextBlock FindText(UIElement element, string text)
        {
            // A hidden element removes its whole subtree from the search.
            if (element == null || !element.Visible)
            {
                return null;
            }
            if (element is TextBlock block && block.Text == text)
            {
                return block;
            }
            if (element is UIElementWrapper wrapper)
            {
                return FindText(wrapper.Child, text);
            }
            // The search runs depth-first over list children and returns the first match; any
            // other kind of element yields null.
            return (element as ListUIElement)?.Children.Select(child => FindText(child, text)).FirstOrDefault(found => found != null);
        }

        public static string[] SoundsPlayed()
        {
            // Collects the names of the clips played by every AudioSource on every object in
            // GameObject.All.
            return GameObject.All.SelectMany(gameObject => gameObject.Components).OfType<AudioSource>()
                .SelectMany(source => source.Played).Select(clip => clip.name).ToArray();
        }
    }
}
