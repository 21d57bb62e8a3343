/*
 * A serializable UML property that points to another class by TypeId and to an association by
 * AssociationId, both held only as Guids. SimpleAggregation adds an aggregation attribute on top
 * of this. SimpleClass writes the two types under different element names.
 */
using System;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace ExcelToEcore.ModelSimple
{
    public class SimpleReference
    {
        [XmlAttribute(AttributeName = "id", Namespace = "http://schema.omg.org/spec/XMI/2.1")]
        public Guid Id { get; set; }

        [XmlAttribute(AttributeName = "name")]
        public string Name { get; set; }

        [XmlAttribute(AttributeName = "visibility")]
        public string Visibility { get; set; }

        [XmlAttribute(AttributeName = "type", Form = XmlSchemaForm.Unqualified)]
        public Guid TypeId { get; set; }

        [XmlAttribute(AttributeName = "isUnique")]
        public bool IsUnique { get; set; }

        [XmlAttribute(AttributeName = "association", Form = XmlSchemaForm.Unqualified)]
        public Guid AssociationId { get; set; }

        [XmlElement("lowerValue", Form = XmlSchemaForm.Unqualified)]
        public SimpleMultiplicity MultiplicityLower { get; set; }

        [XmlElement("upperValue", Form = XmlSchemaForm.Unqualified)]
        public SimpleMultiplicity MultiplicityUpper { get; set; }

        /// <summary>
        /// A new reference is public and non-unique with an upper bound of "*". The lower bound
        /// gets its integer type but no Value, so its value stays null.
        /// </summary>
        public SimpleReference()
        {
            Id = Guid.NewGuid();
            Visibility = "public";
            IsUnique = false;
            MultiplicityLower = new SimpleMultiplicity();
            MultiplicityLower.IsUpper = false;
            MultiplicityUpper = new SimpleMultiplicity();
            MultiplicityUpper.IsUpper = true;
            MultiplicityUpper.Value = "*";
        }
    }

    /// <summary>
    /// SimpleAssociation stores one of these kinds for its other end. SimpleAggregation keeps its
    /// own kind as a string instead.
    /// </summary>
    public enum AggregationType
    {
        NONE, //=0
        SHARED, //=1
        COMPOSITE //=2
    }

    public class SimpleAggregation : SimpleReference
    {
        [XmlAttribute("aggregation", Form = XmlSchemaForm.Unqualified)]
        public string AggregationType { get; set; }

        public SimpleAggregation() : base() { }
    }
}
