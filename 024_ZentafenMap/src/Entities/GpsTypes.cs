/*
 * Value types for satellite and position data: a struct of public fields for one satellite in
 * view, and enums for mode, data status, mode indicator and position fix.
 */
namespace Zentafen.Map.Entities;

public struct SatelliteInView
{
    public int SatelliteId;
    public double Elevation;
    public double Azimuth;
    public double SignalToNoiseRatio;
}

public enum Mode
{
    Automatic, Manual
}

public enum PositionStatus
{
    DataValid, DataInvalid
}

public enum PositioningSystemModeIndicator
{
    Autonomous, Differential, Estimated, ManualInput, DataNotValid
}

public enum Mode123
{
    Mode1, Mode2, Mode3
}

public enum PositionFix
{
    NotAvailableOrInvalid, SpsMode, DifferentialGps, PrecisePositioningServiceFix, RealTimeKinematic, FloatRealTimeKinematic, DeadReckoningMode
}
