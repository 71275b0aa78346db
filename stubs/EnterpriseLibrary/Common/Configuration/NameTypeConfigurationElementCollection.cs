// Stand-in for Enterprise Library Logging, which the NuGet registry here does not serve:
// a collection whose "add" elements are created as the class that their listenerDataType
// attribute names, else as TCustomElementData, so that class's own properties are read.
namespace Microsoft.Practices.EnterpriseLibrary.Common.Configuration
{
    #region Using Directives

    using System;
    using System.Configuration;
    using System.Xml;

    #endregion

    public class NameTypeConfigurationElementCollection<T, TCustomElementData> : ConfigurationElementCollection
        where T : NameTypeConfigurationElement
        where TCustomElementData : T
    {
        private const string ElementDataTypeAttributeName = "listenerDataType";

        protected override ConfigurationElement CreateNewElement()
        {
            return Activator.CreateInstance<TCustomElementData>();
        }

        protected override object GetElementKey(ConfigurationElement element)
        {
            return ((T)element).Name;
        }

        protected override bool OnDeserializeUnrecognizedElement(string elementName, XmlReader reader)
        {
            if (elementName != AddElementName)
            {
                return base.OnDeserializeUnrecognizedElement(elementName, reader);
            }

            var dataTypeName = reader.GetAttribute(ElementDataTypeAttributeName);
            var element = dataTypeName == null
                ? Activator.CreateInstance<TCustomElementData>()
                : (T)Activator.CreateInstance(Type.GetType(dataTypeName, true));
            element.Deserialize(reader);
            BaseAdd(element);
            return true;
        }
    }
}
