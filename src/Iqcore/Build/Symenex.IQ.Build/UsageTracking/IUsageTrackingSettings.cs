/*
 * Settings contract that tells whether usage tracking is switched on.
 */
namespace Symenex.IQ.Build.UsageTracking
{
    public interface IUsageTrackingSettings
    {
        bool IsUsageTrackingEnabled();
    }
}
