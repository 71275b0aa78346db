/*
 * Counts how often each feature is clicked per document and writes one usage entry per feature
 * when that document closes. A click looks up the counter by its composite key, then either raises
 * it or stores a new one at 1. The close event walks the dictionary for counters of that path and
 * logs each with the path's hash. It then drops them. The dictionary is the only state and lasts
 * as long as the handler instance, which the registration makes a container singleton.
 */
namespace Symenex.UsageTracking.Handlers
{
    using global::Symenex.Helpers.Events;
    using global::Symenex.Helpers.Events.Arguments;

    #region Using Directives

using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;

    using Symenex.Logging;

    #endregion

    public class FeatureClickCounterHandler : IHandle<FeatureClickCounterArgs>, IHandle<DocumentBeforeCloseArgs>
    {
        private const string ActionNameForTracking = "Count of uses";

        /// <summary>
        /// Keyed by FeatureClickCount.Key, so it holds one entry per feature and document pair.
        /// </summary>
        private readonly Dictionary<string, FeatureClickCount> _counts = new Dictionary<string, FeatureClickCount>();

        public void Handle(FeatureClickCounterArgs args)
        {
            var featureClickCount = GetFeatureClickCount(args);

            if (featureClickCount != null)
            {
                IncreaseClickCount(featureClickCount);
                return;
            }

            // First click for this pair: AddFeatureClickCount stores a new counter already at 1.
            AddFeatureClickCount(args);
        }

        private FeatureClickCount GetFeatureClickCount(FeatureClickCounterArgs args)
        {
            FeatureClickCount featureClickCount;
            // TryGetValue leaves the out value null when the key is missing, which Handle treats
            // as a first click.
            _counts.TryGetValue(FeatureClickCount.GetKey(args), out featureClickCount);
            return featureClickCount;
        }

        private void IncreaseClickCount(FeatureClickCount featureClickCount)
        {
            featureClickCount.Count++;
        }

        private void AddFeatureClickCount(FeatureClickCounterArgs args)
        {
            var featureClickCount = new FeatureClickCount(args);
            featureClickCount.Count++;

            _counts.Add(featureClickCount.Key, featureClickCount);
        }

        public void Handle(DocumentBeforeCloseArgs args)
        {
            if (HandlerHelper.IsUsageTrackingEnabled())
            {
                foreach (var item in _counts)
                {
                    if (item.Value.DocumentFullPath == args.DocumentFullPath)
                    {
                        // Each entry carries the hash of the path, never the raw path.
                        var documentHash = HandlerHelper.GetDocumentHash(item.Value.DocumentFullPath);
                        Track(ActionNameForTracking, documentHash, item.Value);
                    }
                }                
            }

            // Runs whether or not tracking is enabled, so counters never carry over to the next
            // time the same path is opened.
            Clear(args.DocumentFullPath);
        }

        private void Clear(string documentFullPath)
        {
            // Iterates a copy of the values, because removing from the dictionary while
            // enumerating it directly would throw InvalidOperationException.
            foreach (var featureClickCount in new List<FeatureClickCount>(_counts.Values))
            {
                if (featureClickCount.DocumentFullPath == documentFullPath)
                {
                    _counts.Remove(featureClickCount.Key);
                }
            }
        }

        private void Track(string action, string documentHash, FeatureClickCount featureClickCount)
        {
            var dictionary = new Dictionary<string, object>
                                 {
                                     { LogProperties.DocumentId, documentHash },
                                     { LogProperties.Action, action },
                                     { LogProperties.UserName, featureClickCount.UserName },
                                     { LogProperties.FeatureCaption, featureClickCount.FeatureCaption },
                                     { LogProperties.CountOfUses, featureClickCount.Count },
                                 };

            // Logged with an empty message under the "Usage Tracking" category; the data travels
            // in the extended properties, including the final count.
            Logger.Write(string.Empty, "Usage Tracking", dictionary);
        }
    }
}
