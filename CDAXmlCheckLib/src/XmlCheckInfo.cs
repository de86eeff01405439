/*
 * Reads and writes the schema path and culture name kept in the application Settings, which
 * XmlCheck uses to find the schema and its .chkconfig and .chkmessage files.
 */
using System.Diagnostics;
using CDAXmlCheckLib.Properties;
using System.IO;

namespace CDAXmlCheckLib
{
    public static class XmlCheckInfo
    {
        public static string GetDefaultSchemaFilePath()
        {
            return Settings.Default.defaultSchemaFilePath;
        }

        public static string GetSchemaFilePath()
        {
            return Settings.Default.schemaFilePath;
        }

        public static void SetSchemaFilePath(string newSchemaFilePath)
        {
            // A path that does not exist is silently ignored. Save writes the new value to the
            // stored settings.
            if (File.Exists(newSchemaFilePath))
            {
                Settings.Default.schemaFilePath = newSchemaFilePath;
                Settings.Default.Save();
            }
        }

        /// <summary>
        /// The change holds only in memory until something calls Settings.Default.Save.
        /// </summary>
        public static void SetSchemaFilePathWithoutSave(string newSchemaFilePath)
        {
            if (File.Exists(newSchemaFilePath))
            {
                Settings.Default.schemaFilePath = newSchemaFilePath;
            }
        }

        public static string GetCultureName()
        {
            return Settings.Default.cultureName;
        }

        public static void SetCultureName(string newCultureName)
        {
            // Null is ignored and keeps the old culture name.
            if (newCultureName != null)
            {
                Settings.Default.cultureName = newCultureName;
                Settings.Default.Save();
            }
        }


        /// <summary>
        /// Calls to this method are removed in builds where DEBUG is not defined.
        /// </summary>
        [Conditional("DEBUG")]
        private static void DebugMessage(string message)
        {
        }


    }
}
