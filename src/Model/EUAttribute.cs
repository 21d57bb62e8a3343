/*
 * Builds attribute features for the class model. The static Create* factories fill in a fixed set
 * of feature flags for string, int, bool, double and enum values and pass them through the private
 * constructor, which numbers each attribute from one static counter. The primitive factories share
 * the singleton data type objects, while each enum attribute gets a new enum type built from its
 * literals.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace ExcelToEcore.Model
{
    public class EUAttribute : EUStructuralFeature
    {
        public int ID { get; set; }

        /// <summary>
        /// Counts every attribute made through the private constructor, across all classes, so the
        /// first gets ID 1 and the second ID 2. The internal constructor leaves ID at 0 and does
        /// not count.
        /// </summary>
        private static int NR_ATTRIBUTES = 0;

        /// <summary>
        /// Ordered, required and changeable are always passed as true and unique as false. Many
        /// follows only the upper bound, so 1 gives false and 5 gives true. An upper bound below
        /// the lower bound, such as -1 with the default lower bound 1, is rejected by
        /// EUTypedElement.
        /// </summary>
        public static EUAttribute CreateStringAttribute(string name, EUClass containingClass, int lowerBound = 1, int upperBound = 1)
        {
            bool many = upperBound > 1;

            return new EUAttribute(name, EUDataTypeString.GetEUDataTypeString(), true, false, many, true, containingClass,
                                 true, false, false, "", false, false, lowerBound, upperBound);
        }

        public static EUAttribute CreateIntAttribute(string name, EUClass containingClass, int lowerBound = 1, int upperBound = 1)
        {
            bool many = upperBound > 1;

            return new EUAttribute(name, EUDataTypeInt.GetEUDataTypeInt(), true, false, many, true, containingClass,
                                 true, false, false, 0.ToString(), false, false, lowerBound, upperBound);
        }

        public static EUAttribute CreateBoolAttribute(string name, EUClass containingClass, int lowerBound = 1, int upperBound = 1)
        {
            bool many = upperBound > 1;

            return new EUAttribute(name, EUDataTypeBool.GetEUDataTypeBool(), true, false, many, true, containingClass,
                                 true, false, false, false.ToString(), false, false, lowerBound, upperBound);
        }

        public static EUAttribute CreateDoubleAttribute(string name, EUClass containingClass, int lowerBound = 1, int upperBound = 1)
        {
            bool many = upperBound > 1;

            return new EUAttribute(name, EUDataTypeDouble.GetEUDataTypeDouble(), true, false, many, true, containingClass,
                                 true, false, false, 0.0.ToString(), false, false, lowerBound, upperBound);
        }

        /// <summary>
        /// Each dictionary key becomes a literal's integer value and each value becomes its text.
        /// The default literal is the text of the first pair the dictionary enumerates.
        /// </summary>
        public static EUAttribute CreateEnumAttribute(string name, string nameEnum, Dictionary<int, string> literals, EUClass containingClass, int lowerBound = 1, int upperBound = 1)
        {
            if (literals == null)
                throw new ArgumentNullException(string.Format("Input parameter {0} cannot be NULL!", nameof(literals)));

            if (literals.Count == 0)
                throw new ArgumentException(string.Format("{0} should contain at least one literal!", nameof(literals)));

            bool many = upperBound > 1;

            var lits = literals.Select(x => new EUEnumLiteral(x.Key, x.Value));
            var enumy = new EUDataTypeEnum(nameEnum, lits);

            return new EUAttribute(name, enumy, true, false, many, true, containingClass,
                                 true, false, false, literals.ElementAt(0).Value, false, false, lowerBound, upperBound);
        }
        private EUAttribute(string name, EUClassifier type, bool ordered, bool unique, bool many, bool required, EUClass container, bool changeable, bool isVolatile, bool transient, string defaultValueLiteral, bool unsettable, bool derived, int lowerBound = 0, int upperBound = 1)
        : base(name, type, ordered, unique, many, required, container, changeable, isVolatile, transient, defaultValueLiteral, unsettable, derived, lowerBound, upperBound)
        {
            NR_ATTRIBUTES++;
            ID = NR_ATTRIBUTES;
        }

        internal EUAttribute() : base() { }
    }
}
