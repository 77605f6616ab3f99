using System.IO;
using System.Text;

namespace InstInterface
{
    public static class Utils
    {
        /// <summary>
        /// UTF-8 when the file has the UTF-8 byte order mark or its bytes are valid UTF-8;
        /// otherwise the system's ANSI code page.
        /// </summary>
        public static Encoding DetectEncodingUtf8OrAnsi(string path)
        {
            byte[] bytes = File.ReadAllBytes(path);
            try
            {
                new UTF8Encoding(false, true).GetString(bytes);
                return Encoding.UTF8;
            }
            catch (DecoderFallbackException)
            {
                return Encoding.Default;
            }
        }
    }
}
