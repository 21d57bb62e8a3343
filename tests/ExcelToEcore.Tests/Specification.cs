/*
 * Builds specification tables in the column layout that StringToModelTranslator reads, and a
 * SimpleModel made from them. Header copies the translator's expected header texts, and Row places
 * its arguments at the translator's column indices. Table stacks a title, the header and sample
 * rows, and Model passes that table through Translate. Every column position comes from the
 * translator's constants, so changing them reshapes every row here.
 */
namespace ExcelToEcore.Tests
{
    using ExcelToEcore.Interpreter;
    using ExcelToEcore.ModelSimple;
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// Builds specification sheets as StringToModelTranslator reads them: twelve columns in the
    /// order of EXPECTED_HEADER.
    /// </summary>
    public static class Specification
    {
        public static List<string> Header()
        {
            return StringToModelTranslator.EXPECTED_HEADER.Values.ToList();
        }

        /// <summary>
        /// Arguments left out stay "", the same text GetRangeFromExcel gives for an empty cell.
        /// </summary>
        public static List<string> Row(string name = "", string generalisation = "", string containment = "", string aggregation = "", string reference = "", string attribute = "")
        {
            // The row is as wide as EXPECTED_HEADER, so each index constant below must be less
            // than that count or the indexer throws; Row(name: "Artikel", attribute: "preis:real")
            // fills just those two cells.
            var row = Enumerable.Repeat("", StringToModelTranslator.EXPECTED_HEADER.Count).ToList();
            row[StringToModelTranslator.DEFINIION_NAME] = name;
            row[StringToModelTranslator.DEFINIION_GENERALISATION] = generalisation;
            row[StringToModelTranslator.DEFINIION_CONTAINED_CONTENT] = containment;
            row[StringToModelTranslator.DEFINIION_AGGREGATION_CONTENT] = aggregation;
            row[StringToModelTranslator.DEFINIION_REFERENCES] = reference;
            row[StringToModelTranslator.DEFINIION_ATTRIBUTES] = attribute;
            return row;
        }

        /// <summary>
        /// A title row, the header, then Person (over two rows), Kunde as a Person referring to
        /// Händler, Händler holding Artikel shared and Lager exclusively, Artikel and Lager.
        /// </summary>
        public static List<List<string>> Table()
        {
            return new List<List<string>>
            {
                Row(name: "Spezifikation Handel"),
                Header(),
                Row(name: "Person", attribute: "name:string"),
                Row(attribute: "geburtsdatum:date"),
                Row(name: "Kunde", generalisation: "Person", reference: "Händler", attribute: "aktiv:bool"),
                Row(name: "Händler", containment: "Lager", aggregation: "Artikel", attribute: "firma:string"),
                Row(name: "Artikel", attribute: "preis:real"),
                Row(name: "Lager", attribute: "plaetze:int"),
            };
        }

        public static SimpleModel Model()
        {
            (var classes, var associations) = StringToModelTranslator.Translate(Table());
            // Translate returns classes and associations as a tuple, and the new model takes both
            // parts unchanged.
            var model = new SimpleModel();
            model.Classes = classes;
            model.Associations = associations;
            return model;
        }
    }
}
