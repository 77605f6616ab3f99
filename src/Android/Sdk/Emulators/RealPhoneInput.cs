/*
 * Turns emulator-style mouse, keyboard and gesture calls into scrcpy controller commands for a
 * RealPhone. Single-pointer input uses pointer id 1, and Zoom adds pointer id 2 for a two-finger
 * pinch. MouseDown and MouseUp share a down/up flag, so a second finger-down is not sent while the
 * finger is already down. Tap and LongTapSwipe build on MouseDown and MouseUp with timed pauses.
 * Swipes are handed to EmulatorCommonActions, with this object as the input target.
 */
using System;
using System.Drawing;
using NortaRia.Interface;

namespace Android.Sdk.Emulators
{
    internal class RealPhoneInput : IEmulatorMouse, IEmulatorKey
    {
        private RealPhone _phone;
        /// <summary>
        /// Set after MouseDown sends a finger-down and cleared by MouseUp; while it is set,
        /// MouseDown returns true without sending anything.
        /// </summary>
        private bool CtrlKeyPressed;
        private bool adbKeyboardInstalled;

        public RealPhoneInput(RealPhone realPhone)
        {
            _phone = realPhone;
        }

        public bool UseAdbKeyboard
        {
            get => adbKeyboardInstalled;
            set => adbKeyboardInstalled = value;
        }

        #region IEmulatorMouse

        public bool MouseDown(int x, int y)
        {
            bool result = true;

            if (!CtrlKeyPressed)
            {
                result = _phone.ScrCpyController.FingerDown(x, y, 1ul);
                CtrlKeyPressed = true;
            }

            return result;
        }

        public bool MouseUp(int x, int y)
        {
            bool result = _phone.ScrCpyController.FingerUp(x, y, 1ul);
            CtrlKeyPressed = false;
            return result;
        }

        public bool MouseMove(int x, int y)
        {
            return _phone.ScrCpyController.FingerMove(x, y, 1ul);
        }

        #endregion IEmulatorMouse

        #region IEmulatorKeyboard

        public bool SendText(string text)
        {
            if (UseAdbKeyboard)
            {
                return _phone.ScrCpyController.TextIntent(text);
            }

            // Empty or multi-character strings, and single characters below 127, are typed; a lone
            // character of 127 or above is pasted through the clipboard instead.
            if (text.Length != 1 || text[0] < 127)
            {
                return _phone.ScrCpyController.Text(text);
            }

            return SetDeviceClipboard(text, true);
        }

        public bool SetDeviceClipboard(string text, bool paste)
        {
            return _phone.ScrCpyController.SetDeviceClipboard(text, paste);
        }

        public string GetDeviceClipboard()
        {
            return _phone.ScrCpyController.GetDeviceClipboard();
        }

        public bool KeyPress(int keyCode)
        {
            return _phone.ScrCpyController.KeyPress(keyCode);
        }

        public bool KeyUp(int keyCode)
        {
            return _phone.ScrCpyController.KeyUp(keyCode);
        }

        public bool KeyDown(int keyCode)
        {
            return _phone.ScrCpyController.KeyDown(keyCode);
        }

        #endregion IEmulatorKeyboard

        public  bool Tap(int x, int y, int duration)
        {
            // Hold time is clamped to 0..10000 ms, so -5 gives an immediate release and 20000
            // holds for 10000.
            duration = (duration < 0 ? 0 : (duration > 10000) ? 10000 : duration);
            bool result = MouseDown(x, y);
            if (result && duration > 0)
            {
                System.Threading.Thread.Sleep(duration);
            }

            // The non-short-circuiting & means a finger-up is still sent even when MouseDown
            // failed.
            return result & MouseUp(x, y);
        }

        internal bool Swipe(int x1, int y1, int x2, int y2, int duration)
        {
            return EmulatorCommonActions.SendSwipe(this, x1, y1, x2, y2, duration);
        }


