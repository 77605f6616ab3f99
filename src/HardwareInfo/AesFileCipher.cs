/*
 * Encrypts and decrypts byte data, text and whole files with a symmetric algorithm in CBC mode,
 * choosing between two stored key/IV string pairs by a Boolean flag, or taking key bytes from the
 * caller. The file methods read the whole file into memory, close it, and pass the bytes through a
 * MemoryStream into EncryptStream or DecryptStream, which turn the stored strings into byte arrays
 * at one byte per character. Each cipher method writes through a CryptoStream into a MemoryStream
 * and reads the result only after the final block is flushed. Failures inside the cipher methods
 * do not throw: they return a one-element zero array, and most of them log the exception first.
 * Errors from opening files are not caught and reach the caller.
 */
using System;
using System.Runtime.CompilerServices;

namespace HardwareInfo
{
    internal sealed partial class AesFileCipher
    {
        /// <summary>
        /// Each character becomes one key byte, so a 32-character string gives a 32-byte key. This
        /// is used with PrimaryIv whenever the alternate flag is false.
        /// </summary>
        private string PrimaryKey;

        /// <summary>
        /// Used instead of PrimaryKey when a caller passes true. EncryptFile and
        /// DecryptFileToString both pass true, so a file written by one is read back by the other
        /// with this key.
        /// </summary>
        private string AlternateKey;

        /// <summary>
        /// Converted to IV bytes the same way as the keys. In CBC mode its byte count must match
        /// the algorithm's block size, or creating the transform throws and the method falls back
        /// to its one-element result.
        /// </summary>
        private string PrimaryIv;

        /// <summary>
        /// Paired with AlternateKey. EncryptMemoryStreamWithKey also uses it on its own, alongside
        /// a key supplied by the caller.
        /// </summary>
        private string AlternateIv;

        private static string CachedTextOne;
        private static bool CachedFlagOne;
        private static string CachedTextTwo;
        private static bool CachedFlagTwo;
        private static string CachedTextThree;
        private static bool CachedFlagThree;
        private static string CachedTextFour;
        private static bool CachedFlagFour;
        private static string CachedTextFive;
        private static bool CachedFlagFive;
        private static string CachedTextSix;
        private static bool CachedFlagSix;
        private static string CachedTextSeven;
        private static bool CachedFlagSeven;
        private static string CachedTextEight;
        private static bool CachedFlagEight;
        private static string CachedTextNine;
        private static bool CachedFlagNine;
        private static string CachedTextTen;
        private static bool CachedFlagTen;
        private static string CachedTextEleven;
        private static bool CachedFlagEleven;
        private static string CachedTextTwelve;
        private static bool CachedFlagTwelve;
        private static string CachedTextThirteen;
        private static bool CachedFlagThirteen;
        private static string CachedTextFourteen;
        private static bool CachedFlagFourteen;

        /// <summary>
        /// Joins two looked-up strings only when the first is exactly 12 characters long. Nothing
        /// is returned or stored on the instance.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void ValidateKeyLength()
        {
            String text = Cryptography.Resources.EmbeddedResourceLoader.DecryptResourceString(436);
            if (text.Length == 12)
            {
                text = (String)ConcatStrings(text,
                                             LookupSystemInfo(488));
            }
        }

        /// <summary>
        /// Loads the whole file into memory, releases the file handle, and then encrypts the copy,
        /// so the file is not held open during the cipher work. FileShare.Read lets other readers
        /// open the file in the meantime. A missing path throws from the FileStream constructor,
        /// and that is not caught here, unlike failures inside EncryptStream.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public Byte[] ReadFileEncryptedToBytes(String path, Boolean useAlternateKey)
        {
            System.IO.FileStream fileStream = new System.IO.FileStream(path,
                                                                        System.IO.FileMode.Open,
                                                                        System.IO.FileAccess.Read,
                                                                        System.IO.FileShare.Read);
            // The buffer is sized from the stream length up front, so the file is read into it
            // with a single Read call.
            Byte[] array = new Byte[GetStreamLength(fileStream)];
            fileStream.Read(array, 0, array.Length);
            // The bytes are copied into a MemoryStream because EncryptStream takes its input in
            // that form.
            System.IO.MemoryStream memoryStream = new System.IO.MemoryStream();
            memoryStream.Write(array, 0, array.Length);
            CloseStream(fileStream);
            Byte[] result = EncryptStream(memoryStream, useAlternateKey);
            return result;
        }

