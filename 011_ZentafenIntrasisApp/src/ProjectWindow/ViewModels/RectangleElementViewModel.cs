/*
 * Gives a rectangle layout element its starting look: a black stroke one unit wide, a bisque fill,
 * and no transparency.
 */
using System.Windows.Media;
using Zentafen.IntrasisApp.ProjectWindow.ViewModels.Model;

namespace Zentafen.IntrasisApp.ProjectWindow.ViewModels;

public class RectangleElementViewModel : BasePolygonElement
{
	public RectangleElementViewModel(LayoutViewModel layoutViewModel, LayoutToolbarViewModel layoutToolbarViewModel )
		: base(layoutViewModel, layoutToolbarViewModel)
	{
		InitializeProperties();
	}

	/// <summary>
	/// Runs from the constructor, after the base constructor, so these defaults replace whatever
	/// the base class set.
	/// </summary>
	private void InitializeProperties()
	{
		Stroke = Brushes.Black;
		StrokeWidth = 1.0;
		Fill = Brushes.Bisque;
		IsTransparent = false;
	}
}
