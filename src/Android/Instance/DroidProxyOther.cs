/*
 * Proxy control for the "Other" instance, where the proxy is applied through the shared Proxifier
 * helper. Clearing the proxy reconnects the running emulator process to Proxifier according to the
 * configured VM type, closes connections for the current proxy string, then resets it and raises
 * the change event. Both SetProxy overloads have empty bodies.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using Android.Contracts;
using Android.DroidException;
using Android.EventArgs;
using Android.Helpers;
using NortaRia.Api.DroidApi;
using NortaRia.Interface;

namespace Android.Instance
{
    internal class DroidProxyOther : DroidProxyBase
    {
        #region Field

        /// <summary>
        /// Owning instance; its device supplies the emulator PID in the Default case.
        /// </summary>
        private readonly DroidInstanceOther _droidInstance;

        #endregion

        #region Method

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void ClearProxy()
        {
            // Any failure, such as a missing process, is logged at debug level and swallowed. In
            // that case ProxyStr keeps its old value and no event fires.
            try
            {
                // The lock is shared with other Proxifier callers, so profile updates, reconnects
                // and closes do not interleave with theirs.
                lock (ProxifierHelper.Instance.ProxifierSync)
                {
                    Android.Enum.VirtualMachineType virtType = GlobalParameters.Instance.VirtualMachineType;
                    // Reconnecting and closing happen only when the profile update returns true;
                    // ProxyStr is cleared either way.
                    if (ProxifierHelper.Instance.UpdateProxifierProfileData())
                    {
                        Process[] pr;
                        switch (virtType)
                        {
                            case Android.Enum.VirtualMachineType.Bs:
                                // GetProcessesByName takes the name without its extension, so the
                                // last ".exe".Length characters are cut off; only the first match
                                // is used.
                                pr = Process.GetProcessesByName(Strings.DroidProcessByName.Substring(
                                    0, Strings.DroidProcessByName.Length - ".exe".Length));
                                var fp = pr.FirstOrDefault();
                                // With no emulator running there is no process to reconnect.
                                if (fp != null)
                                    Android.Helpers.ProxifierHelper.Instance.ConnectProxyfier(fp.Id, Path.Combine(GlobalParameters.Instance.BlueStacksSettings.BlueStacksPath, Strings.DroidProcessByName), true);
                                break;

                            case Android.Enum.VirtualMachineType.Default:
                                // GetProcessById throws when no process has that PID, and the
                                // outer catch absorbs it.
                                var p = Process.GetProcessById(((int)(this._droidInstance.Device as DeviceOther).EmulatorProcessPid));
                                ProxifierHelper.Instance.ConnectProxyfier(p.Id, p.MainModule.FileName, true);
                                break;
                        }
                        // This runs for every VM type, including ones with no case above, and uses
                        // ProxyStr before it is reset below.
                        ProxifierHelper.Instance.CloseConnections(ProxyStr);
                    }
                }
                ProxyStr = String.Empty;
                // Listeners get an empty string, which matches the cleared ProxyStr.
                OnProxyChanged(new ProxyChangedEventArgs(""));
            }
            catch (Exception ex)
            {
                _log.Debug(ex);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void SetProxy(string ip, int port, string type, string login, string password)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void SetProxy(string proxy)
        {
        }

        #endregion
    }
}
