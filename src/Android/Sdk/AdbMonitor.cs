/*
 * Keeps a live map of device serial numbers to states by reading adb's device-tracking stream over
 * TCP. Public queries first call CheckExistDisconnected, which, until a device list has been
 * parsed, makes sure the adb server is running, starts PerformMonitoring and blocks until the
 * first message arrives. Each message from AdbReader reaches RefreshDevices, which rebuilds the
 * whole map under a lock and sets _isRefreshed. When the monitoring loop exits, the flag is
 * cleared so the next query starts monitoring again. Stop sets a flag that the wait and reconnect
 * loops check, then closes the client.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using NLog;

namespace Android.Sdk
{
    class AdbMonitor
    {
        private static readonly Logger Log;
        /// <summary>
        /// Maps each serial to its last reported state; the map is replaced wholesale on each
        /// message and locked on itself for both reads and writes.
        /// </summary>
        private readonly Dictionary<string, DeviceState> _devices;
        /// <summary>
        /// Serializes CheckExistDisconnected so only one caller at a time waits for adb and starts
        /// monitoring.
        /// </summary>
        private readonly object _lockObj;
        private readonly string _hostname;
        private readonly int _port;
        /// <summary>
        /// Set once a device list has been parsed and cleared when the monitoring loop exits; while
        /// false, every query tries to start monitoring.
        /// </summary>
        private bool _isRefreshed;
        private bool _isStopping;
        private TcpClient _client;

        static AdbMonitor()
        {
            Log = LogManager.GetCurrentClassLogger();
        }

        internal AdbMonitor(string hostname, int port)
        {
            _hostname = hostname;
            _lockObj = new object();
            _devices = new Dictionary<string, DeviceState>();
            _port = port;
        }

        public List<string> GetList()
        {
            CheckExistDisconnected();
            lock (_devices)
            {
                return _devices.Keys.ToList();
            }
        }

        /// <summary>
        /// A serial missing from the latest list yields DeviceState.Unknown.
        /// </summary>
        public DeviceState GetState(string device)
        {
            DeviceState deviceState;
            CheckExistDisconnected();

            lock (_devices)
            {
                if (_devices.ContainsKey(device))
                {
                    deviceState = _devices[device];
                }
                else
                {
                    return DeviceState.Unknown;
                }
            }
            return deviceState;
        }

        public void Stop()
        {
            // The flag is set before the client is closed so the waiting and reconnecting loops
            // see it; errors while closing are only logged.
            _isStopping = true;
            try
            {
                _client?.Close();
            }
            catch (Exception exception)
            {
                Log.Error(exception);
            }
        }

        private async Task PerformMonitoring()
        {
            if (_isStopping || _isRefreshed)
            {
                return;
            }

            try
            {
                // Each pass opens a new connection and sends host:track-devices; if the send
                // returns, it reconnects unless stopping, and any exception ends monitoring.
                while (!_isStopping)
                {
                    _client = new TcpClient(_hostname, _port);
                    AdbReader reader = new AdbReader(_client);
                    reader.MessageReceived += OnMessageReceived;

                    await reader.SendCommandAsync("host:track-devices").ConfigureAwait(false);
                }
            }
            catch (Exception exception)
            {
                Log.Error(exception, "Exception in the PerformMonitoring");
            }

            // Clearing the flag makes the next GetList or GetState restart monitoring.
            _isRefreshed = false;
        }

        private void OnMessageReceived(object sender, string s)
        {
            RefreshDevices(s);
        }

        private void RefreshDevices(string s)
        {
            lock (_devices)
            {
                _devices.Clear();
                // Example: "abc\tdevice\n\n" trims to one line, which splits on the tab into "abc"
                // and "device".
                string[] devices = s.Trim().Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries);

                for (int i = 0; i < devices.Length; ++i)
                {
                    string[] d = devices[i].Split('\t');

                    // Lines without a tab, with a blank serial or state, or whose state names no
                    // DeviceState member (matched case-insensitively) are skipped.
                    if (d.Length <= 1)
                    {
                        continue;
                    }

                    string serialNo = d[0];
                    if (string.IsNullOrWhiteSpace(serialNo))
                    {
                        continue;
                    }

                    string connectionType = d[1];
                    if (string.IsNullOrWhiteSpace(connectionType))
                    {
                        continue;
                    }

                    if (!Enum.TryParse(connectionType.Trim(), true, out DeviceState type))
                    {
                        continue;
                    }

                    // If a serial appears twice, the later line wins.
                    _devices[serialNo.Trim()] = type;
                }
                Log.Trace("Count devices is " + _devices.Count);
            }

            _isRefreshed = true;
        }

        private void CheckExistDisconnected()
        {
            // Fast path: once refreshed, no lock is taken.
            if (_isRefreshed)
            {
                return;
            }

            lock (_lockObj)
            {
                WaitForAdb();
                StartMonitoring();
            }
        }

        private void WaitForAdb()
        {
            if (_isStopping)
            {
                return;
            }

            if (Adb.Instance.IsRunning)
            {
                return;
            }

            Adb.Instance.Init();
            // Polls every 100 ms until adb runs, throws after WaitInitTime ms, and returns quietly
            // if stopping.
            DateTime stopForAdbTimer = DateTime.Now;
            while (!Adb.Instance.IsRunning)
            {
                TimeSpan ts = DateTime.Now.Subtract(stopForAdbTimer);

                if (ts.TotalMilliseconds > Adb.Instance.WaitInitTime)
                {
                    throw new Exception($@"Adb restart is too long: {Adb.Instance.WaitInitTime} ms");
                }

                if (_isStopping)
                {
                    return;
                }

                Thread.Sleep(100);
            }
        }

        private void StartMonitoring()
        {
            // Started without awaiting, so the loop below polls _isRefreshed under the same
            // timeout and stop rules as WaitForAdb.
            PerformMonitoring();
            DateTime startTimer = DateTime.Now;
            while (!_isRefreshed)
            {
                TimeSpan ts = DateTime.Now.Subtract(startTimer);

                if (ts.TotalMilliseconds > Adb.Instance.WaitInitTime)
                {
                    throw new Exception($@"More than monitoring thread timeout: {Adb.Instance.WaitInitTime} ms");
                }

                if (_isStopping)
                {
                    return;
                }

                Thread.Sleep(100);
            }
        }
    }
}
