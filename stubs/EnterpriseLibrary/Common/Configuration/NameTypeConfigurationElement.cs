// Stand-in for Enterprise Library Logging, which the NuGet registry here does not serve:
// a configuration element with a name and a type.
namespace Microsoft.Practices.EnterpriseLibrary.Common.Configuration
{
    #region Using Directives

    using System;
    using System.ComponentModel;
    using System.Configuration;
    using System.Xml;

    #endregion

    public class NameTypeConfigurationElement : ConfigurationElement
    {
        private const string NamePropertyName = "name";
        private const string TypePropertyName = "type";

        [ConfigurationProperty(NamePropertyName, IsKey = true, IsRequired = true)]
        public string Name
        {
            get { return (string)this[NamePropertyName]; }

            set { this[NamePropertyName] = value; }
        }

        [ConfigurationProperty(TypePropertyName, IsRequired = true)]
        [TypeConverter(typeof(TypeNameConverter))]
        public Type Type
        {
            get { return (Type)this[TypePropertyName]; }

            set { this[TypePropertyName] = value; }
        }

        internal void Deserialize(XmlReader reader)
        {
            DeserializeElement(reader, false);
        }
    }
}
