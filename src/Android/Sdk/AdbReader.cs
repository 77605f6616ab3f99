/*
 * Sends one command over an open TCP connection with a four-hex-digit length prefix, requires the
 * reply to begin with OKAY, then reads length-prefixed messages until the stream ends. Messages
 * arrive only through MessageReceived, so handlers must be attached before SendCommandAsync is
 * called.
 */
using System;
using System.Net.Sockets;
using System.Text;
using System.Globalization;
using System.Threading.Tasks;

namespace Android.Sdk
{
    internal class AdbReader
    {
        private readonly TcpClient client;

        public event EventHandler<string> MessageReceived;

        public AdbReader(TcpClient client)
        {
            this.client = client;
        }


        public async Task SendCommandAsync(string command)
        {
            var stream = client.GetStream();

            var enc = Encoding.UTF8;
            // The prefix counts UTF-8 bytes as four uppercase hex digits; for example
            // "host:version" is 12 bytes, giving "000Chost:version".
            var request = enc.GetBytes($"{enc.GetBytes(command).Length:X4}{command}");

            await stream.WriteAsync(request, 0, request.Length).ConfigureAwait(false);

            var buffer = new byte[4];

            var statusLength = await stream.ReadAsync(buffer, 0, buffer.Length).ConfigureAwait(false);
            var status = Encoding.UTF8.GetString(buffer, 0, statusLength);

            // The status comes from a single read, and any other reply throws with the command
            // text as the message.
            if (!status.StartsWith("OKAY"))
                throw new Exception(command);

            // A reply may arrive split over several reads, so header and body are read whole.
            while (await ReadFullyAsync(stream, buffer).ConfigureAwait(false) == buffer.Length)
            {
                var header = Encoding.UTF8.GetString(buffer, 0, buffer.Length);

                var length = int.Parse(header, NumberStyles.HexNumber);

                // A zero-length header still raises the event, with an empty string.
                if (length <= 0)
                {
                    MessageReceived?.Invoke(this, string.Empty);
                    continue;
                }

                var data = new byte[length];

                await ReadFullyAsync(stream, data).ConfigureAwait(false);

                var output = Encoding.UTF8.GetString(data, 0, length);

                MessageReceived?.Invoke(this, output);
            }
        }

        private static async Task<int> ReadFullyAsync(NetworkStream stream, byte[] buffer)
        {
            int read = 0, count;
            // A zero-byte read ends the loop early, and the short count stops the caller's message
            // loop.
            while (read < buffer.Length && (count = await stream.ReadAsync(buffer, read, buffer.Length - read).ConfigureAwait(false)) > 0)
                read += count;
            return read;
        }
    }
}
