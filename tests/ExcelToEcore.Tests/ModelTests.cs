/*
 * Checks the EU model types: class supertype links, the attribute factories with their shared data
 * types and default literals, reference ends, and the argument checks in the factories and
 * constructors.
 */
namespace ExcelToEcore.Tests
{
    using ExcelToEcore.Model;
    using System;
    using System.Collections.Generic;
    using Xunit;

    public class ModelTests
    {
        [Fact]
        public void Classes_KeepTheirSupertype_AndAttributesAndReferencesTheirTypes()
        {
            var person = new EUClass("Person", typeof(object));
            var kunde = new EUClass("Kunde", typeof(object), person);
            // This class gets only a supertype name, so Supertype stays null until a matching
            // class is assigned.
            var haendler = new EUClass("Haendler", "Person", typeof(object));

            Assert.Same(person, kunde.Supertype);
            Assert.Equal("Person", kunde.SupertypeName);
            Assert.Null(haendler.Supertype);
            // Kunde's name is not "Person", so the assignment leaves Supertype null; the
            // assignment of person two lines below succeeds.
            haendler.Supertype = kunde;
            Assert.Null(haendler.Supertype);
            haendler.Supertype = person;
            Assert.Same(person, haendler.Supertype);

            var name = EUAttribute.CreateStringAttribute("name", person);
            // Bounds 0 to 5 make this attribute many-valued, while name, made without bounds, is
            // not.
            var nummern = EUAttribute.CreateIntAttribute("nummern", kunde, 0, 5);
            var aktiv = EUAttribute.CreateBoolAttribute("aktiv", kunde);
            var rabatt = EUAttribute.CreateDoubleAttribute("rabatt", kunde);
            var farbe = EUAttribute.CreateEnumAttribute("farbe", "Farbe", new Dictionary<int, string> { { 1, "rot" }, { 2, "gruen" } }, kunde);

            // Assert.Same shows that each data-type getter hands out one shared instance.
            Assert.Same(EUDataTypeString.GetEUDataTypeString(), name.EUType);
            Assert.Same(EUDataTypeInt.GetEUDataTypeInt(), nummern.EUType);
            Assert.Same(EUDataTypeBool.GetEUDataTypeBool(), aktiv.EUType);
            Assert.Same(EUDataTypeDouble.GetEUDataTypeDouble(), rabatt.EUType);
            // The last default goes through ToString, so the expected text follows the current
            // culture's number format.
            Assert.Equal(new[] { "", "0", "False", 0.0.ToString() }, new[] { name.DefaultValueLiteral, nummern.DefaultValueLiteral, aktiv.DefaultValueLiteral, rabatt.DefaultValueLiteral });
            Assert.False(name.Many);
            Assert.True(nummern.Many);
            Assert.Same(person, name.ContainingClass);
            Assert.Equal(new[] { "rot", "gruen" }, ((EUDataTypeEnum)farbe.EUType).Literals.ConvertAll(x => x.Literal));
            // The enum default is "rot", the literal listed first in the dictionary.
            Assert.Equal("rot", farbe.DefaultValueLiteral);

            // Of the seventeen positional arguments, the assertions tie kunde to ReferenceType and
            // haendler to ContainingClass.
            var kaeufer = new EUReference(false, false, kunde, null, "kaeufer", kunde, true, false, false, true, haendler, true, false, false, "", false, false);
            Assert.Same(kunde, kaeufer.ReferenceType);
            Assert.Same(haendler, kaeufer.ContainingClass);
        }

        [Fact]
        public void Model_RejectsInvertedBoundsEmptyEnumsUntypedReferencesAndEmptyNames()
        {
            var person = new EUClass("Person");

            // A lower bound of 2 above an upper bound of 1 is refused.
            Assert.Throws<ArgumentException>(() => EUAttribute.CreateStringAttribute("name", person, 2, 1));
            // An empty literal dictionary throws ArgumentException, and a null one
            // ArgumentNullException.
            Assert.Throws<ArgumentException>(() => EUAttribute.CreateEnumAttribute("farbe", "Farbe", new Dictionary<int, string>(), person));
            Assert.Throws<ArgumentNullException>(() => EUAttribute.CreateEnumAttribute("farbe", "Farbe", null, person));
            // Only the third argument is null here, and the constructor refuses it.
            Assert.Throws<ArgumentNullException>(() => new EUReference(false, false, null, null, "x", person, true, false, false, true, person, true, false, false, "", false, false));
            Assert.Throws<ArgumentException>(() => new EUClass(""));
        }
    }
}
