/*
 * Translates the engine's PixInputKey values into Unity KeyCode values, with one explicit case per
 * supported key. A key without a case throws instead of yielding KeyCode.None, so adding a
 * PixInputKey member needs a matching case here before it can be converted.
 */
using System;
using UnityEngine;

namespace PixelEngine
{
    public static class PixInputKeyConverter
    {
        /// <summary>
        /// Returns the Unity key through a single switch. The result starts as None, but every case
        /// overwrites it and the default throws, so None comes back only for PixInputKey.None.
        /// </summary>
        public static KeyCode ToNativeKey(PixInputKey key)
        {
            KeyCode result = KeyCode.None;

            switch (key)
            {
                // None is listed explicitly so that it maps to KeyCode.None instead of reaching
                // the default branch and throwing.
                case PixInputKey.None: result = KeyCode.None; break;

                // Names differ between the two enums in places: Back becomes Backspace, and Enter
                // below becomes Return.
                case PixInputKey.Back: result = KeyCode.Backspace; break;
                case PixInputKey.Tab: result = KeyCode.Tab; break;

                case PixInputKey.Enter: result = KeyCode.Return; break;
                case PixInputKey.Pause: result = KeyCode.Pause; break;
                case PixInputKey.CapsLock: result = KeyCode.CapsLock; break;

                case PixInputKey.Escape: result = KeyCode.Escape; break;

                case PixInputKey.Space: result = KeyCode.Space; break;
                case PixInputKey.PageUp: result = KeyCode.PageUp; break;
                case PixInputKey.PageDown: result = KeyCode.PageDown; break;
                case PixInputKey.End: result = KeyCode.End; break;
                case PixInputKey.Home: result = KeyCode.Home; break;

                // Arrow keys take Unity's Arrow-suffixed names, so Left becomes LeftArrow and so
                // on.
                case PixInputKey.Left: result = KeyCode.LeftArrow; break;
                case PixInputKey.Up: result = KeyCode.UpArrow; break;
                case PixInputKey.Right: result = KeyCode.RightArrow; break;
                case PixInputKey.Down: result = KeyCode.DownArrow; break;

                case PixInputKey.Insert: result = KeyCode.Insert; break;
                case PixInputKey.Delete: result = KeyCode.Delete; break;
                
                // Letter keys map one-to-one by name from A to Z.
                case PixInputKey.A: result = KeyCode.A; break;
                case PixInputKey.B: result = KeyCode.B; break;
                case PixInputKey.C: result = KeyCode.C; break;
                case PixInputKey.D: result = KeyCode.D; break;
                case PixInputKey.E: result = KeyCode.E; break;
                case PixInputKey.F: result = KeyCode.F; break;
                case PixInputKey.G: result = KeyCode.G; break;
                case PixInputKey.H: result = KeyCode.H; break;
                case PixInputKey.I: result = KeyCode.I; break;
                case PixInputKey.J: result = KeyCode.J; break;
                case PixInputKey.K: result = KeyCode.K; break;
                case PixInputKey.L: result = KeyCode.L; break;
                case PixInputKey.M: result = KeyCode.M; break;
                case PixInputKey.N: result = KeyCode.N; break;
                case PixInputKey.O: result = KeyCode.O; break;
                case PixInputKey.P: result = KeyCode.P; break;
                case PixInputKey.Q: result = KeyCode.Q; break;
                case PixInputKey.R: result = KeyCode.R; break;
                case PixInputKey.S: result = KeyCode.S; break;
                case PixInputKey.T: result = KeyCode.T; break;
                case PixInputKey.U: result = KeyCode.U; break;
                case PixInputKey.V: result = KeyCode.V; break;
                case PixInputKey.W: result = KeyCode.W; break;
                case PixInputKey.X: result = KeyCode.X; break;
                case PixInputKey.Y: result = KeyCode.Y; break;
                case PixInputKey.Z: result = KeyCode.Z; break;
                
                // NumPad digits and the keypad operators map to Unity's Keypad codes, with Decimal
                // becoming KeypadPeriod and Add becoming KeypadPlus. Unity therefore treats them
                // as different keys from the main-row symbols mapped further down.
                case PixInputKey.NumPad0: result = KeyCode.Keypad0; break;
                case PixInputKey.NumPad1: result = KeyCode.Keypad1; break;
                case PixInputKey.NumPad2: result = KeyCode.Keypad2; break;
                case PixInputKey.NumPad3: result = KeyCode.Keypad3; break;
                case PixInputKey.NumPad4: result = KeyCode.Keypad4; break;
                case PixInputKey.NumPad5: result = KeyCode.Keypad5; break;
                case PixInputKey.NumPad6: result = KeyCode.Keypad6; break;
                case PixInputKey.NumPad7: result = KeyCode.Keypad7; break;
                case PixInputKey.NumPad8: result = KeyCode.Keypad8; break;
                case PixInputKey.NumPad9: result = KeyCode.Keypad9; break;
                case PixInputKey.Multiply: result = KeyCode.KeypadMultiply; break;
                case PixInputKey.Add: result = KeyCode.KeypadPlus; break;
                case PixInputKey.Subtract: result = KeyCode.KeypadMinus; break;
                case PixInputKey.Decimal: result = KeyCode.KeypadPeriod; break;
                case PixInputKey.Divide: result = KeyCode.KeypadDivide; break;

                // Only F1 through F12 have cases here.
                case PixInputKey.F1: result = KeyCode.F1; break;
                case PixInputKey.F2: result = KeyCode.F2; break;
                case PixInputKey.F3: result = KeyCode.F3; break;
                case PixInputKey.F4: result = KeyCode.F4; break;
                case PixInputKey.F5: result = KeyCode.F5; break;
                case PixInputKey.F6: result = KeyCode.F6; break;
                case PixInputKey.F7: result = KeyCode.F7; break;
                case PixInputKey.F8: result = KeyCode.F8; break;
                case PixInputKey.F9: result = KeyCode.F9; break;
                case PixInputKey.F10: result = KeyCode.F10; break;
                case PixInputKey.F11: result = KeyCode.F11; break;
                case PixInputKey.F12: result = KeyCode.F12; break;
                
                // NumLock maps to Numlock, and Scroll maps to ScrollLock.
                case PixInputKey.NumLock: result = KeyCode.Numlock; break;
                case PixInputKey.Scroll: result = KeyCode.ScrollLock; break;

                // Left and right modifiers stay separate, and there is no combined Shift, Control
                // or Alt mapping. A caller wanting either side must convert and test both keys.
                case PixInputKey.LeftShift: result = KeyCode.LeftShift; break;
                case PixInputKey.RightShift: result = KeyCode.RightShift; break;

                case PixInputKey.LeftControl: result = KeyCode.LeftControl; break;
                case PixInputKey.RightControl: result = KeyCode.RightControl; break;

                case PixInputKey.LeftAlt: result = KeyCode.LeftAlt; break;
                case PixInputKey.RightAlt: result = KeyCode.RightAlt; break;
                
                // Each Oem key maps to the Unity KeyCode named for its symbol, such as OemPlus to
                // Plus and OemQuestion to Question, exactly as listed.
                case PixInputKey.OemSemicolon: result = KeyCode.Semicolon; break;
                case PixInputKey.OemPlus: result = KeyCode.Plus; break;
                case PixInputKey.OemComma: result = KeyCode.Comma; break;
                case PixInputKey.OemMinus: result = KeyCode.Minus; break;
                case PixInputKey.OemPeriod: result = KeyCode.Period; break;
                case PixInputKey.OemQuestion: result = KeyCode.Question; break;
                case PixInputKey.OemOpenBrackets: result = KeyCode.LeftBracket; break;
                case PixInputKey.OemCloseBrackets: result = KeyCode.RightBracket; break;
                case PixInputKey.OemQuotes: result = KeyCode.Quote; break;
                case PixInputKey.OemBackslash: result = KeyCode.Backslash; break;
                
                // Reached for any PixInputKey value without a case above. It throws a plain
                // System.Exception, so an unmapped key surfaces as an error rather than as a
                // silent KeyCode.None.
                default: throw new Exception("Key not supported");
            }

            return result;
        }
    }
}
