/*
 * Tests how PixInputManager turns raw Unity keys, buttons and axes into named inputs, each with
 * separate click, down and release states per frame. Step begins a new input frame, sets one
 * source, runs the shared manager from PixGameBase for 1/60 s and encodes its three states as
 * letters, so a test can read the states frame by frame as strings.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PixelEngine;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class InputTests
    {
        // A frame holding the key, button or axis at value; gives C, D, R for clicked, down, released
        private static string Step(string name, string source, float value)
        {
            Input.NextFrame();
            // A KeyCode name means a key, a name starting with "Button" means a button, and
            // anything else is an axis; for a key or button, any nonzero value counts as held.
            if (Enum.TryParse(source, out KeyCode key))
            {
                Input.SetKey(key, value != 0);
            }
            else if (source.StartsWith("Button"))
            {
                Input.SetButton(source, value != 0);
            }
            else
            {
                Input.SetAxis(source, value);
            }
            PixInputManager input = PixGameBase.InputManager;
            input.Update(1f / 60);
            return (input.WasClicked(name) ? "C" : "") + (input.IsDown(name) ? "D" : "") + (input.WasReleased(name) ? "R" : "");
        }

        [Theory]
        [InlineData("Continue", "Return", 1f)]
        [InlineData("Continue", "Button A", 1f)]
        [InlineData("MenuLeft", "Axis DPad Horizontal", -1f)]
        public void PressHoldAndReleaseShowOnTheirFrames(string name, string source, float value)
        {
            TestGame.StartAtTitle();
            IEnumerable<string> seen = new[] { value, value, 0, 0 }.Select(held => Step(name, source, held));
            // Select is lazy, so Assert.Equal runs the four Steps in order. The click shows only
            // on the first held frame and the release only on the first frame after; for MenuLeft,
            // -1 on the horizontal axis counts as held.
            Assert.Equal(new[] { "CD", "D", "R", "" }, seen);
        }

        [Fact]
        public void ClearPressedHidesClicksAndReleasesForTheRestOfTheFrame()
        {
            TestGame.StartAtTitle();
            PixInputManager input = PixGameBase.InputManager;
            Step("Continue", "Space", 1);
            input.TouchClick("Back");
            // ClearPressed drops both the key click and the touch click for this frame but keeps
            // the held state, and the release on the next frame still shows.
            input.ClearPressed();
            Assert.False(input.WasClicked("Continue") || input.WasClicked("Back"));
            Assert.True(input.IsDown("Continue"));
            Assert.Equal("R", Step("Continue", "Space", 0));
        }

        [Fact]
        public void EveryEngineKeyHasItsOwnUnityKeyAndAnUnknownOneThrows()
        {
            PixInputKey[] keys = Enum.GetValues<PixInputKey>();
            // There are as many distinct conversions as keys, so no two engine keys share a Unity
            // key.
            Assert.Equal(keys.Length, keys.Select(PixInputKeyConverter.ToNativeKey).Distinct().Count());
            Assert.Equal(KeyCode.Quote, PixInputKeyConverter.ToNativeKey(PixInputKey.OemQuotes));
            // An undefined key value throws the base Exception type itself, since Assert.Throws
            // matches the exact type.
            Assert.Throws<Exception>(() => PixInputKeyConverter.ToNativeKey((PixInputKey)999));
        }
    }
}
