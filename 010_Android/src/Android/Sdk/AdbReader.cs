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
            // Prefix is the UTF-8 byte count of the command as four hex digits, so "host:version"
            // (12 bytes) is sent as "000Chost:version".
            var cmdLen = enc.GetBytes($"{enc.GetBytes(command).Length:X4}{command}");

            await stream.WriteAsync(cmdLen, 0, cmdLen.Length).ConfigureAwait(false);

            var buffer = new byte[4];

            var responseLength = await stream.ReadAsync(buffer, 0, buffer.Length).ConfigureAwait(false);
            var enc4 = Encoding.UTF8.GetString(buffer, 0, responseLength);

            // Any status other than OKAY throws with the command as the message.
            if (!enc4.StartsWith("OKAY"))
                throw new Exception(command);

            // A reply may arrive split over several reads, so header and body are read whole.
            while (await ReadFullyAsync(stream, buffer).ConfigureAwait(false) == buffer.Length)
            {
                var len = Encoding.UTF8.GetString(buffer, 0, buffer.Length);

                // Each reply starts with four hex digits giving its byte length, e.g. "001A" means
                // 26 bytes follow.
                var readBytesInt = int.Parse(len, NumberStyles.HexNumber);

                // Zero-length replies still reach listeners, as an empty string.
                if (readBytesInt <= 0)
                {
                    MessageReceived?.Invoke(this, string.Empty);
                    continue;
                }

                var data = new byte[readBytesInt];

                await ReadFullyAsync(stream, data).ConfigureAwait(false);

                var output = Encoding.UTF8.GetString(data, 0, readBytesInt);

                MessageReceived?.Invoke(this, output);
            }
        }

        private static async Task<int> ReadFullyAsync(NetworkStream stream, byte[] buffer)
        {
            int read = 0, count;
            while (read < buffer.Length && (count = await stream.ReadAsync(buffer, read, buffer.Length - read).ConfigureAwait(false)) > 0)
                read += count;
            return read;
        }
    }
}
