/*
 * Gives each edit operation its display name, taken from the Strings translation resources.
 */
using Zentafen.Translations;

namespace Zentafen.Map
{
	public static class EditOperationExtensions
	{
		public static string ToName(this EditOperation operation)
		{
			switch (operation)
			{
				case EditOperation.GeoObjectProperty:
					return Strings.GeoObjectProperties;

				case EditOperation.MoveGeoObjectToObject:
					return Strings.MoveGeoObjectToObject;

				case EditOperation.CreateSquare:
					return Strings.CreateSquare;

				case EditOperation.MergeToPolygon:
					return Strings.MergeToPolygon;

				case EditOperation.Merge:
					return Strings.MergeGeoObjects;

				case EditOperation.Divide:
					return Strings.DivideGeoObject;

				case EditOperation.Donut:
					return Strings.CreateDonut;

				case EditOperation.MultipointToPoints:
					return Strings.ConvertMultipointToPoints;

				case EditOperation.Clone:
					return Strings.CloneGeoObject;

				// Operations that are not listed return an empty string instead of throwing.
				default:
					return string.Empty;
			}
		}
	}
}
