/*
 * Static helpers for running an external program and capturing one output stream as trimmed text,
 * reading the non-empty lines of a file, converting hex strings to bytes, building random hex-like
 * strings, and resolving two Windows folder paths. The process and file helpers catch every
 * exception, log it at debug level and return an empty result instead of throwing. Callers
 * therefore cannot tell a failure from a run that produced no output.
 */
using NLog;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;

using Process = System.Diagnostics.Process;

namespace Android.Sdk.BSTweak
{
    public class Utils
    {
        protected static readonly Logger _log = LogManager.GetCurrentClassLogger();

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string ProcessStartWithRedirectStandardError(string fileName, string arguments)
        {
            string str = string.Empty;
            try
            {
                using (Process process = new Process())
                {
                    process.StartInfo.FileName = fileName;
                    process.StartInfo.UseShellExecute = false;
                    process.StartInfo.Arguments = arguments;
                    process.StartInfo.CreateNoWindow = true;
                    process.StartInfo.RedirectStandardOutput = true;
                    process.StartInfo.RedirectStandardError = true;
                    process.Start();
                    // The unread output is drained in the background, so a full pipe cannot
                    // block the process. ReadToEnd returns only once the process closes its error
                    // stream, so this call blocks until then.
                    process.BeginOutputReadLine();
                    // Only standard error is returned, trimmed of surrounding whitespace. Standard
                    // output is discarded and the exit code is never checked.
                    str = process.StandardError.ReadToEnd().Trim();
                }
            }
            catch (Exception ex)
            {
                Utils._log.Debug(ex, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(950232));
            }
            return str;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string ProcessStartWithRedirectStandardOutput(string fileName, string arguments)
        {
            string str = string.Empty;
            try
            {
                using (Process process = new Process())
                {
                    process.StartInfo.FileName = fileName;
                    process.StartInfo.UseShellExecute = false;
                    process.StartInfo.Arguments = arguments;
                    process.StartInfo.CreateNoWindow = true;
                    process.StartInfo.RedirectStandardOutput = true;
                    process.StartInfo.RedirectStandardError = true;
                    // Code page 866 applies only to decoding standard output; the error stream
                    // keeps the default encoding.
                    process.StartInfo.StandardOutputEncoding = Encoding.GetEncoding(866);
                    process.Start();
                    // The unread error stream is drained in the background, so a full pipe cannot
                    // block the process.
                    process.BeginErrorReadLine();
                    str = process.StandardOutput.ReadToEnd().Trim();
                }
            }
            catch (Exception ex)
            {
                Utils._log.Debug(ex, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(950326));
            }
            return str;
        }

        /// <summary>
        /// Each pair of characters at an even offset is parsed as one base-16 byte: "0AFF" gives
        /// offsets 0 and 2, yielding {0x0A, 0xFF}. An odd-length string makes the last Substring
        /// run past the end and throw, and nothing here catches it.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static byte[] StringToByteArray(string hex) => Enumerable.Range(0, hex.Length).Where<int>((Func<int, bool>)(x => x % 2 == 0)).Select<int, byte>((Func<int, byte>)(x => Convert.ToByte(hex.Substring(x, 2), 16))).ToArray<byte>();

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static List<string> GetTextFromFile(string currentPath, string currentFile)
        {
            List<string> stringList = new List<string>();
            try
            {
                // A missing file yields an empty list. Empty lines are dropped, but lines holding
                // only whitespace are kept.
                if (File.Exists(Path.Combine(currentPath, currentFile)))
                {
                    foreach (string str in File.ReadAllLines(Path.Combine(currentPath, currentFile)))
                    {
                        if (!string.IsNullOrEmpty(str))
                            stringList.Add(str);
                    }
                }
            }
            catch (Exception ex)
            {
                Utils._log.Debug(ex, "");
            }
            return stringList;
        }

        public static string NativeSystemPath1
        {
            // Combines the Windows folder with a fixed sub-path, whereas NativeSystemPath2 returns
            // the System folder directly.
            [MethodImpl(MethodImplOptions.NoInlining)] get => Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Windows), btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(950422));
        }

        public static string NativeSystemPath2
        {
            [MethodImpl(MethodImplOptions.NoInlining)] get => Environment.GetFolderPath(Environment.SpecialFolder.System);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string RandomHex(int size)
        {
            Random random = new Random();
            StringBuilder stringBuilder = new StringBuilder();
            // Each character has a one-in-three chance of being a letter A–F (65 plus 0..5);
            // otherwise it is a digit 0–9 (48 plus 0..9). Letters are therefore rarer than in
            // uniform hex, and a size of zero or less gives an empty string.
            for (int index = 0; index < size; ++index)
                stringBuilder.Append(random.Next(0, 3) == 0 ? Convert.ToChar(random.Next(0, 6) + 65) : Convert.ToChar(random.Next(0, 10) + 48));
            return stringBuilder.ToString();
        }
    }
}
