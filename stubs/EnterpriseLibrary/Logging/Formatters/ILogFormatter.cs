// Stand-in for Enterprise Library Logging, which the NuGet registry here does not serve:
// turns a log entry into text.
namespace Microsoft.Practices.EnterpriseLibrary.Logging.Formatters
{
    public interface ILogFormatter
    {
        string Format(LogEntry log);
    }
}
