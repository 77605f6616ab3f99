/*
 * Declares an internal sealed attribute type that adds no members.
 */
namespace Microsoft.CodeAnalysis;

internal sealed class EmbeddedAttribute : System.Attribute;
