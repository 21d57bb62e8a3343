/*
 * Turns the class model into an MSAGL geometry graph for layout, and writes a laid-out graph out
 * as text. GenerateFrom adds one node per class and stores the class name as the node's UserData.
 * It then finds nodes by that name to add edges for generalizations and for associations.
 * PrintGraph reads back the positions that a layout has written into those nodes and ports. Every
 * node starts at the origin, so positions only mean something after a layout has run.
 */
using ExcelToEcore.ModelSimple;
using Microsoft.Msagl.Core.Geometry;
using Microsoft.Msagl.Core.Geometry.Curves;
using Microsoft.Msagl.Core.Layout;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace ExcelToEcore.Graph
{
    public static class SimpleGraphGenerator
    {
        public static GeometryGraph GenerateFrom(IList<SimpleClass> classes, IList<SimpleAssociation> associations)
        {
            GeometryGraph graph = new GeometryGraph();

            // create a new node for each class
            foreach (var c in classes)
            {
                // Each node is a fixed 300 by 150 box at the origin. The class name becomes
                // UserData, which the edge lookups below compare against, so two classes with the
                // same name both resolve to the first node.
                Node n = new Node(CurveFactory.CreateRectangle(300, 150, new Point(0, 0)), c.Name);
                graph.Nodes.Add(n);
            }

            // for each class, draw edge from class to its supertype
            foreach (var sc in classes)
            {
                // Both levels are checked because a generalization object can exist without a
                // supertype class assigned to it.
                if (sc.SuperType != null && sc.SuperType.Supertype != null)
                {
                    Node source = graph.Nodes.FirstOrDefault(x => x.UserData.ToString() == sc.Name);
                    Node target = graph.Nodes.FirstOrDefault(x => x.UserData.ToString() == sc.SuperType.Supertype.Name);

                    // If a supertype or end class is not in the classes list, its lookup returns
                    // null and the edge is skipped instead of failing.
                    if (source != null && target != null)
                    {
                        // The ports take lambdas, so the boundary curve and center are read each
                        // time the port is used. This lets the ports follow the node after the
                        // layout moves it.
                        Edge edge = new Edge(source, target)
                        {
                            SourcePort = new RelativeFloatingPort(() => source.BoundaryCurve, () => source.Center),
                            TargetPort = new RelativeFloatingPort(() => target.BoundaryCurve, () => target.Center)
                        };
                        graph.Edges.Add(edge);
                    }
                }
            }

            // for each association, draw edge between its two end classes
            foreach (var sa in associations)
            {
                Node source = graph.Nodes.FirstOrDefault(x => x.UserData.ToString() == sa.OwnedEnd.EndType.Name);
                Node target = graph.Nodes.FirstOrDefault(x => x.UserData.ToString() == sa.OtherEnd.EndType.Name);

                if (source != null && target != null)
                {
                    Edge edge = new Edge(source, target)
                    {
                        SourcePort = new RelativeFloatingPort(() => source.BoundaryCurve, () => source.Center),
                        TargetPort = new RelativeFloatingPort(() => target.BoundaryCurve, () => target.Center)
                    };
                    graph.Edges.Add(edge);
                }
            }

            return graph;
        }

        public static string PrintGraph(GeometryGraph graph)
        {
            StringBuilder builder = new StringBuilder();

            foreach (var node in graph.Nodes)
            {
                // Writes one line per node: the name, then the left, top, width and height of its
                // bounding box.
                builder.AppendLine(node.UserData.ToString() + ": " + node.BoundingBox.Left + ", " + node.BoundingBox.Top + ", " + node.BoundingBox.Width + ", " + node.BoundingBox.Height);
            }
            foreach (var edge in graph.Edges)
            {
                // Writes source x, y and then target x, y of the port locations, which the ports
                // above take from the node centers.
                builder.AppendLine("Edge " + edge.EdgeGeometry.SourcePort.Location.X + ", " + edge.EdgeGeometry.SourcePort.Location.Y + ", " + edge.EdgeGeometry.TargetPort.Location.X + ", " + edge.EdgeGeometry.TargetPort.Location.Y);
            }

            return builder.ToString();
        }
    }
}
