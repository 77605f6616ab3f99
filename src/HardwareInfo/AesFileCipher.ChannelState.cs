/*
 * Loads an INI-style document into memory and writes it back out. ChannelState keeps comment lines
 * met before any section header in h6tPhMAC2a, and keeps sections in a CollectionAdapter. Each
 * section is a ReportElement with its own comments and key entries. The IniLine constructor fills
 * both through ReadSections, and WriteTo or SaveToFile replays them in the same order through an
 * IndentedTextWriter. The small static helpers each cast an object argument and forward a single
 * call. IniParseException carries an optional IniLine so its message can include a position.
 */
using System;
using System.Collections;
using System.Globalization;
using System.IO;
using System.Runtime.CompilerServices;
using App.Bootstrap;
using EmbeddedResources;

namespace HardwareInfo
{
	internal sealed partial class AesFileCipher
	{
		internal sealed partial class ChannelState
		{
			/// <summary>
			/// Chains to the parameterless constructor first, so both collections exist before
			/// ReadSections fills them from the given line reader.
			/// </summary>
			[MethodImpl(MethodImplOptions.NoInlining)]
			public ChannelState(IniLine e)
				: this()
			{
				ReadSections(e);
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			public ChannelState()
			{
				// Runtime preparation runs before any field is set; the collections are then
				// created empty, so an instance built this way holds no sections or header
				// comments.
				WarmUp();
				sections = new CollectionAdapter();
				h6tPhMAC2a = new ArrayList();
				InitializeInstance(this);
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			[SpecialName]
			public CollectionAdapter Sections()
			{
				// Returns the field itself rather than a copy, so changes a caller makes to it
				// appear in the next WriteTo.
				return sections;
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			public void WriteTo(TextWriter e)
			{
				IndentedTextWriter writer = new IndentedTextWriter(e);
				// Header comments go out first, one WriteFieldValue each, before any section; the
				// try/finally disposes the enumerator the way a foreach would.
				IEnumerator enumerator = (IEnumerator)GetListEnumerator(h6tPhMAC2a);
				try
				{
					while (AdvanceEnumerator(enumerator))
					{
						string text = (string)GetCurrent(enumerator);
						AddLine(writer, text);
					}
				}
				finally
				{
					IDisposable disposable = enumerator as IDisposable;
					if (disposable != null)
					{
						DisposeObject(disposable);
					}
				}
				for (int sectionIndex = 0; sectionIndex < GetSectionCount(sections); sectionIndex++)
				{
					// Each section header is written from its name and its comment, then its
					// entries follow in stored order.
					ReportElement section = (ReportElement)GetSectionAt(sections, sectionIndex);
					writer.WriteAttribute((string)GetSectionName(section), (string)GetSectionValue(section));
					for (int entryIndex = 0; entryIndex < GetEntryCount(section); entryIndex++)
					{
						ConfigEntry entry = section.GetEntry(entryIndex);
						IniEntryKind kind = GetEntryKind(entry);
						// Only comment and key entries are written; an entry of any other kind is
						// skipped without output.
						switch (kind)
						{
						case IniEntryKind.Comment:
							writer.WriteFieldValue((string)GetEntryComment(entry));
							break;
						case IniEntryKind.Key:
							AddEntry(writer, GetEntryName(entry), GetEntryValue(entry), GetEntryComment(entry));
							break;
						}
					}
				}
				// Close2 runs once after all sections, so it is called even when the document has
				// no sections and no header comments.
				CloseSection(writer);
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			public void SaveToFile(string e)
			{
				// StreamWriter(string) creates or overwrites the file. There is no try/finally
				// here, so the writer is closed only when WriteTo returns normally.
				StreamWriter streamWriter = new StreamWriter(e);
				WriteTo(streamWriter);
				CloseWriter(streamWriter);
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			private void ReadSections(IniLine e)
			{
				bool inSection;
				ReportElement section = null;
				// The flag is cleared before the first ReadEntry call. inSection records whether a
				// header has been seen yet, which decides where comment lines go.
				SetLineFlag(e, false);
				inSection = false;
				while (HasMoreLines(e))
				{
					IniEntryKind kind = GetLineKind(e);
					switch (kind)
					{
					case IniEntryKind.Comment:
						// Example: a comment before the first header lands in h6tPhMAC2a and is
						// written at the top; a comment after [a] is attached to section a
						// instead.
						if (inSection)
						{
							AddEntryValue(section, e.GetOptionalValue());
						}
						else
						{
							AppendLine(h6tPhMAC2a, e.GetOptionalValue());
						}
						break;
					case IniEntryKind.Section:
						inSection = true;
						// A repeated header name is handed to the collection's Remove before the
						// new section is appended. A later [a] therefore starts a new
						// ReportElement rather than extending the earlier one.
						if (sections.Find(e.Name) != null)
						{
							CreateSection(sections, GetLineName(e));
						}
						section = new ReportElement((string)GetLineName(e), (string)GetLineValue(e));
						AddSection(sections, section);
						break;
					case IniEntryKind.Key:
						// Key lines go to the most recent section, and section stays null until a
						// header has been read, so input must open with a header before its first
						// key. After the name, the line's raw value is passed and then its
						// optional value.
						InsertEntry(section, GetLineName(e), GetLineComment(e), GetLineValue(e));
						break;
					}
				}
				// Close is called on the IniLine once ReadEntry reports no more input; an
				// exception inside the loop skips this call.
				SkipLine(e);
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			private IniLine ReadLine(TextReader e, ReadMode o)
			{
				IniLine line = new IniLine(e);
				// ColonDelimited turns trimming off and makes ':' the only assignment character.
				// Relaxed turns trimming off and sets the paused flag. Any other mode keeps
				// IniLine's defaults.
				switch (o)
				{
				case ReadMode.ColonDelimited:
					SetTrimming(line, false);
					SplitOn(line, new char[1] { ':' });
					break;
				case ReadMode.Relaxed:
					SetTrimming(line, false);
					SetSectionOpen(line, true);
					break;
				}
				return line;
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			static ChannelState()
			{
				// A static constructor runs once per type, so resource registration happens before
				// the first instance or static member is used.
				InitStaticData();
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static void WarmUp()
			{
				AppBootstrap.PrepareRuntime();
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static object GetListEnumerator(object e)
			{
				// Like the other helpers below, this casts its object argument, so an argument of
				// the wrong type fails with InvalidCastException.
				return ((ArrayList)e).GetEnumerator();
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static object GetCurrent(object e)
			{
				return ((IEnumerator)e).Current;
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static void AddLine(object e, object o)
			{
				((IndentedTextWriter)e).WriteFieldValue((string)o);
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static bool AdvanceEnumerator(object e)
			{
				return ((IEnumerator)e).MoveNext();
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static void DisposeObject(object e)
			{
				((IDisposable)e).Dispose();
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static object GetSectionAt(object e, int o)
			{
				return ((CollectionAdapter)e).GetAt(o);
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static object GetSectionName(object e)
			{
				return ((ReportElement)e).Name;
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static object GetSectionValue(object e)
			{
				return ((ReportElement)e).GetComment();
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static IniEntryKind GetEntryKind(object e)
			{
				return ((ConfigEntry)e).GetKind();
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static object GetEntryName(object e)
			{
				return ((ConfigEntry)e).Name;
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static object GetEntryValue(object e)
			{
				return ((ConfigEntry)e).GetValue();
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static object GetEntryComment(object e)
			{
				return ((ConfigEntry)e).GetComment();
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static void AddEntry(object e, object o, object A_2, object A_3)
			{
				((IndentedTextWriter)e).WriteTypedKeyValue((string)o, (string)A_2, (string)A_3);
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static int GetEntryCount(object e)
			{
				return ((ReportElement)e).GetCount();
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static int GetSectionCount(object e)
			{
				return ((CollectionAdapter)e).Count;
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static void CloseSection(object e)
			{
				((IndentedTextWriter)e).Close2();
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static void CloseWriter(object e)
			{
				((TextWriter)e).Close();
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static void SetLineFlag(object e, bool o)
			{
				((IniLine)e).SetFlag(o);
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static IniEntryKind GetLineKind(object e)
			{
				return ((IniLine)e).GetLineKind();
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static int AppendLine(object e, object o)
			{
				return ((ArrayList)e).Add(o);
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static void AddEntryValue(object e, object o)
			{
				((ReportElement)e).AddComment((string)o);
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static object GetLineName(object e)
			{
				return ((IniLine)e).Name;
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static void CreateSection(object e, object o)
			{
				((CollectionAdapter)e).Remove((string)o);
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static object GetLineValue(object e)
			{
				// Returns the optional value, which ReadSections uses for the section comment and
				// the entry's last argument.
				return ((IniLine)e).GetOptionalValue();
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static void AddSection(object e, object o)
			{
				((CollectionAdapter)e).Add((ReportElement)o);
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static object GetLineComment(object e)
			{
				// Returns the raw value; ReadSections passes it right after the entry name.
				return ((IniLine)e).GetRawValue();
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static void InsertEntry(object e, object o, object A_2, object A_3)
			{
				((ReportElement)e).AddEntry((string)o, (string)A_2, (string)A_3);
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static bool HasMoreLines(object e)
			{
				// ReadEntry returning false ends the ReadSections loop; each true result leaves
				// the next line's kind, name and values ready to be read.
				return ((IniLine)e).ReadEntry();
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static void SkipLine(object e)
			{
				((IniLine)e).Close();
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static void SetTrimming(object e, bool o)
			{
				((IniLine)e).SetIsTrimmed(o);
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static void SplitOn(object e, object o)
			{
				((IniLine)e).SetAssignmentChars((char[])o);
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static void SetSectionOpen(object e, bool o)
			{
				((IniLine)e).SetIsPaused(o);
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static void InitStaticData()
			{
				ResourceResolver.Register();
			}
		}

		[Serializable]
		internal sealed partial class IniParseException : SystemException
		{
			private IniLine line;

			private string message;

			[MethodImpl(MethodImplOptions.NoInlining)]
			[SpecialName]
			public int LineNumber()
			{
				// Both position getters return 0 when no IniLine is attached.
				if (line != null)
				{
					return GetColumnNumber(line);
				}
				return 0;
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			[SpecialName]
			public int ColumnNumber()
			{
				if (line != null)
				{
					return GetLineNumber(line);
				}
				return 0;
			}

			public override string Message
			{
				[MethodImpl(MethodImplOptions.NoInlining)]
				get
				{
					// Without a line, the stored message is returned. With a line, the resource
					// format string is filled using the invariant culture with the message,
					// ColumnNumber() and LineNumber(), in that order.
					if (line == null)
					{
						return (string)GetMessage(this);
					}
					return (string)FormatMessage(CultureInfo.InvariantCulture, GetResourceString(2736), new object[3] { GetMessage(this), ColumnNumber(), LineNumber() });
				}
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			public IniParseException()
			{
				LogTrace();
				// message is empty while InitializeInstance runs and only afterwards takes the
				// resource string.
				message = "";
				InitializeInstance(this);
				message = (string)GetResourceString(2802);
			}
		}
	}
}
