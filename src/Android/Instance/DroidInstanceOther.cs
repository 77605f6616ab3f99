/*
 * Implements the device instance for the "Other" emulator variant. Most components (info, APK,
 * settings, input, hierarchy, screen, proxy, check-wait, AVD action) are built lazily around this
 * instance and cached in base-class fields. EmulatorCore, DroidApp, DroidAvdOperation, DroidFile,
 * LSPosed and SwitchEmulator throw NotImplementedException. SetDevice is the one place where the
 * device, its exit event and the AVD action are wired together.
 */
using System;
using System.Runtime.CompilerServices;
using System.Threading;
using Android.EventArgs;
using Android.Helpers;
using Android.Sdk;
using Android.Sync;
using NortaRia.Action;
using NortaRia.Api.DroidApi;
using NortaRia.Interface;

namespace Android.Instance
{
    internal class DroidInstanceOther : DroidInstance
    {
        #region Field

        private readonly object _taskSequenceLocker = new object();
        private static readonly object _other = new object();
        private Timer _queueController;

        #endregion

        #region Property

        public override IEmulatorCore EmulatorCore
        {
            get => throw new NotImplementedException();
        }
        public override IDevice Device
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => _device;
        }
        /// <summary>
        /// Moves the Exited subscription from the old device to the new one before replacing
        /// _device, so OnAvdClosed stops listening to a device this instance no longer holds. Both
        /// the device and DroidAvdAction must be the Other variants: an `as` cast that yields null
        /// makes the member access throw. Passing null only detaches the old device, then still
        /// notifies the AVD action.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void SetDevice(IDevice device)
        {
            if (_device != null)
            {
                (Device as DeviceOther).Exited -= (DroidAvdAction as DroidAvdActionOther).OnAvdClosed;
            }

            _device = device;

            if (_device != null)
            {
                (Device as DeviceOther).SetDroidInstance(this);
                (Device as DeviceOther).Exited += (DroidAvdAction as DroidAvdActionOther).OnAvdClosed;
            }

            // When the timer exists, it is rescheduled to fire immediately and then every 10000
            // ms.
            if (_queueController != null)
                _queueController.Change(0, 10000);

            (DroidAvdAction as DroidAvdActionBase).OnDeviceChanged();
        }

        /// <summary>
        /// Each component getter below builds its Other implementation on first read, passing this
        /// instance, and caches it in the base field, so later reads return the same object.
        /// </summary>
        public override IDroidInfo DroidInfo
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => _droidInfo ?? (_droidInfo = new DroidInfoOther(this));
        }
        public override IDroidApk DroidApk
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => _droidApk ?? (_droidApk = new DroidApkOther(this));
        }
        public override IDroidApp DroidApp
        {
            get => throw new NotImplementedException();
        }

        public override IDroidAvdOperation DroidAvdOperation
        {
            get => throw new NotImplementedException();
        }

        public override IDroidAvdSettings DroidAvdSettings
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => _droidAvdSettings ?? (_droidAvdSettings = new DroidAvdSettingsOther(this));
        }

        public override IDroidInput DroidInput
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => _droidInput ?? (_droidInput = new DroidInputOther(this));
        }

        public override IDroidHierarchy DroidHierarchy
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => _droidHierarchy ?? (_droidHierarchy = new DroidHierarchyOther(this));
        }

        public override IDroidScreen DroidScreen
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => _droidScreen ?? (_droidScreen = new DroidScreenOther(this));
        }

        public override IDroidProxy DroidProxy
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => _droidProxy ?? (_droidProxy = new DroidProxyOther(this));
        }
        public override IDroidCheckWait DroidCheckWait
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => _droidWait ?? (_droidWait = new DroidCheckWait(this));
        }
        public override IDroidAvdAction DroidAvdAction
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => _droidAvdAction ?? (_droidAvdAction = new DroidAvdActionOther(this));
        }

        public override IDroidFile DroidFile => throw new NotImplementedException();
        public override ILSPosed LSPosed => throw new NotImplementedException();

        #endregion

        #region Method

        public void Close()
        {
        }
        /// <summary>
        /// Disposes the AVD action first, then calls Close, which does nothing, and finally
        /// releases the screen's raw image. Reading DroidScreen here creates a screen object if
        /// none existed yet.
        /// </summary>
        public override void Dispose()
        {
            DroidAvdAction.Dispose();
            Close();
            DroidScreen.RawImage.Dispose();
        }

        public override void SwitchEmulator(string name)
        {
            throw new NotImplementedException();
        }

        #endregion
    }
}
