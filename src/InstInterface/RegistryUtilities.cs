/*
 * Copies a registry key tree into plain objects and writes such a copy back. DumpKey walks a key
 * recursively, recording each value's name, data and kind, and each subkey as a nested RegKeyDump
 * named with its full path. RestoreKey picks the root hive from that full name, recreates the key
 * and writes the values with their kinds. It then restores every subkey the same way from the
 * subkey's own full name.
 */
using System;
using System.Collections.Generic;
using Microsoft.Win32;

namespace InstInterface
{
    public class RegistryUtilities
    {
        public class RegKeyDump
        {
            private string _Name;
            public string Name
            {
                get { return _Name; }
                set { _Name = value; }
            }

            /// <summary>
            /// Children in the order GetSubKeyNames returned them; each child's Name is its full
            /// path, not a relative one.
            /// </summary>
            readonly List<RegKeyDump> _subKeys = new List<RegKeyDump>();
            public List<RegKeyDump> SubKeys
            {
                get { return _subKeys; }
            }

            readonly private List<RegValueDump> _values = new List<RegValueDump>();
            public List<RegValueDump> Values
            {
                get { return _values; }
            }

            public override string ToString()
            {
                return this.Name;
            }
        }

        public class RegValueDump
        {
            private RegistryValueKind _Kind;
            public RegistryValueKind Kind
            {
                get { return _Kind; }
                set { _Kind = value; }
            }

            private string _Name;
            public string Name
            {
                get { return _Name; }
                set { _Name = value; }
            }

            private object _Value;
            public object Value
            {
                get { return _Value; }
                set { _Value = value; }
            }

            public override string ToString()
            {
                return this.Name + @": " + this.Value;
            }
        }

        /// <summary>
        /// Recurses through all subkeys, so a deep tree is read fully into memory. Each value's
        /// kind is kept so RestoreKey can write the same type back.
        /// </summary>
        public static RegKeyDump DumpKey(RegistryKey sourceKey)
        {
            RegKeyDump retVal = new RegKeyDump();
            retVal.Name = sourceKey.Name;
            foreach (string key in sourceKey.GetValueNames())
            {
                object value = sourceKey.GetValue(key);
                RegistryValueKind valueKind = sourceKey.GetValueKind(key);
                retVal.Values.Add(new RegValueDump() { Name = key, Kind = valueKind, Value = value });
            }

            foreach (string key in sourceKey.GetSubKeyNames())
            {
                var subKey = sourceKey.OpenSubKey(key);
                retVal.SubKeys.Add(DumpKey(subKey));
            }

            return retVal;
        }

        public static RegistryKey RestoreKey(RegKeyDump dump)
        {
            RegistryKey outKey = null;

            // Each hive prefix is tested on its own, and the matched prefix is removed from the
            // name. For example, HKEY_CURRENT_USER\Software\X becomes \Software\X, which is opened
            // or created under Registry.CurrentUser.
            if (dump.Name.StartsWith(@"HKEY_LOCAL_MACHINE"))
            {
                outKey = Registry.LocalMachine.CreateSubKey(dump.Name.Replace(@"HKEY_LOCAL_MACHINE", string.Empty));
            }

            if (dump.Name.StartsWith(@"HKEY_USERS"))
            {
                outKey = Registry.Users.CreateSubKey(dump.Name.Replace(@"HKEY_USERS", string.Empty));
            }

            if (dump.Name.StartsWith(@"HKEY_CURRENT_USER"))
            {
                outKey = Registry.CurrentUser.CreateSubKey(dump.Name.Replace(@"HKEY_CURRENT_USER", string.Empty));
            }

            if (dump.Name.StartsWith(@"HKEY_CURRENT_CONFIG"))
            {
                outKey = Registry.CurrentConfig.CreateSubKey(dump.Name.Replace(@"HKEY_CURRENT_CONFIG", string.Empty));
            }

            if (dump.Name.StartsWith(@"HKEY_CLASSES_ROOT"))
            {
                outKey = Registry.ClassesRoot.CreateSubKey(dump.Name.Replace(@"HKEY_CLASSES_ROOT", string.Empty));
            }

            // A name under none of the listed hives yields null and writes nothing.
            if (outKey == null) return null;

            foreach (RegValueDump value in dump.Values)
            {
                outKey.SetValue(value.Name, value.Value, value.Kind);
            }
            foreach (RegKeyDump subKeyDump in dump.SubKeys)
            {
                // Subkeys are restored from their own full names, so they are placed by those
                // names alone; the keys these calls return are not kept.
                RestoreKey(subKeyDump);
            }

            return outKey;
        }
    }
}
