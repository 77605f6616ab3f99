/*
 * Turns encrypted or signed byte blobs into parsed field and licence state held by
 * CryptoTransformer. Each loading path reads a file or takes a byte array, decrypts it with a
 * fresh AesFileCipher, and wraps the plaintext in a ChannelState. The wrapper is then parsed
 * either into fields, followed by making file fields relative to the source path, or into licence
 * data via ReadLicense. Signed input is an encrypted envelope whose payload is checked against an
 * RSA signature using the owner's Provider; a failed check or any exception resets this instance's
 * Provider to a new AlgorithmHolder. Static helpers near the end are thin cast-and-call wrappers
 * over framework members.
 */
using System;
using System.Collections;
using System.Drawing;
using System.IO;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using Cryptography.Resources;

namespace HardwareInfo {
    internal sealed partial class AesFileCipher {
        internal sealed partial class CryptoTransformer {
            /// <summary>
            /// Reads the whole file into memory and decrypts it, so the parsed state never touches
            /// the file again; path resolution runs last because it rewrites fields the parse just
            /// filled.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            public void LoadEncryptedFields(string path) {
                FileStream file = new FileStream(path, FileMode.Open, FileAccess.Read);
                file.Position = 0L;
                byte[] content = new byte[file.Length];
                file.Read(content, 0, content.Length);
                CloseStream(file);
                // The ciphertext is copied into a memory stream because DecryptStream takes a
                // stream rather than the raw array.
                MemoryStream input = new MemoryStream();
                input.Write(content, 0, content.Length);
                AesFileCipher cipher = new AesFileCipher();
                byte[] decrypted = cipher.DecryptStream(input, true);
                // Plaintext is copied into its own stream, sized exactly to the decrypted length
                // and rewound to 0, so ChannelState reads from the first byte.
                MemoryStream output = new MemoryStream(decrypted.Length);
                output.Position = 0L;
                output.Write(decrypted, 0, decrypted.Length);
                output.Position = 0L;
                ChannelState state = new ChannelState(output);
                CloseStream(output);
                yrFrc2WGHE(state);
                ResolveFieldPaths(path);
            }

            /// <summary>
            /// Same decrypt-and-parse sequence as LoadEncryptedFields, but for bytes already in
            /// memory; no path resolution follows, since there is no file location to resolve
            /// against.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            public void DecryptBytes(byte[] e) {
                MemoryStream input = new MemoryStream();
                input.Write(e, 0, e.Length);
                AesFileCipher cipher = new AesFileCipher();
                byte[] decrypted = cipher.DecryptStream(input, true);
                MemoryStream output = new MemoryStream(decrypted.Length);
                output.Position = 0L;
                output.Write(decrypted, 0, decrypted.Length);
                output.Position = 0L;
                ChannelState state = new ChannelState(output);
                output.Close();
                yrFrc2WGHE(state);
            }

            /// <summary>
            /// For unsigned data this decrypts and hands the wrapper to ReadLicense. For signed
            /// data it decrypts an envelope, takes a base64 payload and a signature from one of its
            /// elements, and verifies them with the owner's RSA provider before recursing on the
            /// payload as unsigned.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            public void ProcessBlob(byte[] data, bool signed, CryptoTransformer owner) {
                if (!signed) {
                    MemoryStream input = new MemoryStream();
                    input.Write(data, 0, data.Length);
                    AesFileCipher cipher = new AesFileCipher();
                    byte[] decrypted = cipher.DecryptStream(input, true);
                    MemoryStream output = new MemoryStream(decrypted.Length);
                    output.Position = 0L;
                    output.Write(decrypted, 0, decrypted.Length);
                    output.Position = 0L;
                    ChannelState state = new ChannelState(output);
                    CloseStream(output);
                    ReadLicense(state);
                    // Records whether the blob came in signed; for an unsigned call this is false.
                    IsVisible = signed;
                    return;
                }

                MemoryStream signedInput = new MemoryStream();
                signedInput.Write(data, 0, data.Length);
                AesFileCipher signedCipher = new AesFileCipher();
                byte[] envelope = signedCipher.DecryptStream(signedInput, true);
                MemoryStream envelopeStream = new MemoryStream(envelope.Length);
                envelopeStream.Position = 0L;
                envelopeStream.Write(envelope, 0, envelope.Length);
                envelopeStream.Position = 0L;
                ChannelState envelopeState = new ChannelState(envelopeStream);
                CloseStream(envelopeStream);
                // The envelope's sections are searched for one element, and the payload and
                // signature are read from it by lookup keys.
                ReportElement element = (ReportElement)o40aRf0YMveIbETieU6(envelopeState.Sections(), LookupString(12142));
                // The payload is stored as base64 text, so it is decoded back to the inner
                // encrypted bytes before verification.
                byte[] payload = Convert.FromBase64String((string)kaku010bFI4hNNZM4Aj(element, LookupString(12190)));
                byte[] signature = (byte[])XdAuWd043L5BnC5HGqe(kaku010bFI4hNNZM4Aj(element, LookupString(12220)));
                // Verification uses owner.Provider, not this instance's, so the caller chooses
                // which key checks the signature. On success the payload is processed as unsigned:
                // e.g. ProcessBlob(x, true, o) runs ProcessBlob(payload, false, o), which sets
                // IsVisible false, after which the outer call sets it back to true.
                if (zsq6fB0DKMe5Pd1INGx(GetProvider(owner.Provider), payload, signature)) {
                    ProcessBlob(payload, false, owner);
                } else {
                    // On a bad signature any existing RSA provider is cleared before the holder is
                    // replaced, so the old key material is not kept.
                    if (Provider != null && GetProvider(Provider) != null) {
                        ClearProvider(Provider.GetRsaProvider());
                    }

                    Provider = new AlgorithmHolder();
                }

