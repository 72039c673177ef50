/*
 * Gives the map-document, table and scene view models ContentViewStyle and leaves every other item
 * to the default StyleSelector result.
 */
using AvalonDock.Layout;
using Zentafen.IntrasisApp.EditView.ViewModels;
using System.Windows;
using System.Windows.Controls;

namespace Zentafen.IntrasisApp.EditView
{
    public class EditViewLayoutStyleSelector : StyleSelector
    {
        public Style ContentViewStyle { get; set; }

        public override Style SelectStyle(object item, DependencyObject container)
        {
            // This is true for any of the three content view-model types.
            bool isContentView;
            if (!(item is EditViewMapDocumentViewModel) && !(item is EditViewTableViewModel))
            {
                isContentView = item is EditViewSceneViewModel;
            }
            else
            {
                isContentView = true;
            }
            if (isContentView)
            {
                return ContentViewStyle;
            }
            return base.SelectStyle(item, container);
        }
    }
}
