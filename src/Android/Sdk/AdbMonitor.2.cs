/*
 * Keeps a live map from device serial to DeviceState by holding a connection to an adb server at
 * the given host and port, and rebuilds that map from each message the connection delivers. The
 * first call to GetList or GetState blocks until Adb.Instance reports running. It then starts the
 * tracking loop and waits for the first message, with each wait bounded by
 * Adb.Instance.WaitInitTime. Stop sets a flag and closes the current connection so the loop can
 * end.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using NLog;

namespace Android.Sdk;

internal class AdbMonitor
{
    private static readonly Logger Log = LogManager.GetCurrentClassLogger();
    /// <summary>
    /// Locked on itself; cleared and refilled in one locked step per message, so readers see either
    /// the old or the new full list.
    /// </summary>
    private readonly Dictionary<string, DeviceState> _cache;
    /// <summary>
    /// Serializes startup so concurrent first callers wait on one startup sequence.
    /// </summary>
    private readonly object _dataLocker;
    private readonly string _hostname;
    private readonly int _port;
    /// <summary>
    /// Becomes true only after a message has been handled; it is read without a lock.
    /// </summary>
    private bool _isRunning;
    private bool _stop;
    private TcpClient? _tcpClient;

    internal AdbMonitor(string hostname, int port)
    {
        _hostname = hostname;
        _port = port;
        _cache = new Dictionary<string, DeviceState>();
        _dataLocker = new object();
    }

    public List<string> GetList()
    {
        WaitInit();
        lock (_cache)
        {
            return _cache.Keys.ToList();
        }
    }

    public DeviceState GetState(string device)
    {
        WaitInit();
        lock (_cache)
        {
            if (_cache.ContainsKey(device)) return _cache[device];
            return DeviceState.Unknown;
        }
    }

    public void Stop()
    {
        _stop = true;
        try
        {
            _tcpClient?.Close();
        }
        catch (Exception ex)
        {
            Log.Error(ex);
        }
    }

    private async Task StartAsync()
    {
        if (_stop || _isRunning) return;
        try
        {
            // Each pass opens a new connection and registers the handler, so a fresh connection
            // starts whenever the awaited command finishes, until Stop is called; any exception
            // ends the loop.
            while (!_stop)
            {
                _tcpClient = new TcpClient(_hostname, _port);
                var reader = new AdbReader(_tcpClient);
                reader.MessageReceived += MessageReceived;
                await reader.SendCommandAsync("host:track-devices", false).ConfigureAwait(false);
            }
        }
        catch (Exception ex)
        {
            Log.Error(ex, "Running error");
        }

        _isRunning = false;
    }

    private void MessageReceived(object? sender, string args)
    {
        lock (_cache)
        {
            _cache.Clear();
            // For "abc\tX\n\nxyz" the blank line is dropped, "xyz" is skipped for having no tab,
            // and "abc" is stored only if X parses case-insensitively as a DeviceState name.
            var lines = args.Trim().Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries);
            for (var i = 0; i < lines.Length; i++)
            {
                var words = lines[i].Split('\t');
                if (words.Length <= 1) continue;
                var serial = words[0];
                var stateText = words[1];
                if (string.IsNullOrWhiteSpace(serial)) continue;
                if (string.IsNullOrWhiteSpace(stateText)) continue;
                if (!Enum.TryParse(stateText.Trim(), true, out DeviceState state)) continue;
                _cache[serial.Trim()] = state;
            }

            Log.Trace("Current devices: " + _cache.Count);
        }

        // Releases InternalWaitInit and lets later WaitInit calls return without taking the lock.
        _isRunning = true;
    }

    private void WaitInit()
    {
        if (_isRunning) return;
        lock (_dataLocker)
        {
            WaitAdbInit();
            InternalWaitInit();
        }
    }

    private void WaitAdbInit()
    {
        if (_stop) return;
        if (Adb.Instance.IsRunning) return;
        Adb.Instance.Init();
        var start = DateTime.Now;
        while (!Adb.Instance.IsRunning)
        {
            if (DateTime.Now.Subtract(start).TotalMilliseconds > Adb.Instance.WaitInitTime)
                throw new Exception("Adb is not initialized - wait timeout");

            if (_stop) return;

            Thread.Sleep(100);
        }
    }

    private void InternalWaitInit()
    {
        // Not awaited; the loop below polls _isRunning every 100 ms, throws after the timeout, and
        // returns without error once Stop is called.
        _ = StartAsync();
        var start = DateTime.Now;
        while (!_isRunning)
        {
            var diff = DateTime.Now.Subtract(start);
            if (diff.TotalMilliseconds > Adb.Instance.WaitInitTime)
                throw new Exception("End wait timeout");

            if (_stop) return;

            Thread.Sleep(100);
        }
    }
}
