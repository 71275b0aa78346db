/*
 * Checks that OneLineEncryption round-trips text, including a non-ASCII character, keeps that text
 * from showing plainly in the entry, and turns empty text into an empty entry.
 */
namespace Symenex.UsageTracking.Tests
{
    #region Using Directives

    using Symenex.UsageTracking.Logging;
    using Xunit;

    #endregion

    public class OneLineEncryptionTests
    {
        [Fact]
        public void EncryptedMessageDecryptsToItself()
        {
            var encryption = new OneLineEncryption();
            const string Message = "DocumentId=57e9 Action=New analysis UserName=Zoë";

            var entry = encryption.Encrypt(Message);

            // This checks only that a known word is not visible in the entry, not any particular
            // cipher.
            Assert.DoesNotContain("Action", entry);
            Assert.Equal(Message, encryption.Decrypt(entry));
        }

        [Fact]
        public void EmptyMessageGivesEmptyEntryThatDecryptsToEmpty()
        {
            var encryption = new OneLineEncryption();

            var entry = encryption.Encrypt(string.Empty);

            Assert.Equal(string.Empty, entry);
            Assert.Equal(string.Empty, encryption.Decrypt(entry));
        }
    }
}
