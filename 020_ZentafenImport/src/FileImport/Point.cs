using System.Xml.Serialization;

namespace Zentafen.Import.FileImport;

/// <summary>
/// Class Point.
/// </summary>
public class Point
{
	/// <summary>
	/// Initializes a new instance of the <see cref="Point"/> class.
	/// </summary>
	public Point()
	{
	}

	/// <summary>
	/// Initializes a new instance of the <see cref="Point"/> class.
	/// </summary>
	/// <param name="pointId">The point identifier.</param>
	public Point(int pointId)
	{
		// X, Y and Z keep their default of 0 until assigned. Every property is XmlIgnore, so XML
		// serialization writes none of them.
		PointId = pointId;
	}

	/// <summary>
	/// Gets or sets the point identifier.
	/// </summary>
	/// <value>The point identifier.</value>
	[XmlIgnore]
	public int PointId { get; set; }
	/// <summary>
	/// Gets or sets the x.
	/// </summary>
	/// <value>The x.</value>
	[XmlIgnore]
	public double X { get; set; }

	/// <summary>
	/// Gets or sets the y.
	/// </summary>
	/// <value>The y.</value>
	[XmlIgnore]
	public double Y { get; set; }

	/// <summary>
	/// Gets or sets the z.
	/// </summary>
	/// <value>The z.</value>
	[XmlIgnore]
	public double Z { get; set; }
}
