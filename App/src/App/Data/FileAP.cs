/*
 * Reads and writes text files under folders built from the application base directory plus path
 * text taken from StringResources. ConfigReader reads one whole file from a folder extended by
 * resource 19021. TextFileStore reads whole files or their lines from a folder extended by
 * resource 19067, and writes text or JSON-serialized objects there. Each path is joined by plain
 * string concatenation: folder, the text of resource 18846, the file name and, for TextFileStore,
 * an extension that defaults to ".txt". Missing folders are created before the file is opened, and
 * each caught exception is rethrown as a plain Exception whose message is a resource prefix plus
 * the original message.
 */
using System.Linq;
using System.Data;


using System.Text;
using System.IO;

using System;


namespace App.Data
{
    /// <summary>
    /// Static holder for a single reader that takes its file from the base directory extended by
    /// resource 19021, or from a folder the caller gives.
    /// </summary>
    internal static class ConfigReader
    {
        /// <summary>
        /// 문맥 읽어들이기
        /// </summary>
        public static string ReadConfigFile(string fileName, bool useDefaultFolder = true, string folderPath = "")
        {
            // Stays empty and is returned when fileName is null or whitespace; no folder or file
            // is touched in that case.
            string result = "";
            try
            {
                if (!System.String.IsNullOrWhiteSpace(fileName))
                {
                    // With useDefaultFolder true, any folderPath passed in is discarded and
                    // replaced by the base directory plus resource 19021, which is created if
                    // missing.
                    if (useDefaultFolder)
                    {
                        folderPath = AppPaths.BaseDirectory;
                        folderPath += StringResources.ReadString(19021);
                        if (!Directory.Exists(folderPath))
                        {
                            Directory.CreateDirectory(folderPath);
                        }
                    }
                    else
                    {
                        // When the caller opts out of the default folder but passes a blank path,
                        // the same default folder is used; a non-blank path is used as given and
                        // is not created when it is missing.
                        if (System.String.IsNullOrWhiteSpace(folderPath))
                        {
                            folderPath = AppPaths.BaseDirectory;
                            folderPath += StringResources.ReadString(19021);
                            if (!Directory.Exists(folderPath))
                            {
                                DirectoryInfo createdDirectory = Directory.CreateDirectory(folderPath);
                            }
                        }
                    }

                    // This reader is built from a path, so it uses its default encoding detection;
                    // a missing file throws here and is rewrapped below.
                    StreamReader reader = new StreamReader(folderPath + StringResources.ReadString(18846) + fileName);
                    result = reader.ReadToEnd();
                    reader.Close();
                    return result;
                }
            }
            catch (System.Exception x)
            {
                // Only the message text of the original exception is carried over; it is replaced
                // by a plain Exception whose message starts with resource 19048.
                throw new Exception(StringResources.ReadString(19048) + x.Message);
            }
            return result;
        }
    }

    /// <summary>
    /// Instance store that reads and writes files in the folder formed from the base directory, or
    /// a given folder, plus resource 19067.
    /// </summary>
    internal sealed class TextFileStore : IFileStorage, IDisposable
    {
        /// <summary>
        /// Set to true by both Dispose and the finalizer through ReleaseResources.
        /// </summary>
        private bool disposed;
        /// <summary>
        /// Taken only by WriteObject, so direct WriteText calls do not wait on it.
        /// </summary>
        private readonly object writeLock = new object();
        public TextFileStore()
        {
        }

        #region
        /// <summary>
        /// 문맥 읽어들이기
        /// </summary>
        public string ReadText(string fileName, string folderPath = "", string extension = ".txt")
        {
            // Returned unchanged when fileName is null or whitespace.
            string result = "";
            try
            {
                if (!System.String.IsNullOrWhiteSpace(fileName))
                {
                    // A blank folderPath falls back to the application base directory before the
                    // resource 19067 text is appended.
                    if (System.String.IsNullOrWhiteSpace(folderPath))
                    {
                        folderPath = AppPaths.BaseDirectory;
                    }
                    String directoryPath = folderPath + StringResources.ReadString(19067);
                    // The directory is created even for a read, so the first read in a fresh
                    // location creates the folder and then fails because the file does not yet
                    // exist.
                    if (!Directory.Exists(directoryPath))
                    {
                        DirectoryInfo createdDirectory = Directory.CreateDirectory(directoryPath);
                    }
                    // Example: fileName "notes" with a blank folder and the default extension
                    // opens base directory + resource 19067 + resource 18846 + "notes.txt";
                    // FileMode.Open throws when that file is absent.
                    using (FileStream stream = new FileStream(directoryPath + StringResources.ReadString(18846) + fileName + extension, FileMode.Open, FileAccess.Read))
                    {

                        // Decoding starts as UTF-8, but the byte order mark check lets a file that
                        // begins with a UTF-16 or UTF-32 BOM be read in that encoding.
                        StreamReader reader = new StreamReader(stream, Encoding.UTF8, true);
                        result = reader.ReadToEnd();
                        reader.Close();
                        stream.Close();
                        return result;
                    }

                }
            }
            catch (System.Exception x)
            {
                // ReadText and ReadFileText both use the resource 19092 prefix, so the message
                // alone does not show which of the two failed.
                throw new Exception(StringResources.ReadString(19092) + x.Message);
            }
            return result;
        }

