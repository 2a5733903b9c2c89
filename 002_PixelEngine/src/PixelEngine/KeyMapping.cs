/*
 * Maps a named input to keyboard keys. Each query converts every key to a Unity KeyCode and asks
 * Unity's Input class, returning true as soon as any key matches.
 */
using System;
using UnityEngine;

namespace PixelEngine
{
    public class KeyMapping : PixInputMapping
    {
        private PixInputKey[] keys;

        public KeyMapping(params PixInputKey[] keys)
        {
            this.keys = keys;
        }

        /// <summary>
        /// GetKeyDown is true only in the frame the key went down.
        /// </summary>
        public override bool WasClicked(GamePadManager gamePad)
        {
            return AnyKey(Input.GetKeyDown);
        }

        public override bool WasReleased(GamePadManager gamePad)
        {
            return AnyKey(Input.GetKeyUp);
        }

        public override bool IsDown(GamePadManager gamePad)
        {
            return AnyKey(Input.GetKey);
        }

        /// <summary>
        /// Stops at the first key that passes; an empty key list gives false.
        /// </summary>
        private bool AnyKey(Func<KeyCode, bool> test)
        {
            foreach (PixInputKey key in keys)
            {
                if (test(PixInputKeyConverter.ToNativeKey(key)))
                {
                    return true;
                }
            }
            return false;
        }
    }
}
