/*
 * A serializable generalization that links a class to its supertype. Assigning Supertype copies
 * that class's Id into SupertypeId, which is the only part written out, as the general attribute;
 * clearing it writes Guid.Empty. After deserialization SupertypeId is filled but Supertype stays
 * null.
 */
using System;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace ExcelToEcore.ModelSimple
{
    public class SupertypeConnection
    {
        [XmlIgnore]
        private SimpleClass supertype;
        [XmlAttribute("id", Namespace = "http://schema.omg.org/spec/XMI/2.1")]
        public Guid ConnectionId { get; set; }

        [XmlIgnore]
        public SimpleClass Supertype
        {
            get { return supertype; }
            set
            {
                supertype = value;
                SupertypeId = supertype == null ? Guid.Empty : supertype.Id;
            }
        }

        [XmlAttribute("general", Form = XmlSchemaForm.Unqualified)]
        public Guid SupertypeId { get; set; }

        public SupertypeConnection()
        {
            // The generalization gets its own Id, separate from the supertype's Id.
            ConnectionId = Guid.NewGuid();
        }
    }
}
