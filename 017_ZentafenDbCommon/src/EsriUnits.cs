/*
 * Names units of measure; default numbering runs from esriUnknownUnits at 0 to esriDecimeters at
 * 12.
 */
namespace Zentafen.Db.Common;

public enum  EsriUnits {
    esriUnknownUnits,
    esriInches,
    esriPoints,
    esriFeet,
    esriYards,
    esriMiles,
    esriNauticalMiles,
    esriMillimeters,
    esriCentimeters,
    esriMeters,
    esriKilometers,
    esriDecimalDegrees,
    esriDecimeters
}
