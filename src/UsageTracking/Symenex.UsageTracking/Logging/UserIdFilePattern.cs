namespace Symenex.UsageTracking.Logging
{
    #region Using Directives

using System;
    using System.Diagnostics.CodeAnalysis;
    using System.IO;
    using System.Linq;
    using System.Text.RegularExpressions;

    #endregion

    public class UserIdFilePattern
    {
        public Guid UserId { get; private set; }
        public string FilePath { get; private set; }
        public bool IsNewFile { get; private set; }

        public UserIdFilePattern(IFileSystem fileSystem, string path)
        {
            var directory = Path.GetDirectoryName(path);
            if (directory != null)
            {
                // The base name and extension are escaped so dots match literally, and the doubled
                // braces survive string.Format as regex quantifiers. The anchors forbid any extra
                // text around the name.
                var pattern = string.Format("^{0}-([0-9a-fA-F]{{8}}-[0-9a-fA-F]{{4}}-[0-9a-fA-F]{{4}}-[0-9a-fA-F]{{4}}-[0-9a-fA-F]{{12}}){1}$",
                    Regex.Escape(Path.GetFileNameWithoutExtension(path)),
                    Regex.Escape(Path.GetExtension(path)));
                var re = new Regex(pattern);

                // Newest first, so when several user files exist, the one written last wins.
                var files = fileSystem.EnumerateFiles(directory, "*", SearchOption.TopDirectoryOnly).OrderByDescending(fileSystem.GetLastWriteTimeUtc);

                foreach (var file in files)
                {
                    var match = re.Match(Path.GetFileName(file));

                    if (match.Success)
                    {
                        UserId = Guid.Parse(match.Groups[1].Value);
                        FilePath = file;
                        return;
                    }
                }

                // Guid's default string form is the hyphenated 8-4-4-4-12 layout, so the name
                // built below matches the pattern on the next run.
                UserId = Guid.NewGuid();

                var filename = string.Format("{0}-{1}{2}", Path.GetFileNameWithoutExtension(path), UserId, Path.GetExtension(path));
                FilePath = Path.Combine(directory, filename);
                IsNewFile = true;
                return;
            }

            // Path.GetDirectoryName returns null for a null path or a root such as "C:\".
            throw new ArgumentException("Log file path should resolve to a full path.");
        }
    }
}
