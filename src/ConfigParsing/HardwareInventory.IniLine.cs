/*
 * Reads INI-style text one item at a time through IniLine. ConfigEntry is a plain holder for a
 * name, value, kind and comment, and the IniException helpers forward serialization calls after
 * casting their object arguments. IniLine wraps a TextReader, either opened from a path or
 * supplied by the caller. Every read sets the state to Reading, clears the key, value and section
 * buffers and the kind, then peeks the next character to pick a branch. ReadEntry and ReadSection
 * loop over TryReadEntry until the wanted kind appears or input ends, and ResetState and Dispose
 * close the reader.
 */
using System;
using System.IO;
using System.Runtime.Serialization;
using System.Text;

namespace ConfigParsing
{
    internal sealed partial class HardwareInventory
    {
        internal sealed partial class IniException : SystemException
        {
            /// <summary>
            /// Casts the arguments to Exception and SerializationInfo, so an argument of another
            /// type throws InvalidCastException.
            /// </summary>
            internal static void InvokeGetObjectData(object exception, object info, StreamingContext context)
            {
                ((Exception)exception).GetObjectData((SerializationInfo)info, context);
            }

            /// <summary>
            /// Casts info to SerializationInfo and name to string before storing the integer under
            /// that name.
            /// </summary>
            internal static void AddSerializedValue(object info, object name, int value)
            {
                ((SerializationInfo)info).AddValue((string)name, value);
            }
        }

        internal class RevisionAttribute : Attribute
        {
            public RevisionAttribute(ulong revision)
            {
            }
        }

        [Revision(9223372036854775908UL)]
        internal class ConfigEntry
        {
            private EntryKind kind;

            private string name;

            private string value;

            private string comment;

            public EntryKind GetKind()
            {
                return kind;
            }

            public void SetKind(EntryKind kind)
            {
                this.kind = kind;
            }

            public string GetValue()
            {
                return value;
            }

            public void SetValue(string value)
            {
                this.value = value;
            }

            public string Name
            {
                get
                {
                    return name;
                }
            }

            public string GetComment()
            {
                return comment;
            }

            public void SetComment(string comment)
            {
                this.comment = comment;
            }

            /// <summary>
            /// Arguments are stored as given, nulls included; this is the only place the name is
            /// set, since Name has no setter.
            /// </summary>
            protected internal ConfigEntry(string name, string value, EntryKind kind, string comment)
            {
                this.name = name;
                this.value = value;
                this.kind = kind;
                this.comment = comment;
            }
        }

        internal partial class IniLine : IDisposable
        {
            /// <summary>
            /// Line and column counters are one-based.
            /// </summary>
            private int lineNumber = 1;

            private int columnNumber = 1;

            private EntryKind kind = EntryKind.None;

            private TextReader reader;

            private bool atEnd;

            private StringBuilder keyBuilder = new StringBuilder();

            private StringBuilder valueBuffer = new StringBuilder();

            private StringBuilder sectionBuilder = new StringBuilder();

            private ParseState2 state = ParseState2.Initial;

            private bool hasReachedEnd;

            private bool disposed;

            private bool allowUnquoted;

            private bool foundTerminator = true;

            private char[] entrySeparators = new char[] { ';' };

            private char[] assignmentSeparators = new char[] { '=' };

            public string Name
            {
                get
                {
                    return keyBuilder.ToString();
                }
            }

            public string GetValueText()
            {
                return valueBuffer.ToString();
            }

            public EntryKind GetKind()
            {
                return kind;
            }

            /// <summary>
            /// Returns null unless hasReachedEnd is set. FlushBuilders clears that flag at the
            /// start of every read, so a section name is visible only after the read that sets it.
            /// </summary>
            public string GetSection()
            {
                if (!hasReachedEnd)
                {
                    return null;
                }
                return sectionBuilder.ToString();
            }

            public int GetLineNumber()
            {
                return lineNumber;
            }

            public int GetColumnNumber()
            {
                return columnNumber;
            }

            public bool IsAtEnd()
            {
                return atEnd;
            }

            public void SetAtEnd(bool value)
            {
                atEnd = value;
            }

            public ParseState2 GetState()
            {
                return state;
            }

            public bool IsIgnoring()
            {
                return allowUnquoted;
            }

            public void SetIgnoring(bool value)
            {
                allowUnquoted = value;
            }

            public bool IsQuoted()
            {
                return foundTerminator;
            }

            public void SetQuoted(bool value)
            {
                foundTerminator = value;
            }

            public IniLine(string path)
            {
                reader = new StreamReader(path);
            }

