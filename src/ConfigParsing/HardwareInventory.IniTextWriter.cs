/*
 * Writes INI-style text lines through a TextWriter, and keeps an ordered key/value collection.
 * IniTextWriter tracks a state (Start, BeforeFirstSection, Section, Closed) that decides which
 * write calls are allowed. WriteAttribute moves the writer into Section, and the key/value writers
 * require Section before they will write. Every output line goes through WriteLine2 and
 * WriteBufferedText, so the shared buffer's contents come first on each line. EntryList keeps a
 * Hashtable and an ArrayList of DictionaryEntry in step, giving key lookup plus stable insertion
 * order.
 */
using System;
using System.Runtime.CompilerServices;
using System.IO;
using System.Text;
using System.Collections;

namespace ConfigParsing
{
	internal sealed partial class HardwareInventory
    {
        internal partial class IniTextWriter : IDisposable
        {
			/// <summary>
			/// Checks only for Closed, then sets Section so that later WriteQuotedAttribute and
			/// WriteFullAttribute calls pass ValidateState. A null comment adds nothing to the
			/// line, because FormatAttributeValue returns an empty string for it.
			/// </summary>
			[MethodImpl(MethodImplOptions.NoInlining)]
			public void WriteAttribute(string name, string comment)
			{
				ThrowIfDisposed();
				state = HardwareInventory.WriterState.Section;
				WriteLine2((string)ConcatFour(ResourceLookup.StringResources.GetString(3292), name, GetString(3298), FormatAttributeValue(comment)));
			}

			/// <summary>
			/// Requires Section state. The line is the key, then resource text 320 on each side of
			/// lastChar, then the value after QuoteValue has processed it.
			/// </summary>
			[MethodImpl(MethodImplOptions.NoInlining)]
			public void WriteQuotedAttribute(string key, string value)
			{
				ValidateState();
				object[] obj = new object[5];
				obj[0] = key;
				obj[1] = ResourceLookup.StringResources.GetString(320);
				obj[2] = lastChar;
				obj[3] = GetString(320);
				obj[4] = QuoteValue(value);
				WriteLine2((string)ConcatAll(obj));
			}

			/// <summary>
			/// Same line as WriteQuotedAttribute, with the comment suffix from FormatAttributeValue
			/// added at the end; a null comment leaves the line identical to
			/// WriteQuotedAttribute's.
			/// </summary>
			[MethodImpl(MethodImplOptions.NoInlining)]
			public void WriteFullAttribute(string key, string value, string comment)
			{
				ValidateState();
				object[] obj = new object[6];
				obj[0] = key;
				obj[1] = GetString(320);
				obj[2] = lastChar;
				obj[3] = ResourceLookup.StringResources.GetString(320);
				obj[4] = QuoteValue(value);
				obj[5] = FormatAttributeValue(comment);
				WriteLine2((string)ConcatAll(obj));
			}

			/// <summary>
			/// A blank line written at Start only moves the state to BeforeFirstSection, so
			/// key/value writes are still rejected until WriteAttribute runs.
			/// </summary>
			[MethodImpl(MethodImplOptions.NoInlining)]
			public void EndLine()
			{
				ThrowIfDisposed();
				if (state == HardwareInventory.WriterState.Start)
				{
					state = HardwareInventory.WriterState.BeforeFirstSection;
				}
				WriteLine2("");
			}

			/// <summary>
			/// A null text writes a bare line, without the indentChar prefix.
			/// </summary>
			[MethodImpl(MethodImplOptions.NoInlining)]
			public void WriteIndentedLine(string text)
			{
				ThrowIfDisposed();
				if (state == HardwareInventory.WriterState.Start)
				{
					state = HardwareInventory.WriterState.BeforeFirstSection;
				}
				if (text != null)
				{
					WriteLine2(string.Concat((object)indentChar, (object)ResourceLookup.StringResources.GetString(320), (object)text));
				}
				else
				{
					WriteLine2("");
				}
			}