        /// <summary>
        /// Encodes content with the encoding from GetUnicodeEncoding, encrypts it with the
        /// alternate key and IV, and writes it over any existing file. DecryptFileToString reverses
        /// each step using the same key choice and Encoding.Unicode, so the two encodings must
        /// match for a round trip. For example, with UTF-16, "AB" is 4 bytes; with a 16-byte block
        /// and PKCS7 padding, that becomes one 16-byte ciphertext block.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void EncryptFile(String content, String path)
        {
            Byte[] array = (Byte[])GetEncodedBytes(GetUnicodeEncoding(), content);
            System.IO.MemoryStream memoryStream = new System.IO.MemoryStream();
            memoryStream.Write(array, 0, array.Length);
            // If encryption fails, EncryptStream returns a one-element array, and that single byte
            // is what gets written to the file.
            Byte[] buffer = EncryptStream(memoryStream,
                                          true);
            // The directory is created before the FileStream opens, because FileMode.Create does
            // not create missing parent folders.
            CreateDirectory(System.IO.Path.GetDirectoryName(path));
            // FileMode.Create truncates an existing file, so its old contents are replaced rather
            // than appended to.
            System.IO.FileStream fileStream = new System.IO.FileStream(path,
                                                                        System.IO.FileMode.Create,
                                                                        System.IO.FileAccess.ReadWrite);
            WriteStream(fileStream,
                        buffer,
                        0,
                        buffer.Length);
            fileStream.Close();
        }

        /// <summary>
        /// Reads the entire file, decrypts it with the alternate key pair, and decodes the
        /// plaintext as UTF-16 little-endian. When decryption fails, DecryptStream returns one zero
        /// byte, so a failure shows up as a short, meaningless string rather than an exception.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public String DecryptFileToString(String path)
        {
            System.IO.FileStream fileStream = new System.IO.FileStream(path,
                                                                        System.IO.FileMode.Open,
                                                                        System.IO.FileAccess.Read);
            Byte[] array = new Byte[fileStream.Length];
            ReadStream(fileStream,
                       array,
                       0,
                       array.Length);
            // The file is closed before decryption starts, so the handle is not held while the
            // cipher runs.
            CloseStream(fileStream);
            System.IO.MemoryStream memoryStream = new System.IO.MemoryStream();
            WriteStream(memoryStream,
                        array,
                        0,
                        array.Length);
            Byte[] bytes = DecryptStream(memoryStream, true);
            return (String)GetDecodedString(System.Text.Encoding.Unicode,
                                            bytes,
                                            0,
                                            bytes.Length);
        }

        /// <summary>
        /// Reads the file under a shared read lock, then hands the raw bytes and the caller's key
        /// to DecryptBytes. Only data and key are passed here; no IV bytes are given.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public Byte[] DecryptFileWithKey(String path, Byte[] key)
        {
            System.IO.FileStream fileStream = new System.IO.FileStream(path,
                                                                        System.IO.FileMode.Open,
                                                                        System.IO.FileAccess.Read,
                                                                        System.IO.FileShare.Read);
            Byte[] array = new Byte[fileStream.Length];
            ReadStream(fileStream,
                       array,
                       0,
                       array.Length);
            CloseStream(fileStream);
            return DecryptBytes(array, key);
        }

