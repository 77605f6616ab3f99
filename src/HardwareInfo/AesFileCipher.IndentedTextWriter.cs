/*
 * Writes a line-based text format through a wrapped TextWriter, and adds small helpers for an
 * insertion-ordered dictionary. Each output line is built from the current indent, the line's text
 * and a newline string looked up by id. The field state moves from Start to BeforeFirstSection,
 * then to Section, then to Closed. Key/value writes are allowed only after a section header has
 * been written. After Close2, every write throws.
 */
using System;
using System.Collections;
using System.IO;
using System.Text;

using Cryptography.Resources;

namespace HardwareInfo
{
	internal sealed partial class AesFileCipher
	{
		internal partial class CollectionAdapter : ICollection, IEnumerable
		{
			/// <summary>
			/// Casts the argument to InsertionOrderedDictionary, so passing any other type throws
			/// InvalidCastException.
			/// </summary>
			internal static void CopyCollectionTo(object collection, object array, int index)
			{
				((InsertionOrderedDictionary)collection).CopyTo((Array)array, index);
			}

			/// <summary>
			/// Applies the same cast rule as CopyCollectionTo and returns that dictionary's entry
			/// enumerator.
			/// </summary>
			internal static object GetCollectionEnumerator(object collection)
			{
				return ((InsertionOrderedDictionary)collection).GetEntryEnumerator();
			}
		}

		internal class IndentedTextWriter : IDisposable
		{
			private int indentLevel;
			private bool quoteValues;
			/// <summary>
			/// Header writes set Section, and Close2 sets Closed. WriteEmptyLine and
			/// WriteFieldValue move Start to BeforeFirstSection.
			/// </summary>
			private WriterState state;
			private char fieldSeparator;
			private char keyValueSeparator;
			private TextWriter innerWriter;
			private string newLine;
			/// <summary>
			/// Holds one space per indent level. WriteRawLine puts it before every line.
			/// </summary>
			private StringBuilder indentBuilder;
			/// <summary>
			/// Set only when the wrapped writer is a StreamWriter. Otherwise it stays null and
			/// Dispose does not close it.
			/// </summary>
			private Stream baseStream;
			private bool disposed;

			public IndentedTextWriter(TextWriter writer)
			{
				fieldSeparator = ';';
				keyValueSeparator = '=';
				newLine = LookupString(3284);
				indentBuilder = new StringBuilder();
				innerWriter = writer;

				StreamWriter streamWriter = writer as StreamWriter;
				if (streamWriter != null)
				{
					baseStream = streamWriter.BaseStream;
				}
			}

			public int GetIndentLevel()
			{
				return indentLevel;
			}

			/// <summary>
			/// Rejects negative levels before changing anything. A value of 3 rebuilds the prefix
			/// as three spaces.
			/// </summary>
			public void SetIndentLevel(int value)
			{
				if (value < 0)
				{
					throw new ArgumentException(LookupString(3226));
				}

				indentLevel = value;
				// Clears the old prefix first. Without this, a change from 4 to 2 would leave six
				// spaces.
				indentBuilder.Remove(0, indentBuilder.Length);
				for (int i = 0; i < value; i++)
				{
					indentBuilder.Append(' ');
				}
			}

			public bool GetQuoteValues()
			{
				return quoteValues;
			}

			public void SetQuoteValues(bool value)
			{
				quoteValues = value;
			}

			public WriterState GetState()
			{
				return state;
			}

			public char GetFieldSeparator()
			{
				return fieldSeparator;
			}

			public void SetFieldSeparator(char value)
			{
				fieldSeparator = value;
			}

			public char GetKeyValueSeparator()
			{
				return keyValueSeparator;
			}

			public void SetKeyValueSeparator(char value)
			{
				keyValueSeparator = value;
			}

			public Stream GetBaseStream()
			{
				return baseStream;
			}

			/// <summary>
			/// Marks the writer Closed, so any later write call throws through ThrowIfClosed.
			/// </summary>
			public void Close2()
			{
				innerWriter.Close();
				state = WriterState.Closed;
			}

			public void Flush2()
			{
				innerWriter.Flush();
			}

			public override string ToString()
			{
				return innerWriter.ToString();
			}

			public void WriteLiteral(string name)
			{
				ThrowIfClosed();
				// Writing a header moves the writer into Section, which permits the key/value
				// writes that follow.
				state = WriterState.Section;
				WriteLine(LookupString(3292) + name + LookupString(3298));
			}

