/*
 * Picks a container style by view-model type: GraphNodeViewModel items get NodeStyle and
 * GraphRelationViewModel items get RelationStyle, with both styles set from outside.
 */
using Zentafen.IntrasisApp.GraphWindow.ViewModels;
using System.Windows;
using System.Windows.Controls;

namespace Zentafen.IntrasisApp.GraphWindow
{
    public class GraphObjectContainerStyleSelector : StyleSelector
    {
        public Style NodeStyle { get; set; }

        public Style RelationStyle { get; set; }

        public override Style SelectStyle(object item, DependencyObject container)
        {
            if (item is GraphNodeViewModel)
            {
                return this.NodeStyle;
            }
            else
            if (item is GraphRelationViewModel)
            {
                return this.RelationStyle;
            }

            // Any other item type falls back to the base StyleSelector result.
            return base.SelectStyle(item, container);
        }
    }
}
