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
        public static string GetDocumentHash(string documentPath)
        {
            var encoding = Encoding.UTF8;
            var buffer = encoding.GetBytes(documentPath);
            var SHA1CryptoServiceProvider = new SHA1CryptoServiceProvider();
            var hash = SHA1CryptoServiceProvider.ComputeHash(buffer);
            var documentNameBuilder = hash.Aggregate(new StringBuilder(), (sb, bt) => sb.Append(bt.ToString("x2")));

            return documentNameBuilder.ToString();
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
                return true;
            }
        }
    }
}
