/*
 * Holds the settings shared by attributes and references, such as changeability, the default value
 * literal and the owning class. It passes the name, type and multiplicity on to EUTypedElement.
 */
using System;

namespace ExcelToEcore.Model
{
    public abstract class EUStructuralFeature : EUTypedElement
    {
        public bool Changeable { get; set; }
        public bool Volatile { get; set; }
        public bool Transient { get; set; }
        public string DefaultValueLiteral { get; set; }
        public Object DefaultValue { get; set; }
        public bool Unsettable { get; set; }
        public bool Derived { get; set; }
        public EUClass ContainingClass { get; set; }

        public EUStructuralFeature(string name, EUClassifier type, bool ordered, bool unique, bool many, bool required, EUClass container, bool changeable, bool isVolatile, bool transient,
                                        string defaultValueLiteral, bool unsettable, bool derived, int lowerBound = 0, int upperBound = 1)
                                        : base(name, type, ordered, unique, many, required, lowerBound, upperBound)
        {
            this.Changeable = changeable;
            this.Volatile = isVolatile;
            this.Transient = transient;
            this.DefaultValueLiteral = defaultValueLiteral;
            this.Unsettable = unsettable;
            this.Derived = derived;
            // Only records the owner; the feature is not added to the class's Attributes or
            // References list here. DefaultValue stays null, while DefaultValueLiteral holds the
            // text.
            this.ContainingClass = container;
        }

        internal EUStructuralFeature() : base() { }
    }
}
