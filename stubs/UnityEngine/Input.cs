// Stands in for Unity (the host), which can't be had here.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Input
    {
        // Held this frame and held last frame
        private static HashSet<KeyCode> keys = new HashSet<KeyCode>();
        private static HashSet<KeyCode> lastKeys = new HashSet<KeyCode>();
        private static HashSet<string> buttons = new HashSet<string>();
        private static HashSet<string> lastButtons = new HashSet<string>();
        private static HashSet<int> mouseButtons = new HashSet<int>();
        private static HashSet<int> lastMouseButtons = new HashSet<int>();
        private static Dictionary<string, float> axes = new Dictionary<string, float>();
        private static string[] joystickNames = Array.Empty<string>();

        // Counted from the bottom of the screen
        public static Vector3 mousePosition { get; set; }

        public static bool GetKey(KeyCode key)
        {
            return keys.Contains(key);
        }

        public static bool GetKeyDown(KeyCode key)
        {
            // Down and Up compare the held set with the snapshot taken by NextFrame, not device
            // events, so without NextFrame calls they stay true.
            return keys.Contains(key) && !lastKeys.Contains(key);
        }

        public static bool GetKeyUp(KeyCode key)
        {
            return !keys.Contains(key) && lastKeys.Contains(key);
        }

        public static bool GetButton(string name)
        {
            // An unknown button name gives false here, whereas Unity throws for a button not set
            // up in its input settings.
            return buttons.Contains(name);
        }

        public static bool GetButtonDown(string name)
        {
            return buttons.Contains(name) && !lastButtons.Contains(name);
        }

        public static bool GetButtonUp(string name)
        {
            return !buttons.Contains(name) && lastButtons.Contains(name);
        }

        public static float GetAxis(string name)
        {
            // An axis never set reads 0 and a set value comes back unsmoothed, whereas Unity
            // throws for an axis not set up and smooths keyboard axes.
            return axes.TryGetValue(name, out float value) ? value : 0f;
        }

        public static bool GetMouseButton(int button)
        {
            return mouseButtons.Contains(button);
        }

        public static bool GetMouseButtonUp(int button)
        {
            return !mouseButtons.Contains(button) && lastMouseButtons.Contains(button);
        }

        public static string[] GetJoystickNames()
        {
            return joystickNames;
        }

        // For the host and tests: this frame's held sets become last frame's
        public static void NextFrame()
        {
            lastKeys = new HashSet<KeyCode>(keys);
            lastButtons = new HashSet<string>(buttons);
            lastMouseButtons = new HashSet<int>(mouseButtons);
        }

        public static void SetKey(KeyCode key, bool held)
        {
            if (held)
            {
                keys.Add(key);
            }
            else
            {
                keys.Remove(key);
            }
        }

        public static void SetButton(string name, bool held)
        {
            if (held)
            {
                buttons.Add(name);
            }
            else
            {
                buttons.Remove(name);
            }
        }

        public static void SetAxis(string name, float value)
        {
            axes[name] = value;
        }

        public static void SetMouseButton(int button, bool held)
        {
            if (held)
            {
                mouseButtons.Add(button);
            }
            else
            {
                mouseButtons.Remove(button);
            }
        }

        public static void SetJoystickNames(params string[] names)
        {
            joystickNames = names;
        }

        public static void Reset()
        {
            keys.Clear();
            lastKeys.Clear();
            buttons.Clear();
            lastButtons.Clear();
            mouseButtons.Clear();
            lastMouseButtons.Clear();
            axes.Clear();
            mousePosition = new Vector3();
            joystickNames = Array.Empty<string>();
        }
    }
}
