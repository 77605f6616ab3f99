/*
 * Counts repeated remote-call errors per member and thread, and reports when a count passes a
 * limit, unless the watched parent process has exited. A background loop started in the
 * constructor lowers every counter by one every three seconds and removes counters at one or
 * below, so only errors arriving faster than that decay build up. CheckError and the loop share
 * the concurrent dictionary.
 */
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Zyan.Communication;

namespace CyneRex.Platform.RPC.Zyan.ZyanHelpers;

public class ZyanErrorHandler
{
    protected static readonly NLog.Logger _log = NLog.LogManager.GetCurrentClassLogger();
    private readonly ConcurrentDictionary<string, int> _errors = new();
    private readonly Process _parentProcess;
    private readonly int _maxErrorCount;

    public ZyanErrorHandler(int parentPid, int maxErrorCount)
    {
        _maxErrorCount = maxErrorCount;
        try
        {
            _parentProcess = Process.GetProcessById(parentPid);
        }
        catch
        {
            _parentProcess = null;
        }


        Task.Run(async () =>
        {
            while (true)
            {
                try
                {
                    var keys = _errors.Keys.ToList();
                    foreach (var key in keys)
                    {
                        if(_errors.TryGetValue(key, out var current))
                        {
                            if(current <= 1)
                            {
                                _errors.TryRemove(key, out _);
                            }
                            else
                            {
                                // TryUpdate succeeds only if the value is still the one read, so
                                // an increment made meanwhile by CheckError is kept and that key
                                // just skips one decay.
                                _errors.TryUpdate(key, current-1, current);
                            }
                        }
                    }
                }
                catch (Exception e)
                {
                    _log.Trace(e, "Error in ZyanErrorHandler");
                }
                await Task.Delay(3000);
            }
        });
    }

    public bool IgnoreError()
    {
        // Any exception from the refresh or exit check is swallowed, and the method then returns
        // false so the error is counted.
        try
        {
            _parentProcess.Refresh();
            if (_parentProcess != null && _parentProcess.HasExited) return true;
        }
        catch { }
        return false;
    }

    public bool CheckError(ZyanErrorEventArgs e)
    {
        if (IgnoreError()) return false;
        var threadId = Thread.CurrentThread.ManagedThreadId;
        var key = $"{e.RemoteMemberName}_{threadId}";
        // Example: with a limit of 3, the fourth error from the same member on the same thread
        // inside the decay window returns true.
        return _errors.AddOrUpdate(key, 1, (s, i) => ++i) > _maxErrorCount;
    }
}
