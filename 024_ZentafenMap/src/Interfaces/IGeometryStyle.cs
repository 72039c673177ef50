using Zentafen.Map.Entities;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace Zentafen.Map.Interfaces
{
	/// <summary>
	/// Fill, line, marker and vertex parts; each Draw method exists both for a device context
	/// handle and for a .NET Graphics.
	/// </summary>
	public interface IGeometryStyle : IComWrapper, IDynamicVisibility
	{
		#region Properties

		/// <summary>
		/// IZentafenGeometryStyle.get_Fill v1.0
		/// </summary>
		IGeometryFillStyle Fill { get; }

		/// <summary>
		/// IZentafenGeometryStyle.get_Line v1.0
		/// </summary>
		IGeometryLineStyle Line { get; }

		/// <summary>
		/// IZentafenGeometryStyle.get_Marker v1.0
		/// </summary>
		IGeometryMarkerStyle Marker { get; }

		/// <summary>
		/// IZentafenGeometryStyle.get_Vertices v1.0
		/// </summary>
		IGeometryVertexStyle Vertices { get; }

		/// <summary>
		/// IZentafenGeometryStyle.get_Visible v1.0
		/// </summary>
		/// <summary>
		/// IZentafenGeometryStyle.put_Visible v1.0
		/// </summary>
		bool Visible { get; set; }
		#endregion

		#region Methods

		/// <summary>
		/// Gives a separate style to change when the current one is in use elsewhere.
		/// </summary>
		IGeometryStyle Clone();

		/// <summary>
		/// IZentafenGeometryStyle.DrawLine v2.0
		/// changes are applied in the private std implementation for now
		/// </summary>
		bool DrawLine(nint hdc, float x, float y, int width, int height, bool drawVertices
			, int clipWidth, int clipHeight, Color? backColor = null);

		/// <summary>
		/// IZentafenGeometryStyle.DrawPoint v2.0
		/// changes are applied in the private std implementation for now
		/// </summary>
		bool DrawPoint(nint hdc, float x, float y
			, int clipWidth = 0, int clipHeight = 0, Color? backColor = null);

		/// <summary>
		/// IZentafenGeometryStyle.DrawRectangle v2.0
		/// changes are applied in the private std implementation for now
		/// </summary>
		bool DrawRectangle(nint hdc, float x, float y, int width, int height, bool drawVertices
			, int clipWidth = 0, int clipHeight = 0, Color? backColor = null);

		/// <summary>
		/// IZentafenGeometryStyle.DrawShape v2.0
		/// changes are applied in the private std implementation for now
		/// </summary>
		bool DrawShape(nint hdc, float x, float y, IGeometry geometry, bool drawVertices, int clipWidth, int clipHeight, Color? backColor = null);

		// .NET Graphics draw callbacks.

		bool DrawLine(Graphics g, float x, float y, int width, int height
			, bool drawVertices, int clipWidth, int clipHeight, Color? backColor = null);

		/// <summary>
		/// Clip sizes default to 0 as in the handle overload, while DrawLine and DrawShape require
		/// them.
		/// </summary>
		bool DrawPoint(Graphics g, float x, float y
			, int clipWidth = 0, int clipHeight = 0, Color? backColor = null);

		/// <summary>
		/// Parameter order matches the handle overload: position, size, drawVertices, then clip
		/// sizes and backColor.
		/// </summary>
		bool DrawRectangle(Graphics g, float x, float y, int width, int height
			, bool drawVertices, int clipWidth = 0, int clipHeight = 0, Color? backColor = null);

		/// <summary>
		/// IZentafenGeometryStyle.DrawShape v2.0
		/// changes are applied in the private std implementation for now
		/// </summary>
		bool DrawShape(Graphics g, float x, float y, IGeometry geometry, bool drawVertices, int clipWidth
			, int clipHeight, Color? backColor = null);
		
		/// <summary>
		/// IZentafenGeometryStyle.Deserialize v2.0
		/// changes are applied in the private std implementation for now
		/// </summary>
		void Deserialize(string newVal);

		/// <summary>
		/// IZentafenGeometryStyle.Serialize v2.0
		/// changes are applied in the private std implementation for now
		/// </summary>
		string Serialize();

		#endregion Methods
	}

	public interface IGeometryLineStyle
	{
		/// <summary>
		/// A byte, so the value always lies between 0 and 255.
		/// </summary>
		byte Transparency { get; set; }

		bool Visible { get; set; }

		float Width { get; set; }

		Color Color { get; set; }

		DashStyle DashStyle { get; set; }

		bool UsePattern { get; set; }

		CompositeLine Pattern { get; set; }

	}

	/// <summary>
	/// Held by IGeometryStyle.Vertices; the Draw methods also take a drawVertices flag on each
	/// call.
	/// </summary>
	public interface IGeometryVertexStyle
	{
		Color Color { get; set; }

		bool FillVisible { get; set; }

		int Size { get; set; }

		Enums.VertexType VertexType { get; set; }

		bool Visible { get; set; }
	}
}
