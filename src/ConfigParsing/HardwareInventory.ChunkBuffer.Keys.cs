/*
 * Turns encrypted or plain configuration bytes into a Document and applies it with PopulateLicense
 * or LoadLicense. It also resets the key holder when a signed key blob fails its check. Byte input
 * from a file or an array is copied into a MemoryStream, run through a fresh HardwareInventory
 * (PpmK77tq3ZDhZedhNOy or DecryptMemoryStream), copied into a second stream and parsed. The
 * path-based loaders then pass six string members through Oa6OFV8cyM with that path. Key import
 * has two stages: the flagged branch checks a signature against target's KeyHolder and, on
 * success, calls itself again with the payload and the flag cleared.
 */
using System;
using System.Collections;
using System.Drawing;
using System.IO;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;

namespace ConfigParsing
{
  internal sealed partial class HardwareInventory
  {
    internal sealed partial class ChunkBuffer {
      /// <summary>
      /// Reads the whole file and transforms it with PpmK77tq3ZDhZedhNOy on a new
      /// HardwareInventory. It parses the result as a Document and applies it with PopulateLicense,
      /// then rewrites six string members using path.
      /// </summary>
      [MethodImpl(MethodImplOptions.NoInlining)]
      public void LoadFromFile(string path)
      {
        FileStream fileStream = new FileStream(path, FileMode.Open, FileAccess.Read);
        FVTFMhtV9pVH2uVwioc(fileStream, 0L);
        byte[] array = new byte[fileStream.Length];
        fileStream.Read(array, 0, array.Length);
        CloseStream(fileStream);
        byte[] cipherBytes = array;
        MemoryStream memoryStream = new MemoryStream();
        // The cipher bytes are copied into a stream because the transform takes a MemoryStream,
        // not an array.
        OdVgNYMOePdUYxOf7MG(memoryStream, cipherBytes, 0, cipherBytes.Length);
        HardwareInventory inventory = new HardwareInventory();
        // A new HardwareInventory is built for each call, so no state of this instance feeds the
        // transform.
        byte[] cfgBytes = (byte[])PpmK77tq3ZDhZedhNOy(inventory, memoryStream, true);
        // The second stream is sized to the result length and passed to FVTFMhtV9pVH2uVwioc with 0
        // both before and after the write, and only then parsed.
        MemoryStream memoryStream2 = new MemoryStream(cfgBytes.Length);
        FVTFMhtV9pVH2uVwioc(memoryStream2, 0L);
        OdVgNYMOePdUYxOf7MG(memoryStream2, cfgBytes, 0, cfgBytes.Length);
        FVTFMhtV9pVH2uVwioc(memoryStream2, 0L);
        Document document = new Document(memoryStream2);
        // The stream is closed right after construction and before PopulateLicense runs, so the
        // Document must already hold what it read.
        CloseStream(memoryStream2);
        PopulateLicense(document);
        // A member is rewritten only when prfvc7MrtLCePWQXhBU returns a positive value for it;
        // otherwise it keeps what PopulateLicense set. Oa6OFV8cyM gets the loaded path first and
        // the current value second.
        if (prfvc7MrtLCePWQXhBU(this.SeparatorText) > 0) {
          this.SeparatorText = Oa6OFV8cyM(path, this.SeparatorText);
        }
        if (prfvc7MrtLCePWQXhBU(this.FirstChunk) > 0) {
          this.FirstChunk = Oa6OFV8cyM(path, this.FirstChunk);
        }
        if (prfvc7MrtLCePWQXhBU(this.FooterText) > 0) {
          this.FooterText = Oa6OFV8cyM(path, this.FooterText);
        }
        if (prfvc7MrtLCePWQXhBU(this.P18O95TmpB) > 0) {
          this.P18O95TmpB = Oa6OFV8cyM(path, this.P18O95TmpB);
        }
        if (prfvc7MrtLCePWQXhBU(this.FourthChunk) > 0) {
          this.FourthChunk = Oa6OFV8cyM(path, this.FourthChunk);
        }
        if (prfvc7MrtLCePWQXhBU(this.DescriptionText) > 0) {
          this.DescriptionText = Oa6OFV8cyM(path, this.DescriptionText);
        }
      }