        /// <summary>
        /// 문맥 읽어들이기
        /// </summary>
        public string ReadFileText(string filePath)
        {
            // Takes a complete path used as is, with no folder fallback, extension or directory
            // creation; a blank path returns this empty string.
            string result = "";
            try
            {
                if (!System.String.IsNullOrWhiteSpace(filePath))
                {
                    using (FileStream stream = new FileStream(filePath, FileMode.Open, FileAccess.Read))
                    {
                        StreamReader reader = new StreamReader(stream, Encoding.UTF8, true);
                        result = reader.ReadToEnd();
                        reader.Close();
                        stream.Close();
                        return result;
                    }
                }
            }
            catch (System.Exception x)
            {
                throw new Exception(StringResources.ReadString(19092) + x.Message);
            }
            return result;
        }
        /// <summary>
        /// 문맥 읽어들이기
        /// </summary>
        public string[] ListFiles(string fileName, string folderPath = "", string extension = ".txt")
        {
            try
            {
                // A blank fileName skips the read and leads to the null return at the end.
                if (!System.String.IsNullOrWhiteSpace(fileName))
                {
                    if (System.String.IsNullOrWhiteSpace(folderPath))
                    {
                        folderPath = AppPaths.BaseDirectory;
                    }
                    String directoryPath = folderPath + StringResources.ReadString(19067);
                    if (!Directory.Exists(directoryPath))
                    {
                        DirectoryInfo createdDirectory = Directory.CreateDirectory(directoryPath);
                    }
                    // Each line of the file becomes one array element with its line break removed;
                    // an empty file yields an empty array.
                    return System.IO.File.ReadAllLines(directoryPath + StringResources.ReadString(18846) + fileName + extension).Select(arg => arg).ToArray();
                }
            }
            catch (System.Exception x)
            {
                throw new Exception(StringResources.ReadString(19109) + x.Message);
            }
            // Reached only for a blank fileName, so callers get null here, not an empty array.
            return null;
        }
        #endregion

        #region
        public void WriteText(string fileName, string content,
            bool appendTimestamp = false,
            string folderPath = "", string extension = ".txt")
        {
            // A blank fileName or blank content returns without writing or throwing, so an
            // existing file keeps its old content.
            if (!System.String.IsNullOrWhiteSpace(fileName))
            {
                if (!String.IsNullOrWhiteSpace(content))
                {
                    try
                    {
                        if (String.IsNullOrWhiteSpace(folderPath))
                        {
                            folderPath = AppPaths.BaseDirectory;
                        }
                        String directoryPath = folderPath + StringResources.ReadString(19067);
                        if (!Directory.Exists(directoryPath))
                        {
                            DirectoryInfo createdDirectory = Directory.CreateDirectory(directoryPath);
                        }

                        if (appendTimestamp)
                        {
                            // Example: fileName "log" with appendTimestamp true becomes "log"
                            // followed by the current local time formatted with resource 19136,
                            // and ".txt" is added after that stamp.
                            fileName = fileName + DateTime.Now.ToString(StringResources.ReadString(19136));
                        }

                        // FileMode.Create truncates an existing file, so each call replaces the
                        // whole file and never appends to it.
                        using (FileStream stream = new FileStream(directoryPath + StringResources.ReadString(18846) + fileName + extension, FileMode.Create, FileAccess.Write))
                        {
                            StreamWriter writer = new StreamWriter(stream);
                            // WriteLine adds a line terminator after content, and this
                            // StreamWriter uses UTF-8 without a byte order mark.
                            writer.WriteLine(content);
                            writer.Close();
                            stream.Close();
                        }
                    }
                    catch (System.Exception x)
                    {
                        throw new Exception(StringResources.ReadString(19175) + x.Message);
                    }
                }
            }
        }


        public void WriteObject(object value, string fileName = "", bool appendTimestamp = false,
            string folderPath = "", string extension = ".txt")
        {
            // Holding writeLock serializes WriteObject calls on this instance, including the file
            // write done inside WriteText.
            lock (writeLock)
            {
                if (System.String.IsNullOrWhiteSpace(fileName))
                {
                    // With no name given, the name from resource 19194 is used, so repeated calls
                    // without a name or timestamp overwrite the same file.
                    fileName = StringResources.ReadString(19194);
                }
                // The value is serialized by JsonExtensions.ToJson with resource 6706 as its
                // second argument; if that JSON is blank, WriteText writes nothing.
                WriteText(fileName, JsonExtensions.ToJson(value, StringResources.ReadString(6706)),
                appendTimestamp, folderPath, extension);
            }
        }

        #endregion

        /// <summary>
        /// Marks the store disposed and suppresses finalization so the finalizer does not run
        /// afterwards.
        /// </summary>
        public void Dispose()
        {
            ReleaseResources(true);
            GC.SuppressFinalize(this);
        }
        protected void ReleaseResources(bool disposing)
        {
            disposed = true;
        }
        /// <summary>
        /// Runs only if Dispose was not called and makes the same flag update.
        /// </summary>
        ~TextFileStore()
        {
            ReleaseResources(true);
            GC.SuppressFinalize(this);
        }
    }
}