			public void WriteAttribute(string name, string comment)
			{
				ThrowIfClosed();
				state = WriterState.Section;
				WriteLine(LookupString(3292) + name + LookupString(3298) + FormatAttribute(comment));
			}

			public void WriteKeyValuePair(string key, string value)
			{
				// Throws if no header has been written yet.
				EnsureInSection();
				// Joins the key, the looked-up padding string, the key/value separator (default
				// '='), the padding again and the processed value.
				WriteLine(string.Concat(new object[]
				{
					key,
					LookupString(320),
					keyValueSeparator,
					LookupString(320),
					QuoteValue(value)
				}));
			}

			public void WriteTypedKeyValue(string key, string value, string comment)
			{
				EnsureInSection();
				WriteLine(string.Concat(new object[]
				{
					key,
					LookupString(320),
					keyValueSeparator,
					LookupString(320),
					QuoteValue(value),
					FormatAttribute(comment)
				}));
			}

			public void WriteEmptyLine()
			{
				ThrowIfClosed();
				if (state == WriterState.Start)
				{
					state = WriterState.BeforeFirstSection;
				}
				// The text is empty, but the line still carries the indent, so at level 2 it
				// becomes two spaces plus the newline.
				WriteLine("");
			}

			public void WriteFieldValue(string value)
			{
				ThrowIfClosed();
				if (state == WriterState.Start)
				{
					state = WriterState.BeforeFirstSection;
				}

				// A null value writes a bare line with no separator prefix.
				if (value == null)
				{
					WriteLine("");
				}
				else
				{
					WriteLine(string.Concat(fieldSeparator, LookupString(320), value));
				}
			}

			public void Dispose()
			{
				Dispose(true);
			}

			/// <summary>
			/// The disposed flag makes repeated calls do nothing. Otherwise it closes the inner
			/// writer, then the base stream if one was captured.
			/// </summary>
			protected virtual void Dispose(bool disposing)
			{
				if (disposed)
				{
					return;
				}

				innerWriter.Close();
				if (baseStream != null)
				{
					baseStream.Close();
				}
				disposed = true;

				if (disposing)
				{
					GC.SuppressFinalize(this);
				}
			}

			private string QuoteValue(string value)
			{
				if (quoteValues)
				{
					// The quotes are added before stripping, so stripping runs over the quoted
					// text as a whole.
					return StripInvalidChars(string.Concat('"', value, '"'));
				}
				return StripInvalidChars(value);
			}

			private void EnsureInSection()
			{
				ThrowIfClosed();
				switch (state)
				{
					case WriterState.Start:
					case WriterState.BeforeFirstSection:
						throw new InvalidOperationException(LookupString(3304));
					case WriterState.Closed:
						throw new InvalidOperationException(LookupString(3366));
				}
			}

			private void ThrowIfClosed()
			{
				if (state == WriterState.Closed)
				{
					throw new InvalidOperationException(LookupString(3366));
				}
			}

			private string FormatAttribute(string comment)
			{
				// A null comment appends nothing, so the line ends at the name or value.
				if (comment == null)
				{
					return "";
				}
				return string.Concat(new object[]
				{
					LookupString(320),
					fieldSeparator,
					LookupString(320),
					comment
				});
			}

			private void WriteRawLine(string text)
			{
				innerWriter.Write(indentBuilder.ToString() + text);
			}

			private void WriteLine(string text)
			{
				WriteRawLine(text + newLine);
			}

			private string StripInvalidChars(string text)
			{
				return text.Replace(LookupString(3410), "");
			}

			internal static string LookupString(int id)
			{
				return EmbeddedResourceLoader.DecryptResourceString(id);
			}
		}

		internal sealed partial class InsertionOrderedDictionary : IDictionary, ICollection, IEnumerable
		{
			private Hashtable keyIndex;
			/// <summary>
			/// Holds the items in position order. ValueAt reads them by index and casts each one to
			/// DictionaryEntry.
			/// </summary>
			private ArrayList entries;

			public int Count
			{
				get { return GetListCount(entries); }
			}

			public bool IsFixedSize
			{
				get { return false; }
			}

			public bool IsReadOnly
			{
				get { return false; }
			}

			public bool IsSynchronized
			{
				get { return false; }
			}

			public object ValueAt(int index)
			{
				return ((DictionaryEntry)GetListItem(entries, index)).Value;
			}
		}
	}
}
