/*
 * Checks UML2XMI end to end. The first test covers the XMI written from the specification model:
 * plain element names and ids linking generalizations, references and associations. The second
 * covers OpenModelioProject, which fills a fixed temporary import project with a copy of that XMI
 * and a macro. Node positions enter the macro only after CalculateDiagramLayout, and a second open
 * without a new layout leaves the placeholder line.
 */
namespace ExcelToEcore.Tests
{
    using ExcelToEcore.XMISerializer;
    using System;
    using System.IO;
    using System.Linq;
    using System.Xml.Linq;
    using Xunit;

    public class UML2XMITests : IDisposable
    {
        /// <summary>
        /// Only xmi:type and xmi:id are namespaced; name, type, general and association are read
        /// without a namespace.
        /// </summary>
        private static readonly XNamespace Xmi = "http://schema.omg.org/spec/XMI/2.1";
        /// <summary>
        /// A path the written macro must no longer contain.
        /// </summary>
        private const string EXAMPLE_PATH = "C:\\GP\\_MUL\\FenroNix\\Code\\ExcelToEcore\\TestData\\Workflow_Markmale.xlsx_PP.xmi";
        /// <summary>
        /// The line the macro keeps when it receives no layout.
        /// </summary>
        private static readonly string PLACEHOLDER_LINE = "     ge = cdH.unmask(te, 100, (counter - 1)*300)" + Environment.NewLine;

        private readonly DirectoryInfo dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "ExcelToEcoreTests", Guid.NewGuid().ToString()));

        public void Dispose()
        {
            dir.Delete(true);
        }

        [Fact]
        public void CreateXMI_WritesPlainUmlNamesAndTiesLinksToTheirClassesById()
        {
            var model = Specification.Model();
            var xmi = new UML2XMI();
            var post = new FileInfo(Path.Combine(dir.FullName, "m.xlsx_PP.xmi"));

            xmi.CreateXMI(new FileInfo(Path.Combine(dir.FullName, "m.xlsx.xmi")), post, model);

            Assert.Equal(post.FullName, xmi.XmiExport);
            var text = File.ReadAllText(post.FullName);
            // None of these suffixes may show up in the output, so element names stay as given.
            Assert.DoesNotContain("_ref", text);
            Assert.DoesNotContain("_aggr", text);
            Assert.DoesNotContain("_assoc", text);

            var elements = XDocument.Parse(text).Root.Elements("packagedElement").ToList();
            var ids = elements.Where(x => (string)x.Attribute(Xmi + "type") == "uml:Class")
                              .ToDictionary(x => (string)x.Attribute("name"), x => (string)x.Attribute(Xmi + "id"));
            var kunde = elements.Single(x => (string)x.Attribute("name") == "Kunde");
            // The generalization points to Person by its xmi:id, not by its name.
            Assert.Equal(ids["Person"], (string)kunde.Element("generalization").Attribute("general"));

            var associations = elements.Where(x => (string)x.Attribute(Xmi + "type") == "uml:Association").ToList();
            Assert.Equal(3, associations.Count);
            // The ownedAttribute carrying an association attribute is the reference end, and it is
            // typed by Haendler's id.
            var toHaendler = kunde.Elements("ownedAttribute").Single(x => x.Attribute("association") != null);
            Assert.Equal(ids["Haendler"], (string)toHaendler.Attribute("type"));
            var association = associations.Single(x => (string)x.Attribute(Xmi + "id") == (string)toHaendler.Attribute("association"));
            var ownedEnd = association.Element("ownedEnd");
            Assert.Equal(ids["Kunde"], (string)ownedEnd.Attribute("type"));
            // memberEnd lists the class-owned end, then the association's ownedEnd, separated by
            // one space.
            Assert.Equal((string)toHaendler.Attribute(Xmi + "id") + " " + (string)ownedEnd.Attribute(Xmi + "id"), (string)association.Attribute("memberEnd"));
        }

        [Fact]
        public void OpenModelioProject_FillsTheImportProjectWithTheXmiAndTheLaidOutMacro_Once()
        {
            var model = Specification.Model();
            var xmi = new UML2XMI();
            xmi.CreateXMI(new FileInfo(Path.Combine(dir.FullName, "m.xlsx.xmi")), new FileInfo(Path.Combine(dir.FullName, "m.xlsx_PP.xmi")), model);
            xmi.CalculateDiagramLayout(model);

            xmi.OpenModelioProject("modelio");

            // The project folder is fixed under the temp path, so each run overwrites the one
            // before.
            var project = Path.Combine(Path.GetTempPath(), "EXCEL2UMLTemp");
            Assert.True(File.Exists(Path.Combine(project, "project.conf")));
            var copy = Path.Combine(project, "m.xlsx_PP.xmi");
            Assert.Equal(File.ReadAllText(xmi.XmiExport), File.ReadAllText(copy));
            var macro = File.ReadAllText(Path.Combine(project, "Macro.py"));
            Assert.DoesNotContain(EXAMPLE_PATH, macro);
            // The macro names the copied XMI in double quotes with forward slashes.
            Assert.Contains("\"" + copy.Replace("\\", "/") + "\"", macro);
            Assert.DoesNotContain(PLACEHOLDER_LINE, macro);
            foreach (var dictionary in new[] { "node_top", "node_left", "node_h", "node_w" })
            {
                // Each position dictionary sits on one line and has an entry for every class name.
                var line = macro.Split('\n').Single(x => x.StartsWith(dictionary + " = {"));
                Assert.All(model.Classes, x => Assert.Contains("\"" + x.Name + "\": ", line));
            }

            // No new layout was computed, so this open writes the placeholder line and no node
            // dictionaries.
            xmi.OpenModelioProject("modelio");

            macro = File.ReadAllText(Path.Combine(project, "Macro.py"));
            Assert.Contains(PLACEHOLDER_LINE, macro);
            Assert.DoesNotContain("node_top", macro);
        }
    }
}
