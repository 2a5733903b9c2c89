// Stands in for Unity (the host), which can't be had here.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
    public static class Application
    {
        private const BindingFlags flags = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;

        public static string persistentDataPath { get; set; } = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "UnityPlayer");

        public static string version { get; set; } = "1.0";

        public static bool QuitRequested;

        public static string OpenedURL;

        public static void Quit()
        {
            // This only raises a flag for the host to read, whereas Unity's Quit closes a built
            // player.
            QuitRequested = true;
        }

        public static void OpenURL(string url)
        {
            OpenedURL = url;
        }

        // One frame: Start once per behaviour, then Update
        public static void Step(float deltaTime)
        {
            Time.deltaTime = deltaTime;
            // Behaviours on objects turned off with SetActive(false) still get Start and Update
            // here, whereas Unity calls them only on active objects.
            foreach (GameObject gameObject in new List<GameObject>(GameObject.All))
            {
                foreach (Component component in new List<Component>(gameObject.Components))
                {
                    if (component is MonoBehaviour behaviour)
                    {
                        if (!behaviour.started)
                        {
                            behaviour.started = true;
                            Send(behaviour, "Start", Type.EmptyTypes, null);
                        }
                        Send(behaviour, "Update", Type.EmptyTypes, null);
                    }
                }
            }
        }

        public static void SendPause(bool paused)
        {
            SendAll("OnApplicationPause", new[] { typeof(bool) }, new object[] { paused });
        }

        public static void SendQuit()
        {
            SendAll("OnApplicationQuit", Type.EmptyTypes, null);
        }

        private static void SendAll(string name, Type[] types, object[] args)
        {
            foreach (GameObject gameObject in new List<GameObject>(GameObject.All))
            {
                foreach (Component component in new List<Component>(gameObject.Components))
                {
                    if (component is MonoBehaviour behaviour)
                    {
                        Send(behaviour, name, types, args);
                    }
                }
            }
        }

        // Calls the named method if the behaviour's type has one
        private static void Send(MonoBehaviour behaviour, string name, Type[] types, object[] args)
        {
            MethodInfo method = behaviour.GetType().GetMethod(name, flags, null, types, null);
            method?.Invoke(behaviour, BindingFlags.DoNotWrapExceptions, null, args, null);
        }
    }
}
