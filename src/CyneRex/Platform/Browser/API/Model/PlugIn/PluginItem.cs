/*
 * Describes a plugin and converts it to and from a ¶-separated string. ToString writes Name,
 * FileName, Description and Version, then three fields per mime type, and Parse reads that same
 * layout back into the properties. Equality compares the four strings and treats the mime types as
 * an unordered collection, and GetHashCode is built to agree with that.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace CyneRex.Platform.Browser.API.Model.PlugIn
{
    public class PluginItem : IEquatable<PluginItem>
    {
        #region Properties

        public string Name { get; set; }

        public string FileName { get; set; }

        public string Description { get; set; }

        public string Version { get; set; }

        public PluginMimeType[] MimeTypes { get; set; }
        #endregion

        #region Ctors

        /// <summary>
        /// Создание нового экземпляра класса.
        /// </summary>
        public PluginItem()
        {
            // Starting with an empty array lets ToString and GetHashCode read MimeTypes without a
            // null check.
            this.MimeTypes = new PluginMimeType[0];
        }

        /// <summary>
        /// Создание нового экземпляра класса.
        /// </summary>
        /// <param name="plugin">Данные плагина в виде строки.</param>
        internal PluginItem(string plugin)
        {
            // The properties stay at their defaults when the text has fewer than four ¶-separated
            // parts.
            PluginItem.Parse(this, plugin);
        }

        /// <summary>
        /// Создание нового экземпляра класса.
        /// </summary>
        /// <param name="name">Имя плагина</param>
        /// <param name="filename">Имя файла плагина</param>
        /// <param name="description">Описание плагина</param>
        /// <param name="version">Версия плагина</param>
        public PluginItem(string name, string filename, string description, string version)
        {
            this.Name = name;
            this.FileName = filename;
            this.Description = description;
            this.Version = version;
            this.MimeTypes = new PluginMimeType[0];
        }

        /// <summary>
        /// Создание нового экземпляра класса.
        /// </summary>
        /// <param name="name">Имя плагина</param>
        /// <param name="filename">Имя файла плагина</param>
        /// <param name="description">Описание плагина</param>
        /// <param name="version">Версия плагина</param>
        /// <param name="mimeTypes">MIME-типы плагина</param>
        public PluginItem(string name, string filename, string description, string version, IEnumerable<PluginMimeType> mimeTypes)
        {
            Name = name;
            FileName = filename;
            Description = description;
            Version = version;
            // A null sequence becomes an empty array. ToArray copies the sequence, so later
            // changes to the source do not reach this item.
            MimeTypes = mimeTypes == null ? new PluginMimeType[0] : mimeTypes.ToArray();
        }
        #endregion

        #region IEquatable members

        public bool Equals(PluginItem other)
        {
            // PluginItem defines no == operator, so both checks here compare references.
            if (other == null) return false;
            if (this == other) return true;

            // && binds tighter than ||, so this means both arrays are null, or both are non-null
            // and empty. One null and one empty array is not treated as empty, and the length
            // check below then also fails, so the items are unequal.
            bool mTypesAreEmpty = (this.MimeTypes == null && other.MimeTypes == null) || 
                                  (this.MimeTypes != null && !this.MimeTypes.Any()) &&
                                  (other.MimeTypes != null && !other.MimeTypes.Any());

            bool mTypesAreEqual = mTypesAreEmpty;
            // The check runs both ways: every mime type of each side must occur in the other. With
            // equal lengths, [A,B] against [A,C] fails on B, while [A,A,B] against [A,B,B] passes.
            if (!mTypesAreEqual && this.MimeTypes != null && other.MimeTypes != null && this.MimeTypes.Length == other.MimeTypes.Length)
            {
                mTypesAreEqual = true;
                foreach (var mimeType in this.MimeTypes)
                {
                    if (other.MimeTypes.All(m => !m.Equals(mimeType)))
                    {
                        mTypesAreEqual = false;
                        break;
                    }
                }
                if (mTypesAreEqual)
                {
                    foreach (var mimeType in other.MimeTypes)
                    {
                        if (this.MimeTypes.All(m => !m.Equals(mimeType)))
                        {
                            mTypesAreEqual = false;
                            break;
                        }
                    }
                }
            }
            return other.Name == this.Name && other.FileName == this.FileName && other.Description == this.Description
                && other.Version == this.Version && mTypesAreEqual;
        }

        public override bool Equals(object obj)
        {
            if (obj == null) return false;
            if (ReferenceEquals(this, obj)) return true;
            // The exact type check means an instance of a derived type never equals a PluginItem
            // through this overload.
            return obj.GetType() == typeof(PluginItem) && Equals((PluginItem)obj);
        }
        #endregion

        #region Public

        public override int GetHashCode()
        {
            // Null fields hash as 0, as Equals accepts them. XOR over the mime hashes ignores
            // order, which matches Equals.
            int hash = (this.Name?.GetHashCode() ?? 0) ^
                (this.FileName?.GetHashCode() ?? 0) ^
                (this.Description?.GetHashCode() ?? 0) ^
                (this.Version?.GetHashCode() ?? 0);
            foreach (var mimeType in MimeTypes ?? new PluginMimeType[0])
            {
                hash ^= mimeType.GetHashCode();
            }
            return hash;
        }

        public override string ToString()
        {
            // With no mime types only four fields are written, e.g. "N¶F¶D¶1.0", and Parse turns
            // that back into an empty MimeTypes array.
            if (this.MimeTypes.Length == 0)
            {
                return string.Format("{0}¶{1}¶{2}¶{3}", this.Name, this.FileName, this.Description, this.Version);
            }
            // Each mime type adds its own Type¶Description¶Extensions, e.g.
            // "N¶F¶D¶1.0¶a/b¶desc¶ext". Any field that contains ¶ would shift every later field
            // when the string is parsed.
            return string.Format("{0}¶{1}¶{2}¶{3}¶{4}", this.Name, this.FileName, this.Description, this.Version, string.Join("¶", this.MimeTypes.Select(x => x.ToString())));
        }
        #endregion

        #region Public static

        public static PluginItem Parse(string text)
        {
            PluginItem plugin = new PluginItem();
            PluginItem.Parse(plugin, text);

            return plugin;
        }
        #endregion

        #region Private static

        private static void Parse(PluginItem target, string text)
        {
            List<PluginMimeType> mimeTypes = new List<PluginMimeType>();
            // StringSplitOptions.None keeps empty fields, so each value stays at its position even
            // when a field such as Description is blank.
            var parts = text.Split(new string[] { "¶" }, StringSplitOptions.None);

            if (parts.Length < 4)
                return;

            target.Name = parts[0];
            target.FileName = parts[1];
            target.Description = parts[2];
            target.Version = parts[3];

            // Only complete triples are read. With 9 parts, i=4 takes parts 4–6, then i=7 stops
            // because 9 < 9 is false, so parts 7 and 8 are dropped.
            for (int i = 4; i + 2 < parts.Length; i += 3)
            {
                mimeTypes.Add(new PluginMimeType() { Type = parts[i], Description = parts[i + 1], Extensions = parts[i + 2] });
            }

            target.MimeTypes = mimeTypes.ToArray();
        }

        #endregion


    }
}
