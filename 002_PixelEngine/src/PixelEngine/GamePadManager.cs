/*
 * Tracks gamepad input frame by frame and answers pressed, released and held queries keyed by the
 * Buttons enum. Update copies each current axis reading into its matching last field, then reads
 * fresh values from Unity's named axes, so the paired fields hold the previous and current frame.
 * WasPressed, WasReleased and IsDown compare those pairs for the D-pad, left thumbstick and
 * trigger cases. For other buttons they fall back to Unity's button queries, using the label from
 * ButtonName. Update must run once per frame before the queries, because a second call in one
 * frame makes last equal current and hides every edge.
 */
using Microsoft.Xna.Framework.Input;
using UnityEngine;

namespace PixelEngine
{
    public class GamePadManager
    {
        /// <summary>
        /// Current-frame D-pad readings; the case checks treat a positive value as up or right and
        /// a negative value as down or left.
        /// </summary>
        private float dPadHorizontalValue = 0;
        private float dPadVerticalValue = 0;

        /// <summary>
        /// Previous-frame copies, written only by Update; they give the edge tests something to
        /// compare against.
        /// </summary>
        private float lastDPadHorizontalValue = 0;
        private float lastDPadVerticalValue = 0;

        private float leftThumbstickHorizontalValue = 0;
        private float leftThumbstickVerticalValue = 0;

        private float lastLeftThumbstickHorizontalValue = 0;
        private float lastLeftThumbstickVerticalValue = 0;

        /// <summary>
        /// Any trigger value above zero counts as held.
        /// </summary>
        private float leftTriggerValue = 0;
        private float lastLeftTriggerValue = 0;

        private float rightTriggerValue = 0;
        private float lastRightTriggerValue = 0;

        public GamePadManager()
        {
        }

        /// <summary>
        /// Maps the face and menu buttons to the virtual button names passed to Input. Any other
        /// value, including the axis-backed directions and triggers, leaves name as null.
        /// </summary>
        public string ButtonName(Buttons button)
        {
            string name = null;
            switch (button)
            {
                case Buttons.A:
                    name = "Button A";
                    break;
                case Buttons.B:
                    name = "Button B";
                    break;
                case Buttons.X:
                    name = "Button X";
                    break;
                case Buttons.Y:
                    name = "Button Y";
                    break;
                case Buttons.Start:
                    name = "Button Start";
                    break;
                case Buttons.Back:
                    name = "Button Back";
                    break;
            }

            return name;
        }

        /// <summary>
        /// A press is a rising edge: the previous reading is exactly zero and the current one is on
        /// the named side. For example, lastDPadVerticalValue 0 and dPadVerticalValue 0.6 give
        /// DPadUp true, while a jump from -1 to 1 gives false because the previous reading was not
        /// zero.
        /// </summary>
        public bool WasPressed(Buttons button)
        {
            bool pressed = false;
            switch (button)
            {
                case Buttons.DPadUp:
                    pressed = lastDPadVerticalValue == 0 && dPadVerticalValue > 0;
                    break;
                case Buttons.DPadDown:
                    pressed = lastDPadVerticalValue == 0 && dPadVerticalValue < 0;
                    break;
                case Buttons.DPadLeft:
                    pressed = lastDPadHorizontalValue == 0 && dPadHorizontalValue < 0;
                    break;
                case Buttons.DPadRight:
                    pressed = lastDPadHorizontalValue == 0 && dPadHorizontalValue > 0;
                    break;
                case Buttons.LeftThumbstickUp:
                    pressed = lastLeftThumbstickVerticalValue == 0 && leftThumbstickVerticalValue > 0;
                    break;
                case Buttons.LeftThumbstickDown:
                    pressed = lastLeftThumbstickVerticalValue == 0 && leftThumbstickVerticalValue < 0;
                    break;
                case Buttons.LeftThumbstickLeft:
                    pressed = lastLeftThumbstickHorizontalValue == 0 && leftThumbstickHorizontalValue < 0;
                    break;
                case Buttons.LeftThumbstickRight:
                    pressed = lastLeftThumbstickHorizontalValue == 0 && leftThumbstickHorizontalValue > 0;
                    break;
                case Buttons.LeftTrigger:
                    pressed = lastLeftTriggerValue == 0 && leftTriggerValue > 0;
                    break;
                case Buttons.RightTrigger:
                    pressed = lastRightTriggerValue == 0 && rightTriggerValue > 0;
                    break;
                default:
                    // This relies on Unity's own down edge for the named button, not on the stored
                    // fields.
                    pressed = Input.GetButtonDown(ButtonName(button));
                    break;
            }

            return pressed;
        }

