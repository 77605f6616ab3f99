/*
 * Reads INI-style text from a file path or a TextReader and exposes one token at a time: its name,
 * value, optional suffix and kind, plus the current line and column. ReadName is the single step:
 * unless the tokenizer is at end of file or closed, it switches to interactive mode and calls
 * Tje2lmqMFg. ReadKeyValue and ReadNextKey repeat that step until a section or key token turns up.
 * Close2 marks the tokenizer closed so later reads stop. IniParseException can record a
 * tokenizer's line and column when serialized, and Entry2 holds a name, value, kind and
 * description.
 */
using System;
using System.Globalization;
using System.IO;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using System.Text;

namespace App.Security
{
	internal sealed partial class ArchiveLoader
	{
		internal sealed partial class IniParseException : SystemException
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			public IniParseException(string message, Exception innerException) : base(message, innerException)
			{
				// Unlike the message-only constructor, this one leaves detail empty rather than
				// copying the message into it.
				this.detail = string.Empty;
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			public IniParseException(string message) : base(message)
			{
				this.detail = message;
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			protected IniParseException(SerializationInfo info, StreamingContext context) : base(info, context)
			{
				this.detail = string.Empty;
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			public override void GetObjectData(SerializationInfo info, StreamingContext context)
			{
				base.GetObjectData(info, context);
				// Position entries are added only when reader is set; otherwise only the base
				// exception data is serialized.
				if (this.reader != null)
				{
					// Both helpers cast reader to Tokenizer, so any other reader type throws
					// InvalidCastException during serialization.
					AddSerialValue(info, GetResourceString(5062), BoxedLineNumber(this.reader));
					AddSerialValue(info, GetResourceString(5086), BoxedColumnNumber(this.reader));
				}
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static int BoxedColumnNumber(object tokenizer)
			{
				return ((Tokenizer)tokenizer).GetColumn();
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static object GetMessage(object exception)
			{
				return ((Exception)exception).Message;
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static object GetInvariantCulture()
			{
				return CultureInfo.InvariantCulture;
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static object GetResourceString(int key)
			{
				return ResourceStrings.ResourceLookup.RJI12GnK4(key);
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static object FormatMessage(object provider, object format, object args)
			{
				// The casts require provider to be an IFormatProvider, format a string and args an
				// object array.
				return string.Format((IFormatProvider)provider, (string)format, (object[])args);
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static int BoxedLineNumber(object tokenizer)
			{
				return ((Tokenizer)tokenizer).GetLine();
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static void AddSerialValue(object info, object name, int number)
			{
				((SerializationInfo)info).AddValue((string)name, number);
			}
		}

		internal class MarkerAttribute : Attribute
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			public MarkerAttribute(ulong value)
			{
			}
		}

		[MarkerAttribute(9223372036854775908uL)]
		internal class Entry2
		{
			/// <summary>
			/// These initializers are always overwritten, because the only constructor assigns all
			/// four fields.
			/// </summary>
			private TokenKind kind = TokenKind.Empty;
			private string name = string.Empty;
			private string value = string.Empty;
			private string description;

			[MethodImpl(MethodImplOptions.NoInlining)]
			[SpecialName]
			public TokenKind GetKind()
			{
				return this.kind;
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			[SpecialName]
			public void SetKind(TokenKind newKind)
			{
				this.kind = newKind;
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			[SpecialName]
			public string GetValue()
			{
				return this.value;
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			[SpecialName]
			public void SetValue(string text)
			{
				this.value = text;
			}

			public string Name => this.name;

			[MethodImpl(MethodImplOptions.NoInlining)]
			[SpecialName]
			public string GetDescription()
			{
				return this.description;
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			[SpecialName]
			public void SetDescription(string text)
			{
				this.description = text;
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			protected internal Entry2(string entryName, string entryValue, TokenKind entryKind, string entryDescription)
			{
				this.name = entryName;
				this.value = entryValue;
				this.kind = entryKind;
				this.description = entryDescription;
			}
		}

		internal partial class Tokenizer : IDisposable
		{
			/// <summary>
			/// Line and column are 1-based, starting at the first character of the input.
			/// </summary>
			private int line = 1;
			private int column = 1;
			private TokenKind state = TokenKind.Empty;
			private TextReader reader;
			private bool atEnd;
			private StringBuilder nameBuilder = new StringBuilder();
			private StringBuilder valueBuilder = new StringBuilder();
			private StringBuilder suffixBuilder = new StringBuilder();
			private ReadMode2 mode = ReadMode2.Initial;
			private bool hasSuffix;
			private bool endOfInput;
			private bool skipWhitespace;
			private bool ignoreCase = true;
			/// <summary>
			/// Each delimiter set holds a single character by default: ';' here and '=' below.
			/// </summary>
			private char[] separators = new char[1]
			{
				';'
			};
			private char[] keyValueSeparators = new char[1]
			{
				'='
			};

			public string Name => this.nameBuilder.ToString();

			[MethodImpl(MethodImplOptions.NoInlining)]
			[SpecialName]
			public string GetValue()
			{
				return this.valueBuilder.ToString();
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			[SpecialName]
			public TokenKind GetState()
			{
				return this.state;
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			[SpecialName]
			public string GetSuffix()
			{
				// Returning null rather than an empty string lets callers tell a missing suffix
				// from an empty one.
				if (!this.hasSuffix)
				{
					return null;
				}
				return this.suffixBuilder.ToString();
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			[SpecialName]
			public int GetLine()
			{
				return this.line;
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			[SpecialName]
			public int GetColumn()
			{
				return this.column;
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			[SpecialName]
			public bool GetAtEnd()
			{
				return this.atEnd;
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			[SpecialName]
			public void SetAtEnd(bool value)
			{
				this.atEnd = value;
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			[SpecialName]
			public ReadMode2 GetMode()
			{
				return this.mode;
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			[SpecialName]
			public bool GetSkipWhitespace()
			{
				return this.skipWhitespace;
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			[SpecialName]
			public void SetSkipWhitespace(bool value)
			{
				this.skipWhitespace = value;
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			[SpecialName]
			public bool GetIgnoreCase()
			{
				return this.ignoreCase;
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			[SpecialName]
			public void SetIgnoreCase(bool value)
			{
				this.ignoreCase = value;
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			public Tokenizer(string path)
			{
				// The tokenizer opens this StreamReader itself, and Close2 hands it to
				// dP2yWU6wdIIJQmCNYev.
				this.reader = new StreamReader(path);
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			public Tokenizer(TextReader textReader)
			{
				this.reader = textReader;
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			public bool ReadName()
			{
				bool flag = false;
				// Once mode reaches EndOfFile or Closed, every later call returns false without
				// reading.
				if (this.mode != ReadMode2.EndOfFile && this.mode != ReadMode2.Closed)
				{
					this.mode = ReadMode2.Interactive;
					flag = Tje2lmqMFg();
				}
				return flag;
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			public bool ReadKeyValue()
			{
				bool flag;
				// Reads tokens until one has state Section or a read fails. For example, with Key,
				// Key, Section it makes three calls and returns true positioned on the section. It
				// returns false only if input ran out first.
				do
				{
					flag = ReadName();
				}
				while (this.state != TokenKind.Section && flag);
				return flag;
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			public bool ReadNextKey()
			{
				bool flag = false;
				while (true)
				{
					flag = ReadName();
					// A section header ends the scan with false, so a caller looping on keys never
					// moves into the next section.
					if (this.state == TokenKind.Section)
					{
						flag = false;
						break;
					}
					// A Key token returns true. A failed read returns false. Any other state is
					// skipped and reading continues. For example, a non-key token followed by a
					// Key returns true after two calls.
					if (this.state == TokenKind.Key || !flag)
					{
						break;
					}
				}
				return flag;
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			public void Close2()
			{
				// VUwWzP2nhD runs before mode becomes Closed and before the reader is passed on.
				// After this, ReadName always returns false.
				VUwWzP2nhD();
				this.mode = ReadMode2.Closed;
				if (this.reader != null)
				{
					dP2yWU6wdIIJQmCNYev(this.reader);
				}
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			public void Dispose()
			{
				// Passes true to the Dispose(bool) overload.
				Dispose(true);
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			public char[] GetEmptyBuffer()
			{
				// Each call allocates a new zero-length array.
				return new char[0];
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			public void ResetBuffer(char[] buffer)
			{
			}
		}
	}
}