      /// <summary>
      /// Runs the same pipeline as LoadFromFile on an in-memory array, but uses DecryptMemoryStream
      /// and skips the path rewrite of the six members.
      /// </summary>
      [MethodImpl(MethodImplOptions.NoInlining)]
      public void TransformBytes(byte[] cfgBytes)
      {
        byte[] array = cfgBytes;
        MemoryStream memoryStream = new MemoryStream();
        OdVgNYMOePdUYxOf7MG(memoryStream, array, 0, array.Length);
        HardwareInventory inventory = new HardwareInventory();
        byte[] array2 = inventory.DecryptMemoryStream(memoryStream, true);
        MemoryStream memoryStream2 = new MemoryStream(array2.Length);
        FVTFMhtV9pVH2uVwioc(memoryStream2, 0L);
        memoryStream2.Write(array2, 0, array2.Length);
        FVTFMhtV9pVH2uVwioc(memoryStream2, 0L);
        Document document = new Document(memoryStream2);
        CloseStream(memoryStream2);
        PopulateLicense(document);
      }

      [MethodImpl(MethodImplOptions.NoInlining)]
      public void ImportKeyMaterial(byte[] cfgBytes, bool useOaep, ChunkBuffer target)
      {
        // With the flag false, the bytes are treated as the inner key document: they are
        // transformed, parsed and loaded with LoadLicense, with no signature check.
        if (!useOaep) {
          MemoryStream cipherStream = new MemoryStream();
          OdVgNYMOePdUYxOf7MG(cipherStream, cfgBytes, 0, cfgBytes.Length);
          HardwareInventory keyInventory = new HardwareInventory();
          byte[] keyBytes = (byte[])PpmK77tq3ZDhZedhNOy(keyInventory, cipherStream, true);
          MemoryStream keyStream = new MemoryStream(keyBytes.Length);
          FVTFMhtV9pVH2uVwioc(keyStream, 0L);
          OdVgNYMOePdUYxOf7MG(keyStream, keyBytes, 0, keyBytes.Length);
          FVTFMhtV9pVH2uVwioc(keyStream, 0L);
          Document keyDocument = new Document(keyStream);
          keyStream.Close();
          LoadLicense(keyDocument);
          // Stores false here. When this branch is reached through the nested call, the outer call
          // overwrites the value afterwards.
          UseOaepPadding = useOaep;
          return;
        }
        // With the flag true, the bytes are a wrapper. They are decrypted and parsed, and a record
        // is read from it that holds a Base64 payload and a signature, both fetched by resource
        // ids.
        MemoryStream memoryStream = new MemoryStream();
        OdVgNYMOePdUYxOf7MG(memoryStream, cfgBytes, 0, cfgBytes.Length);
        HardwareInventory inventory = new HardwareInventory();
        byte[] array = inventory.DecryptMemoryStream(memoryStream, true);
        MemoryStream memoryStream2 = new MemoryStream(array.Length);
        FVTFMhtV9pVH2uVwioc(memoryStream2, 0L);
        OdVgNYMOePdUYxOf7MG(memoryStream2, array, 0, array.Length);
        FVTFMhtV9pVH2uVwioc(memoryStream2, 0L);
        Document reader = new Document(memoryStream2);
        CloseStream(memoryStream2);
        LicenseRecord record = (LicenseRecord)ap0levMBaGMSK3UOq3Y(reader.FZVBOdAhQa(), GetStringResource(12142));
        byte[] payload = Convert.FromBase64String((string)IH4ckpMEbxhmYV0j7RV(record, GetStringResource(12190)));
        byte[] signature = (byte[])r4u5yBMzB5BDpoQZnYY(IH4ckpMEbxhmYV0j7RV(record, GetStringResource(12220)));
        // The check uses target's KeyHolder, not this instance's. Example: a wrapper that passes
        // leads to ImportKeyMaterial(payload, false, target), which loads the inner document into
        // this instance. Because that call passes false, the recursion stops after one level.
        if (CIu3CHtxGl6ZS5aKQLV(GetRsaAlgorithm(target.KeyHolder), payload, signature)) {
          ImportKeyMaterial(payload, false, target);
        } else {
          // On a failed check, this instance's key object is cleared and KeyHolder is replaced by
          // a new ByteSource, so the old key is no longer reachable.
          if (this.KeyHolder != null && GetRsaAlgorithm(this.KeyHolder) != null) {
            ((AsymmetricAlgorithm)GetRsaAlgorithm(this.KeyHolder)).Clear();
          }
          this.KeyHolder = new ByteSource();
        }
        // Set last, so UseOaepPadding ends as true even after the nested call stored false.
        UseOaepPadding = useOaep;
      }

