// Stand-in for Enterprise Library Logging, which the NuGet registry here does not serve:
// a plain text formatter: the time stamp, the message and every extended property as key=value.
namespace Microsoft.Practices.EnterpriseLibrary.Logging.Formatters
{
    #region Using Directives

    using System.Globalization;
    using System.Text;

    #endregion

    /// <summary>
    /// Fixed layout here, unlike the library's template-driven TextFormatter.
    /// </summary>
    public class TextFormatter : ILogFormatter
    {
        public string Format(LogEntry log)
        {
            var builder = new StringBuilder();
            builder.AppendFormat(CultureInfo.InvariantCulture, "{0:u} {1}", log.TimeStamp, log.Message);

            foreach (var property in log.ExtendedProperties)
            {
                builder.AppendFormat(CultureInfo.InvariantCulture, " {0}={1}", property.Key, property.Value);
            }

            return builder.ToString();
        }
    }
}
