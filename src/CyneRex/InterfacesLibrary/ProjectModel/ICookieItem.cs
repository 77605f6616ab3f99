using System;

namespace CyneRex.InterfacesLibrary.ProjectModel
{
    /// <summary>
    /// A browser cookie as the project model hands it on; CookieInfo is its data-contract copy.
    /// </summary>
    public interface ICookieItem
    {
        string Host { get; set; }
        string Path { get; set; }
        string Name { get; set; }
        string Value { get; set; }
        DateTime Expiry { get; set; }
        bool IsDomain { get; set; }
        bool IsSecure { get; set; }
        bool IsHttpOnly { get; set; }
        bool IsSession { get; set; }
        string NormalizedHost { get; set; }
        string SameSite { get; set; }
        string Priority { get; set; }
    }
}
