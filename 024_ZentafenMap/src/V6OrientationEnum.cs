namespace Zentafen.Map;

/// <summary>
/// Orientation of a layout page (IPage.Orientation), in the Windows DEVMODE numbering.
/// </summary>
public enum V6OrientationEnum : short
{
    Portrait = 1,
    Landscape = 2
}
