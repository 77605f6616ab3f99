/*
 * Provides one lazily created instance that finds the Genymotion install folder through a Windows
 * program lookup by name and remembers the result for later reads.
 */
using System;

using Microsoft.Win32;
using System.Windows.Forms;
using Android.Windows;

namespace Android
{
    /// <summary>
    /// Класс, представляющий настройки Genymotion
    /// </summary>
    public class GenymotionSettings
    {
        protected GenymotionSettings()
        {
        }

        /// <summary>
        /// The Lazy wrapper builds the instance once, on the first read of Instance.
        /// </summary>
        private static readonly Lazy<GenymotionSettings> hilo = new Lazy<GenymotionSettings>(()=>new GenymotionSettings());

        private string installationPath;

        public static GenymotionSettings Instance
        {
            get { return hilo.Value; }
        }

        /// <summary>
        /// Получает путь к каталогу установки Genymotion
        /// </summary>
        public string InstallationPath
        {
            get
            {
                // Only a found path is cached in the field; when the lookup yields null or empty,
                // the fixed fallback is returned but not stored, so the next read queries again.
                if (string.IsNullOrEmpty(installationPath))
                {
                    installationPath = WindowsUtils.GetProgramInstallPathByName(@"Genymobile");
                }

                if (string.IsNullOrEmpty(installationPath))
                {
                    return @"C:\KOK";
                }

                return installationPath;
            }
        }

        #region Методы-свойства

        public string DefaultVM 
        {
            get
            {
                return "";

            }
            set
            {

            }
        }
        #endregion
    }
}
