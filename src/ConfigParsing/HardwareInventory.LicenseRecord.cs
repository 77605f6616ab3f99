/*
 * Keeps configuration records in keyed lists and writes text output. IReportWriter holds
 * LicenseRecord objects in an EntryList keyed by each record's Name. It exposes them by index, by
 * name, and through ICollection and IEnumerable. LicenseRecord keeps ConfigEntry items of two
 * kinds: Value entries, which Set and Add2 create or update, and Comment entries, which Record
 * adds under generated keys. IniTextWriter wraps a TextWriter and tracks an indent level with a
 * matching space buffer; its WriterState becomes Writing when a header line is written and Closed
 * when Dispose2 closes the writer.
 */
using System;
using System.Windows.Forms;
using System.IO;
using System.Collections;
using System.Reflection;
using System.Runtime.Serialization.Formatters.Binary;
using System.Security.Cryptography;
using System.Text;
using System.Management;

namespace ConfigParsing
{
internal sealed partial class HardwareInventory
{
    #region class StringList
    
    /// <summary>
    /// Collection of LicenseRecord objects; every member delegates to the items EntryList, so
    /// lookup, counting, copying, locking and enumeration follow its rules.
    /// </summary>
    [DefaultMember("Item")]
    internal class IReportWriter : ICollection, IEnumerable
    {
        /// <summary>
        /// Casts whatever items.jur2mjuGfa returns for the index to LicenseRecord, so a stored
        /// object of another type would throw InvalidCastException here.
        /// </summary>
        public LicenseRecord GetPageAt(int index)
        {
            return (LicenseRecord)items.jur2mjuGfa(index);
        }

        public LicenseRecord GetPageByName(string param)
        {
            return (LicenseRecord)items[param];
        }

        /// <summary>
        /// Додати параметр
        /// </summary>		
        public void Add3(LicenseRecord param)
        {
            // Throws before anything is stored, so a rejected record leaves the list unchanged.
            if (items.Contains(param))
                throw new ArgumentException("App.params already content same name");

            items.Add(param.Name, param);
        }

        /// <summary>
        /// Видалення параметра
        /// </summary>
        /// <param name="name">Назва параметра</param>
        public void Remove3(string name)
        {
            items.Remove(name);
        }

        public int Count { get { return items.Count; } }

        private HardwareInventory.EntryList items = new HardwareInventory.EntryList();

        #region ICollection Members

        public void CopyTo(Array array, int index)
        {
            items.CopyTo(array, index);
        }

        /// <summary>
        /// Копіювання параметрів у масив
        /// </summary>
        /// <param name="param">Заповнюваний масив</param>
        /// <param name="startIndex">Початковий індекс у параметрів</param>
        public void CopyPagesTo(LicenseRecord[] param, int startIndex)
        {
            ((ICollection)items).CopyTo(param, startIndex);
        }
        public object SyncRoot { get { return items.SyncRoot; } }

        public bool IsSynchronized { get { return items.IsSynchronized; } }

        #endregion //ICollection Members

        #region IEnumerable Members

        /// <summary>
        /// Order, and behaviour while the list changes, are those of EntryList.Enumerate.
        /// </summary>
        public IEnumerator GetEnumerator()
        {
            return items.Enumerate();
        }

        #endregion //IEnumerable Members
    }
    #endregion
    #region class visor
    internal sealed partial class LicenseRecord
    {
        #region System members

        /// <summary>
        /// Collects, in index order, the names of Value entries only; Comment entries added by
        /// Record are skipped, and a record with no Value entries yields a zero-length array.
        /// </summary>
        public string[] GetNames()
        {
            System.Collections.ArrayList listNames = new System.Collections.ArrayList();
            HardwareInventory.ConfigEntry visor = null;

            for (int i = 0; i < items.Count; i++)
            {
                visor = (HardwareInventory.ConfigEntry)items.jur2mjuGfa(i);

                if (visor.GetKind() == HardwareInventory.EntryKind.Value)
                {
                    
                    listNames.Add(  visor.Name);
                }
            }

            string[] array = new string[listNames.Count];
            listNames.CopyTo(array, 0);

            return array;
        }

        public bool Contains2(string name)
        {
            // An entry counts as present only when the indexer returns a non-null object for the
            // name.
            return items[name] != null;
        }