      /// <summary>
      /// Transforms cipher bytes with PpmK77tq3ZDhZedhNOy and returns the parsed Document without
      /// applying it, leaving PopulateLicense or LoadLicense to the caller.
      /// </summary>
      [MethodImpl(MethodImplOptions.NoInlining)]
      public Document ReadKeyDocument(byte[] cipherCfg)
      {
        MemoryStream memoryStream = new MemoryStream();
        memoryStream.Write(cipherCfg, 0, cipherCfg.Length);
        HardwareInventory inventory = new HardwareInventory();
        byte[] cfgBytes = (byte[])PpmK77tq3ZDhZedhNOy(inventory, memoryStream, true);
        MemoryStream memoryStream2 = new MemoryStream(cfgBytes.Length);
        memoryStream2.Position = 0L;
        OdVgNYMOePdUYxOf7MG(memoryStream2, cfgBytes, 0, cfgBytes.Length);
        FVTFMhtV9pVH2uVwioc(memoryStream2, 0L);
        return new Document(memoryStream2);
      }

      /// <summary>
      /// Reads the key file and delegates to ImportKeyMaterial. Any exception, such as a missing
      /// file, a FormatException from bad Base64 or a transform failure, resets KeyHolder instead
      /// of propagating.
      /// </summary>
      [MethodImpl(MethodImplOptions.NoInlining)]
      public void TryImportKeyFile(string path, bool useOaep, ChunkBuffer target)
      {
        try {
          FileStream fileStream = new FileStream(path, FileMode.Open, FileAccess.Read);
          fileStream.Position = 0L;
          byte[] array = new byte[HCNwqKthNSIpOLlakwD(fileStream)];
          CSUp0Mt2v9m4p0Vnhiq(fileStream, array, 0, array.Length);
          fileStream.Close();
          ImportKeyMaterial(array, useOaep, target);
        } catch {
          // The guard calls tNKpSNevYR directly, which is the same member GetRsaAlgorithm reaches.
          if (this.KeyHolder != null && this.KeyHolder.tNKpSNevYR() != null) {
            ((AsymmetricAlgorithm)GetRsaAlgorithm(this.KeyHolder)).Clear();
          }
          this.KeyHolder = new ByteSource();
        }
      }

      /// <summary>
      /// Same reset-on-failure wrapper as TryImportKeyFile, for bytes already in memory.
      /// </summary>
      [MethodImpl(MethodImplOptions.NoInlining)]
      public void TryImportKey(byte[] cipherCfg, bool useOaep, ChunkBuffer target)
      {
        try {
          ImportKeyMaterial(cipherCfg, useOaep, target);
        } catch {
          if (this.KeyHolder != null && GetRsaAlgorithm(this.KeyHolder) != null) {
            this.KeyHolder.tNKpSNevYR().Clear();
          }
          this.KeyHolder = new ByteSource();
        }
      }