        /// <summary>
        /// Picks the primary or alternate key and IV strings, turns each into bytes one character
        /// at a time, and encrypts the whole contents of source in CBC mode into a fresh
        /// MemoryStream. Any exception, including a key or IV of the wrong size, is logged and
        /// replaced by a one-element array instead of propagating, so callers must recognise that
        /// result themselves.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public Byte[] EncryptStream(System.IO.MemoryStream source, Boolean useAlternateKey)
        {
            Int32 num = 0;
            try
            {
                String key = this.PrimaryKey;
                String key2 = this.PrimaryIv;
                if (useAlternateKey)
                {
                    key = this.AlternateKey;
                    key2 = this.AlternateIv;
                }

                // Key bytes come from CharToByte on each character, so the key length in bytes
                // equals the string's character count.
                Byte[] array = new Byte[GetStringLength(key)];
                for (Int32 i = 0; i < GetStringLength(key); i++)
                {
                    array[i] = CharToByte(GetCharAt(key,
                                                    i));
                }

                Byte[] array2 = new Byte[GetStringLength(key2)];
                for (Int32 j = 0; j < key2.Length; j++)
                {
                    array2[j] = CharToByte(GetCharAt(key2,
                                                     j));
                }

                System.Security.Cryptography.SymmetricAlgorithm symmetricAlgorithm = (System.Security.Cryptography.SymmetricAlgorithm)
                                                                                      GetDefaultSource();
                // CBC is set before the transform is created, because CreateEncryptor captures the
                // algorithm's mode at that moment.
                SetCipherMode(symmetricAlgorithm,
                              System.Security.Cryptography.CipherMode.CBC);
                System.Security.Cryptography.ICryptoTransform cryptoTransform = symmetricAlgorithm.CreateEncryptor(array,
                                                                                                                     array2);
                System.IO.MemoryStream memoryStream = new System.IO.MemoryStream();
                // The CryptoStream writes ciphertext into memoryStream. The complete output is not
                // there until the final block is flushed.
                System.Security.Cryptography.CryptoStream cryptoStream = new System.Security.Cryptography.CryptoStream(memoryStream,
                                                                                                                        cryptoTransform,
                                                                                                                        System.Security.Cryptography.CryptoStreamMode.Write);
                Byte[] array3 = (Byte[])ToByteArray(source);
                cryptoStream.Write(array3,
                                   0,
                                   array3.Length);
                // FlushFinalBlock pads and emits the last block. Reading memoryStream before it
                // would miss that block, and calling it a second time would throw.
                cryptoStream.FlushFinalBlock();
                Byte[] array4 = (Byte[])ToByteArray(memoryStream);
                CloseStream(memoryStream);
                cryptoStream.Close();
                return array4;
            }
            catch (Exception ex)
            {
                // The log write has its own try, so a failure while logging cannot escape the
                // handler and skip the fallback return.
                try
                {
                    // The message joins two looked-up text pieces with the counter value and the
                    // full exception text.
                    WriteLog(ConcatFour(LookupSystemInfo(702),
                                        num.ToString(),
                                        LookupSystemInfo(320),
                                        ex.ToString()));
                }
                catch
                {
                }
            }

            // Fallback for any failure above: a one-element array holding zero.
            return new Byte[1];
        }

        /// <summary>
        /// Uses raw key and IV byte arrays from the caller instead of the stored strings. It sends
        /// data through a transform made by BuildEncryptor in CBC mode and collects the output
        /// after flushing. Errors are logged and replaced with a one-element array, as in
        /// EncryptStream.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public Byte[] DecryptBytes(Byte[] data, Byte[] key, Byte[] iv)
        {
            Int32 num = 0;
            try
            {
                Byte[] rgbKey = key;
                Byte[] rgbIV = iv;
                System.Security.Cryptography.SymmetricAlgorithm symmetricAlgorithm = (System.Security.Cryptography.SymmetricAlgorithm)
                                                                                      GetDefaultSource();
                SetCipherMode(symmetricAlgorithm,
                              System.Security.Cryptography.CipherMode.CBC);
                System.Security.Cryptography.ICryptoTransform cryptoTransform = (System.Security.Cryptography.ICryptoTransform)
                                                                                 BuildEncryptor(symmetricAlgorithm,
                                                                                                rgbIV,
                                                                                                rgbKey);
                System.IO.MemoryStream memoryStream = new System.IO.MemoryStream();
                System.Security.Cryptography.CryptoStream cryptoStream = new System.Security.Cryptography.CryptoStream(memoryStream,
                                                                                                                        cryptoTransform,
                                                                                                                        System.Security.Cryptography.CryptoStreamMode.Write);
                Byte[] array = data;
                WriteStream(cryptoStream,
                            array,
                            0,
                            array.Length);
                // The output is read from memoryStream only after this flush step.
                FlushCipherStream(cryptoStream);
                Byte[] array2 = (Byte[])ToByteArray(memoryStream);
                memoryStream.Close();
                CloseStream(cryptoStream);
                return array2;
            }
            catch (Exception ex)
            {
                try
                {
                    WriteLog(ConcatFour(Cryptography.Resources.EmbeddedResourceLoader.DecryptResourceString(702),
                                        num.ToString(),
                                        LookupSystemInfo(320),
                                        ex.ToString()));
                }
                catch
                {
                }
            }

            return new Byte[1];
        }

