/*
 * Defines an exception for INI parsing errors, a mutable record for one configuration entry, and a
 * reader that walks a text source one line at a time. IniLine keeps the current line's name,
 * value, raw text and kind in reusable builders and fields. ReadEntry marks the state as Reading
 * and hands off to ParseNextLine. ReadNextEntry and ReadSectionHeader call ReadEntry repeatedly
 * until the kind they want appears or input ends. After each read, callers inspect Name,
 * GetOptionalValue, GetRawValue and GetLineKind, which describe only the most recent line. When an
 * exception has an IniLine attached, its serialization records that line's position.
 */
namespace HardwareInfo
{
    internal sealed partial class AesFileCipher
    {
            internal sealed partial class IniParseException : global::System.SystemException
            {
                /// <summary>
                /// Wrapping overload: the text passed in reaches only the base exception, and this
                /// class's own message field is set to an empty string.
                /// </summary>
                [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                public IniParseException(string message, global::System.Exception innerException)
                    : base(message, innerException)
                {
                    this.message = "";
                }

                [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                public IniParseException(string message)
                    : base(message)
                {
                    // Only this overload copies the text into the message field as well as into
                    // the base exception.
                    this.message = message;
                }

                [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                protected IniParseException(global::System.Runtime.Serialization.SerializationInfo info, global::System.Runtime.Serialization.StreamingContext context)
                    : base(info, context)
                {
                    // Deserialization path: the base constructor restores the standard exception
                    // data, and the message field is left empty.
                    this.message = "";
                }

                [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                public override void GetObjectData(global::System.Runtime.Serialization.SerializationInfo info, global::System.Runtime.Serialization.StreamingContext context)
                {
                    // Base data is written first, so a serialized exception still carries the
                    // standard fields when no line is attached and the method returns early.
                    base.GetObjectData(info, context);
                    // With no IniLine attached, no position entries are added at all.
                    if (line == null)
                    {
                        return;
                    }
                    // Line and column are read from the attached IniLine at serialization time, so
                    // they reflect wherever that reader stands at that moment. Both keys come from
                    // resource strings.
                    info.AddValue(global::Cryptography.Resources.EmbeddedResourceLoader.DecryptResourceString(2848), line.GetLineNumber());
                    info.AddValue(global::Cryptography.Resources.EmbeddedResourceLoader.DecryptResourceString(2872), line.GetColumnNumber());
                }
            }

        /// <summary>
        /// The constructor discards its argument, so this attribute exists only as metadata on the
        /// type it marks.
        /// </summary>
        internal class IdentifierAttribute : global::System.Attribute
        {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            public IdentifierAttribute(ulong id)
            {
            }
        }
        /// <summary>
        /// Holds one entry as a name, a value, a kind and an optional comment. The name is fixed at
        /// construction, while the kind, value and comment can be replaced afterwards through their
        /// setters.
        /// </summary>
        [global::HardwareInfo.AesFileCipher.IdentifierAttribute(9223372036854775908UL)]
        internal class ConfigEntry
        {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            [global::System.Runtime.CompilerServices.SpecialName]
            public global::HardwareInfo.AesFileCipher.IniEntryKind GetKind()
            {
                return kind;
            }
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            [global::System.Runtime.CompilerServices.SpecialName]
            public void SetKind(global::HardwareInfo.AesFileCipher.IniEntryKind kind)
            {
                this.kind = kind;
            }

            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            [global::System.Runtime.CompilerServices.SpecialName]
            public string GetValue()
            {
                return value;
            }
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            [global::System.Runtime.CompilerServices.SpecialName]
            public void SetValue(string value)
            {
                this.value = value;
            }
            /// <summary>
            /// The None default is always overwritten by the constructor, which is the only way to
            /// create an entry.
            /// </summary>
            private global::HardwareInfo.AesFileCipher.IniEntryKind kind = global::HardwareInfo.AesFileCipher.IniEntryKind.None;
            public string Name
            {
                [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                get
                {
                    return name;
                }
            }
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            [global::System.Runtime.CompilerServices.SpecialName]
            public string GetComment()
            {
                return comment;
            }
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            [global::System.Runtime.CompilerServices.SpecialName]
            public void SetComment(string comment)
            {
                this.comment = comment;
            }
            /// <summary>
            /// The empty-string defaults are replaced by whatever the constructor receives, so name
            /// and value may still end up null.
            /// </summary>
            private string name = "";
            private string value = "";
            /// <summary>
            /// The comment has no default and stays null when the constructor is given null.
            /// </summary>
            private string comment;
            /// <summary>
            /// Protected internal: entries can be created only within this assembly or by derived
            /// types.
            /// </summary>
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            protected internal ConfigEntry(string name, string value, global::HardwareInfo.AesFileCipher.IniEntryKind kind, string comment)
            {
                this.name = name;
                this.value = value;
                this.kind = kind;
                this.comment = comment;
            }
        }
        internal partial class IniLine : global::System.IDisposable
        {
            private int lineNumber = 1;
            private int columnNumber = 1;
            /// <summary>
            /// Kind of the last line read; it stays None until the first read. ReadNextEntry and
            /// ReadSectionHeader test it after every ReadEntry call to decide whether to stop.
            /// </summary>
            private global::HardwareInfo.AesFileCipher.IniEntryKind lineKind = global::HardwareInfo.AesFileCipher.IniEntryKind.None;
            /// <summary>
            /// Comes either from the path constructor, which opens a StreamReader this instance
            /// creates, or from the caller as given.
            /// </summary>
            private global::System.IO.TextReader reader;
            private bool flag;
            /// <summary>
            /// The builders are shared across reads, so Name and GetRawValue only ever report the
            /// text of the latest line.
            /// </summary>
            private global::System.Text.StringBuilder nameBuilder = new global::System.Text.StringBuilder();
            private global::System.Text.StringBuilder rawBuilder = new global::System.Text.StringBuilder();
            private global::System.Text.StringBuilder valueBuilder = new global::System.Text.StringBuilder();
            private global::HardwareInfo.AesFileCipher.ParseState state = global::HardwareInfo.AesFileCipher.ParseState.Ready;
            /// <summary>
            /// Separates a key with no value part, which GetOptionalValue reports as null, from a
            /// key whose value is present but empty, which it reports as an empty string.
            /// </summary>
            private bool hasValue;
            private bool isPending;
            private bool isPaused;
            /// <summary>
            /// Defaults to true. Callers can switch it off through SetIsTrimmed.
            /// </summary>
            private bool isTrimmed = true;
            /// <summary>
            /// Default separator sets: a single ';' and a single '='.
            /// </summary>
            private char[] sectionSeparators = new char[] { ';' };
            private char[] keyValueSeparators = new char[] { '=' };

            public string Name
            {
                [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                get
                {
                    // Builds a new string on every access, so holding on to the result is cheaper
                    // than reading the property repeatedly.
                    return nameBuilder.ToString();
                }
            }
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            [global::System.Runtime.CompilerServices.SpecialName]
            public string GetRawValue()
            {
                return rawBuilder.ToString();
            }
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            [global::System.Runtime.CompilerServices.SpecialName]
            public global::HardwareInfo.AesFileCipher.IniEntryKind GetLineKind()
            {
                return lineKind;
            }
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            [global::System.Runtime.CompilerServices.SpecialName]
            public string GetOptionalValue()
            {
                // Returns null rather than an empty string when the current line has no value
                // part, so the two cases stay distinct.
                if (!hasValue)
                {
                    return null;
                }
                return valueBuilder.ToString();
            }
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            [global::System.Runtime.CompilerServices.SpecialName]
            public int GetLineNumber()
            {
                return lineNumber;
            }
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            [global::System.Runtime.CompilerServices.SpecialName]
            public int GetColumnNumber()
            {
                return columnNumber;
            }
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            [global::System.Runtime.CompilerServices.SpecialName]
            public bool GetFlag()
            {
                return flag;
            }
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            [global::System.Runtime.CompilerServices.SpecialName]
            public void SetFlag(bool value)
            {
                flag = value;
            }
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            [global::System.Runtime.CompilerServices.SpecialName]
            public global::HardwareInfo.AesFileCipher.ParseState GetState()
            {
                return state;
            }
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            [global::System.Runtime.CompilerServices.SpecialName]
            public bool GetIsPaused()
            {
                return isPaused;
            }
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            [global::System.Runtime.CompilerServices.SpecialName]
            public void SetIsPaused(bool value)
            {
                isPaused = value;
            }
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            [global::System.Runtime.CompilerServices.SpecialName]
            public bool GetIsTrimmed()
            {
                return isTrimmed;
            }
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            [global::System.Runtime.CompilerServices.SpecialName]
            public void SetIsTrimmed(bool value)
            {
                isTrimmed = value;
            }
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            public IniLine(string path)
            {
                // The StreamReader opened here belongs to this instance, which is why the class
                // implements IDisposable.
                reader = new global::System.IO.StreamReader(path);
            }
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            public IniLine(global::System.IO.TextReader reader)
            {
                // Uses the caller's reader as is, without opening or rewinding it.
                this.reader = reader;
            }
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            public bool ReadEntry()
            {
                // State is reset to Reading before every parse, even if an earlier read reached
                // the end.
                state = global::HardwareInfo.AesFileCipher.ParseState.Reading;
                // The result of ParseNextLine is passed through unchanged. The loops below treat
                // false as end of input.
                return ParseNextLine();
            }
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            public bool ReadNextEntry()
            {
                bool result;
                // The do-while always reads at least one line. Example: with a comment line, a
                // section line and then "a=1", ReadEntry runs three times and the method returns
                // true with lineKind KeyValue. If input ends first, it returns false.
                do
                {
                    result = ReadEntry();
                }
                while (lineKind != global::HardwareInfo.AesFileCipher.IniEntryKind.KeyValue && result);
                return result;
            }
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            public bool ReadSectionHeader()
            {
                while (true)
                {
                    bool result = ReadEntry();
                    // A key-value line met before any section header returns false even though a
                    // line was consumed. Callers can tell this from end of input by checking
                    // GetLineKind, which is KeyValue in this case.
                    if (lineKind == global::HardwareInfo.AesFileCipher.IniEntryKind.KeyValue)
                    {
                        return false;
                    }
                    // A section header returns true and end of input returns false. Any other kind
                    // of line keeps the loop reading.
                    if (lineKind == global::HardwareInfo.AesFileCipher.IniEntryKind.Section || !result)
                    {
                        return result;
                    }
                }
            }
        }
    }
}
