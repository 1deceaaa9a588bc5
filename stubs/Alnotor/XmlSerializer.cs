// Stand-in for the maker's Alnotor.DataCollection.Xml.XmlSerializer: each element names a type of this library,
// its attributes set the object's properties (or a device's fields), and its child elements are the items
// of a collection, e.g. <DeviceInfoCollection><CurrentDeviceInfo DeviceId="T-001" Model="X" /></DeviceInfoCollection>.
using System;
using System.Collections;
using System.Linq;
using System.Reflection;
using System.Xml;
using Alnotor.Warehouse;

namespace Alnotor.DataCollection.Xml
{
    public class XmlSerializer
    {
        public object Deserialize(string xml)
        {
            XmlDocument document = new XmlDocument();
            document.XmlResolver = null;
            document.LoadXml(xml);
            return Read(document.DocumentElement);
        }

        private static object Read(XmlElement element)
        {
            Type type = typeof(XmlSerializer).Assembly.GetTypes().FirstOrDefault(t => t.Name == element.LocalName);
            if (type == null)
                throw new XmlException("Unknown type: " + element.LocalName);
            object result = Activator.CreateInstance(type);
            foreach (XmlAttribute attribute in element.Attributes)
            {
                PropertyInfo property = type.GetProperty(attribute.Name);
                if (property != null)
                    property.SetValue(result, attribute.Value, null);
                else
                    ((CurrentDeviceInfo)result).SetField(attribute.Name, attribute.Value);
            }
            foreach (XmlElement child in element.ChildNodes.OfType<XmlElement>())
                ((IList)result).Add(Read(child));
            return result;
        }
    }
}
