/*
 * Drives the usage-tracking handlers through UsageLog: each test publishes scan, click and close
 * events, then counts the decrypted entries whose Action matches. The shared "Usage log"
 * collection stops xUnit from running these tests alongside UsageLogTests, since UsageLog sets a
 * process-wide environment variable and reconfigures the static Logger. The last test swaps the
 * static ServiceLocator provider for a SettingsLocator and sets it back to null in finally, so
 * later tests do not inherit it.
 */
namespace Symenex.UsageTracking.Tests
{
    #region Using Directives

    using System;
    using System.Collections.Generic;

    using CommonServiceLocator;
    using Symenex.Helpers.Events.Arguments;
    using Symenex.IQ.Build.UsageTracking;
    using Xunit;

    #endregion

    [Collection("Usage log")]
    public class HandlerTests
    {
        private const string Document = "/docs/report.pdf";
        private const string OtherDocument = "/docs/notes.pdf";
        /// <summary>
        /// The document id text expected in the entries for Document, matched literally.
        /// </summary>
        private const string DocumentId = "DocumentId=57e95539deefc6b65a94167a3f343870ac5b9208";

        private static readonly DocumentScanRequestedArgs Scan = new DocumentScanRequestedArgs { DocumentFullPath = Document, UserName = "alice" };
        private static readonly DocumentBeforeCloseArgs Close = new DocumentBeforeCloseArgs { DocumentFullPath = Document };

        [Fact]
        public void FirstScanOfAnOpenDocumentIsLoggedOnceUntilItCloses()
        {
            using (var log = new UsageLog(64))
            {
                log.Publish(Scan);
                // A second scan of the still-open document adds no entry.
                log.Publish(Scan);
                Assert.Single(log.ReadEntries("New analysis"));

                log.Publish(Close);
                // After the close, the same scan logs again, which gives two entries.
                log.Publish(Scan);

                var entries = log.ReadEntries("New analysis");
                Assert.Equal(2, entries.Length);
                // Only the presence of a UserId is checked, not its value.
                Assert.All(entries, entry => Assert.Contains(DocumentId + " Action=New analysis UserName=alice UserId=", entry));
            }
        }

        [Fact]
        public void ClicksAreCountedPerFeatureLoggedOnCloseThenCleared()
        {
            using (var log = new UsageLog(64))
            {
                log.Publish(Click("F1", "Highlight"));
                log.Publish(Click("F1", "Highlight"));
                log.Publish(Click("F2", "Export"));
                log.Publish(Click("F1", "Highlight", OtherDocument));
                // Clicks log nothing on their own; the counts wait for the document to close.
                Assert.Empty(log.ReadEntries("Count of uses"));

                log.Publish(Close);
                // The second close must add nothing, because the first one cleared Document's
                // counts.
                log.Publish(Close);

                var entries = log.ReadEntries("Count of uses");
                // There are two entries, one for each feature of Document: F1 clicked twice and F2
                // once. OtherDocument's click is not included.
                Assert.Equal(2, entries.Length);
                Assert.Contains(entries, entry => entry.Contains(DocumentId + " Action=Count of uses UserName=alice FeatureCaption=Highlight CountOfUses=2 UserId="));
                Assert.Contains(entries, entry => entry.Contains(DocumentId + " Action=Count of uses UserName=alice FeatureCaption=Export CountOfUses=1 UserId="));

                log.Publish(Click("F1", "Highlight", OtherDocument));
                log.Publish(new DocumentBeforeCloseArgs { DocumentFullPath = OtherDocument });
                // The third entry belongs to OtherDocument: its clicks before and after Document
                // closed add up to 2, so counts are kept per document.
                Assert.Contains("FeatureCaption=Highlight CountOfUses=2 UserId=", log.ReadEntries("Count of uses")[2]);
            }
        }

        [Fact]
        public void SettingsThatDisableTrackingStopBothHandlersAndCountsAreStillCleared()
        {
            var settings = new SettingsLocator();
            // From here on, every service lookup returns this SettingsLocator, with Enabled still
            // false.
            ServiceLocator.SetLocatorProvider(() => settings);
            try
            {
                using (var log = new UsageLog(64))
                {
                    log.Publish(Scan);
                    log.Publish(Click("F1", "Highlight"));
                    // With tracking off, none of these three events writes an entry.
                    log.Publish(Close);

                    settings.Enabled = true;
                    log.Publish(Close);
                    // Tracking is now enabled, yet this close logs no count, because the click
                    // made while tracking was disabled left nothing behind.
                    Assert.Empty(log.ReadEntries("Count of uses"));
                    Assert.Empty(log.ReadEntries("New analysis"));

                    log.Publish(Scan);
                    Assert.Single(log.ReadEntries("New analysis"));
                }
            }
            finally
            {
                ServiceLocator.SetLocatorProvider(null);
            }
        }

        private static FeatureClickCounterArgs Click(string featureId, string featureCaption, string document = Document)
        {
            return new FeatureClickCounterArgs { DocumentFullPath = document, FeatureId = featureId, FeatureCaption = featureCaption, UserName = "alice" };
        }

        // The program's service locator, handing out usage-tracking settings.
        private class SettingsLocator : ServiceLocatorImplBase, IUsageTrackingSettings
        {
            public bool Enabled { get; set; }

            public bool IsUsageTrackingEnabled()
            {
                return Enabled;
            }

            protected override object DoGetInstance(Type serviceType, string key)
            {
                // Every type and key resolves to this object, so a request for
                // IUsageTrackingSettings gets the value of Enabled.
                return this;
            }

            protected override IEnumerable<object> DoGetAllInstances(Type serviceType)
            {
                return new object[] { this };
            }
        }
    }
}
