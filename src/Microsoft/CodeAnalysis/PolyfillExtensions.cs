/*
 * Declares internal copies of two attribute types that the C# compiler looks for, so code can
 * reference them by these well-known names and namespaces.
 */
using System;

namespace Microsoft.CodeAnalysis
{
    /// <summary>
    /// Allowed once per target, not inherited, and usable on most kinds of declaration.
    /// </summary>
    [AttributeUsage(AttributeTargets.Module |
        AttributeTargets.Class |
        AttributeTargets.Struct |
        AttributeTargets.Enum |
        AttributeTargets.Interface |
        AttributeTargets.Constructor |
        AttributeTargets.Method |
        AttributeTargets.Property |
        AttributeTargets.Field |
        AttributeTargets.Event |
        AttributeTargets.Delegate, AllowMultiple = false, Inherited = false)]
    internal sealed class EmbeddedAttribute : Attribute
    {
    }
}

namespace System.Runtime.CompilerServices
{
    /// <summary>
    /// Allowed only on parameters, once each, and not inherited.
    /// </summary>
    [AttributeUsage(AttributeTargets.Parameter, AllowMultiple = false, Inherited = false)]
    internal sealed class IsReadOnlyAttribute : Attribute
    {
    }
}
