/*
 * Holds one usage counter for a feature within a document. It copies the identifying fields from
 * the click event once and exposes a composite key that FeatureClickCounterHandler uses to find
 * the counter again.
 */
namespace Symenex.UsageTracking
{
    using global::Symenex.Helpers.Events.Arguments;

    #region Using Directives

    using System.Diagnostics.CodeAnalysis;

    #endregion

    public class FeatureClickCount
    {
        /// <summary>
        /// Joins the feature id and the document path with a pipe, so feature "F1" in "/docs/a.txt"
        /// gives "F1|/docs/a.txt". Both GetKey overloads go through it, so a key built from event
        /// args matches the key of a stored instance.
        /// </summary>
        private const string KeyTemplate = "{0}|{1}";

        public int Count { get; set; }
        public string DocumentFullPath { get; private set; }
        public string UserName { get; private set; }
        public string FeatureId { get; private set; }
        public string FeatureCaption { get; private set; }
        public string Key { get { return GetKey(FeatureId, DocumentFullPath); } } 

        public FeatureClickCount(FeatureClickCounterArgs args)
        {
            // Starts at zero; the handler raises it to 1 straight after construction for the first
            // click.
            Count = 0;

            DocumentFullPath = args.DocumentFullPath;
            FeatureId = args.FeatureId;
            FeatureCaption = args.FeatureCaption;
            UserName = args.UserName;
        }

        public static string GetKey(FeatureClickCounterArgs args)
        {
            return GetKey(args.FeatureId, args.DocumentFullPath);
        }

        private static string GetKey(string featureId, string documentFullPath)
        {
            return string.Format(KeyTemplate, featureId, documentFullPath);
        }
    }
}
