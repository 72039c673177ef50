using NetTopologySuite.Geometries;
using NetTopologySuite.Geometries.Implementation;

namespace Zentafen.Geometry
{
    /// <summary>
    /// Singleton; the private constructor means only Instance hands out the factory.
    /// </summary>
    public class CoordinateSequenceFactory
    {
        private CoordinateSequenceFactory()
        {
        }
		private static readonly CoordinateSequenceFactory instance = new CoordinateSequenceFactory();
        public static CoordinateSequenceFactory Instance 
        {
			get
			{
				return instance;
			}
		}
		/**
		 * Creates a sequence based on the given array.
		 * The array is <b>not</b> copied; changes made to the sequence
		 * will change the array and vice-versa.
		 */
		public CoordinateArraySequence Create(Coordinate[] coordinates) 
		{
			return new CoordinateArraySequence(coordinates);
		}

		/// <summary>
		/// The dimension argument is not used; size alone sets the length.
		/// </summary>
		public CoordinateArraySequence Create(int size, int dimension)
		{
			return new CoordinateArraySequence(size);
		}

		/// <summary>
		/// The ordinates argument is not used; size alone sets the length.
		/// </summary>
		public CoordinateArraySequence Create(int size, Ordinates ordinates) 
		{
			return new CoordinateArraySequence(size);
		}

		public Ordinates Ordinates 
        {
			get { return Ordinates.XYZM; }
		}
	}
}
