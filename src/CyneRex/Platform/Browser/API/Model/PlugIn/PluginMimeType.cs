/*
 * Holds one mime entry of a plugin: a type, a description and an extensions string. Equality and
 * hashing are value-based over all three strings, and ToString produces the three-field block that
 * PluginItem.ToString embeds and PluginItem.Parse reads back.
 */
using System;

namespace CyneRex.Platform.Browser.API.Model.PlugIn
{
    public class PluginMimeType : IEquatable<PluginMimeType>
    {
        #region Properties

        public string Type { get; set; }

        public string Description { get; set; }

        public string Extensions { get; set; }
        #endregion

        #region Ctors

        /// <summary>
        /// Создание нового экземпляра класса.
        /// </summary>
        public PluginMimeType()
        {
        }

        /// <summary>
        /// Создание нового экземпляра класса.
        /// </summary>
        /// <param name="type">MIME-тип</param>
        /// <param name="description">Описание</param>
        /// <param name="extensions">Расширения</param>
        public PluginMimeType(string type, string description, string extensions)
        {
            Type = type;
            Description = description;
            Extensions = extensions;
        }
        #endregion

        #region IEquatable members

        public bool Equals(PluginMimeType other)
        {
            if (other == null) return false;
            // No == operator is defined for this type, so this is a reference check that
            // short-circuits identical instances.
            if (this == other) return true;

            // string == compares values, and two null fields count as equal here, which matches
            // GetHashCode hashing a null as 0.
            return other.Type == this.Type && other.Description == this.Description && other.Extensions == this.Extensions;
        }

        public override int GetHashCode()
        {
            // Null fields hash as 0, as Equals accepts them.
            return (this.Type?.GetHashCode() ?? 0) ^
                (this.Description?.GetHashCode() ?? 0) ^
                (this.Extensions?.GetHashCode() ?? 0);
        }

        public override bool Equals(object obj)
        {
            if(obj == null) return false;
            if (ReferenceEquals(this, obj)) return true;
            // Only the exact type passes, so a derived instance is never equal to a plain
            // PluginMimeType.
            return obj.GetType() == typeof(PluginMimeType) && Equals((PluginMimeType)obj);
        }
        #endregion

        #region Public functions

        public override string ToString()
        {
            // The field order here must match PluginItem.Parse, which reads parts i, i+1 and i+2
            // as Type, Description and Extensions.
            return string.Format("{0}¶{1}¶{2}", Type,Description,Extensions);
        }
        #endregion
    }
}
