/*
 * Shapes one attribute for XML output: name, visibility and isUnique are written as XML
 * attributes, and the type as an unqualified child element named type. The parameterless
 * constructor, which XmlSerializer needs, sets visibility to public and uniqueness to false.
 */
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace ExcelToEcore.ModelSimple
{
    public class SimpleAttribute
    {
        [XmlAttribute(AttributeName = "name")]
        public string Name { get; set; }

        [XmlAttribute(AttributeName = "visibility")]
        public string Visibility { get; set; }

        [XmlAttribute(AttributeName = "isUnique")]
        public bool IsUnique { get; set; }
        
        [XmlElement(ElementName = "type", Form = XmlSchemaForm.Unqualified)]
        public SimpleAttributeType TypeName { get; set; }

        public SimpleAttribute()
        {
            Visibility = "public";
            IsUnique = false;
        }
    }
}
