/*
 * Picks the style for items in the import edit view's layout. The import map document, table and
 * scene view models all share ContentViewStyle, and any other item falls back to the base
 * StyleSelector.
 */
using Zentafen.IntrasisApp.EditView.ViewModels;
using Zentafen.IntrasisApp.Wizards.Import.ViewModels;
using System.Windows;
using System.Windows.Controls;

namespace Zentafen.IntrasisApp.Wizards.Import.Components.EditView
{
    public class ImportEditViewLayoutStyleSelector : StyleSelector
    {
        /// <summary>
        /// Set from markup or code; if left unset, matching items get null.
        /// </summary>
        public Style ContentViewStyle { get; set; }
        public override Style SelectStyle(object item, DependencyObject container)
        {
            if (item is ViewModels.EditView.ImportEditViewMapDocumentViewModel or
                ViewModels.EditView.ImportEditViewTableViewModel or
                ViewModels.EditView.ImportEditViewSceneViewModel)
            {
                return ContentViewStyle;
            }
            return base.SelectStyle(item, container);
        }
    }
}