        /// <summary>
        /// A release mirrors a press: the previous reading is on the named side and the current one
        /// is exactly zero. For example, a last value of 0.3 and a current value of 0 gives
        /// LeftThumbstickUp true, but going from 0.3 to -0.2 counts as neither an up release nor a
        /// down release.
        /// </summary>
        public bool WasReleased(Buttons button)
        {
            bool released = false;

            switch (button)
            {
                case Buttons.LeftThumbstickUp:
                    released = lastLeftThumbstickVerticalValue > 0 && leftThumbstickVerticalValue == 0;
                    break;
                case Buttons.LeftThumbstickDown:
                    released = lastLeftThumbstickVerticalValue < 0 && leftThumbstickVerticalValue == 0;
                    break;
                case Buttons.LeftThumbstickLeft:
                    released = lastLeftThumbstickHorizontalValue < 0 && leftThumbstickHorizontalValue == 0;
                    break;
                case Buttons.LeftThumbstickRight:
                    released = lastLeftThumbstickHorizontalValue > 0 && leftThumbstickHorizontalValue == 0;
                    break;
                case Buttons.DPadUp:
                    released = lastDPadVerticalValue > 0 && dPadVerticalValue == 0;
                    break;
                case Buttons.DPadDown:
                    released = lastDPadVerticalValue < 0 && dPadVerticalValue == 0;
                    break;
                case Buttons.DPadLeft:
                    released = lastDPadHorizontalValue < 0 && dPadHorizontalValue == 0;
                    break;
                case Buttons.DPadRight:
                    released = lastDPadHorizontalValue > 0 && dPadHorizontalValue == 0;
                    break;
                case Buttons.LeftTrigger:
                    released = lastLeftTriggerValue > 0 && leftTriggerValue == 0;
                    break;
                case Buttons.RightTrigger:
                    released = lastRightTriggerValue > 0 && rightTriggerValue == 0;
                    break;
                default:
                    released = Input.GetButtonUp(ButtonName(button));
                    break;
            }

            return released;
        }

        /// <summary>
        /// Reads only current values, so any nonzero reading on the named side counts as down; this
        /// code applies no dead zone.
        /// </summary>
        public bool IsDown(Buttons button)
        {
            bool down = false;
            switch (button)
            {
                case Buttons.LeftThumbstickUp:
                    down = leftThumbstickVerticalValue > 0;
                    break;
                case Buttons.LeftThumbstickDown:
                    down = leftThumbstickVerticalValue < 0;
                    break;
                case Buttons.LeftThumbstickLeft:
                    down = leftThumbstickHorizontalValue < 0;
                    break;
                case Buttons.LeftThumbstickRight:
                    down = leftThumbstickHorizontalValue > 0;
                    break;
                case Buttons.DPadUp:
                    down = dPadVerticalValue > 0;
                    break;
                case Buttons.DPadDown:
                    down = dPadVerticalValue < 0;
                    break;
                case Buttons.DPadLeft:
                    down = dPadHorizontalValue < 0;
                    break;
                case Buttons.DPadRight:
                    down = dPadHorizontalValue > 0;
                    break;
                case Buttons.LeftTrigger:
                    down = leftTriggerValue > 0;
                    break;
                case Buttons.RightTrigger:
                    down = rightTriggerValue > 0;
                    break;
                default:
                    down = Input.GetButton(ButtonName(button));
                    break;
            }

            return down;
        }

        /// <summary>
        /// Each last field is assigned before its current field is overwritten. Swapping any pair
        /// would make last equal current, and WasPressed and WasReleased would never fire for that
        /// axis.
        /// </summary>
        public void Update(float secondsElapsed)
        {
            lastDPadHorizontalValue = dPadHorizontalValue;
            lastDPadVerticalValue = dPadVerticalValue;
            dPadHorizontalValue = Input.GetAxis("Axis DPad Horizontal");
            dPadVerticalValue = Input.GetAxis("Axis DPad Vertical");
            lastLeftThumbstickHorizontalValue = leftThumbstickHorizontalValue;
            lastLeftThumbstickVerticalValue = leftThumbstickVerticalValue;
            leftThumbstickHorizontalValue = Input.GetAxis("Axis Stick Horizontal");
            leftThumbstickVerticalValue = Input.GetAxis("Axis Stick Vertical");
            lastLeftTriggerValue = leftTriggerValue;
            leftTriggerValue = Input.GetAxis("Axis Trigger Left");
            lastRightTriggerValue = rightTriggerValue;
            rightTriggerValue = Input.GetAxis("Axis Trigger Right");
        }

        public void Reset()
        {
        }
    }
}
