/*
 * Starts and stops an emulator-backed virtual device for a DroidInstanceOther and polls its screen
 * into the instance's raw image. StartVd looks up the emulator mapped to the instance in
 * EmulatorManager, starts it and binds the resulting device to the instance. StopVd kills that
 * emulator and clears the device. ScreenUpdate loops, copying screen dumps under a lock and
 * raising the screen-changed event.
 */
namespace Android.Instance
{
    using System;
    using System.Threading;
    using Android.Sdk;
    using global::Global;
    using NortaRia.Interface;

    /// <inheritdoc />
    internal class DroidAvdActionOther : DroidAvdActionBase
    {
        private readonly DroidInstanceOther _droidInstanceOther;
        private Timer _timer;
        private DateTime _lastUpdate;
        private bool _disposed;
        private readonly object _msc = new object();

        /// <inheritdoc />
        public override void StartVd(bool applyProfile, string captureScreenMethod)
        {
            OnAvdStarted();
            EmulatorStartParameters parameters = new EmulatorStartParameters
            {
                VdName = _droidInstanceOther.DroidInfo.AvdName,
                VdWorkingDir = _droidInstanceOther.DroidInfo.AvdDirPath,
                FastMode = GlobalParameters.Instance.IsFastMode
            };
            // Captured before the action is built, so the action knows whether StartVd was called
            // from the UI thread; this decides both where the start runs and how a failure
            // surfaces.
            bool uiThread = Thread.CurrentThread.ManagedThreadId == UIVariables.UiThreadId;

            Action action = new Action(() =>
            {
                try
                {
                    // The callback may bind a device before Start returns, so the check below
                    // rebinds only when the returned device differs from the one already set.
                    IDevice dev = EmulatorManager.Instance.DroidInstanceToEmulator[_droidInstanceOther].Start(
                        parameters, (a) =>
                        {
                            // Обромление для возможности иницилизации устройства из ручного режима
                            _log.Trace($"DroidAvdActionOther StartVd CALLBACK: {a.Id}");
                            _droidInstanceOther.SetDevice(a);
                        });
                    if (dev != _droidInstanceOther.Device)
                    {
                        _droidInstanceOther.SetDevice(dev);
                    }
                    _log.Trace($"DroidAvdActionOther StartVd: {dev.Id}");
                    _droidInstanceOther.DroidProxy.SetBufferedProxy();
                }
                catch (Exception e)
                {
                    // On failure the emulator is killed and the closed event raised. When called
                    // from the UI thread the action runs on its own thread with no caller to
                    // catch, so the exception is only logged; otherwise it is rethrown to the
                    // caller.
                    EmulatorManager.Instance.DroidInstanceToEmulator[_droidInstanceOther].Kill();
                    OnAvdClosed(this, EventArgs.Empty);
                    if (uiThread)
                    {
                        _log.Debug(e);
                    }
                    else
                    {
                        throw;
                    }
                }
            });

            // From the UI thread the start runs on a new thread so the UI is not blocked;
            // otherwise it runs synchronously.
            if (uiThread)
            {
                Thread thr = new Thread(() => action());
                thr.Start();
            }
            else
            {
                action();
            }
        }

        /// <inheritdoc />
        public override void StopVd(bool clearData)
        {
            EmulatorManager.Instance.DroidInstanceToEmulator[_droidInstanceOther].Kill();
            // With no device set, ScreenUpdate skips polling until a device is set again.
            this._droidInstanceOther.SetDevice(null);
        }

        private void ScreenUpdate(object obj)
        {
            while (true)
            {
                // The sleep comes before the check, so the loop ends up to one interval after
                // _disposed becomes true.
                Thread.Sleep(GlobalParameters.Instance.UpdateTimeNoFastMode);

                if(_disposed)
                {
                    break;
                }

                try
                {
                    if (_droidInstanceOther.Device == null)
                    {
                        continue;
                    }

                    // Fast devices are skipped; this loop only refreshes devices that are not
                    // fast.
                    if ((_droidInstanceOther.Device as DeviceOther).IsFast)
                    {
                        continue;
                    }

                    // Writes to RawImage go through _msc so they are serialized.
                    lock (_msc)
                    {
                        _droidInstanceOther.DroidScreen.RawImage.SetImage((_droidInstanceOther.Device as DeviceOther).ScreenDump());
                    }
                    _lastUpdate = DateTime.Now;
                    OnScreenChanged();
                }
                catch(Exception e)
                {
                    // Errors are logged and polling continues.
                    _log.Debug(e);
                }
            }
        }

        /// <inheritdoc />
        public override void Dispose()
        {
        }
    }
}
