// Stand-in for Enterprise Library Logging, which the NuGet registry here does not serve:
// one entry on its way to the trace listeners.
namespace Microsoft.Practices.EnterpriseLibrary.Logging
{
    #region Using Directives

    using System;
    using System.Collections.Generic;

    #endregion

    public class LogEntry
    {
        public LogEntry()
        {
            ExtendedProperties = new Dictionary<string, object>();
        }

        public object Message { get; set; }
        public string Category { get; set; }
        public DateTime TimeStamp { get; set; }
        public IDictionary<string, object> ExtendedProperties { get; set; }
    }
}
