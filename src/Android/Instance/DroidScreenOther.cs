/*
 * Captures Android emulator screens and positions the emulator window, with behaviour chosen by
 * the configured virtual machine type. The element screenshot takes a full frame, scales the
 * element's coordinates from real-screen units to that frame's pixels, crops the element out, then
 * centres it on a white canvas of the requested size. A window position requested before a device
 * exists is stored and applied by the next call made once the device is present.
 */
using System;
using System.Drawing;
using Android.Enum;
using Android.Sdk;
using NortaRia.Interface;

namespace Android.Instance
{
    internal class DroidScreenOther : DroidScreenBase
    {
        private readonly DroidInstanceOther _Droid;
        private readonly object impossible;
        private Point pos;

        /// <summary>
        /// For Bs the device-reported size is swapped whenever the raw frame is taller than wide,
        /// so a reported 1280x720 becomes 720x1280 for a portrait frame. Types not listed yield an
        /// empty size.
        /// </summary>
        public override Size RealScreenSize
        {
            get
            {
                switch (GlobalParameters.Instance.VirtualMachineType)
                {
                    case VirtualMachineType.Genymotion:
                    case VirtualMachineType.Avd:
                        return (_Droid.Device as DeviceOther).GetScreenSize();

                    case VirtualMachineType.Bs:
                        Size size = (_Droid.Device as DeviceOther).GetScreenSize();
                        Size rawSize = RawImage.Size;

                        if (rawSize.Width < rawSize.Height)
                        {
                            size = new Size(size.Height, size.Width);
                        }
                        return size;

                    default:
                        return new Size();
                }
            }
        }


        public override Image MakeScreenShot(IElement item, int width, int height)
        {
            Bitmap bmp;
            // Genymotion always reads the raw image. Default or Bs types read it only when the
            // device is fast, and every other case falls back to ScreenDump.
            if (GlobalParameters.Instance.VirtualMachineType != VirtualMachineType.Genymotion)
            {
                if ((GlobalParameters.Instance.VirtualMachineType == default(VirtualMachineType) || GlobalParameters.Instance.VirtualMachineType == VirtualMachineType.Bs) && (_Droid.Device as DeviceOther).IsFast)
                {
                    bmp = RawImage.GetImageAsBitmap(false);
                }
                else
                {
                    bmp = (Bitmap)(_Droid.Device as DeviceOther).ScreenDump();
                }
            }
            else
            {
                bmp = RawImage.GetImageAsBitmap(false);
            }

            #region Координаты картинки внутри полного изображения
            //Помним о масштабе
            var scale = (double)bmp.Width / RealScreenSize.Width;

            //Высчитваем скаленные координаты элемента
            var x = (int)(item.X * scale);
            // Scale is the frame width over the real screen width, and results are truncated. For
            // example, a 540-pixel frame of a 1080-wide screen gives 0.5, so an element at X 201
            // maps to 100.
            var y = (int)(item.Y * scale);

            //Вычисляем высоту и ширину
            var w = (int)(item.Width * scale);
            var h = (int)(item.Height * scale);
            #endregion

            #region Изображение элемента
            //Создаем саму картинку
            var img = new Bitmap(w, h);
            //Создаем графическую плоскость для рисования
            using (var g = Graphics.FromImage(img))
            {
                // The source rectangle copies only the element region, unscaled, to the top-left
                // of the new bitmap.
                g.DrawImage(
                    bmp,
                    0,
                    0,
                    new Rectangle(x, y, w, h),
                    GraphicsUnit.Pixel);
            }
            // The full frame is no longer needed once the crop is drawn.
            bmp.Dispose();
            #endregion

            #region Наполняем картинку
            var brush = new SolidBrush(System.Drawing.Color.White);
            var img2 = new Bitmap(width, height);
            // The smaller ratio makes the whole element fit. A 200x100 crop in a 100x100 canvas
            // gets s 0.5 and is drawn at 100x50, offset (0,25).
            var s = Math.Min((float)width / img.Width, (float)height / img.Height);
            var w2 = (int)(img.Width * s);
            var h2 = (int)(img.Height * s);
            using (var g = Graphics.FromImage(img2))
            {
                // The white fill shows as bars wherever the scaled crop leaves the canvas
                // uncovered.
                g.FillRectangle(brush, 0, 0, img2.Width, img2.Height);
                g.DrawImage(img, new Rectangle((width - w2) / 2, (height - h2) / 2, w2, h2));
            }
            return img2;
            #endregion
        }

        public override Image MakeScreenShot()
        {
            Bitmap bmpu = null;

            if ((GlobalParameters.Instance.VirtualMachineType == default(VirtualMachineType) || GlobalParameters.Instance.VirtualMachineType == VirtualMachineType.Bs) && (_Droid.Device as DeviceOther).IsFast)
            {
                lock (impossible)
                {
                    bmpu = RawImage.GetImageAsBitmap(false);
                }
            }
            else
            {
                bmpu = (Bitmap)(_Droid.Device as DeviceOther).ScreenDump();
            }

            return bmpu;
        }

        public override void SetWindowPosition(int x = -30000, int y = 10)
        {
            if (_Droid.Device == null)
            {
                pos = new Point(x, y);
            }
            else
            {
                try
                {
                    // A stored position overrides the arguments. Because Point.Empty means nothing
                    // is stored, a stored (0,0) is treated as none.
                    if (pos.IsEmpty)
                    {
                        (_Droid.Device as DeviceOther).SetWindowsPosition(x, y);
                    }
                    else
                    {
                        (_Droid.Device as DeviceOther).SetWindowsPosition(pos.X, pos.Y);
                    }
                }
                finally
                {
                    // Clearing in finally applies a stored position once, even if the call throws.
                    pos = Point.Empty;
                }
            }
        }
    }
}
