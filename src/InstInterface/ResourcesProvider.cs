/*
 * Gives static access to the installer's embedded data once Init has stored the assembly.
 * GetResource reads byte arrays from the "ResourcesList" resource set, and GetStream opens
 * manifest resource streams. Both log any exception and return null instead of throwing.
 */
using System.IO;
using System.Reflection;
using System.Resources;
using System;

namespace InstInterface
{
    public class ResourcesProvider
    {
        private static Assembly asm;
        private static ResourceManager resMen;

        public ResourcesProvider() { }        

        /// <summary>
        /// This must run before GetResource or GetStream. Until then both fields are null, so every
        /// lookup throws inside its try block and returns null.
        /// </summary>
        public static void Init(Assembly asm)
        {
            ResourcesProvider.asm = asm;
            ResourcesProvider.resMen = new ResourceManager("ResourcesList", ResourcesProvider.asm);
        }

        public static byte[] GetResource(string name)
        {
            try
            {
                // A missing name gives null, and an object that is not a byte array throws on the
                // cast, which is caught, so it also gives null.
                return (byte[])resMen.GetObject(name);
            }
            catch (System.Exception ex)
            {
                Logger.Write(string.Empty, ex);
            }

            return null;
        }

        public static Stream GetStream(string name)
        {
            try
            {
                return asm.GetManifestResourceStream(name);
            }
            catch (System.Exception ex)
            {
                Logger.Write(string.Empty, ex);
            }

            return null;
        }
    }
}
