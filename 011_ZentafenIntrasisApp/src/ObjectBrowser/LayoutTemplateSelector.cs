using Zentafen.IntrasisApp.ObjectBrowser.ViewModels;
using System.Windows;
using System.Windows.Controls;

namespace Zentafen.IntrasisApp.ObjectBrowser
{
	/// <summary>
	/// Chooses the template for a detail tab by its view model type, whether the item is the view
	/// model itself or an AvalonDock layout item wrapping it.
	/// </summary>
	public class LayoutTemplateSelector : DataTemplateSelector
	{
		public DataTemplate AttributeTabTemplate { get; set; }
		public DataTemplate DocumentTabTemplate { get; set; }
		public DataTemplate EventTabTemplate { get; set; }
		public DataTemplate GeoObjectTabTemplate { get; set; }
		public DataTemplate RelationTabTemplate { get; set; }
		public DataTemplate TextTabTemplate { get; set; }

		public override DataTemplate SelectTemplate(object item, DependencyObject container)
		{
			// HACK - Since we are binding to the AvalonDock.Layout.Content, the Content property itself is bound to the data object.
			//        We need to force the cast of the data object as a LayoutContent object

			var layoutContent = item as AvalonDock.Layout.LayoutContent;
			
			// Order matters only if a view model could match more than one type; the first match
			// wins.
			if (item is AttributeTabViewModel || layoutContent?.Content is AttributeTabViewModel)
			{
				return AttributeTabTemplate;
			}
			else if (item is DocumentTabViewModel || layoutContent?.Content is DocumentTabViewModel)
			{
				return DocumentTabTemplate;
			}
			else if (item is EventTabViewModel || layoutContent?.Content is EventTabViewModel)
			{
				return EventTabTemplate;
			}
			else if (item is GeoObjectTabViewModel || layoutContent?.Content is GeoObjectTabViewModel)
			{
				return GeoObjectTabTemplate;
			}
			else if (item is RelationTabViewModel || layoutContent?.Content is RelationTabViewModel)
			{
				return RelationTabTemplate;
			}
			else if (item is TextTabViewModel || layoutContent?.Content is TextTabViewModel)
			{
				return TextTabTemplate;
			}

			// Unknown content falls back to the default selection, so a new tab type needs its own
			// property and branch here.
			return base.SelectTemplate(item, container);
		}
	}
}
