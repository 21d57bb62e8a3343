/*
 * Checks the diagram layout of the specification model: one fixed-size box per class, no two
 * overlapping, and the expected number of edges.
 */
namespace ExcelToEcore.Tests
{
    using System.Linq;
    using Xunit;

    public class SimpleModelTests
    {
        [Fact]
        public void CalculateOptimalPositionsInDiagram_PlacesOneBoxPerClassApart_WithAnEdgePerLink()
        {
            var model = Specification.Model();

            var graph = model.CalculateOptimalPositionsInDiagram();

            var boxes = graph.Nodes.Select(x => x.BoundingBox).ToList();
            // Nodes come in the same order as the classes and carry the class name as UserData.
            Assert.Equal(model.Classes.Select(x => x.Name), graph.Nodes.Select(x => x.UserData.ToString()));
            Assert.All(boxes, x => Assert.Equal(300, x.Width, 6));
            Assert.All(boxes, x => Assert.Equal(150, x.Height, 6));
            for (int i = 0; i < boxes.Count; i++)
            {
                for (int j = i + 1; j < boxes.Count; j++)
                {
                    // The vertical test compares Top with Bottom, so in this layout a box's Top is
                    // the larger value.
                    bool apart = boxes[i].Right <= boxes[j].Left || boxes[j].Right <= boxes[i].Left
                              || boxes[i].Top <= boxes[j].Bottom || boxes[j].Top <= boxes[i].Bottom;
                    Assert.True(apart, graph.Nodes[i].UserData + " overlaps " + graph.Nodes[j].UserData);
                }
            }
            // With the specification's three associations, this expects four edges.
            Assert.Equal(1 + model.Associations.Count, graph.Edges.Count);
        }
    }
}