			/// <summary>
			/// Routes through DisposeInstance, which calls the virtual Dispose(bool), so an
			/// override in a derived class also runs.
			/// </summary>
			[MethodImpl(MethodImplOptions.NoInlining)]
			public void Dispose()
			{
				DisposeInstance(this, true);
			}

			/// <summary>
			/// autoFlush acts as the done flag here: the first call closes the writer, then the
			/// stream, and sets it, so repeat calls and the finalizer do nothing. Only the explicit
			/// path (disposing true) suppresses finalization.
			/// </summary>
			[MethodImpl(MethodImplOptions.NoInlining)]
			protected virtual void Dispose(bool disposing)
			{
				if (!autoFlush)
				{
					CloseWriter(writer);
					CloseStream(stream);
					autoFlush = true;
					if (disposing)
					{
						SuppressFinalization(this);
					}
				}
			}

			/// <summary>
			/// Passes false, so finalization is not suppressed from inside the finalizer.
			/// </summary>
			[MethodImpl(MethodImplOptions.NoInlining)]
			~IniTextWriter()
			{
				Dispose(false);
			}

			/// <summary>
			/// When isDisposed is true, the value is wrapped in double quotes before line breaks
			/// are stripped. For example, abc becomes "abc". On that path string.Concat turns a
			/// null value into an empty string, giving "". On the other path, a null value reaches
			/// string.Replace.
			/// </summary>
			[MethodImpl(MethodImplOptions.NoInlining)]
			private string QuoteValue(string value)
			{
				string result;
				if (isDisposed)
				{
					result = StripLineBreaks((string)ConcatObjects((object)'"', value, (object)'"'));
				}
				else
				{
					result = StripLineBreaks(value);
				}
				return result;
			}

