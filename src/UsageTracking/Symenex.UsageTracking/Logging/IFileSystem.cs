/*
 * Defines the file operations that LineRoller, UserIdFilePattern and the listener rely on, so they
 * can run against FileSystem or any other implementation.
 */
namespace Symenex.UsageTracking.Logging
{
    #region Using Directives

using System;
    using System.Collections.Generic;
    using System.IO;

    #endregion

    public interface IFileSystem
    {
        bool FileExists(string path);
        long GetFileLength(string path);
        DateTime GetLastWriteTimeUtc(string path);
        string ReadAllText(string path);
        void WriteAllText(string path, string text);
        IEnumerable<string> EnumerateFiles(string path, string searchPattern, SearchOption searchOption);
    }
}