      /// <summary>
      /// Loads the file bytes and defers all parsing to ReadKeyDocument, so both share one
      /// transform path.
      /// </summary>
      [MethodImpl(MethodImplOptions.NoInlining)]
      public Document ReadKeyDocumentFile(string path)
      {
        FileStream fileStream = new FileStream(path, FileMode.Open, FileAccess.Read);
        FVTFMhtV9pVH2uVwioc(fileStream, 0L);
        byte[] array = new byte[HCNwqKthNSIpOLlakwD(fileStream)];
        CSUp0Mt2v9m4p0Vnhiq(fileStream, array, 0, array.Length);
        CloseStream(fileStream);
        return ReadKeyDocument(array);
      }

      /// <summary>
      /// Parses path directly as a Document, with no decryption, then applies the same six-member
      /// rewrite as LoadFromFile.
      /// </summary>
      [MethodImpl(MethodImplOptions.NoInlining)]
      public void ResolveTemplates(string path)
      {
        PopulateLicense(new Document(path));
        if (prfvc7MrtLCePWQXhBU(this.SeparatorText) > 0) {
          this.SeparatorText = Oa6OFV8cyM(path, this.SeparatorText);
        }
        if (prfvc7MrtLCePWQXhBU(this.FirstChunk) > 0) {
          this.FirstChunk = Oa6OFV8cyM(path, this.FirstChunk);
        }
        if (prfvc7MrtLCePWQXhBU(this.FooterText) > 0) {
          this.FooterText = Oa6OFV8cyM(path, this.FooterText);
        }
        if (prfvc7MrtLCePWQXhBU(this.P18O95TmpB) > 0) {
          this.P18O95TmpB = Oa6OFV8cyM(path, this.P18O95TmpB);
        }
        if (prfvc7MrtLCePWQXhBU(this.FourthChunk) > 0) {
          this.FourthChunk = Oa6OFV8cyM(path, this.FourthChunk);
        }
        if (prfvc7MrtLCePWQXhBU(this.DescriptionText) > 0) {
          this.DescriptionText = Oa6OFV8cyM(path, this.DescriptionText);
        }
      }

      /// <summary>
      /// Runs P7nC5PtHIrF8nnCvPBp once, before any member of ChunkBuffer is first used.
      /// </summary>
      [MethodImpl(MethodImplOptions.NoInlining)]
      static ChunkBuffer()
      {
        P7nC5PtHIrF8nnCvPBp();
      }

      /// <summary>
      /// Callers pass numeric ids such as 12142 and cast the returned object themselves.
      /// </summary>
      [MethodImpl(MethodImplOptions.NoInlining)]
      internal static object GetStringResource(int num) => ResourceLookup.StringResources.k87ixp2aD(num);

      [MethodImpl(MethodImplOptions.NoInlining)]
      internal static Color GetDefaultColor() => Color.White;

      /// <summary>
      /// Alpha is fixed at 255. FromArgb throws ArgumentException for a component outside 0–255.
      /// </summary>
      [MethodImpl(MethodImplOptions.NoInlining)]
      internal static Color MakeColor(int R, int G, int B) => Color.FromArgb(R, G, B);

      /// <summary>
      /// Returns local time, not UTC.
      /// </summary>
      [MethodImpl(MethodImplOptions.NoInlining)]
      internal static DateTime GetCurrentTime() => DateTime.Now;

      [MethodImpl(MethodImplOptions.NoInlining)]
      internal static bool GetTrue() => true;

      [MethodImpl(MethodImplOptions.NoInlining)]
      internal static bool GetFalse() => false;

      /// <summary>
      /// Callers cast the result to AsymmetricAlgorithm to call Clear. A source that is not a
      /// ByteSource throws InvalidCastException.
      /// </summary>
      [MethodImpl(MethodImplOptions.NoInlining)]
      internal static object GetRsaAlgorithm(object source) => ((ByteSource)source).tNKpSNevYR();

      /// <summary>
      /// Each argument is cast, so P_1 to P_3 must be strings or null.
      /// </summary>
      [MethodImpl(MethodImplOptions.NoInlining)]
      internal static void AddKeyEntry(object record, object P_1, object P_2, object P_3) => ((LicenseRecord)record).ns4Tic4bod((string)P_1, (string)P_2, (string)P_3);