			/// <summary>
			/// ThrowIfDisposed runs first, so a closed writer reports the Closed message. Start and
			/// BeforeFirstSection share one message, and Section falls through without an error.
			/// </summary>
			[MethodImpl(MethodImplOptions.NoInlining)]
			private void ValidateState()
			{
				ThrowIfDisposed();
				switch (state)
				{
				case HardwareInventory.WriterState.Start:
				case HardwareInventory.WriterState.BeforeFirstSection:
					throw new InvalidOperationException((string)GetString(3304));
				case HardwareInventory.WriterState.Closed:
					throw new InvalidOperationException((string)GetString(3366));
				}
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			private void ThrowIfDisposed()
			{
				if (state == HardwareInventory.WriterState.Closed)
				{
					throw new InvalidOperationException((string)GetString(3366));
				}
			}

			/// <summary>
			/// Returns an empty string for null so callers can append the result without checking.
			/// Otherwise the result is resource text 320, indentChar, text 320 again, then the
			/// text.
			/// </summary>
			[MethodImpl(MethodImplOptions.NoInlining)]
			private string FormatAttributeValue(string text)
			{
				if (text != null)
				{
					object[] array = new object[4];
					array[0] = GetString(320);
					array[1] = (object)indentChar;
					array[2] = GetString(320);
					array[3] = text;
					return (string)ConcatAll(array);
				}
				return "";
			}

			/// <summary>
			/// The buffer is read but not cleared here, so its contents repeat at the start of
			/// every line until they are changed through the StringBuilder helpers.
			/// </summary>
			[MethodImpl(MethodImplOptions.NoInlining)]
			private void WriteBufferedText(string text)
			{
				writer.Write(buffer.ToString() + text);
			}

			/// <summary>
			/// The newline goes after the text, so the buffer prefix and the text share one line.
			/// </summary>
			[MethodImpl(MethodImplOptions.NoInlining)]
			private void WriteLine2(string text)
			{
				WriteBufferedText(text + newLine);
			}

			/// <summary>
			/// Removes every occurrence of resource text 3410. The text is cast and used as the
			/// instance for Replace, so it must not be null.
			/// </summary>
			[MethodImpl(MethodImplOptions.NoInlining)]
			private string StripLineBreaks(string text)
			{
				return (string)ReplaceText(text, ResourceLookup.StringResources.GetString(3410), "");
			}

			/// <summary>
			/// Runs InitializeHelpers once, before the first use of the type.
			/// </summary>
			[MethodImpl(MethodImplOptions.NoInlining)]
			static IniTextWriter()
			{
				InitializeHelpers();
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static object GetString(int id)
			{
				return ResourceLookup.StringResources.GetString(id);
			}

			/// <summary>
			/// These helpers cast their object arguments, so an argument of the wrong type throws
			/// InvalidCastException at the cast.
			/// </summary>
			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static int GetBufferLength(object builder)
			{
				return ((StringBuilder)builder).Length;
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static object RemoveBufferRange(object builder, int startIndex, int length)
			{
				return ((StringBuilder)builder).Remove(startIndex, length);
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static object AppendToBuffer(object builder, char value)
			{
				return ((StringBuilder)builder).Append(value);
			}

			/// <summary>
			/// Constant results: IsEnabled returns true and IsDisabled returns false.
			/// </summary>
			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static bool IsEnabled()
			{
				return true;
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static bool IsDisabled()
			{
				return false;
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static void InitializeDependencies()
			{
				Bootstrap.DiagnosticsHelper.Initialize();
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static object GetBaseStream(object streamWriter)
			{
				return ((StreamWriter)streamWriter).BaseStream;
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static void CloseWriter(object textWriter)
			{
				((TextWriter)textWriter).Close();
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static void FlushWriter(object textWriter)
			{
				((TextWriter)textWriter).Flush();
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static object ConcatThree(object first, object second, object third)
			{
				return string.Concat((string)first, (string)second, (string)third);
			}

			/// <summary>
			/// Each argument is cast to string, so a char argument would throw. QuoteValue uses
			/// ConcatObjects for that reason, and it accepts boxed chars.
			/// </summary>
			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static object ConcatFour(object first, object second, object third, object fourth)
			{
				return string.Concat((string)first, (string)second, (string)third, (string)fourth);
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static object ConcatAll(object values)
			{
				return string.Concat((object[])values);
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static void DisposeInstance(object instance, bool disposing)
			{
				((IniTextWriter)instance).Dispose(disposing);
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static void CloseStream(object target)
			{
				((Stream)target).Close();
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static void SuppressFinalization(object instance)
			{
				GC.SuppressFinalize(instance);
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static object ConcatObjects(object first, object second, object third)
			{
				return string.Concat(first, second, third);
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static object ReplaceText(object text, object oldValue, object newValue)
			{
				return ((string)text).Replace((string)oldValue, (string)newValue);
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static void InitializeHelpers()
			{
				EmbeddedResources.EmbeddedAssemblyLoader.Register();
			}
		}

		internal sealed partial class EntryList : IDictionary, ICollection, IEnumerable
		{
			/// <summary>
			/// Gives key lookup. It must hold the same pairs as orderedEntries, which is why every
			/// mutator updates both.
			/// </summary>
			private Hashtable entriesByKey;

			/// <summary>
			/// Holds a DictionaryEntry per key in insertion order, and is the source for Count,
			/// index access, Keys and Values.
			/// </summary>
			private ArrayList orderedEntries;

			public int Count
			{
				[MethodImpl(MethodImplOptions.NoInlining)]
				get
				{
					return orderedEntries.Count;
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

			/// <summary>
			/// Reads by position from the ordered list rather than by key.
			/// </summary>
			[MethodImpl(MethodImplOptions.NoInlining)]
			[SpecialName]
			public object GetValueAt(int index)
			{
				return ((DictionaryEntry)GetListItem(orderedEntries, index)).Value;
			}

			/// <summary>
			/// Keeps the key at that position and replaces only the value in both structures. For
			/// entries [(a,1),(b,2)], SetValueAt(1,5) gives [(a,1),(b,5)] and sets b to 5 in the
			/// hash.
			/// </summary>
			[MethodImpl(MethodImplOptions.NoInlining)]
			[SpecialName]
			public void SetValueAt(int index, object value)
			{
				if (index < 0)
				{
					throw new ArgumentOutOfRangeException((string)GetResourceString(3416));
				}
				if (index >= Count)
				{
					throw new ArgumentOutOfRangeException((string)GetResourceString(3416));
				}
				DictionaryEntry entry = (DictionaryEntry)GetListItem(orderedEntries, index);
				object key = entry.Key;
				SetListItem(orderedEntries, index, (object)new DictionaryEntry(key, value));
				SetHashItem(entriesByKey, key, value);
			}

			public object this[object key]
			{
				[MethodImpl(MethodImplOptions.NoInlining)]
				get
				{
					return GetHashItem(entriesByKey, key);
				}
				// A new key goes through Add and lands at the end. An existing key keeps its
				// position, found with IndexOfKey, and only its value changes.
				[MethodImpl(MethodImplOptions.NoInlining)]
				set
				{
					if (!HashContains(entriesByKey, key))
					{
						Add(key, value);
					}
					else
					{
						SetHashItem(entriesByKey, key, value);
						SetListItem(orderedEntries, IndexOfKey(key), (object)new DictionaryEntry(key, value));
					}
				}
			}

			/// <summary>
			/// Returns a fresh list copied in insertion order, so later changes to the collection
			/// do not show in it.
			/// </summary>
			public ICollection Keys
			{
				[MethodImpl(MethodImplOptions.NoInlining)]
				get
				{
					ArrayList arrayList = new ArrayList();
					int i = 0;
					while (i < orderedEntries.Count)
					{
						ListAdd(arrayList, ((DictionaryEntry)GetListItem(orderedEntries, i)).Key);
						i++;
					}
					return arrayList;
				}
			}

			public ICollection Values
			{
				[MethodImpl(MethodImplOptions.NoInlining)]
				get
				{
					ArrayList arrayList = new ArrayList();
					int i = 0;
					while (i < ListCount(orderedEntries))
					{
						ListAdd(arrayList, ((DictionaryEntry)GetListItem(orderedEntries, i)).Value);
						i++;
					}
					return arrayList;
				}
			}

			public object SyncRoot
			{
				[MethodImpl(MethodImplOptions.NoInlining)]
				get
				{
					return this;
				}
			}

			/// <summary>
			/// The hash is updated before the list, so if the hash insert throws, the list is left
			/// unchanged.
			/// </summary>
			[MethodImpl(MethodImplOptions.NoInlining)]
			public void Add(object key, object value)
			{
				HashAdd(entriesByKey, key, value);
				ListAdd(orderedEntries, (object)new DictionaryEntry(key, value));
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			public void Clear()
			{
				entriesByKey.Clear();
				ListClear(orderedEntries);
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			public bool Contains(object key)
			{
				return HashContains(entriesByKey, key);
			}

			/// <summary>
			/// Copies from the hashtable, so the order follows the hashtable, not insertion order.
			/// </summary>
			[MethodImpl(MethodImplOptions.NoInlining)]
			public void CopyTo(Array array, int index)
			{
				HashCopyTo(entriesByKey, array, index);
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			public void CopyTo(DictionaryEntry[] array, int index)
			{
				HashCopyTo(entriesByKey, array, index);
			}

			/// <summary>
			/// index may equal Count, which appends. With Count 2, indexes 0 to 2 are accepted and
			/// 3 throws.
			/// </summary>
			[MethodImpl(MethodImplOptions.NoInlining)]
			public void Insert(int index, object key, object value)
			{
				if (index < 0 || index > Count)
				{
					throw new ArgumentOutOfRangeException((string)GetResourceString(3416));
				}
				HashAdd(entriesByKey, key, value);
				orderedEntries.Insert(index, (object)new DictionaryEntry(key, value));
			}

			/// <summary>
			/// The key is removed from the hash first, then IndexOfKey finds its position in the
			/// list for removal.
			/// </summary>
			[MethodImpl(MethodImplOptions.NoInlining)]
			public void Remove(object key)
			{
				HashRemove(entriesByKey, key);
				ListRemoveAt(orderedEntries, IndexOfKey(key));
			}
		}
	}
}
