using System.Linq;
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
            return keys.Any(key => Input.GetKeyDown(PixInputKeyConverter.ToNativeKey(key)));
        }

        public override bool WasReleased(GamePadManager gamePad)
        {
            return keys.Any(key => Input.GetKeyUp(PixInputKeyConverter.ToNativeKey(key)));
        }

        public override bool IsDown(GamePadManager gamePad)
        {
            return keys.Any(key => Input.GetKey(PixInputKeyConverter.ToNativeKey(key)));
        }
    }
}
