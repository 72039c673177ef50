using System.Collections.Generic;
using System.Diagnostics;

namespace Zentafen.Import.FileImport;

/// <summary>
/// Class Measurement.
/// </summary>
[DebuggerDisplay("MeasurementCode = {MeasurementCode}")]
public class Measurement
{
	/// <summary>
	/// Initializes a new instance of the <see cref="Measurement" /> class.
	/// </summary>
	public Measurement()
	{
	}

	/// <summary>
	/// Initializes a new instance of the <see cref="Measurement" /> class.
	/// </summary>
	/// <param name="measurementCode">The measurement code.</param>
	public Measurement(string measurementCode)
	{
		// Only this constructor creates the Points list; the parameterless one leaves Points null
		// until something assigns it.
		MeasurementCode = measurementCode;
		Points = [];
	}

	/// <summary>
	/// Gets or sets the measurement code.
	/// </summary>
	/// <value>The measurement code.</value>
	public string MeasurementCode { get; set; }

	/// <summary>
	/// Gets the points.
	/// </summary>
	/// <value>The points.</value>
	public List<Point> Points { get; set; }
}
