/*
 * Implements IFileSystem directly over System.IO, reading and writing text as UTF-8. The logging
 * classes call it only through the interface, which UsageTrackingRegistration maps to this class.
 */
namespace Symenex.UsageTracking.Logging
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Text;

    internal class FileSystem : IFileSystem
    {
        public bool FileExists(string path)
        {
            return new FileInfo(path).Exists;
        }

        /// <summary>
        /// FileInfo.Length throws when the file is missing, so callers check FileExists first, as
        /// LineRoller does.
        /// </summary>
        public long GetFileLength(string path)
        {
            return new FileInfo(path).Length;
        }

        public DateTime GetLastWriteTimeUtc(string path)
        {
            return new FileInfo(path).LastWriteTimeUtc;
        }

        public string ReadAllText(string path)
        {
            return File.ReadAllText(path, Encoding.UTF8);
        }

        public void WriteAllText(string path, string text)
        {
            File.WriteAllText(path, text, Encoding.UTF8);
        }

        /// <summary>
        /// Lazy: files are listed as the caller enumerates.
        /// </summary>
        public IEnumerable<string> EnumerateFiles(string path, string searchPattern, SearchOption searchOption)
        {
            return Directory.EnumerateFiles(path, searchPattern, searchOption);
        }
    }
}
