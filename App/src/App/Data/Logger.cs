using System;
using System.IO;

namespace App.Data
{
    /// <summary>
    /// Appends one line to a log file: the file given, or App.log in the application folder. A
    /// failed write is dropped, so logging never breaks the caller.
    /// </summary>
    internal static class Logger
    {
        private static readonly object writeLock = new object();

        public static void AppendLine(string source, string text, bool addStamp, string filePath, string category)
        {
            string line = String.Concat(addStamp ? DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss ") : "", category, " ", source, ": ", text);
            string path = String.IsNullOrEmpty(filePath) ? Path.Combine(AppPaths.BasePath, "App.log") : filePath;
            try
            {
                lock (writeLock)
                {
                    File.AppendAllText(path, line + Environment.NewLine);
                }
            }
            catch (Exception)
            {
            }
        }
    }
}
