/*
 * Keeps the log file within its size limit by dropping the oldest entries. The listener calls
 * PerformTrimIfRequired before each write. Once the file exceeds the limit, it splits the content
 * on the entry separator, skips a fixed share from the front and writes the rest back.
 */
namespace Symenex.UsageTracking.Logging
{
    #region Using Directives

using System.Collections.Generic;
    using System.Linq;

    #endregion

    public class LineRoller
    {
        private readonly string _fileName;
        private readonly long _maxSizeInBytes;
        private readonly double _trimRatio;
        private readonly IFileSystem _fileSystem;

        public LineRoller(IFileSystem fileSystem, string fileName, long maxSizeInBytes, double trimRatio)
        {
            _fileSystem = fileSystem;
            _fileName = fileName;
            _maxSizeInBytes = maxSizeInBytes;
            _trimRatio = trimRatio;
        }

        private IEnumerable<string> Roll(IEnumerable<string> lines)
        {
            var linesEnumerable = lines as IList<string> ?? lines.ToList();
            // The number skipped truncates toward zero: 10 entries at ratio 0.25 skip 2 and keep
            // 8, and a ratio of 0 keeps all of them.
            return linesEnumerable.Skip((int)(linesEnumerable.Count * _trimRatio));
        }

        private bool IsTrimRequired()
        {
            // Strictly greater, so a file exactly at the limit is left alone, and a missing file
            // never triggers a trim.
            return _fileSystem.FileExists(_fileName) && _fileSystem.GetFileLength(_fileName) > _maxSizeInBytes;
        }

        public void PerformTrimIfRequired()
        {
            if (IsTrimRequired())
            {
                var contentBeforeTrim = _fileSystem.ReadAllText(_fileName);
                // RemoveEmptyEntries drops the empty piece before the leading separator, along
                // with any empty entries.
                var linesBeforeTrim = contentBeforeTrim.Split(new[] { LogProperties.EntrySeparator },
                                                              System.StringSplitOptions.RemoveEmptyEntries);

                var linesAfterTrim = Roll(linesBeforeTrim);

                // Rejoined without a leading separator. The next split still works, because the
                // first piece is simply the first entry.
                var contentAfterTrim = string.Join(LogProperties.EntrySeparator, linesAfterTrim);
                _fileSystem.WriteAllText(_fileName, contentAfterTrim);
            }
        }
    }
}
