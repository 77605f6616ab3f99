/*
 * Reads and writes an INI-style document and reports parse errors with a position. Document.Parse
 * pulls entries from an IniLine until TryReadEntry returns false, sending section headers into the
 * giescMa939 collection and name entries into the current section. Other lines go into the current
 * section or, before any section header, into pendingLines. WriteTo replays that state in the same
 * order: pendingLines first, then each section header followed by its entries, and finally the
 * IniTextWriter is finished. IniException carries a message and, when it holds an IniLine, adds
 * column and line values to Message and to serialized data.
 */
namespace ConfigParsing
{
    internal sealed partial class HardwareInventory
    {
        #region Nested type: IniException

        [global::System.Serializable]
        internal sealed partial class IniException : global::System.SystemException
        {
            /// <summary>
            /// Optional source position of the error. While it is null, Line and Column report 0,
            /// Message is the base message unchanged, and GetObjectData adds no position values.
            /// </summary>
            private IniLine line;
            /// <summary>
            /// Set by each public constructor: the parameterless one loads resource 2802, the
            /// message constructor copies its argument.
            /// </summary>
            private string details = "";

            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            [global::System.Runtime.CompilerServices.SpecialName]
            public int Line()
            {
                // Without a line there is no position to report, so 0 is returned rather than
                // calling GetLineNumber with null, whose cast would not reach a real IniLine.
                if (line != null)
                    return GetLineNumber(line);
                else
                    return 0;
            }

            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            [global::System.Runtime.CompilerServices.SpecialName]
            public int Column()
            {
                // Same guard as Line: 0 stands for no known position.
                if (line != null)
                    return GetColumn(line);
                else
                    return 0;
            }

            public override string Message
            {
                [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                get
                {
                    // Keeps the message unformatted when there is no position, so the resource
                    // template is used only when column and line values exist.
                    if (line == null)
                        return base.Message;

                    // The template from resource 2736 gets three arguments in this order: {0} base
                    // message, {1} column, {2} line. Invariant culture keeps the numbers free of
                    // culture-specific digits or separators.
                    return string.Format(
                        (global::System.IFormatProvider)GetInvariantCulture(),
                        (string)GetResourceString(2736),
                        base.Message,
                        Column(),
                        Line());
                }
            }

            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            public IniException()
            {
                // The parameterless constructor passes no message to the base, so details gets a
                // default text from the string resources instead.
                details = (string)GetResourceString(2802);
            }

            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            public IniException(string message)
                : base(message)
            {
                // The same text goes to both the base message and details, so they match for this
                // constructor.
                details = message;
            }

            /// <summary>
            /// Deserialization constructor: only the base state is restored and line stays null, so
            /// a deserialized instance reports 0 for Line and Column and the plain base Message.
            /// </summary>
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            protected IniException(
                global::System.Runtime.Serialization.SerializationInfo info,
                global::System.Runtime.Serialization.StreamingContext context)
                : base(info, context)
            {
            }

            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            public override void GetObjectData(
                global::System.Runtime.Serialization.SerializationInfo info,
                global::System.Runtime.Serialization.StreamingContext context)
            {
                // Base exception data is written first; the two position values below are added
                // only when a line is present.
                InvokeGetObjectData(this, info, context);
                // Column is stored under the key from resource 2848 and the line number under the
                // key from resource 2872, both taken from the same IniLine.
                if (line != null)
                {
                    info.AddValue(
                        ResourceLookup.StringResources.k87ixp2aD(2848),
                        GetColumn(line));
                    AddSerializedValue(
                        info,
                        ResourceLookup.StringResources.k87ixp2aD(2872),
                        GetLineNumber(line));
                }
            }

            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static int GetLineNumber(object value)
            {
                // The argument must be an IniLine; any other non-null object throws
                // InvalidCastException.
                return ((IniLine)value).GetColumnNumber();
            }

            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static int GetColumn(object value)
            {
                return ((IniLine)value).GetLineNumber();
            }

            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static object GetInvariantCulture()
            {
                // Returned as object and cast back by Message before it is passed to string.Format
                // as the IFormatProvider.
                return global::System.Globalization.CultureInfo.InvariantCulture;
            }

            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static object GetResourceString(int id)
            {
                // Every resource text and serialization key in IniException comes through this
                // lookup by integer id.
                return ResourceLookup.StringResources.k87ixp2aD(id);
            }
        }

        #endregion

        #region Nested type: Document

