/*
 * Writes INI-style text through a wrapped TextWriter: section headers, key/value entries, comments
 * and blank lines are each built as one string, prefixed with the buffered pending text, and
 * written with a line ending read from the string table. A state field gates the calls. Entry
 * writes throw while the state is still Start or BeforeFirstSection, and only WriteSection or
 * WriteKeyValue move it on to Section. Once Close sets Closed, every public write throws. A second
 * nested type pairs a Hashtable for lookup with an ArrayList that holds DictionaryEntry items in
 * order, reached by index.
 */
using System;
using System.Collections;
using System.Runtime.CompilerServices;
using System.IO;
using System.Text;
using System.Collections.Generic;

namespace App.Security
{
	internal sealed partial class ArchiveLoader
	{
		internal partial class IniWriter : IDisposable
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			private void WritePending(string e)
			{
				// The buffered pendingText goes in front of e in a single Write call; the buffer
				// is only read with ToString here, not cleared.
				ArchiveLoader.IniWriter.WriteText(this.writer, ArchiveLoader.IniWriter.ConcatTwo(this.pendingText.ToString(), e));
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			private void WriteLine(string e)
			{
				// Every line-level output passes through here, so each line ends with lineEnd as
				// set in the constructor.
				this.WritePending((string)ArchiveLoader.IniWriter.ConcatTwo(e, this.lineEnd));
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			private string StripQuotes(string e)
			{
				// String.Replace matches ordinally and removes every occurrence of the table
				// string; a null e throws NullReferenceException.
				return e.Replace((string)ArchiveLoader.IniWriter.GetString2(5624), "");
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static object GetString2(int e)
			{
				return Resources2.StringTable.RJI12GnK4(e);
			}

			/// <summary>
			/// These static helpers take object and cast inside, so an argument of the wrong type
			/// fails with InvalidCastException at the cast rather than at the call site.
			/// </summary>
			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static int GetBufferLength(object e)
			{
				return ((StringBuilder)e).Length;
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static object RemoveFromBuffer(object e, int o, int ae)
			{
				return ((StringBuilder)e).Remove(o, ae);
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static object AppendChar(object e, char o)
			{
				return ((StringBuilder)e).Append(o);
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static void LogFlush()
			{
				ExecutionGuard.GuardChecks.N6q2aSTzdlTPE();
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static object GetBaseStream(object e)
			{
				return ((StreamWriter)e).BaseStream;
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static void CloseWriter(object e)
			{
				((TextWriter)e).Close();
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static void FlushWriter(object e)
			{
				((TextWriter)e).Flush();
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static object ConcatThree(object e, object o, object ae)
			{
				return string.Concat((string)e, (string)o, (string)ae);
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static object ConcatFour(object e, object o, object ae, object af)
			{
				return string.Concat((string)e, (string)o, (string)ae, (string)af);
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static object ConcatArray(object e)
			{
				return string.Concat((object[])e);
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static object ConcatObjects(object e, object o, object ae)
			{
				return string.Concat(e, o, ae);
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static void DisposeWriter(object e, bool o)
			{
				((ArchiveLoader.IniWriter)e).Dispose(o);
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static void CloseStream(object e)
			{
				((Stream)e).Close();
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static void WriteText(object e, object o)
			{
				((TextWriter)e).Write((string)o);
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static object ConcatTwo(object e, object o)
			{
				// string.Concat treats a null argument as empty, so ConcatTwo(null, "x") yields
				// "x".
				return string.Concat((string)e, (string)o);
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			public bool get_QuoteValues()
			{
				return this.quoteValues;
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			public void set_QuoteValues(bool e)
			{
				this.quoteValues = e;
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			public ArchiveLoader.WriterState get_State()
			{
				return this.state;
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			public char get_PairSeparator()
			{
				return this.pairSeparator;
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			public void set_PairSeparator(char e)
			{
				this.pairSeparator = e;
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			public char get_KeyValueSeparator()
			{
				return this.keyValueSeparator;
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			public void set_KeyValueSeparator(char e)
			{
				this.keyValueSeparator = e;
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			public Stream get_BaseStream()
			{
				return this.baseStream;
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			public IniWriter(TextWriter e)
			{
				// This static call runs before any field of the instance is assigned.
				ArchiveLoader.IniWriter.LogFlush();
				// These are the defaults: ';' marks comments and the suffix added by
				// FormatWithSeparator, and '=' sits between key and value. Both can be changed
				// through the setters before writing.
				this.pairSeparator = ';';
				this.keyValueSeparator = '=';
				this.lineEnd = (string)ArchiveLoader.IniWriter.GetString2(5498);
				this.pendingText = new StringBuilder();
				ArchiveLoader.IniWriter.uZgFaR3sZDEMy9eVZOK(this);
				this.writer = e;
				// baseStream is captured only for a StreamWriter, so Dispose can close the
				// underlying stream too. For any other TextWriter it stays null, and
				// get_BaseStream returns null.
				StreamWriter streamWriter = e as StreamWriter;
				if (streamWriter != null)
				{
					this.baseStream = (Stream)ArchiveLoader.IniWriter.GetBaseStream(streamWriter);
				}
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			public void Close()
			{
				// Close sets Closed, which ThrowIfClosed checks, but it does not set disposed, so
				// a later Dispose calls Close on the writer again.
				ArchiveLoader.IniWriter.CloseWriter(this.writer);
				this.state = ArchiveLoader.WriterState.Closed;
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			public void Flush2()
			{
				ArchiveLoader.IniWriter.FlushWriter(this.writer);
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			public override string ToString()
			{
				return this.writer.ToString();
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			public void WriteSection(string e)
			{
				this.ThrowIfClosed();
				this.state = ArchiveLoader.WriterState.Section;
				// The header is the name wrapped between two table strings. WriteKeyValue reuses
				// the same pair around its key and then appends the separator suffix.
				this.WriteLine((string)ArchiveLoader.IniWriter.ConcatThree(ArchiveLoader.IniWriter.GetString2(5506), e, ArchiveLoader.IniWriter.GetString2(5512)));
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			public void WriteKeyValue(string e, string o)
			{
				this.ThrowIfClosed();
				this.state = ArchiveLoader.WriterState.Section;
				// With default settings and o = "x", the tail is table string 2666 + ';' + table
				// string 2666 + "x". A null o adds nothing after the wrapped key.
				this.WriteLine((string)ArchiveLoader.IniWriter.ConcatFour(Resources2.StringTable.RJI12GnK4(5506), e, ArchiveLoader.IniWriter.GetString2(5512), this.FormatWithSeparator(o)));
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			public void WriteEntry(string e, string o)
			{
				// EnsureWritable throws unless a section or key line has already moved the state
				// to Section.
				this.EnsureWritable();
				// The char separator is boxed into the array, and string.Concat(object[]) turns it
				// into text; null elements become empty.
				this.WriteLine((string)ArchiveLoader.IniWriter.ConcatArray(new object[]
				{
					e,
					ArchiveLoader.IniWriter.GetString2(2666),
					this.keyValueSeparator,
					ArchiveLoader.IniWriter.GetString2(2666),
					this.FormatValue(o)
				}));
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			public void WriteEntryWithSuffix(string e, string o, string ae)
			{
				this.EnsureWritable();
				this.WriteLine((string)ArchiveLoader.IniWriter.ConcatArray(new object[]
				{
					e,
					ArchiveLoader.IniWriter.GetString2(2666),
					this.keyValueSeparator,
					ArchiveLoader.IniWriter.GetString2(2666),
					this.FormatValue(o),
					this.FormatWithSeparator(ae)
				}));
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			public void WriteBlankLine()
			{
				this.ThrowIfClosed();
				// A first blank line or comment moves Start to BeforeFirstSection, which still
				// does not allow entries.
				if (this.state == ArchiveLoader.WriterState.Start)
				{
					this.state = ArchiveLoader.WriterState.BeforeFirstSection;
				}
				this.WriteLine("");
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			public void WriteComment(string e)
			{
				this.ThrowIfClosed();
				if (this.state == ArchiveLoader.WriterState.Start)
				{
					this.state = ArchiveLoader.WriterState.BeforeFirstSection;
				}
				if (e != null)
				{
					// A comment line starts with pairSeparator, so changing PairSeparator changes
					// the comment marker too. A null comment writes an empty line instead.
					this.WriteLine((string)ArchiveLoader.IniWriter.ConcatObjects(this.pairSeparator, ArchiveLoader.IniWriter.GetString2(2666), e));
				}
				else
				{
					this.WriteLine("");
				}
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			public void Dispose()
			{
				ArchiveLoader.IniWriter.DisposeWriter(this, true);
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			protected virtual void Dispose(bool e)
			{
				// The disposed flag makes repeated Dispose calls do nothing. The writer is closed
				// first, then the base stream captured in the constructor.
				if (!this.disposed)
				{
					this.writer.Close();
					if (this.baseStream != null)
					{
						ArchiveLoader.IniWriter.CloseStream(this.baseStream);
					}
					this.disposed = true;
					// The e argument only decides whether finalization is suppressed; both paths
					// close the same resources.
					if (e)
					{
						GC.SuppressFinalize(this);
					}
				}
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			private string FormatValue(string e)
			{
				string result;
				if (this.quoteValues)
				{
					// With QuoteValues on, "abc" becomes "\"abc\"" before StripQuotes runs on the
					// whole quoted string. With it off, the raw value goes through StripQuotes
					// alone.
					result = this.StripQuotes((string)ArchiveLoader.IniWriter.ConcatObjects('"', e, '"'));
				}
				else
				{
					result = this.StripQuotes(e);
				}
				return result;
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			private void EnsureWritable()
			{
				this.ThrowIfClosed();
				// Start and BeforeFirstSection share one message, and Closed uses the same message
				// as ThrowIfClosed. Any other state falls through and the write proceeds.
				switch (this.state)
				{
				case ArchiveLoader.WriterState.Start:
				case ArchiveLoader.WriterState.BeforeFirstSection:
					throw new InvalidOperationException((string)ArchiveLoader.IniWriter.GetString2(5518));
				case ArchiveLoader.WriterState.Closed:
					throw new InvalidOperationException((string)ArchiveLoader.IniWriter.GetString2(5580));
				}
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			private void ThrowIfClosed()
			{
				if (this.state == ArchiveLoader.WriterState.Closed)
				{
					throw new InvalidOperationException((string)ArchiveLoader.IniWriter.GetString2(5580));
				}
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			private string FormatWithSeparator(string e)
			{
				// Returning an empty string lets callers concatenate the result without a null
				// check, so a missing suffix simply adds nothing.
				if (e == null)
				{
					return "";
				}
				object[] array = new object[4];
				array[0] = ArchiveLoader.IniWriter.GetString2(2666);
				array[1] = this.pairSeparator;
				array[2] = Resources2.StringTable.RJI12GnK4(2666);
				array[3] = e;
				return (string)ArchiveLoader.IniWriter.ConcatArray(array);
			}
		}

		internal sealed partial class OrderedHashtable : IDictionary, ICollection, IEnumerable
		{
			public int Count
			{
				[MethodImpl(MethodImplOptions.NoInlining)]
				get
				{
					// Count comes from the ordered list, so it reflects the entries recorded by
					// position.
					return this.orderList.Count;
				}
			}

			public bool IsFixedSize
			{
				[MethodImpl(MethodImplOptions.NoInlining)]
				get
				{
					return false;
				}
			}

			public bool IsReadOnly
			{
				[MethodImpl(MethodImplOptions.NoInlining)]
				get
				{
					return false;
				}
			}

			public bool IsSynchronized
			{
				[MethodImpl(MethodImplOptions.NoInlining)]
				get
				{
					return false;
				}
			}

			public object this[object e]
			{
				[MethodImpl(MethodImplOptions.NoInlining)]
				get
				{
					return this.hashtable[e];
				}
				[MethodImpl(MethodImplOptions.NoInlining)]
				set
				{
					// An unknown key is routed through Add so it gets a position in the ordered
					// list. A known key only has its stored values replaced.
					if (!this.hashtable.ContainsKey(e))
					{
						this.Add(e, value);
						return;
					}
					this.hashtable[e] = value;
					this.hashtable[ArchiveLoader.OrderedHashtable.HM8jvuOyET(e)] = new DictionaryEntry(e, value);
				}
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			[SpecialName]
			public object GetValueAt(int e)
			{
				// Positions run from 0 to Count - 1; ArrayList throws ArgumentOutOfRangeException
				// outside that range, and each item is unboxed as a DictionaryEntry.
				return ((DictionaryEntry)this.orderList[e]).Value;
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			[SpecialName]
			public void SetValueAt(int e, object o)
			{
				// For Count = 3, index 3 or -1 throws before anything changes.
				if (e < 0 || e >= this.Count)
				{
					throw new ArgumentOutOfRangeException((string)ArchiveLoader.OrderedHashtable.gjcuZA8mu58yShIu9Yr(5630));
				}
				DictionaryEntry dictionaryEntry = (DictionaryEntry)this.orderList[e];
				object key = dictionaryEntry.Key;
				// DictionaryEntry is a struct, so a new entry with the same key replaces the list
				// item. The hashtable is then updated so lookup by key returns the same value.
				this.orderList[e] = new DictionaryEntry(key, o);
				this.hashtable[key] = o;
			}

			/// <summary>
			/// Holds the value for each key for lookup by key.
			/// </summary>
			private Hashtable hashtable;

			/// <summary>
			/// Keeps entries in insertion order for lookup by position and for Count.
			/// </summary>
			private ArrayList orderList;
		}
	}
}
