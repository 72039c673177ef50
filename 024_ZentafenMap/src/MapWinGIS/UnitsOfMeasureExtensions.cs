namespace MapWinGIS;

/// <summary>
/// Extension helpers for <see cref="tkUnitsOfMeasure"/>.
/// </summary>
public static class UnitsOfMeasureExtensions
{
    /// <summary>
    /// Converts an ArcGIS <c>esriUnits</c> value to the corresponding <see cref="tkUnitsOfMeasure"/>.
    /// Returns <c>null</c> for units that have no MapWinGIS equivalent.
    /// </summary>
    /// <param name="unit">Raw integer value of the <c>esriUnits</c> enum (used here to avoid a hard dependency on ESRI.ArcGIS.dll).</param>
    public static tkUnitsOfMeasure? FromEsriUnits(this int unit)
    {
        // esriUnits values from ESRI.ArcGIS.dll:
        //   esriUnknownUnits = 0, esriInches = 1, esriPoints = 2,
        //   esriFeet = 3, esriYards = 4, esriMiles = 5, esriNauticalMiles = 6,
        //   esriMillimeters = 7, esriCentimeters = 8, esriMeters = 9,
        //   esriKilometers = 10, esriDecimalDegrees = 11, esriDecimeters = 12,
        //   esriUnitsLast = 13
        return unit switch
        {
            0  => null,                                // esriUnknownUnits
            1  => tkUnitsOfMeasure.umInch,             // esriInches
            2  => null,                                // esriPoints (no exact match)
            3  => tkUnitsOfMeasure.umFeets,            // esriFeet
            4  => tkUnitsOfMeasure.umYard,             // esriYards
            5  => tkUnitsOfMeasure.umMiles,            // esriMiles
            6  => null,                                // esriNauticalMiles (no exact match)
            7  => tkUnitsOfMeasure.umMiliMeters,       // esriMillimeters
            8  => tkUnitsOfMeasure.umCentimeters,      // esriCentimeters
            9  => tkUnitsOfMeasure.umMeters,           // esriMeters
            10 => tkUnitsOfMeasure.umKilometers,       // esriKilometers
            11 => tkUnitsOfMeasure.umDecimalDegrees,   // esriDecimalDegrees
            12 => null,                                // esriDecimeters
            13 => null,                                // esriUnitsLast
            _  => null,
        };
    }
}
