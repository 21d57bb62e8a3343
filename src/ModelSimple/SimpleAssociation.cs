/*
 * Models a UML association and its owned end for XMI output through XmlSerializer. Links between
 * objects are written as Guid attributes. Each object-valued setter copies the target's Id into a
 * serialized Id property at the moment of assignment, so that Id must be final before the link is
 * set. After deserialization only the Id properties are filled and the object links stay null.
 * Setting OwnedEnd also points the end back at this association, which fills the end's
 * AssociationId.
 */
using System;
using System.Diagnostics;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace ExcelToEcore.ModelSimple
{
    [DebuggerDisplay("[Association] {OwnedEnd.EndType} - {OtherEnd.EndType} [{OtherEndType}]")]
    public class SimpleAssociation
    {
        [XmlIgnore]
        private SimpleAssociationEnd ownedend;

        [XmlAttribute("type", Namespace = "http://schema.omg.org/spec/XMI/2.1")]
        public string Type { get; set; }

        [XmlAttribute(AttributeName = "id", Namespace = "http://schema.omg.org/spec/XMI/2.1")]
        public Guid Id { get; set; }

        [XmlAttribute("memberEnd", Form = XmlSchemaForm.Unqualified)]
        public string MemberEnd { get; set; }

        [XmlElement("ownedEnd", Form = XmlSchemaForm.Unqualified)]
        public SimpleAssociationEnd OwnedEnd
        {
            get { return ownedend; }
            set
            {
                ownedend = value;
                // Sets the back-link on the end. Through the end's Association setter, this also
                // fills its AssociationId with this association's Id.
                ownedend.Association = this;
            }
        }

        [XmlIgnore]
        public SimpleAssociationEnd OtherEnd {get;set;}

        [XmlIgnore]
        public AggregationType OtherEndType { get; set; }

        public SimpleAssociation()
        {
            // Each new association gets a fresh Guid, which owned ends copy when they are linked.
            Type = "uml:Association";
            Id = Guid.NewGuid();
        }

        public void SetMemberEnd(Guid referenceId, Guid associationEndId)
        {
            // The reference Id comes first and the association end Id second, separated by one
            // space.
            MemberEnd = referenceId.ToString() + " " + associationEndId.ToString();
        }
    }

    public class SimpleAssociationEnd
    {
        [XmlIgnore]
        private SimpleClass endtype;
        [XmlIgnore]
        private SimpleAssociation association;

        [XmlAttribute(AttributeName = "id", Namespace = "http://schema.omg.org/spec/XMI/2.1")]
        public Guid Id { get; set; }

        [XmlAttribute(AttributeName = "visibility")]
        public string Visibility { get; set; }

        [XmlAttribute(AttributeName = "isUnique")]
        public bool IsUnique { get; set; }

        [XmlIgnore]
        public SimpleClass EndType
        {
            get { return endtype; }
            set
            {
                endtype = value;
                // Clearing the end type writes Guid.Empty instead of keeping the old Id.
                EndTypeId = endtype == null ? Guid.Empty : endtype.Id;
            }
        }

        [XmlAttribute("type", Form = XmlSchemaForm.Unqualified)]
        public Guid EndTypeId { get; set; } //CLASS

        [XmlIgnore]
        public SimpleAssociation Association {
            get { return association; }
            set
            {
                association = value;
                AssociationId = association == null ? Guid.Empty : association.Id;
            }
        }

        [XmlAttribute("association", Form = XmlSchemaForm.Unqualified)]
        public Guid AssociationId { get; set; } //ASSOC

        [XmlElement("lowerValue", Form = XmlSchemaForm.Unqualified)]
        public SimpleMultiplicity MultiplicityLower { get; set; }

        [XmlElement("upperValue", Form = XmlSchemaForm.Unqualified)]
        public SimpleMultiplicity MultiplicityUpper { get; set; }

        /// <summary>
        /// A new end is public and non-unique, with multiplicity 0..1: a lower LiteralInteger of
        /// "0" and an upper LiteralUnlimitedNatural of "1".
        /// </summary>
        public SimpleAssociationEnd()
        {
            Id = Guid.NewGuid();
            Visibility = "public";
            IsUnique = false;
            MultiplicityLower = new SimpleMultiplicity();
            MultiplicityLower.IsUpper = false;
            MultiplicityLower.Value = "0";
            MultiplicityUpper = new SimpleMultiplicity();
            MultiplicityUpper.IsUpper = true;
            MultiplicityUpper.Value = "1";
        }
    }
}
