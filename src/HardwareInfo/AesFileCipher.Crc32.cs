/*
 * Wraps framework string, Base64, stream, file and asymmetric-key calls as static helpers over
 * untyped objects, and adds a table-driven 32-bit CRC, a command-line argument parser and a
 * channel-state constructor. The CRC keeps one static lookup table shared by every caller, so
 * BuildTable (or a wrapper around it) must run before ComputeCrc. ConfigTable walks its argument
 * array once in the constructor, pairing keys with the values that follow them, and later lookups
 * only read the resulting hashtable.
 */
using System;
using System.Collections;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using Cryptography.Resources;

namespace HardwareInfo
{
    internal sealed partial class AesFileCipher
    {
        internal sealed partial class AlgorithmHolder
        {
            /// <summary>
            /// Every helper here casts its object arguments to the concrete type before making one
            /// framework call, so an argument of another type raises InvalidCastException.
            /// </summary>
            internal static void CloseReader(object reader)
            {
                ((BinaryReader)reader).Close();
            }

            internal static void CloseStream(object stream)
            {
                ((Stream)stream).Close();
            }

            internal static object SplitString(object text, object separators)
            {
                return ((string)text).Split((char[])separators);
            }

            internal static object DecodeBase64(object text)
            {
                return Convert.FromBase64String((string)text);
            }

            internal static void LoadXmlKey(object algorithm, object xml)
            {
                ((AsymmetricAlgorithm)algorithm).FromXmlString((string)xml);
            }

            internal static int GetStringLength(object text)
            {
                return ((string)text).Length;
            }

            internal static object ExportXmlKey(object algorithm, bool includePrivateParameters)
            {
                return ((AsymmetricAlgorithm)algorithm).ToXmlString(includePrivateParameters);
            }

            internal static void DisposeObject(object disposable)
            {
                ((IDisposable)disposable).Dispose();
            }

            internal static object TrimString(object text)
            {
                return ((string)text).Trim();
            }

            internal static bool StringEquals(object left, object right)
            {
                return (string)left == (string)right;
            }

            internal static object ToCharArray2(object text)
            {
                return ((string)text).ToCharArray();
            }

            internal static object Substring2(object text, int startIndex, int length)
            {
                return ((string)text).Substring(startIndex, length);
            }

            internal static object EncodeBase64(object data)
            {
                return Convert.ToBase64String((byte[])data);
            }

            internal static void WriteText(object writer, object text)
            {
                ((TextWriter)writer).Write((string)text);
            }

            internal static object GetStringResource(int id)
            {
                // Strings are fetched by numeric id from EmbeddedResourceLoader rather than held
                // as literals.
                return EmbeddedResourceLoader.DecryptResourceString(id);
            }

            internal static object ConcatStrings(object first, object second, object third)
            {
                return string.Concat((string)first, (string)second, (string)third);
            }

            /// <summary>
            /// The returned stream belongs to the caller, who must release it, for example through
            /// CloseStream or DisposeObject.
            /// </summary>
            internal static object OpenFile(object path, FileMode mode, FileAccess access, FileShare share)
            {
                return File.Open((string)path, mode, access, share);
            }
        }

        /// <summary>
        /// All state is static, so one table and one polynomial serve the whole process.
        /// </summary>
        internal sealed class Crc32
        {
            private static uint[] crcTable;
            private static uint polynomial;
            /// <summary>
            /// Set only by BuildTable; once true, the table and polynomial stay fixed.
            /// </summary>
            private static bool initialized;

            private Crc32()
            {
            }

            static Crc32()
            {
                crcTable = new uint[256];
                // Default polynomial, reported by Polynomial until BuildTable replaces it.
                polynomial = 3988292384u;
            }

            public static bool IsInitialized()
            {
                return initialized;
            }

            [CLSCompliant(false)]
            public static uint Polynomial
            {
                get { return polynomial; }
            }

            [CLSCompliant(false)]
            public static void BuildTable(uint newPolynomial)
            {
                // Only the first call builds the table; any later polynomial, including
                // ResetTable's, is ignored.
                if (initialized)
                    return;

                polynomial = newPolynomial;
                for (uint i = 0u; i < 256u; i++)
                {
                    uint crc = i;
                    // Eight right shifts, one per bit, XOR-ing the polynomial in whenever the low
                    // bit is set. For i = 0 no bit is ever set, so crcTable[0] is 0.
                    for (uint bit = 8u; bit > 0u; bit--)
                    {
                        if ((crc & 1u) != 0u)
                            crc = crc >> 1 ^ polynomial;
                        else
                            crc >>= 1;
                    }
                    crcTable[i] = crc;
                }
                initialized = true;
            }

            public static void ProcessInt(int value)
            {
                // Reinterprets the int's bits as a uint through a byte round trip, so -1 becomes
                // 4294967295.
                BuildTable(BitConverter.ToUInt32(BitConverter.GetBytes(value), 0));
            }