                // Reached on both the verified and rejected branches, so IsVisible ends true even
                // when the signature check failed.
                IsVisible = signed;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            public ChannelState CreateWrapper(byte[] e) {
                MemoryStream input = new MemoryStream();
                input.Write(e, 0, e.Length);
                AesFileCipher cipher = new AesFileCipher();
                byte[] decrypted = cipher.DecryptStream(input, true);
                MemoryStream output = new MemoryStream(decrypted.Length);
                output.Position = 0L;
                output.Write(decrypted, 0, decrypted.Length);
                output.Position = 0L;
                ChannelState state = new ChannelState(output);
                return state;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            public void ReadFile(string path, bool signed, CryptoTransformer owner) {
                try {
                    FileStream file = new FileStream(path, FileMode.Open, FileAccess.Read);
                    file.Position = 0L;
                    byte[] content = new byte[file.Length];
                    file.Read(content, 0, content.Length);
                    file.Close();
                    ProcessBlob(content, signed, owner);
                } catch {
                    if (Provider != null && GetProvider(Provider) != null) {
                        ClearProvider(GetProvider(Provider));
                    }

                    Provider = new AlgorithmHolder();
                }
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            public void ProcessSafely(byte[] data, bool signed, CryptoTransformer owner) {
                try {
                    ProcessBlob(data, signed, owner);
                } catch {
                    if (Provider != null && Provider.GetRsaProvider() != null) {
                        ClearProvider(GetProvider(Provider));
                    }

                    Provider = new AlgorithmHolder();
                }
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            public ChannelState OpenWrapper(string path) {
                FileStream file = new FileStream(path, FileMode.Open, FileAccess.Read);
                file.Position = 0L;
                byte[] content = new byte[file.Length];
                file.Read(content, 0, content.Length);
                file.Close();
                return CreateWrapper(content);
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            public void LoadFields(string path) {
                yrFrc2WGHE(new ChannelState(path));
                ResolveFieldPaths(path);
            }

            /// <summary>
            /// Each non-empty file-related field is rewritten by ResolvePath against the source
            /// file path, and empty fields are left as they are. Fields are expected to be non-null
            /// here, because .Length is read on each of them directly.
            /// </summary>
            private void ResolveFieldPaths(string path) {
                if (Checksum.Length > 0) {
                    Checksum = ResolvePath(path, Checksum);
                }

                if (PrimaryText.Length > 0) {
                    PrimaryText = ResolvePath(path, PrimaryText);
                }

                if (Password.Length > 0) {
                    Password = ResolvePath(path, Password);
                }

                if (Footer.Length > 0) {
                    Footer = ResolvePath(path, Footer);
                }

                if (ExtraText.Length > 0) {
                    ExtraText = ResolvePath(path, ExtraText);
                }

                if (BackupText.Length > 0) {
                    BackupText = ResolvePath(path, BackupText);
                }
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            static CryptoTransformer() {
                Xf0esp0kcdHgNSUd8uB();
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static object LookupString(int e) {
                object o = EmbeddedResourceLoader.DecryptResourceString(e);
                return o;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static DateTime GetCurrentTime() {
                DateTime result = DateTime.Now;
                return result;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static Color GetDefaultColor() {
                Color result = Color.White;
                return result;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static bool AlwaysTrue() {
                return true;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static bool AlwaysFalse() {
                return false;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static object GetProvider(object e) {
                object result = ((AlgorithmHolder)e).GetRsaProvider();
                return result;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static void ClearProvider(object e) {
                ((AsymmetricAlgorithm)e).Clear();
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static void ConfigureStore(object e, object o, object @as, object by) {
                ((ReportElement)e).TJdTc9B857((string)o, (string)@as, (string)by);
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static object GetHolderState(object e) {
                object result = ((AlgorithmHolder)e).tmapPgbym2();
                return result;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static object JoinTwoStrings(object e, object o) {
                object result = (string)e + (string)o;
                return result;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static object GetTableEnumerator(object e) {
                object enumerator = ((Hashtable)e).GetEnumerator();
                return enumerator;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static object ReplaceText(object e, object o, object @as) {
                object result = ((string)e).Replace((string)o, (string)@as);
                return result;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static object GetEntryValue(object e) {
                object result = ((IDictionaryEnumerator)e).Value;
                return result;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static object JoinAllStrings(object e) {
                object result = string.Concat((string[])e);
                return result;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static object GetWrapperText(object e) {
                object result = ((ChannelState)e).Sections();
                return result;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static void AttachStore(object e, object o) {
                ((CollectionAdapter)e).mf5TZBLggy((ReportElement)o);
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static object JoinThreeStrings(object e, object o, object @as) {
                object result = (string)e + (string)o + (string)@as;
                return result;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static object ConvertColor(Color e) {
                object result = ColorNames.ColorToHex(e);
                return result;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static object ToBase64Text(object e) {
                object result = Convert.ToBase64String((byte[])e);
                return result;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static object StreamToBytes(object e) {
                object result = ((MemoryStream)e).ToArray();
                return result;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static void CloseStream(object e) {
                ((Stream)e).Close();
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static object GetEntryKey(object e) {
                object result = ((IDictionaryEnumerator)e).Key;
                return result;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static bool AdvanceEnumerator(object e) {
                return ((IEnumerator)e).MoveNext();
            }
        }
    }
}
