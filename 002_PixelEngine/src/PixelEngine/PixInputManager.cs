/*
 * Resolves named inputs such as Continue or Back to the keyboard keys, game pad buttons and touch
 * buttons registered for them. A name can have several mappings and is active when any one of them
 * is, while unknown names report nothing. Update must run once at the start of each frame, before
 * any query, to refresh the game pad and drop the previous frame's touch clicks and ClearPressed
 * flag.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework.Input;
using UnityEngine;

namespace PixelEngine
{
    // Named inputs, each given by any of its mappings or by a touch button of that name.
    public class PixInputManager
    {
        private Dictionary<string, List<PixInputMapping>> mappings = new Dictionary<string, List<PixInputMapping>>();
        private Dictionary<Buttons, PixImage> buttonImages = new Dictionary<Buttons, PixImage>();
        private HashSet<string> touchClicks = new HashSet<string>();
        private GamePadManager gamePadManager = new GamePadManager();
        /// <summary>
        /// Set by ClearPressed for the rest of a frame; it blocks clicks and releases but not
        /// IsDown.
        /// </summary>
        private bool pressedCleared = false;

        public void AddMapping(string name, PixInputMapping mapping)
        {
            // Mappings add up; a new one never replaces an earlier mapping for the name.
            if (!mappings.ContainsKey(name))
            {
                mappings[name] = new List<PixInputMapping>();
            }
            mappings[name].Add(mapping);
        }

        /// <summary>
        /// Each menu name gets both a key mapping and a button mapping; Pause and AdvanceFrame are
        /// keyboard only.
        /// </summary>
        public void AddDefaultMappings()
        {
            AddMapping("MenuLeft", new KeyMapping(PixInputKey.Left));
            AddMapping("MenuLeft", new ButtonMapping(Buttons.DPadLeft, Buttons.LeftThumbstickLeft));
            AddMapping("MenuRight", new KeyMapping(PixInputKey.Right));
            AddMapping("MenuRight", new ButtonMapping(Buttons.DPadRight, Buttons.LeftThumbstickRight));
            AddMapping("Continue", new KeyMapping(PixInputKey.Enter, PixInputKey.Space));
            AddMapping("Continue", new ButtonMapping(Buttons.A));
            AddMapping("Back", new KeyMapping(PixInputKey.Escape));
            AddMapping("Back", new ButtonMapping(Buttons.Back, Buttons.B));
            // ContinueOrBack joins the keys and buttons of Continue and Back.
            AddMapping("ContinueOrBack", new KeyMapping(PixInputKey.Enter, PixInputKey.Space, PixInputKey.Escape));
            AddMapping("ContinueOrBack", new ButtonMapping(Buttons.A, Buttons.Back, Buttons.B));
            AddMapping("Pause", new KeyMapping(PixInputKey.Pause));
            AddMapping("AdvanceFrame", new KeyMapping(PixInputKey.F10));
        }

        // Reads the pad's axes and forgets what touches and ClearPressed set last frame.
        public void Update(float secondsElapsed)
        {
            gamePadManager.Update(secondsElapsed);
            touchClicks.Clear();
            pressedCleared = false;
        }

        public void TouchClick(string name)
        {
            // Counts as a click until the next Update; touches have no release or held state.
            touchClicks.Add(name);
        }

        public bool WasClicked(string name)
        {
            // Touch clicks are tried first, then the mappings in the order they were added,
            // stopping at the first that reports a click.
            return !pressedCleared && (touchClicks.Contains(name) || AnyMapping(name, mapping => mapping.WasClicked(gamePadManager)));
        }

        public bool WasReleased(string name)
        {
            return !pressedCleared && AnyMapping(name, mapping => mapping.WasReleased(gamePadManager));
        }

        public bool IsDown(string name)
        {
            return AnyMapping(name, mapping => mapping.IsDown(gamePadManager));
        }

        // No click or release counts for the rest of this frame.
        public void ClearPressed()
        {
            pressedCleared = true;
        }

        public bool UseControllerAsPrimaryInput()
        {
            // Empty joystick names are skipped, so only a non-empty name counts as a controller.
            foreach (string name in Input.GetJoystickNames())
            {
                if (!string.IsNullOrEmpty(name))
                {
                    return true;
                }
            }
            return false;
        }

        public void SetButtonImage(Buttons button, PixImage image)
        {
            buttonImages[button] = image;
        }

        // The image of the first button of the name's first button mapping, or null.
        public PixImage GetButtonImage(string name)
        {
            PixImage image = null;
            foreach (PixInputMapping mapping in GetMappings(name))
            {
                ButtonMapping buttonMapping = mapping as ButtonMapping;
                if (buttonMapping != null)
                {
                    // Stops at the first button mapping even when its button has no image, leaving
                    // image null and never trying a later button mapping.
                    buttonImages.TryGetValue(buttonMapping.FirstButton, out image);
                    break;
                }
            }
            return image;
        }

        private bool AnyMapping(string name, Func<PixInputMapping, bool> test)
        {
            foreach (PixInputMapping mapping in GetMappings(name))
            {
                if (test(mapping))
                {
                    return true;
                }
            }
            return false;
        }

        private List<PixInputMapping> GetMappings(string name)
        {
            List<PixInputMapping> nameMappings;
            // Unknown names get a fresh empty list, so queries on them return false or null
            // without throwing.
            return mappings.TryGetValue(name, out nameMappings) ? nameMappings : new List<PixInputMapping>();
        }
    }
}
