/*
 * Keeps key/value pairs in insertion order by storing each pair twice: in a Hashtable (keyIndex)
 * for lookup by key, and in an ArrayList (entries) of DictionaryEntry values for position and
 * order. Every mutating member of InsertionOrderedDictionary updates both stores, so they stay in
 * step. Lookups by key read only the Hashtable, while position-based members and enumerators read
 * only the list. OrderedMapEnumerator walks that list with an integer position. CryptoTransformer
 * is a set of fields with no behavior of its own.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Runtime.CompilerServices;
using Cryptography.Resources;

namespace HardwareInfo
{
	internal sealed partial class AesFileCipher
	{
		internal sealed partial class InsertionOrderedDictionary : IDictionary, ICollection, IEnumerable
		{
			/// <summary>
			/// Each static helper casts its object argument to ArrayList or Hashtable and forwards
			/// a single call, so passing any other type throws InvalidCastException.
			/// </summary>
			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static int GetListCount(object list)
			{
				return ((ArrayList)list).Count;
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static object GetListItem(object list, int index)
			{
				return ((ArrayList)list)[index];
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static void SetListItem(object list, int index, object value)
			{
				((ArrayList)list)[index] = value;
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static void SetHashItem(object table, object key, object value)
			{
				((Hashtable)table)[key] = value;
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static object GetHashItem(object table, object key)
			{
				// The Hashtable indexer yields null for a missing key rather than throwing, so the
				// dictionary's getter returns null for unknown keys too.
				return ((Hashtable)table)[key];
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static int ListAdd(object list, object value)
			{
				// Returns the index where the value was placed, which equals the list's count
				// before the add.
				return ((ArrayList)list).Add(value);
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static void ClearHash(object table)
			{
				((Hashtable)table).Clear();
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static bool HashContains(object table, object key)
			{
				return ((Hashtable)table).Contains(key);
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static void HashCopyTo(object table, object array, int index)
			{
				((Hashtable)table).CopyTo((Array)array, index);
			}

			/// <summary>
			/// Forwards the id to EmbeddedResourceLoader.DecryptResourceString; callers cast the
			/// result to string for exception messages.
			/// </summary>
			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static object GetResourceString(int id)
			{
				return EmbeddedResourceLoader.DecryptResourceString(id);
			}

			/// <summary>
			/// Unlike SetHashItem, Hashtable.Add throws ArgumentException when the key is already
			/// present and ArgumentNullException for a null key.
			/// </summary>
			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static void HashAdd(object table, object key, object value)
			{
				((Hashtable)table).Add(key, value);
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static void ListInsert(object list, int index, object value)
			{
				((ArrayList)list).Insert(index, value);
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static void HashRemove(object table, object key)
			{
				((Hashtable)table).Remove(key);
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static void ListRemoveAt(object list, int index)
			{
				((ArrayList)list).RemoveAt(index);
			}

			/// <summary>
			/// Replaces the value at an existing position rather than inserting: the key at that
			/// index is kept, and both stores get the new value. The valid range is 0 to Count - 1,
			/// so with 3 entries an index of 3 throws.
			/// </summary>
			[MethodImpl(MethodImplOptions.NoInlining)]
			public void InsertAt(int index, object value)
			{
				if (index < 0 || index >= Count)
				{
					throw new ArgumentOutOfRangeException(EmbeddedResourceLoader.DecryptResourceString(3416));
				}
				// The list entry supplies the key, because the Hashtable has no notion of
				// position.
				DictionaryEntry entry = (DictionaryEntry)GetListItem(this.entries, index);
				object key = entry.Key;
				// DictionaryEntry is a struct, so the list slot is overwritten with a new entry
				// rather than edited in place.
				SetListItem(this.entries, index, new DictionaryEntry(key, value));
				SetHashItem(this.keyIndex, key, value);
			}

			public object this[object key]
			{
				[MethodImpl(MethodImplOptions.NoInlining)]
				get
				{
					return GetHashItem(this.keyIndex, key);
				}
				[MethodImpl(MethodImplOptions.NoInlining)]
				set
				{
					// A missing key goes through Add and is appended at the end of the order,
					// while an existing key keeps its position.
					if (!this.keyIndex.Contains(key))
					{
						this.Add(key, value);
						return;
					}
					this.keyIndex[key] = value;
					// IndexOfKey is a linear scan, so updating an existing key costs time
					// proportional to the number of entries.
					SetListItem(this.entries, this.IndexOfKey(key), new DictionaryEntry(key, value));
				}
			}

			public ICollection Keys
			{
				[MethodImpl(MethodImplOptions.NoInlining)]
				get
				{
					// Builds a new ArrayList on each call, in list order, so later changes to the
					// dictionary do not appear in a returned collection.
					ArrayList arrayList = new ArrayList();
					for (int i = 0; i < GetListCount(this.entries); i++)
					{
						arrayList.Add(((DictionaryEntry)GetListItem(this.entries, i)).Key);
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
					for (int i = 0; i < this.entries.Count; i++)
					{
						ListAdd(arrayList, ((DictionaryEntry)GetListItem(this.entries, i)).Value);
					}
					return arrayList;
				}
			}

			public object SyncRoot
			{
				[MethodImpl(MethodImplOptions.NoInlining)]
				get
				{
					// Code that locks on SyncRoot locks on the dictionary object itself.
					return this;
				}
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			public void Add(object key, object value)
			{
				// The Hashtable is updated first, so a duplicate or null key throws before the
				// list is touched, leaving both stores the same size.
				this.keyIndex.Add(key, value);
				ListAdd(this.entries, new DictionaryEntry(key, value));
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			public void Clear()
			{
				ClearHash(this.keyIndex);
				this.entries.Clear();
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			public bool Contains(object key)
			{
				return HashContains(this.keyIndex, key);
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			public void CopyTo(Array array, int index)
			{
				// Copies from the Hashtable, so the DictionaryEntry items arrive in hash order,
				// not insertion order; the DictionaryEntry[] overload below behaves the same way.
				HashCopyTo(this.keyIndex, array, index);
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			public void CopyTo(DictionaryEntry[] array, int index)
			{
				this.keyIndex.CopyTo((Array)array, index);
			}

			/// <summary>
			/// Adds a new pair at a position and shifts later entries up, and an index equal to
			/// Count appends. For example, with entries a, b, calling Insert2(1, c, v) gives the
			/// order a, c, b.
			/// </summary>
			[MethodImpl(MethodImplOptions.NoInlining)]
			public void Insert2(int index, object key, object value)
			{
				if (index > Count)
				{
					throw new ArgumentOutOfRangeException((string)GetResourceString(3416));
				}
				HashAdd(this.keyIndex, key, value);
				ListInsert(this.entries, index, new DictionaryEntry(key, value));
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			public void Remove(object key)
			{
				// Once the key has left the Hashtable, the list is scanned; a key that was never
				// present gives -1 and leaves the list unchanged.
				HashRemove(this.keyIndex, key);
				int index = this.IndexOfKey(key);
				if (index >= 0)
				{
					ListRemoveAt(this.entries, index);
				}
			}

			/// <summary>
			/// Removes by position: the entry at that index supplies the key to drop from the
			/// Hashtable, then the slot is removed and later entries shift down by one.
			/// </summary>
			[MethodImpl(MethodImplOptions.NoInlining)]
			public void RemoveAt2(int index)
			{
				if (index >= Count)
				{
					throw new ArgumentOutOfRangeException((string)GetResourceString(3416));
				}
				HashRemove(this.keyIndex, ((DictionaryEntry)GetListItem(this.entries, index)).Key);
				this.entries.RemoveAt(index);
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			public IEnumerator GetEnumerator2()
			{
				// All three enumerator entry points are built over the same entries list, so
				// enumeration follows list order.
				return new AesFileCipher.OrderedMapEnumerator(this.entries);
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			IDictionaryEnumerator IDictionary.GetEnumerator()
			{
				return new AesFileCipher.OrderedMapEnumerator(this.entries);
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			IEnumerator IEnumerable.GetEnumerator()
			{
				return new AesFileCipher.OrderedMapEnumerator(this.entries);
			}

			/// <summary>
			/// Matches with the stored key's Equals and returns the first hit. For example, with
			/// keys a, b, c, looking up b returns 1, and an absent key returns -1.
			/// </summary>
			[MethodImpl(MethodImplOptions.NoInlining)]
			private int IndexOfKey(object key)
			{
				for (int i = 0; i < GetListCount(this.entries); i++)
				{
					DictionaryEntry dictionaryEntry = (DictionaryEntry)GetListItem(this.entries, i);
					if (dictionaryEntry.Key.Equals(key))
					{
						return i;
					}
				}
				return -1;
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			public InsertionOrderedDictionary()
			{
				// Both stores start empty and therefore in step with each other.
				this.keyIndex = new Hashtable();
				this.entries = new ArrayList();
			}
		}

		internal sealed partial class OrderedMapEnumerator : IDictionaryEnumerator, IEnumerator
		{
			/// <summary>
			/// Index of the current entry in entries; Reset sets it to -1, meaning before the first
			/// entry.
			/// </summary>
			private int position;

			private ArrayList entries;

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static object GetListItem(object list, int index)
			{
				return ((ArrayList)list)[index];
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static int GetListCount(object list)
			{
				return ((ArrayList)list).Count;
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			public DictionaryEntry GetCurrentEntry()
			{
				// Valid only while position is within 0 to count - 1. Before the first MoveNext,
				// or after MoveNext has returned false, reading throws InvalidOperationException.
				if (position >= 0 && position < GetListCount(entries))
				{
					return (DictionaryEntry)GetListItem(entries, position);
				}
				throw new InvalidOperationException();
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			public bool MoveNext()
			{
				// Advances first, then reports whether the new position is still inside the list.
				// With two entries, starting from -1, calls give 0 true, 1 true, then 2 false, and
				// further calls keep raising position and keep returning false.
				int num = this.position;
				this.position = num + 1;
				return this.position < GetListCount(this.entries);
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			public void Reset()
			{
				this.position = -1;
			}

			/// <summary>
			/// Key and Value both read through this property, so they share its range check.
			/// </summary>
			public DictionaryEntry Entry
			{
				[MethodImpl(MethodImplOptions.NoInlining)]
				get
				{
					return this.GetCurrentEntry();
				}
			}

			public object Key
			{
				[MethodImpl(MethodImplOptions.NoInlining)]
				get
				{
					return this.Entry.Key;
				}
			}

			public object Value
			{
				[MethodImpl(MethodImplOptions.NoInlining)]
				get
				{
					return this.Entry.Value;
				}
			}

			object IEnumerator.Current
			{
				[MethodImpl(MethodImplOptions.NoInlining)]
				get
				{
					// Returns the list item as a boxed DictionaryEntry, using the same range check
					// as GetCurrentEntry.
					if (this.position >= 0 && this.position < this.entries.Count)
					{
						return GetListItem(this.entries, this.position);
					}
					throw new InvalidOperationException();
				}
			}
		}

		internal sealed partial class CryptoTransformer
		{
			/// <summary>
			/// Holds state only in fields and has no methods, and nothing in the class assigns
			/// them, so each starts at its type's default: false, 0, null, or the default Color and
			/// DateTime.
			/// </summary>
			public bool IsAutoSave;

			public bool IsActive3;

			public bool ShowHeaders;

			public bool IsVisible;

			public bool UseCache;

			public string PrimaryText;

			public string Password;

			public string Footer;

			public string Tooltip;

			public bool IsCompact;

			public string Label;

			public bool EnableSounds;

			public bool IsReadOnly;

			public bool IsHidden;

			public bool IsExpanded;

			public bool AutoSizeColumns;

			public bool IsSelected;

			public bool ShowToolbar;

			public bool IsFocused;

			public bool WrapText;

			public bool EnableSpellCheck;

			public bool ShowLineNumbers;

			public bool ShowTooltips;

			public bool AllowResize;

			public bool RememberLayout;

			public bool CheckForUpdates;

			public bool IsHighlighted;

			public bool IsPinned;

			public bool MinimizeToTray;

			public bool CloseToTray;

			public bool ShowSplash;

			public bool PlaySoundOnAlert;

			public bool ConfirmDelete;

			public bool IsMuted;

			public bool LockToolbar;

			public int RetryCount;

			public bool IsTrial;

			public bool IsOffline;

			public string ExtraText;

			public string Suffix;

			public string BackupText;

			public bool UseProxy;

			public bool UseSecureConnection;

			public bool RetryOnFailure;

			public bool CompressPayloads;

			public bool AllowAnonymous;

			public bool IsShared;

			public bool IsDirty2;

			public bool IsRounded;

			/// <summary>
			/// Provider and Data are internal while the other fields are public, so only code in
			/// this assembly can reach these two.
			/// </summary>
			internal AlgorithmHolder Provider;

			public string Description;

			public string Caption;

			public string Heading;

			public string Checksum;

			public string Keyword;

			public string Comment;

			public string Homepage;

			public string Address;

			public bool ShowBorder;

			public bool ShowGrid;

			public bool EnableNotifications;

			public bool IsSynced;

			public bool IsLoaded;

			public bool IsVerified;

			public bool NotifyOnSuccess;

			public DateTime CreatedAt;

			public string Signature;

			public bool IsSyncPaused;

			public bool IsLicensed;

			public bool AllowExport;

			public bool AllowComments;

			public bool AllowShare;

			public bool ShowInfoMessages;

			public bool ShowDebugMessages;

			public int MaxItems;

			public int DefaultIndex;

			public bool IsMaximized;

			/// <summary>
			/// DisplayMode and LicenseType share the LicensePolicy.LicenseKind type but are
			/// separate fields, and nothing here keeps them equal.
			/// </summary>
			public LicensePolicy.LicenseKind DisplayMode;

			public int ColumnCount;

			public int Depth;

			public int Limit;

			public int Timeout;

			public bool IsBookmarked;

			public string IconPath;

			public string Tag;

			public bool IsEditable;

			public bool IsCollapsed;

			public bool IsSecure;

			public string ServerHost;

			public string ServerPath;

			public string ServerName;

			public string ServerUser;

			public string FormatString;

			public string Locale;

			public Color BackColor;

			public Color ForeColor;

			public bool IsActive2;

			public bool IsDirty;

			public byte[] Payload;

			public bool IsEnabled;

			public bool IsActive;

			public ChannelState Bundle;

			public string Category;

			public bool HasExpiry;

			public DateTime CreatedOn;

			public bool IsPerpetual;

			public LicensePolicy.LicenseKind LicenseType;

			public int Version;

			/// <summary>
			/// Starts null, so a Hashtable must be assigned before any key is read or added.
			/// </summary>
			public Hashtable Properties;

			public bool IsRegistered;

			/// <summary>
			/// Data and Payload are separate byte arrays, and nothing in this class links them.
			/// </summary>
			internal byte[] Data;
		}
	}
}
