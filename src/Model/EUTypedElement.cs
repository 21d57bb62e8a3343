/*
 * Keeps a typed element's name, type, ordering, uniqueness and multiplicity, with bounds
 * defaulting to 0 and 1.
 */
using System;

namespace ExcelToEcore.Model
{
    public abstract class EUTypedElement : EUBase
    {
        public bool Ordered { get; set; }
        public bool Unique { get; set; }
        public int LowerBound { get; set; }
        public int UpperBound { get; set; }
        public bool Many { get; set; }
        public bool Required { get; set; }
        public EUClassifier EUType { get; set; }

        public EUTypedElement(string name, EUClassifier type, bool ordered, bool unique, bool many, bool required, int lowerBound = 0, int upperBound = 1)
            : base(name)
        {
            // Equal bounds pass, so 1..1 is fine while 2..1 throws. Many and Required are stored
            // as given and are not derived from the bounds.
            if (upperBound < lowerBound)
                throw new ArgumentException("The upper bound should be higher than the lower bound!");

            this.Ordered = ordered;
            this.Unique = unique;
            this.Many = many;
            this.Required = required;
            this.UpperBound = upperBound;
            this.LowerBound = lowerBound;

            this.EUType = type;
        }

        internal EUTypedElement() : base() { }
    }
}
