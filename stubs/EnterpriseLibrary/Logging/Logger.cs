// Stand-in for Enterprise Library Logging, which the NuGet registry here does not serve:
// hands each entry to every trace listener of the loggingConfiguration section; it routes
// no categories and applies no filters.
namespace Microsoft.Practices.EnterpriseLibrary.Logging
{
    #region Using Directives

    using System;
    using System.Collections.Generic;
    using System.Diagnostics;

    using Microsoft.Practices.EnterpriseLibrary.Logging.Configuration;
    using Microsoft.Practices.EnterpriseLibrary.Logging.Formatters;
    using Unity;

    #endregion

    public static class Logger
    {
        private const string SectionName = "loggingConfiguration";

        private static List<TraceListener> _listeners = new List<TraceListener>();

        public static void Configure(System.Configuration.Configuration configuration, IUnityContainer container)
        {
            var settings = (LoggingSettings)configuration.GetSection(SectionName);

            var formatters = new Dictionary<string, ILogFormatter>();
            foreach (FormatterData formatterData in settings.Formatters)
            {
                formatters.Add(formatterData.Name, formatterData.BuildFormatter());
            }

            var listeners = new List<TraceListener>();
            foreach (TraceListenerData listenerData in settings.TraceListeners)
            {
                listeners.Add(listenerData.BuildTraceListener(formatters, container));
            }

            _listeners = listeners;
        }

        public static void Write(object message, string category, IDictionary<string, object> properties)
        {
            // The entry holds only the message, category, time stamp and properties, while
            // Enterprise Library's LogEntry also carries priority, event id, severity, title, and
            // machine and process details.
            var entry = new LogEntry
                            {
                                Message = message,
                                Category = category,
                                TimeStamp = DateTime.UtcNow,
                                ExtendedProperties = new Dictionary<string, object>(properties)
                            };

            foreach (var listener in _listeners)
            {
                listener.TraceData(new TraceEventCache(), category, TraceEventType.Information, 0, entry);
            }
        }
    }
}
