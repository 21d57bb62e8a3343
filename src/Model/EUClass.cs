/*
 * Describes a class of the model with its abstract and interface flags, its own lists of
 * references and attributes, and a supertype linked by name. SupertypeName holds that name, and
 * the Supertype property accepts only an object whose Name matches it.
 */
using System;
using System.Xml;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace ExcelToEcore.Model
{
    public class EUClass : EUClassifier
    {
        [XmlAttribute]
        public bool Abstract { get; set; }

        [XmlAttribute]
        public bool Interface { get; set; }

        public EUClass Supertype
        {
            get { return supertype; }
            // The value is set once. Null, a class with a different name, or any assignment after
            // a supertype is already stored is ignored without an error.
            set
            {
                if (value != null && value.Name == SupertypeName && supertype == null)
                    supertype = value;
            }
        }
        private EUClass supertype;

        [XmlAttribute]
        public string SupertypeName { get; set; }

        [XmlArray("References")]
        public List<EUReference> References { get; set; }

        [XmlArray("Atributes")]
        public List<EUAttribute> Attributes { get; set; }

        public EUClass(string name, Type instanceType = null, EUClass supertype = null, bool isAbstract = false, bool isInterface = false)
        : base(name, instanceType)
        {
            Abstract = isAbstract;
            Interface = isInterface;
            // SupertypeName must be set before Supertype, or the setter would compare against null
            // and drop the given class.
            SupertypeName = supertype == null ? null : supertype.Name;
            Supertype = supertype;

            References = new List<EUReference>();
            Attributes = new List<EUAttribute>();
        }

        public EUClass(string name, string nameOfSuper, Type instanceType = null) : base(name, instanceType)
        {
            Abstract = false;
            Interface = false;
            // This has no effect. The supertype object is linked later by assigning a class whose
            // Name equals nameOfSuper.
            Supertype = null;
            SupertypeName = nameOfSuper;

            References = new List<EUReference>();
            Attributes = new List<EUAttribute>();
        }

        internal EUClass() : base() { }
    }
}
