/*
 * Two small data holders for the graph: a relation with a name and numeric id, and a record that
 * places a node at a level together with the nodes that own it.
 */
using System.Collections.Generic;

namespace Zentafen.IntrasisApp.GraphWindow.ViewModels
{
    [System.Diagnostics.DebuggerDisplay("#{Id}, Name: {Name}")]
    public class RelationViewModel
    {
        public RelationViewModel(string name, int id)
        {
            Name = name;
            Id = id;
        }
        public string Name { get; }
        public int Id { get; }
    }

    public class NodeStraightData
    {
        public NodeStraightData(GraphNodeViewModel node, GraphNodeViewModel ownerNode, int level)
        {
            Node = node;
            // The list starts with only the constructor's owner; both the list and the property
            // are writable.
            OwnerNodes = new List<GraphNodeViewModel>(new[] { ownerNode });
            Level = level;
        }
        public GraphNodeViewModel Node { get; }
        public List<GraphNodeViewModel> OwnerNodes { get; set; }
        public int Level { get; }
    }
}
