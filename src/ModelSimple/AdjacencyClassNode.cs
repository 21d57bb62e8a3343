/*
 * An adjacency node that wraps a class and maps each neighbor node to an integer weight.
 */
using System.Collections.Generic;
using System.Diagnostics;

namespace ExcelToEcore.ModelSimple
{
    [DebuggerDisplay("[Node] {Content}: {Neighbors.Count}")]
    public class AdjacencyClassNode
    {
        public SimpleClass Content { get; set; }
        public Dictionary<AdjacencyClassNode, int> Neighbors { get; }

        public AdjacencyClassNode()
        {
            Neighbors = new Dictionary<AdjacencyClassNode, int>();
        }

        public AdjacencyClassNode(SimpleClass content)
        {
            Content = content;
            Neighbors = new Dictionary<AdjacencyClassNode, int>();

            if (content.SuperType != null && content.SuperType.Supertype != null)
            {
                // The constructor for the supertype runs the same check, so the whole supertype
                // chain is built as new nodes, each holding its parent with weight 1. Because the
                // dictionary is keyed by node reference, these nodes are never shared with any
                // other node for the same class.
                Neighbors.Add(new AdjacencyClassNode(content.SuperType.Supertype), 1);
            }
        }
    }
}
