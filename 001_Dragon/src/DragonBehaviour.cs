/*
 * Connects Unity's lifecycle to DragonGame: Start builds it at screen size and loads content, each
 * frame updates then draws it, and pause and quit are passed on.
 */
using UnityEngine;

namespace Dragon
{
    // The behaviour Unity calls: it makes the game and runs it every frame.
    public class DragonBehaviour : MonoBehaviour
    {
        private DragonGame game;

        private void Start()
        {
            game = new DragonGame(Screen.width, Screen.height);
            game.LoadContent();
        }

        private void Update()
        {
            // Update comes before Draw, so each frame draws the newest state.
            game.Update(Time.deltaTime);
            game.Draw();
        }

        private void OnApplicationPause(bool paused)
        {
            if (paused)
            {
                game.LostControl();
            }
        }

        private void OnApplicationQuit()
        {
            game.Exiting();
        }
    }
}
