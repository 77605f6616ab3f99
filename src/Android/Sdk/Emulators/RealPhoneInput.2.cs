using System;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Threading;
using NortaRia.Interface;

namespace Android.Sdk.Emulators
{
    /// <summary>
    /// Routes mouse, key and text input to a mirrored physical phone through its scrcpy controller;
    /// single-finger actions use pointer id 1.
    /// </summary>
    internal class RealPhoneInput : IEmulatorMouse, IEmulatorKey
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public RealPhoneInput(RealPhone realPhone)
        {
            this.scrCpyController = realPhone;
        }

        public bool UseAdbKeyboard
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this.useAdbKeyboard;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this.useAdbKeyboard = value;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool MouseDown(int x, int y)
        {
            bool result = true;
            // Repeated MouseDown calls while already pressed send nothing and report success, so a
            // second finger-down is never issued for pointer 1.
            if (!this.touchDown)
            {
                result = this.scrCpyController.ScrCpyController.FingerDown(x, y, 1UL);
                this.touchDown = true;
            }
            return result;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool MouseUp(int x, int y)
        {
            bool result = this.scrCpyController.ScrCpyController.FingerUp(x, y, 1UL);
            // Cleared even when FingerUp fails, so the next MouseDown always sends a fresh
            // finger-down.
            this.touchDown = false;
            return result;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool MouseMove(int x, int y)
        {
            return this.scrCpyController.ScrCpyController.FingerMove(x, y, 1UL);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool SendText(string text)
        {
            if (this.UseAdbKeyboard)
            {
                return this.scrCpyController.ScrCpyController.TextIntent(text);
            }
            // A single character at or above code 127 goes through the clipboard with paste
            // instead; multi-character strings and ASCII always use Text.
            if (text.Length != 1 || text[0] < 127)
            {
                return this.scrCpyController.ScrCpyController.Text(text);
            }
            return this.SetDeviceClipboard(text, true);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool SetDeviceClipboard(string text, bool paste)
        {
            return this.scrCpyController.ScrCpyController.SetDeviceClipboard(text, paste);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public string GetDeviceClipboard()
        {
            return (string)this.scrCpyController.ScrCpyController.GetDeviceClipboard();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool KeyPress(int keyCode)
        {
            return this.scrCpyController.ScrCpyController.KeyPress(keyCode);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool KeyUp(int keyCode)
        {
            return this.scrCpyController.ScrCpyController.KeyUp(keyCode);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool KeyDown(int keyCode)
        {
            return this.scrCpyController.ScrCpyController.KeyDown(keyCode);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool Tap(int x, int y, int duration)
        {
            // Hold time is clamped to 0..10000 ms; with 0 or a failed press the release follows
            // immediately.
            duration = ((duration < 0) ? 0 : ((duration > 10000) ? 10000 : duration));
            bool pressed = this.MouseDown(x, y);
            if (pressed && duration > 0)
            {
                Thread.Sleep(duration);
            }
            // Release is sent even if the press failed, so the touchDown state is reset.
            bool released = this.MouseUp(x, y);
            return pressed && released;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal bool Swipe(int x1, int y1, int x2, int y2, int duration)
        {
            return EmulatorCommonActions.SendSwipe(this, x1, y1, x2, y2, duration);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal bool SwipeCurved(int x1, int y1, int xPivot, int yPivot, int x2, int y2, int duration)
        {
            return EmulatorCommonActions.SendSwipeCurved(this, this.scrCpyController.Info.Display, x1, y1, xPivot, yPivot, x2, y2, duration);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal bool LongTapSwipe(int x1, int y1, int x2, int y2, int duration)
        {
            bool pressed = this.MouseDown(x1, y1);
            // Holds the finger down 500 ms so the phone sees a long press before the swipe starts;
            // the result is the AND of press and swipe.
            Thread.Sleep(500);
            return pressed & this.Swipe(x1, y1, x2, y2, duration);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal bool Zoom(bool zoomIn, int centerX, int centerY, float ratio)
        {
            bool result = true;
            Size displaySize = this.scrCpyController.Info.Display;

            int ClampX(int coord)
            {
                if (coord >= 0)
                {
                    if (coord <= displaySize.Width - 1)
                    {
                        return coord;
                    }
                    return displaySize.Width - 1;
                }
                return 0;
            }

            // Caps the step count so the fingers stay on screen; a 1080-wide display gives
            // (1080-200)/10 = 88.
            int maxSteps = (displaySize.Width - 200) / 10;
            int requestedSteps = (int)Math.Round(ratio * 10f);
            // ratio 1.5 gives 15 steps; negative ratios use 10, and the minimum is 2.
            int steps = (requestedSteps < 0) ? 10 : ((requestedSteps < 2) ? 2 : ((requestedSteps < maxSteps) ? requestedSteps : maxSteps));

            int y;
            // A negative centre means the middle of the display; overlarge values clamp to the
            // last row or column.
            if (centerY < 0)
            {
                y = displaySize.Height / 2;
            }
            else if (centerY > displaySize.Height - 1)
            {
                y = displaySize.Height - 1;
            }
            else
            {
                y = centerY;
            }

            int center;
            if (centerX < 0)
            {
                center = displaySize.Width / 2;
            }
            else if (centerX < 100)
            {
                // Keeps the centre at least 100 px from either edge so the initial 200 px finger
                // gap fits.
                center = 100;
            }
            else if (centerX <= displaySize.Width - 100 - 1)
            {
                center = centerX;
            }
            else
            {
                center = displaySize.Width - 100 - 1;
            }

            // Zoom in starts the fingers 200 px apart and spreads them; zoom out starts them 200 +
            // steps*10 px apart and pulls them together. At centre 540 with 15 steps, zoom in
            // starts at 440 and 640.
            int firstX = center + (zoomIn ? (-100) : (100 + steps * 10));
            int secondX = center + (zoomIn ? 100 : (-100 - steps * 10));

            result &= this.scrCpyController.ScrCpyController.FingerDown(ClampX(firstX), y, 1UL);
            result &= this.scrCpyController.ScrCpyController.FingerDown(ClampX(secondX), y, 2UL);
            for (int i = 0; i < steps; i++)
            {
                Thread.Sleep(10);
                firstX -= 10;
                secondX += 10;
                result &= this.scrCpyController.ScrCpyController.FingerMove(ClampX(firstX), y, 1UL);
                result &= this.scrCpyController.ScrCpyController.FingerMove(ClampX(secondX), y, 2UL);
                // Zoom out stops once the fingers are under 200 px apart so they never cross.
                if (!zoomIn && Math.Abs(secondX - firstX) < 200)
                {
                    break;
                }
            }
            // A short pause before lifting keeps the last move from merging with the release.
            Thread.Sleep(10);
            result &= this.scrCpyController.ScrCpyController.FingerUp(ClampX(firstX), y, 1UL);
            result &= this.scrCpyController.ScrCpyController.FingerUp(ClampX(secondX), y, 2UL);
            return result;
        }

        private RealPhone scrCpyController;
        private bool touchDown;
        private bool useAdbKeyboard;
    }
}
