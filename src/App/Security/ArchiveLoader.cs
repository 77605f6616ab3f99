/*
 * Reads a sectioned text format into an ordered collection of records and writes it back out.
 * ArchiveReader pulls tokens from a Tokenizer, which is configured according to the ReadMode, and
 * sorts them into header comments and section records. WriteTo then replays the header comments,
 * each section header and that section's entries through an EntryWriter. IniParseException reports
 * a failure and adds position details when a tokenizer is attached.
 */
using System;
using System.Collections;
using System.IO;

namespace App.Security {
	internal sealed partial class ArchiveLoader {

		internal sealed partial class ArchiveReader {

			public ArchiveReader(TextReader reader, ReadMode mode) {
				sections = new ArchiveFolder();
				names = new ArrayList();
				// Parsing runs in the constructor, and ParseLine closes the tokenizer once the
				// input is used up.
				ParseLine(OpenTokenizer(reader, mode));
			}

			public ArchiveReader(Tokenizer tokenizer) {
				sections = new ArchiveFolder();
				names = new ArrayList();
				ParseLine(tokenizer);
			}

			public ArchiveReader() {
				sections = new ArchiveFolder();
				names = new ArrayList();
			}

			public ArchiveFolder Sections {
				get {
					return sections;
				}
			}

			public void WriteTo(TextWriter textWriter) {
				EntryWriter writer = new EntryWriter(textWriter);
				// Comments collected before the first section are written first, so they stay
				// ahead of every section.
				foreach(string comment in names) {
					writer.WriteComment(comment);
				}
				for(int i = 0; i < sections.Count; i++) {
					LicenseRecord section = (LicenseRecord)sections.GetAt(i);
					writer.WriteKeyValue(section.Name, section.GetComment());
					for(int j = 0; j < section.GetEntryCount(); j++) {
						Entry2 entry = (Entry2)section.GetEntryAt(j);
						// Entry kinds other than Comment and Key produce no output.
						switch(entry.GetKind()) {
						case TokenKind.Comment:
							writer.WriteComment(entry.GetDescription());
							break;
						case TokenKind.Key:
							writer.WriteEntryWithSuffix(entry.Name, entry.GetValue(), entry.GetDescription());
							break;
						}
					}
				}
				writer.Close();
			}

			public void SaveToFile(string path) {
				StreamWriter writer = new StreamWriter(path);
				WriteTo(writer);
				writer.Close();
			}

			private void ParseLine(Tokenizer tokenizer) {
				// Comments seen before the first section header go into names, and later ones
				// attach to the current section.
				bool inSection = false;
				LicenseRecord section = null;
				tokenizer.SetAtEnd(false);
				while(tokenizer.ReadName()) {
					switch(tokenizer.GetState()) {
					case TokenKind.Key:
						section.SetEntry(tokenizer.Name, tokenizer.GetValue(), tokenizer.GetSuffix());
						break;
					case TokenKind.Section:
						inSection = true;
						// A repeated section name replaces the earlier record, and the new record
						// is appended at the end, so input A, B, A leaves the order B, A.
						if(sections.Find(tokenizer.Name) != null) {
							sections.Remove(tokenizer.Name);
						}
						section = new LicenseRecord(tokenizer.Name, tokenizer.GetSuffix());
						sections.Add(section);
						break;
					case TokenKind.Comment:
						if(inSection) {
							section.AddComment(tokenizer.GetSuffix());
						}
						else {
							names.Add(tokenizer.GetSuffix());
						}
						break;
					}
				}
				tokenizer.Close2();
			}

			private Tokenizer OpenTokenizer(TextReader reader, ReadMode mode) {
				Tokenizer tokenizer = new Tokenizer(reader);
				// Any other mode keeps the tokenizer's default settings.
				switch(mode) {
				case ReadMode.ColonSeparated:
					tokenizer.SetIgnoreCase(false);
					tokenizer.SetDelimiters(new char[] {':'});
					break;
				case ReadMode.Extended:
					tokenizer.SetIgnoreCase(false);
					tokenizer.SetSkipWhitespace(true);
					break;
				}
				return tokenizer;
			}
		}

		[Serializable]
		internal sealed partial class IniParseException : SystemException {
			private Tokenizer reader;
			private string detail = "";

			public int LineNumber {
				get {
					if(reader != null) {
						return GetReaderLineNumber(reader);
					}
					return 0;
				}
			}

			public int ColumnNumber {
				get {
					if(reader != null) {
						return reader.GetLine();
					}
					return 0;
				}
			}

			public override string Message {
				get {
					// Without a tokenizer the message is the base text alone, and otherwise it is
					// formatted together with the two position values.
					if(reader == null) {
						return (string)GetMessage(this);
					}
					return (string)FormatMessage(GetInvariantCulture(), GetResourceString(4950), new object[] {
						GetMessage(this), ColumnNumber, LineNumber
					});
				}
			}

			public IniParseException() {
				// No tokenizer is set here, so LineNumber and ColumnNumber both report 0.
				detail = (string)GetResourceString(5016);
			}
		}
	}
}