            public IniLine(TextReader reader)
            {
                this.reader = reader;
            }

            /// <summary>
            /// Returns false only when the peeked character is end of input, and the state then
            /// becomes EndOfFile.
            /// </summary>
            public bool TryReadEntry()
            {
                state = ParseState2.Reading;
                return ReadValue2();
            }

            /// <summary>
            /// Repeats single reads until one yields kind Key (true) or input ends (false).
            /// Example: if reads yield None, then Section, then Key, it returns true after three
            /// reads with the key left in the buffers.
            /// </summary>
            public bool ReadEntry()
            {
                bool result;
                do
                {
                    result = TryReadEntry();
                }
                while (kind != EntryKind.Key && result);

                return result;
            }

            /// <summary>
            /// Key is tested first, so reading a key stops the scan with false even though the read
            /// succeeded; that key stays in the buffers. A Section returns true, and end of input
            /// returns false.
            /// </summary>
            public bool ReadSection()
            {
                while (true)
                {
                    bool result = TryReadEntry();
                    if (kind == EntryKind.Key)
                    {
                        return false;
                    }

                    if (kind == EntryKind.Section || !result)
                    {
                        return result;
                    }
                }
            }

            /// <summary>
            /// Clears the buffers and kind before closing, so the accessors return empty text
            /// afterwards; the reader field keeps its reference.
            /// </summary>
            public void ResetState()
            {
                FlushBuilders();
                state = ParseState2.Closed;
                if (reader != null)
                {
                    CloseReader(reader);
                }
            }

            public void Dispose()
            {
                DisposeObject(this, true);
            }

            public char[] GetEntrySeparators()
            {
                return new char[0];
            }

            public void SetEntrySeparators(char[] separators)
            {
            }

            /// <summary>
            /// Hands out a copy, so callers cannot alter the stored array through the returned one.
            /// </summary>
            public char[] GetAssignmentSeparators()
            {
                char[] copy = new char[assignmentSeparators.Length];
                Array.Copy(assignmentSeparators, 0, copy, 0, assignmentSeparators.Length);
                return copy;
            }

            /// <summary>
            /// An empty array throws ArgumentException with text from GetMessage, and a null array
            /// fails at the Length check. The array is kept by reference, so later caller changes
            /// to it show up in GetAssignmentSeparators.
            /// </summary>
            public void SetAssignmentSeparators(char[] separators)
            {
                if (separators.Length < 1)
                {
                    throw new ArgumentException((string)GetMessage(2900));
                }

                assignmentSeparators = separators;
            }

            /// <summary>
            /// The disposed flag makes repeat calls do nothing. The finalizer is suppressed only on
            /// the disposing path taken by Dispose().
            /// </summary>
            protected virtual void Dispose(bool disposing)
            {
                if (disposed)
                {
                    return;
                }

                CloseReader(reader);
                disposed = true;
                if (disposing)
                {
                    SuppressFinalizer(this);
                }
            }

            /// <summary>
            /// Resets kind to None and hasReachedEnd to false along with the three buffers, so
            /// results from the previous item never carry into the next.
            /// </summary>
            private void FlushBuilders()
            {
                RemoveRange(keyBuilder, 0, GetLength(keyBuilder));
                RemoveRange(valueBuffer, 0, valueBuffer.Length);
                RemoveRange(sectionBuilder, 0, sectionBuilder.Length);
                kind = EntryKind.None;
                hasReachedEnd = false;
            }

            /// <summary>
            /// Peeks before clearing so the dispatch does not consume the next character. Only -1
            /// returns false; every other branch returns true even if its helper reached the end.
            /// </summary>
            private bool ReadValue2()
            {
                int next = PeekChar();
                FlushBuilders();
                // IsWhitespace is checked before the switch, so a character it accepts gives kind
                // None, is consumed, and ReadQuoted runs.
                if (IsWhitespace(next))
                {
                    kind = EntryKind.None;
                    ReadChar();
                    ReadQuoted();
                    return true;
                }

                switch (next)
                {
                    case -1:
                        state = ParseState2.EndOfFile;
                        return false;
                    case '\t':
                    case '\r':
                    case ' ':
                        // The nested read's result is ignored and true is returned, so end of
                        // input after leading blanks is reported on the following call.
                        SkipWhitespace();
                        ReadValue2();
                        return true;
                    // A bare newline is consumed and reported as an item of kind None, which
                    // ReadEntry skips.
                    case '\n':
                        ReadChar();
                        return true;
                    case '[':
                        ReadSection2();
                        return true;
                    default:
                        ReadEntry2();
                        return true;
                }
            }
        }
    }
}
