/*
 * Maps a free-text type name to the href of a UML or Ecore primitive type for a serialized
 * attribute. The XMI type name is "uml:PrimitiveType" unless it is changed after construction.
 */
using System.Xml.Serialization;

namespace ExcelToEcore.ModelSimple
{
    public class SimpleAttributeType
    {
        [XmlAttribute(AttributeName = "type", Namespace = "http://schema.omg.org/spec/XMI/2.1")]
        public string TypeName { get; set; }

        [XmlAttribute(AttributeName = "href")]
        public string TypeUrl { get; set; }

        public SimpleAttributeType()
        {
            TypeName = "uml:PrimitiveType";
        }

        public void SetTypeName(string name)
        {
            // The name is trimmed and lowercased before matching, so " Integer " matches the
            // integer case. A name that no case lists, such as "float", falls through to the
            // default and becomes String, as "enum" does.
            switch (name.Trim().ToLower())
            {
                case "string":
                    TypeUrl = "pathmap://UML_LIBRARIES/UMLPrimitiveTypes.library.uml#String";
                    break;
                case "int32":
                case "int":
                case "integer":
                    TypeUrl = "pathmap://UML_LIBRARIES/UMLPrimitiveTypes.library.uml#Integer";
                    break;
                case "real":
                    TypeUrl = "pathmap://UML_LIBRARIES/UMLPrimitiveTypes.library.uml#Double";
                    break;
                case "bool":
                case "boolean":
                    TypeUrl = "pathmap://UML_LIBRARIES/UMLPrimitiveTypes.library.uml#Boolean";
                    break;
                case "datetime":
                case "date":
                case "Datum":
                case "datum":
                    // Date names map to EDate from the Ecore primitive library, not the UML one.
                    TypeUrl = "pathmap://UML_LIBRARIES/EcorePrimitiveTypes.library.uml#EDate";
                    break;
                case "enum":
                default:
                    TypeUrl = "pathmap://UML_LIBRARIES/UMLPrimitiveTypes.library.uml#String";
                    break;
            }
        }
    }
}
