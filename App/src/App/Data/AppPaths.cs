using System;
using System.IO;
using System.Reflection;

namespace App.Data
{
    /// <summary>
    /// Folders and names of the running application. BasePath and DataFolder are the same folder,
    /// since the offline licence file is written under one and read under the other.
    /// </summary>
    internal static class AppPaths
    {
        public static string BasePath
        {
            get { return AppContext.BaseDirectory; }
        }

        public static string DataFolder
        {
            get { return AppContext.BaseDirectory; }
        }

        /// <summary>
        /// The entry program's name; with withExtension, its file name.
        /// </summary>
        public static string GetApplicationName(bool withExtension)
        {
            Assembly entry = Assembly.GetEntryAssembly() ?? typeof(AppPaths).Assembly;
            return withExtension ? Path.GetFileName(entry.Location) : entry.GetName().Name;
        }

        /// <summary>
        /// The current local time in the given format ("" gives the general format).
        /// </summary>
        public static string GetStamp(string format)
        {
            return DateTime.Now.ToString(format);
        }
    }
}