            public static void ComputeFromLong(long value)
            {
                // Keeps only the low 32 bits, so 4294967301 (2^32 + 5) builds the table with
                // polynomial 5.
                BuildTable((uint)(value & 4294967295L));
            }

            public static void ResetTable()
            {
                // Builds with the default polynomial, but has no effect if a table already exists.
                BuildTable(3988292384u);
            }

            public static byte[] ComputeCrc(byte[] data)
            {
                // Without a built table every entry would be 0 and the result would be
                // meaningless, so the call is refused.
                if (!initialized)
                    throw new InvalidOperationException(EmbeddedResourceLoader.DecryptResourceString(2476));

                uint length = (uint)data.Length;
                // The register starts with all bits set and is inverted at the end. For empty data
                // it stays at uint.MaxValue, and the XOR turns it into 0, giving four zero bytes.
                uint crc = uint.MaxValue;
                for (uint i = 0u; i < length; i++)
                {
                    // The low byte of the register, XOR-ed with the input byte, picks the table
                    // entry that is XOR-ed into the register shifted right by 8.
                    crc = crc >> 8 ^ crcTable[data[i] ^ crc & 255u];
                }
                // BitConverter lays the four bytes out in the machine's byte order.
                return BitConverter.GetBytes(crc ^ uint.MaxValue);
            }

            public static byte[] ComputeCrcOfAscii(string text)
            {
                return ComputeCrcOfText(text, Encoding.ASCII);
            }

            public static string FormatBytes(string text)
            {
                string result = "";
                byte[] bytes = ComputeCrcOfText(text, Encoding.ASCII);
                for (int i = 0; i < bytes.Length; i++)
                {
                    // Formats each of the four CRC bytes with a resource-supplied format string
                    // and appends them in array order.
                    result += bytes[i].ToString(EmbeddedResourceLoader.DecryptResourceString(996));
                }
                return result;
            }

            public static byte[] ComputeCrcOfText(string text, Encoding encoding)
            {
                return ComputeCrc(encoding.GetBytes(text));
            }
        }

        internal sealed class ConfigTable
        {
            private Hashtable entries;

            /// <summary>
            /// A key appears either alone in one argument, with its value in the next argument, or
            /// together with its value in a single argument. The first value seen for a key wins,
            /// and later duplicates are skipped.
            /// </summary>
            public ConfigTable(string[] args)
            {
                entries = new Hashtable();
                Regex splitter = new Regex(EmbeddedResourceLoader.DecryptResourceString(2646), RegexOptions.Compiled);
                Regex remover = new Regex(EmbeddedResourceLoader.DecryptResourceString(2678), RegexOptions.Compiled);
                string pendingKey = null;

                foreach (string arg in args)
                {
                    // At most three parts come back, so any later separator stays inside the
                    // value. parts[1] is always the key and parts[0] is whatever precedes it.
                    string[] parts = splitter.Split(arg, 3);
                    switch (parts.Length)
                    {
                        // A bare argument counts as a value only while a key is pending; otherwise
                        // it is dropped.
                        case 1:
                            if (pendingKey != null)
                            {
                                if (!entries.Contains(pendingKey))
                                {
                                    // Strips text matching the second pattern from the value
                                    // before storing it.
                                    parts[0] = remover.Replace(parts[0], EmbeddedResourceLoader.DecryptResourceString(2716));
                                    entries.Add(pendingKey, parts[0]);
                                }
                                pendingKey = null;
                            }
                            break;
                        // A new key closes any pending key that never got a value, storing the
                        // default string for it.
                        case 2:
                            if (pendingKey != null && !entries.Contains(pendingKey))
                                entries.Add(pendingKey, EmbeddedResourceLoader.DecryptResourceString(2724));
                            pendingKey = parts[1];
                            break;
                        case 3:
                            if (pendingKey != null && !entries.Contains(pendingKey))
                                entries.Add(pendingKey, EmbeddedResourceLoader.DecryptResourceString(2724));
                            pendingKey = parts[1];
                            // A key and its value in one argument are stored at once, and nothing
                            // is left pending.
                            if (!entries.Contains(pendingKey))
                            {
                                parts[2] = remover.Replace(parts[2], EmbeddedResourceLoader.DecryptResourceString(2716));
                                entries.Add(pendingKey, parts[2]);
                            }
                            pendingKey = null;
                            break;
                    }
                }

                // A key that is the last argument also receives the default string.
                if (pendingKey != null && !entries.Contains(pendingKey))
                    entries.Add(pendingKey, EmbeddedResourceLoader.DecryptResourceString(2724));
            }

            public string GetValue(string key)
            {
                // Hashtable returns null for a key that was never added.
                return (string)entries[key];
            }
        }

        internal sealed partial class ChannelState
        {
            private CollectionAdapter sections;
            private ArrayList items;

            /// <summary>
            /// Delegates to the two-argument constructor with the default ReadMode and then runs
            /// WarmUp, so WarmUp sees fully initialized fields.
            /// </summary>
            public ChannelState(TextReader reader) : this(reader, default(ReadMode))
            {
                WarmUp();
            }
        }
    }
}
