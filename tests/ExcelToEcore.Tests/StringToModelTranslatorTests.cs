/*
 * Checks how StringToModelTranslator reads the specification table. It finds the header row,
 * groups rows into class blocks and resolves the supertype and link columns by class name. It also
 * maps attribute types to library URLs and turns malformed input into exceptions or dropped
 * entries.
 */
namespace ExcelToEcore.Tests
{
    using ExcelToEcore.Interpreter;
    using ExcelToEcore.ModelSimple;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Xunit;

    public class StringToModelTranslatorTests
    {
        /// <summary>
        /// Prefix shared by the primitive type URLs that attributes resolve to.
        /// </summary>
        private const string LIBRARY = "pathmap://UML_LIBRARIES/";

        [Fact]
        public void Translate_BuildsClassesAttributesSupertypeAndOneAssociationPerLink()
        {
            (var classes, var associations) = StringToModelTranslator.Translate(Specification.Table());

            // Classes appear in the order of their named rows.
            Assert.Equal(new[] { "Person", "Kunde", "Haendler", "Artikel", "Lager" }, classes.Select(x => x.Name));
            var person = classes[0];
            var kunde = classes[1];
            var haendler = classes[2];
            Assert.Equal(new[] { "name", "geburtsdatum" }, person.Attributes.Select(x => x.Name));
            // String maps into the UML primitive library, while the date type maps into the Ecore
            // library.
            Assert.Equal(new[] { LIBRARY + "UMLPrimitiveTypes.library.uml#String", LIBRARY + "EcorePrimitiveTypes.library.uml#EDate" },
                         person.Attributes.Select(x => x.TypeName.TypeUrl));
            Assert.Equal(LIBRARY + "UMLPrimitiveTypes.library.uml#Double", classes[3].Attributes.Single().TypeName.TypeUrl);
            Assert.Equal(LIBRARY + "UMLPrimitiveTypes.library.uml#Integer", classes[4].Attributes.Single().TypeName.TypeUrl);

            // SuperType keeps both the resolved class and its Id.
            Assert.Same(person, kunde.SuperType.Supertype);
            Assert.Equal(person.Id, kunde.SuperType.SupertypeId);
            Assert.Null(person.SuperType);

            // One plain reference from Kunde and two aggregations from Haendler give three
            // associations.
            Assert.Equal(3, associations.Count);
            // The plain reference has OtherEndType NONE; its owned end is the class holding the
            // reference, and its other end is the target.
            var reference = associations.Single(x => x.OtherEndType == AggregationType.NONE);
            Assert.Same(kunde, reference.OwnedEnd.EndType);
            Assert.Same(haendler, reference.OtherEnd.EndType);
            Assert.Equal("haendler", kunde.References.Single().Name);
            Assert.IsNotType<SimpleAggregation>(kunde.References.Single());

            var shared = associations.Single(x => x.OtherEndType == AggregationType.SHARED);
            var composite = associations.Single(x => x.OtherEndType == AggregationType.COMPOSITE);
            Assert.Equal("Artikel", shared.OtherEnd.EndType.Name);
            Assert.Equal("Lager", composite.OtherEnd.EndType.Name);
            // On the class side, an aggregation keeps its kind as lower-case text, while the
            // association uses the AggregationType enum.
            var parts = haendler.References.Cast<SimpleAggregation>().ToDictionary(x => x.Name, x => x.AggregationType);
            Assert.Equal("shared", parts["artikel"]);
            Assert.Equal("composite", parts["lager"]);
            // Each reference points back to its association by the association's Id.
            Assert.Equal(shared.Id, haendler.References.Single(x => x.Name == "artikel").AssociationId);
        }

        [Fact]
        public void HeaderSearch_TakesTheFirstRowWhoseTitlesStartAsExpected()
        {
            // The longer attribute title still matches, because only the start of each title is
            // compared.
            var header = Specification.Header();
            header[StringToModelTranslator.DEFINIION_ATTRIBUTES] = "Eigenschaften (name:typ)";
            var incomplete = Specification.Header();
            // Emptying one title makes the first row fail as a header, so the search moves on.
            incomplete[StringToModelTranslator.DEFINIION_CATEGORY_USERDEF] = "";
            var table = new List<List<string>> { incomplete, Specification.Row(name: "Vorher"), header, Specification.Row(name: "Nachher") };

            (var classes, _) = StringToModelTranslator.Translate(table);

            // Rows above the header, like "Vorher", are ignored.
            Assert.Equal("Nachher", classes.Single().Name);

            var swapped = Specification.Header();
            swapped.Reverse();
            (var none, var noAssociations) = StringToModelTranslator.Translate(new List<List<string>> { incomplete, swapped, Specification.Row(name: "A") });
            Assert.Null(none);
            Assert.Null(noAssociations);
        }

