/*
 * A serializable multiplicity bound whose Value is a string, so it can hold "*" as well as
 * numbers.
 */
using System;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace ExcelToEcore.ModelSimple
{
    public class SimpleMultiplicity
    {
        [XmlIgnore]
        private bool isupper;

        [XmlAttribute(AttributeName = "type", Namespace = "http://schema.omg.org/spec/XMI/2.1")]
        public string Type { get; set; }

        [XmlAttribute(AttributeName = "id", Namespace = "http://schema.omg.org/spec/XMI/2.1")]
        public Guid Id { get; set; }

        [XmlAttribute(AttributeName = "value", Form = XmlSchemaForm.Unqualified)]
        public string Value { get; set; }

        [XmlIgnore]
        public bool IsUpper
        {
            get { return isupper; }
            set
            {
                isupper = value;
                // Setting IsUpper picks the XMI literal type: unlimited natural for an upper
                // bound, integer for a lower one. Until it is set, Type stays null. IsUpper itself
                // is not serialized, so after deserialization Type comes from the XML attribute
                // and IsUpper reads false.
                Type = isupper ? "uml:LiteralUnlimitedNatural" : "uml:LiteralInteger";
            }
        }

        public SimpleMultiplicity()
        {
            Id = Guid.NewGuid();
        }
    }
}