        /// <summary>
        /// The second argument becomes the entry's value and the third its comment, on update and
        /// on creation alike; e.g. Set("a", "1", "x") on an empty record adds Value entry a with
        /// value 1 and comment x, and a later Set("a", "2", null) replaces both.
        /// </summary>
        public void Set(string visorName, string sectorName, string data)
        {
            HardwareInventory.ConfigEntry visor = null;
            if (Contains2(visorName))
            {
                visor = (HardwareInventory.ConfigEntry)items[visorName];
                visor.SetValue(sectorName);
                visor.SetComment(data);
            }
            else
            {
                visor = new HardwareInventory.ConfigEntry(visorName, sectorName, HardwareInventory.EntryKind.Value, data);

                items.Add(visorName, visor); // new visor inserted
            }
        }

        /// <summary>
        /// Like Set but without a comment argument: an existing entry gets the pageName field as
        /// its comment, while a new entry is created with a null comment.
        /// </summary>
        public void Add2(string nameVisor, string data)
        {
            HardwareInventory.ConfigEntry visor = null;
            if (Contains2(nameVisor))
            {
                visor = (HardwareInventory.ConfigEntry)items[nameVisor];
                visor.SetValue(data);
                visor.SetComment(pageName);
            }
            else
            {
                visor = new HardwareInventory.ConfigEntry(nameVisor, data, HardwareInventory.EntryKind.Value, null);
                items.Add(nameVisor, visor);
            }
        }

        public void Record(string fileName)
        {
            HardwareInventory.ConfigEntry visor = null;
            // Key is "visor" followed by the slot counter, e.g. slot 0 gives visor0; slot is
            // raised only after the add, so the next call uses visor1.
            string name = "visor" + slot;
            // Comment entries have a null value and carry the text as their comment, which is why
            // GetNames leaves them out.
            visor = new HardwareInventory.ConfigEntry(name, null, HardwareInventory.EntryKind.Comment, fileName);
            items.Add(name, visor);
            slot++;
        }

        /// <summary>
        /// Adds a Comment entry with null text, still using up one slot number.
        /// </summary>
        public void RecordDefault()
        {
            Record(null);
        }

        /// <summary>
        /// Checking first means an unknown name is ignored rather than passed to items.Remove.
        /// </summary>
        public void Remove2(string nameVisor)
        {
            if (Contains2(nameVisor))
            {
                items.Remove(nameVisor);
            }
        }
        #endregion
    }
    #endregion
    #region class visor
    internal partial class IniTextWriter : IDisposable
    {
        #region Class Variables
        private int indentLevel;
        private bool isDisposed;
        private HardwareInventory.WriterState state;
        private char indentChar;
        private char lastChar;
        private TextWriter writer;
        private string newLine;
        private StringBuilder buffer;
        System.IO.Stream stream;
        private bool autoFlush;
        #endregion

        #region Class Properties

        public int GetIndent()
        {
            return indentLevel;
        }

        /// <summary>
        /// Rejects negative values before changing anything, then refills buffer with that many
        /// spaces, e.g. 3 gives three spaces.
        /// </summary>
        public void SetIndent(int value)
        {
            if (value < 0)
                throw new ArgumentException("value");
            indentLevel = value;
            buffer.Remove(0, buffer.Length);
            for (int i = 0; i < value; i++)
            {
                buffer.Append(' ');
            }
        }

        public bool GetIsDisposed()
        {
            return isDisposed;
        }

        public void SetIsDisposed(bool value)
        {
            isDisposed = value;
        }

        public HardwareInventory.WriterState GetState()
        {
            return state;
        }

        /// <summary>
        /// The LastChar accessors read and write the indentChar field, while the PendingChar
        /// accessors below use the lastChar field.
        /// </summary>
        public char GetLastChar()
        {
            return indentChar;
        }

        public void SetLastChar(char value)
        {
            indentChar = value;
        }

        public char GetPendingChar()
        {
            return lastChar;
        }

        public void SetPendingChar(char value)
        {
            lastChar = value;
        }

        public System.IO.Stream GetStream()
        {
            return stream;
        }
        #endregion

        #region System members


        public void Dispose2()
        {
            writer.Close();
            state = HardwareInventory.WriterState.Closed;
        }

        public void Flush2()
        {
            writer.Flush();
        }

        /// <summary>
        /// Returns whatever the wrapped TextWriter's ToString gives, so the result depends on the
        /// writer type.
        /// </summary>
        public override string ToString()
        {
            return writer.ToString();
        }

        public void WriteLine(string fileName)
        {
            // If this check throws, state is never moved to Writing.
            ThrowIfDisposed();
            state = HardwareInventory.WriterState.Writing;
            // Writes one header line of a fixed prefix, the given name and a run of dashes; a null
            // name interpolates as empty text.
            WriteLine2($"--PubVisor--{fileName}-----------------");
        }
        #endregion
    }
    #endregion
}
}
