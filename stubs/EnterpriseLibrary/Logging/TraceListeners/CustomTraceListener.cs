// Stand-in for Enterprise Library Logging, which the NuGet registry here does not serve:
// a trace listener that formats its entries with a log formatter.
namespace Microsoft.Practices.EnterpriseLibrary.Logging.TraceListeners
{
    #region Using Directives

    using System.Diagnostics;

    using Microsoft.Practices.EnterpriseLibrary.Logging.Formatters;

    #endregion

    public abstract class CustomTraceListener : TraceListener
    {
        public ILogFormatter Formatter { get; set; }
    }
}
