/*
 * Wraps a Zyan client proxy so callers get a service object that is rebuilt on demand. The
 * constructor builds the first connection and proxy through the supplied factories and rethrows
 * any failure after logging it. Each read of Service, under a lock on the instance, checks the
 * session and, if it is missing or invalid, disposes the old connection and creates a new
 * connection and proxy. Disposing releases only the current connection.
 */
using System;
using System.Net.Sockets;
using Zyan.Communication;
using Zyan.Communication.Protocols;

namespace CyneRex.Platform.RPC.Zyan.ZyanHelpers;

public class BaseKeeper<T> where T : class
{
    public BaseKeeper(T service)
    {
        Service = service;
    }

    public virtual T Service { get; }
}

public class ZyanKeeper<T> : BaseKeeper<T>, IDisposable where T : class
{
    private static readonly NLog.Logger _log = NLog.LogManager.GetCurrentClassLogger();
    private T _service;
    private ZyanConnection _connection;

    // External
    private Func<string, IClientProtocolSetup, ZyanConnection> _createConnection;
    private Func<ZyanConnection, T> _createProxy;
    private string _url;
    private IClientProtocolSetup _setup;


    public ZyanKeeper(string url, IClientProtocolSetup setup,
        Func<string, IClientProtocolSetup, ZyanConnection> createConnection, Func<ZyanConnection, T> createProxy) : base(default(T))
    {
        try
        {
            _url = url;
            _setup = setup;
            _createConnection = createConnection;
            _createProxy = createProxy;
            _connection = _createConnection(_url, _setup);
            _service = _createProxy(_connection);
        }
        catch (Exception e)
        {
            _log.Trace(e, $"Error in ZyanKeeper.ctor of {typeof(T)}");
            throw;
        }
    }

    public override T Service
    {
        get
        {
            lock (this)
            {
                try
                {
                    // Reconnection happens only here, on access; a valid session returns the
                    // cached proxy without calling the factories.
                    if (_connection == null || !_connection.IsSessionValid)
                    {
                        _log.Trace($"Reconnect {typeof(T)} service in");
                        _connection?.Dispose();

                        _connection = _createConnection(_url, _setup);
                        // A factory that returns null gives the caller a null service, and the
                        // next access tries again because the connection is still null.
                        if (_connection == null)
                        {
                            _log.Trace($"Reconnect {typeof(T)} connection is null");
                            _service = default;
                        }
                        else
                            _service = _createProxy(_connection);

                        _log.Trace($"Reconnect {typeof(T)} service out");
                    }
                }
                catch (Exception e)
                {
                    // Errors here are only logged. A half-built connection is dropped, so the caller
                    // gets null and the next access tries again.
                    _log.Debug(e, "Error in ZyanKeeper.Service");
                    _connection?.Dispose();
                    _connection = null;
                    _service = default;
                }

                return _service;
            }
        }
    }

    /// <summary>
    /// Reads the field without the lock or a session check, so it may be null or hold an invalid
    /// session.
    /// </summary>
    public ZyanConnection Connection => _connection;

    private bool _disposedValue;

    protected virtual void Dispose(bool disposing)
    {
        // The flag makes every Dispose call after the first do nothing.
        if (!_disposedValue)
        {
            if (disposing)
            {
                _connection?.Dispose();
            }

            _disposedValue = true;
        }
    }

    public void Dispose()
    {
        Dispose(true);
    }

    public delegate void ActionAfterConnect(ZyanKeeper<T> service);

    public delegate void ActionBeforeConnect(ZyanKeeper<T> service);
}
