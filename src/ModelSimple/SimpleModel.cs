/*
 * The root of the serialized UML model, holding all classes and associations as packaged elements.
 * It is also the entry point for diagram layout.
 */
using ExcelToEcore.Graph;
using Microsoft.Msagl.Core.Layout;
using Microsoft.Msagl.Layout.Incremental;
using Microsoft.Msagl.Layout.Initial;
using System.Collections.Generic;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace ExcelToEcore.ModelSimple
{
    [XmlRoot("Model", Namespace = "http://www.eclipse.org/uml2/3.0.0/UML", IsNullable = false)]
    public class SimpleModel
    {
        [XmlElement(Form = XmlSchemaForm.Unqualified, ElementName = "packagedElement")]
        public List<SimpleClass> Classes { get; set; }

        [XmlElement(Form = XmlSchemaForm.Unqualified, ElementName = "packagedElement_assoc")]
        public List<SimpleAssociation> Associations { get; set; }

        public SimpleModel()
        {
            Classes = new List<SimpleClass>();
            Associations = new List<SimpleAssociation>();
        }

        /// <summary>
        /// Builds a new geometry graph from the current classes and associations on every call. It
        /// then runs an MSAGL initial layout with overlap avoidance and a southward edge constraint
        /// with separation 70. The same graph is returned with node positions filled in, and
        /// nothing is cached on the model.
        /// </summary>
        public GeometryGraph CalculateOptimalPositionsInDiagram()
        {
            var graph = SimpleGraphGenerator.GenerateFrom(Classes, Associations);

            var settings = new FastIncrementalLayoutSettings();
            settings.IdealEdgeLength = new EdgeConstraints() { Separation = 70, Direction = Microsoft.Msagl.Core.Geometry.Direction.South };
            settings.AvoidOverlaps = true;

            var layout = new InitialLayout(graph, settings);
            layout.Run();

            return graph;
        }

    }
}
