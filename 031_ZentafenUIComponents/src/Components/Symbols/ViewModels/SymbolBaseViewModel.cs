/*
 * Shared base for symbol editor view models. It holds a modified flag, the abstract
 * ReadSymbolValues that writes the edited state into an ISymbolDef, and two drawing helpers. The
 * helpers push a GuidelineSet so WPF snaps lines and filled paths to device pixels.
 */
using Zentafen.Db.Common;
using Zentafen.UIBase;
using System.Windows;
using System.Windows.Media;

namespace Zentafen.UIComponents.Components.Symbols.ViewModels
{
	public abstract class SymbolBaseViewModel : BaseViewModel
	{
		#region Properties

		public bool IsModified { get; internal set; }

		#endregion

		#region Methods

		public abstract void ReadSymbolValues(ISymbolDef symbolDef);

		internal static void DrawingGuidedLine(DrawingContext dc, Pen pen, Point pt1, Point pt2)
		{
			// The guidelines sit half the pen thickness past each endpoint; a 4-wide pen puts them
			// 2 units past.
			var dx = pen.Thickness / 2;

			GuidelineSet guideSet = new GuidelineSet();
			guideSet.GuidelinesX.Add(pt1.X + dx);
			guideSet.GuidelinesX.Add(pt2.X + dx);
			guideSet.GuidelinesY.Add(pt1.Y + dx);
			guideSet.GuidelinesY.Add(pt2.Y + dx);
			dc.PushGuidelineSet(guideSet);
			dc.DrawLine(pen, pt1, pt2);
			dc.Pop();
		}

		internal static void DrawGuidedPathGeometry(DrawingContext dc, Brush brush, Pen pen, PathGeometry pg)
		{
			GuidelineSet guideSet = new GuidelineSet();
			foreach (var pathFigure in pg.Figures)
			{
				foreach (var segment in pathFigure.Segments)
				{
					if (segment is LineSegment)
					{
						LineSegment lineSegment = segment as LineSegment;
						// Each line-segment endpoint adds guidelines offset by half a unit.
						guideSet.GuidelinesX.Add(lineSegment.Point.X + 0.5);
						guideSet.GuidelinesY.Add(lineSegment.Point.Y + 0.5);
					}
				}
			}
			dc.PushGuidelineSet(guideSet);
			dc.DrawGeometry(brush, pen, pg);
			dc.Pop();
		}

		#endregion
	}
}
