/*
 * Calls to the code-runner service go over a named-pipe WCF channel whose size limits come from a
 * setting. Every call first passes through UsableService, which swaps in a new channel if the
 * current one has faulted. A typed service fault is rethrown as CodeRunnerCallException. Pick
 * raises the same exception when a snapshot carries an error for a field.
 */
using System;
using System.ServiceModel;
using System.ServiceModel.Channels;
using CyneRex.InterfacesLibrary.CodeCreator;

namespace CyneRex.CodeRunner.ProjectProxy
{
    /// The generated side's WCF client: it owns the proxy's channel and turns a
    /// fault coming back from the service into a typed exception.
    internal sealed class CodeRunnerClient : IDisposable
    {
        public const string DefaultAddress = "net.pipe://localhost/CodeRunnerService/CodeRunner";

        private readonly NetNamedPipeBinding _binding = new NetNamedPipeBinding
        {
            MaxConnections = 200,
            MaxBufferSize = 10 * 1024 * 1024,
            MaxBufferPoolSize = 10 * 1024 * 1024,
            MaxReceivedMessageSize = 10 * 1024 * 1024,
            ReaderQuotas =
            {
                MaxArrayLength = 10 * 1024 * 1024,
                MaxBytesPerRead = 10 * 1024 * 1024,
                MaxStringContentLength = 10 * 1024 * 1024,
                MaxNameTableCharCount = 10 * 1024 * 1024
            },
            CloseTimeout = TimeSpan.FromMinutes(20),
            ReceiveTimeout = TimeSpan.FromMinutes(20),
            SendTimeout = TimeSpan.FromMinutes(20)
        };
        private readonly EndpointAddress _address;
        private ChannelFactory<ICodeRunnerService> _factory;
        private ICodeRunnerService _service;
        private readonly object _channelLock = new object();

        public CodeRunnerClient(string address)
        {
            // The setting defaults to 10 MB, and its value replaces all seven size limits set in
            // the initializer. So the initializer's size values only apply until this constructor
            // runs.
            int maxBufferSize = Global.GlobalSettings.Settings.ReadSetting<int>(
                "ZennoPoster", "Threads", "MaxBufferSize", 10 * 1024 * 1024, false);
            _binding.MaxBufferSize = maxBufferSize;
            _binding.MaxBufferPoolSize = maxBufferSize;
            _binding.MaxReceivedMessageSize = maxBufferSize;
            _binding.ReaderQuotas.MaxArrayLength = maxBufferSize;
            _binding.ReaderQuotas.MaxBytesPerRead = maxBufferSize;
            _binding.ReaderQuotas.MaxStringContentLength = maxBufferSize;
            _binding.ReaderQuotas.MaxNameTableCharCount = maxBufferSize;
            _address = new EndpointAddress(address);
            // The channel is built eagerly so that _factory and _service are never null when
            // UsableService or Dispose uses them.
            CreateChannel();
        }

        private void CreateChannel()
        {
            _factory = new ChannelFactory<ICodeRunnerService>(_binding, _address);
            _service = _factory.CreateChannel();
        }

        private ICodeRunnerService UsableService()
        {
            lock (_channelLock)
            {
                // A faulted channel cannot be reused, so both the channel and its factory are
                // aborted and rebuilt. Errors from the aborts are ignored. The lock keeps
                // concurrent callers from rebuilding at the same time or reading a half-replaced
                // pair.
                if (((ICommunicationObject)_service).State == CommunicationState.Faulted)
                {
                    try { ((ICommunicationObject)_service).Abort(); } catch { }
                    try { _factory.Abort(); } catch { }
                    CreateChannel();
                }
                return _service;
            }
        }

        public T Call<T>(Func<ICodeRunnerService, T> operation)
        {
            // Only FaultException<CodeRunnerFault> is translated, with the fault as the inner
            // exception. Any other exception propagates unchanged.
            try { return operation(UsableService()); }
            catch (FaultException<CodeRunnerFault> fault) { throw new CodeRunnerCallException(fault.Detail, fault); }
        }

        /// <summary>
        /// The void overload wraps the action in a function returning a dummy true, so it gets the
        /// same fault handling.
        /// </summary>
        public void Call(Action<ICodeRunnerService> operation) => Call(service => { operation(service); return true; });

        public static T Pick<TSnapshot, T>(TSnapshot snapshot, Func<TSnapshot, T> pick, string field)
            where TSnapshot : ModelSnapshot
        {
            var fault = snapshot.ErrorOf(field);
            // The error recorded for the field is thrown in place of the value, with no inner
            // exception.
            if (fault != null) throw new CodeRunnerCallException(fault, null);
            return pick(snapshot);
        }

        public void Dispose()
        {
            // Close can throw, for example on a faulted factory, so Abort is the fallback that
            // still releases the channel.
            try { _factory.Close(); }
            catch { _factory.Abort(); }
        }
    }

    /// An exception thrown by the service, rethrown on the proxy's side.
    public class CodeRunnerCallException : Exception
    {
        public CodeRunnerCallException(CodeRunnerFault fault, Exception inner)
            : base(fault?.Message ?? inner.Message, inner)
        {
            // With no fault, ExceptionType and Details stay null and only the inner exception's
            // message is kept.
            ExceptionType = fault?.ExceptionType;
            Details = fault?.Details;
        }

        public string ExceptionType { get; }
        public string Details { get; }
    }
}
