/*
 * Names the extended-property keys shared by the handlers and the trace listener. It also holds
 * the separator written before each encrypted entry in the log file, which LineRoller splits on.
 */
namespace Symenex.UsageTracking
{
    #region Using Directives

using System.Diagnostics.CodeAnalysis;

    #endregion

    public static class LogProperties
    {
        public const string EntrySeparator = "~";
        public const string UserId = "UserId";
        public const string DocumentId = "DocumentId";
        public const string Action = "Action";
        public const string Time = "Time";
        public const string FeatureCaption = "FeatureCaption";
        public const string CountOfUses = "CountOfUses";
        public const string UserName = "UserName";
    }
}