        /// <summary>
        /// Same steps as EncryptStream, but takes a byte array directly, so the input needs no
        /// MemoryStream wrapper.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public Byte[] EncryptBytes(Byte[] data, Boolean useAlternateKey)
        {
            Int32 num = 0;
            try
            {
                String key = this.PrimaryKey;
                String key2 = this.PrimaryIv;
                if (useAlternateKey)
                {
                    key = this.AlternateKey;
                    key2 = this.AlternateIv;
                }

                Byte[] array = new Byte[GetStringLength(key)];
                for (Int32 i = 0; i < key.Length; i++)
                {
                    array[i] = CharToByte(GetCharAt(key,
                                                    i));
                }

                Byte[] array2 = new Byte[GetStringLength(key2)];
                for (Int32 j = 0; j < GetStringLength(key2); j++)
                {
                    array2[j] = CharToByte(key2[j]);
                }

                System.Security.Cryptography.SymmetricAlgorithm symmetricAlgorithm = (System.Security.Cryptography.SymmetricAlgorithm)
                                                                                      GetDefaultSource();
                // CBC chains each block to the one before it, starting from the IV, so the same
                // input under the same key and IV always gives the same ciphertext.
                symmetricAlgorithm.Mode = System.Security.Cryptography.CipherMode.CBC;
                System.Security.Cryptography.ICryptoTransform cryptoTransform = (System.Security.Cryptography.ICryptoTransform)
                                                                                 BuildEncryptor(symmetricAlgorithm,
                                                                                                array,
                                                                                                array2);
                System.IO.MemoryStream memoryStream = new System.IO.MemoryStream();
                System.Security.Cryptography.CryptoStream cryptoStream = new System.Security.Cryptography.CryptoStream(memoryStream,
                                                                                                                        cryptoTransform,
                                                                                                                        System.Security.Cryptography.CryptoStreamMode.Write);
                Byte[] array3 = data;
                WriteStream(cryptoStream,
                            array3,
                            0,
                            array3.Length);
                cryptoStream.FlushFinalBlock();
                Byte[] array4 = (Byte[])ToByteArray(memoryStream);
                CloseStream(memoryStream);
                CloseStream(cryptoStream);
                return array4;
            }
            catch (Exception ex)
            {
                try
                {
                    WriteLog(ConcatFour(LookupSystemInfo(702),
                                        num.ToString(),
                                        Cryptography.Resources.EmbeddedResourceLoader.DecryptResourceString(320),
                                        ex.ToString()));
                }
                catch
                {
                }
            }

            return new Byte[1];
        }

        /// <summary>
        /// The key comes from the caller as bytes, while the IV is taken from PrimaryIv or
        /// AlternateIv. The algorithm comes from EmbeddedResourceLoader.CreateSymmetricAlgorithm
        /// rather than GetDefaultSource.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public Byte[] EncryptMemoryStreamWithKey(System.IO.MemoryStream source, Byte[] key, Boolean useAlternateIv)
        {
            Int32 num = 0;
            try
            {
                String ivText = this.PrimaryIv;
                if (useAlternateIv)
                {
                    ivText = this.AlternateIv;
                }

                Byte[] rgbKey = key;
                Byte[] array = new Byte[GetStringLength(ivText)];
                for (Int32 i = 0; i < GetStringLength(ivText); i++)
                {
                    // Convert.ToByte throws OverflowException for any character above U+00FF, and
                    // the catch below turns that into the one-element fallback. An IV string of 16
                    // characters in that range yields 16 bytes.
                    array[i] = Convert.ToByte(ivText[i]);
                }

                System.Security.Cryptography.SymmetricAlgorithm symmetricAlgorithm = Cryptography.Resources.EmbeddedResourceLoader.CreateSymmetricAlgorithm();
                SetCipherMode(symmetricAlgorithm,
                              System.Security.Cryptography.CipherMode.CBC);
                System.Security.Cryptography.ICryptoTransform cryptoTransform = (System.Security.Cryptography.ICryptoTransform)
                                                                                 BuildEncryptor(symmetricAlgorithm,
                                                                                                rgbKey,
                                                                                                array);
                System.IO.MemoryStream memoryStream = new System.IO.MemoryStream();
                System.Security.Cryptography.CryptoStream cryptoStream = new System.Security.Cryptography.CryptoStream(memoryStream,
                                                                                                                        cryptoTransform,
                                                                                                                        System.Security.Cryptography.CryptoStreamMode.Write);
                // MemoryStream.ToArray copies the stream's full contents regardless of its current
                // Position, so the caller need not rewind source.
                Byte[] array2 = source.ToArray();
                WriteStream(cryptoStream,
                            array2,
                            0,
                            array2.Length);
                FlushCipherStream(cryptoStream);
                Byte[] array3 = (Byte[])ToByteArray(memoryStream);
                memoryStream.Close();
                cryptoStream.Close();
                return array3;
            }
            catch (Exception ex)
            {
                try
                {
                    // Builds the same four-part log message as the other methods, joined with
                    // string.Concat.
                    WriteLog(string.Concat((String)LookupSystemInfo(702),
                                           num.ToString(),
                                           (String)LookupSystemInfo(320),
                                           ex.ToString()));
                }
                catch
                {
                }
            }

            return new Byte[1];
        }

