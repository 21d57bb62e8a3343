/*
 * Describes a reference from one class to another. It adds containment and container flags, the
 * target class and an optional opposite reference to the shared feature settings.
 */
using System;

namespace ExcelToEcore.Model
{
    public class EUReference : EUStructuralFeature
    {
        public bool IsContainment { get; set; }
        public bool IsContainer { get; set; }
        public EUReference Opposite { get; set; }
        public EUClass ReferenceType { get; set; }

        public EUReference(bool isContained, bool isContainer, EUClass referenceType, EUReference opposite,
                            string name, EUClassifier type, bool ordered, bool unique, bool many, bool required, EUClass container,
                            bool changeable, bool isVolatile, bool transient, string defaultValueLiteral, bool unsettable, bool derived, int lowerBound = 0, int upperBound = 1)
            : base(name, type, ordered, unique, many, required, container, changeable, isVolatile, transient, defaultValueLiteral, unsettable, derived, lowerBound, upperBound)
        {
            // The base constructors run first, so an empty name or bad bounds throw before this
            // check. A null opposite is accepted.
            if (referenceType == null)
                throw new ArgumentNullException(string.Format("The reference must have a type: {0}!", nameof(referenceType)));

            this.IsContainment = isContained;
            this.IsContainer = isContainer;
            this.ReferenceType = referenceType;
            this.Opposite = opposite;
        }

        /// <summary>
        /// Leaves every property at its default, with no name or type checks.
        /// </summary>
        internal EUReference() : base() { }
    }
}
