/*
 * Builds license-style documents from this object's state and turns them into byte arrays or
 * files. CreateDocument gathers the flags, key, expiry, payload, archive and attributes into one
 * record. The Get*Bytes methods and EncodeDocument serialize a document into a MemoryStream and
 * hand it to a HardwareInventory instance for ApplyTransform or EncryptStream2. SaveDocument
 * writes the document bytes inside a WrapBytes envelope, while SaveBasic writes the Build(false,
 * false) bytes as they are. ToRelativePath and ToAbsolutePath convert paths against a base
 * directory and fall back to the unchanged value on any exception.
 */
using System;
using System.Collections;
using System.IO;
using System.Runtime.CompilerServices;
namespace ConfigParsing
{
	internal sealed partial class HardwareInventory
	{
		internal sealed partial class ChunkBuffer
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			public Document CreateDocument()
			{
				Document document = new Document();
				LicenseRecord record = new LicenseRecord((string)GetStringResource(12018));
				// The key becomes text by formatting each byte with the same format resource that
				// the archive loop uses below.
				string keyText = string.Empty;
				for (int i = 0; i < KeyHolder.GetBytes().Length; i++)
				{
					keyText += ((byte[])GetKeyValue(KeyHolder))[i].ToString(ResourceLookup.StringResources.GetString(1632));
				}
				AddKeyEntry(record, GetStringResource(8842), keyText, string.Empty);
				AddKeyEntry(record, ResourceLookup.StringResources.GetString(10016), HasExpiry.ToString(), string.Empty);
				int year = ExpiryDate.Year;
				// The year, month and day are formatted separately and joined with no separator.
				// Month and day share one format resource.
				string yearText = year.ToString((string)GetStringResource(1640));
				int month = ExpiryDate.Month;
				string monthText = month.ToString(ResourceLookup.StringResources.GetString(1648));
				int day = ExpiryDate.Day;
				AddKeyEntry(record, ResourceLookup.StringResources.GetString(10058), string.Concat(yearText, monthText, day.ToString((string)GetStringResource(1648))), string.Empty);
				AddKeyEntry(record, GetStringResource(11070), ThI3YlUSCO.ToString(), string.Empty);
				AddKeyEntry(record, GetStringResource(9860), IsEnabled.ToString(), string.Empty);
				AddKeyEntry(record, ResourceLookup.StringResources.GetString(9898), IsLocked.ToString(), string.Empty);
				AddKeyEntry(record, GetStringResource(9936), IsRevoked.ToString(), string.Empty);
				AddKeyEntry(record, GetStringResource(9978), IsOffline.ToString(), string.Empty);
				record.AddEntry((string)GetStringResource(11120), IsSigned.ToString(), string.Empty);
				AddKeyEntry(record, ResourceLookup.StringResources.GetString(11174), Kind.ToString(), string.Empty);
				AddKeyEntry(record, GetStringResource(11224), TrialDays.ToString(), string.Empty);
				AddKeyEntry(record, GetStringResource(10856), IsBeta.ToString(), string.Empty);
				// Each call puts new bytes from a fresh ByteSource into PayloadBytes before they
				// are Base64-encoded, so the instance keeps the last payload this method produced.
				PayloadBytes = new ByteSource().GetBytes();
				AddKeyEntry(record, GetStringResource(12054), ToBase64(PayloadBytes), string.Empty);
				record.AddEntry(ResourceLookup.StringResources.GetString(10918), IsValid.ToString(), string.Empty);
				AddKeyEntry(record, GetStringResource(10990), IsTrial.ToString(), string.Empty);
				AddKeyEntry(record, GetStringResource(10546), MaxUsers.ToString(), string.Empty);
				AddKeyEntry(record, GetStringResource(10594), MaxSeats.ToString(), string.Empty);
				MemoryStream memoryStream = new MemoryStream();
				StreamWriter streamWriter = new StreamWriter(memoryStream);
				// Archive is serialized into memory, and its bytes are turned into text one byte
				// at a time before the writer and stream are closed.
				WriteKeyDocument(Archive, streamWriter);
				byte[] archiveBytes = memoryStream.ToArray();
				string archiveText = string.Empty;
				for (int j = 0; j < archiveBytes.Length; j++)
				{
					archiveText += archiveBytes[j].ToString((string)GetStringResource(1632));
				}
				CloseWriter(streamWriter);
				CloseStream(memoryStream);
				record.AddEntry((string)GetStringResource(12102), archiveText, string.Empty);
				AddKeyEntry(record, GetStringResource(11974), LicenseeName, string.Empty);
				string attributesText = string.Empty;
				// An empty Attributes table leaves attributesText empty; the final replacement at
				// the end still runs on it.
				IDictionaryEnumerator enumerator = (IDictionaryEnumerator)GetHashtableEnumerator(Attributes);
				while (AdvanceEnumerator(enumerator))
				{
					string[] parts = new string[5];
					parts[0] = attributesText;
					// Two replacements run on the key: first 9006 to 9012, then separator text
					// 2460 to 9028. Separator text inside a key is therefore replaced before the
					// separator itself is appended after it.
					parts[1] = (string)ReplaceText(ReplaceText(GetEntryKey(enumerator).ToString(), ResourceLookup.StringResources.GetString(9006), GetStringResource(9012)), GetStringResource(2460), GetStringResource(9028));
					parts[2] = ResourceLookup.StringResources.GetString(2460);
					// The value gets the same two replacements as the key. Each entry then adds
					// key, separator, value and separator to the text gathered so far.
					parts[3] = (string)ReplaceText(ReplaceText(GetEntryValue(enumerator).ToString(), GetStringResource(9006), GetStringResource(9012)), GetStringResource(2460), GetStringResource(9028));
					parts[4] = (string)GetStringResource(2460);
					attributesText = (string)JoinStrings(parts);
				}
				// This replacement runs once over the whole joined text, after every entry has
				// been appended.
				attributesText = (string)ReplaceText(attributesText, GetStringResource(9044), GetStringResource(9050));
				record.AddEntry((string)GetStringResource(9056), attributesText, string.Empty);
				AttachConfig(GetDocument(document), record);
				return document;
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			public byte[] GetBasicBytes()
			{
				// The flag pair (false, false) here matches GetExtendedBytes (true, false) and
				// GetAlternateBytes (false, true), so the three differ in their Build call and in
				// the final step.
				Document document = Build(false, false);
				MemoryStream memoryStream = new MemoryStream();
				StreamWriter streamWriter = new StreamWriter(memoryStream);
				WriteKeyDocument(document, streamWriter);
				HardwareInventory inventory = new HardwareInventory();
				return (byte[])ApplyTransform(inventory, memoryStream, true);
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			public byte[] GetExtendedBytes()
			{
				Document document = Build(true, false);
				MemoryStream memoryStream = new MemoryStream();
				StreamWriter streamWriter = new StreamWriter(memoryStream);
				WriteKeyDocument(document, streamWriter);
				HardwareInventory inventory = new HardwareInventory();
				// Unlike the basic and alternate variants, this one finishes with EncryptStream2
				// instead of ApplyTransform.
				return inventory.EncryptStream2(memoryStream, true);
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			public byte[] GetAlternateBytes()
			{
				Document document = Build(false, true);
				MemoryStream memoryStream = new MemoryStream();
				StreamWriter streamWriter = new StreamWriter(memoryStream);
				WriteKeyDocument(document, streamWriter);
				HardwareInventory inventory = new HardwareInventory();
				return (byte[])ApplyTransform(inventory, memoryStream, true);
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			public byte[] GetDocumentBytes()
			{
				Document document = CreateDocument();
				MemoryStream memoryStream = new MemoryStream();
				StreamWriter streamWriter = new StreamWriter(memoryStream);
				// The document comes from CreateDocument and is written with its own WriteTo, not
				// with WriteKeyDocument.
				document.WriteTo(streamWriter);
				HardwareInventory inventory = new HardwareInventory();
				return (byte[])ApplyTransform(inventory, memoryStream, true);
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			public static byte[] EncodeDocument(Document document)
			{
				MemoryStream memoryStream = new MemoryStream();
				StreamWriter streamWriter = new StreamWriter(memoryStream);
				document.WriteTo(streamWriter);
				HardwareInventory inventory = new HardwareInventory();
				return inventory.EncryptStream2(memoryStream, true);
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			public void SaveDocument(string path)
			{
				byte[] array = GetDocumentBytes();
				// The transformed document bytes are wrapped in a second envelope before writing.
				// FileMode.Create replaces any existing file.
				array = WrapBytes(array);
				FileStream fileStream = new FileStream(path, FileMode.Create, FileAccess.ReadWrite);
				WriteBytes(fileStream, array, 0, array.Length);
				CloseStream(fileStream);
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			public byte[] WrapBytes(byte[] raw)
			{
				Document document = new Document();
				// The envelope record holds two Base64 entries: the raw bytes and the mQn3e4c1Gf
				// field.
				LicenseRecord record = new LicenseRecord((string)GetStringResource(12142));
				AddKeyEntry(record, GetStringResource(12190), ToBase64(raw), string.Empty);
				AddKeyEntry(record, GetStringResource(12220), ToBase64(mQn3e4c1Gf), string.Empty);
				((IReportWriter)GetDocument(document)).AddRecord(record);
				MemoryStream memoryStream = new MemoryStream();
				StreamWriter streamWriter = new StreamWriter(memoryStream);
				WriteKeyDocument(document, streamWriter);
				HardwareInventory inventory = new HardwareInventory();
				// ApplyTransform is given false here, while every other ApplyTransform call in
				// this class passes true.
				return (byte[])ApplyTransform(inventory, memoryStream, false);
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			public void SaveBasic(string path)
			{
				// Unlike SaveDocument, these bytes are written without a WrapBytes envelope.
				byte[] array = GetBasicBytes();
				FileStream fileStream = new FileStream(path, FileMode.Create, FileAccess.ReadWrite);
				WriteBytes(fileStream, array, 0, array.Length);
				CloseStream(fileStream);
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			public string ToRelativePath(string path, string val)
			{
				string result;
				try
				{
					// Two resource strings are removed from val, which is then normalized,
					// lowercased and given suffix 12270. The match succeeds when IndexOfText finds
					// the equally prepared base path in it.
					if (IndexOfText(ConcatStrings(ToLowerCase(NormalizePath(ReplaceText(ReplaceText(val, ResourceLookup.StringResources.GetString(12258), string.Empty), ResourceLookup.StringResources.GetString(12264), string.Empty))), GetStringResource(12270)), ToLowerCase(ConcatStrings(NormalizePath(path), GetStringResource(12270)))) >= 0)
					{
						// The cut uses the original val and the length of the normalized path. For
						// example, if normalizing leaves path "C:\Proj" unchanged (length 7), val
						// "C:\Proj\a\b.txt" becomes "\a\b.txt", and trimming yields "a\b.txt".
						object rest = SubstringFrom(val, GetLength(NormalizePath(path)));
						char[] separator = new char[1]
						{
							'\\'
						};
						result = (string)TrimStartChars(rest, separator);
					}
					else
					{
						result = val;
					}
				}
				catch
				{
					// Any exception during matching or cutting returns val unchanged.
					result = val;
				}
				return result;
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			public string ToAbsolutePath(string path, string val)
			{
				string result;
				try
				{
					// A value starting with '<' is returned as is and never joined to the base
					// path.
					if (val != null && GetLength(val) > 0 && CharAt(val, 0) == '<')
					{
						result = val;
					}
					else if (Path.IsPathRooted(((string)ReplaceText(val, GetStringResource(12258), string.Empty)).Replace((string)GetStringResource(12264), string.Empty)))
					{
						result = val;
					}
					else
					{
						// A relative val is joined after the normalized base with a backslash. For
						// example, path "C:\Proj" and val "a.txt" give "C:\Proj\a.txt" if
						// normalizing leaves the path unchanged.
						result = (string)ConcatParts(NormalizePath(path), '\\', val);
					}
				}
				catch
				{
					result = val;
				}
				return result;
			}
		}
	}
}
