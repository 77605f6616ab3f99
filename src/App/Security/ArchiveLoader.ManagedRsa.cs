/*
 * Implements an RSA subclass that verifies signatures against its own key, together with an
 * arbitrary-precision integer stored as 32-bit words. VerifySignature passes the message bytes
 * through NormalizeBytes and hands the result to VerifyPkcs1Hash. VerifyPkcs1Hash applies the
 * public-key operation to the signature and checks the recovered block's padding, a fixed 18-byte
 * prefix from FallbackBytes and a 16-byte hash. Key components are BigNumber values that
 * ReadBigNumberElement parses from base64 XML elements. The many small static methods are thin
 * wrappers that cast object arguments to XmlReader, BigNumber, string or Array and forward a
 * single call.
 */
namespace App.Security
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Security.Cryptography;
    using System.Xml;

    internal sealed partial class ArchiveLoader
    {
        internal partial class ManagedRsa : RSA
        {
            /// <summary>
            /// Accepts only a signature whose length equals SsQALY2QAa, which is the key length in
            /// bytes since KeySize reports eight times it. The recovered block must be 00 01, then
            /// a run of FF bytes, then a 00 separator followed by exactly 34 bytes. For a 128-byte
            /// block that forces the separator to position 93, leaving positions 2 to 92 as 91 FF
            /// bytes.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            public bool VerifyPkcs1Hash(byte[] hash, byte[] signature)
            {
                if (signature.Length != this.SsQALY2QAa)
                {
                    return false;
                }

                // The public-key transform recovers the padded block from the signature, and every
                // later index is relative to that block.
                byte[] block = this.EncryptWithPublicKey(signature);
                if (block[0] != 0)
                {
                    return false;
                }
                if (block[1] != 1)
                {
                    return false;
                }

                int length = block.Length;
                int index = 2;
                while (index < (length - 1))
                {
                    // Any byte other than FF or 00 in the padding run rejects the signature.
                    byte current = block[index];
                    if (current == 0)
                    {
                        // After this step, index points at the first byte after the separator.
                        index++;
                        int remaining = length - index;
                        if (remaining != 34)
                        {
                            return false;
                        }
                        // Byte 13 of the 34-byte tail must be 5. It is zeroed in place before the
                        // prefix check, so the FallbackBytes comparison expects a zero at that
                        // position.
                        if (block[index + 13] != 5)
                        {
                            return false;
                        }
                        block[index + 13] = 0;
                        if (!this.SegmentsEqual(block, index, FallbackBytes, 0, 18))
                        {
                            return false;
                        }
                        // The last 16 bytes of the tail must match the first 16 bytes of the
                        // supplied hash.
                        return this.SegmentsEqual(block, index + 18, hash, 0, 16);
                    }
                    if (current != 0xff)
                    {
                        return false;
                    }
                    index++;
                }
                // Reached only when no 00 separator appears before the final byte.
                return false;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            public bool VerifySignature(byte[] e, byte[] o)
            {
                // The message bytes go through NormalizeBytes first, and only its result is
                // compared as the hash.
                byte[] byteArray_0 = (byte[]) NormalizeBytes(e);
                return this.VerifyPkcs1Hash(byteArray_0, o);
            }

            /// <summary>
            /// Both value operations delegate straight to the raw public-key and private-key
            /// transforms without adding or removing padding.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            public override byte[] EncryptValue(byte[] e)
            {
                return this.EncryptWithPublicKey(e);
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            public override byte[] DecryptValue(byte[] e)
            {
                return this.DecryptWithPrivateKey(e);
            }

            public override string KeyExchangeAlgorithm
            {
                [MethodImpl(MethodImplOptions.NoInlining)]
                get
                {
                    // Both algorithm names come from the resource string table by numeric id.
                    return (string) GetResourceString(4282);
                }
            }

            public override string SignatureAlgorithm
            {
                [MethodImpl(MethodImplOptions.NoInlining)]
                get
                {
                    return (string) GetResourceString(0x10dc);
                }
            }

            public override int KeySize
            {
                [MethodImpl(MethodImplOptions.NoInlining)]
                get
                {
                    return (this.SsQALY2QAa * 8);
                }
                // The key size is fixed by the loaded key components, so any attempt to set it
                // throws.
                [MethodImpl(MethodImplOptions.NoInlining)]
                set
                {
                    throw new ArgumentException();
                }
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            protected override void Dispose(bool e)
            {
                // Clearing every key component reference lets the big numbers be collected once
                // this instance is disposed.
                this.ModulusValue = this.ExponentValue = this.PrimeP = this.egrAdewQal = this.ExponentP = this.ExponentQ = this.CrtCoefficient = this.PrivateExponent = null;
            }

            /// <summary>
            /// Compares count bytes starting at the two offsets and stops at the first mismatch. A
            /// range past either array's end throws instead of returning false.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            private bool SegmentsEqual(byte[] first, int firstOffset, byte[] second, int secondOffset, int count)
            {
                for (int index = 0; index < count; index++)
                {
                    if (first[index + firstOffset] != second[index + secondOffset])
                    {
                        return false;
                    }
                }
                return true;
            }

            /// <summary>
            /// Left-pads with zeros so a big-endian value keeps its magnitude. For example, three
            /// bytes with size 5 give 00 00 b0 b1 b2. Input that is already long enough comes back
            /// as the same array, not truncated or copied.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            private byte[] PadToLength(byte[] data, int size)
            {
                int length = data.Length;
                if (length >= size)
                {
                    return data;
                }

                byte[] buffer = new byte[size];
                int padding = size - length;
                for (int index = 0; index < padding; index++)
                {
                    buffer[index] = 0;
                }
                CopyArray(data, 0, buffer, padding, length);
                return buffer;
            }

            /// <summary>
            /// Reads an element only if its name matches the expected one, ignoring case. On a
            /// mismatch it returns false without touching the reader or value. On a match it reads
            /// the element text, decodes it from base64 and builds a big-endian BigNumber from the
            /// bytes.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            private bool ReadBigNumberElement(XmlReader reader, string name, string expected, ref BigNumber value)
            {
                if (CompareStrings(name, expected, true) != 0)
                {
                    return false;
                }

                string text = (string) ReadElementString(reader);
                byte[] bytes = (byte[]) DecodeBase64(text);
                BigNumber number = new BigNumber(bytes);
                value = number;
                return true;
            }

            /// <summary>
            /// Each helper from here on casts its object arguments and forwards one call, so a
            /// wrong runtime type throws InvalidCastException.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static XmlNodeType MoveToContent2(object object_0)
            {
                return ((XmlReader) object_0).MoveToContent();
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static object GetNodeName(object object_0)
            {
                return ((XmlReader) object_0).Name;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static object GetResourceString(int int_0)
            {
                return Resources2.StringTable.RJI12GnK4(int_0);
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static object ReadElementString(object object_0)
            {
                return ((XmlReader) object_0).ReadString();
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static void ConsumeEndElement(object object_0)
            {
                ((XmlReader) object_0).ReadEndElement();
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static bool IsSameReference(object object_0, object object_1)
            {
                return object.ReferenceEquals(object_0, object_1);
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static object GetBigNumberValue(object object_0)
            {
                return ((BigNumber) object_0).I2mA7eHJr0();
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static bool IsGreaterOrEqual(object object_0, object object_1)
            {
                // Uses BigNumber's own >= operator after casting both sides.
                return ((BigNumber) object_0) >= ((BigNumber) object_1);
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static object ModPow(object object_0, object object_1, object object_2)
            {
                // Forwards to QvYxAeNrWq on the first operand, passing the second and third
                // operands in order.
                return ((BigNumber) object_0).QvYxAeNrWq((BigNumber) object_1, (BigNumber) object_2);
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static object NormalizeBytes(object object_0)
            {
                return Resources2.StringTable.gyr8m4Cut((byte[]) object_0);
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static void CopyArray(object object_0, int int_0, object object_1, int int_1, int int_2)
            {
                Array.Copy((Array) object_0, int_0, (Array) object_1, int_1, int_2);
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static int CompareStrings(object object_0, object object_1, bool bool_0)
            {
                return string.Compare((string) object_0, (string) object_1, bool_0);
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static object DecodeBase64(object object_0)
            {
                return Convert.FromBase64String((string) object_0);
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static void InitializeArrayFromHandle(object object_0, RuntimeFieldHandle runtimeFieldHandle_0)
            {
                RuntimeHelpers.InitializeArray((Array) object_0, runtimeFieldHandle_0);
            }
        }

        internal partial class BigNumber
        {
            /// <summary>
            /// WordCount defaults to 1, so the single-uint constructor gets a valid count without
            /// setting it.
            /// </summary>
            internal uint WordCount = 1;
            /// <summary>
            /// Words holds the value least-significant word first, and only the first WordCount
            /// entries are meaningful.
            /// </summary>
            internal uint[] Words;

            /// <summary>
            /// The source argument is ignored. The number gets length zeroed words and claims all
            /// of them as used.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            public BigNumber(NumberSource source, uint length)
            {
                this.Words = new uint[length];
                this.WordCount = length;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            public BigNumber(BigNumber other)
            {
                // The words array is produced by CaqywtI2g0g64g2oanh applied to the other number's
                // words, and the used count is copied.
                this.Words = (uint[]) CaqywtI2g0g64g2oanh(other.Words);
                this.WordCount = other.WordCount;
            }

            /// <summary>
            /// Gives the copy a capacity of length words while keeping the other number's used
            /// count. A length smaller than other.WordCount throws when the copy loop runs past the
            /// new array.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            public BigNumber(BigNumber other, uint length)
            {
                this.Words = new uint[length];
                for (uint index = 0; index < other.WordCount; index++)
                {
                    this.Words[index] = other.Words[index];
                }
                this.WordCount = other.WordCount;
            }

            /// <summary>
            /// Reads the bytes as a big-endian unsigned value. Full four-byte groups are taken from
            /// the end, and the leftover leading bytes fill the top word. For 01 02 03 04 05 the
            /// count is 2, word 0 becomes 0x02030405 and word 1 becomes 0x01.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            public BigNumber(byte[] bytes)
            {
                this.WordCount = (uint) (bytes.Length >> 2);
                int remainder = bytes.Length & 3;
                if (remainder != 0)
                {
                    this.WordCount++;
                }
                this.Words = new uint[this.WordCount];

                int wordIndex = 0;
                for (int position = bytes.Length - 1; position >= 3; position -= 4)
                {
                    this.Words[wordIndex] = ((uint) bytes[position - 3] << 24) | ((uint) bytes[position - 2] << 16) | ((uint) bytes[position - 1] << 8) | bytes[position];
                    wordIndex++;
                }

                switch (remainder)
                {
                    case 1:
                        this.Words[this.WordCount - 1] = bytes[0];
                        break;

                    case 2:
                        this.Words[this.WordCount - 1] = ((uint) bytes[0] << 8) | bytes[1];
                        break;

                    case 3:
                        this.Words[this.WordCount - 1] = ((uint) bytes[0] << 16) | ((uint) bytes[1] << 8) | bytes[2];
                        break;
                }
                // Ai7xqInso5 runs after every word is filled, so it sees the complete value.
                this.Ai7xqInso5();
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            public BigNumber(uint value)
            {
                this.Words = new uint[] { value };
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            public BigNumber(ulong value)
            {
                // The low 32 bits go in word 0 and the high 32 bits in word 1, which matches the
                // least-significant-first order.
                this.Words = new uint[] { (uint) value, (uint) (value >> 0x20) };
                this.WordCount = 2;
                this.Ai7xqInso5();
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            public static implicit operator BigNumber(uint e)
            {
                return new BigNumber(e);
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            public static implicit operator BigNumber(int e)
            {
                // Negative values cannot be stored in this unsigned representation, so they are
                // rejected with a message from the string table.
                if (e < 0)
                {
                    throw new ArgumentOutOfRangeException((string) rE5JcQIvswPwK42xMIr(4404));
                }
                return new BigNumber((uint) e);
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            public static implicit operator BigNumber(ulong e)
            {
                return new BigNumber(e);
            }

            /// <summary>
            /// When po8pZjINSAph1vW0VNw holds for either operand against 0u, the result is a new
            /// copy of the other operand rather than a shared reference. Otherwise
            /// D5PoKjIeQS5h3oFhWlS produces the sum.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            public static BigNumber operator +(BigNumber e, BigNumber o)
            {
                if (po8pZjINSAph1vW0VNw(e, 0u))
                {
                    return new BigNumber(o);
                }
                if (po8pZjINSAph1vW0VNw(o, 0u))
                {
                    return new BigNumber(e);
                }
                return (BigNumber) D5PoKjIeQS5h3oFhWlS(e, o);
            }
        }
    }
}
