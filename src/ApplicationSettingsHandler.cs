using System;
using System.IO;
using System.Xml;
using DRAVEVIO.Robotics.AW.Diagnostics;

namespace DRAVEVIO.Robotics.AW.PowerSources
{
    /// <summary>
    /// Loads the application settings file from the application's base folder.
    /// </summary>
    internal class ApplicationSettingsHandler
    {
        /// <summary>
        /// Returns false when ApplicationSettings.xml is missing or is not well-formed XML.
        /// </summary>
        public bool Load()
        {
            try
            {
                new XmlDocument().Load(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ApplicationSettings.xml"));
                return true;
            }
            catch (Exception ex)
            {
                Debug.WriteLine(ex, this, "Load");
                return false;
            }
        }
    }
}
