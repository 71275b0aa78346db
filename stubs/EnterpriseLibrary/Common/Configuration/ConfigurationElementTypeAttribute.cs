// Stand-in for Enterprise Library Logging, which the NuGet registry here does not serve:
// names the configuration element type of a class.
namespace Microsoft.Practices.EnterpriseLibrary.Common.Configuration
{
    #region Using Directives

    using System;

    #endregion

    [AttributeUsage(AttributeTargets.Class)]
    public class ConfigurationElementTypeAttribute : Attribute
    {
        public ConfigurationElementTypeAttribute(Type configurationType)
        {
            ConfigurationType = configurationType;
        }

        public Type ConfigurationType { get; private set; }
    }
}
