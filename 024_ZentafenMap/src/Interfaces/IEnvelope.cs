using NetTopologySuite.Geometries;
using System.Drawing;

namespace Zentafen.Map.Interfaces
{
	/// <summary>
	/// Interface Zentafen.Map.IEnvelope v3.0 (COM interface IZentafenEnvelope v2.0)
	/// </summary>
	public interface IEnvelope : IComWrapper
	{
		#region Properties

		/// <summary>
		/// IZentafenEnvelope.get_Center v2.0
		/// </summary>
		public ICoordinate Center { get; }

		/// <summary>
		/// IZentafenEnvelope.get_Height v2.0
		/// </summary>
		public double Height { get; }
        
		/// <summary>
		/// IZentafenEnvelope.get_MMax v2.0
		/// </summary>
		public double MMax { get; }
        
		/// <summary>
		/// IZentafenEnvelope.get_XMax v2.0
		/// </summary>
		public double XMax { get; }

		/// <summary>
		/// IZentafenEnvelope.get_YMax v2.0
		/// </summary>
		public double YMax { get; }
        
		/// <summary>
		/// IZentafenEnvelope.get_ZMax v2.0
		/// </summary>
		public double ZMax { get; }

		/// <summary>
		/// IZentafenEnvelope.get_MMin v2.0
		/// </summary>
		public double MMin { get; }

		/// <summary>
		/// IZentafenEnvelope.get_XMin v2.0
		/// </summary>
		public double XMin { get; }

		/// <summary>
		/// IZentafenEnvelope.get_YMin v2.0
		/// </summary>
		public double YMin { get; }

		/// <summary>
		/// IZentafenEnvelope.get_ZMin v2.0
		/// </summary>
		public double ZMin { get; }

		/// <summary>
		/// IZentafenEnvelope.get_Width v2.0
		/// </summary>
		public double Width { get; }

		/// <summary>
		/// IZentafenEnvelope.get_IsEmpty v2.0
		/// </summary>
		public bool IsEmpty { get; }

		#endregion


		#region Methods

		/// <summary>
		/// Returns an IEnvelope, unlike the void SetBounds and Union, so keep the returned envelope
		/// instead of assuming the receiver changed.
		/// </summary>
		public IEnvelope Adjust(double xyRatio);

		/// <summary>
		/// IZentafenEnvelope.EqualsTo v2.0
		/// </summary>
		public bool EqualsTo(IEnvelope env, double threshold = 0d);

        /// <summary>
        /// IZentafenEnvelope.Expand v2.0
        /// </summary>
        public IEnvelope Expand(double dx, double dy, bool asRation = true);

		/// <summary>
		/// IZentafenEnvelope.Inflate v2.0
		/// </summary>
		public IEnvelope Inflate(double dx, double dy);

		/// <summary>
		/// IZentafenEnvelope.Move v2.0
		/// </summary>
		public IEnvelope Move(double dx, double dy);

		/// <summary>
		/// IZentafenEnvelope.PointWithin v2.0
		/// </summary>
		public bool PointWithin(double x, double y);

		/// <summary>
		/// IZentafenEnvelope.SetBounds v2.0
		/// </summary>
		public void SetBounds(double xMin, double xMax, double yMin, double yMax);

		/// <summary>
		/// IZentafenEnvelope.SetBounds v2.0
		/// </summary>
		public void SetBounds(ICoordinate center, double width, double height);

		/// <summary>
		/// IZentafenEnvelope.ToShape v2.0
		/// </summary>
		public MapWinGIS.IShape ToShape();

		/// <summary>
		/// IZentafenEnvelope.ToGeometry v3.0
		/// </summary>
		public IGeometry ToGeometry();

		/// <summary>
		/// IZentafenEnvelope.ToRectangle v2.0
		/// </summary>
		public Rectangle ToRectangle();

		/// <summary>
		/// The NetTopologySuite Envelope holds only X and Y bounds, so ZMin, ZMax, MMin and MMax
		/// are not carried into the result.
		/// </summary>
		public Envelope ToEnvelope();
		
		/// <summary>
		/// IZentafenEnvelope.ToExtents v2.0
		/// </summary>
		public MapWinGIS.Extents ToExtents();

		/// <summary>
		/// IZentafenEnvelope.Union v2.0
		/// </summary>
		public void Union(IEnvelope env);

		/// <summary>
		/// IZentafenEnvelope.Union v2.0
		/// </summary>
		public void Union(MapWinGIS.IExtents ext);


		/// <summary>
		/// Absolute counterpart of Move, which takes offsets; this takes the target center
		/// coordinates themselves.
		/// </summary>
		void MoveCenterTo(double xCenter, double yCenter);

		/// <summary>
		/// Measured from Center, not from the nearest bound.
		/// </summary>
		double CenterDistanceTo(double x, double y);

		/// <summary>
		/// SetBounds and Union return void and so act on the receiver; clone first when the
		/// original extent must stay unchanged.
		/// </summary>
		IEnvelope Clone();

		#endregion
	}
}
