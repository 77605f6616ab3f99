/*
 * Keeps two installer-host settings, an uninstall flag and a default selection, in one shared
 * instance and saves them to a small XML file. Load fills the properties from the root's child
 * elements. Save writes them back under an AppSettings root. Both default to instset.xml beside
 * the application, and failures in either are logged rather than thrown.
 */
using System;
using System.IO;
using System.Xml;
using InstInterface;

namespace InstHost
{
    public class AppSettings
    {
        /// <summary>
        /// Resolved against the application's base directory, not the current working directory.
        /// </summary>
        protected static string defaultPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "instset.xml");

        public AppSettings()
        {
            Uninstall = false;
            DefaultSelected = String.Empty;
        }

        public bool Uninstall
        {
            get;
            set;
        }
        
        public string DefaultSelected
        { 
            get;
            set;
        }
			
        protected static AppSettings instance;
       
        /// <summary>
        /// Created with its defaults on first access; Load must still be called to read values from
        /// disk.
        /// </summary>
        public static AppSettings Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new AppSettings();
                }
                return instance;
            }
        }

        #region Public methods

        public void Load()
        {
            Load(defaultPath);
        }

        /// <summary>
        /// Only elements named exactly uninstall or defaultSelected are read; other elements are
        /// ignored, and absent ones leave the current values. A missing or malformed file is logged
        /// and leaves the settings as they were. Non-boolean uninstall text makes Parse throw, so
        /// elements after it are not read while earlier ones stay applied.
        /// </summary>
        public void Load(string path)
        {
            try
            {
                XmlDocument doc = new XmlDocument();
                doc.Load(path);
                if (doc.DocumentElement != null)
                {
                    foreach (XmlNode node in doc.DocumentElement.ChildNodes)
                    {
                        if (node.Name == "uninstall")
                        {
                            Uninstall = Boolean.Parse(node.InnerText);
                        }

                        if (node.Name == "defaultSelected")
                        {
                            DefaultSelected = node.InnerText;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Write(string.Empty, ex);
            }
        }

        public bool Save()
        {
            return Save(defaultPath);
        }

        /// <summary>
        /// Writes, for example,
        /// &lt;AppSettings&gt;&lt;uninstall&gt;True&lt;/uninstall&gt;&lt;defaultSelected&gt;x&lt;/defaultSelected&gt;&lt;/AppSettings&gt;.
        /// Boolean.Parse in Load reads the True or False text back. Returns false after logging if
        /// building or writing fails.
        /// </summary>
        public bool Save(string path)
        {
            try
            {
                var xmlDoc = new XmlDocument();
                xmlDoc.LoadXml("<AppSettings></AppSettings>");
                XmlNode node;
                node = xmlDoc.CreateElement("uninstall");
                node.InnerText = Uninstall.ToString();
                if (xmlDoc.DocumentElement != null)
                {
                    xmlDoc.DocumentElement.AppendChild(node);
                }
 
                node = xmlDoc.CreateElement("defaultSelected");
                node.InnerText = DefaultSelected;
                if (xmlDoc.DocumentElement != null)
                {
                    xmlDoc.DocumentElement.AppendChild(node);
                }
                xmlDoc.Save(path);
                return true;
            }
            catch (Exception ex)
            {
                Logger.Write(string.Empty, ex);
                return false;
            }
        }

        #endregion
    }
}
