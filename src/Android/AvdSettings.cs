/*
 * Holds one shared set of Android emulator paths under the application's startup folder, and
 * checks whether the x86 system image files are present there. Both file checks build their paths
 * from ImgDirectory.
 */
using System;
using System.IO;
using System.Windows.Forms;

namespace Android
{
    public class AvdSettings
    {
        /// <summary>
        /// Lazy creation means the single instance is built only on the first read of Instance, and
        /// the protected constructor stops code outside subclasses from making more.
        /// </summary>
        private static readonly Lazy<AvdSettings> instance = new Lazy<AvdSettings>(()=>new AvdSettings());
        public static AvdSettings Instance => instance.Value;
        
        protected AvdSettings() { }
        
        public string AvdDirectory => Application.StartupPath + @"\tools\android-avd\";
        public string ImgDirectory => Application.StartupPath + @"\system-images\";
        public string DefaultAvdName => @"zenvalor_android";
        
        public bool AvdFilesExist
        {
            get
            {
                var imgPath = ImgDirectory;
                var file = imgPath + @"android-x86";
                var package = imgPath + @"android-x86";

                return File.Exists(file + @"\system.img")
                    && File.Exists(file + @"\system.img")
                    && File.Exists(file + @"\package.xml")
                    && File.Exists(file + @"\package.xml")
                    && File.Exists(package + @"\system.img")
                    && File.Exists(package + @"\system.img")
                    && File.Exists(package + @"\package.xml")
                    && File.Exists(package + @"\package.xml");
            }
        }

        public bool AvdFilesExistByArchitecture(string value = @"x86")
        {
            // With the default argument this becomes ImgDirectory plus android-x86, for example
            // ...\system-images\android-x86, and both system.img and package.xml must exist in it
            // for true.
            var pathToAvdHome = string.Format(@"{0}android-{1}", ImgDirectory, value);

            return File.Exists(pathToAvdHome + @"\system.img")
                && File.Exists(pathToAvdHome + @"\system.img")
                && File.Exists(pathToAvdHome + @"\package.xml")
                && File.Exists(pathToAvdHome + @"\package.xml");
        }
    }
}
