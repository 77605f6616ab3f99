using System;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;

namespace Android.Sdk
{
    /// <summary>
    /// Wraps an already connected TcpClient that the caller owns, since nothing here closes or
    /// disposes it.
    /// </summary>
    internal class AdbReader
    {
        private readonly TcpClient _tcpClient;
        /// <summary>
        /// Invoked inline from SendCommandAsync once per received message, in arrival order, with
        /// the payload decoded as UTF-8.
        /// </summary>
        public event EventHandler<string> MessageReceived;
        public AdbReader(TcpClient tcpClient)
        {
            _tcpClient = tcpClient;
        }
        /// <summary>
        /// Sends the command framed with its UTF-8 byte length, checks the first reply bytes
        /// against an expected prefix, then keeps reading length-prefixed messages until the peer
        /// closes the stream, so the task completes only at end of stream.
        /// </summary>
        public async Task SendCommandAsync(string command)
        {
            int reply = -1;
            var sw = Encoding.UTF8.GetBytes(
                                string.Format(
                                        btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(241756),
                                        Encoding.UTF8.GetBytes(command).Length.ToString(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(1077346)),
                                        command
                                        )
                                );

            var stream = _tcpClient.GetStream();
            await stream.WriteAsync(sw, 0, sw.Length).ConfigureAwait(false);

            var res = new byte[4];
            var read = await stream.ReadAsync(res, 0, res.Length).ConfigureAwait(false);

            var responseCheck = Encoding.UTF8.GetString(res, 0, read);

            // A reply without the expected prefix aborts with the command text as the exception
            // message, and no messages are read.
            if (!responseCheck.StartsWith(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(1077354)))
                throw new Exception(command);

            int headerRead, more;
            while ((headerRead = await stream.ReadAsync(res, 0, res.Length).ConfigureAwait(false)) != 0)
            {
                // The length header may arrive in pieces too, so it is read whole first.
                while (headerRead < res.Length && (more = await stream.ReadAsync(res, headerRead, res.Length - headerRead).ConfigureAwait(false)) > 0)
                    headerRead += more;
                // The four-byte header is hex text, so "000C" gives a 12-byte payload.
                reply = int.Parse(Encoding.UTF8.GetString(res, 0, res.Length), System.Globalization.NumberStyles.HexNumber);

                if (reply > 0)
                {
                    byte[] dataOut = new byte[reply];
                    var received = 0;
                    while (received < reply)
                    {
                        var count = await stream.ReadAsync(dataOut, received, reply - received).ConfigureAwait(false);
                        // If the stream ends early, the partial payload is still decoded and
                        // raised, and the outer loop's next read returns zero and ends.
                        if (count == 0)
                            break;
                        received += count;
                    }
                    var returnedData = Encoding.UTF8.GetString(dataOut, 0, received);

                    MessageReceived?.Invoke(this, returnedData);
                }
                else
                {
                    // A zero-length header still raises the event, with an empty string.
                    MessageReceived?.Invoke(this, string.Empty);
                }
            }
        }
    }
}
