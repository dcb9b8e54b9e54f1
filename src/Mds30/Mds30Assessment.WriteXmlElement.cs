using System.Xml;

namespace Mds30 {
    public partial class Mds30Assessment {
        /// <summary>
        /// Appends an element with the given name and text value to the
        /// Assessment node. No exceptions are thrown because of unset values,
        /// as this should be handled by the underlying logic of the other
        /// software rather than the serializer.
        /// </summary>
        /// <param name="xd">The xml document to serialize to</param>
        /// <param name="assessnode">The Assessment node in the xml document object model</param>
        /// <param name="name">The name of the XML element</param>
        /// <param name="value">The value of the element</param>
        public void WriteXml_Element(XmlDocument xd, XmlNode assessnode, string name, string value) {
            // The element is created from xd so it belongs to the same document as assessnode,
            // which AppendChild requires. A name that is not a valid XML name makes CreateElement
            // throw.
            XmlNode xn = xd.CreateElement(name);
            // InnerText stores the value as text, so markup characters are escaped rather than
            // parsed.
            xn.InnerText = value;
            assessnode.AppendChild(xn);
        }
    }
}
