/*
 * Sends text commands to an Android emulator console over a local TCP connection. SendCommand
 * opens a new connection to Port for each call, reads past the greeting to the prompt, writes one
 * command and gathers the reply up to the next prompt or error line. Kill, Geo and GetAvdName are
 * thin wrappers over it, so Port must be set before any of them is used.
 */
using Android.Sdk.Utils;
using System;
using System.Globalization;
using System.IO;
using System.Net.Sockets;
using System.Text;

namespace Android.Sdk
{
    public class EmulatorConsole
    {
        private static readonly NLog.Logger Logger = NLog.LogManager.GetCurrentClassLogger();

        public int Port { get; set; }

        public bool IsKilled { get; private set; }
        /// <summary>
        /// Reply lines are joined and trimmed. A line starting with ADB.EndOfTextSymbol throws with
        /// that line in the message, and an IOException, such as the 1000 ms read timeout, is
        /// rethrown as a general exception.
        /// </summary>
        public string SendCommand(string command)
        {
            string line;

            StringBuilder sb = new StringBuilder();
            try
            {
                using TcpClient client = new TcpClient();
                client.ReceiveTimeout = 1000;
                client.Connect("127.0.0.1", Port);

                Stream stream = client.GetStream();
                StreamWriter writer = new StreamWriter(stream);
                StreamReader reader = new StreamReader(stream);

                line = reader.ReadLine();
                // Drains the greeting banner so it does not end up in the reply.
                while (line != null && !line.Equals("> ") && !line.StartsWith(ADB.EndOfTextSymbol))
                {
                    line = reader.ReadLine();
                }

                writer.WriteLine(command);
                writer.Flush();

                line = reader.ReadLine();
                while (line != null)
                {
                    if (line.Equals("> ") || line.StartsWith(ADB.EndOfTextSymbol))
                    {
                        break;
                    }
                    sb.AppendLine(line);

                    line = reader.ReadLine();
                }

                if (line != null && line.StartsWith(ADB.EndOfTextSymbol))
                {
                    throw new Exception(String.Format("Ошибка выполнения команды: {0}", line));
                }
            }
            catch (IOException)
            {
                throw new Exception("Ошибка во время чтения команды ответа");
            }
            return sb.ToString().Trim();
        }


        public void Kill()
        {
            try
            {
                SendCommand("kill");
                // Set only when SendCommand returns without throwing; any failure is swallowed and
                // IsKilled stays false.
                IsKilled = true;
            }
            catch (Exception) { }
        }

        public void Geo(float longitude, float latitude)
        {
            longitude = (float)Math.Round(longitude, 5);
            latitude = (float)Math.Round(latitude, 5);
            try
            {
                // The en-US culture makes the numbers use a period as the decimal separator
                // whatever the machine's locale is.
                CultureInfo culture = CultureInfo.CreateSpecificCulture("en-US");
                SendCommand(String.Format("geo fix {0} {1}", longitude.ToString(culture), latitude.ToString(culture)));
            }
            catch (Exception exception)
            {
                Logger.Debug(exception);
            }

        }


        public string GetAvdName()
        {
            return SendCommand(@"avd name");
        }


    }
}
