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

        public override bool WasClicked(GamePadManager gamePad)
        {
            foreach (PixInputKey key in keys)
            {
                if (Input.GetKeyDown(PixInputKeyConverter.ToNativeKey(key)))
                {
                    return true;
                }
            }
            return false;
        }

        public override bool WasReleased(GamePadManager gamePad)
        {
            foreach (PixInputKey key in keys)
            {
                if (Input.GetKeyUp(PixInputKeyConverter.ToNativeKey(key)))
                {
                    return true;
                }
            }
            return false;
        }

        public override bool IsDown(GamePadManager gamePad)
        {
            foreach (PixInputKey key in keys)
            {
                if (Input.GetKey(PixInputKeyConverter.ToNativeKey(key)))
                {
                    return true;
                }
            }
            return false;
        }
    }
}
