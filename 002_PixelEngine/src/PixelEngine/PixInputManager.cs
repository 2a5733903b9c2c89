using System.Collections.Generic;
using System.Linq;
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
        private bool pressedCleared = false;

        public void AddMapping(string name, PixInputMapping mapping)
        {
            if (!mappings.ContainsKey(name))
            {
                mappings[name] = new List<PixInputMapping>();
            }
            mappings[name].Add(mapping);
        }

        public void AddDefaultMappings()
        {
            AddMapping("MenuUp", new KeyMapping(PixInputKey.Up));
            AddMapping("MenuUp", new ButtonMapping(Buttons.DPadUp, Buttons.LeftThumbstickUp));
            AddMapping("MenuDown", new KeyMapping(PixInputKey.Down));
            AddMapping("MenuDown", new ButtonMapping(Buttons.DPadDown, Buttons.LeftThumbstickDown));
            AddMapping("MenuLeft", new KeyMapping(PixInputKey.Left));
            AddMapping("MenuLeft", new ButtonMapping(Buttons.DPadLeft, Buttons.LeftThumbstickLeft));
            AddMapping("MenuRight", new KeyMapping(PixInputKey.Right));
            AddMapping("MenuRight", new ButtonMapping(Buttons.DPadRight, Buttons.LeftThumbstickRight));
            AddMapping("Continue", new KeyMapping(PixInputKey.Enter, PixInputKey.Space));
            AddMapping("Continue", new ButtonMapping(Buttons.A));
            AddMapping("Back", new KeyMapping(PixInputKey.Escape));
            AddMapping("Back", new ButtonMapping(Buttons.Back, Buttons.B));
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
            touchClicks.Add(name);
        }

        public bool WasClicked(string name)
        {
            return !pressedCleared && (touchClicks.Contains(name) || GetMappings(name).Any(mapping => mapping.WasClicked(gamePadManager)));
        }

        public bool WasReleased(string name)
        {
            return !pressedCleared && GetMappings(name).Any(mapping => mapping.WasReleased(gamePadManager));
        }

        public bool IsDown(string name)
        {
            return GetMappings(name).Any(mapping => mapping.IsDown(gamePadManager));
        }

        // No click or release counts for the rest of this frame.
        public void ClearPressed()
        {
            pressedCleared = true;
        }

        public bool UseControllerAsPrimaryInput()
        {
            return Input.GetJoystickNames().Any(name => !string.IsNullOrEmpty(name));
        }

        public void SetButtonImage(Buttons button, PixImage image)
        {
            buttonImages[button] = image;
        }

        // The image of the first button of the name's first button mapping, or null.
        public PixImage GetButtonImage(string name)
        {
            ButtonMapping mapping = GetMappings(name).OfType<ButtonMapping>().FirstOrDefault();
            PixImage image = null;
            if (mapping != null)
            {
                buttonImages.TryGetValue(mapping.FirstButton, out image);
            }
            return image;
        }

        private List<PixInputMapping> GetMappings(string name)
        {
            List<PixInputMapping> nameMappings;
            return name != null && mappings.TryGetValue(name, out nameMappings) ? nameMappings : new List<PixInputMapping>();
        }
    }
}
