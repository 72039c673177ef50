/*
 * Keeps the graph's node view models in one list and answers every query by scanning that list at
 * call time. Lookups by public id ask each node through TryMatchKey. Adding a class node that is
 * already held passes the id to that node instead of storing it twice. Adding an object node that
 * is already held throws.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Zentafen.IntrasisApp.GraphWindow.ViewModels
{
    public class NodeCollection
    {
        private readonly List<GraphNodeViewModel> _nodes = new List<GraphNodeViewModel>();
        
        public GraphNodeViewModel? GetNode(int publicId)
        {
            // Linear scan in insertion order: the first node whose TryMatchKey accepts the id
            // wins, and null comes back when none does.
            return _nodes.FirstOrDefault(n => n.TryMatchKey(publicId));
        }

        public bool TryGetNode(int publicId, out GraphNodeViewModel node)
        {
            node = GetNode(publicId);
            return node != null;
        }

        public void Add(ClassNodeViewModel node, int publicId)
        {
            // Contains uses the node's equality. Only a repeat add hands publicId to the node; a
            // new node is stored as it is.
            if (_nodes.Contains(node))
            {
                node.AddObject(publicId);
            }
            else
            {
                _nodes.Add(node);
            }
        }

        public void Add(ObjectNodeViewModel node)
        {
            // Object nodes may be held once; a second add of an equal node throws instead of
            // duplicating it.
            if (_nodes.Contains(node))
            {
                throw new InvalidOperationException();
            }
            _nodes.Add(node);
        }
        
        public void Clear()
        {
            _nodes.Clear();
        }
        
        public int Count
        {
            get { return _nodes.Count; }
        }

        public IEnumerable<GraphNodeViewModel> Selected
        {
            // Lazy Where, so each enumeration reads the nodes' current IsSelected flags.
            get { return _nodes.Where(tpl => tpl.IsSelected); }
        }

        public IEnumerable<GraphNodeViewModel> All
        {
            get { return _nodes; }
        }
        
        public IEnumerable<GraphNodeViewModel> Visible
        {
            get { return _nodes.Where(tpl => tpl.IsVisible); }
        }

        public GraphNodeViewModel? MouseOver
        {
            // Returns the first hovered node in list order, or null when none is hovered.
            get { return _nodes.FirstOrDefault(n => n.IsMouseOver); }
        }
    }
}
