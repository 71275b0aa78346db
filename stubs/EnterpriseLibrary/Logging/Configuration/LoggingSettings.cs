// Stand-in for Enterprise Library Logging, which the NuGet registry here does not serve:
// the loggingConfiguration section with its listeners and formatters.
namespace Microsoft.Practices.EnterpriseLibrary.Logging.Configuration
{
    #region Using Directives

    using System.Configuration;

    using Microsoft.Practices.EnterpriseLibrary.Common.Configuration;

    #endregion

    /// <summary>
    /// This stub reads only listeners and formatters; Enterprise Library's section also holds
    /// category sources and a default category.
    /// </summary>
    public class LoggingSettings : ConfigurationSection
    {
        private const string TraceListenersPropertyName = "listeners";
        private const string FormattersPropertyName = "formatters";

        [ConfigurationProperty(TraceListenersPropertyName)]
        public NameTypeConfigurationElementCollection<TraceListenerData, TraceListenerData> TraceListeners
        {
            get { return (NameTypeConfigurationElementCollection<TraceListenerData, TraceListenerData>)this[TraceListenersPropertyName]; }
        }

        [ConfigurationProperty(FormattersPropertyName)]
        public NameTypeConfigurationElementCollection<FormatterData, CustomFormatterData> Formatters
        {
            get { return (NameTypeConfigurationElementCollection<FormatterData, CustomFormatterData>)this[FormattersPropertyName]; }
        }
    }
}
