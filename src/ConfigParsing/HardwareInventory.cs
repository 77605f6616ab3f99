/*
 * Hashes text into digests and builds identifier strings from parts that helper methods fetch. The
 * four ComputeDigest methods encode text and hash it with SHA256CryptoServiceProvider. If that
 * constructor throws, they fall back to another algorithm, then return the raw hash or a text form
 * of it. The BuildCode methods append parts chosen by four flags in a fixed order and insert
 * resource 990 only between parts. BuildCodeFromDigests chains hashes, so a skipped part is
 * replaced by bytes from a digest of the code built so far.
 */
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace ConfigParsing
{
	internal sealed partial class HardwareInventory
	{
		/// <summary>
		/// Encodes with Encoding.Unicode directly, while the sibling methods ask
		/// GetUnicodeEncoding, and turns the hash into text through CompressAndEncode.
		/// </summary>
		public static string ComputeDigestText(string text)
		{
			byte[] data = null, hash = null;
			HashAlgorithm algorithm = null;

			data = (byte[])HardwareInventory.EncodeText(Encoding.Unicode, text);
			// If the CryptoServiceProvider cannot be constructed, CreateSha256 supplies the
			// algorithm instead, so hashing still goes ahead.
			try
			{
				algorithm = new SHA256CryptoServiceProvider();
			}
			catch
			{
				algorithm = (HashAlgorithm)HardwareInventory.CreateSha256();
			}
			hash = (byte[])HardwareInventory.ComputeHashOf(algorithm, data);
			return HardwareInventory.CompressAndEncode(hash);
		}

		public static byte[] ComputeDigestBytes(string text)
		{
			byte[] data = null;
			HashAlgorithm algorithm = null;

			data = (byte[])HardwareInventory.EncodeText(HardwareInventory.GetUnicodeEncoding(), text);
			try
			{
				algorithm = new SHA256CryptoServiceProvider();
			}
			catch
			{
				algorithm = (HashAlgorithm)HardwareInventory.CreateSha256();
			}
			return (byte[])HardwareInventory.ComputeHashOf(algorithm, data);
		}

		/// <summary>
		/// Works like ComputeDigestBytes except that ReverseArray is applied to the encoded bytes
		/// before hashing, so the two methods are not interchangeable for the same text.
		/// </summary>
		public static byte[] ComputeDigestBytesChecked(string text)
		{
			byte[] data = null;
			HashAlgorithm algorithm = null;

			data = (byte[])HardwareInventory.EncodeText(HardwareInventory.GetUnicodeEncoding(), text);
			HardwareInventory.ReverseArray(data);
			try
			{
				algorithm = new SHA256CryptoServiceProvider();
			}
			catch
			{
				algorithm = (HashAlgorithm)HardwareInventory.CreateSha256();
			}
			return (byte[])HardwareInventory.ComputeHashOf(algorithm, data);
		}

		/// <summary>
		/// The fallback here is the library's SHA256.Create rather than CreateSha256, and the hash
		/// is handed to ToBase64Text.
		/// </summary>
		public static string ComputeDigestHex(string text)
		{
			byte[] data = null, hash = null;
			HashAlgorithm algorithm = null;

			data = (byte[])HardwareInventory.EncodeText(HardwareInventory.GetUnicodeEncoding(), text);
			try
			{
				algorithm = new SHA256CryptoServiceProvider();
			}
			catch
			{
				algorithm = SHA256.Create();
			}
			hash = (byte[])HardwareInventory.ComputeHashOf(algorithm, data);
			return (string)HardwareInventory.ToBase64Text(hash);
		}

		/// <summary>
		/// FetchKeyPart1 supplies the document and ChunkBuffer.ToBytes serializes it.
		/// FileMode.Create makes a new file or replaces the contents of an existing one.
		/// </summary>
		public static void SaveDocumentToFile(string path)
		{
			Document document = (Document)HardwareInventory.FetchKeyPart1();
			byte[] bytes = HardwareInventory.ChunkBuffer.ToBytes(document);
			FileStream stream = new FileStream(path, FileMode.Create, FileAccess.ReadWrite);
			stream.Write(bytes, 0, bytes.Length);
			HardwareInventory.CloseStream(stream);
		}

		/// <summary>
		/// Appends key part 2, the adapter name, the composite key and key part 3, in that order,
		/// for each flag that is set. With flags false, true, true, false the result is adapter
		/// name, separator, composite key. With all four flags false it returns an empty string.
		/// </summary>
		internal static string BuildCodeA(bool first, bool second, bool third, bool fourth)
		{
			string code = "";
			if (first)
			{
				code = (string)HardwareInventory.FetchKeyPart2();
			}
			if (second)
			{
				// The separator depends on the text built so far, not on the earlier flag, so an
				// empty earlier part adds no leading separator.
				if (HardwareInventory.GetTextLength(code) > 0)
				{
					code = (string)HardwareInventory.ConcatStrings(code, HardwareInventory.ResolveInt(990));
				}
				code += HardwareInventory.QueryAdapterName();
			}
			if (third)
			{
				if (HardwareInventory.GetTextLength(code) > 0)
				{
					code += (string)HardwareInventory.ResolveInt(990);
				}
				code = (string)HardwareInventory.ConcatStrings(code, HardwareInventory.GetCompositeKey());
			}
			if (fourth)
			{
				if (HardwareInventory.GetTextLength(code) > 0)
				{
					code += (string)HardwareInventory.ResolveInt(990);
				}
				code = (string)HardwareInventory.ConcatStrings(code, HardwareInventory.FetchKeyPart3());
			}
			return code;
		}

		/// <summary>
		/// Same pattern as BuildCodeA, with parts taken from key parts 4, 5, 6 and 3.
		/// </summary>
		internal static string BuildCodeB(bool first, bool second, bool third, bool fourth)
		{
			string code = "";
			if (first)
			{
				code = (string)HardwareInventory.FetchKeyPart4();
			}
			if (second)
			{
				// Uses code.Length directly where the other branches call GetTextLength.
				if (code.Length > 0)
				{
					code += (string)HardwareInventory.ResolveInt(990);
				}
				code = (string)HardwareInventory.ConcatStrings(code, HardwareInventory.FetchKeyPart5());
			}
			if (third)
			{
				if (HardwareInventory.GetTextLength(code) > 0)
				{
					code = (string)HardwareInventory.ConcatStrings(code, HardwareInventory.ResolveInt(990));
				}
				code += (string)HardwareInventory.FetchKeyPart6();
			}
			if (fourth)
			{
				if (HardwareInventory.GetTextLength(code) > 0)
				{
					code += (string)HardwareInventory.ResolveInt(990);
				}
				code += (string)HardwareInventory.FetchKeyPart3();
			}
			return code;
		}

		/// <summary>
		/// Appends key part 2, key part 7, the fingerprint and key part 4. The second separator
		/// comes from ResourceLookup.StringResources.GetString(990) rather than ResolveInt(990).
		/// </summary>
		internal static string BuildCodeC(bool first, bool second, bool third, bool fourth)
		{
			string code = "";
			if (first)
			{
				code = (string)HardwareInventory.FetchKeyPart2();
			}
			if (second)
			{
				if (HardwareInventory.GetTextLength(code) > 0)
				{
					code = (string)HardwareInventory.ConcatStrings(code, ResourceLookup.StringResources.GetString(990));
				}
				code = (string)HardwareInventory.ConcatStrings(code, HardwareInventory.FetchKeyPart7());
			}
			if (third)
			{
				if (HardwareInventory.GetTextLength(code) > 0)
				{
					code += (string)HardwareInventory.ResolveInt(990);
				}
				code = (string)HardwareInventory.ConcatStrings(code, HardwareInventory.BuildFingerprint());
			}
			if (fourth)
			{
				if (HardwareInventory.GetTextLength(code) > 0)
				{
					code += (string)HardwareInventory.ResolveInt(990);
				}
				code = (string)HardwareInventory.ConcatStrings(code, HardwareInventory.FetchKeyPart4());
			}
			return code;
		}

		/// <summary>
		/// Has the same first three parts as BuildCodeC but ends with ReadWmiResult instead of key
		/// part 4.
		/// </summary>
		internal static string BuildCodeD(bool first, bool second, bool third, bool fourth)
		{
			string code = "";
			if (first)
			{
				code = (string)HardwareInventory.FetchKeyPart2();
			}
			if (second)
			{
				if (HardwareInventory.GetTextLength(code) > 0)
				{
					code += (string)HardwareInventory.ResolveInt(990);
				}
				code += (string)HardwareInventory.FetchKeyPart7();
			}
			if (third)
			{
				if (HardwareInventory.GetTextLength(code) > 0)
				{
					code = (string)HardwareInventory.ConcatStrings(code, HardwareInventory.ResolveInt(990));
				}
				code += HardwareInventory.BuildFingerprint();
			}
			if (fourth)
			{
				if (HardwareInventory.GetTextLength(code) > 0)
				{
					code = (string)HardwareInventory.ConcatStrings(code, HardwareInventory.ResolveInt(990));
				}
				code += HardwareInventory.ReadWmiResult();
			}
			return code;
		}

		/// <summary>
		/// Runs four stages and then a final one. Each stage either digests its own source part or,
		/// when its flag is false, digests the code built so far. It appends two bytes of that
		/// digest, formatted with resource 996, plus the separator. Because the false branches hash
		/// the current code, every earlier stage affects later ones, and reordering stages changes
		/// the result.
		/// </summary>
		internal static string BuildCodeFromDigests(bool first, bool second, bool third, bool fourth)
		{
			string code = "";
			byte[] keyDigest = default(byte[]), adapterDigest = default(byte[]), codeDigest = default(byte[]), fingerprintDigest = default(byte[]), extendedDigest = default(byte[]), extraDigest = default(byte[]), textDigest = default(byte[]), finalDigest = default(byte[]);

			// Runs before any digest is taken, on every call.
			HardwareInventory.SetMachineKeyStore(true);
			if (first)
			{
				// The digest must hold at least 12 bytes here, and at least 16 where a later
				// branch reads index 15.
				keyDigest = (byte[])HardwareInventory.ToLibraryBytes(((Encoding)HardwareInventory.GetUnicodeEncoding()).GetBytes((string)HardwareInventory.FetchKeyPart2()));
				code = (string)HardwareInventory.ConcatStrings(code, keyDigest[3].ToString((string)HardwareInventory.ResolveInt(996)));
				code = (string)HardwareInventory.ConcatThree(code, keyDigest[11].ToString(ResourceLookup.StringResources.GetString(996)), HardwareInventory.ResolveInt(990));
			}
			else
			{
				// A skipped first stage starts the code from resource 1004, so the later false
				// branches always have text to hash.
				code = (string)HardwareInventory.ResolveInt(1004);
			}

			if (second)
			{
				// This stage and the fourth use TransformBytes, while the others use
				// ToLibraryBytes. Swapping them changes the bytes picked.
				adapterDigest = ResourceLookup.StringResources.TransformBytes((byte[])HardwareInventory.EncodeText(HardwareInventory.GetUnicodeEncoding(), HardwareInventory.FetchKeyPart7()));
				code = (string)HardwareInventory.ConcatStrings(code, adapterDigest[3].ToString((string)HardwareInventory.ResolveInt(996)));
				code = (string)HardwareInventory.ConcatThree(code, adapterDigest[11].ToString(ResourceLookup.StringResources.GetString(996)), HardwareInventory.ResolveInt(990));
			}
			else
			{
				codeDigest = (byte[])HardwareInventory.ToLibraryBytes(HardwareInventory.EncodeText(HardwareInventory.GetUnicodeEncoding(), code));
				// Bytes 15 and 7 are taken here, in that order, rather than 3 and 11, so a skipped
				// part yields different positions than a present one.
				code = (string)HardwareInventory.ConcatStrings(code, codeDigest[15].ToString(ResourceLookup.StringResources.GetString(996)));
				code = string.Concat(code, codeDigest[7].ToString((string)HardwareInventory.ResolveInt(996)), (string)HardwareInventory.ResolveInt(990));
			}

			if (third)
			{
				fingerprintDigest = (byte[])HardwareInventory.ToLibraryBytes(HardwareInventory.EncodeText(HardwareInventory.GetUnicodeEncoding(), HardwareInventory.FetchKeyPart8()));
				code = (string)HardwareInventory.ConcatStrings(code, fingerprintDigest[3].ToString((string)HardwareInventory.ResolveInt(996)));
				code = (string)HardwareInventory.ConcatThree(code, fingerprintDigest[11].ToString((string)HardwareInventory.ResolveInt(996)), HardwareInventory.ResolveInt(990));
			}
			else
			{
				extendedDigest = (byte[])HardwareInventory.ToLibraryBytes(HardwareInventory.EncodeText(HardwareInventory.GetUnicodeEncoding(), code));
				// A skipped third stage picks bytes 2 and 14 of the digest of the current code.
				code = (string)HardwareInventory.ConcatStrings(code, extendedDigest[2].ToString((string)HardwareInventory.ResolveInt(996)));
				code = (string)HardwareInventory.ConcatThree(code, extendedDigest[14].ToString((string)HardwareInventory.ResolveInt(996)), HardwareInventory.ResolveInt(990));
			}

			if (fourth)
			{
				extraDigest = ResourceLookup.StringResources.TransformBytes((byte[])HardwareInventory.EncodeText(HardwareInventory.GetUnicodeEncoding(), HardwareInventory.FetchKeyPart9()));
				code = (string)HardwareInventory.ConcatStrings(code, extraDigest[3].ToString((string)HardwareInventory.ResolveInt(996)));
				code = (string)HardwareInventory.ConcatThree(code, extraDigest[11].ToString(ResourceLookup.StringResources.GetString(996)), HardwareInventory.ResolveInt(990));
			}
			else
			{
				// Uses Encoding.Unicode directly, not GetUnicodeEncoding, and picks bytes 1 and 9.
				textDigest = (byte[])HardwareInventory.ToLibraryBytes(Encoding.Unicode.GetBytes(code));
				code += textDigest[1].ToString((string)HardwareInventory.ResolveInt(996));
				code = (string)HardwareInventory.ConcatThree(code, textDigest[9].ToString((string)HardwareInventory.ResolveInt(996)), HardwareInventory.ResolveInt(990));
			}

			// The final digest covers the whole code. Bytes 1 and 9 are appended with no trailing
			// separator, so the result ends with two formatted bytes.
			finalDigest = ResourceLookup.StringResources.TransformBytes((byte[])HardwareInventory.EncodeText(HardwareInventory.GetUnicodeEncoding(), code));
			code += finalDigest[1].ToString((string)HardwareInventory.ResolveInt(996));
			code = (string)HardwareInventory.ConcatStrings(code, finalDigest[9].ToString((string)HardwareInventory.ResolveInt(996)));
			return code;
		}
	}
}
