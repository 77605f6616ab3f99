// Stand-in for the code protector's runtime that the shipped build carries. Its real strings,
// resources and metadata tables are hidden and are not rebuilt here: a hidden string comes back
// as a neutral placeholder naming its id, never its text.
using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;

namespace Cryptography.Resources
{
    internal static class EmbeddedResourceLoader
    {
        internal static string DecryptResourceString(int id)
        {
            return "#" + id;
        }
    }
}

namespace App.Bootstrap
{
    internal static class AppBootstrap
    {
        // The protector prepares its runtime here; this stand-in has nothing to prepare.
        internal static void PrepareRuntime()
        {
        }
    }
}

namespace EmbeddedResources
{
    internal static class ResourceResolver
    {
        // The protector hooks its resource resolving here; the stand-in ships resources plainly.
        internal static void Register()
        {
        }
    }
}

namespace App.Metadata
{
    internal static class MetadataTokenResolver
    {
        // The protector maps a token of the original build to a type; the tokens of this build
        // differ, so the stand-in answers with the type that asks, whose own resources are meant.
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static RuntimeTypeHandle GetTypeHandleFromToken(int token)
        {
            return new StackFrame(1).GetMethod().DeclaringType.TypeHandle;
        }
    }
}

namespace MessageBoxApp
{
    internal partial class MessageBoxForm
    {
        // Per-instance hook of the protector; nothing to do in the stand-in.
        internal static void InitializeInstance(object instance)
        {
        }

        internal partial class GradientPanel
        {
            internal static void InitializePanelInstance(object instance)
            {
            }
        }
    }
}

namespace App.Startup
{
    internal partial class StartupInitializer
    {
        internal static void InitializeInstance(object instance)
        {
        }
    }
}