        /// <summary>
        /// Reads the file fully, copies it into a MemoryStream, and decrypts it with the chosen key
        /// pair. It is the decrypting counterpart of ReadFileEncryptedToBytes.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public Byte[] DecryptFileToBytes(String path, Boolean useAlternateKey)
        {
            System.IO.FileStream fileStream = new System.IO.FileStream(path,
                                                                        System.IO.FileMode.Open,
                                                                        System.IO.FileAccess.Read,
                                                                        System.IO.FileShare.Read);
            Byte[] array = new Byte[GetStreamLength(fileStream)];
            ReadStream(fileStream,
                       array,
                       0,
                       array.Length);
            System.IO.MemoryStream memoryStream = new System.IO.MemoryStream();
            WriteStream(memoryStream,
                        array,
                        0,
                        array.Length);
            // The file stream is closed after the copy and before decryption, so the handle is not
            // held through DecryptStream.
            CloseStream(fileStream);
            Byte[] result = DecryptStream(memoryStream, useAlternateKey);
            return result;
        }

        /// <summary>
        /// Mirrors EncryptStream, but with a decrypting transform. A wrong key or IV, or input that
        /// is not a whole number of blocks, usually throws at FlushFinalBlock. Unlike the other
        /// cipher methods, this catch logs nothing and just returns the one-element array.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public Byte[] DecryptStream(System.IO.MemoryStream source, Boolean useAlternateKey)
        {
            try
            {
                String key = this.PrimaryKey;
                String ivText = this.PrimaryIv;
                if (useAlternateKey)
                {
                    key = this.AlternateKey;
                    ivText = this.AlternateIv;
                }

                Byte[] array = new Byte[GetStringLength(key)];
                for (Int32 i = 0; i < GetStringLength(key); i++)
                {
                    array[i] = CharToByte(GetCharAt(key,
                                                    i));
                }

                // The IV array is sized from ivText.Length directly, so its byte count still
                // equals the character count.
                Byte[] array2 = new Byte[ivText.Length];
                for (Int32 j = 0; j < ivText.Length; j++)
                {
                    array2[j] = CharToByte(ivText[j]);
                }

                System.Security.Cryptography.SymmetricAlgorithm symmetricAlgorithm = (System.Security.Cryptography.SymmetricAlgorithm)
                                                                                      GetDefaultSource();
                SetCipherMode(symmetricAlgorithm,
                              System.Security.Cryptography.CipherMode.CBC);
                System.Security.Cryptography.ICryptoTransform cryptoTransform = (System.Security.Cryptography.ICryptoTransform)
                                                                                 BuildDecryptor(symmetricAlgorithm,
                                                                                                array,
                                                                                                array2);
                System.IO.MemoryStream memoryStream = new System.IO.MemoryStream();
                System.Security.Cryptography.CryptoStream cryptoStream = new System.Security.Cryptography.CryptoStream(memoryStream,
                                                                                                                        cryptoTransform,
                                                                                                                        System.Security.Cryptography.CryptoStreamMode.Write);
                // The ciphertext is read from source, and the plaintext builds up in memoryStream
                // as it is written through the decryptor.
                Byte[] array3 = (Byte[])ToByteArray(source);
                WriteStream(cryptoStream,
                            array3,
                            0,
                            array3.Length);
                // FlushFinalBlock is where padding is checked and removed, so the last plaintext
                // bytes appear in memoryStream only after it.
                cryptoStream.FlushFinalBlock();
                Byte[] array4 = (Byte[])ToByteArray(memoryStream);
                CloseStream(memoryStream);
                CloseStream(cryptoStream);
                return array4;
            }
            catch
            {
                return new Byte[1];
            }
        }
    }
}