        internal  bool SwipeCurved(int x1, int y1, int xPivot, int yPivot, int x2, int y2, int duration)
        {
            return EmulatorCommonActions.SendSwipeCurved(this, _phone.Info.Display, x1, y1, xPivot, yPivot, x2, y2, duration);
        }

        internal  bool LongTapSwipe(int x1, int y1, int x2, int y2, int duration)
        {
            bool result = MouseDown(x1, y1);

            System.Threading.Thread.Sleep(500);

            result &= Swipe(x1, y1, x2, y2, duration);

            return result;
        }

        /// <summary>
        /// Clamps to 0..Width-1; only the display width is checked, so this suits X coordinates
        /// only.
        /// </summary>
        private static int GetCoordInBounds(int coord, ref InputAccessoryView a)
        {
            if (coord < 0)
            {
                return 0;
            }

            return coord > a.displaySize.Width - 1 ? a.displaySize.Width - 1 : coord;
        }

        internal  bool Zoom(bool zoomIn, int centerX, int centerY, float ratio)
        {
            bool result = true;

            InputAccessoryView ia = new InputAccessoryView { displaySize = _phone.Info.Display };
            // Each step moves each finger 10 px, so a 1080 px wide display allows (1080-200)/10 =
            // 88 steps.
            int maxSteps = (ia.displaySize.Width - 200) / 10;
            int ratioSteps = (int)Math.Round(ratio * 10f);
            // A negative ratio gives 10 steps; otherwise the step count is ratio*10 rounded and
            // kept between 2 and maxSteps, e.g. 1.5 gives 15 and 0.1 gives 2.
            int zoomSteps = ratioSteps < 0 ? 10 : ratioSteps < 2 ? 2 : ratioSteps < maxSteps ? ratioSteps : maxSteps;

            int coordY = centerY >= 0 ? (centerY > ia.displaySize.Height - 1 ? ia.displaySize.Height - 1 : centerY) : ia.displaySize.Height / 2;
            // A negative centre falls back to the middle of the screen; X is kept within
            // 100..Width-101 so the fingers' 100 px starting offsets fit on screen.
            int coordX = centerX >= 0 ? (centerX >= 100 ? (centerX > ia.displaySize.Width - 100 - 1 ? ia.displaySize.Width - 100 - 1 : centerX) : 100) : ia.displaySize.Width / 2;
            // Zooming in starts the fingers 200 px apart and spreads them; zooming out starts them
            // 200+20*steps apart and closes them, e.g. centre 540 with 15 steps goes from 790/290
            // to 640/440.
            int finger1 = coordX + (zoomIn ? -100 : 100 + zoomSteps * 10);
            int finger2 = coordX + (zoomIn ? 100 : -100 - zoomSteps * 10);

            result &= _phone.ScrCpyController.FingerDown(GetCoordInBounds(finger1, ref ia), coordY, 1ul);
            result &= _phone.ScrCpyController.FingerDown(GetCoordInBounds(finger2, ref ia), coordY, 2ul);

            for (int i = 0; i < zoomSteps; i++)
            {
                System.Threading.Thread.Sleep(10);
                finger1 -= 10;
                finger2 += 10;
                result &= _phone.ScrCpyController.FingerMove(GetCoordInBounds(finger1, ref ia), coordY, 1ul);
                result &= _phone.ScrCpyController.FingerMove(GetCoordInBounds(finger2, ref ia), coordY, 2ul);

                if (!zoomIn && Math.Abs(finger2 - finger1) < 200)
                {
                    break;
                }
            }

            System.Threading.Thread.Sleep(10);
            result &= _phone.ScrCpyController.FingerUp(GetCoordInBounds(finger1, ref ia), coordY, 1ul);
            result &= _phone.ScrCpyController.FingerUp(GetCoordInBounds(finger2, ref ia), coordY, 2ul);

            return result;
        }


        private struct InputAccessoryView
        {
            public Size displaySize;
        }
    }
}
