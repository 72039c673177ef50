using Zentafen.Db.Common;

using MapWinGIS;

using System;

namespace Zentafen.LibSymbol.Symbol;

public static class PointSymbolStyleExtensions
{
	/// <summary>
	/// Maps each style to the nearest MapWinGIS shape. Several styles share a shape and are told
	/// apart only by other shape settings.
	/// </summary>
	public static tkPointShapeType ToPointShapeType(this PointSymbolStyle ptSymbolStyle)
	{
		switch (ptSymbolStyle)
		{
			case PointSymbolStyle.NotSet:
			case PointSymbolStyle.Circle:
				return tkPointShapeType.ptShapeCircle;
			case PointSymbolStyle.Square:
				return tkPointShapeType.ptShapeRegular;
			case PointSymbolStyle.Cross:
				return tkPointShapeType.ptShapeStar;
			// MapWinGIS has no Line shape, so Line uses the same shape as X.
			case PointSymbolStyle.Line:     // There is no Line shape in MapWinGis!
			case PointSymbolStyle.X:
				return tkPointShapeType.ptShapeRegular;
			case PointSymbolStyle.Diamond:
				return tkPointShapeType.ptShapeRegular;
			case PointSymbolStyle.Plus:
				return tkPointShapeType.ptShapeStar;
			case PointSymbolStyle.Arrow:
			case PointSymbolStyle.Triangle:
				return tkPointShapeType.ptShapeRegular;
			default:
				return tkPointShapeType.ptShapeRegular;
		}
	}

	/// <summary>
	/// NotSet and Line have no name and throw, as does any style not listed here.
	/// </summary>
	public static string ToName(this PointSymbolStyle ptSymbolStyle)
	{
		switch (ptSymbolStyle)
		{
			case PointSymbolStyle.Circle:
				return "Circle";
			case PointSymbolStyle.Square:
				return "Square";
			case PointSymbolStyle.Cross:
				return "Cross";
			case PointSymbolStyle.Plus:
				return "Plus";
			case PointSymbolStyle.Diamond:
				return "Diamond";
			case PointSymbolStyle.X:
				return "X";
			case PointSymbolStyle.Arrow:
				return "Arrow";
			case PointSymbolStyle.Triangle:
				return "Triangle";
			default:
				throw new ApplicationException($"Unknown PointSymbolStyle: {ptSymbolStyle}");
		}
	}
}
