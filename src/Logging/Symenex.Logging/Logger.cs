/*
 * A thin facade that passes message, category and properties straight to Enterprise Library's
 * static Logger.Write.
 */
namespace Symenex.Logging
{
    #region Using Directives

    using System.Collections.Generic;

    #endregion

    public static class Logger
    {
        public static void Write(string message, string category, IDictionary<string, object> properties)
        {
            global::Microsoft.Practices.EnterpriseLibrary.Logging.Logger.Write(message, category, properties);
        }
    }
}