      [MethodImpl(MethodImplOptions.NoInlining)]
      internal static object GetKeyValue(object source) => ((ByteSource)source).tmapPgbym2();

      [MethodImpl(MethodImplOptions.NoInlining)]
      internal static object ConcatStrings(object P_0, object P_1) => string.Concat((string)P_0, (string)P_1);

      /// <summary>
      /// Used with GetHashtableEnumerator and AdvanceEnumerator. Key may be read only after
      /// MoveNext has returned true, or InvalidOperationException is thrown.
      /// </summary>
      [MethodImpl(MethodImplOptions.NoInlining)]
      internal static object GetEntryKey(object enumerator) => ((IDictionaryEnumerator)enumerator).Key;

      [MethodImpl(MethodImplOptions.NoInlining)]
      internal static object ReplaceText(object text, object oldValue, object newValue) => ((string)text).Replace((string)oldValue, (string)newValue);

      [MethodImpl(MethodImplOptions.NoInlining)]
      internal static object GetEntryValue(object enumerator) => ((IDictionaryEnumerator)enumerator).Value;

      /// <summary>
      /// Null elements count as empty strings, but a null array throws ArgumentNullException.
      /// </summary>
      [MethodImpl(MethodImplOptions.NoInlining)]
      internal static object JoinStrings(object parts) => string.Concat((string[])parts);

      [MethodImpl(MethodImplOptions.NoInlining)]
      internal static object GetDocument(object document) => ((Document)document).FZVBOdAhQa();

      [MethodImpl(MethodImplOptions.NoInlining)]
      internal static object ConcatThreeStrings(object P_0, object P_1, object P_2) => string.Concat((string)P_0, (string)P_1, (string)P_2);

      [MethodImpl(MethodImplOptions.NoInlining)]
      internal static object FormatColorValue(Color color) => ApiProxies.ColorToHex(color);

      /// <summary>
      /// The writer must implement IReportWriter and the record must be a LicenseRecord, or the
      /// casts throw.
      /// </summary>
      [MethodImpl(MethodImplOptions.NoInlining)]
      internal static void AttachConfig(object writer, object record) => ((IReportWriter)writer).H9ZTJ0srTj((LicenseRecord)record);

      [MethodImpl(MethodImplOptions.NoInlining)]
      internal static object ToBase64(object bytes) => Convert.ToBase64String((byte[])bytes);

      /// <summary>
      /// The writer must be a TextWriter. Closing it is left to CloseWriter.
      /// </summary>
      [MethodImpl(MethodImplOptions.NoInlining)]
      internal static void WriteKeyDocument(object document, object writer) => ((Document)document).WriteTo((TextWriter)writer);

      [MethodImpl(MethodImplOptions.NoInlining)]
      internal static void CloseWriter(object writer) => ((TextWriter)writer).Close();

      /// <summary>
      /// Used to close both file and memory streams after their bytes have been copied or parsed.
      /// </summary>
      [MethodImpl(MethodImplOptions.NoInlining)]
      internal static void CloseStream(object stream) => ((Stream)stream).Close();

      [MethodImpl(MethodImplOptions.NoInlining)]
      internal static object GetHashtableEnumerator(object table) => ((Hashtable)table).GetEnumerator();

      /// <summary>
      /// Returns false once the table is exhausted, which ends the caller's loop.
      /// </summary>
      [MethodImpl(MethodImplOptions.NoInlining)]
      internal static bool AdvanceEnumerator(object enumerator) => ((IEnumerator)enumerator).MoveNext();

      /// <summary>
      /// Calls EncryptStream2 on the given inventory. The stream must be a MemoryStream.
      /// </summary>
      [MethodImpl(MethodImplOptions.NoInlining)]
      internal static object ApplyTransform(object inventory, object stream, bool flag) => ((HardwareInventory)inventory).EncryptStream2((MemoryStream)stream, flag);
    }
  }
}
