/*
 * Converts between map symbol types and their localised display labels, and maps line styles to
 * MapWinGIS dash styles. AsString and SymbolTypeFromText work as a pair: the text AsString
 * produces, either a localised label or an enum name, is accepted back by SymbolTypeFromText.
 */
using System;
using MapWinGIS;
using Zentafen.Translations;

namespace Zentafen.Db.Common
{
	public static class SymbolExtensions
	{
		/// <summary>
		/// Returns the string value of a SymbolType
		/// </summary>
		/// <returns></returns>
		public static string AsString(this SymbolType val)
		{
			switch (val)
			{
				case SymbolType.SimpleMarkerSymbol:
					return Strings.SimpleMarkerSymbol;
				case SymbolType.CharacterMarkerSymbol:
					return Strings.CharacterSymbol;
				case SymbolType.SimpleLineSymbol:
					return Strings.SimpleLineSymbol;
				case SymbolType.SimpleFillSymbol:
					return Strings.SimpleFillSymbol;
				case SymbolType.GraduateSymbol:
					return Strings.GraduateSymbols;
				case SymbolType.GraduateFillColorSymbol:
					return Strings.GraduateFillColorSymbol;
				case SymbolType.UniqueValueSymbol:
					return Strings.UniqueValueSymbol;
				case SymbolType.PictureFillSymbol:
					return Strings.PictureFillSymbol;
				// Types without a localised label return their enum name, which SymbolTypeFromText
				// parses back directly.
				default: 
					return val.ToString();
			}
		}

		/// <summary>
		/// Gets a SymbolType from its text representation
		/// </summary>
		/// <param name="text">A SymbolType.ToString value</param>
		/// <returns>A SymbolType</returns>
		public static SymbolType SymbolTypeFromText(string text)
		{
			try
			{
				// Null or blank text throws here so that it reaches the catch block and its
				// fallbacks.
				if (string.IsNullOrWhiteSpace(text))
					throw new ApplicationException("Invalid SymbolType: emtpy string!");
				// Spaces are stripped and case is ignored, so "simple line symbol" parses as
				// SimpleLineSymbol; Enum.Parse also accepts a numeric string.
				return (SymbolType)Enum.Parse(typeof(SymbolType), text.Replace(" ", ""), true);
			}
			catch (Exception)
			{
				// Localised labels are matched exactly.
				if (text == Strings.SimpleMarkerSymbol)
					return SymbolType.SimpleMarkerSymbol;
				if (text == Strings.SimpleLineSymbol)
					return SymbolType.SimpleLineSymbol;
				if (text == Strings.SimpleFillSymbol)
					return SymbolType.SimpleFillSymbol;
				if (text == Strings.CharacterSymbol)
					return SymbolType.CharacterMarkerSymbol;
				if (text == Strings.GraduateSymbols)
					return SymbolType.GraduateSymbol;
				if (text == Strings.GraduateFillColorSymbol)
					return SymbolType.GraduateFillColorSymbol;
				if (text == Strings.UniqueValueSymbol)
					return SymbolType.UniqueValueSymbol;
				if (text == Strings.PictureFillSymbol)
					return SymbolType.PictureFillSymbol;

				// Text that matches neither an enum name nor a label, including null or blank
				// input, yields SimpleMarkerSymbol rather than an error.
				return SymbolType.SimpleMarkerSymbol;
			}
		}

		/// <summary>
		/// Converts a LineSymbolStyle enum value to a tkDashStyle enum value.
		/// </summary>
		public static tkDashStyle ToDashStyle(this LineSymbolStyle lineSymbolStyle)
		{
			switch (lineSymbolStyle)
			{
				case LineSymbolStyle.Solid:
					return tkDashStyle.dsSolid;
				case LineSymbolStyle.Dashed:
					return tkDashStyle.dsDash;
				case LineSymbolStyle.Dotted:
					return tkDashStyle.dsDot;
				case LineSymbolStyle.DashDot:
					return tkDashStyle.dsDashDot;
				case LineSymbolStyle.DashDotDot:
					return tkDashStyle.dsDashDotDot;
				default:
					// Any line style not listed above falls back to a solid line.
					return tkDashStyle.dsSolid;
			}
		}
	}
}
