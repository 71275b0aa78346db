/*
 * Writes one "New analysis" entry the first time a scan is requested for a document path. It
 * forgets the path when the document closes, so the next opening logs again.
 */
namespace Symenex.UsageTracking.Handlers
{
    using global::Symenex.Helpers.Events;
    using global::Symenex.Helpers.Events.Arguments;

    #region Using Directives

using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;

    using Symenex.Logging;

    #endregion

    public class FirstScanHandler : IHandle<DocumentScanRequestedArgs>, IHandle<DocumentBeforeCloseArgs>
    {
        /// <summary>
        /// Paths scanned since they were last closed; the Contains check keeps each one at most
        /// once.
        /// </summary>
        private readonly List<string> _scannedDocuments = new List<string>();

        public void Handle(DocumentScanRequestedArgs args)
        {
            if (!_scannedDocuments.Contains(args.DocumentFullPath))
            {
                // The path is recorded before the enabled check, so a scan made while tracking is
                // off still counts as the first for that opening.
                _scannedDocuments.Add(args.DocumentFullPath);
                if (HandlerHelper.IsUsageTrackingEnabled())
                {
                    var documentId = HandlerHelper.GetDocumentHash(args.DocumentFullPath);
                    Track("New analysis", documentId, args);
                }
            }
        }

        public void Handle(DocumentBeforeCloseArgs args)
        {
            // Removing a path that was never scanned has no effect.
            _scannedDocuments.Remove(args.DocumentFullPath);
        }

        private void Track(string action, string documentHash, DocumentScanRequestedArgs args)
        {
            var dictionary = new Dictionary<string, object>
                                 {
                                     { LogProperties.DocumentId, documentHash },
                                     { LogProperties.Action, action },
                                     { LogProperties.UserName, args.UserName }
                                 };

            Logger.Write(string.Empty, "Usage Tracking", dictionary);
        }
    }
}