        internal sealed partial class Document
        {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            public void WriteTo(global::System.IO.TextWriter textWriter)
            {
                // All output goes through the IniTextWriter wrapper; FinishWriter at the end
                // completes it, and the underlying TextWriter is left open for the caller.
                IniTextWriter writer = new IniTextWriter(textWriter);

                // Lines collected before the first section header are written ahead of every
                // section, matching where Parse found them. Enumeration is written out by hand,
                // with the same disposal step a foreach would perform.
                global::System.Collections.IEnumerator enumerator = (global::System.Collections.IEnumerator)GetListEnumerator(pendingLines);
                try
                {
                    while (enumerator.MoveNext())
                    {
                        string text = (string)enumerator.Current;
                        writer.uq5Tpki0BI(text);
                    }
                }
                finally
                {
                    // ArrayList enumerators need no disposal, so this check usually finds nothing
                    // to dispose; it still runs if enumeration throws.
                    global::System.IDisposable disposable = enumerator as global::System.IDisposable;
                    if (disposable != null)
                        DisposeObject(disposable);
                }

                // Sections are written in index order of giescMa939, which is the order AddSection
                // appended them during Parse.
                for (int i = 0; i < giescMa939.Count; i++)
                {
                    LicenseRecord section = giescMa939.gx33I0bUfd(i);
                    // The header is written from the section's name and Value before any of its
                    // entries.
                    WriteEntryTo(writer, GetSectionName(section), section.Value());
                    for (int j = 0; j < GetSectionCount(section); j++)
                    {
                        ConfigEntry entry = section.GetItemAt(j);

                        // Name entries are written as name, GetValue and GetComment; Other entries
                        // as their GetComment text. Any other kind, including Section, writes
                        // nothing.
                        switch (GetEntryKind(entry))
                        {
                            case EntryKind.Name:
                                writer.G0XTh0fUqG(
                                    (string)GetEntryName(entry),
                                    entry.GetValue(),
                                    (string)GetEntryValue(entry));
                                break;
                            case EntryKind.Other:
                                writer.uq5Tpki0BI(entry.GetComment());
                                break;
                        }
                    }
                }

                // Must run after all sections, so it sees the complete output.
                FinishWriter(writer);
            }

            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            public void SaveToFile(string path)
            {
                // The StreamWriter creates the file or replaces its contents and uses the default
                // UTF-8 encoding.
                global::System.IO.StreamWriter writer = new global::System.IO.StreamWriter(path);
                WriteTo(writer);
                // Closing flushes the buffered text to the file and releases it; WriteTo itself
                // only finishes the IniTextWriter wrapper.
                CloseTextWriter(writer);
            }

            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            private void Parse(IniLine line)
            {
                // inSection records whether any section header has been seen yet; section holds
                // the most recent one, which receives the entries that follow.
                bool inSection = false;
                LicenseRecord section = null;

                // SetAtEnd is cleared before reading so the loop starts on a line that is not
                // marked finished.
                SetLineSkipped(line, false);
                // Each TryReadEntry call that returns true leaves one entry on line, which the
                // switch routes by kind; the first false ends parsing.
                while (IsEndOfSection(line))
                {
                    switch (GetLineKind(line))
                    {
                        case EntryKind.Section:
                            inSection = true;
                            // If a section with this name already exists, XKiTUrgMd9 is called
                            // with the name before the new record is created and appended, so the
                            // new header's entries go to the fresh record.
                            if (FindSection(giescMa939, GetLineName(line)) != null)
                                giescMa939.XKiTUrgMd9((string)GetLineName(line));
                            // The new record takes the header's name and value; later entries
                            // attach to it until the next header.
                            section = new LicenseRecord((string)GetLineName(line), (string)GetLineValue(line));
                            AddSection(giescMa939, section);
                            break;
                        case EntryKind.Name:
                            // The entry is added to the current section with its name, tail text
                            // and value.
                            SetEntry(section, GetLineName(line), GetLineTail(line), GetLineValue(line));
                            break;
                        case EntryKind.Other:
                            // Text after a header belongs to that section; text before any header
                            // goes to pendingLines, which WriteTo emits first.
                            if (inSection)
                                section.OVJTli9y9Z((string)GetLineValue(line));
                            else
                                AddToList(pendingLines, GetLineValue(line));
                            break;
                    }
                }

                // ResetState runs once, after TryReadEntry has returned false.
                ClearLine(line);
            }

            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            private IniLine ReadLine(
                global::System.IO.TextReader reader,
                ParseState state)
            {
                // The IniLine reads from the reader; the switch below only adjusts its settings
                // and reads nothing.
                IniLine line = new IniLine(reader);

                switch (state)
                {
                    // IgnoreStyle: quoting is turned off and ignoring turned on.
                    case ParseState.IgnoreStyle:
                        SetLineActive(line, false);
                        line.SetIgnoring(true);
                        break;
                    // ColonStyle: quoting is off and ':' is the only assignment separator, so
                    // "key: value" splits at the colon. Any other state keeps the IniLine
                    // defaults.
                    case ParseState.ColonStyle:
                        SetLineActive(line, false);
                        SplitLine(line, new char[] { ':', });
                        break;
                }

                return line;
            }

            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static object GetListEnumerator(object list)
            {
                // The list must be an ArrayList; any other type throws InvalidCastException.
                return ((global::System.Collections.ArrayList)list).GetEnumerator();
            }

            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static void DisposeObject(object value)
            {
                ((global::System.IDisposable)value).Dispose();
            }

            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static object GetSectionName(object section)
            {
                return ((LicenseRecord)section).Name;
            }

            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static void WriteEntryTo(object writer, object name, object value)
            {
                ((IniTextWriter)writer).SIcT4c76E9((string)name, (string)value);
            }

            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static EntryKind GetEntryKind(object entry)
            {
                // Parse and WriteTo branch only on Section, Name and Other; any other kind is
                // skipped by both.
                return ((ConfigEntry)entry).GetKind();
            }

            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static object GetEntryName(object entry)
            {
                return ((ConfigEntry)entry).Name;
            }

            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static object GetEntryValue(object entry)
            {
                // Returns GetComment, which WriteTo passes as the third argument of G0XTh0fUqG.
                return ((ConfigEntry)entry).GetComment();
            }

            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static int GetSectionCount(object section)
            {
                // WriteTo reads this count on each pass of its loop and fetches entries by index
                // from 0 up to it.
                return ((LicenseRecord)section).Count();
            }

            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static void FinishWriter(object writer)
            {
                ((IniTextWriter)writer).aHTTaH8Aos();
            }

            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static void CloseTextWriter(object writer)
            {
                ((global::System.IO.TextWriter)writer).Close();
            }

            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static void SetLineSkipped(object line, bool value)
            {
                ((IniLine)line).SetAtEnd(value);
            }

            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static EntryKind GetLineKind(object line)
            {
                // The kind comes from the entry most recently read by TryReadEntry.
                return ((IniLine)line).GetKind();
            }

            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static object GetLineValue(object line)
            {
                return ((IniLine)line).GetSection();
            }

            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static int AddToList(object list, object value)
            {
                // ArrayList.Add returns the index of the new item; Parse ignores it.
                return ((global::System.Collections.ArrayList)list).Add(value);
            }

            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static object GetLineName(object line)
            {
                return ((IniLine)line).Name;
            }

            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static object FindSection(object sections, object name)
            {
                // Parse treats a null result as no section with that name.
                return ((IReportWriter)sections).wt93J26867((string)name);
            }

            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static void AddSection(object sections, object section)
            {
                ((IReportWriter)sections).H9ZTJ0srTj((LicenseRecord)section);
            }

            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static object GetLineTail(object line)
            {
                return ((IniLine)line).GetValueText();
            }

            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static void SetEntry(object section, object name, object value, object comment)
            {
                ((LicenseRecord)section).ns4Tic4bod((string)name, (string)value, (string)comment);
            }

            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static bool IsEndOfSection(object line)
            {
                // True means another entry was read into line; Parse loops until this returns
                // false.
                return ((IniLine)line).TryReadEntry();
            }

            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static void ClearLine(object line)
            {
                ((IniLine)line).ResetState();
            }

            /// <summary>
            /// Sets the line's quoted flag; ReadLine passes false for both IgnoreStyle and
            /// ColonStyle.
            /// </summary>
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static void SetLineActive(object line, bool value)
            {
                ((IniLine)line).SetQuoted(value);
            }

            /// <summary>
            /// The array is passed on as the line's assignment separators; ReadLine builds a new
            /// one-element array for each line it creates.
            /// </summary>
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static void SplitLine(object line, object separators)
            {
                ((IniLine)line).SetAssignmentSeparators((char[])separators);
            }
        }

        #endregion
    }
}
