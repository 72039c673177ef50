using NetTopologySuite.Geometries;

namespace Zentafen.Import
{
    /// <summary>
    /// M values of imported geometries. An M value is the three-figure code GeometryMValidator
    /// checks (units: how the vertex was created, tens: how it was moved, hundreds: how its Z was
    /// set). An imported vertex without an M value gets the first value of each figure.
    /// </summary>
    public static class GeometryMValues
    {
        public const double ImportedMValue = 111;

        /// <summary>Sets every missing (NaN) M value of the geometry; present ones are kept.</summary>
        public static void ApplyMValues(this NetTopologySuite.Geometries.Geometry geometry)
        {
            geometry.Apply(new MFilter());
        }

        private class MFilter : IEntireCoordinateSequenceFilter
        {
            public bool Done => false;
            public bool GeometryChanged => true;

            public void Filter(CoordinateSequence seq)
            {
                for (int i = 0; i < seq.Count; i++)
                {
                    if (double.IsNaN(seq.GetM(i)))
                    {
                        seq.SetM(i, ImportedMValue);
                    }
                }
            }
        }
    }
}
