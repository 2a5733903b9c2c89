// Stands in for the Unity player, which can't be had here.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace UnityPlayer
{
    public class Program
    {
        public static int Main()
        {
            // Fixed at 864 by 480 here, while the Unity player takes the size from the window or
            // display.
            Screen.width = 864;
            Screen.height = 480;
            new GameObject().AddComponent<Dragon.DragonBehaviour>();
            // How many sounds of each source were printed so far
            Dictionary<AudioSource, int> printed = new Dictionary<AudioSource, int>();
            string line;
            while (!Application.QuitRequested && (line = Console.ReadLine()) != null)
            {
                // One line is one frame, naming the keys held in it
                Input.NextFrame();
                foreach (KeyCode key in Enum.GetValues<KeyCode>())
                {
                    Input.SetKey(key, false);
                }
                foreach (string word in line.Split(' ', StringSplitOptions.RemoveEmptyEntries))
                {
                    if (Enum.IsDefined(typeof(KeyCode), word))
                    {
                        Input.SetKey(Enum.Parse<KeyCode>(word), true);
                    }
                    else
                    {
                        Console.Error.WriteLine("unknown key: " + word);
                    }
                }
                // Each line is a frame of exactly 1/60 second, while in the Unity player frame
                // time varies.
                Application.Step(1f / 60);
                PrintSounds(printed);
            }
            Application.SendQuit();
            return 0;
        }

        // Prints the sounds played since the last frame
        private static void PrintSounds(Dictionary<AudioSource, int> printed)
        {
            foreach (GameObject gameObject in GameObject.All)
            {
                foreach (Component component in gameObject.Components)
                {
                    if (component is AudioSource source)
                    {
                        printed.TryGetValue(source, out int count);
                        for (int i = count; i < source.Played.Count; i++)
                        {
                            Console.WriteLine("sound: " + source.Played[i].name);
                        }
                        printed[source] = source.Played.Count;
                    }
                }
            }
        }
    }
}
