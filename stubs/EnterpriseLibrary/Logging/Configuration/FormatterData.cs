// Stand-in for Enterprise Library Logging, which the NuGet registry here does not serve:
// the configuration of one log formatter.
namespace Microsoft.Practices.EnterpriseLibrary.Logging.Configuration
{
    #region Using Directives

    using System;

    using Microsoft.Practices.EnterpriseLibrary.Common.Configuration;
    using Microsoft.Practices.EnterpriseLibrary.Logging.Formatters;

    #endregion

    public class FormatterData : NameTypeConfigurationElement
    {
        public ILogFormatter BuildFormatter()
        {
            return (ILogFormatter)Activator.CreateInstance(Type);
        }
    }
}
