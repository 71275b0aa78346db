/*
 * Exercises the encrypted, size-limited listener through the Symenex.Logging facade, with each
 * write carrying Action=Test. The tests cover the pre-filled user file, reuse of that file by a
 * second listener, and trimming once the file passes its limit.
 */
namespace Symenex.UsageTracking.Tests
{
    #region Using Directives

    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Text.RegularExpressions;

    using Symenex.Logging;
    using Xunit;

    #endregion

    [Collection("Usage log")]
    public class UsageLogTests
    {
        [Fact]
        public void EntryIsEncryptedIntoTheUserFileAfterTheGarbagePreFill()
        {
            using (var log = new UsageLog(2))
            {
                Write("Hello");

                // The file name carries a 36-character GUID, which every entry's UserId must then
                // match.
                var match = Regex.Match(Path.GetFileName(log.LogFile), "^usage-([0-9a-f-]{36})\\.log$");
                Assert.True(match.Success);
                var userId = Guid.Parse(match.Groups[1].Value);

                var entries = log.ReadEntries();
                Assert.True(entries.Length > 1);
                // Every entry except the last is pre-fill, ending with Action=Garbage Data.
                Assert.All(entries.Take(entries.Length - 1), entry => Assert.EndsWith("UserId=" + userId + " Action=Garbage Data", entry));
                // The formatter prints the message followed by the properties, so UserId appears
                // after the caller's Action.
                Assert.EndsWith(" Hello Action=Test UserId=" + userId, entries.Last());
            }
        }

        [Fact]
        public void SecondListenerOnTheSameFileNameReusesTheFileAndItsUserId()
        {
            using (var log = new UsageLog(2))
            {
                Write("First");
                var before = log.ReadEntries();

                log.Configure();
                Write("Second");

                var after = log.ReadEntries();
                Assert.Equal(before, after.Take(before.Length));
                Assert.Equal(before.Length + 1, after.Length);
                // The new entry's last token, "UserId=<guid>", is the same one the first listener
                // wrote.
                Assert.EndsWith(" Second Action=Test " + before.Last().Split(' ').Last(), after.Last());
            }
        }

        [Fact]
        public void FilePastMaxSizeLosesItsOldestEntriesBeforeTheNextWrite()
        {
            using (var log = new UsageLog(1))
            {
                // Writes continue until the file passes 1024 bytes, which is maxSizeKB 1.
                while (new FileInfo(log.LogFile).Length <= 1024)
                {
                    Write("Filler");
                }

                var before = log.ReadEntries();
                Write("Newest");

                var after = log.ReadEntries();
                // The older half is dropped by integer division: with 11 entries before, the first
                // 5 go, 6 remain, and Newest follows as the seventh.
                Assert.Equal(before.Skip(before.Length / 2), after.Take(after.Length - 1));
                Assert.Contains(" Newest ", after.Last());
            }
        }

        private static void Write(string message)
        {
            Logger.Write(message, "Usage Tracking", new Dictionary<string, object> { { "Action", "Test" } });
        }
    }
}
