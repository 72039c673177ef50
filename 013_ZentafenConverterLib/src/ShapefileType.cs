/*
 * Categories of shapefile; Unknown is zero, so it is the default value.
 */
using NetTopologySuite.IO;
using System;
using NetTopologySuite.Features;
using NetTopologySuite.Geometries;

namespace Zentafen.Converter.Lib {
	internal enum ShapefileType {
		Unknown = 0,
		SystemShapefile,
		InvalidMeasurementShapefile,
		HistoricShapefile,
	}
}
