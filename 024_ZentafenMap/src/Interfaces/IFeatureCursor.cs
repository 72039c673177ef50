/*
 * Contract for a cursor that yields features one at a time and finds fields by name.
 */
using NetTopologySuite.Geometries;

namespace Zentafen.Map.Interfaces
{
    public interface IFeatureCursor
    {
		public int FindField(string name);

		public IFeature NextFeature();
    }
}
