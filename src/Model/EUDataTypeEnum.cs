/*
 * Models an enumeration type as a list of literals, each pairing an integer value with its text;
 * the text serves as both the literal's Name and its Literal.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace ExcelToEcore.Model
{
    public class EUEnumLiteral : EUBase
    {
        public int Value { get; set; }
        public string Literal { get; set; }
        public EUEnumLiteral(int value, string literal) : base(literal)
        {
            this.Value = value;
            this.Literal = literal;
        }
    }

    public class EUDataTypeEnum : EUDataType
    {
        public List<EUEnumLiteral> Literals { get; set; }

        public EUDataTypeEnum(string name, IEnumerable<EUEnumLiteral> literals) : base(name, typeof(Enum), true)
        {
            if (literals == null)
                throw new ArgumentNullException(nameof(literals));

            // The input is enumerated twice, by Count() and by ToList(). For a lazy sequence such
            // as the Select in CreateEnumAttribute, the objects kept are the ones from the second
            // pass.
            if (literals.Count() == 0)
                throw new ArgumentException(string.Format("Empty {0}!", nameof(literals)));

            Literals = literals.ToList();
        }
    }
}
