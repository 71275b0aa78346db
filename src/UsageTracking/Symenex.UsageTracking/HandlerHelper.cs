/*
 * Shared helpers for the tracking handlers. One turns a document path into a hex digest, so logged
 * entries carry that digest rather than the path. The other reads the tracking switch through the
 * service locator.
 */
using System.Linq;

namespace Symenex.UsageTracking
{
    using CommonServiceLocator;
    using Symenex.Helpers;
    using Symenex.IQ.Build.UsageTracking;

    #region Using Directives

    using System.Diagnostics.CodeAnalysis;
    using System.Security.Cryptography;
    using System.Text;

    #endregion

    public static class HandlerHelper
    {
        /// <summary>
        /// Hashes the UTF-8 bytes of the path with SHA-1 and prints each of the 20 bytes as two
        /// lowercase hex digits, giving 40 characters; byte 0x0A becomes "0a". The same path always
        /// yields the same string.
        /// </summary>
        public static string GetDocumentHash(string documentPath)
        {
            var buffer = Encoding.UTF8.GetBytes(documentPath);
            var hash = new SHA1CryptoServiceProvider().ComputeHash(buffer);
            var documentHashBuilder = hash.Aggregate(new StringBuilder(), (sb, bt) => sb.Append(bt.ToString("x2")));

            return documentHashBuilder.ToString();
        }

        public static bool IsUsageTrackingEnabled()
        {
            try
            {
                var settings = ServiceLocator.Current.GetInstance<IUsageTrackingSettings>();
                return settings.IsUsageTrackingEnabled();
            }
            catch
            {
                // Any failure, such as no settings being registered with the locator, counts as
                // enabled.
                return true;
            }
        }
    }
}
