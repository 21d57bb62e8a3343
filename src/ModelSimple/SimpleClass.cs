/*
 * A serializable UML class holding its own attributes, its outgoing references and aggregations,
 * and an optional generalization to one supertype. The name lists and SupertypeName stay in memory
 * and are not written to XML. GetAllAttributes walks the generalization chain so that inherited
 * attributes are included.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace ExcelToEcore.ModelSimple
{
    [DebuggerDisplay("[Class] {Name}")]
    public class SimpleClass
    {
        [XmlAttribute(AttributeName = "type", Namespace = "http://schema.omg.org/spec/XMI/2.1")]
        public string DeclaredType { get; set; }

        [XmlAttribute(AttributeName = "id", Namespace = "http://schema.omg.org/spec/XMI/2.1")]
        public Guid Id { get; set; }

        [XmlAttribute(AttributeName = "name")]
        public string Name { get; set; }

        [XmlElement(Form = XmlSchemaForm.Unqualified, ElementName = "ownedAttribute")]
        public List<SimpleAttribute> Attributes { get; set; }

        [XmlIgnore]
        public List<string> ReferenceNames { get; set; }

        [XmlIgnore]
        public List<string> AggregationNames { get; set; }

        [XmlIgnore]
        public List<string> ContainmentNames { get; set; }

        [XmlElement(Form = XmlSchemaForm.Unqualified, ElementName = "ownedAttribute_ref", Type = typeof(SimpleReference))]
        [XmlElement(Form = XmlSchemaForm.Unqualified, ElementName = "ownedAttribute_aggr", Type = typeof(SimpleAggregation))]
        public List<SimpleReference> References { get; set; }

        [XmlIgnore]
        public string SupertypeName { get; set; }

        [XmlElement(ElementName = "generalization", Form = XmlSchemaForm.Unqualified)]
        public SupertypeConnection SuperType { get; set; }

        public SimpleClass()
        {
            // Each class gets a fresh Guid. Generalizations and association ends copy it when they
            // link to this class, so it must be settled before those links are made.
            Id = Guid.NewGuid();
            Attributes = new List<SimpleAttribute>();
            ReferenceNames = new List<string>();
            AggregationNames = new List<string>();
            ContainmentNames = new List<string>();
            References = new List<SimpleReference>();
            DeclaredType = "uml:Class";
        }

        /// <summary>
        /// Recurses up the supertype chain and adds inherited attributes before the class's own.
        /// For C extending B extending A, the order is A's, B's, then C's attributes. A
        /// generalization whose Supertype is null, as it is after deserialization, throws here.
        /// </summary>
        public List<SimpleAttribute> GetAllAttributes()
        {
            List<SimpleAttribute> all = new List<SimpleAttribute>();

            if (SuperType != null)
            {
                all.AddRange(SuperType.Supertype.GetAllAttributes());
            }
            all.AddRange(Attributes);

            return all;
        }
    }
}