        [Fact]
        public void ClassBlock_TakesUnnamedRowsUpToTheNextNamedRow()
        {
            // The attribute in the first row belongs to no named row yet; the assertions show it
            // going to A.
            var table = new List<List<string>>
            {
                Specification.Header(),
                Specification.Row(attribute: "vorlauf:int"),
                Specification.Row(name: "A", attribute: "a1:int"),
                Specification.Row(reference: "B"),
                Specification.Row(generalisation: "B", attribute: "a2:string"),
                Specification.Row(name: "B"),
            };

            (var classes, var associations) = StringToModelTranslator.Translate(table);

            Assert.Equal(new[] { "A", "B" }, classes.Select(x => x.Name));
            Assert.Equal(new[] { "vorlauf", "a1", "a2" }, classes[0].Attributes.Select(x => x.Name));
            // B is named only in a later row and still resolves, so links are matched after all
            // classes are read.
            Assert.Same(classes[1], classes[0].SuperType.Supertype);
            Assert.Same(classes[1], associations.Single().OtherEnd.EndType);
            // B's block is only its own row, so it gets no attributes.
            Assert.Empty(classes[1].Attributes);
        }

        [Fact]
        public void Links_ToUnknownClassesAreSkipped_AndALoneClassLinksToItself()
        {
            var table = new List<List<string>>
            {
                Specification.Header(),
                Specification.Row(name: "A", generalisation: "X", reference: "Y", aggregation: "B", containment: "Z"),
                Specification.Row(name: "B"),
            };

            (var classes, var associations) = StringToModelTranslator.Translate(table);

            Assert.Null(classes[0].SuperType);
            Assert.Equal(AggregationType.SHARED, associations.Single().OtherEndType);

            // With only one class, a reference to itself becomes an association whose both sides
            // are that class.
            var alone = new List<List<string>> { Specification.Header(), Specification.Row(name: "A", reference: "A") };
            (var single, var self) = StringToModelTranslator.Translate(alone);
            Assert.Same(single.Single(), self.Single().OtherEnd.EndType);
        }

        [Fact]
        public void Translate_RejectsTablesThatAreEmptyNarrowOrRagged()
        {
            Assert.Throws<ArgumentNullException>(() => StringToModelTranslator.Translate(null));
            // An empty table and a table with one empty row both count as invalid arguments.
            Assert.Throws<ArgumentException>(() => StringToModelTranslator.Translate(new List<List<string>>()));
            Assert.Throws<ArgumentException>(() => StringToModelTranslator.Translate(new List<List<string>> { new List<string>() }));

            // Eleven of the header's titles are one column too few.
            var narrow = Specification.Header().Take(11).ToList();
            var tooFew = Assert.Throws<ArgumentException>(() => StringToModelTranslator.Translate(new List<List<string>> { narrow }));
            Assert.Equal("Not enough entries per row!", tooFew.Message);

            // One extra cell makes this row longer than the header.
            var longer = Specification.Row(name: "A");
            longer.Add("");
            var ragged = Assert.Throws<ArgumentException>(() => StringToModelTranslator.Translate(new List<List<string>> { Specification.Header(), longer }));
            Assert.Equal("The rows have different lengths!", ragged.Message);
            // A null row counts as a wrong length and gives ArgumentException, not
            // ArgumentNullException.
            Assert.Throws<ArgumentException>(() => StringToModelTranslator.Translate(new List<List<string>> { Specification.Header(), null }));
        }

        [Fact]
        public void Attributes_ThatDoNotSplitIntoNameAndTypeAreDropped()
        {
            var table = new List<List<string>> { Specification.Header(), Specification.Row(name: "A", attribute: "doppelt::int") };
            // Three parts, a missing name and a missing colon all fail; "doppelt::int" still comes
            // out as a name plus a type.
            foreach (var text in new[] { "a:b:int", ":int", "ohneTyp" })
            {
                table.Add(Specification.Row(attribute: text));
            }
            table.Add(Specification.Row(attribute: "farbe:enum"));

            (var classes, _) = StringToModelTranslator.Translate(table);

            Assert.Equal(new[] { "doppelt", "farbe" }, classes.Single().Attributes.Select(x => x.Name));
            // The unknown type "enum" falls back to the String URL.
            Assert.Equal(LIBRARY + "UMLPrimitiveTypes.library.uml#String", classes.Single().Attributes[1].TypeName.TypeUrl);
        }
    }
}
