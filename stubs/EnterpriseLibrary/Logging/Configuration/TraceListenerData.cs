// Stand-in for Enterprise Library Logging, which the NuGet registry here does not serve:
// the configuration of one trace listener, built by the class that its listenerDataType names.
namespace Microsoft.Practices.EnterpriseLibrary.Logging.Configuration
{
    #region Using Directives

    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Configuration;
    using System.Diagnostics;

    using Microsoft.Practices.EnterpriseLibrary.Common.Configuration;
    using Microsoft.Practices.EnterpriseLibrary.Logging.Formatters;
    using Unity;

    #endregion

    public abstract class TraceListenerData : NameTypeConfigurationElement
    {
        private const string ListenerDataTypePropertyName = "listenerDataType";

        protected TraceListenerData(Type traceListenerType)
        {
            Type = traceListenerType;
        }

        /// <summary>
        /// This stub drops traceOutputOptions here and filter in the next constructor, while
        /// Enterprise Library stores them as the TraceOutputOptions and Filter settings.
        /// </summary>
        protected TraceListenerData(string name, Type traceListenerType, TraceOptions traceOutputOptions)
            : this(traceListenerType)
        {
            Name = name;
        }

        protected TraceListenerData(string name, Type traceListenerType, TraceOptions traceOutputOptions, SourceLevels filter)
            : this(name, traceListenerType, traceOutputOptions)
        {
        }

        [ConfigurationProperty(ListenerDataTypePropertyName, IsRequired = true)]
        [TypeConverter(typeof(TypeNameConverter))]
        public Type ListenerDataType
        {
            get { return (Type)this[ListenerDataTypePropertyName]; }

            set { this[ListenerDataTypePropertyName] = value; }
        }

        public abstract TraceListener BuildTraceListener(IDictionary<string, ILogFormatter> formatters, IUnityContainer container);
    }
}
