/*
 * Sorts relations by the node at the far end from a base node.
 */
using Zentafen.Common;
using Zentafen.IntrasisApp.GraphWindow.ViewModels;
using Zentafen.Imaging;
using System.Collections.Generic;

namespace Zentafen.IntrasisApp.GraphWindow.ViewModels
{
    public class GraphNodeComparer : IComparer<GraphRelationViewModel>
    {
        private readonly GraphNodeViewModel _baseNode;

        public GraphNodeComparer(GraphNodeViewModel baseNode)
        {
            _baseNode = baseNode;
        }

        /// <summary>
        /// First compares the integers that ImgUtils.ColorToDbColorValue gives for the two far
        /// nodes' NodeColor. When these are equal, DataId decides, so with matching colours a
        /// DataId of 3 sorts before 7.
        /// </summary>
        public int Compare(GraphRelationViewModel x, GraphRelationViewModel y)
        {
            GraphNodeViewModel xy = x.GetOtherNode(_baseNode);
            GraphNodeViewModel yy = y.GetOtherNode(_baseNode);
            int a = ImgUtils.ColorToDbColorValue(xy.NodeColor);
            int b = ImgUtils.ColorToDbColorValue(yy.NodeColor);
            int col = a.CompareTo(b);
            if (col != 0)
                return col;
            return xy.DataId.CompareTo(yy.DataId);
        }
    }
}
